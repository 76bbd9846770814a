// Stand-in for UnityEngine.SystemInfo, Caching, AndroidJavaObject and AndroidJavaClass (Unity engine, not available here): this machine's plain description; no JVM.
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	// This machine: its processors and memory; it has no graphics device, so the graphics values are 0.
	public static class SystemInfo
	{
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static string processorType
		{
			get
			{
				try
				{
					string line = File.Exists("/proc/cpuinfo") ? File.ReadLines("/proc/cpuinfo").FirstOrDefault(l => l.StartsWith("model name")) : null;
					if (line != null) return line.Substring(line.IndexOf(':') + 1).Trim();
				}
				catch (IOException) { }
				return RuntimeInformation.ProcessArchitecture.ToString();
			}
		}
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
		public static int graphicsMemorySize { get { return 0; } }
		public static int graphicsShaderLevel { get { return 0; } }
	}

	public static class Caching
	{
		// Unity's default: 4 GB.
		public static long maximumAvailableDiskSpace { get; set; } = 4L * 1024 * 1024 * 1024;
		// Nothing is cached here, so there is nothing to clean.
		public static bool CleanCache() { return true; }
	}

	// There is no Java VM here: every call and field reads as the type's default (null for an object).
	public class AndroidJavaObject
	{
		internal AndroidJavaObject() { }

		public T Call<T>(string methodName, params object[] args) { return default(T); }
		public T Get<T>(string fieldName) { return default(T); }
		public T GetStatic<T>(string fieldName) { return default(T); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
	}
}

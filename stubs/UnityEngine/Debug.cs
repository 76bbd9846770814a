// Stand-in for UnityEngine.Debug (Unity engine, not available here): writes to the console and keeps the messages for the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum LogType { Error, Warning, Log, Exception }

	public static class Debug
	{
		// Stand-in only: every message logged since the last EngineLoop.Reset().
		public static readonly List<KeyValuePair<LogType, string>> messages = new List<KeyValuePair<LogType, string>>();
		public static bool writeToConsole = true;

		static Debug() { EngineLoop.onReset += () => messages.Clear(); }

		public static void Log(object message) { Write(LogType.Log, message); }
		/// <summary>
		/// The context is ignored here; Unity uses it to highlight the object in the Editor.
		/// </summary>
		public static void Log(object message, Object context) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
		/// <summary>
		/// Draws nothing here; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			messages.Add(new KeyValuePair<LogType, string>(type, text));
			if (writeToConsole) Console.WriteLine((type == LogType.Log ? "" : type + ": ") + text);
			Application.RaiseLog(text, type == LogType.Exception ? message.ToString() : "", type);
		}
	}
}

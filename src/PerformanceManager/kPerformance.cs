/*
 * Serializable settings holders: an Android quality level (default Fast) with a lowFPS value
 * (default -1), plus light shadow, water mode and camera rendering path choices.
 */
using System;
using UnityEngine;

[Serializable]
public class AndroidPerformanceSettings
{
	public AndroidPerformanceSettings()
	{
		level = QualityLevel.Fast;
		lowFPS = -1f;
	}

	public QualityLevel level;

	public float lowFPS;
}

[Serializable]
public class PerfomanceLightSettings
{
	public PerfomanceLightSettings()
	{
	}

	public LightShadows shadows;
}

[Serializable]
public class PerfomanceWaterSettings
{
	public PerfomanceWaterSettings()
	{
	}

	public Water.WaterMode waterMode;
}

[Serializable]
public class PerfomanceCameraSettings
{
	public PerfomanceCameraSettings()
	{
	}

	public RenderingPath renderingPath;
}

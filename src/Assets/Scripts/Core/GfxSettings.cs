/*
 * Holds the control and quality-detail enums, and a shared instance created on first request that
 * reports the current screen width and height in pixels.
 */
using UnityEngine;

public class GfxSettings
{
	public enum eControl
	{
		push,
		tilt
	}

	public enum eQualityDetail
	{
		low,
		medium,
		high,
		ultra
	}

	private static GfxSettings instance;

	public static GfxSettings Instance()
	{
		if (instance == null) instance = new GfxSettings();
		return instance;
	}

	public float GetScreenWidth()
	{
		return Screen.width;
	}

	public float GetScreenHeight()
	{
		return Screen.height;
	}
}

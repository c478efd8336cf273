using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class Util
{
	// Bouncing ease from start to end (overshoots a little, then settles)
	public static float Berp(float start, float end, float value)
	{
		value = Mathf.Clamp01(value);
		value = (Mathf.Sin(value * Mathf.PI * (0.2f + 2.5f * value * value * value)) * Mathf.Pow(1f - value, 2.2f) + value) * (1f + (1.2f * (1f - value)));
		return start + (end - start) * value;
	}

	// Cubic Hermite curve from p0 (tangent m0) to p1 (tangent m1)
	public static Vector3 Hermite(Vector3 p0, Vector3 m0, Vector3 p1, Vector3 m1, float t)
	{
		float t2 = t * t;
		float t3 = t2 * t;
		return p0 * (2 * t3 - 3 * t2 + 1) + m0 * (t3 - 2 * t2 + t) + p1 * (-2 * t3 + 3 * t2) + m1 * (t3 - t2);
	}

	// Slows the game down to timeScale for duration seconds (real time), then restores it
	public static IEnumerator BulletTime(float timeScale, float duration)
	{
		float oldScale = Time.timeScale;
		Time.timeScale = timeScale;
		yield return new WaitForSeconds(duration * timeScale);
		Time.timeScale = oldScale;
	}

	public static void CallWithDelay(float delay, Action action)
	{
		CGame.Instance.StartCoroutine(DelayedCall(delay, action));
	}

	public static void CallWithOneFrameDelay(Action action)
	{
		CGame.Instance.StartCoroutine(DelayedCall(-1, action));
	}

	private static IEnumerator DelayedCall(float delay, Action action)
	{
		if (delay < 0) yield return null;
		else yield return new WaitForSeconds(delay);
		action();
	}

	// "RRGGBB"
	public static string ColorToHexString(Color c)
	{
		return ToByte(c.r).ToString("X2") + ToByte(c.g).ToString("X2") + ToByte(c.b).ToString("X2");
	}

	private static int ToByte(float v)
	{
		return Mathf.Clamp(Mathf.RoundToInt(v * 255f), 0, 255);
	}

	// The steps a counter takes to count up to total (the last one is total)
	public static List<int> CreateIntList(int total)
	{
		List<int> list = new List<int>();
		int steps = Mathf.Max(1, Mathf.Min(Mathf.Abs(total), 20));
		for (int i = 1; i <= steps; i++) list.Add((int)((long)total * i / steps));
		return list;
	}

	// 12345 -> "12,345"
	public static string FormatCash(int cash)
	{
		return cash.ToString("#,0", CultureInfo.InvariantCulture);
	}

	// a distance in km keeps its fraction: 0.5 -> "0.5"
	public static string FormatCash(float cash)
	{
		return cash.ToString("#,0.##", CultureInfo.InvariantCulture);
	}

	// seconds -> "m:ss"
	public static string GetFormattedTime(int seconds)
	{
		seconds = Mathf.Max(0, seconds);
		return (seconds / 60) + ":" + (seconds % 60).ToString("00");
	}

	public static void SetLayerRecursive(Transform t, int layer)
	{
		t.gameObject.layer = layer;
		foreach (Transform child in t) SetLayerRecursive(child, layer);
	}
}

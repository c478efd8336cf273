/*
 * Forwards messages to Unity's console as plain log lines or as warnings.
 */
using UnityEngine;

public class Logger
{
	public static void Log(string message)
	{
		Debug.Log(message);
	}

	public static void Warning(string message)
	{
		Debug.LogWarning(message);
	}
}

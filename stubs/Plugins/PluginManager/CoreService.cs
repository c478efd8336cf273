// Stand-in for the platform core plugin: the cloud copy of the save (what is saved is what is read back)
// and the local notifications, recorded (delay in seconds, text). The cloud copy outlives a start when the host keeps it
// in a file (--cloud): LoadCloudData fetches it from there, SaveCloudData writes it there.
using System;
using System.IO;
using System.Collections.Generic;

public class CoreService
{
	public Action<string> OnCloudDataArrived;
	public static string file;
	public string cloudData;
	public List<KeyValuePair<int, string>> notifications = new List<KeyValuePair<int, string>>();

	public string GetCloudData()
	{
		return cloudData;
	}

	public void LoadCloudData()
	{
		if (file != null && File.Exists(file))
			cloudData = File.ReadAllText(file);
		if (!string.IsNullOrEmpty(cloudData) && OnCloudDataArrived != null)
			OnCloudDataArrived(cloudData);
	}

	public void SaveCloudData(string data)
	{
		cloudData = data;
		if (file != null)
			File.WriteAllText(file, data);
	}

	public void SendLocalNotification(int delaySeconds, string text)
	{
		notifications.Add(new KeyValuePair<int, string>(delaySeconds, text));
		UnityEngine.Debug.Log("Local notification in " + delaySeconds + " s: " + text);	// what the device would show then
	}
}

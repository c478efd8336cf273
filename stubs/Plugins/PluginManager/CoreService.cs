// Stand-in for the platform core plugin: the cloud copy of the save (what is saved is what is read back)
// and the local notifications, recorded (delay in seconds, text).
using System;
using System.Collections.Generic;

public class CoreService
{
	public Action<string> OnCloudDataArrived;
	public string cloudData;
	public List<KeyValuePair<int, string>> notifications = new List<KeyValuePair<int, string>>();

	public string GetCloudData()
	{
		return cloudData;
	}

	public void LoadCloudData()
	{
		if (!string.IsNullOrEmpty(cloudData) && OnCloudDataArrived != null)
			OnCloudDataArrived(cloudData);
	}

	public void SaveCloudData(string data)
	{
		cloudData = data;
	}

	public void SendLocalNotification(int delaySeconds, string text)
	{
		notifications.Add(new KeyValuePair<int, string>(delaySeconds, text));
	}
}

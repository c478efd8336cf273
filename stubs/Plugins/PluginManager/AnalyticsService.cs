// Stand-in for the analytics plugin: tracked events are recorded with their parameters (null when none).
using System.Collections.Generic;

public class AnalyticsService
{
	public List<KeyValuePair<eEvent, Dictionary<string, string>>> events = new List<KeyValuePair<eEvent, Dictionary<string, string>>>();

	public void TrackEvent(eEvent e, Dictionary<string, string> parameters, bool timed = false)
	{
		events.Add(new KeyValuePair<eEvent, Dictionary<string, string>>(e, parameters));
	}

	public void TrackEvent(eEvent e, bool timed)
	{
		TrackEvent(e, null, timed);
	}
}

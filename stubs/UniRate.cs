// Stand-in for the UniRate plug-in, the rating prompt: it counts the events it is told of and logs
// them; it prompts nobody.
using UnityEngine;

public class UniRate
{
	static UniRate s_instance;
	int m_events;

	public static UniRate Instance { get { return s_instance ?? (s_instance = new UniRate()); } }

	public void LogEvent(bool canPromptForRating)
	{
		m_events++;
		Debug.Log("UniRate: event " + m_events + (canPromptForRating ? ", may prompt for a rating" : ""));
	}
}

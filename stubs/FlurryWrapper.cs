// Stand-in for the Flurry ad SDK (FlurryWrapper). There is no ad network here: sessions and ad spaces
// are only logged, and every displayAd answers spaceDidFailToReceiveAd. Events reach every object that
// set itself as receiver, as SendMessage("flurryEventReceiver", eventName), on the next frame.
using System.Collections.Generic;
using UnityEngine;

public class FlurryWrapper : MonoBehaviour
{
	public enum Mode { Test, Real }
	public enum FlurryAdPlacement { Bottom }

	static FlurryWrapper s_instance;
	readonly List<GameObject> m_receivers = new List<GameObject>();
	readonly Queue<string> m_events = new Queue<string>();

	public static FlurryWrapper Instance
	{
		get
		{
			if (!s_instance) s_instance = new GameObject("FlurryWrapper").AddComponent<FlurryWrapper>();
			return s_instance;
		}
	}

	public void onStartSession(string appId) { Debug.Log("Flurry: session started for " + appId); }
	public void onEndSession() { Debug.Log("Flurry: session ended"); }
	public void setTestMode(bool test) { Debug.Log("Flurry: test mode " + (test ? "on" : "off")); }

	public void setEventReceiver(GameObject receiver)
	{
		if (!m_receivers.Contains(receiver)) m_receivers.Add(receiver);
	}

	public void displayAd(string adSpace)
	{
		Debug.Log("Flurry: display ad " + adSpace);
		m_events.Enqueue("spaceDidFailToReceiveAd");
	}

	public void removeAd(string adSpace) { Debug.Log("Flurry: remove ad " + adSpace); }

	void Update()
	{
		while (m_events.Count > 0)
		{
			string e = m_events.Dequeue();
			foreach (GameObject receiver in m_receivers.ToArray())
				if (receiver)
				{
					Debug.Log("Flurry: " + e + " -> " + receiver.name);
					receiver.SendMessage("flurryEventReceiver", e);
				}
		}
	}
}

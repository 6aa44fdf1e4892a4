// Stand-in for the GoogleUniversalAnalytics client; its server is not here. Each hit is formed as Measurement Protocol
// parameters, printed, and appended as a line to the offline queue file when one was given.
using System;
using System.IO;
using UnityEngine;

public class GoogleUniversalAnalytics
{
	public enum HitType {Screenview, Event}
	private static GoogleUniversalAnalytics instance;
	public bool analyticsDisabled;
	/// <summary>
	/// No network here
	/// </summary>
	public bool internetReachable => false;
	string trackingID, clientID, appName, appVersion, offlineQueueFile, hit;

	public void initialize (MonoBehaviour analyticsComponent, string trackingID, string clientID, string appName, string appVersion, bool useHTTPS, string offlineQueueFile)
	{
		this.trackingID = trackingID;
		this.clientID = clientID;
		this.appName = appName;
		this.appVersion = appVersion;
		this.offlineQueueFile = offlineQueueFile;
	}

	public void beginHit (HitType type) => hit = "v=1&tid=" + Escape(trackingID) + "&cid=" + Escape(clientID) + "&an=" + Escape(appName) + "&av=" + Escape(appVersion) + "&t=" + type.ToString().ToLowerInvariant();
	public void addScreenResolution (int width, int height) => hit += "&sr=" + width + "x" + height;
	public void addScreenName (string name) => hit += "&cd=" + Escape(name);

	public void sendHit ()
	{
		if (analyticsDisabled) return;
		Console.WriteLine("Analytics hit: " + hit);
		if (!string.IsNullOrEmpty(offlineQueueFile))
			File.AppendAllText(offlineQueueFile, hit + "\n");
	}

	public void sendEventHit (string category, string action, string label, int value)
	{
		beginHit(HitType.Event);
		hit += "&ec=" + Escape(category) + "&ea=" + Escape(action) + "&el=" + Escape(label) + (value >= 0 ? "&ev=" + value : string.Empty);
		sendHit();
	}

	static string Escape (string value) => Uri.EscapeDataString(value ?? string.Empty);
}

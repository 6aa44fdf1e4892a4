using UnityEngine;

/// Holds the analytics settings of the game; it sits on Global's object, and Global reads it
public class Analytics : MonoBehaviour
{
	/// <summary>
	/// The analytics client, made by Global
	/// </summary>
	public static GoogleUniversalAnalytics gua;
	/// <summary>
	/// Analytics Tracking ID (leave empty to disable)
	/// </summary>
	public string trackingID=string.Empty;
	/// <summary>
	/// Analytics App Name (leave empty to disable)
	/// </summary>
	public string appName=string.Empty;
	/// <summary>
	/// The App Version reported with each hit
	/// </summary>
	public string appVersion="1.0";
	/// <summary>
	/// Send the hits over HTTPS
	/// </summary>
	public bool useHTTPS=false;
	/// <summary>
	/// Keep the hits in a queue file until they can be sent
	/// </summary>
	public bool useOfflineCache=false;
	/// <summary>
	/// Put before the level's name in the screenview
	/// </summary>
	public string newLevelAnalyticsEventPrefix=string.Empty;
}

// Stand-in for the Admob ad network, which is not rebuilt. Once initialised with an id it loads an interstitial; a shown
// interstitial stays open until the host closes it (Close) or taps it (Tap).
/// The interstitial's events
public static class AdmobAdAgent
{
	public delegate void OnReceiveAdInterstitial_Delegate ();
	public delegate void OnPresentScreenInterstitial_Delegate ();
	public delegate void OnDismissScreenInterstitial_Delegate ();
	public delegate void OnLeaveApplicationInterstitial_Delegate ();
	public static event OnReceiveAdInterstitial_Delegate OnReceiveAdInterstitial;
	public static event OnPresentScreenInterstitial_Delegate OnPresentScreenInterstitial;
	public static event OnDismissScreenInterstitial_Delegate OnDismissScreenInterstitial;
	public static event OnLeaveApplicationInterstitial_Delegate OnLeaveApplicationInterstitial;
	internal static void Received () => OnReceiveAdInterstitial?.Invoke();
	internal static void Presented () => OnPresentScreenInterstitial?.Invoke();
	internal static void Dismissed () => OnDismissScreenInterstitial?.Invoke();
	internal static void Left () => OnLeaveApplicationInterstitial?.Invoke();
}

public class AdmobAd
{
	static readonly AdmobAd instance = new AdmobAd();
	string id = string.Empty;
	bool open;
	public static AdmobAd Instance () => instance;
	public void Init (string id) => this.id = id ?? string.Empty;
	public void LoadInterstitialAd (bool display)
	{
		if (id != string.Empty)
			AdmobAdAgent.Received();
	}
	public void ShowInterstitialAd ()
	{
		open = true;
		AdmobAdAgent.Presented();
	}
	/// <summary>
	/// The host: the player closes the open interstitial
	/// </summary>
	public void Close ()
	{
		if (!open) return;
		open = false;
		AdmobAdAgent.Dismissed();
	}
	/// <summary>
	/// The host: the player taps the open interstitial and leaves the game
	/// </summary>
	public void Tap ()
	{
		if (!open) return;
		open = false;
		AdmobAdAgent.Left();
	}
}

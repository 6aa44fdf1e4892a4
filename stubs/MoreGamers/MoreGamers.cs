// Stand-in for the MoreGamers in-house ad network, which is not rebuilt: it serves the banner that the host set, or none.
using System;
using UnityEngine;

namespace MG
{
	public class MoreGamers
	{
		public static event EventHandler<Events.EventBannerArgs> OnBannerReceived;
		/// <summary>
		/// What the network serves; null for none
		/// </summary>
		public Events.EventBannerArgs served;
		/// <summary>
		/// Asks for a banner: OnBannerReceived is raised with the one served, if any
		/// </summary>
		public void banner (Enums.BannerSize size)
		{
			if (served != null)
				OnBannerReceived?.Invoke(this, served);
		}
	}
}

namespace MG.Utils
{
	public static class Singleton<T> where T : new()
	{
		public static T Instance { get; } = new T();
	}
}

namespace MG.Events
{
	public class EventBannerArgs : EventArgs
	{
		public Texture2D Image;
		public string ClickURL;
	}
}

namespace MG.Enums
{
	public enum BannerSize {IAB_SMART_BANNER}
}

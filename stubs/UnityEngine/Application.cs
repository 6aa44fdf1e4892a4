// Stand-in for the Unity engine (UnityEngine): the screen, time, the application, saved preferences and the machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public enum RuntimePlatform {LinuxPlayer, Android, IPhonePlayer, BB10Player, WP8Player, WindowsEditor, OSXEditor}

	public class UnityException : Exception
	{
		public UnityException (string message) : base(message) { }
	}

	/// The screen's size in pixels, which the host sets
	public static class Screen
	{
		public static int width, height;
		public static float dpi;
		public static Resolution currentResolution => new Resolution { width = width, height = height };
	}

	/// Game time, advanced by the player loop times timeScale
	public static class Time
	{
		public static float time { get; internal set; }
		public static float timeScale = 1f;
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static int loadedLevel;
		public static string loadedLevelName = string.Empty;
		public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "unity3d");
		public static void OpenURL (string url) => Console.WriteLine("OpenURL " + url);
		/// <summary>
		/// Sends OnApplicationQuit, and the player loop plays no more frames
		/// </summary>
		public static void Quit ()
		{
			if (Player.quit) return;
			Player.quit = true;
			Player.Send("OnApplicationQuit");
		}
	}

	/// Preferences kept in a file in persistentDataPath: read on first use, written by Save
	public static class PlayerPrefs
	{
		static string file;
		static Dictionary<string, string> prefs;
		static Dictionary<string, string> Prefs
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
				if (path != file)
				{
					file = path;
					prefs = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
				}
				return prefs;
			}
		}
		public static bool HasKey (string key) => Prefs.ContainsKey(key);
		public static string GetString (string key) => Prefs.GetValueOrDefault(key, string.Empty);
		public static int GetInt (string key, int defaultValue) => Prefs.TryGetValue(key, out string value) ? int.Parse(value) : defaultValue;
		public static void SetString (string key, string value) => Prefs[key] = value;
		public static void SetInt (string key, int value) => Prefs[key] = value.ToString();
		public static void Save ()
		{
			string[] lines = Prefs.Select(p => p.Key + "\t" + p.Value).ToArray();
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(file, lines);
		}
	}

	/// What .NET can tell of this machine; there is no graphics device here
	public static class SystemInfo
	{
		public static string deviceModel = Environment.MachineName;
		public static string deviceType => "Desktop";
		public static string operatingSystem => RuntimeInformation.OSDescription;
		public static string processorType => RuntimeInformation.ProcessArchitecture.ToString();
		public static int processorCount => Environment.ProcessorCount;
		public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20);
		public static string graphicsDeviceName => "n/a";
		public static string graphicsDeviceVendor => "n/a";
		public static string graphicsDeviceVersion => "n/a";
		public static string npotSupport => "n/a";
		public static int graphicsMemorySize, graphicsDeviceID, graphicsDeviceVendorID, graphicsShaderLevel, graphicsPixelFillrate, maxTextureSize, supportedRenderTargetCount;
		public static bool supports3DTextures, supportsComputeShaders, supportsInstancing, supportsShadows, supportsRenderTextures, supportsImageEffects;
		public static bool supportsAccelerometer, supportsGyroscope, supportsLocationService, supportsVibration;
	}
}

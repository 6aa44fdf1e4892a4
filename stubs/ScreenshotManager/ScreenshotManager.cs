// Stand-in for the ScreenshotManager package. There is no renderer here, so the file that it saves is empty.
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public static class ScreenshotManager
{
	/// <summary>
	/// After a frame, saves <persistentDataPath>/<albumName>/<fileName>_<date and time>.png
	/// </summary>
	public static IEnumerator Save (string fileName, string albumName, bool callback)
	{
		yield return null;
		string album = Path.Combine(Application.persistentDataPath, albumName);
		Directory.CreateDirectory(album);
		string path = Path.Combine(album, fileName + "_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss-fff") + ".png");
		File.WriteAllBytes(path, new byte[0]);
		Console.WriteLine("Screenshot saved: " + path);
	}
}

// Stand-in for the FOG cross-promotion portal, which is not rebuilt: it says that the portal was opened.
using System;

namespace FOG
{
	public static class API
	{
		public static void GoToFog () => Console.WriteLine("FOG portal opened");
	}
}

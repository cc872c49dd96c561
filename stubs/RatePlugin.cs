// Plain stand-in for the app-store rating prompt plug-in: it only says that the prompt or panel opened.
using System;

namespace Fendator_Rate
{
	public class RatePlugin
	{
		public static RatePlugin instance = new RatePlugin ();
		public void RatePopUp () => Console.WriteLine ("Rating prompt opened");
		public void OpenRatePanel () => Console.WriteLine ("Rating panel opened");
	}
}

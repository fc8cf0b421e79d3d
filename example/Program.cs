using System;
using System.Configuration;

using Welririx.Core.Security;
using Welririx.Security;
using Welririx.UI.Web.Common;

namespace Welririx.CDR.Use.Start
{
	/// <summary>
	/// The start: signs in the user of the settings and plays the browser for the lines on standard input.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			User oUser = SignOn.SignIn(ConfigurationManager.AppSettings["UserName"], ConfigurationManager.AppSettings["UserRights"]);
			Browser oBrowser = new Browser(new AppletHost(oUser), Console.Out);
			string sLine;
			while ((sLine = Console.ReadLine()) != null)
			{
				oBrowser.Run(sLine);
			}
			return 0;
		}
	}
}

using System;
using System.IO;
using System.Linq;
using Welririx.CDR.Use;
using Welririx.CDR.Use.Start;
using Welririx.Core.Security;
using Welririx.UI.Web.Common;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Welririx.CDR.Use.Tests
{
	/// <summary>
	/// The start's browser on a signed-in user, over a private copy of the data file.
	/// </summary>
	internal sealed class Screen
	{
		public const string Setup = "open Welririx.CDR.Use.ReviewAssignmentSetupApplet";
		public const string Groups = "open Welririx.CDR.Use.ReviewAssignmentGroupApplet";
		public const string Reassignment = "open Welririx.CDR.Use.ReviewReassignmentApplet";

		private readonly StringWriter m_Out = new StringWriter();
		private readonly Browser m_Browser;

		public Screen(params int[] rights)
		{
			// A new copy per Screen, so no test writes to the shipped UseData.xml and each starts
			// from the same data.
			string sData = Path.Combine(Path.GetTempPath(), "UseData-" + Guid.NewGuid() + ".xml");
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UseData.xml"), sData);
			UseData.FilePath = sData;
			// No rights given means the default user with both 6536 and 6538.
			m_Browser = new Browser(new AppletHost(new User("tester", rights.Length == 0 ? new[] { 6536, 6538 } : rights)), m_Out);
		}

		/// <summary>
		/// Opens Review Assignment Setup, expands its tree down to the groups of PLN and STR (BLD) and to FIR (RES),
		/// then runs the lines; returns what the browser printed for them all.
		/// </summary>
		public string InSetup(params string[] lines)
		{
			// Parents come before their children, since a node must exist before it can be
			// expanded.
			string[] path = { "treeNodeAppTypes", "TCAT_2", "TCAT_3", "TYPE_10", "TYPE_11", "REVW_100_10", "REVW_101_10" };
			return Run(new[] { Setup }.Concat(path.Select(n => "expand trApplicationTypeTree " + n)).Concat(lines).ToArray());
		}

		/// <summary>Runs the lines; returns what the browser printed for them.</summary>
		public string Run(params string[] lines)
		{
			// Cleared first so only the output of these lines is returned.
			m_Out.GetStringBuilder().Clear();
			foreach (string sLine in lines)
			{
				m_Browser.Run(sLine);
			}
			return m_Out.ToString();
		}

		/// <summary>
		/// Groups North and South (current) and Old (expired); assignments 1 (A1) and 2 (A2) of review type PLN in North,
		/// and 3 (A1) of review type STR in North.
		/// </summary>
		public Screen WithAssignments()
		{
			// Groups must exist before the tree can list them. North and South are current; Old
			// expired in 2001.
			Run(Groups,
				"add gdAssignmentGroup gcGroup=North gcEffectiveDate=2000-01-01",
				"add gdAssignmentGroup gcGroup=South gcExpireDate=2999-12-31",
				"add gdAssignmentGroup gcGroup=Old gcExpireDate=2001-01-01");
			// Keys follow the order of the adds: 1, 2, then 3.
			InSetup("click trApplicationTypeTree AGRP*North*100*10",
				"add gdAssignmentList gcReviewer=E1 gcAssignmentArea=A1",
				"add gdAssignmentList gcReviewer=E2 gcAssignmentArea=A2",
				"click trApplicationTypeTree AGRP*North*101*10",
				"add gdAssignmentList gcReviewer=E3 gcAssignmentArea=A1");
			return this;
		}

		/// <summary>The last line that starts with the text, trimmed.</summary>
		public static string Line(string sOutput, string sStart)
		{
			// Null when no line matches. Trimming also drops the '\r' left by "\r\n" endings.
			return sOutput.Split('\n').Select(l => l.Trim()).LastOrDefault(l => l.StartsWith(sStart));
		}
	}
}

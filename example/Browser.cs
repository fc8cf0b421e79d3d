using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

using Welririx.Core;
using Welririx.UI;
using Welririx.UI.Web.Common;

namespace Welririx.CDR.Use.Start
{
	/// <summary>
	/// Does the browser's part: reads one line a user action, hands it to the applets' host,
	/// and prints every command and failed result that came back.
	/// </summary>
	public class Browser
	{
		private readonly AppletHost m_Host;
		private readonly TextWriter m_Out;

		public Browser(AppletHost oHost, TextWriter oOut)
		{
			m_Host = oHost;
			m_Out = oOut;
		}

		/// <summary>
		/// Runs one line:
		/// open MONIKER | set CONTROL TEXT | expand TREE NODE | click TREE NODE [EVENT] | select GRID KEY... |
		/// add GRID COLUMN=VALUE... [+ COLUMN=VALUE...] | change GRID KEY COLUMN=VALUE... | delete GRID KEY... | fire EVENT [CONTROL].
		/// A value with spaces goes in double quotes; " + " starts another added row; lines starting with # are comments.
		/// </summary>
		public void Run(string sLine)
		{
			// Splitting also breaks quoted values apart, so the words serve only as action, names
			// and keys; values are read from the whole line.
			string[] words = sLine.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
			{
				return;
			}
			m_Out.WriteLine("> " + sLine.Trim());
			Result result = Result.Success;
			try
			{
				result = Act(words, sLine);
			}
			catch (Exception exc)
			{
				// An exception from the action becomes failure 400, and the commands queued before
				// it are still printed.
				result = Result.Failure(400, exc.Message);
			}
			foreach (Command oCommand in m_Host.TakeCommands())
			{
				m_Out.WriteLine("  " + oCommand);
			}
			if (result.HasFailed)
			{
				m_Out.WriteLine("  " + result);
			}
		}

		private Result Act(string[] words, string sLine)
		{
			// Past the last word this gives null, so a missing argument reaches the host as null.
			string Word(int n) { return words.Length > n ? words[n] : null; }
			switch (words[0])
			{
				case "open": return m_Host.Open(Word(1));
				// The text is the rest of the line after the control name, trimmed, quotes kept:
				// "set eb  Ann Lee" gives "Ann Lee".
				case "set": return m_Host.SetControl(Word(1), Regex.Match(sLine, "^\\s*set\\s+\\S+\\s?(.*)$").Groups[1].Value.Trim());
				case "expand": return m_Host.ClickNode(Word(1), Word(2), true, null);
				case "click": return m_Host.ClickNode(Word(1), Word(2), false, Word(3));
				case "select": return m_Host.SelectRows(Word(1), words.Skip(2).ToList());
				// Each part between " + " gives one row; the words before the first pair are no
				// pairs and add nothing.
				case "add": return m_Host.AddRows(Word(1), Regex.Split(sLine, " \\+ ").Select(Values).ToList());
				case "change": return m_Host.ChangeRow(Word(1), Word(2), Values(sLine));
				case "delete": return m_Host.DeleteRows(Word(1), words.Skip(2).ToList());
				case "fire": return m_Host.Fire(Word(1), Word(2));
				default: return Result.Failure(400, "Unknown action " + words[0] + ".");
			}
		}

		/// <summary>The COLUMN=VALUE pairs of the line.</summary>
		private static Dictionary<string, string> Values(string sLine)
		{
			// A quoted value drops its quotes, else it ends at the next space: Name="Ann Lee"
			// Age=3 gives "Ann Lee" and "3". A column given twice throws, which Run reports as
			// failure 400.
			return Regex.Matches(sLine, "(\\w+)=(\"([^\"]*)\"|(\\S*))").Cast<Match>()
				.ToDictionary(m => m.Groups[1].Value, m => m.Groups[3].Success ? m.Groups[3].Value : m.Groups[4].Value);
		}
	}
}

// Stand-in for the Welririx framework: the commands that an applet sends back to the browser, each one line of text.
using System.Collections.Generic;
using System.Linq;
using Welririx.UI.Web.Controls;

namespace Welririx.UI
{
	/// <summary>A command for the browser; its text is one line.</summary>
	public abstract class Command
	{
		public abstract override string ToString();
	}
}

namespace Welririx.UI.Web.Controls
{
	using Welririx.UI;

	public class CmdResetNode : Command
	{
		private readonly string m_sTree, m_sNode;
		public CmdResetNode(string sTree, string sNode) { m_sTree = sTree; m_sNode = sNode; }
		public override string ToString() { return "Reset node " + m_sTree + " " + m_sNode; }
	}

	public class CmdAddTreeNode : Command
	{
		private readonly string m_sTree, m_sParent;
		private readonly TreeNodeWeb m_Node;
		private readonly bool m_bExpandable;

		public CmdAddTreeNode(string sTree, string sParent, TreeNodeWeb oNode, bool bExpandable)
		{
			m_sTree = sTree; m_sParent = sParent; m_Node = oNode; m_bExpandable = bExpandable;
		}

		public string Tree { get { return m_sTree; } }
		public TreeNodeWeb Node { get { return m_Node; } }

		public override string ToString()
		{
			string sMenu = string.Join(", ", m_Node.ContextMenu.Select(m => m.Text + " -> " + m.Event));
			return "Add node " + m_sTree + " " + m_sParent + " > " + m_Node.Id + " \"" + m_Node.Text + "\" [" + m_Node.IconUrl + "]"
				+ (sMenu.Length > 0 ? " menu: " + sMenu : "");
		}
	}

	public class CmdNoMoreTreeNodes : Command
	{
		private readonly string m_sTree, m_sNode;
		public CmdNoMoreTreeNodes(string sTree, string sNode) { m_sTree = sTree; m_sNode = sNode; }
		public override string ToString() { return "No more nodes " + m_sTree + " " + m_sNode; }
	}

	public class CmdSwapView : Command
	{
		public CmdSwapView(string sContainer, string sUrl) { Container = sContainer; Url = sUrl; }
		public string Container { get; private set; }
		public string Url { get; private set; }
		public override string ToString() { return "Swap view " + Container + " " + Url; }
	}
}

namespace Welririx.UI.Web.CmdUtil
{
	using Welririx.UI;

	/// <summary>One of the framework's own commands: a kind and its text.</summary>
	public class CmdFramework : Command
	{
		private readonly string m_sText;
		public CmdFramework(string sKind, string sText) { m_sText = sKind + " " + sText; }
		public override string ToString() { return m_sText; }
	}

	/// <summary>The rows that a grid shows now.</summary>
	public class CmdRefreshGrid : Command
	{
		private readonly GridState m_Grid;
		public CmdRefreshGrid(GridState oGrid) { m_Grid = oGrid; }

		public override string ToString()
		{
			IEnumerable<string> rows = m_Grid.Rows.Select(r => " | " + string.Join(", ", r.Cells.Cast<GridState.GridCell>().Select(c => c.Column.DisplayName + "=" + c.Value)));
			return "Grid " + m_Grid.Id + " (" + m_Grid.Rows.Count + " rows)" + string.Concat(rows);
		}
	}
}

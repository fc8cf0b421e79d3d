// Stand-in for the Welririx framework: its web controls, plain System.Web.UI controls, and the tree's parts.
using System.Collections.Generic;

namespace Welririx.UI.Web.Controls
{
	/// <summary>A page of the framework, with the title its header shows.</summary>
	public class Page : System.Web.UI.Page
	{
		public string HeaderTitle { get; set; }
	}

	public class Tree : System.Web.UI.Control { }
	public class Grid : System.Web.UI.Control { }
	public class GridColumn : System.Web.UI.Control { }
	public class EditBox : System.Web.UI.Control { }
	public class GroupBox : System.Web.UI.Control { }
	public class NavigationBar : System.Web.UI.Control { }
	public class Button : System.Web.UI.Control { }
	public class Splitter : System.Web.UI.Control { }
	public class UserControlContainer : System.Web.UI.Control { }
	public class SearchGridLayout : System.Web.UI.Control { }

	/// <summary>A node that an applet adds to a tree.</summary>
	public class TreeNodeWeb
	{
		public TreeNodeWeb(string sId, string sText)
		{
			Id = sId;
			Text = sText;
			ContextMenu = new List<MenuCommand>();
		}

		public string Id { get; private set; }
		public string Text { get; private set; }
		public string IconUrl { get; set; }
		public List<MenuCommand> ContextMenu { get; private set; }
	}

	/// <summary>A context menu entry and the event it raises.</summary>
	public class MenuCommand
	{
		public MenuCommand(string sText, string sEvent)
		{
			Text = sText;
			Event = sEvent;
		}

		public string Text { get; private set; }
		public string Event { get; private set; }
	}

	/// <summary>The value of a tree control: the node that the user acted on, and the events the tree raises.</summary>
	public class TreeSelectionState
	{
		public TreeSelectionState(string sExpandEvent, string sSelectEvent)
		{
			ExpandEvent = sExpandEvent;
			SelectEvent = sSelectEvent;
		}

		public string ActionNodeId { get; set; }
		/// <summary>The nodes that the tree has shown, each with the events of its context menu.</summary>
		public Dictionary<string, List<string>> Nodes { get; } = new Dictionary<string, List<string>>();
		public string ExpandEvent { get; private set; }
		public string SelectEvent { get; private set; }
	}
}

namespace Welririx.UI.Web.Events
{
	using Welririx.Core;

	/// <summary>A method of an applet that the framework calls back.</summary>
	public delegate Result EventDelegate(params object[] args);
}

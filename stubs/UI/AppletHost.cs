// Stand-in for the Welririx framework: the server side of one signed-in user's browser session.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Welririx.Core;
using Welririx.Core.Security;
using Welririx.UI.Web.CmdUtil;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web.Common
{
	/// <summary>
	/// Runs the applets of one user: opens them, routes the browser's requests to the top one,
	/// opens and closes their views, and collects the commands they send back.
	/// </summary>
	public class AppletHost
	{
		private readonly List<Command> m_Commands = new List<Command>();
		/// <summary>The main applet first, then its children; the last one gets the events.</summary>
		private readonly List<VisualApplet> m_Applets = new List<VisualApplet>();
		private readonly List<View> m_NewViews = new List<View>();
		private int m_nInstances;

		public AppletHost(User oUser)
		{
			User = oUser;
			Session = new Hashtable();
		}

		public User User { get; private set; }
		public Hashtable Session { get; private set; }
		public VisualApplet Active { get { return m_Applets.LastOrDefault(); } }

		/// <summary>Queues the command; a node that it adds to a tree of the top applet is shown there from now on.</summary>
		public void AddCommand(Command oCommand)
		{
			m_Commands.Add(oCommand);
			CmdAddTreeNode oAdd = oCommand as CmdAddTreeNode;
			if (oAdd != null)
			{
				TreeSelectionState oTree = (TreeSelectionState)Active.VContext.ControlValues[oAdd.Tree];
				oTree.Nodes[oAdd.Node.Id] = oAdd.Node.ContextMenu.Select(m => m.Event).ToList();
			}
		}

		/// <summary>The commands queued since the last call.</summary>
		public List<Command> TakeCommands()
		{
			List<Command> commands = new List<Command>(m_Commands);
			m_Commands.Clear();
			return commands;
		}

		#region The browser's requests
		/// <summary>Opens the applet of that moniker as the main one.</summary>
		public Result Open(string sMoniker)
		{
			return Request(() =>
			{
				m_Applets.Clear();
				VisualApplet oApplet = ServerApplication.NewComponent(sMoniker, null, User) as VisualApplet;
				if (oApplet == null)
				{
					return Result.Failure(404, "No applet " + sMoniker + ".");
				}
				m_Applets.Add(oApplet);
				return oApplet.Start(this, null, null, null);
			});
		}

		/// <summary>Raises the event on the top applet, from the control if one is named; a control taking input must offer it.</summary>
		public Result Fire(string sEvent, string sControl)
		{
			string sKey = sControl == null ? null : ControlKey(sControl);
			if (!InputViews.SelectMany(v => v.Events).Any(e => e.Value == sEvent && (sKey == null || e.Key == sKey)))
			{
				return Result.Failure(404, "No control " + (sControl == null ? "" : sControl + " ") + "offers the event " + sEvent + ".");
			}
			return Request(() => Active.Raise(sEvent, sKey));
		}

		/// <summary>Sets a control's text, as the browser posts it with the next request.</summary>
		public Result SetControl(string sControl, string sValue)
		{
			Active.VContext.ControlValues[ControlKey(sControl)] = sValue;
			return Result.Success;
		}

		/// <summary>Acts on a node that the tree has shown: expands or selects it, or raises the event of its context menu.</summary>
		public Result ClickNode(string sTree, string sNode, bool bExpand, string sEvent)
		{
			string sKey = ControlKey(sTree);
			TreeSelectionState oState = (TreeSelectionState)Active.VContext.ControlValues[sKey];
			List<string> menu;
			if (!oState.Nodes.TryGetValue(sNode, out menu) || (sEvent != null && !menu.Contains(sEvent)))
			{
				return Result.Failure(404, sTree + " shows no node " + sNode + (sEvent == null ? "" : " with the menu entry " + sEvent) + ".");
			}
			oState.ActionNodeId = sNode;
			return Request(() => Active.Raise(sEvent ?? (bExpand ? oState.ExpandEvent : oState.SelectEvent), sKey));
		}

		/// <summary>Selects the rows of those keys; a grid with a select event raises it.</summary>
		public Result SelectRows(string sGrid, IList<string> keys)
		{
			GridState oGrid = (GridState)Control(sGrid);
			Result result = CheckRows(oGrid, keys);
			if (result.HasFailed)
			{
				return result;
			}
			oGrid.SelectedRows.Clear();
			oGrid.SelectedRows.AddRange(oGrid.Rows.Where(r => keys.Contains(r.Key)));
			oGrid.SelectedKey = keys.FirstOrDefault();
			return oGrid.SelectEvent == null ? Result.Success : Fire(oGrid.SelectEvent, sGrid);
		}

		/// <summary>Adds a row for each set of values, all in one request.</summary>
		public Result AddRows(string sGrid, IList<Dictionary<string, string>> rows)
		{
			GridState oGrid = (GridState)Control(sGrid);
			Result result = rows.Aggregate(Result.Success, (r, values) => r + CheckReadOnly(oGrid, values));
			if (result.HasFailed)
			{
				return result;
			}
			oGrid.AddedRows.AddRange(rows.Select(values => oGrid.NewRow(values)));
			return EditGrid(oGrid);
		}

		/// <summary>Changes the shown row of that key: its cells, with the values given.</summary>
		public Result ChangeRow(string sGrid, string sKey, IDictionary<string, string> values)
		{
			GridState oGrid = (GridState)Control(sGrid);
			Result result = CheckRows(oGrid, new[] { sKey }) + CheckReadOnly(oGrid, values);
			if (result.HasFailed)
			{
				return result;
			}
			GridState.GridRow oRow = oGrid.Rows.First(r => r.Key == sKey);
			Dictionary<string, string> cells = oRow.Cells.Cast<GridState.GridCell>().ToDictionary(c => c.Column.Id, c => Converter.CastToString(c.Value));
			foreach (KeyValuePair<string, string> oValue in values)
			{
				cells[oValue.Key] = oValue.Value;
			}
			oGrid.UpdatedRows.Add(oGrid.NewRow(cells));
			return EditGrid(oGrid);
		}

		/// <summary>Deletes the shown rows of those keys, all in one request.</summary>
		public Result DeleteRows(string sGrid, IList<string> keys)
		{
			GridState oGrid = (GridState)Control(sGrid);
			Result result = CheckRows(oGrid, keys);
			if (result.HasFailed)
			{
				return result;
			}
			oGrid.DeletedKeys.AddRange(keys);
			return EditGrid(oGrid);
		}

		/// <summary>A failure naming the first key that no shown row of the grid has.</summary>
		private static Result CheckRows(GridState oGrid, IEnumerable<string> keys)
		{
			string sMissing = keys.FirstOrDefault(k => oGrid.Rows.All(r => r.Key != k));
			return sMissing == null ? Result.Success : Result.Failure(404, "No row " + sMissing + " in " + oGrid.Id + ".");
		}

		/// <summary>A failure when the values type into a read-only column of the grid.</summary>
		private static Result CheckReadOnly(GridState oGrid, IDictionary<string, string> values)
		{
			GridState.ColumnInfo oColumn = oGrid.Columns.FirstOrDefault(c => c.ReadOnly && values.ContainsKey(c.Id));
			return oColumn == null ? Result.Success : Result.Failure(403, "The column " + oColumn.Id + " of " + oGrid.Id + " is read-only.");
		}

		private Result EditGrid(GridState oGrid)
		{
			return Request(() =>
			{
				try { return Active.EditGrid(oGrid); }
				finally { oGrid.AddedRows.Clear(); oGrid.UpdatedRows.Clear(); oGrid.DeletedKeys.Clear(); }
			});
		}

		/// <summary>
		/// Runs one request; an exception that the applet let through becomes an error box.
		/// At its end the grids of the views it opened are drawn from their components.
		/// </summary>
		private Result Request(Func<Result> request)
		{
			Result result;
			try
			{
				result = request();
			}
			catch (Exception exc)
			{
				Exception oCause = exc is TargetInvocationException && exc.InnerException != null ? exc.InnerException : exc;
				AddCommand(new CmdFramework("Error:", oCause.Message));
				result = Result.Failure(500, oCause.Message);
			}
			foreach (GridState oGrid in m_NewViews.Where(v => v.Owner.Views.Contains(v)).SelectMany(v => v.Grids).Where(g => !string.IsNullOrEmpty(g.Bind)))
			{
				oGrid.Refresh(true);
			}
			m_NewViews.Clear();
			return result;
		}

		/// <summary>The views that take input: the top applet's modal view while one is open, else all its views.</summary>
		private IEnumerable<View> InputViews
		{
			get
			{
				View oModal = Active.Views.LastOrDefault(v => v.IsModal);
				return oModal == null ? Active.Views : new List<View> { oModal };
			}
		}

		/// <summary>
		/// The key of a control of the views taking input: the name itself, or the key that ends with it;
		/// a grid's column, "grid!column", keeps its column.
		/// </summary>
		private string ControlKey(string sName)
		{
			int nColumn = sName.IndexOf('!');
			if (nColumn > 0)
			{
				return ControlKey(sName.Substring(0, nColumn)) + sName.Substring(nColumn);
			}
			List<string> keys = InputViews.SelectMany(v => v.Controls).Select(c => c.Key).ToList();
			string sKey = keys.FirstOrDefault(k => k == sName) ?? keys.FirstOrDefault(k => k.EndsWith("_" + sName));
			if (sKey == null)
			{
				throw new ArgumentException("No control " + sName + " takes input.");
			}
			return sKey;
		}

		private object Control(string sName)
		{
			return Active.VContext.ControlValues[ControlKey(sName)];
		}
		#endregion

		#region What the applets call
		internal int NextInstance()
		{
			return ++m_nInstances;
		}

		/// <summary>Opens a view for the applet: a page, a modal page, or a control in a container.</summary>
		internal Result OpenView(VisualApplet oApplet, string sUrl, string sContainer, bool bModal, string sTitle)
		{
			View oView = View.Open(sUrl, sContainer, bModal);
			oView.Owner = oApplet;
			foreach (KeyValuePair<string, object> oControl in oView.Controls)
			{
				oApplet.VContext.ControlValues[oControl.Key] = oControl.Value;
			}
			foreach (GridState oGrid in oView.Grids)
			{
				oGrid.Owner = oApplet;
			}
			oApplet.Views.Add(oView);
			m_NewViews.Add(oView);
			string sHeader = sTitle ?? oView.Title;
			if (sContainer == null)
			{
				AddCommand(new CmdFramework(bModal ? "Modal" : "View", sUrl + (string.IsNullOrEmpty(sHeader) ? "" : " \"" + sHeader + "\"")));
			}
			return Result.Success;
		}

		/// <summary>Closes the views of the applet that the test picks, and forgets their controls.</summary>
		internal void CloseViews(VisualApplet oApplet, Func<View, bool> pick)
		{
			foreach (View oView in oApplet.Views.Where(pick).ToList())
			{
				foreach (string sKey in oView.Controls.Select(c => c.Key))
				{
					oApplet.VContext.ControlValues.Remove(sKey);
				}
				oApplet.Views.Remove(oView);
			}
		}

		internal Result CloseModal(VisualApplet oApplet)
		{
			View oModal = oApplet.Views.LastOrDefault(v => v.IsModal);
			if (oModal == null)
			{
				return Result.Failure(404, "No modal view is open.");
			}
			CloseViews(oApplet, v => v == oModal);
			AddCommand(new CmdFramework("Close modal", oModal.Url));
			return Result.Success;
		}

		/// <summary>A child applet whose last modal view has closed closes too.</summary>
		internal Result CloseIfDone(VisualApplet oApplet)
		{
			bool bDone = oApplet.Parent != null && m_Applets.Contains(oApplet) && !oApplet.Views.Any(v => v.IsModal);
			return bDone ? CloseApplet(oApplet) : Result.Success;
		}

		/// <summary>Closes the applet; a child hands what it returns to its parent's callback.</summary>
		internal Result CloseApplet(VisualApplet oApplet)
		{
			oApplet.CleanUp();
			CloseViews(oApplet, v => true);
			m_Applets.Remove(oApplet);
			if (oApplet.Parent == null)
			{
				AddCommand(new CmdFramework("Close view", Converter.CastToString(oApplet.VContext.Page)));
				return Result.Success;
			}
			EventDelegate callback = oApplet.Callback;
			return callback == null ? Result.Success : callback(oApplet.ReturnValues ?? new object[0]);
		}

		/// <summary>Starts a child applet; it gets the events until it closes.</summary>
		internal Result StartChild(VisualApplet oParent, VisualApplet oChild, EventDelegate callback, object[] args)
		{
			m_Applets.Add(oChild);
			return oChild.Start(this, oParent, callback, args ?? new object[0]);
		}
		#endregion
	}
}

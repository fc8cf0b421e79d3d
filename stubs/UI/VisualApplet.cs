// Stand-in for the Welririx framework: the server side of a screen, and its child applets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Security;
using Welririx.UI.Web.CmdUtil;
using Welririx.UI.Web.Common;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Utilities;

namespace Welririx.UI.Web
{
	/// <summary>
	/// An applet: the framework creates it by moniker, calls SetDefaultValues, InitView and InitialLoad,
	/// then routes each user action on its views to its public method of that name.
	/// </summary>
	public abstract class VisualApplet
	{
		private readonly Hashtable m_State = new Hashtable();

		internal AppletHost Host { get; private set; }
		internal VisualApplet Parent { get; private set; }
		internal EventDelegate Callback { get; private set; }
		/// <summary>The open views of the applet, oldest first.</summary>
		internal List<View> Views { get; } = new List<View>();
		/// <summary>What a child hands to its parent's callback when it closes.</summary>
		internal object[] ReturnValues { get; private set; }

		#region Publics and overrides
		protected virtual string PageUrl { get { return ""; } }
		/// <summary>The folder where the build puts all views.</summary>
		protected string PagePath { get { return "Views"; } }
		protected internal Context VContext { get; private set; }
		protected internal ComponentList CompList { get; } = new ComponentList();
		protected internal AppletHost Page { get { return Host; } }
		protected User CurrentUser { get { return Host.User; } }
		protected bool IsClean { get; set; }

		protected virtual Result SetDefaultValues() { return Result.Success; }
		protected virtual void CleanUpStateSettings() { }
		public virtual Result InitView() { return SetViewPage(PageUrl); }
		protected virtual Result InitialLoad() { return Result.Success; }
		#endregion

		#region State, controls and components
		protected void SaveStateValue(string sName, object oValue) { m_State[sName] = oValue; }
		protected object GetStateValue(string sName) { return m_State[sName]; }
		protected void ClearStateValue(string sName) { m_State.Remove(sName); }

		protected object GetControlValue(string sId) { return VContext.ControlValues[sId]; }

		protected Result SetControlValue(string sId, object oValue)
		{
			VContext.ControlValues[sId] = oValue;
			Page.AddCommand(new CmdFramework("Set", sId + " = " + oValue));
			return Result.Success;
		}

		protected object NewComponent(string sMoniker, User oUser)
		{
			return ServerApplication.NewComponent(sMoniker, this, oUser);
		}

		/// <summary>A string of the applet's resource, named after its class.</summary>
		protected string LoadLocalString(string sName)
		{
			return new ResourceManager(GetType().FullName, GetType().Assembly).GetString(sName);
		}
		#endregion

		#region Views and boxes
		protected Result SetViewPage(string sUrl)
		{
			VContext.Page = sUrl;
			return Host.OpenView(this, sUrl, null, false, null);
		}

		protected Result SwapView(string sContainer, string sUrl)
		{
			CmdSwapView cmd;
			return SwapView(sContainer, sUrl, out cmd);
		}

		protected Result SwapView(string sContainer, string sUrl, out CmdSwapView cmd)
		{
			Host.CloseViews(this, v => v.Container == sContainer);
			cmd = new CmdSwapView(sContainer, sUrl);
			Page.AddCommand(cmd);
			return Host.OpenView(this, sUrl, sContainer, false, null);
		}

		protected Result OpenModalWindow(string sUrl, int nWidth, int nHeight, string sTitle)
		{
			return Host.OpenView(this, sUrl, null, true, sTitle);
		}

		/// <summary>Closes the top modal view; a child applet closes with its last one.</summary>
		protected Result CloseModalView()
		{
			return CloseModalView(null);
		}

		/// <summary>Closes the top modal view, then calls the applet's public method with the arguments.</summary>
		protected Result CloseModalView(string sMethod, params object[] args)
		{
			Result result = Host.CloseModal(this);
			if (result.IsSuccess && sMethod != null)
			{
				result = (Result)GetType().GetMethod(sMethod).Invoke(this, new object[] { args });
			}
			return result + Host.CloseIfDone(this);
		}

		protected Result CloseView()
		{
			return Host.CloseApplet(this);
		}

		/// <summary>Closes the child's view and hands the values to the parent's callback.</summary>
		protected Result ReturnToParent(params object[] values)
		{
			ReturnValues = values;
			return CloseModalView();
		}

		protected Result OpenMessageBox(string sMessage)
		{
			Page.AddCommand(new CmdFramework("Message:", sMessage));
			return Result.Success;
		}

		protected void OpenErrorBox(Exception exc)
		{
			Page.AddCommand(new CmdFramework("Error:", exc.Message));
		}

		/// <summary>Marks a control, "grid!column" for a grid's column, as invalid.</summary>
		protected void SetValidationMessage(string sTarget, string sMessage)
		{
			Page.AddCommand(new CmdFramework("Invalid", sTarget + ": " + sMessage));
		}

		protected Result CallChildApplet(string sMoniker, EventDelegate callback, params object[] args)
		{
			VisualApplet oChild = NewComponent(sMoniker, CurrentUser) as VisualApplet;
			return oChild == null ? Result.Failure(404, "No applet " + sMoniker + ".") : Host.StartChild(this, oChild, callback, args);
		}
		#endregion

		#region Grid binding
		protected virtual Result AddGridRows(GridState grid, string comp) { return AddGridRows(grid); }
		protected virtual Result UpdateGridRows(GridState grid, string comp) { return UpdateGridRows(grid); }
		protected virtual Result DeleteGridRows(GridState grid, string comp) { return DeleteGridRows(grid); }

		/// <summary>Each added row becomes a new item, its cells set through the columns' Bind, and is saved.</summary>
		protected virtual Result AddGridRows(GridState grid)
		{
			Result result = Result.Success;
			foreach (GridState.GridRow oRow in grid.AddedRows)
			{
				IBusinessObject oItem = (IBusinessObject)NewComponent(grid.ItemMoniker, CurrentUser);
				SetCells(oItem, oRow, grid.KeyColumn);
				result = result + oItem.Save();
			}
			return result + Rebind(grid);
		}

		/// <summary>Each updated row is loaded by its key, set through the columns' Bind, and saved.</summary>
		protected virtual Result UpdateGridRows(GridState grid)
		{
			Result result = Result.Success;
			foreach (GridState.GridRow oRow in grid.UpdatedRows)
			{
				IBusinessObject oItem = LoadItem(grid, oRow.Key, ref result);
				if (oItem != null)
				{
					SetCells(oItem, oRow, grid.KeyColumn);
					result = result + oItem.Save();
				}
			}
			return result + Rebind(grid);
		}

		/// <summary>Each deleted key is loaded and deleted.</summary>
		protected virtual Result DeleteGridRows(GridState grid)
		{
			Result result = Result.Success;
			foreach (string sKey in grid.DeletedKeys)
			{
				IBusinessObject oItem = LoadItem(grid, sKey, ref result);
				if (oItem != null)
				{
					result = result + oItem.Delete();
				}
			}
			return result + Rebind(grid);
		}

		private IBusinessObject LoadItem(GridState grid, string sKey, ref Result result)
		{
			IBusinessObject oItem = (IBusinessObject)NewComponent(grid.ItemMoniker, CurrentUser);
			PropertyPath.SetValue(oItem, grid.KeyColumn.Bind, sKey);
			Result loaded = oItem.LoadByKey();
			result = result + loaded;
			return loaded.IsSuccess && !loaded.IsNoDataFound ? oItem : null;
		}

		private static void SetCells(object oItem, GridState.GridRow oRow, GridState.ColumnInfo oKeyColumn)
		{
			foreach (GridState.GridCell oCell in oRow.Cells)
			{
				string sText = Converter.CastToString(oCell.Value);
				if (oCell.Column != oKeyColumn && !oCell.Column.ReadOnly && !string.IsNullOrEmpty(oCell.Column.Bind))
				{
					PropertyPath.SetValue(oItem, oCell.Column.Bind, sText);
				}
			}
		}

		/// <summary>Loads the grid's bound collection again and redraws the grid.</summary>
		private Result Rebind(GridState grid)
		{
			IBusinessCollection oItems = CompList.GetByID(grid.Bind) as IBusinessCollection;
			Result result = oItems == null ? Result.Success : oItems.Load();
			grid.Refresh(true);
			return result;
		}
		#endregion

		#region What the framework calls
		internal Result Start(AppletHost oHost, VisualApplet oParent, EventDelegate callback, object[] args)
		{
			Host = oHost;
			Parent = oParent;
			Callback = callback;
			VContext = new Context(GetType().FullName + "#" + oHost.NextInstance(), oHost.Session);
			Result result = SetDefaultValues();
			if (result.IsSuccess)
			{
				result = args == null ? InitView() : InitViewFitting(args);
			}
			if (result.IsSuccess)
			{
				result = InitialLoad();
			}
			return result;
		}

		/// <summary>Calls the public InitView overload whose parameters take the arguments.</summary>
		private Result InitViewFitting(object[] args)
		{
			MethodInfo oInit = GetType().GetMethods().FirstOrDefault(m => m.Name == "InitView"
				&& m.GetParameters().Length == args.Length
				&& m.GetParameters().Zip(args, (p, a) => a == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(a)).All(b => b));
			if (oInit == null)
			{
				return Result.Failure(404, GetType().Name + " has no InitView for " + args.Length + " arguments.");
			}
			return (Result)oInit.Invoke(this, args);
		}

		/// <summary>Calls the public method that handles the event.</summary>
		internal Result Raise(string sEvent, string sSourceId)
		{
			VContext.SourceID = sSourceId;
			MethodInfo oMethod = GetType().GetMethods().FirstOrDefault(m => m.Name == sEvent && m.ReturnType == typeof(Result)
				&& (m.GetParameters().Length == 0 || (m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(object[]))));
			if (oMethod == null)
			{
				return Result.Failure(404, GetType().Name + " has no event " + sEvent + ".");
			}
			return (Result)oMethod.Invoke(this, oMethod.GetParameters().Length == 0 ? null : new object[] { new object[0] });
		}

		/// <summary>Hands the grid's added, updated or deleted rows to the applet.</summary>
		internal Result EditGrid(GridState grid)
		{
			if (grid.AddedRows.Count > 0) return AddGridRows(grid, grid.Bind);
			if (grid.UpdatedRows.Count > 0) return UpdateGridRows(grid, grid.Bind);
			return DeleteGridRows(grid, grid.Bind);
		}

		internal void CleanUp()
		{
			CleanUpStateSettings();
		}
		#endregion
	}

	/// <summary>
	/// An applet that another applet calls; it closes when its last modal view closes.
	/// </summary>
	public abstract class ChildVisualApplet : VisualApplet
	{
	}
}

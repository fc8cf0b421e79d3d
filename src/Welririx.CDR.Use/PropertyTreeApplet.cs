using System;
using System.Reflection;

using Welririx.Core;
using Welririx.UI.Web.Controls;
using Welririx.Utilities;

namespace Welririx.CDR.Use
{
	/// <summary>
	/// Child applet that shows the public properties of an object model's class as a tree, nested ones
	/// expandable, and returns the dotted path of the property that the user chooses.
	/// </summary>
	public class PropertyTreeApplet : Welririx.UI.Web.ChildVisualApplet
	{
		private const string m_TREE_ID = "trProperties";
		private const string m_ROOT_ID = "treeNodeProperties";
		private const string m_OBJECT_MODEL = "ObjectModel";

		protected override string PageUrl
		{
			get { return PagePath + "/PropertyTree.aspx"; }
		}

		/// <summary>
		/// Opens the tree for the object model.
		/// </summary>
		/// <param name="sObjectModel">The full name of the object model's class.</param>
		public Result InitView(string sObjectModel)
		{
			SaveStateValue(m_OBJECT_MODEL, sObjectModel);
			return OpenModalWindow(PageUrl, 350, 500, "Properties");
		}

		protected override Result InitialLoad()
		{
			Result result = Result.Success;
			try
			{
				result = AddPropertyNodes(m_ROOT_ID, ServerApplication.FindType((string)GetStateValue(m_OBJECT_MODEL)));
			}
			catch (Exception exc) { OpenErrorBox(exc); }
			return result;
		}

		public Result ExpandSelectedNode()
		{
			Result result = Result.Success;
			try
			{
				TreeSelectionState state = GetControlValue(m_TREE_ID) as TreeSelectionState;
				if (state != null && state.ActionNodeId != m_ROOT_ID)
				{
					Page.AddCommand(new CmdResetNode(m_TREE_ID, state.ActionNodeId));
					Type oType = ServerApplication.FindType((string)GetStateValue(m_OBJECT_MODEL));
					foreach (string sName in state.ActionNodeId.Split('.'))
					{
						oType = PropertyPath.Find(oType, sName).PropertyType;
					}
					result = AddPropertyNodes(state.ActionNodeId, oType);
				}
			}
			catch (Exception exc) { OpenErrorBox(exc); }
			return result;
		}

		/// <summary>
		/// Returns the dotted path of the chosen property to the caller.
		/// </summary>
		public Result OnSelectProperty()
		{
			Result result = Result.Success;
			TreeSelectionState state = GetControlValue(m_TREE_ID) as TreeSelectionState;
			if (state != null && state.ActionNodeId != m_ROOT_ID)
			{
				result = ReturnToParent(state.ActionNodeId);
			}
			return result;
		}

		public Result OnClose()
		{
			return CloseModalView();
		}

		/// <summary>
		/// Adds a node for each public property of the type; the id of a node is the property's dotted path.
		/// </summary>
		private Result AddPropertyNodes(string sNodeId, Type oType)
		{
			string sPath = sNodeId == m_ROOT_ID ? "" : sNodeId + ".";
			foreach (PropertyInfo oProperty in oType.GetProperties())
			{
				Type oPropertyType = oProperty.PropertyType;
				TreeNodeWeb treeNewNode = new TreeNodeWeb(sPath + oProperty.Name, oProperty.Name);
				treeNewNode.IconUrl = "page";
				Page.AddCommand(new CmdAddTreeNode(m_TREE_ID, sNodeId, treeNewNode, true));
				if (oPropertyType.IsValueType || oPropertyType == typeof(string))
				{
					Page.AddCommand(new CmdNoMoreTreeNodes(m_TREE_ID, sPath + oProperty.Name));
				}
			}
			return Result.Success;
		}
	}
}

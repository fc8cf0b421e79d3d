// Stand-in for the Welririx framework: a view read from its markup.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Text.RegularExpressions;
using Welririx.Core;
using Welririx.Search.Data;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web.Common
{
	/// <summary>
	/// An open view: its code-behind object is created from the markup's Inherits class with OnInit and Load run;
	/// its controls, grids and search layout come from its tags.
	/// </summary>
	public class View
	{
		private static readonly Dictionary<Type, Type> m_Derived = new Dictionary<Type, Type>();

		public string Url { get; private set; }
		public string Container { get; private set; }
		public bool IsModal { get; private set; }
		public string Title { get; private set; }
		/// <summary>Control key to the value it starts with; a user control's keys start with its container's id.</summary>
		public List<KeyValuePair<string, object>> Controls { get; } = new List<KeyValuePair<string, object>>();
		public List<GridState> Grids { get; } = new List<GridState>();
		/// <summary>Control key to an event that the control offers the user; "grid!column" for a grid column's lookup.</summary>
		public List<KeyValuePair<string, string>> Events { get; } = new List<KeyValuePair<string, string>>();
		public SearchLayout Layout { get; private set; }
		public VisualApplet Owner { get; internal set; }

		/// <summary>Reads the view under the program's folder and creates its code-behind.</summary>
		public static View Open(string sUrl, string sContainer, bool bModal)
		{
			string sMarkup = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, sUrl));
			bool bControl = sUrl.EndsWith(".ascx", StringComparison.OrdinalIgnoreCase);
			string sPrefix = sContainer != null ? sContainer + "_" : bControl ? (bModal ? "uccModal_" : "uccView_") : "";
			View oView = new View { Url = sUrl, Container = sContainer, IsModal = bModal };
			oView.CreateCodeBehind(Regex.Match(sMarkup, "<%@\\s*(Page|Control)[^%]*Inherits=\"([^\"]+)\"").Groups[2].Value);
			oView.ReadTags(sMarkup, sPrefix);
			return oView;
		}

		private void CreateCodeBehind(string sClass)
		{
			Type oType = ServerApplication.FindType(sClass);
			if (oType == null)
			{
				throw new TypeLoadException("No class " + sClass + " for the view " + Url + ".");
			}
			object oCodeBehind = Activator.CreateInstance(oType.IsAbstract ? Derive(oType) : oType);
			MethodInfo oInit = typeof(System.Web.UI.Control).GetMethod("OnInit", BindingFlags.Instance | BindingFlags.NonPublic);
			MethodInfo oLoad = typeof(System.Web.UI.Control).GetMethod("OnLoad", BindingFlags.Instance | BindingFlags.NonPublic);
			oInit.Invoke(oCodeBehind, new object[] { EventArgs.Empty });
			oLoad.Invoke(oCodeBehind, new object[] { EventArgs.Empty });
			Page oPage = oCodeBehind as Page;
			Title = oPage == null ? null : oPage.HeaderTitle;
		}

		/// <summary>The class that the page compiler would make of an abstract code-behind class.</summary>
		private static Type Derive(Type oBase)
		{
			lock (m_Derived)
			{
				Type oType;
				if (!m_Derived.TryGetValue(oBase, out oType))
				{
					AssemblyBuilder oAssembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("ASP." + oBase.Name), AssemblyBuilderAccess.Run);
					TypeBuilder oBuilder = oAssembly.DefineDynamicModule("ASP").DefineType("ASP." + oBase.Name + "_view", TypeAttributes.Public, oBase);
					oBuilder.DefineDefaultConstructor(MethodAttributes.Public);
					oType = oBuilder.CreateType();
					m_Derived[oBase] = oType;
				}
				return oType;
			}
		}

		/// <summary>
		/// Each wx: tag with an id is a control; GridColumn tags belong to the Grid around them.
		/// Trees, grids and edit boxes start empty; EditBox tags with a Bind are the search criteria.
		/// A tree has shown the TreeNodeWeb tags in it; a search layout offers the search window's PerformSearch.
		/// </summary>
		private void ReadTags(string sMarkup, string sPrefix)
		{
			Dictionary<string, string> oGrid = null;
			TreeSelectionState oTree = null;
			List<GridState.ColumnInfo> columns = null;
			List<KeyValuePair<string, string>> criteria = new List<KeyValuePair<string, string>>();
			foreach (Match oTag in Regex.Matches(sMarkup, "<(/?)wx:(\\w+)([^>]*?)(/?)>"))
			{
				string sName = oTag.Groups[2].Value;
				Dictionary<string, string> attrs = Regex.Matches(oTag.Groups[3].Value, "(\\w+)=\"([^\"]*)\"").Cast<Match>()
					.ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value, StringComparer.OrdinalIgnoreCase);
				string sId = attrs.ContainsKey("id") ? attrs["id"] : null;
				string sKey = sPrefix + sId;
				if (oTag.Groups[1].Value == "/" || (sName == "Grid" && oTag.Groups[4].Value == "/"))
				{
					if (sName == "Grid")
					{
						GridState oState = new GridState(sPrefix + oGrid["id"], Attr(oGrid, "Bind"), Attr(oGrid, "ItemMoniker"), Attr(oGrid, "KeyColumn"), Attr(oGrid, "SelectEvent"), columns);
						Grids.Add(oState);
						Controls.Add(new KeyValuePair<string, object>(oState.Id, oState));
						Offer(oState.Id, oState.SelectEvent);
						oGrid = null;
					}
					if (oTag.Groups[1].Value == "/") continue;
				}
				switch (sName)
				{
					case "Grid":
						oGrid = attrs;
						columns = new List<GridState.ColumnInfo>();
						break;
					case "GridColumn":
						columns.Add(new GridState.ColumnInfo { Id = sId, DisplayName = Attr(attrs, "DisplayName"), Bind = Attr(attrs, "Bind"), ReadOnly = Attr(attrs, "ReadOnly") == "true" });
						Offer(sPrefix + oGrid["id"] + "!" + sId, Attr(attrs, "LookupEvent"));
						break;
					case "Tree":
						oTree = new TreeSelectionState(Attr(attrs, "ExpandEvent"), Attr(attrs, "SelectEvent"));
						Controls.Add(new KeyValuePair<string, object>(sKey, oTree));
						Offer(sKey, oTree.ExpandEvent);
						Offer(sKey, oTree.SelectEvent);
						break;
					case "SearchGridLayout":
						Layout = new SearchLayout(Attr(attrs, "Collection"), sPrefix + Attr(attrs, "Grid"));
						Offer(sKey, "PerformSearch");
						break;
					case "TreeNodeWeb":
						oTree.Nodes[sId] = new List<string>();
						break;
					default:
						if (sId != null)
						{
							Controls.Add(new KeyValuePair<string, object>(sKey, ""));
							Offer(sKey, Attr(attrs, "Event"));
							Offer(sKey, Attr(attrs, "LookupEvent"));
							if (sName == "EditBox" && attrs.ContainsKey("Bind"))
							{
								criteria.Add(new KeyValuePair<string, string>(sKey, attrs["Bind"]));
							}
						}
						break;
				}
			}
			if (Layout != null)
			{
				foreach (KeyValuePair<string, string> oBind in criteria)
				{
					Layout.Criteria[oBind.Key] = oBind.Value;
				}
			}
		}

		private void Offer(string sKey, string sEvent)
		{
			if (sEvent != null)
			{
				Events.Add(new KeyValuePair<string, string>(sKey, sEvent));
			}
		}

		private static string Attr(Dictionary<string, string> attrs, string sName)
		{
			string sValue;
			return attrs.TryGetValue(sName, out sValue) ? sValue : null;
		}
	}
}

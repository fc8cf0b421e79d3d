// Stand-in for the Welririx framework: the search applet and its modal search window.
using System.Collections;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Rules;
using Welririx.Search.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Common;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.Search
{
	/// <summary>
	/// An applet whose view has a search layout: criteria boxes, a collection, and the grid that shows what matched.
	/// </summary>
	public class SearchApplet : VisualApplet
	{
		private bool m_bSearchNow;

		/// <summary>The search layout of the applet's newest view that has one.</summary>
		protected SearchLayout Layout
		{
			get { return Views.Select(v => v.Layout).LastOrDefault(l => l != null); }
		}

		/// <summary>Opens the search view (modal when the applet is a child), searching at once if asked to.</summary>
		public Result InitView(bool bSearchNow, string sUrl)
		{
			m_bSearchNow = bSearchNow;
			return Parent == null ? SetViewPage(sUrl) : OpenModalWindow(sUrl, 500, 400, "Search");
		}

		protected override Result InitialLoad()
		{
			return m_bSearchNow ? PerformSearch() : Result.Success;
		}

		/// <summary>
		/// Loads the layout's collection, keeps the items whose bound properties match every criterion box
		/// that holds text, and shows them in the layout's grid.
		/// </summary>
		public Result PerformSearch()
		{
			SearchLayout oLayout = Layout;
			IBusinessCollection oItems = (IBusinessCollection)NewComponent(oLayout.Collection, CurrentUser);
			Result result = oItems.Load();
			if (result.IsSuccess)
			{
				Criterion[] criteria = oLayout.Criteria
					.Select(c => new Criterion(c.Value, Converter.CastToString(GetControlValue(c.Key))))
					.Where(c => c.Text.Length > 0).ToArray();
				GridState oGrid = (GridState)GetControlValue(oLayout.GridKey);
				oGrid.Items = oItems.Cast<object>().Where(i => criteria.All(c => c.Matches(i))).ToList();
				oGrid.Refresh(true);
			}
			return result;
		}

		/// <summary>Opens a modal search window; choosing a row closes it and hands its GridState to the callback.</summary>
		public Result OpenCustomSearchWindow(EventDelegate callback, bool bSearchNow, bool bSingleSelect, string sUrl)
		{
			return Host.StartChild(this, new CustomSearchApplet(), callback, new object[] { bSearchNow, sUrl });
		}
	}

	/// <summary>The applet of a modal search window: its grid's select event returns the grid.</summary>
	internal class CustomSearchApplet : SearchApplet
	{
		public Result OnSelect()
		{
			return ReturnToParent(GetControlValue(Layout.GridKey));
		}
	}
}

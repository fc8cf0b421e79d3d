/*
 * Code-behind for a user control that declares a grid, gdAssignmentList, and one grid column, and
 * holds no logic of its own. OnInit runs InitializeComponent, which attaches an empty Page_Load to
 * Load, before the base initialization.
 */
#region Using Directives
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.Core;
using Welririx.Core.Rules;
using Welririx.UI;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Search;
using Welririx.Search.Data;

#endregion Using Directives Block

namespace Welririx.CDR.Use
{
	/// <summary>
	///		Summary description for ReviewAssignmentSetupGrid.
	/// </summary>
	public class ReviewAssignmentSetupGrid : System.Web.UI.UserControl
	{
		protected Welririx.UI.Web.Controls.GridColumn gridColumn1;
		protected Welririx.UI.Web.Controls.Grid gdAssignmentList;
#region Event Handlers
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
#endregion Event Handlers
#region Protected Methods
		protected override void OnInit(System.EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			Load += new EventHandler(Page_Load);
		}
#endregion Protected Methods
	}
}

/*
 * Declares the setup screen that InitView loads. Its grid gdSearch is the one the applet finds by
 * the suffix "gdSearch" and reads selections from. It also declares the edit boxes ebAppType,
 * ebReviewType, ebAssignGroup, ebReviewer and ebAssignArea, and ReviewAppTypePopupClosed writes
 * into the control whose key contains ebReviewType. Initialization only attaches an empty
 * Page_Load.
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
	///		Summary description for ReviewReassignmentSetup.
	/// </summary>
	public abstract class ReviewReassignmentSetup : System.Web.UI.UserControl
	{
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.Grid gdSearch;
		protected Welririx.UI.Web.Controls.SearchGridLayout SearchGridLayout1;
		protected Welririx.UI.Web.Controls.EditBox ebAppType;
		protected Welririx.UI.Web.Controls.EditBox ebReviewType;
		protected Welririx.UI.Web.Controls.EditBox ebAssignGroup;
		protected Welririx.UI.Web.Controls.EditBox ebReviewer;
		protected Welririx.UI.Web.Controls.EditBox ebAssignArea;
		protected Welririx.UI.Web.Controls.NavigationBar nbServReqLookup;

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

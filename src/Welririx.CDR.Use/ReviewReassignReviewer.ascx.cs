/*
 * Code-behind for a page with a navigation bar, a group box and the edit box ebReviewer.
 * ebReviewer is the control name that OnSaveReassignReviewer in ReviewReassignmentApplet reads the
 * new reviewer from. Initialization only attaches an empty Page_Load before the base OnInit runs.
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
#endregion Using Directives Block


namespace Welririx.CDR.Use
{
	/// <summary>
	/// Summary description for ReviewReassignReviewer.
	/// </summary>
	public class ReviewReassignReviewer : Welririx.UI.Web.Controls.Page
	{
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.EditBox ebReviewer;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;

#region Event Handlers
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#endregion Event Handlers

#region Override Methods
		protected override void OnInit(System.EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			Load += new EventHandler(Page_Load);
		}
#endregion Override Methods
    }
}

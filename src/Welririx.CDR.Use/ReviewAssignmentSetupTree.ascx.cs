/*
 * Code-behind for a page with a navigation bar and two menu commands, a tree with one declared
 * node, a splitter, two group boxes and a user-control container. Its only behaviour is set up
 * during initialization. OnInit calls InitializeComponent before the base initialization, and
 * InitializeComponent sets the header title to "Process Manager" and attaches an empty Page_Load
 * to Load.
 */
#region Using Directives
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.UI;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Search;
using Welririx.Search.Data;
#endregion Using Directives Block

namespace Welririx.CDR.Use
{
	public class ReviewAssignmentSetupTree : Welririx.UI.Web.Controls.Page
	{
		protected Welririx.UI.Web.Controls.NavigationBar nbCaseWorkflowManager;
		protected Welririx.UI.Web.Controls.MenuCommand mcCreateFeeGroup;
		protected Welririx.UI.Web.Controls.MenuCommand mcCreateFeeType;
		protected Welririx.UI.Web.Controls.TreeNodeWeb treeNodePermitSetup;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox2;
		protected Welririx.UI.Web.Controls.Splitter Splitter1;
		protected Welririx.UI.Web.Controls.Tree trApplicationTypeTree;
		protected Welririx.UI.Web.Controls.UserControlContainer uccTypes;

		#region Event Handler

		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		#endregion Event Handler


		#region Override Methods
		protected override void OnInit(System.EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			HeaderTitle = "Process Manager";
			Load += new EventHandler(Page_Load);
		}
		#endregion Override Methods
	}
}

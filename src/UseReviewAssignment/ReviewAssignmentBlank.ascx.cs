using System;
using Welririx.Core.Business;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.CDR;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Security;
using Welririx.UI.Web;


namespace Welririx.CDR.Use
{
	/// <summary>
	/// Blank user control for review assignments.
	/// </summary>
	public class ReviewAssignmentBlank : System.Web.UI.UserControl
	{

    #region Events
    //***********************************************************************
    /// <summary>
    /// Handles the Page's Load event. 
    /// </summary>
    //***********************************************************************
    private void Page_Load(object sender, System.EventArgs e)
    { // Page_Load

    } // Page_Load

    /// <summary>
    /// Initializes the control and wires up its events.
    /// </summary>
    /// <param name="e">The event arguments.</param>
    protected override void OnInit(EventArgs e)
    {
      // The Load handler is attached before base.OnInit raises Init. Page_Load does nothing, so
      // the control adds no behavior of its own.
      InitializeComponent();
      base.OnInit(e);
    } // OnInit
    #endregion

    #region Private Methods

    //***********************************************************************
    /// <summary>
    /// Sets up page events.
    /// </summary>
    //***********************************************************************
    private void InitializeComponent()
    { // InitializeComponent
      this.Load += new System.EventHandler(this.Page_Load);

    } // InitializeComponent

    #endregion

	}
}

using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Welririx.CDR;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Security;
using Welririx.UI.Web.CmdUtil;
using Welririx.UI.Web.Common;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Use
{
  /// <summary>
  /// Page listing review assignment groups.
  /// </summary>
  public class ReviewAssignmentGroup : Welririx.UI.Web.Controls.Page
  {
    #region Fields
    /// <summary>
    /// ASP.NET binds each field to the markup control with the same ID. The grid and column names
    /// must match the markup, or the fields stay null.
    /// </summary>
    protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
    protected Welririx.UI.Web.Controls.GridColumn gcAGKey;
    protected Welririx.UI.Web.Controls.GridColumn gcGroup;
    protected Welririx.UI.Web.Controls.GridColumn gcObjectModel;
    protected Welririx.UI.Web.Controls.GridColumn gcProperties;
    protected Welririx.UI.Web.Controls.Button button1;
    protected Welririx.UI.Web.Controls.Button button2;
    protected Welririx.UI.Web.Controls.GridColumn gcEffectiveDate;
    protected Welririx.UI.Web.Controls.GridColumn gcExpireDate;
    protected Welririx.UI.Web.Controls.Grid gdAssignmentGroup;

    #endregion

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
    /// Initializes the page and wires up its events.
    /// </summary>
    /// <param name="e">The event arguments.</param>
    override protected void OnInit(EventArgs e)
    {
      // Only the Load handler is attached before base.OnInit raises Init. This page sets no
      // HeaderTitle.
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
  } // class
} // namespace

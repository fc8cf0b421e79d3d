using System;
using System.Collections;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Security;
using Welririx.UI.Web;
using Welririx.CDR;
using Welririx.UI.Web.Common;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Use
{
  //***********************************************************************
  /// <summary>
  ///  Applet for copying assigned reviewers from another review type or assignment group.
  /// </summary>
  //***********************************************************************
  public class GetAssignedReviewersApplet : ChildVisualApplet
	{ // class GetAssignedReviewersApplet

    //***********************************************************************
    // Types
    //***********************************************************************
		/// <summary>
		/// The type of duplicate action when adding new data.
		/// </summary>
		public enum DuplicateType
		{
			/// <summary>
			/// Only REPLACE changes behavior in OnSelectSourceAssignments, where it deletes the
			/// existing assignments first. ALL, CONCATENTATE and CANCEL all take the plain copy
			/// path.
			/// </summary>
			ALL,
			REPLACE,
			CONCATENTATE,
			CANCEL
		}; // enum DuplicateType

    //***********************************************************************
    // Private Constants
    //***********************************************************************

    /// <summary>
    /// Application type tree resource id.
    /// </summary>
		private const string m_APPTYPE_TREE_ID = "trApplicationTypeTree";

		/// <summary>
		/// Application type root.
		/// </summary>
		private const string m_ROOT_ID = "treeNodeAppTypes";

		/// <summary>
		/// Application type root key.
		/// </summary>
		private const int m_ROOT_KEY = 1;

    /// <summary>
    /// The name of the selected ReviewTypeKey state value.
    /// </summary>
    private const string m_SEL_REVIEWTYPEKEY = "SelAssignmentReviewTypeKey";

    /// <summary>
    /// The name of the selected AssignmentGroup state value.
    /// </summary>
    private const string m_SEL_ASSIGNGROUP = "SelAssignmentGroup";

		//****************************************************************
		// State variables.
		//****************************************************************
		/// <summary>
		/// Unique key for the Application Type
		/// </summary>
		private const string m_APTYPEKEY = "APTypeKey";

		/// <summary>
		/// Unique key for the Review Type
		/// </summary>
		private const string m_REVIEWTYPEKEY = "ReviewTypeKey";

		/// <summary>
		/// Assignment group
		/// </summary>
		private const string m_ASSIGNGROUP = "AssignmentGroup";

		/// <summary>
		/// Duplicate state type.
		/// </summary>
		private const string m_DUPACTION ="DuplicateAction";

    /// <summary>
    /// The name of the image used for application type categories.
    /// </summary>
    private const string m_AppCatImageFile = "folderunavail";

    /// <summary>
    /// The name of the image used for application types.
    /// </summary>
    private const string m_AppTypeImageFile = "pageunavail";
    
    /// <summary>
    /// The name of the image used for selectable review types.
    /// </summary>
    private const string m_ReviewImageGoFile = "page";

    /// <summary>
    /// The name of the image used for review types that cannot be selected.
    /// </summary>
    private const string m_ReviewImageNoGoFile = "pageunavail";

    /// <summary>
    /// The name of the image used for review assignment groups valid for selected application type and review type
    /// </summary>
    private const string m_AssignmentGroupImageGoFile = "page";

    /// <summary>
    /// The name of the image used for review assignment groups not valid for selected application type or review type
    /// </summary>
    private const string m_AssignmentGroupImageNoGoFile = "pageunavail";

    /// <summary> The URL of this view. </summary>
    protected override string PageUrl 
    { // PageUrl
      get
      { // get
        return this.PagePath + @"/GetAssignedReviewers.aspx";
      } // get
    } // PageUrl

    /// <summary>
    /// Property Returns the Duplicate Action
    /// </summary>
    /// <value>The new DuplicateType</value>
    protected DuplicateType DuplicateAction
    { // DuplicateAction
      get
      { // get
				// A value never set, or cleared by CleanUpStateSettings, reads as ALL.
				if(this.GetStateValue(m_DUPACTION) == null)
				{ // if
					return DuplicateType.ALL;
				} // if
				else
				{ // else
					// The value is written only through the setter below, so it unboxes as a
					// DuplicateType.
					return (DuplicateType)this.GetStateValue(m_DUPACTION);
				} // else
      } // get
      set
      { // set
        this.SaveStateValue(m_DUPACTION, value);
      } // set
    } // DuplicateAction

    # region Protected Methods

    /// <summary>
    /// Clean up the state settings in this page.
    /// </summary>
    protected override void CleanUpStateSettings()
		{ // CleanUpStateSettings
			base.CleanUpStateSettings ();

			// Clears both the caller's context (app type, review type, group, duplicate action)
			// and the node picked by SaveNodeInfo, so a later InitView starts with no stale
			// selection.
			this.ClearStateValue(m_APTYPEKEY);
			this.ClearStateValue(m_REVIEWTYPEKEY);
			this.ClearStateValue(m_ASSIGNGROUP);

      // These selection keys are written only by SaveNodeInfo. Once cleared,
      // OnSelectSourceAssignments falls back to review type 0 and an empty group.
      this.ClearStateValue(m_SEL_REVIEWTYPEKEY);
      this.ClearStateValue(m_SEL_ASSIGNGROUP);
			this.ClearStateValue(m_DUPACTION);			
		} // CleanUpStateSettings


		#endregion

		#region InitView

    /// <summary>
    /// This is the public interface to queue the search initialization.
    /// The application type will be the root node.
    /// This is entry point for creating all new assignments.
    /// </summary>
    /// <param name="nAPTypeKey">The application type key.</param>
    /// <param name="nReviewTypeKey">The review type key.</param>
    /// <param name="dupType">The duplicate action type.</param>
    /// <returns></returns>
    public Result InitView(int nAPTypeKey, int nReviewTypeKey, DuplicateType dupType)
    { // InitView
      // All keys must be saved before the window opens. The tree builders unbox the review type
      // and call ToString on the group without null checks.
      this.SaveStateValue(m_APTYPEKEY, nAPTypeKey);
      this.SaveStateValue(m_REVIEWTYPEKEY, nReviewTypeKey);
      // The empty group puts the tree in review-type mode: review types other than nReviewTypeKey
      // are selectable, and every assignment group node is shown as not selectable.
      this.SaveStateValue(m_ASSIGNGROUP,"");
      this.DuplicateAction = dupType;
      
			return this.OpenModalWindow(this.PageUrl, 350, 636, "Get Assigned Reviewers");
    } // InitView

		/// <summary>
		/// This is the public interface to queue the search initialization.
		/// The application type will be the root node.
		/// </summary>
		/// <param name="nAPTypeKey">The application type key.</param>
		/// <param name="nReviewTypeKey">The review type key.</param>
		/// <param name="sAssignmentGroup">The assignment group.</param>
		/// <param name="dupType">The duplicate action type.</param>
		/// <returns></returns>
		public Result InitView(int nAPTypeKey, int nReviewTypeKey, string sAssignmentGroup, DuplicateType dupType)
		{ // InitView
			this.SaveStateValue(m_APTYPEKEY, nAPTypeKey);
			this.SaveStateValue(m_REVIEWTYPEKEY, nReviewTypeKey);
			// A non-empty group puts the tree in group mode. Passing an empty string behaves like
			// the three-argument overload.
			this.SaveStateValue(m_ASSIGNGROUP, sAssignmentGroup);
			this.DuplicateAction = dupType;
      
      return this.OpenModalWindow(this.PageUrl, 350, 636, "Get Assigned Reviewers");
		} // InitView

    //***********************************************************************
    /// <summary>
    /// This method is the publicly exposed method called by the Applet parent 
    /// to begin the applet initialization process.
    /// </summary>
    /// <returns>Result</returns>
    //**********************************************************************
    protected override Result InitialLoad()
    { // InitialLoad
      Result res = Result.Success;

      // Root categories are added only when the base load succeeded.
      res = base.InitialLoad();
      if (res.IsSuccess)
      { // if
        res += this.ExpandRootNode();
      } // if

      return res;
    } // InitialLoad


		//***********************************************************************
		/// <summary>
		/// Expand the root node.
		/// </summary>
		/// <returns>Result</returns>
		//***********************************************************************
		public Result ExpandRootNode()
		{ // ExpandRootNode
			// The root node lists the categories whose parent key is m_ROOT_KEY, followed by the
			// application types in that category.
			return this.PopulateAppTypeCategory(m_ROOT_KEY, m_ROOT_ID);
		} // ExpandRootNode

    //***********************************************************************
    /// <summary>
    /// Expand a node.
    /// </summary>
    /// <returns>Result</returns>
    //***********************************************************************
    public Result ExpandSelectedNode()
    { // ExpandSelectedNode
            Result res = Result.Success;

            try
            { // try
                TreeSelectionState selectionState = this.GetControlValue(m_APPTYPE_TREE_ID) as TreeSelectionState;
                if (selectionState != null)
                { // if
                    string actionNodeId = selectionState.ActionNodeId;
                    // The reset is queued ahead of any child node commands for the same node in
                    // this request.
                    this.Page.AddCommand(new CmdResetNode(m_APPTYPE_TREE_ID, actionNodeId));

                    // Node ids encode what they stand for: "TCAT_<category>", "TYPE_<app type>",
                    // "REVW_<review type>_<app type>@Y|@N" and "AGRP_<group>_<review type>_<app
                    // type>@Y|@N". AGRP nodes are always marked as leaves, so no branch handles
                    // them.
                    if (actionNodeId == m_ROOT_ID)
                    { // if
                        res = this.ExpandRootNode();
                    } // if
                    else if (actionNodeId.StartsWith("TCAT_"))
                    { // if
                        // Strips the five-character prefix: "TCAT_42" gives category 42.
                        int nCategoryKey = Converter.CastToInt(actionNodeId.Substring(5,actionNodeId.Length-5));
                        res = this.PopulateAppTypeCategory(nCategoryKey, actionNodeId);
                    } // if
                    else if (actionNodeId.StartsWith("TYPE_"))
                    { // if
                        res = this.PopulateAppType(actionNodeId);
                    } // if
                    else if (actionNodeId.StartsWith("REVW_"))
                    { // if
                        res = this.AddAssignmentGroupNode(actionNodeId);
                    } // if
                } // if
            } // try
            catch (Exception e)
            { // catch
                // The error is shown and res keeps its earlier value, so an exception still
                // returns Success.
                this.OpenErrorBox(e);
            } // catch

            return res;
    } // ExpandSelectedNode

    //***********************************************************************
    /// <summary>
    /// Close this applets UI.
    /// </summary>
    /// <returns>Result</returns>
    //***********************************************************************
    public Result OnClose()
	  { // OnClose
		  return this.CloseModalView();
	  } // OnClose

    #endregion

    #region Private Methods

    //***********************************************************************
    /// <summary>
    /// Adds nodes for application type categories.
    /// </summary>
    /// <param name="nKey">The instance key for which to lookup subnodes.</param>
    /// <param name="sNodeId">The id of the node to which to add the subnode.</param>
    /// <returns>Result</returns>
    //***********************************************************************
    private Result AddAppTypeCategoryNodes(int nKey, string sNodeId)
    { //AddAppTypeCategoryNodes
      Result res = Result.Success;

      try
      { // try
          IApplicationTypeCategoryCollection obj = (IApplicationTypeCategoryCollection)this.NewComponent("Welririx.CDR.Use.ApplicationTypeCategoryCollection", this.CurrentUser);
          if (obj == null)
          { // if
              // A missing component shows a message but returns Success, so
              // PopulateAppTypeCategory still goes on to add application types.
              this.OpenMessageBox("Failed to create ApplicationTypeCategoryCollection component.");
              return res;
          } // if

          obj.ParentCategory = nKey;
          res = obj.Load();

          // A load with no data adds nothing and is not treated as an error.
          if (res.IsSuccess && !res.IsNoDataFound)
          { // if
              foreach (IApplicationTypeCategory oCurr in obj)
              { // foreach
                  int nCategoryKey = oCurr.ApplicationTypeCategoryKey;
                  string strCategoryName = oCurr.CategoryName;

                  TreeNodeWeb objNode = new TreeNodeWeb("TCAT_" + nCategoryKey.ToString(), strCategoryName);
                  objNode.IconUrl = m_AppCatImageFile;
                  Page.AddCommand(new CmdAddTreeNode(m_APPTYPE_TREE_ID, sNodeId, objNode, true));
					                   
                  // A category with neither subcategories nor application types is marked as
                  // having no more nodes.
                  if (!this.CategoryHasChildNodes(nCategoryKey))
                  { // if
                      Page.AddCommand(new CmdNoMoreTreeNodes(m_APPTYPE_TREE_ID, "TCAT_" + nCategoryKey.ToString()));
                  } // if
              } // foreach
          } // if
      } // try
      catch (Exception e)
      { // catch
          this.OpenErrorBox(e);
      } // catch

      return res;
    } // End AddAppTypeCategoryNodes

    //***********************************************************************
    /// <summary>
    /// Checks if application type category has child nodes.
    /// </summary>
    /// <param name="nCatKey">Unique key for the instance category.</param>
    /// <returns>Boolean</returns>
    //***********************************************************************
    private bool CategoryHasChildNodes(int nCatKey)
    { // CategoryHasChildNodes
        // True when the category has a subcategory or, failing that, an application type. A
        // component that cannot be created counts as no children. Both checks load a full
        // collection only to test for rows.
        bool bHasChildNodes = false;

        Result res = Result.Success;

        IApplicationTypeCategoryCollection colApplicationTypeCategory = (IApplicationTypeCategoryCollection)this.NewComponent("Welririx.CDR.Use.ApplicationTypeCategoryCollection", this.CurrentUser);
        if (colApplicationTypeCategory != null)
        { // if
            colApplicationTypeCategory.ParentCategory = nCatKey;
            res = colApplicationTypeCategory.Load();

            if (res.IsSuccess && !res.IsNoDataFound)
            { // if
                bHasChildNodes = true;
            } // if
        } // if

        if (!bHasChildNodes)
        { // if
            // Application types are queried only when no subcategory was found.
            IApplicationTypeCollection colApplicationType = (IApplicationTypeCollection)this.NewComponent("Welririx.CDR.Use.ApplicationTypeCollection", this.CurrentUser);
            if (colApplicationType != null)
            { // if
                colApplicationType.ApplicationTypeCategory = nCatKey;
                res = colApplicationType.Load();
                if (res.IsSuccess && !res.IsNoDataFound)
                { // if
                    bHasChildNodes = true;
                } // if
            } // if
        } // if

        return bHasChildNodes;
    } // End CategoryHasChildNodes


    //***********************************************************************
    /// <summary>
    /// Populates an  application type category. This adds any subcategories
    /// and any application types.
    /// </summary>
    /// <param name="nCatKey">Category key to be populated.</param>
    /// <param name="sNodeID">Tree node ID to be populated.</param>
    /// <returns>Result</returns>
    //***********************************************************************
    private Result PopulateAppTypeCategory(int nCatKey, string sNodeID)
    { // PopulateAppTypeCategory
      Result res = Result.Success;

      // Add appType category nodes
      res = this.AddAppTypeCategoryNodes(nCatKey, sNodeID);

      // Add app types nodes
      if (res.IsSuccess)
      { // if
          // Application type nodes follow the subcategory nodes, and are added only when that step
          // reported success.
          return this.AddAppTypeNodes(nCatKey, sNodeID);
      } // if

      return res;
    } // PopulateAppTypeCategory

    //***********************************************************************
    /// <summary>
    /// Adds nodes for application types.
    /// </summary>
    /// <param name="nKey">The unkey of the category object being populated.</param>
    /// <param name="sNodeId">The id of the node to which to add the subnode.</param>
    /// <returns>Result</returns>
    //***********************************************************************
    private Result AddAppTypeNodes(int nKey, string sNodeId)
    { // AddAppTypeNodes
      Result res = Result.Success;

      try
      { // try
          IApplicationTypeCollection obj = (IApplicationTypeCollection)this.NewComponent("Welririx.CDR.Use.ApplicationTypeCollection", this.CurrentUser);
          if (obj == null)
          { // if
              this.OpenMessageBox("Failed to create ApplicationTypeCollection component.");
              return res;
          } // if

          obj.ApplicationTypeCategory = nKey;
          res = obj.Load();

          if (res.IsSuccess && !res.IsNoDataFound)
          { // if
              foreach (IApplicationType oCurr in obj)
              { // foreach
                  string strAppType = oCurr.ApplicationType;
                  int nAppTypeKey = oCurr.ApplicationTypeKey;

                  // Node text is "<type> - <description>". The id "TYPE_<key>" is parsed back by
                  // PopulateAppType.
                  TreeNodeWeb objTypeNode = new TreeNodeWeb("TYPE_" + nAppTypeKey, strAppType + " - " + oCurr.Description);
                  objTypeNode.IconUrl = m_AppTypeImageFile;
                  Page.AddCommand(new CmdAddTreeNode(m_APPTYPE_TREE_ID, sNodeId, objTypeNode, true));

                  // Review types are loaded per application type only to decide whether the node
                  // gets children. Application types with none are marked as leaves.
                  IReviewTypeCollection colReviewType = (IReviewTypeCollection)this.NewComponent("Welririx.CDR.Use.ReviewTypeCollection", this.CurrentUser);
                  if (colReviewType != null)
                  { // if
                      colReviewType.ApplicationType = nAppTypeKey;
                      res = colReviewType.Load();

                      // res is overwritten on each pass, so the method returns the last review
                      // type load's result.
                      if (res.IsSuccess && res.IsNoDataFound)
                      { // if
                          Page.AddCommand(new CmdNoMoreTreeNodes(m_APPTYPE_TREE_ID, "TYPE_" + nAppTypeKey));
                      } // if
                  } // if
              } // foreach
          } // if
      } // try
      catch (Exception e)
      { // catch
          this.OpenErrorBox(e);
      } // catch

      return res;
    } // AddAppTypeNodes

    //***********************************************************************
    /// <summary>
    /// Adds an application type object node to the Tree control.
    /// </summary>
    /// <param name="sNodeId">The id of the node being expanded.</param>
    /// <returns>Result</returns>
    //***********************************************************************
    private Result PopulateAppType(string sNodeId)
    { // PopulateAppType
      Result res = Result.Success;

      try
      { // try
          // Get the app type key from the node id
          string strAppKey = sNodeId.Substring(5, sNodeId.Length - 5);
          // Strips "TYPE_": "TYPE_7" gives key 7.
          int nAppKey = Welririx.Core.Converter.CastToInt(strAppKey);

          IApplicationType obj = (IApplicationType)this.NewComponent("Welririx.CDR.Use.ApplicationType", this.CurrentUser);
          if (obj != null)
          { // if
              obj.ApplicationTypeKey = nAppKey;
              // The application type must still exist. If it does not, no review type nodes are
              // added and the load's result is returned.
              res = obj.LoadByKey();

              if (res.IsSuccess && !res.IsNoDataFound)
              { // if
                  // Add the review type nodes for this app type
                  res = this.AddReviewTypeNode(nAppKey, sNodeId);
              } // if
          } // if
      } // try
      catch (Exception e)
      { // catch
          this.OpenErrorBox(e);
      } // catch

      return res;
    } // PopulateAppType


    //***********************************************************************
    /// <summary>
    /// Adds nodes for review types.
    /// </summary>
    /// <param name="nAppTypeKey">The unique key for the application type to which to add the subnode.</param>
    /// <param name="sNodeId">The id of the node to which to add the subnode.</param>
    /// <returns>Result</returns>
    //***********************************************************************
    private Result AddReviewTypeNode(int nAppTypeKey, string sNodeId)
    { // AddReviewTypeNode
      Result res = Result.Success;

      try
      { // try
          IReviewTypeCollection obj = (IReviewTypeCollection)this.NewComponent("Welririx.CDR.Use.ReviewTypeCollection", this.CurrentUser);
          if (obj != null)
          { // if
              // A non-empty stored group means group mode. InitView must have stored the value: a
              // missing one throws here, and the catch below reports it through OpenErrorBox.
              bool bAllGroups = this.GetStateValue(m_ASSIGNGROUP).ToString().Length > 0;
              obj.ApplicationType = nAppTypeKey;
              res = obj.Load();

              if (res.IsSuccess && !res.IsNoDataFound)
              { // if
                  foreach (IReviewType oCurr in obj)
                  { // foreach
                      int nReviewTypeKey = oCurr.ReviewTypeKey;
                      string strReview = oCurr.Code;
                      string strDescription = oCurr.Description;

                      // Example: review type 12 under application type 7 gives "REVW_12_7", then
                      // "@Y" or "@N". OnSelectSourceAssignments reads only that last character.
                      string strReviewNodeId = "REVW_" + nReviewTypeKey.ToString() + "_" + nAppTypeKey.ToString();

                      int nCurrReviewType = (int)this.GetStateValue(m_REVIEWTYPEKEY);
                      // In review-type mode every review type except the one being edited can be a
                      // source. In group mode no review type is selectable, so the choice is made
                      // at group level.
                      bool bSelectableReview = !bAllGroups && (nCurrReviewType != nReviewTypeKey);

                      if (bSelectableReview)
                      { // if
                          strReviewNodeId += "@Y";
                      } // if
                      else
                      { // else
                          strReviewNodeId += "@N";
                      } // else

                      TreeNodeWeb objReviewNode = new TreeNodeWeb(strReviewNodeId,
                                                strReview + " - " + strDescription);

                      // The review type if it is selectable
                      if (bSelectableReview)
                      { // if
                          objReviewNode.IconUrl = m_ReviewImageGoFile;
                      } // if
                      else
                      { // else
                          objReviewNode.IconUrl = m_ReviewImageNoGoFile;
                      } // else

                      // Review type nodes are never marked as leaves, so each can always be
                      // expanded to list assignment groups.
                      Page.AddCommand(new CmdAddTreeNode(m_APPTYPE_TREE_ID, sNodeId, objReviewNode, true));

                  } // foreach
              } // if
          } // if
      } // try
      catch (Exception e)
      { // catch
          this.OpenErrorBox(e);
      } // catch

      return res;
    } // End AddReviewTypeNode

    //***********************************************************************
    /// <summary>
    /// Adds nodes for review type's assignment groups.
    /// </summary>
    /// <param name="sReviewTypeNodeId">The tree node id of the review type being expanded.</param>
    /// <returns>Result</returns>
    //***********************************************************************
    private Result AddAssignmentGroupNode(string sReviewTypeNodeId)
    { // AddAssignmentGroupNode
      Result res = Result.Success;
      try
      { // try
          IUseReviewAssignmentGroupCollection obj = (IUseReviewAssignmentGroupCollection)this.NewComponent("Welririx.CDR.Use.UseReviewAssignmentGroupCollection", this.CurrentUser);
          if (obj != null)
          { // if
              // The collection is loaded without filters, so every review type node lists the same
              // groups, limited only by date.
              res = obj.Load();

              if (res.IsSuccess && !res.IsNoDataFound)
              { // if

                  // Determine selectable 
                  bool bAllGroups = this.GetStateValue(m_ASSIGNGROUP).ToString().Length > 0;

                  // DateTime(1,1,1) equals DateTime.MinValue and stands for an unset date.
                  System.DateTime defaultDate = new System.DateTime(1,1,1);
                  System.DateTime currentDate = System.DateTime.Now;

                  foreach (IUseReviewAssignmentGroup oCurr in obj)
                  { // foreach

                      System.DateTime dtEffect = oCurr.EffectiveDate;
                      System.DateTime dtExpire = oCurr.ExpireDate;

                      // A group is listed when its effective date is unset or not after now, and
                      // its expire date is unset or after now. A group expiring exactly now is
                      // left out.
                      if(dtEffect.CompareTo(defaultDate) == 0 || dtEffect.CompareTo(currentDate) <= 0)
                      { // if
                          if(dtExpire.CompareTo(defaultDate) == 0 || dtExpire.CompareTo(currentDate) > 0)
                          { // if

                              string assignmentGroup = oCurr.AssignmentGroup;

                              int iPos1 = sReviewTypeNodeId.IndexOf("_");
                              int iPos2 = sReviewTypeNodeId.LastIndexOf("_");

                              int nCurrReviewType = (int)this.GetStateValue(m_REVIEWTYPEKEY);
                              string strCurrGroup = this.GetStateValue(m_ASSIGNGROUP).ToString();

                              // The review key sits between the "REVW_" prefix and the last
                              // underscore. For "REVW_12_7@N", iPos1 is 4 and iPos2 is 7, giving
                              // "12", and strAppTypeKey is "7@N", which keeps the parent's suffix.
                              string strReviewKey = sReviewTypeNodeId.Substring(5, iPos2 - iPos1 - 1);
                              string strAppTypeKey = sReviewTypeNodeId.Substring(iPos2 + 1);

                              string assignmentGroupNodeId = @"AGRP_" + assignmentGroup + @"_" + strReviewKey + @"_" + strAppTypeKey;

                              // Determine if selectable group, not already chosen
                              bool bSelectableGroup = bAllGroups && (strReviewKey != nCurrReviewType.ToString() || strCurrGroup != assignmentGroup);

                              if (bSelectableGroup)
                              { // if
                                  assignmentGroupNodeId += "@Y";
                              } // if
                              else
                              { // else
                                  assignmentGroupNodeId += "@N";
                              } // else

                              TreeNodeWeb assignmentGroupNode = new TreeNodeWeb(assignmentGroupNodeId, assignmentGroup);

                              // The assignment group is a valid selection
                              if (bSelectableGroup)
                              { // if
                                  assignmentGroupNode.IconUrl = m_AssignmentGroupImageGoFile;
                              } // if
                              else
                              { // else
                                  assignmentGroupNode.IconUrl = m_AssignmentGroupImageNoGoFile;
                              } // else

                              Page.AddCommand(new CmdAddTreeNode(m_APPTYPE_TREE_ID, sReviewTypeNodeId, assignmentGroupNode, true));
                              // Group nodes are always leaves.
                              Page.AddCommand(new CmdNoMoreTreeNodes(m_APPTYPE_TREE_ID, assignmentGroupNodeId));
                          } // if
                      } // if

                  } // foreach

              } // if
          } // if
      } // try
      catch (Exception e)
      { // catch
          this.OpenErrorBox(e);
      } // catch

      return res;
    } // AddAssignmentGroupNode

    //***********************************************************************
    /// <summary>
    /// Gets the name of the control with the specified suffix.
    /// </summary>
    /// <param name="sName">Name of the control.</param>
    /// <returns>Name of the control.</returns>
    //***********************************************************************
    private string GetControlName(string sName)
    { // GetControlName
      string sValue = "";

      // Returns the first control key ending in sName, or "" when none does. With several matches,
      // the enumeration order decides which key is returned.
      IDictionaryEnumerator dict = this.VContext.ControlValues.GetEnumerator();
      if (dict != null)
      { // if
          while (dict.MoveNext())
          { // while
              if (dict.Key.ToString().EndsWith(sName))
              { // if
                  sValue = dict.Key.ToString();
                  break;
              } // if
          } // while
      } // if

      return sValue;
    } // GetControlName

    //***********************************************************************
    /// <summary>
    /// Sets values to return to parent which will be used to import new
    /// records.
    /// </summary>
    /// <returns>Result</returns>
    //***********************************************************************
    public Result OnSelectSourceAssignments()
    { // OnSelectSourceAssignments
		  Result res = Result.Success;

      TreeSelectionState selectionState = this.GetControlValue(m_APPTYPE_TREE_ID) as TreeSelectionState;
      if (selectionState != null)
      { // if
        string sActionNodeID = selectionState.ActionNodeId;

        if (sActionNodeID != null && sActionNodeID.Length > 0)
        { // if
                if (sActionNodeID.StartsWith("AGRP_") || sActionNodeID.StartsWith("REVW_"))
                {// if
                    // The last character is the flag added when the node was built. Only "Y"
                    // copies anything; any other selection returns Success and changes nothing.
                    string strSelectable = sActionNodeID.Substring(sActionNodeID.Length - 1, 1);
                    if (strSelectable == "Y")
                    { // if
                        IUseReviewAssignment objUseReviewAssignmentSelect = (IUseReviewAssignment)ServerApplication.NewComponent(
                          "Welririx.CDR.Use.UseReviewAssignment",
                          null,
                          this.CurrentUser);

                        IUseReviewAssignmentCollection objUseReviewAssignmentColl = (IUseReviewAssignmentCollection)
                          ServerApplication.NewComponent(
                          "Welririx.CDR.Use.UseReviewAssignmentCollection",
                          null,
                          this.CurrentUser);
                        
                        IUseReviewAssignmentGroup objUseReviewAssignmentGroup = (IUseReviewAssignmentGroup)
                          ServerApplication.NewComponent(
                          "Welririx.CDR.Use.UseReviewAssignmentGroup",
                          null,
                          this.CurrentUser);

                        // If any of the three components is missing, the method ends with
                        // ERR_SOURCE_ASSIGNMENT_COPY before anything is deleted.
                        if (objUseReviewAssignmentColl != null && objUseReviewAssignmentGroup != null && objUseReviewAssignmentSelect != null)
                        {//if

                            // The source comes from SaveNodeInfo, which must run first. Without it
                            // the source is review type 0 with an empty group.
                            int nReviewType = (int)this.GetStateValue(m_REVIEWTYPEKEY);
                            int nSelReviewType = 0;
                            string strGroup = this.GetStateValue(m_ASSIGNGROUP).ToString();
                            string strSelGroup = "";

                            if (this.GetStateValue(m_SEL_REVIEWTYPEKEY) != null)
                            { // if
                                nSelReviewType = (int)this.GetStateValue(m_SEL_REVIEWTYPEKEY);
                            } // if
                            if (this.GetStateValue(m_SEL_ASSIGNGROUP) != null)
                            { // if
                                strSelGroup = this.GetStateValue(m_SEL_ASSIGNGROUP).ToString();
                            } // if

                            // Replace... Delete current assignments
                            if (DuplicateAction == DuplicateType.REPLACE)
                            { // if
                                // Load the current list of assigned reviewers
                                objUseReviewAssignmentColl.ReviewType = nReviewType;
                                // Under REPLACE, the target's current assignments are loaded for
                                // the edited review type and, in group mode, for the edited
                                // group's key. They are then deleted.
                                if (strGroup.Length > 0)
                                { // if
                                    objUseReviewAssignmentGroup.AssignmentGroup = strGroup;
                                    res = objUseReviewAssignmentGroup.LoadByID();
                                    if (res.IsSuccess)
                                    { // if
                                        objUseReviewAssignmentColl.AssignmentGroup = objUseReviewAssignmentGroup.AssignmentGroupKey;
                                    } // if
                                } // if
                                if (res.IsSuccess)
                                { // if
                                    res = objUseReviewAssignmentColl.Load();
                                } // if
                                // Delete each current assignment
                                if (res.IsSuccess)
                                { // if
                                    // Deletion stops at the first failure. Assignments already
                                    // deleted stay deleted, and the copy step is skipped.
                                    foreach (IUseReviewAssignment objCurr in objUseReviewAssignmentColl)
                                    { // foreach
                                        res = objCurr.DeleteReviewAssignment();
                                        if (!res.IsSuccess)
                                        { // if
                                            break;
                                        } // if
                                    } // foreach
                                } // if
                            } // if

                            // Get the source list of assigned reviewers
                            if (res.IsSuccess)
                            { // if
                                res = Result.Success;
                                bool isDuplicated = false;

                                // The same collection object is reused, so it is cleared before
                                // being pointed at the source review type.
                                objUseReviewAssignmentColl.Clear();
                                objUseReviewAssignmentColl.ReviewType = nSelReviewType;
                                // The group filter applies only in group mode, and it uses the
                                // group picked in the tree, not the group being edited.
                                if (strGroup.Length > 0)
                                { // if
                                    objUseReviewAssignmentGroup.Clear();
                                    objUseReviewAssignmentGroup.AssignmentGroup = strSelGroup;
                                    res = objUseReviewAssignmentGroup.LoadByID();
                                    if (res.IsSuccess)
                                    { // if
                                        objUseReviewAssignmentColl.AssignmentGroup = objUseReviewAssignmentGroup.AssignmentGroupKey;
                                    } // if
                                } // if
                                if (res.IsSuccess)
                                { // if
                                    res = objUseReviewAssignmentColl.Load();
                                } // if

                                if (res.IsSuccess)
                                { // if
                                    foreach (IUseReviewAssignment objCurr in objUseReviewAssignmentColl)
                                    { // foreach

                                        objUseReviewAssignmentSelect.Clear();

                                        string sAssignmentGroup = "";
                                        isDuplicated = false;

                                        // In group mode every copy goes into the edited group.
                                        // Otherwise each copy keeps its source's group name.
                                        if (strGroup.Length > 0)
                                        { // if
                                            sAssignmentGroup = strGroup;
                                        } // if
                                        else
                                        { // else
                                            // Pick up the source's AssignmentGroup name
                                            sAssignmentGroup = objCurr.AssignmentGroup.AssignmentGroup;
                                        } // else
                                        // Check to see if this one already exists for this app type and review type
                                        res = objUseReviewAssignmentSelect.CheckAssignmentArea(nReviewType, 
                                                                                               0, 
                                                                                               sAssignmentGroup, 
                                                                                               objCurr.AssignmentArea, 
                                                                                               ref isDuplicated);
                                        // Areas that already exist for the target are skipped
                                        // without error. Only a failed check is turned into
                                        // ERR_SOURCE_ASSIGNMENT_COPY.
                                        if (res.IsSuccess && !isDuplicated)
                                        { // if
                                            int nAppTypeKey = (int)this.GetStateValue(m_APTYPEKEY);
                                            objUseReviewAssignmentSelect.UseType.ApplicationTypeKey = nAppTypeKey;
                                            objUseReviewAssignmentSelect.ReviewType.ReviewTypeKey = nReviewType;
                                            objUseReviewAssignmentSelect.AssignmentGroup.AssignmentGroup = sAssignmentGroup;
                                            objUseReviewAssignmentSelect.AssignmentGroup.LoadByKey();

                                            objUseReviewAssignmentSelect.Reviewer = objCurr.Reviewer;
                                            objUseReviewAssignmentSelect.AssignmentArea = objCurr.AssignmentArea;

                                            res = objUseReviewAssignmentSelect.AddReviewAssignment();
                                        } // if
                                        else if (!res.IsSuccess)
                                        { // if
                                            res = Errors.NewResult(Errors.ERR_SOURCE_ASSIGNMENT_COPY);
                                        } // if
                                        // The loop stops at the first failure, and copies made
                                        // before it remain.
                                        if (!res.IsSuccess)
                                        { // if
                                            break;
                                        } // if
                                    } // foreach
                                } // if
                                else if (objUseReviewAssignmentSelect == null)
                                { // if
                                    res = Errors.NewResult(Errors.ERR_SOURCE_ASSIGNMENT_COPY);
                                } // if
                            } // if

                            // Close if success
                            if (res.IsSuccess)
                            { // if
                                // The modal closes only when every delete and copy succeeded. On
                                // failure it stays open and the error result is returned.
                                res += this.OnClose();
                            } // if
                        } // if
                        else
                        { // if
                            // Error
                            res = Errors.NewResult(Errors.ERR_SOURCE_ASSIGNMENT_COPY);
                        } // else
                    } // if
                } // if
            } // if
      } // if

      return res;
    } // OnSelectSourceAssignments

    //***********************************************************************
    /// <summary>
    /// Saves the review type and assignment group of the selected node.
    /// </summary>
    /// <returns>Result</returns>
    //**********************************************************************
    public Result SaveNodeInfo()
    { // SaveNodeInfo
		  Result res = Result.Success;

      TreeSelectionState selectionState = this.GetControlValue(m_APPTYPE_TREE_ID) as TreeSelectionState;
      if (selectionState != null)
      { // if
        string actionNodeId = selectionState.ActionNodeId;
        if (actionNodeId != null && actionNodeId != "")
        { // if
                if (actionNodeId.StartsWith("AGRP_") || actionNodeId.StartsWith("REVW_"))
                { // if
                    // iPos1 is the first underscore after the five-character prefix. For
                    // "AGRP_G1_12_7@Y", iPos1 is 7 and iPos2 is 10, giving group "G1" and review
                    // type 12. For "REVW_12_7@Y", iPos1 is 7 and the review type is 12.
                    int iPos1 = actionNodeId.Substring(5).IndexOf("_") + 5;
                    int iPos2 = actionNodeId.LastIndexOf("_");
                    int nReviewTypeKey = 0;
                    string strAssignmentGroup = "";

                    if (actionNodeId.StartsWith("AGRP_"))
                    { // if
                        nReviewTypeKey = Welririx.Core.Converter.CastToInt(actionNodeId.Substring(iPos1 + 1, iPos2 - iPos1 - 1));
                        // The group name runs up to the next underscore, so this parse holds only
                        // for group names without an underscore.
                        strAssignmentGroup = actionNodeId.Substring(5, iPos1 - 5);
                    } // if
                    else
                    { // else
                        nReviewTypeKey = Welririx.Core.Converter.CastToInt(actionNodeId.Substring(5, iPos1 - 5));
                    } // else

                    // Save the selected state
                    this.SaveStateValue(m_SEL_REVIEWTYPEKEY, nReviewTypeKey);
                    // Saved for both selectable and unselectable nodes. A review type node stores
                    // an empty group.
                    this.SaveStateValue(m_SEL_ASSIGNGROUP, strAssignmentGroup);
                } // if
            } // if
      } // if

      return res;
    } // SaveNodeInfo
    #endregion
  } // class GetAssignedReviewersApplet
} // namespace

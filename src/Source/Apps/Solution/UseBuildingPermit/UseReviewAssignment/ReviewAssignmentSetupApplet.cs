/*
 * Drives a tree-and-grid screen for maintaining review assignments: expanding nodes walks
 * application type categories, application types, review types and current assignment groups, and
 * selecting a group node loads its assignments into a grid. The selected node's app type key,
 * review type key and group name are kept in applet state, and every grid add, update and delete
 * reads them back before saving and reloading one shared assignment collection. A "Get
 * Assignments" context menu checks for existing assignments, may open a confirmation modal whose
 * buttons route back through OnCloneTypeSelect, and then runs a child applet whose close
 * redisplays the grid. A second popup looks up an employee and writes the chosen key into the
 * control that launched it.
 */
using System;
using System.Web;
using System.Collections;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.CDR.Use
{
	/// <summary>
	/// Class for the Review Assignment Setup Applet.
	/// </summary>
	public class ReviewAssignmentSetupApplet : Welririx.UI.Web.VisualApplet
	{
		/// <summary>
		/// Id under which the one assignment collection is registered in CompList; SetDefaultValues
		/// creates it and LoadAssignmentCollection refills it for the grid.
		/// </summary>
		private const string m_ASSIGNCOL 			= "UseReviewAssignment";
		private const string m_APPTYPE_TREE_ID 		= "trApplicationTypeTree";
		private const string m_ROOT_ID 				= "treeNodeAppTypes";
        /// <summary>
        /// Parent category key passed when the root node is expanded, so the top level of the tree
        /// is the categories whose parent is 1.
        /// </summary>
        private const int    m_ROOT_KEY 			= 1;
        private const string m_ASSIGNMENT_GRID_ID 	= "gdAssignmentList";

		/// <summary>
		/// State keys for the group node last selected; DisplayNodeGrid sets them and the grid
		/// handlers and LoadAssignmentCollection cast them back to int or string, so they must be
		/// set before any grid edit.
		/// </summary>
		private const string m_ASSIGN_APTYPE_KEY	= "AssignmentAppTypeKey";
		private const string m_ASSIGN_REVIEWTYPE_KEY	= "AssignmentReviewTypeKey";
		private const string m_ASSIGN_GROUP			= "AssignmentGroup";
		/// <summary>
		/// CurrentPage names the page the applet is showing; InitialLoad runs the base load only
		/// while it is the tree page.
		/// </summary>
		private const string m_CURRENTPAGE			= "CurrentPage";
		private const string m_ACTIVEPAGE			= "ActivePage";
		/// <summary>
		/// State keys holding the app type, review type and group for a pending Get Assignments
		/// while the confirmation modal is open; an empty group means the request came from a
		/// review type node.
		/// </summary>
		private const string m_GET_APTYPE_KEY		= "GetAssignmentAppTypeKey";
    	private const string m_GET_REVIEWTYPE_KEY	= "GetAssignmentReviewTypeKey";
		private const string m_GET_GROUP			= "GetAssignmentGroup";

		/// <summary>
		/// Icon names given to tree nodes: categories use the folder icon, and every other node
		/// kind uses the page icon.
		/// </summary>
		private const string m_AppCatImageFile 				= "folder";
		private const string m_AppTypeImageFile 			= "page";
		private const string m_ReviewImageFile 				= "page";
		private const string m_AssignmentGroupImageFile 	= "page";

		/*==============================================
        *  Publics and overrides
        *=============================================*/
        // This property is mandatory - it defines the startup page for the applet.
        override protected string PageUrl
        {
        	// Tree page that InitView and InitialLoad treat as the applet's main page.
        	get{ return base.PagePath + "/ReviewAssignmentSetupTree.aspx"; }
        }

		/// <summary>
		/// This is the source id that the popup passes to the Applet.
		/// It is used as a Key to get the correct business object back from the popup.
		/// It is of the format InstanceId_SOURCE.
		/// </summary>
		protected string SessionPopupSource 
		{ 
			// Session key that ReviewerPopupSearch writes the launching control's id under and
			// EmployeePopupClosed reads and removes, so each applet instance has its own slot.
			get { return VContext.InstanceId + "_SOURCE" ; }
		}

       	//used to setup basic defaults on form load
        override protected Result SetDefaultValues()
        {
			// Ensures the shared assignment collection exists before any grid work; it is created
			// only when CompList has none under m_ASSIGNCOL, so repeated loads keep the same
			// instance.
			Result result = Result.Success;
			try
			{
				result = base.SetDefaultValues();
				if (result.IsSuccess)
				{
					IUseReviewAssignmentCollection Assignments = (IUseReviewAssignmentCollection) CompList.GetByID(m_ASSIGNCOL);
					if (Assignments == null)
					{
						// If creation returns null nothing is registered, and
						// LoadAssignmentCollection then skips loading and returns Success.
						Assignments = (IUseReviewAssignmentCollection)NewComponent("Welririx.CDR.Use.UseReviewAssignmentCollection", CurrentUser );
						if (Assignments != null)
						{
							CompList.Add(Assignments, m_ASSIGNCOL);
						}
					}
				}
			}
			catch (Exception exc) { OpenErrorBox(exc); }
			return result;
	    }
        
        override protected void CleanUpStateSettings()
		{
 			// Base cleanup runs first, then all eight state keys this applet writes are cleared so
 			// no selection or pending Get Assignments survives into a new session of the applet.
 			base.CleanUpStateSettings();
	        
	        this.ClearStateValue(m_ASSIGN_APTYPE_KEY);
	        this.ClearStateValue(m_ASSIGN_REVIEWTYPE_KEY);
	        this.ClearStateValue(m_ASSIGN_GROUP);
			this.ClearStateValue(m_CURRENTPAGE);	
			this.ClearStateValue(m_ACTIVEPAGE);
			this.ClearStateValue(m_GET_APTYPE_KEY);
			this.ClearStateValue(m_GET_REVIEWTYPE_KEY);
        	this.ClearStateValue(m_GET_GROUP);
	    }
        
        // This method must exist.  It gets called by the ASP page to set the ASP page.
		public override Result InitView()
		{
			// Save the current page value...
			this.SaveStateValue(m_CURRENTPAGE, "ReviewAssignmentSetupTree.aspx");
			// CurrentPage is saved before the view is set so InitialLoad treats the next load as
			// the tree page.
			return base.SetViewPage(PageUrl);  // This uses our standard web page
		}
        
        override protected Result InitialLoad()
		{
			// Records the active page, then decides whether this load is the main tree page or a
			// modal page.
			Result result = Result.Success;

			// Save the ActivePage number...
			this.SaveStateValue(m_ACTIVEPAGE, VContext.Page);	

			// Check for child pages...
			string pageURL = "ReviewAssignmentSetupTree.aspx";
			// Falls back to the tree page when no CurrentPage was ever saved.
			if(this.GetStateValue(m_CURRENTPAGE) != null)
			{
				pageURL = this.GetStateValue(m_CURRENTPAGE).ToString();
			}

			// Only the tree page gets the base initial load; when CurrentPage is
			// HasReviewAssignments.aspx, the load returns Success without calling it.
			if(pageURL == "ReviewAssignmentSetupTree.aspx")
			{
				try
				{			
					result = base.InitialLoad();
				}
				catch(Exception e) { OpenErrorBox(e); }
			}
			// ...otherwise it is one of the Modal window popups...
			
			
			return result;
		}
	    
	    //Defined Methods
		public Result ExpandRootNode()
		{
			// Root expansion is a category expansion with parent key 1, attaching both child
			// categories and app types directly under the root node.
			return PopulateAppTypeCategory(m_ROOT_KEY, m_ROOT_ID);
		}

		public Result ExpandSelectedNode()
		{
			// Dispatches on the prefix of the clicked node id, which encodes the node kind and its
			// keys; ids matching no prefix return Success with only the reset queued.
			Result result = Result.Success;
			try
			{
				// what node did they click to cause this action?
				TreeSelectionState state = GetControlValue(m_APPTYPE_TREE_ID) as TreeSelectionState;
				if (state == null) return result;
				string nodeId = state.ActionNodeId;

				// The reset command is queued before any add command for this node, so it precedes
				// the new children in the page's command list.
				Page.AddCommand(new CmdResetNode(m_APPTYPE_TREE_ID, nodeId));

				int nKey;
				if (nodeId == m_ROOT_ID)						// did they click on the root node?
				{
					result = ExpandRootNode();
				}
				else if (nodeId.StartsWith("TCAT_"))				// did they click on an app type category node?
				{
					// The prefix is five characters, so "TCAT_42" yields key 42, which becomes the
					// parent key of the next category load.
					string sKey = nodeId.Substring(5, nodeId.Length - 5);
					nKey = Converter.CastToInt(sKey);
					result = PopulateAppTypeCategory(nKey, nodeId);
				}
				else if (nodeId.StartsWith("TYPE_"))				// did they click on an app type node?
				{
					result = PopulateAppType(nodeId);
				}
				else if (nodeId.StartsWith("REVW_"))
				{
					// Review type nodes expand into assignment group nodes; their id carries both
					// the review type and app type keys.
					result = AddAssignmentGroupNode(nodeId);
				}
			}
			catch (Exception exc) { OpenErrorBox(exc); }
			return result;
		}

		public Result DisplayNodeGrid()
		{
			// Shows the assignment grid only for assignment group nodes; any other node, or a
			// failed collection load, swaps in the blank view.
			Result result = Result.Success;

			try
			{
				// what node did they click to cause this action?
				TreeSelectionState state = GetControlValue(m_APPTYPE_TREE_ID) as TreeSelectionState;

				if (state == null)
					return result;

				string nodeId = state.ActionNodeId;

				// Group ids have the form AGRP*group*review*apptype; for "AGRP*grp*12*7",
				// searchIndex is 8 and lastIndex 11, giving app type 7, review type 12 and group
				// "grp". The first '*' after the prefix ends the group name.
				if(nodeId != null && nodeId != "" && nodeId.StartsWith("AGRP*"))				// did they click on an assignment group node?
				{
					// puts AssignmentGroup in the first string of substring
					int searchIndex = nodeId.Substring(5).IndexOf("*") + 5;
					// lastIndex is the right half of a substring - we have divided the id
					// and need to look at the app type.
					int lastIndex = nodeId.LastIndexOf("*");
					// gets the right side of the substring, which contains the app type
					int nAppTypeKey = Converter.CastToInt(nodeId.Substring(lastIndex + 1));
					// All three parts go to state before the load because LoadAssignmentCollection
					// and the grid handlers read them only from there.
					this.SaveStateValue(m_ASSIGN_APTYPE_KEY, nAppTypeKey);

					int nRevKey = Converter.CastToInt(nodeId.Substring(searchIndex + 1, lastIndex - searchIndex - 1));
					this.SaveStateValue(m_ASSIGN_REVIEWTYPE_KEY, nRevKey);

					// split the node to get the group
					string assignmentGroup = nodeId.Substring(5, searchIndex - 5);
					this.SaveStateValue(m_ASSIGN_GROUP, assignmentGroup);

					result = LoadAssignmentCollection();
					if (result.IsSuccess)
					{
						CmdSwapView cmdSwapView;
						// The grid view is swapped in only after the shared collection has been
						// refilled for the new selection.
						SwapView("uccTypes", PagePath + "/ReviewAssignmentSetupGrid.ascx", out cmdSwapView);
					}
					else
					{
						SwapView("uccTypes", PagePath + "/ReviewAssignmentBlank.ascx");
					}
				}
				else
				{
					SwapView("uccTypes", PagePath + "/ReviewAssignmentBlank.ascx");
				}
			}
			catch (Exception exc) { OpenErrorBox(exc); }
			return result;
		}

		public Result OnClose()
		{
			// Closing and validating both just close the view; no assignment data is saved here,
			// since the grid handlers save each edit as it happens.
			return CloseView();
		}

		public Result OnValidate()
		{
			return CloseView();
		}
        
        /// <summary>
        /// Returns the first key in the posted control values, in enumeration order, that ends with
        /// sName, or an empty string when none matches; the full control name carries a prefix not
        /// known here.
        /// </summary>
        private string GetGridName( string sName )
		{
			string sGrid = "";
			string sKey = "";
			IDictionaryEnumerator en;

			en = VContext.ControlValues.GetEnumerator();
			if ( en != null )
			{
				while ( en.MoveNext() )
				{
					sKey = en.Key.ToString();
					// We don't know the full name of the datagrid on the screen World or Data
					// so search for the one that ends in what we are passed
					if ( sKey.EndsWith( sName ) )
					{
						sGrid = sKey;
						break;
					}
				}
			}

			return sGrid;
		}
        
		//
		// --- Grid event handlers ---
		//
		protected override Result AddGridRows(GridState grid, string comp)
		{
			// The component-name overload is ignored and forwards to the single-argument handler.
			return AddGridRows(grid);
		}
			
		protected override Result AddGridRows(GridState grid)
		{
			// Handles one added grid row: only the first added row is read, its assignment area is
			// checked for a clash, and then SaveAssignment inserts it.
			Result result = Result.Success;

			try
			{
				IEnumerator GridEnu;

				bool bExists = false;
				GridEnu = grid.AddedRows.GetEnumerator();

				GridEnu.MoveNext();
				GridState.GridRow NewRow = (GridState.GridRow)GridEnu.Current;
                
				string sAssignmentArea = NewRow.Cells["gcAssignmentArea"].Value.ToString();				

				IUseReviewAssignment a = (IUseReviewAssignment)NewComponent("Welririx.CDR.Use.UseReviewAssignment", CurrentUser );
				if (a != null)
				{
					int nReviewTypeKey = (int)GetStateValue(m_ASSIGN_REVIEWTYPE_KEY);
					string sAssignmentGroup = (string)GetStateValue(m_ASSIGN_GROUP);
					// Zero is passed as the assignment key because a new row has none yet; bExists
					// comes back true when the area is already held within this review type and
					// group.
					result = a.CheckAssignmentArea(nReviewTypeKey, 0, sAssignmentGroup, sAssignmentArea, ref bExists);
				}

				// A row is saved only when the check succeeds and reports no clash; every other
				// outcome attaches the message to the Reviewer column of the assignment grid,
				// whose full name GetGridName looks up.
				if (result.IsSuccess && bExists == false) { result = SaveAssignment(false); }
				else
				{
					string Message = "The assignment area has been assigned to another reviewer.";
					SetValidationMessage(GetGridName(m_ASSIGNMENT_GRID_ID) + "!gcReviewer", Message);
				}
			} 
			catch (Exception exc) { OpenErrorBox(exc); }
			return result;
		}

		protected override Result UpdateGridRows(GridState grid, string comp)
		{
			return UpdateGridRows(grid);
		}
		
		protected override Result UpdateGridRows(GridState grid)
		{
			// Same flow as AddGridRows for the first updated row, except that the row's own
			// assignment key is sent to the check and SaveAssignment runs in update mode.
			Result result = Result.Success;

			try
			{
				IEnumerator GridEnu;

				bool bExists = false;
				GridEnu = grid.UpdatedRows.GetEnumerator();

				GridEnu.MoveNext();
				GridState.GridRow UpdatedRow = (GridState.GridRow)GridEnu.Current;
                
				string sAssignmentArea = UpdatedRow.Cells["gcAssignmentArea"].Value.ToString();
				    
				IUseReviewAssignment a = (IUseReviewAssignment)NewComponent("Welririx.CDR.Use.UseReviewAssignment", CurrentUser );
				if (a != null)
				{
					int nReviewTypeKey = (int)GetStateValue(m_ASSIGN_REVIEWTYPE_KEY);
					// int.Parse throws on an empty or non-numeric key cell, which the catch below
					// reports through OpenErrorBox.
					int nAssignmentKey = int.Parse(UpdatedRow.Cells["gcAssignmentKey"].Value.ToString()); 
					string sAssignmentGroup = (string)GetStateValue(m_ASSIGN_GROUP);

					result = a.CheckAssignmentArea(nReviewTypeKey, nAssignmentKey, sAssignmentGroup, sAssignmentArea, ref bExists);
				}

				if (result.IsSuccess && bExists == false) { result = SaveAssignment(true); }
				else
				{
					string Message = "The assignment area has been assigned to another reviewer.";
					SetValidationMessage(GetGridName(m_ASSIGNMENT_GRID_ID) + "!gcReviewer", Message);
				}
			} 
			catch (Exception exc) { OpenErrorBox(exc); }
			return result;
		}
		

		protected override Result DeleteGridRows(GridState grid, string comp)
		{
			return DeleteGridRows(grid);
		}
		
		/// <summary>
		/// Deletes the assignment for the first deleted key only, after loading it to confirm it
		/// still exists.
		/// </summary>
		protected override Result DeleteGridRows(GridState grid)
		{
			Result result = Result.Success;

			try
			{
				int nKey = Converter.CastToInt(grid.DeletedKeys[0].ToString());

				IUseReviewAssignment a = (IUseReviewAssignment)NewComponent("Welririx.CDR.Use.UseReviewAssignment", CurrentUser );

				if (a != null)
				{
					a.AssignmentKey = nKey;

					result = a.LoadByKey();

					// A load reporting no data is treated as nothing to delete, and its result is
					// returned unchanged.
					if (result.IsSuccess && result.Code != Result.NoDataFound.Code)
					{
						result = a.DeleteReviewAssignment();
						if (result.IsSuccess)
						{
							// After a delete the shared collection is reloaded and the grid
							// refreshed, so the grid reflects the stored rows rather than the
							// client's edit.
							result = LoadAssignmentCollection();
							if (result.IsSuccess)
							{
								grid.Refresh(true);
							}
						}
					}
				}
			}
			catch (Exception exc) { OpenErrorBox(exc); }

			return result;
		}


		/// <summary>
		/// Builds one assignment from the first added row (bUpdate false) or the first updated row
		/// (bUpdate true) of the assignment grid, combines it with the keys from state and saves it
		/// through the business object.
		/// </summary>
		private Result SaveAssignment(bool bUpdate)
		{
			Result result = Result.Success;

			try
			{
				int	nAssignmentKey = 0;
				string sReviewerID = "";
				string sAssignmentArea = "";				
				bool bValidSave		= false;

				IUseReviewAssignment a = (IUseReviewAssignment)NewComponent("Welririx.CDR.Use.UseReviewAssignment", CurrentUser );

				if(a != null)
				{
					// The grid's posted name has an unknown prefix, so it is found by suffix; an
					// empty name or a missing grid state skips the save and returns Success.
					string sName = GetControlName(m_ASSIGNMENT_GRID_ID);

					if(sName != null && sName.Length > 0)
					{
						GridState grdAssignment = GetControlValue(sName) as GridState;

						if(grdAssignment != null)
						{
							// Fill in the values from the Component Collection...							
							string sColName = "";						
#region Update
							// Cells are matched by column display name, so renaming the
							// "Assignment Key", "Reviewer" or "Assignment Area" column headers
							// silently leaves the matching value at its default.
							if(bUpdate == true)
							{
								foreach(GridState.GridCell cell in grdAssignment.UpdatedRows[0].Cells)
								{
									sColName = cell.Column.DisplayName;
									switch(sColName)
									{
										case "Assignment Key":
											nAssignmentKey = Converter.CastToInt(cell.Value.ToString());
											break;
										case "Reviewer":
											sReviewerID = cell.Value.ToString();
											break;
										case "Assignment Area":
											sAssignmentArea = cell.Value.ToString();
											break;
									}
								}

								// Get the record for update....
								a.AssignmentKey = nAssignmentKey;

								// An update goes ahead only if the record with that key loads; a
								// missing record leaves bValidSave false and nothing is written.
								result = a.LoadByKey();

								if (result.IsSuccess && result.IsNoDataFound == false)
								{
									bValidSave = true;
								}
							}
#endregion
#region Insert
							else
							{
								foreach(GridState.GridCell cell in grdAssignment.AddedRows[0].Cells)
								{
									sColName = cell.Column.DisplayName;
									switch(sColName)
									{
										case "Assignment Key":
											nAssignmentKey = Converter.CastToInt(cell.Value.ToString());
											break;
										case "Reviewer":
											sReviewerID = cell.Value.ToString();
											break;
										case "Assignment Area":
											sAssignmentArea = cell.Value.ToString();
											break;
									}
								}
								// Inserts have no existing record to load, so they are always
								// allowed to continue to the save.
								bValidSave = true;
							}
#endregion

							//Save in the BO.
							if (bValidSave == true)
							{
								// These casts throw if DisplayNodeGrid never stored the selection;
								// the catch reports that through OpenErrorBox.
								int nAppTypeKey = (int)GetStateValue(m_ASSIGN_APTYPE_KEY);
								int nReviewTypeKey = (int)GetStateValue(m_ASSIGN_REVIEWTYPE_KEY);
								string sAssignmentGroup = (string)GetStateValue(m_ASSIGN_GROUP);

								// Set the values...
								a.UseType.ApplicationTypeKey = nAppTypeKey;
								a.ReviewType.ReviewTypeKey = nReviewTypeKey;
								a.AssignmentGroup.AssignmentGroup = sAssignmentGroup;
								a.Reviewer.EmployeeID = sReviewerID;
								a.AssignmentArea = sAssignmentArea;

								if(bUpdate == true)
								{
									result = a.UpdateReviewAssignment();
								}
								else
								{
									result = a.AddReviewAssignment();
								}

								if (result.IsSuccess)
								{
									// On success the shared collection is reloaded and the grid
									// refreshed so keys assigned by the insert show up.
									result = LoadAssignmentCollection();
									if (result.IsSuccess)
									{
										grdAssignment.Refresh(true);
									}
								}
							}
						}
					}
				}
			}
			catch (Exception exc) { OpenErrorBox(exc); }

			return result;
		}


		/// <summary>
		/// Refills the shared collection for the current selection: it is cleared first, the group
		/// name from state is resolved to its key, and then rows are loaded by app type, review
		/// type and that group key.
		/// </summary>
		private Result LoadAssignmentCollection()
		{
			Result result = Result.Success;

			try
			{
				IUseReviewAssignmentCollection a = (IUseReviewAssignmentCollection)CompList.GetByID(m_ASSIGNCOL);

				if(a != null)
				{
					result = a.Clear();
					if (result.IsSuccess)
					{
						// Get the app type, review type, and assignment group keys from the state...
						int nAppTypeKey = (int)GetStateValue(m_ASSIGN_APTYPE_KEY);
						int nRevKey = (int)GetStateValue(m_ASSIGN_REVIEWTYPE_KEY);
						string sAssignmentGroup = (string)GetStateValue(m_ASSIGN_GROUP);

						//get the assignment group key from the assignment group
						IUseReviewAssignmentGroup useReviewAssignGrp = (IUseReviewAssignmentGroup) NewComponent("Welririx.CDR.Use.UseReviewAssignmentGroup", CurrentUser );
						if (useReviewAssignGrp != null)
						{
							useReviewAssignGrp.AssignmentGroup = sAssignmentGroup;

							// If the group name is not found, the collection stays cleared and the
							// grid shows no rows; the load result is returned as is.
							result = useReviewAssignGrp.Load();

							if (result.IsSuccess && result.Code != Result.NoDataFound.Code)
							{
								a.UseType = nAppTypeKey;
								a.ReviewType = nRevKey;
								a.AssignmentGroup = useReviewAssignGrp.AssignmentGroupKey;
								result = a.Load();
							}
						}
					}
				}
			}
			catch (Exception exc) { OpenErrorBox(exc); }

			return result;
		}


		//
        // --- Employee lookup event handlers ---
        //
        public Result EmployeePopupClosed(params object[] info)
		{
			// Callback for the employee lookup; it acts only when the first argument is a
			// GridState and a launching control id is waiting in the session.
			Result result = Result.Success;

			// Determine if popup was performed by open connection lookup
			if ((info != null) && (info.Length > 0) && (info[0] is GridState))
			{
				if (VContext.Session[SessionPopupSource] != null)
				{
					// Pull the source off the session...
					string sSource = VContext.Session[SessionPopupSource].ToString();
					// Clear the session...
					VContext.Session.Remove(SessionPopupSource);

					GridState gs = (info[0] as GridState);
					if (gs.SelectedKey != null)
					{
						// Writes the picked employee key into the control that opened the lookup;
						// with no selected key nothing is written.
						result = SetControlValue(sSource, Converter.CastToString(gs.SelectedKey));
					}
				}
			}
			return result;
		}

		// Launch a child applet (Employee Lookup) to look up a reviewer.
		public Result ReviewerPopupSearch()
		{
			// Save the session, we will pull this back when we return from the popup...
			VContext.Session[SessionPopupSource] = VContext.SourceID;

			string childApplet = "Welririx.Resources.EmployeePopupIDApplet";
			EventDelegate callBack = new EventDelegate(EmployeePopupClosed);
			// The single false argument is passed through to the lookup applet unchanged.
			object[] args = new object[1] {false};

			return CallChildApplet( childApplet, callBack, args );
		}

		public Result OnReviewTypeGetAssignments()
		{
			Result result = Result.Success;

			// Get Assignments on a review type node: if assignments already exist for the review
			// type, the user is asked to replace or add; otherwise the child applet is started at
			// once with ALL.
			IUseReviewAssignmentCollection useAssignmentCol = (IUseReviewAssignmentCollection) Welririx.Core.ServerApplication.NewComponent( "Welririx.CDR.Use.UseReviewAssignmentCollection", null, CurrentUser );
			TreeSelectionState state = GetControlValue(m_APPTYPE_TREE_ID) as TreeSelectionState;

			if (useAssignmentCol != null && state != null)
			{
				int nAPKey = 0;
				int nRVKey = 0;

				// Review ids have the form REVW_review_apptype; for "REVW_12_7", searchIndex and
				// lastIndex are both 7, giving review type 12 and app type 7.
				string nodeId = state.ActionNodeId;

				//Puts the review type key in the first portion of the substring
				int searchIndex = nodeId.Substring(5).IndexOf("_") + 5;
				//lastIndex is the right half of a substring - we have divided the id
				//and need to look at the app type.
				int lastIndex = nodeId.LastIndexOf("_");
				//gets app type key of substring
				nAPKey = Converter.CastToInt(nodeId.Substring(lastIndex + 1));
				//gets review type key
				nRVKey = Converter.CastToInt(nodeId.Substring(5, searchIndex - 5));
				
				// Only the review type filters this load, so assignments under any app type or
				// group count as existing.
				useAssignmentCol.ReviewType = nRVKey;

				result = useAssignmentCol.Load();

				if (result.IsSuccess)
				{
					if (useAssignmentCol.Count > 0)
					{
						this.SaveStateValue(m_GET_APTYPE_KEY, nAPKey);
						this.SaveStateValue(m_GET_REVIEWTYPE_KEY, nRVKey);
						// An empty group in state tells OnCloneTypeSelect to call the child applet
						// with the three-argument form used for review type nodes.
						this.SaveStateValue(m_GET_GROUP, "");

						// CurrentPage is switched to the modal page so InitialLoad skips the base
						// tree load while the modal is open; the modal's buttons switch it back.
						this.SaveStateValue(m_CURRENTPAGE, "HasReviewAssignments.aspx");
						OpenModalWindow(PagePath + "/HasReviewAssignments.aspx", 400, 211, "Assignments Exist");
					}
					else
					{
						string childApplet = "Welririx.CDR.Use.GetAssignedReviewersApplet";
						EventDelegate callBack = new EventDelegate(GetAssignedReviewersClosed);
						object[] args	= new object[3] {nAPKey, nRVKey, GetAssignedReviewersApplet.DuplicateType.ALL };

						result = CallChildApplet( childApplet, callBack, args );
					}
				}
			}
			return result;
		}

		public Result GetAssignedReviewersClosed(params object[] val)
		{
			Result result = Result.Success;
			// Redisplays the grid after the child applet closes, using the tree's current action
			// node, so a review type node as the action node leads to the blank view.
			result = DisplayNodeGrid();

			return result;
		}

		/// <summary>
		/// Receives the modal's choice through CloseModalView; CANCEL does nothing, and REPLACE or
		/// CONCATENTATE runs the child applet with the keys saved before the modal opened.
		/// </summary>
		public Result OnCloneTypeSelect(params object[] args)
		{
			Result result = Result.Success;

			if(args != null && args.Length > 0)
			{
				GetAssignedReviewersApplet.DuplicateType op = (GetAssignedReviewersApplet.DuplicateType)args[0];
				if(op != GetAssignedReviewersApplet.DuplicateType.CANCEL)
				{	
					int nAppKey = (int)GetStateValue(m_GET_APTYPE_KEY);
					int nRevKey = (int)GetStateValue(m_GET_REVIEWTYPE_KEY);
					// The group's length selects the call form: empty means the request came from
					// a review type node, and a name adds the group as the third argument.
					string sGroup = GetStateValue(m_GET_GROUP).ToString();

					if(sGroup.Length == 0)
					{
						string childApplet = "Welririx.CDR.Use.GetAssignedReviewersApplet";
						EventDelegate callBack = new EventDelegate(GetAssignedReviewersClosed);
						object[] param	= new object[3] {nAppKey, nRevKey, op};		

						result = CallChildApplet( childApplet, callBack, param );
					}
					else
					{
						string childApplet = "Welririx.CDR.Use.GetAssignedReviewersApplet";
						EventDelegate callBack = new EventDelegate(GetAssignedReviewersClosed);
						object[] param	= new object[4] {nAppKey, nRevKey, sGroup, op};		

						result = CallChildApplet( childApplet, callBack, param );
					}
				}
			}
			return result;
		}

		public Result OnHasAssignmentsReplaceClick()
		{
			// Each modal button resets CurrentPage to the tree page before closing, so the next
			// load runs the full tree load again, then hands its choice to OnCloneTypeSelect.
			this.SaveStateValue(m_CURRENTPAGE, "ReviewAssignmentSetupTree.aspx");
			return CloseModalView("OnCloneTypeSelect", GetAssignedReviewersApplet.DuplicateType.REPLACE);
		}

		public Result OnHasAssignmentsAddClick()
		{
			this.SaveStateValue(m_CURRENTPAGE, "ReviewAssignmentSetupTree.aspx");
			return CloseModalView("OnCloneTypeSelect", GetAssignedReviewersApplet.DuplicateType.CONCATENTATE);
		}

		public Result OnHasAssignmentsCancelClick()
		{
			this.SaveStateValue(m_CURRENTPAGE, "ReviewAssignmentSetupTree.aspx");
			return CloseModalView("OnCloneTypeSelect", GetAssignedReviewersApplet.DuplicateType.CANCEL);
		}

		public Result OnGetAssignments()
		{
			// Get Assignments on an assignment group node: it uses the same
			// AGRP*group*review*apptype parsing as DisplayNodeGrid, but narrows the
			// existing-assignment check to the review type and the group's key.
			Result result = Result.Success;

			IUseReviewAssignmentCollection useAssignmentCol = (IUseReviewAssignmentCollection) Welririx.Core.ServerApplication.NewComponent( "Welririx.CDR.Use.UseReviewAssignmentCollection", null, CurrentUser );
			IUseReviewAssignmentGroup useReviewAssignGrp = (IUseReviewAssignmentGroup) Welririx.Core.ServerApplication.NewComponent( "Welririx.CDR.Use.UseReviewAssignmentGroup", null, CurrentUser );
			TreeSelectionState state = GetControlValue(m_APPTYPE_TREE_ID) as TreeSelectionState;

			if (useAssignmentCol != null && useReviewAssignGrp != null && state != null)
			{
				int nAPKey = 0;
				int nRVKey = 0;

				string nodeId = state.ActionNodeId;

				//Puts Assignment Group in the first portion of the substring
				int searchIndex = nodeId.Substring(5).IndexOf("*") + 5;
				//lastIndex is the right half of a substring - we have divided the id
				//and need to look at the app type.
				int lastIndex = nodeId.LastIndexOf("*");
				
				string assignmentGroup = "";

				//gets app type key of substring
				nAPKey = Converter.CastToInt(nodeId.Substring(lastIndex + 1));
				//gets review key 
				nRVKey = Converter.CastToInt(nodeId.Substring(searchIndex + 1, lastIndex - searchIndex - 1));
				//Get assignment group				
				assignmentGroup = nodeId.Substring(5, searchIndex - 5);

				useReviewAssignGrp.AssignmentGroup = assignmentGroup;
				// The group name is resolved to its key here; only on success is the collection
				// loaded, and a failed lookup skips both the modal and the child applet.
				result = useReviewAssignGrp.LoadByID();

				if (result.IsSuccess)
				{
					useAssignmentCol.ReviewType = nRVKey;
					useAssignmentCol.AssignmentGroup = useReviewAssignGrp.AssignmentGroupKey;
					result = useAssignmentCol.Load();
				}

				if (result.IsSuccess)
				{
					if (useAssignmentCol.Count > 0)
					{
						this.SaveStateValue(m_GET_APTYPE_KEY, nAPKey);
						this.SaveStateValue(m_GET_REVIEWTYPE_KEY, nRVKey);
						// The group name is kept so OnCloneTypeSelect passes the four-argument
						// form after the modal closes.
						this.SaveStateValue(m_GET_GROUP, assignmentGroup);
						this.SaveStateValue(m_CURRENTPAGE, "HasReviewAssignments.aspx");
						OpenModalWindow(PagePath + "/HasReviewAssignments.aspx", 400, 211, "Assignments Exist");
					}
					else
					{
						string childApplet = "Welririx.CDR.Use.GetAssignedReviewersApplet";
						EventDelegate callBack = new EventDelegate(GetAssignedReviewersClosed);
						object[] args	= new object[4] {nAPKey, nRVKey, assignmentGroup, GetAssignedReviewersApplet.DuplicateType.ALL };
						result = CallChildApplet( childApplet, callBack, args );
					}
				}				
			}
			return result;
		}
        
		/*==============================================
		 *  Privates
		 *=============================================*/

		private Result AddAppTypeCategoryNodes(int nKey, string sNodeId)
		{
			// Adds one child node per category whose parent is nKey under sNodeId; each node id is
			// "TCAT_" plus the category key.
			Result result = Result.Success;
			try
			{
				IApplicationTypeCategoryCollection Categories = (IApplicationTypeCategoryCollection)NewComponent("Welririx.CDR.Use.ApplicationTypeCategoryCollection", CurrentUser );
				if (Categories == null)
				{
					// A null component shows a message and still returns Success, so
					// PopulateAppTypeCategory goes on to add app type nodes.
					OpenMessageBox("Failed to create ApplicationTypeCategoryCollection component.");
					return result; // The open message box will display an error.
				}
				Categories.ParentCategory = nKey;
				result = Categories.Load();
				
				if (result.IsSuccess && !result.IsNoDataFound)
				{
					int nCatKey;
					string sCatDesc;
					TreeNodeWeb treeNewNode;

					foreach (IApplicationTypeCategory Category in Categories)
					{
						nCatKey = Category.ApplicationTypeCategoryKey;
						sCatDesc = Category.CategoryName;
						treeNewNode = new TreeNodeWeb("TCAT_" + nCatKey.ToString(), sCatDesc);

						treeNewNode.IconUrl = m_AppCatImageFile;

						Page.AddCommand(new CmdAddTreeNode(m_APPTYPE_TREE_ID, sNodeId, treeNewNode, true));

						// Categories with neither sub-categories nor app types are marked as
						// having no more children, so they cannot be expanded.
						if (CategoryHasChildNodes(nCatKey) == false)
						{
							Page.AddCommand(new CmdNoMoreTreeNodes(m_APPTYPE_TREE_ID, "TCAT_" + nCatKey.ToString()));
						}
					}
				}
			}
			catch (Exception exc) { OpenErrorBox(exc); }
			return result;
		}


		private bool CategoryHasChildNodes(int nCatKey)
		{
			// Reports whether a category has any child category or app type; the app type query
			// runs only when no child category was found.
			bool bChildren = false;
			Result result = Result.Success;

			IApplicationTypeCategoryCollection Categories = (IApplicationTypeCategoryCollection)NewComponent("Welririx.CDR.Use.ApplicationTypeCategoryCollection", CurrentUser );
			if (Categories != null)
			{
				Categories.ParentCategory = nCatKey;
				result = Categories.Load();

				if (result.IsSuccess && !result.IsNoDataFound)
				{
					bChildren = true;
				}
			}
			if (bChildren == false)
			{
				IApplicationTypeCollection AppTypes =  (IApplicationTypeCollection)NewComponent("Welririx.CDR.Use.ApplicationTypeCollection", CurrentUser );
				if (AppTypes != null)
				{
					AppTypes.ApplicationTypeCategory = nCatKey;
					result = AppTypes.Load();

					if (result.IsSuccess && !result.IsNoDataFound)
					{
						bChildren = true;
					}
				}
			}
			return bChildren;
		}
		
		private Result PopulateAppTypeCategory(int nCatKey, string sNodeID)
		{
			// Category nodes are added before app type nodes, so sub-categories appear above app
			// types under the same parent; a failed category load skips the app types.
			Result result = Result.Success;
			
			result = AddAppTypeCategoryNodes(nCatKey, sNodeID);
			
			if (result.IsSuccess)
			{
				return AddAppTypeNodes(nCatKey, sNodeID);
			}
			return result;
		}


		private Result AddAppTypeNodes(int nKey, string sNodeId)
		{
			// Adds one node per app type in category nKey, with id "TYPE_" plus key and text "type
			// - description"; an app type whose review type load returns no data is marked as
			// having no children.
			Result result = Result.Success;
			try
			{
				IApplicationTypeCollection AppTypes = (IApplicationTypeCollection)NewComponent("Welririx.CDR.Use.ApplicationTypeCollection", CurrentUser );
				if (AppTypes == null)
				{
					OpenMessageBox("Failed to create ApplicationTypeCollection component.");
					return result; // The open message box will display an error.
				}

				AppTypes.ApplicationTypeCategory = nKey;

				result = AppTypes.Load();
				if (result.IsSuccess && !result.IsNoDataFound)
				{
					foreach (IApplicationType AppType in AppTypes)
					{
						string sType = AppType.ApplicationType;
						int nAppKey = AppType.ApplicationTypeKey;

						TreeNodeWeb treeNewNode = new TreeNodeWeb("TYPE_" + nAppKey, sType  + " - " + AppType.Description);
						treeNewNode.IconUrl = m_AppTypeImageFile;

						Page.AddCommand(new CmdAddTreeNode(m_APPTYPE_TREE_ID, sNodeId, treeNewNode, true));

						IReviewTypeCollection Reviews =  (IReviewTypeCollection)NewComponent("Welririx.CDR.Use.ReviewTypeCollection", CurrentUser );

						if (Reviews != null)
						{
							Reviews.ApplicationType = nAppKey;
							// result is overwritten by each review type load, so the value
							// returned reflects the last app type's review load.
							result = Reviews.Load();

							if (result.IsSuccess && result.IsNoDataFound)
							{
								Page.AddCommand(new CmdNoMoreTreeNodes(m_APPTYPE_TREE_ID, "TYPE_" + nAppKey));
							}
						}
					}
				}
			}
			catch (Exception exc) { OpenErrorBox(exc); }
			return result;
		}

		
		private Result PopulateAppType(string sNodeId)
		{
			// Loads the app type named by a "TYPE_" id, so "TYPE_7" gives key 7, and adds review
			// type nodes only when that app type exists.
			Result result = Result.Success;
			
			try
			{
				// Extract the key from the node id..
				string sKey = sNodeId.Substring(5, sNodeId.Length - 5);
				int nKey = Converter.CastToInt(sKey);

				IApplicationType ApplicationType =  (IApplicationType)NewComponent("Welririx.CDR.Use.ApplicationType", CurrentUser );

				if (ApplicationType != null)
				{
					// Populate the application type...
					ApplicationType.ApplicationTypeKey = nKey;

					result = ApplicationType.LoadByKey();
					if (result.IsSuccess && !result.IsNoDataFound)
					{
						result = AddReviewTypeNode(nKey, sNodeId);
					}
				}
			}
			catch (Exception exc) { OpenErrorBox(exc); }
			return result;
		}


		private Result AddReviewTypeNode(int nAppTypeKey, string sNodeId)
		{
			// Adds one node per review type of the app type, with id "REVW_review_apptype" so a
			// later expansion or Get Assignments can recover both keys.
			Result result = Result.Success;
			try
			{
				IReviewTypeCollection Reviews = (IReviewTypeCollection)NewComponent("Welririx.CDR.Use.ReviewTypeCollection", CurrentUser);
				//Get all the Reviews with the specified applicationTypeKey.
				if (Reviews != null)
				{
					//Load all the ReviewTypes.
					Reviews.ApplicationType = nAppTypeKey;
					result = Reviews.Load();
					if (result.IsSuccess && !result.IsNoDataFound)
					{
						int nRevKey;
						string sNodeReviewKey;
						string Rev;
						string RevDesc;
						foreach (IReviewType Review in Reviews)
						{
							nRevKey = Review.ReviewTypeKey;
							sNodeReviewKey = "REVW_" + nRevKey.ToString() + "_" + nAppTypeKey.ToString();
							Rev = Review.Code;
							RevDesc = Review.Description;
							TreeNodeWeb treeNewNode = new TreeNodeWeb(sNodeReviewKey, Rev + " - " + RevDesc);
							treeNewNode.IconUrl = m_ReviewImageFile;

							//If the user can read and write Review Assignments
							// add a get assignments option on the node
							if (CurrentUser.HasAccess(6536) && CurrentUser.HasAccess(6538))
							{
								MenuCommand menuAssignment = new MenuCommand("Get Assignments", "OnReviewTypeGetAssignments");
								treeNewNode.ContextMenu.Add(menuAssignment);
							}
							Page.AddCommand(new CmdAddTreeNode(m_APPTYPE_TREE_ID, sNodeId, treeNewNode, true));
						}
					}
				}
			}
			catch (Exception exc) { OpenErrorBox(exc); }
			return result;
		}

		private Result AddAssignmentGroupNode(string sReviewTypeNodeId)
		{
			// Adds one node per currently active assignment group under the review type node;
			// every group is loaded, and none is filtered by review or app type.
			Result result = Result.Success;
			try
			{
				IUseReviewAssignmentGroupCollection AssignmentGroups = (IUseReviewAssignmentGroupCollection) NewComponent("Welririx.CDR.Use.UseReviewAssignmentGroupCollection", CurrentUser);
				
				if (AssignmentGroups != null)
				{
					//Load all the Assignment Groups.
					result = AssignmentGroups.Load();
					if (result.IsSuccess && !result.IsNoDataFound)
					{
						// DateTime(1,1,1) equals DateTime.MinValue and is taken as an unset date;
						// an unset effective date counts as already effective and an unset expire
						// date as never expiring.
						DateTime tNullDefaultTime = new DateTime(1,1,1);
						DateTime tCurrentTime = DateTime.Now;

						// Only do this if the group is current...
						foreach(IUseReviewAssignmentGroup AssignGroup in AssignmentGroups)
						{
							DateTime tEffective = AssignGroup.EffectiveDate;
							DateTime tExpire = AssignGroup.ExpireDate;

							// A group is shown only if effective on or before now and expiring
							// after now; a group expiring exactly now is hidden.
							if (tEffective.CompareTo(tNullDefaultTime) == 0 || tEffective.CompareTo(tCurrentTime) <= 0)
							{
								if (tExpire.CompareTo(tNullDefaultTime) == 0 || tExpire.CompareTo(tCurrentTime) > 0)
								{
									string sGroup = AssignGroup.AssignmentGroup;

									// For "REVW_12_7", index is 4 and lastIndex 7, so the review
									// key is the substring of length 2 at 5 ("12") and the app
									// type key is "7".
									int index = sReviewTypeNodeId.IndexOf("_");
									int lastIndex = sReviewTypeNodeId.LastIndexOf("_");
									// gets review type key
									string sRVKey = sReviewTypeNodeId.Substring(5, lastIndex - index - 1);
									// gets app type key
									string sAPKey = sReviewTypeNodeId.Substring(lastIndex + 1);

									// The '*' separator lets DisplayNodeGrid and OnGetAssignments
									// split group, review and app type keys back out of the id.
									string sNodeGroupKey = "AGRP*" + sGroup + "*" + sRVKey + "*" + sAPKey;

									TreeNodeWeb treeNewNode = new TreeNodeWeb(sNodeGroupKey, sGroup);
									treeNewNode.IconUrl = m_AssignmentGroupImageFile;

									//If the user can read and write Review Assignments
									// add a get assignments option on the node
									if (CurrentUser.HasAccess(6536) && CurrentUser.HasAccess(6538))
									{
										MenuCommand menuAssignment = new MenuCommand("Get Assignments", "OnGetAssignments");
										treeNewNode.ContextMenu.Add(menuAssignment);
									}
									Page.AddCommand(new CmdAddTreeNode(m_APPTYPE_TREE_ID, sReviewTypeNodeId, treeNewNode, true));
									// Group nodes are leaves; selecting them, not expanding them,
									// shows the grid.
									Page.AddCommand(new CmdNoMoreTreeNodes(m_APPTYPE_TREE_ID, sNodeGroupKey));
								}
							}
						}
					}
				}
			}
			catch (Exception exc) { OpenErrorBox(exc); }
			return result;
		}



		private string GetControlName( string sName )
		{
			// Same suffix search as GetGridName; SaveAssignment uses it to find the posted grid,
			// and an empty result makes SaveAssignment skip the save.
			string sGrid = "";
			string sKey = "";
			IDictionaryEnumerator en;

			en = VContext.ControlValues.GetEnumerator();
			if ( en != null )
			{
				while ( en.MoveNext() )
				{
					sKey = en.Key.ToString();
					// We don't know the full name of the datagrid on the screen World or Data
					// so search for the one that ends in what we are passed
					if ( sKey.EndsWith( sName ) )
					{
						sGrid = sKey;
						break;
					}
				}
			}
			return sGrid;
		}
	}
}

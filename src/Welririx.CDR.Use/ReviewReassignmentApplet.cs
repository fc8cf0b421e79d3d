/*
 * Drives the review reassignment screens, and InitView shows ReviewReassignmentSetup.ascx, whose
 * gdSearch grid rows are the assignments acted on. Remove deletes the selected rows at once. Each
 * reassign command opens a modal page, and that page's save handler records UpdateType in applet
 * state and then closes the modal with the name UpdateReviewAssignment and the entered value.
 * UpdateReviewAssignment applies that value to the selected rows and reruns the search. The applet
 * state keys CurrentPage, AssignmentArray and UpdateType, plus one session entry, tie these steps
 * together and are cleared in CleanUpStateSettings.
 */
#region Using Directives
using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Rules;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Search;
using Welririx.Search.Data;
#endregion Using Directives Block

namespace Welririx.CDR.Use
{
	///<summary>
	/// Handles logic to reassignment to Params screen.
	///</summary>
    public class ReviewReassignmentApplet : Welririx.Search.SearchApplet
	{

		#region Member variables
		/// <summary>
		/// Suffix of the grid's control key; GetControlName turns it into the full key passed to
		/// GetControlValue.
		/// </summary>
		private const string m_ASSGN_GRID_ID = "gdSearch";
		#endregion Member variables

		#region Properties
		/// <summary>
		/// Session key prefixed with this applet's instance ID, so separate instances keep separate
		/// popup sources; it holds the control ID saved by ReviewerPopupSearch until
		/// EmployeePopupClosed uses it.
		/// </summary>
		protected string SessionPopupSource
		{
			get{ return VContext.InstanceId + "_SOURCE"; }
		}
		#endregion Properties

		#region Protected methods
		/// <summary>
		/// Clears the state keys and the session entry this applet writes, after the base cleanup.
		/// </summary>
		protected override void CleanUpStateSettings() 
		{
			base.CleanUpStateSettings();
			ClearStateValue("CurrentPage");
			ClearStateValue("AssignmentArray");
			ClearStateValue("UpdateType");
			if (VContext.Session[SessionPopupSource] != null)
			{
				VContext.Session.Remove(SessionPopupSource);
			}
		}
		#endregion Protected methods

		#region Public Methods
		/// <summary>
		/// Records the setup control as the current page, then shows it through the base InitView.
		/// </summary>
		public override Result InitView()
		{
			SaveStateValue("CurrentPage", "ReviewReassignmentSetup.ascx");
			return base.InitView(false, PagePath + "/ReviewReassignmentSetup.ascx");
		}

		/// <summary>
		/// IsClean is set only when the base load succeeds. An exception goes to an error box, and
		/// the last assigned result is returned, which is Success if the base call threw.
		/// </summary>
		protected override Result InitialLoad()
		{
			Result result = Result.Success;
			try
			{
				result = base.InitialLoad();
				if (result.IsSuccess)
					IsClean = true;
			}
			catch (Exception ex)
			{
				OpenErrorBox(ex);
			}
			return result;
		}
		/// <summary>
		/// Opens the Reassign Reviewer dialog
		/// </summary>
		/// <returns>Success or failure of opening the dialog. </returns>
		public Result OnReassignReviewer()
		{
			Result result = Result.Success;
			try
			{
				// Check if any record has been selected
				GridState state = GetControlValue(GetControlName(m_ASSGN_GRID_ID)) as GridState;

				// Without a grid state or a selected row no modal opens, and the message box
				// result is returned instead.
				if (state != null
					&& state.SelectedRows.Count > 0)
				{
					SaveStateValue("CurrentPage", "ReviewReassignReviewer.aspx");
					result = OpenModalWindow(
						PagePath + "/ReviewReassignReviewer.aspx", 
						436,
						436,
						"Reassign Reviewer");

				}
				else
				{
					// Select a row from the grid
					result = OpenMessageBox("Select a row from the grid.");
				}
			}
			catch (Exception ex)
			{
				OpenErrorBox(ex);
			}
			return result;

		}

		/// <summary>
		/// Opens the assignment area modal only if no two selected rows share both Type Key and
		/// Assignment Group. It stores those pairs for OnSaveReassignAssignmentArea to check.
		/// </summary>
		public Result OnReassignAssignmentArea()
		{
			Result result = Result.Success;
			bool bIsSame = true;
			try
			{
                // Check if any record has been selected
				GridState state = GetControlValue(GetControlName(m_ASSGN_GRID_ID)) as GridState;

				if (state != null
					&& state.SelectedRows.Count > 0)
				{
					string sColName = "";
					string sTypeKey = "";
					string sGroup = "";
					string keyTemp = "";
					ArrayList saKeyArray = new ArrayList();

					// Cells are matched by column display name, and each row yields the key
					// typeKey|-|group. Example: rows (12, North) and (12, North) both give
					// "12|-|North", so the second row hits Contains and the loop stops; rows (12,
					// North) and (12, South) pass.
					foreach (GridState.GridRow row in state.SelectedRows)
					{
						foreach (GridState.GridCell cell in row.Cells)
						{
							sColName = cell.Column.DisplayName;
							switch (sColName)
							{
								case "Type Key":
									sTypeKey = cell.Value.ToString();
									break;
								case "Assignment Group":
									sGroup = cell.Value.ToString();
									break;
							}
						}
						keyTemp = sTypeKey + "|-|" + sGroup;
						// Check if the selected rows are assigned to the same type in the same group
						if (saKeyArray.Contains(keyTemp))
						{
							bIsSame = false;
							break;
						}
						else
						{
							saKeyArray.Add(keyTemp);
						}
					}
					// No collision
					if (bIsSame)
					{
						// AssignmentArray must be stored before the modal opens, because
						// OnSaveReassignAssignmentArea splits these keys back into type key and
						// group.
						SaveStateValue("AssignmentArray", saKeyArray);
						SaveStateValue("CurrentPage", "ReviewReassignAssignmentArea.aspx");
						result = OpenModalWindow(
							PagePath + "/ReviewReassignAssignmentArea.aspx", 
							436,
							436,
							"Reassign Assignment Area");
					}
					else
					{
						String sMsg = "Assignment area could not assign to more than one record within the same group";
						result = OpenMessageBox(sMsg);
					}
				}
				else
				{
					// Select a row from the grid
					result = OpenMessageBox("Select a row from the grid.");
				}

			}
			catch (Exception ex)
			{
				OpenErrorBox(ex);
			}
			return result;
		}

		/// remove all the selected assignments and refresh the grid
		public Result OnRemoveAssignments()
		{
			Result result = Result.Success;
			try
			{
				string sctl = GetControlName(m_ASSGN_GRID_ID);

				// If no grid key or grid state is found, the method returns Success and does
				// nothing.
				if (sctl != null && sctl != "")
				{
					GridState state = GetControlValue(sctl) as GridState;
					if (state != null)
					{
						// An empty selection shows a message and returns early, so the delete is
						// never called with an empty list.
						if(state.SelectedRows.Count==0)
						{
							result = OpenMessageBox("Select a row from the grid.");
							return result;
						}
						ArrayList alDelList = new ArrayList();
						int iDelKey=0;
						
						// The first cell of each selected row is read as the integer assignment
						// key.
						foreach( GridState.GridRow row in state.SelectedRows )
						{
							iDelKey = Converter.CastToInt( row.Cells[0].Value.ToString() );
							alDelList.Add(iDelKey);
						}
					
						IUseReviewAssignment assignObj = (IUseReviewAssignment)NewComponent("Welririx.CDR.Use.UseReviewAssignment", CurrentUser);

						if (assignObj != null)
						{
							result = assignObj.DeleteAssignmentByKey(alDelList);
					
							// The grid is searched again only after a successful delete; a failed
							// delete result is returned as it is.
							if(result.IsSuccess)
								result = PerformSearch();
						}
					}
				}
			}
			catch (Exception ex)
			{
				OpenErrorBox(ex);
			}

			return result;
		}

		/// <summary>
		/// Runs when a reassign modal closes. objParams[0] is the new reviewer or area, and the
		/// UpdateType state picks the service call that applies it to the keys in the selected
		/// rows' first cells.
		/// </summary>
		public Result UpdateReviewAssignment(params object[] objParams)
		{
			Result result = Result.Success;
			try
			{
				

				// With no value the method returns Success and does not refresh the grid.
				if (objParams == null || objParams[0] == null)
				{
					return result;
				}

				GridState state = GetControlValue(
					GetControlName(m_ASSGN_GRID_ID)) as GridState;

				if (state != null)
				{
					ArrayList alList = new ArrayList();
					foreach( GridState.GridRow row in state.SelectedRows )
					{
						alList.Add(Converter.CastToInt( row.Cells[0].Value.ToString() ));
						if (result.HasFailed)
							break;
					}
					if (result.IsSuccess)
					{
						IUseReviewAssignment assignObj = (IUseReviewAssignment)ServerApplication.NewComponent("Welririx.CDR.Use.UseReviewAssignment", null, CurrentUser);
						if(assignObj != null)
						{
							// UpdateType is set by OnSaveReassignReviewer or
							// OnSaveReassignAssignmentArea. Any other value falls to the default
							// case and nothing is updated, but the grid is still searched again
							// below.
							string sType = (string) GetStateValue("UpdateType");
							switch (sType)
							{
								case "Reviewer":
								{
									string sReviewer = objParams[0].ToString();
									result = assignObj.ReassignReviewer(alList, sReviewer);
									break;
								}
								case "Assignment Area":
								{
									string sAssignArea = objParams[0].ToString();
									result = assignObj.ReassignArea(alList, sAssignArea);
									break;
								}
								default :
									break;
							}
						}
					}

				}

				// The search reruns after a successful update, and also when no service call was
				// made.
				if (result.IsSuccess)
					result = PerformSearch();
				

			}
			catch (Exception ex)
			{
				OpenErrorBox(ex);
			}

			return result;
		}
		#endregion Public Methods
		#region Employee Popup Methods
		/// <summary>
		/// Copies the employee key picked in the popup into the control recorded by
		/// ReviewerPopupSearch. The session entry is removed whenever a grid state arrives, even
		/// with no key selected, so a later close without a new search changes nothing.
		/// </summary>
		public Result EmployeePopupClosed(params object[] info)
		{
			Result result = Result.Success;

			if (info != null
				&& info.Length > 0
				&& info[0] is GridState
				&& VContext.Session[SessionPopupSource] != null)
			{

				String ctlName = VContext.Session[SessionPopupSource].ToString();
				VContext.Session.Remove(SessionPopupSource);
				
				GridState state = info[0] as GridState;

				
				if (state.SelectedKey != null)
				{
					result = SetControlValue(ctlName, Converter.CastToString(state.SelectedKey));
				}
			}

			return result;
		}

		/// <summary>
		/// Stores the ID of the control that raised the search before opening the employee popup,
		/// because EmployeePopupClosed needs it to know which control to write.
		/// </summary>
		public Result ReviewerPopupSearch()
		{
			VContext.Session[SessionPopupSource] = VContext.SourceID;

			return CallChildApplet(
				"Welririx.Resources.EmployeePopupIDApplet", 
				new EventDelegate(EmployeePopupClosed), 
				false);
		}
		#endregion Employee Popup Methods
		/// <summary>
		/// Records the Reviewer update type, then closes the modal and passes
		/// UpdateReviewAssignment with the ebReviewer value; an exception is shown in an error box.
		/// </summary>
		public Result OnSaveReassignReviewer()
		{
			Result result = Result.Success;
			try
			{
				String sReviewer = (String)GetControlValue("ebReviewer");
				SaveStateValue("UpdateType", "Reviewer");
				result = CloseModalView("UpdateReviewAssignment", sReviewer);
			}
			catch (Exception ex)
			{
				OpenErrorBox(ex);
			}
			return result;
		}
		/// <summary>
		/// Closes the modal only if the new area is free for every stored type key and group pair.
		/// The loop stops at the first pair where the area is taken or the check fails.
		/// </summary>
		public Result OnSaveReassignAssignmentArea()
		{
			Result result = Result.Success;
			try
			{
				String sAssignArea = (String)GetControlValue("ebAssignmentArea");
				SaveStateValue("UpdateType", "Assignment Area");

				bool bExists = false;
				IUseReviewAssignment assignObj = (IUseReviewAssignment)NewComponent("Welririx.CDR.Use.UseReviewAssignment", CurrentUser);
		
				if (assignObj != null)
				{
					string sTemp    = "";
					int i_Index     = 0;
					int i_ReviewTypeKey = 0;
					string sAssignmentGroup = "";
					ArrayList alListTemp = (ArrayList)GetStateValue("AssignmentArray");
					// Each entry is split at "|-|". For "12|-|North" the index is 2, so the type
					// key is 12 and the group is the text from index 5, "North".
					for (int i=0; i < alListTemp.Count; i++)
					{
						sTemp = alListTemp[i].ToString();
						i_Index = sTemp.IndexOf("|-|");
						i_ReviewTypeKey = Converter.CastToInt(sTemp.Substring(0,i_Index));
						sAssignmentGroup = sTemp.Substring(i_Index+3);
						// 0 is passed as the second argument, and bExists is set through the ref
						// parameter.
						result = assignObj.CheckAssignmentArea(i_ReviewTypeKey, 0, sAssignmentGroup, sAssignArea, ref bExists);
						if (result.IsSuccess)
						{
							if (bExists)
								break;
						}
						else
							break;
					}
					// If the area is taken, the modal stays open with a message and the check's
					// result is returned. If the check failed without bExists, neither branch runs
					// and the failing result is returned.
					if (result.IsSuccess && !bExists)
					{
						result = CloseModalView("UpdateReviewAssignment", sAssignArea);  
					}
					else if (bExists)
					{
						String sMsg = "The assignment area has been assigned to another record.";
                        OpenMessageBox(sMsg);
					}
				}

			}
			catch (Exception ex)
			{
				OpenErrorBox(ex);
			}
			return result;
		}

		public Result ShowReviewAppTypePopup()
		{
			// Opens the review application type search; ReviewAppTypePopupClosed receives its grid
			// state.
			return OpenCustomSearchWindow(new EventDelegate(ReviewAppTypePopupClosed), true, true, PagePath + "/ReviewAssignmentReviewAppTypePopup.ascx");
		}
		/// <summary>
		/// Captures the selected Review Application Type and updates the UI grid.
		/// </summary>
		/// <param name="info"></param>
		/// <returns>Success.</returns>
		public Result ReviewAppTypePopupClosed(params object[] info)
		{
			if (info != null
				&& info.Length > 0
				&& info[0] is GridState)
			{
				GridState state = info[0] as GridState;
				const string codeBind="ReviewType.Code";
				if (state.SelectedKey != null
					&& state.SelectedRows.Count > 0)
				{
					// Finds the index of the column bound to ReviewType.Code. That index is used
					// below to read the first selected row's value, which is written to the first
					// control key containing ebReviewType.
					int idx = 0;
					for (idx = 0; idx < state.Columns.Count; idx++)
					{
						if (state.Columns[idx].Bind == codeBind)
						{ 
							break;
						}
					}
					System.Collections.IDictionaryEnumerator localEnum = VContext.ControlValues.GetEnumerator();
					while (localEnum.MoveNext())
					{
						if (localEnum.Key.ToString().IndexOf("ebReviewType") != -1)
						{
							return SetControlValue(
								localEnum.Key.ToString(),
								Converter.CastToString(state.SelectedRows[0].Cells[idx].Value));
						}
					}
				}
			}
			// Reached when there is no grid state, no selection or no ebReviewType control.
			return Result.NoDataFound;
		}
		
		/// <summary>
		/// Returns the first control-value key that ends with sName, or an empty string when none
		/// matches.
		/// </summary>
		private string GetControlName(string sName)
		{
			string s = "";
			System.Collections.IDictionaryEnumerator enumerator = VContext.ControlValues.GetEnumerator();
			if (enumerator != null)
			{
				while (enumerator.MoveNext())
				{
					if (enumerator.Key.ToString().EndsWith(sName))
					{
						s = enumerator.Key.ToString();
						break;
					}
				}
			}
			return s;
		}
	}
}

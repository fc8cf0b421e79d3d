/*
 * Backs a page that lists review assignment groups in an editable grid and checks grid saves for
 * duplicate group names and for groups still used by assignments. SetDefaultValues registers a new
 * group collection in CompList under a fixed ID, and InitialLoad later fetches it by that ID and
 * loads it. The add, update and delete overrides check the pending rows first, and they hand the
 * grid to the base save only when every check passes; otherwise they post a validation message or
 * open a message box. A property popup stores the triggering control's ID in session, and the
 * callback given to the child applet reads and removes that ID to write the chosen value back.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Welririx.Core;
using Welririx.Core.Security;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;
using Welririx.Utilities;

namespace Welririx.CDR.Use
{
	public class ReviewAssignmentGroupApplet : Welririx.UI.Web.VisualApplet
	{
		/// <summary>
		/// Key under which the group collection is kept in CompList; SetDefaultValues stores it and
		/// LoadAssignmentGroups reads it, so both must use this same value.
		/// </summary>
		const string m_ASSGNGROUPCOL = "UseReviewAssignmentGroup";
		private const string m_Moniker_Assignment = "Welririx.CDR.Use.UseReviewAssignment";
		private const string m_Moniker_AssignmentGroup = "Welririx.CDR.Use.UseReviewAssignmentGroup";
		private const string m_Moniker_AssignmentGroupCollection = "Welririx.CDR.Use.UseReviewAssignmentGroupCollection";

		protected override string PageUrl
		{
			get { return base.PagePath + "/ReviewAssignmentGroup.aspx";	}
		}
		/// <summary>
		/// Session key scoped to the applet instance, e.g. instance "A1" gives "A1_SOURCE", so
		/// separate instances keep separate pending popup sources.
		/// </summary>
		protected string PopupSource
		{
			get { return VContext.InstanceId + "_SOURCE";}
		}

		protected override Result SetDefaultValues()
		{
			Result oResult = Result.Success;

			try
			{
				oResult = base.SetDefaultValues();
				if (oResult.IsSuccess)
				{
					IUseReviewAssignmentGroupCollection oAssignmentGroup;

					// The collection is registered only when NewComponent returns one;
					// LoadAssignmentGroups treats a missing entry as nothing to load.
					oAssignmentGroup = (IUseReviewAssignmentGroupCollection)NewComponent(m_Moniker_AssignmentGroupCollection, CurrentUser);
					if(oAssignmentGroup != null)
						CompList.Add(oAssignmentGroup, m_ASSGNGROUPCOL);
				}

			}
			catch(Exception ex)
			{
				// The exception is shown, but oResult keeps whatever value it had before the
				// throw.
				OpenErrorBox(ex);
			}
			return oResult;
		}
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();

			// Clears a source left by a popup that never called back, so it cannot outlive the
			// applet's state.
			if (VContext.Session[PopupSource]!=null)
				VContext.Session.Remove(PopupSource);
		}

		public override Result InitView()
		{
			return SetViewPage(PageUrl);
		}
		protected override Result InitialLoad()
		{
			Result oResult = base.InitialLoad();

			if(oResult.IsSuccess)
				oResult = LoadAssignmentGroups();

			return oResult;
		}


		/// <summary>
		/// Returns the first ControlValues key ending in sName, or an empty string if none does;
		/// for example, "gdAssignmentGroup" could match "ctl01_gdAssignmentGroup". When several
		/// keys match, enumeration order decides which one is returned.
		/// </summary>
		private string GetGridName(string sName)
		{
			// Extracts the grid name from the SourceID passed in to the event
			// This is required because if a column in 1 grid has the same name as a grid in a different
			// grid we can get two errors showing

			string sGridName = "";
			string sValue = "";
			IDictionaryEnumerator oIDicEnum = VContext.ControlValues.GetEnumerator();
			if(oIDicEnum != null)
			{
				while(oIDicEnum.MoveNext() == true)
				{
					sValue = oIDicEnum.Key.ToString();
					if (sValue.EndsWith(sName))
					{
						sGridName = sValue;
						break;
					}
				}
			}
			return sGridName;
		}

		public Result OnObjectModelPopup()
		{
			Result oResult = Result.Success;

			//the object model popup is specified in the grid - no need for code

			return oResult;
		}


		public Result OnPropertyPopup()
		{
			Result oResult = Result.Success;

			//Save the Source ID
			VContext.Session[this.PopupSource] = VContext.SourceID;
			// SetSelectedProperty is passed as the delegate that receives the selection from this
			// child applet.
			string sApplet = "Welririx.CDR.Use.PropertyTreeApplet";
			Welririx.UI.Web.Events.EventDelegate oDel = new Welririx.UI.Web.Events.EventDelegate(SetSelectedProperty);
			oResult = CallChildApplet(sApplet, oDel, "Welririx.CDR.Use.UseApplication");

			return oResult;
		}
		public Result SetSelectedProperty(params object[] oParams)
		{
			Result oResult = Result.Success;

			// With no parameters, nothing changes and Success is returned.
			if(oParams != null && oParams.Length > 0)
			{
				string sValue = oParams[0].ToString();

				if(VContext.Session[this.PopupSource] != null)
				{
					string sSource = (string)VContext.Session[this.PopupSource];
					// The stored source is removed before the value is set, so it is used for at
					// most one selection.
					VContext.Session.Remove(PopupSource);

					oResult = SetControlValue(sSource, sValue);
				}
			}

			return oResult;
		}

		public Result OnCloseAssignmentGroup()
		{
			return CloseView();
		}

        protected override Result AddGridRows(GridState grid, string comp)
        {
            return AddGridRows(grid);
        }
        protected override Result AddGridRows(GridState grid)
        {
            Result oResult = Result.Success;
            bool bExists = false;
            try
            {
                string sGroup = "";

                IEnumerator oEnum = grid.AddedRows.GetEnumerator();

                // One component instance is reused for the name check on every added row.
                IUseReviewAssignmentGroup oAssignmentGroup = (IUseReviewAssignmentGroup)NewComponent(m_Moniker_AssignmentGroup, CurrentUser);

                // If NewComponent returns null, no rows are saved and Success is returned.
                if (oAssignmentGroup != null)
                {
                    // The base add saves every added row, so each one is checked
                    while (oResult.IsSuccess && !bExists && oEnum.MoveNext())
                    {
                        GridState.GridRow oRow = (GridState.GridRow)oEnum.Current;
                        // A null cell value throws on ToString; the catch below shows it and
                        // nothing is saved.
                        sGroup = oRow.Cells["gcGroup"].Value.ToString();
                        oResult = oAssignmentGroup.CheckAssignmentGroupExist(sGroup, ref bExists);
                    }
                    if (oResult.IsSuccess)
                    {
                        if (bExists)
                        {
                            // The message targets the group column of the grid, and none of the
                            // added rows is saved.
                            SetValidationMessage(GetGridName("gdAssignmentGroup") + "!gcGroup", LoadLocalString("DuplicateAssignmentGroup"));
                        }
                        else
                        {
                            // Reached only when every added row was checked and none of the names
                            // exists.
                            oResult = base.AddGridRows(grid);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }
            return oResult;
        }

        protected override Result UpdateGridRows(GridState grid, string comp)
        {
            return UpdateGridRows(grid);
        }
        protected override Result UpdateGridRows(GridState grid)
        {
            Result oResult = Result.Success;
            bool bExists = false;
            bool bAssgInUsed = false;

            try
            {
                int key = 0;
                string sGroup = "";

                IEnumerator oEnum = grid.UpdatedRows.GetEnumerator();
                // The base update saves every changed row, so each one is checked
                while (oResult.IsSuccess && !bExists && !bAssgInUsed && oEnum.MoveNext())
                {
                    GridState.GridRow oRow = (GridState.GridRow)oEnum.Current;
                    // The hidden key column identifies which stored group this row edits.
                    key = Converter.CastToInt(oRow.Cells["gcAGKey"].Value.ToString());
                    sGroup = oRow.Cells["gcGroup"].Value.ToString();

                    IUseReviewAssignmentGroup oIUseReviewAssignmentGroup = (IUseReviewAssignmentGroup)NewComponent(m_Moniker_AssignmentGroup, CurrentUser);
                    if (oIUseReviewAssignmentGroup != null)
                    {
                        oIUseReviewAssignmentGroup.AssignmentGroupKey = key;
                        oResult = oIUseReviewAssignmentGroup.LoadByKey();
                    }
                    // A row whose key loads no data skips both checks and goes on to the base
                    // update. If the component was null, this test uses the result left by the
                    // previous row.
                    if(oResult.IsSuccess && oResult.Code != Result.NoDataFound.Code)
                    {
                        IUseReviewAssignment oIUseReviewAssignment = (IUseReviewAssignment)NewComponent(m_Moniker_Assignment, CurrentUser);
                        if(oIUseReviewAssignment != null)
                        {
                            // The existence check runs only when the name changed, so keeping a
                            // name does not match the group's own record.
                            if(oIUseReviewAssignmentGroup.AssignmentGroup != sGroup)
                            {
                                oResult = oIUseReviewAssignmentGroup.CheckAssignmentGroupExist(sGroup, ref bExists);
                            }

                            if (oResult.IsSuccess && !bExists)
                            {
                                // A group referenced by any assignment is rejected even when only
                                // other fields changed.
                                oResult = oIUseReviewAssignment.CheckAssignmentGroupInUsed(oIUseReviewAssignmentGroup.AssignmentGroupKey, ref bAssgInUsed);
                            }
                        }
                    }
                }

                if (oResult.IsSuccess)
                {
                    if(bExists)
                    {
                        string sMessage = "The assignment group name already exists.";
                        SetValidationMessage(GetGridName("gdAssignmentGroup") + "!gcGroup", sMessage);
                    }
                    else if(bAssgInUsed)
                    {
                        string sMessage = "The assignment group has been used in the assignment record.";
                        SetValidationMessage(GetGridName("gdAssignmentGroup") + "!gcGroup", sMessage);
                    }
                    else
                    {
                        // Reached only when the loop finished with no duplicate name and no group
                        // in use.
                        oResult = base.UpdateGridRows(grid);
                    }
                }
            }
            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }
            return oResult;
        }

        protected override Result DeleteGridRows(GridState grid, string comp)
        {
            return DeleteGridRows(grid);
        }
        protected override Result DeleteGridRows(GridState grid)
        {
            Result oResult = Result.Success;
            bool bAssgInUsed = false;

            try
            {
                // Only the first key is loaded through the group component; the others are checked
                // directly in the loop below. An empty DeletedKeys throws here, and the catch
                // shows the error.
                int key = Converter.CastToInt(grid.DeletedKeys[0].ToString());

                IUseReviewAssignmentGroup oIUseReviewAssignmentGroup = (IUseReviewAssignmentGroup)NewComponent(m_Moniker_AssignmentGroup, CurrentUser);
                if (oIUseReviewAssignmentGroup != null)
                {
                    oIUseReviewAssignmentGroup.AssignmentGroupKey = key;
                    oResult = oIUseReviewAssignmentGroup.LoadByKey();
                }
                
                // If the first key loads no data, no key is checked and the base delete is not
                // called.
                if (oResult.IsSuccess && oResult.Code != Result.NoDataFound.Code)
                {
                    IUseReviewAssignment oIUseReviewAssignment = (IUseReviewAssignment)NewComponent(m_Moniker_Assignment, CurrentUser);
                    if (oIUseReviewAssignment != null)
                    {
                        oResult = oIUseReviewAssignment.CheckAssignmentGroupInUsed(oIUseReviewAssignmentGroup.AssignmentGroupKey, ref bAssgInUsed);
                        // The base delete removes every deleted key, so each one is checked
                        for (int i = 1; oResult.IsSuccess && !bAssgInUsed && i < grid.DeletedKeys.Count; i++)
                        {
                            // The loop starts at index 1 because index 0 was checked just above,
                            // and it stops at the first key found in use.
                            oResult = oIUseReviewAssignment.CheckAssignmentGroupInUsed(Converter.CastToInt(grid.DeletedKeys[i].ToString()), ref bAssgInUsed);
                        }
                    }

                    if (oResult.IsSuccess)
                    {
                        if (bAssgInUsed)
                        {
                            // The grid is refreshed before the message, and no deleted key is
                            // removed.
                            grid.Refresh(true);
                            if(oResult.IsSuccess)
                            {
                                string sMessage = "The assignment group has been used in the assignment record.";
                                oResult = OpenMessageBox(sMessage);
                            }
                        }
                        else
                        {
                            oResult = base.DeleteGridRows(grid);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }
            return oResult;
        }

		private Result LoadAssignmentGroups()
		{
			Result oResult = Result.Success;

			try
			{
                // Reads the collection that SetDefaultValues registered under the same ID.
                IUseReviewAssignmentGroupCollection oIUseReviewAssignmentGroupCollection = (IUseReviewAssignmentGroupCollection)CompList.GetByID(m_ASSGNGROUPCOL);

				//if the collection is null - it does not exist so exit gracefully
                if (oIUseReviewAssignmentGroupCollection != null)
				{
                    oResult = oIUseReviewAssignmentGroupCollection.LoadAssignmentGroupCollection();
				}

			}
			catch(Exception ex)
			{
				OpenErrorBox(ex);
			}

			return oResult;


		}
	}
}

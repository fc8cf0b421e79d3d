/*
 * Tests the reassignment screen, which searches assignments across groups and review types and
 * acts on the rows selected in its result grid. Searched builds a screen from the WithAssignments
 * data and runs a search with no criterion, which is the starting point for the action tests.
 * Reassign Reviewer and Reassign Assignment Area each open a modal, save from it and redraw the
 * grid, while Remove acts at once. Each action needs a selected row, and an area change must keep
 * each area unique within a type key and group.
 */
using Xunit;

namespace Welririx.CDR.Use.Tests
{
	public class ReviewReassignmentTests
	{
		/// <summary>
		/// Row text up to the reviewer for the three assignments. Keys 1 and 2 share type key 100
		/// and group North, and key 3 has type key 101.
		/// </summary>
		private const string m_ROW_1 = "Assignment Key=1, Type Key=100, Assignment Group=North, Application Type=BLD, Review Type=PLN, ";
		private const string m_ROW_2 = "Assignment Key=2, Type Key=100, Assignment Group=North, Application Type=BLD, Review Type=PLN, ";
		private const string m_ROW_3 = "Assignment Key=3, Type Key=101, Assignment Group=North, Application Type=BLD, Review Type=STR, ";

		private static Screen Searched()
		{
			Screen screen = new Screen().WithAssignments();
			// No criterion is set, and the later expectations show that all three rows come back.
			screen.Run(Screen.Reassignment, "fire PerformSearch");
			return screen;
		}

		[Fact]
		public void SearchesAssignmentsByReviewType()
		{
			Screen screen = new Screen().WithAssignments();

			// Lowercase str still finds the STR row, so the search is expected to ignore case.
			string sFound = screen.Run(Screen.Reassignment, "set ebReviewType str", "fire PerformSearch");

			Assert.Equal("Grid uccView_gdSearch (1 rows) | " + m_ROW_3 + "Reviewer=E3, Assignment Area=A1", Screen.Line(sFound, "Grid"));
		}

		[Fact]
		public void ReviewTypePopupFillsTheReviewTypeCriterion()
		{
			Screen screen = new Screen().WithAssignments();

			string sPopup = screen.Run(Screen.Reassignment, "fire ShowReviewAppTypePopup ebReviewType");
			Assert.Contains("Modal Views/ReviewAssignmentReviewAppTypePopup.ascx", sPopup);
			// The popup lists review types by type key. Selecting row 101 writes its review type,
			// STR, into the criterion box.
			Assert.Contains("| Type Key=101, Review Type=STR, Description=Structural Review, Application Type=BLD", sPopup);

			string sChosen = screen.Run("select gdSearch 101");
			Assert.Contains("Close modal Views/ReviewAssignmentReviewAppTypePopup.ascx", sChosen);
			Assert.Contains("Set uccView_ebReviewType = STR", sChosen);
		}

		[Theory]
		[InlineData("OnReassignReviewer")]
		[InlineData("OnReassignAssignmentArea")]
		[InlineData("OnRemoveAssignments")]
		public void ActionWithoutASelectedRowAsksForOne(string sAction)
		{
			// With no row selected, each action shows only this message: no modal opens and the
			// grid is not redrawn.
			string sOutput = Searched().Run("fire " + sAction);

			Assert.Contains("Message: Select a row from the grid.", sOutput);
			Assert.DoesNotContain("Modal", sOutput);
			Assert.DoesNotContain("Grid", sOutput);
		}

		[Fact]
		public void ReassignsTheReviewerOfTheSelectedRows()
		{
			Screen screen = Searched();

			Assert.Contains("Modal Views/ReviewReassignReviewer.aspx \"Reassign Reviewer\"", screen.Run("select gdSearch 1 3", "fire OnReassignReviewer"));
			// Both selected rows take E9 even though their review types differ, and row 2 keeps
			// E2.
			string sSaved = screen.Run("set ebReviewer E9", "fire OnSaveReassignReviewer");

			Assert.Equal("Grid uccView_gdSearch (3 rows) | " + m_ROW_1 + "Reviewer=E9, Assignment Area=A1 | " + m_ROW_2 + "Reviewer=E2, Assignment Area=A2 | "
				+ m_ROW_3 + "Reviewer=E9, Assignment Area=A1", Screen.Line(sSaved, "Grid"));
		}

		[Fact]
		public void ReassignsTheAreaOnlyOncePerTypeAndGroupAndNotToAnAreaInUse()
		{
			Screen screen = Searched();

			// Rows 1 and 2 share type key 100 and group North, so one area cannot go to both, and
			// the action stops before any modal opens.
			string sTwoInOneGroup = screen.Run("select gdSearch 1 2", "fire OnReassignAssignmentArea");
			Assert.Contains("Message: Assignment area could not assign to more than one record within the same group", sTwoInOneGroup);
			Assert.DoesNotContain("Modal", sTwoInOneGroup);

			Assert.Contains("Modal Views/ReviewReassignAssignmentArea.aspx", screen.Run("select gdSearch 1 3", "fire OnReassignAssignmentArea"));
			// Row 2 already holds A2, so this save is refused and the modal stays open for the
			// next save from it.
			string sUsed = screen.Run("set ebAssignmentArea A2", "fire OnSaveReassignAssignmentArea");
			Assert.Contains("Message: The assignment area has been assigned to another record.", sUsed);
			Assert.DoesNotContain("Close modal", sUsed);

			// Rows 1 and 3 have different type keys, so both may take A7.
			Assert.Equal("Grid uccView_gdSearch (3 rows) | " + m_ROW_1 + "Reviewer=E1, Assignment Area=A7 | " + m_ROW_2 + "Reviewer=E2, Assignment Area=A2 | "
				+ m_ROW_3 + "Reviewer=E3, Assignment Area=A7",
				Screen.Line(screen.Run("set ebAssignmentArea A7", "fire OnSaveReassignAssignmentArea"), "Grid"));
		}

		[Fact]
		public void RemovesTheSelectedRows()
		{
			Screen screen = Searched();

			// Rows 1 and 3 are removed and the grid is redrawn in the same run, which leaves only
			// row 2.
			string sRemoved = screen.Run("select gdSearch 1 3", "fire OnRemoveAssignments");

			Assert.Equal("Grid uccView_gdSearch (1 rows) | " + m_ROW_2 + "Reviewer=E2, Assignment Area=A2", Screen.Line(sRemoved, "Grid"));
		}

		[Fact]
		public void ReviewerLookupFillsTheReviewerCriterion()
		{
			Screen screen = Searched();

			// The employee popup writes its ID into the reviewer criterion box, named with the
			// uccView_ prefix.
			Assert.Contains("Modal Views/EmployeePopupID.aspx", screen.Run("fire ReviewerPopupSearch ebReviewer"));
			Assert.Contains("Set uccView_ebReviewer = E2", screen.Run("set ebEmployeeID E2", "fire OnSelect"));
		}
	}
}

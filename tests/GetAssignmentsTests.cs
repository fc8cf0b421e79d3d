/*
 * Tests copying reviewer assignments onto a tree node of the setup screen. A Get Assignments menu
 * event opens GetAssignedReviewers as a modal tree. The user expands the tree down to a source
 * node and clicks it, and OnSelectSourceAssignments then closes the modal and copies that node's
 * rows. If the target already has assignments, HasReviewAssignments opens first, and its Replace,
 * Add or Cancel choice decides the outcome. Results are checked in the setup grid or through a
 * search on the reassignment screen.
 */
using Xunit;

namespace Welririx.CDR.Use.Tests
{
	public class GetAssignmentsTests
	{
		/// <summary>
		/// Search criterion for review type STR, which already has one assignment in the
		/// WithAssignments data.
		/// </summary>
		private const string m_SEARCH_STR = "set ebReviewType STR";

		[Fact]
		public void GroupWithoutAssignmentsCopiesThoseOfAnotherGroup()
		{
			Screen screen = new Screen().WithAssignments();

			// Group South has no assignments here, so the source picker opens straight away with
			// no HasReviewAssignments step.
			Assert.Contains("Modal Views/GetAssignedReviewers.aspx \"Get Assigned Reviewers\"",
				screen.InSetup("click trApplicationTypeTree AGRP*South*100*10 OnGetAssignments"));
			string sTree = screen.Run("expand trApplicationTypeTree TCAT_2", "expand trApplicationTypeTree TYPE_10", "expand trApplicationTypeTree REVW_100_10@N");
			// In the picker, North is listed as a page and the target South as pageunavail. Their
			// keys end in @Y and @N in the same pattern.
			Assert.Contains("> AGRP_North_100_10@N@Y \"North\" [page]", sTree);
			Assert.Contains("> AGRP_South_100_10@N@N \"South\" [pageunavail]", sTree);

			string sCopied = screen.Run("click trApplicationTypeTree AGRP_North_100_10@N@Y", "fire OnSelectSourceAssignments");
			Assert.Contains("Close modal Views/GetAssignedReviewers.aspx", sCopied);
			// The copied rows get new keys 4 and 5, while their reviewer and area come from
			// North's rows 1 and 2.
			Assert.Equal("Grid uccTypes_gdAssignmentList (2 rows) | Assignment Key=4, Review Type=PLN, Reviewer=E1, Assignment Area=A1 | Assignment Key=5, Review Type=PLN, Reviewer=E2, Assignment Area=A2",
				Screen.Line(sCopied, "Grid"));
		}

		[Fact]
		public void ReviewTypeWithoutAssignmentsCopiesThoseOfAnotherReviewType()
		{
			Screen screen = new Screen().WithAssignments();
			// FIR under type 11 has no assignments, so this call also goes straight to the picker.
			screen.InSetup("click trApplicationTypeTree REVW_102_11 OnReviewTypeGetAssignments");

			Assert.Contains("> REVW_100_10@Y \"PLN - Plan Review\" [page]", screen.Run("expand trApplicationTypeTree TCAT_2", "expand trApplicationTypeTree TYPE_10"));
			Assert.Contains("> REVW_102_11@N \"FIR - Fire Review\" [pageunavail]", screen.Run("expand trApplicationTypeTree TCAT_3", "expand trApplicationTypeTree TYPE_11"));
			Assert.Contains("Close modal Views/GetAssignedReviewers.aspx", screen.Run("click trApplicationTypeTree REVW_100_10@Y", "fire OnSelectSourceAssignments"));

			// The search shows that the copies move to review type FIR, type key 102, while the
			// group stays North.
			Assert.Equal("Grid uccView_gdSearch (2 rows) | Assignment Key=4, Type Key=102, Assignment Group=North, Application Type=RES, Review Type=FIR, Reviewer=E1, Assignment Area=A1"
				+ " | Assignment Key=5, Type Key=102, Assignment Group=North, Application Type=RES, Review Type=FIR, Reviewer=E2, Assignment Area=A2",
				Screen.Line(screen.Run(Screen.Reassignment, "set ebReviewType FIR", "fire PerformSearch"), "Grid"));
		}

		/// <summary>
		/// STR starts with one row, E3 in area A1. With Replace, key 3 ends up holding E1 in A1.
		/// With Add, E3 stays in A1 and only the A2 row is copied across.
		/// </summary>
		[Theory]
		[InlineData("OnHasAssignmentsReplaceClick", "Assignment Key=3, Type Key=101, Assignment Group=North, Application Type=BLD, Review Type=STR, Reviewer=E1, Assignment Area=A1 | Assignment Key=4")]
		[InlineData("OnHasAssignmentsAddClick", "Assignment Key=3, Type Key=101, Assignment Group=North, Application Type=BLD, Review Type=STR, Reviewer=E3, Assignment Area=A1 | Assignment Key=4")]
		public void ExistingAssignmentsAreReplacedOrKeptWithOnlyNewAreasAdded(string sChoice, string sFirstRows)
		{
			Screen screen = new Screen().WithAssignments();

			Assert.Contains("Modal Views/HasReviewAssignments.aspx \"Assignments Exist\"",
				screen.InSetup("click trApplicationTypeTree REVW_101_10 OnReviewTypeGetAssignments"));
			Assert.Contains("Modal Views/GetAssignedReviewers.aspx", screen.Run("fire " + sChoice));
			screen.Run("expand trApplicationTypeTree TCAT_2", "expand trApplicationTypeTree TYPE_10", "click trApplicationTypeTree REVW_100_10@Y", "fire OnSelectSourceAssignments");

			string sGrid = Screen.Line(screen.Run(Screen.Reassignment, m_SEARCH_STR, "fire PerformSearch"), "Grid");
			// Under either choice the second row is key 4, with E2 in area A2.
			Assert.Equal("Grid uccView_gdSearch (2 rows) | " + sFirstRows + ", Type Key=101, Assignment Group=North, Application Type=BLD, Review Type=STR, Reviewer=E2, Assignment Area=A2", sGrid);
		}

		[Fact]
		public void CancelCopiesNothing()
		{
			Screen screen = new Screen().WithAssignments();
			screen.InSetup("click trApplicationTypeTree AGRP*North*101*10 OnGetAssignments");

			// Cancel closes HasReviewAssignments without opening the picker.
			string sCancelled = screen.Run("fire OnHasAssignmentsCancelClick");

			Assert.Contains("Close modal Views/HasReviewAssignments.aspx", sCancelled);
			Assert.DoesNotContain("GetAssignedReviewers", sCancelled);
			// The STR search still finds only its one original row.
			Assert.Contains("(1 rows)", screen.Run(Screen.Reassignment, m_SEARCH_STR, "fire PerformSearch"));
		}
	}
}

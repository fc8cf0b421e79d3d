/*
 * Tests the assignment grid that a group node swaps into the uccTypes container of the setup tree
 * screen. Clicking a group node shows that group's assignments for the node's review type, and
 * clicking any other node swaps in a blank view. Grid edits are checked against the rule that an
 * assignment area appears at most once per review type and group. A reviewer lookup popup writes
 * its choice back into the grid cell.
 */
using Xunit;

namespace Welririx.CDR.Use.Tests
{
	public class ReviewAssignmentGridTests
	{
		/// <summary>
		/// Grid output and validation marks carry the uccTypes_ container prefix, while the
		/// commands use the bare grid name.
		/// </summary>
		private const string m_DUPLICATE = "Invalid uccTypes_gdAssignmentList!gcReviewer: The assignment area has been assigned to another reviewer.";

		[Fact]
		public void GroupNodeShowsItsAssignmentsAndAnyOtherNodeTheBlankView()
		{
			Screen screen = new Screen().WithAssignments();

			string sGroup = screen.InSetup("click trApplicationTypeTree AGRP*North*100*10");

			Assert.Contains("Swap view uccTypes Views/ReviewAssignmentSetupGrid.ascx", sGroup);
			Assert.Equal("Grid uccTypes_gdAssignmentList (2 rows) | Assignment Key=1, Review Type=PLN, Reviewer=E1, Assignment Area=A1 | Assignment Key=2, Review Type=PLN, Reviewer=E2, Assignment Area=A2",
				Screen.Line(sGroup, "Grid"));
			// A review-type node, which is not a group, gives the blank view.
			Assert.Contains("Swap view uccTypes Views/ReviewAssignmentBlank.ascx", screen.Run("click trApplicationTypeTree REVW_100_10"));
		}

		[Fact]
		public void AddsChangesAndDeletesAssignments()
		{
			Screen screen = new Screen();
			screen.Run(Screen.Groups, "add gdAssignmentGroup gcGroup=North");
			screen.InSetup("click trApplicationTypeTree AGRP*North*100*10");

			// In an empty group the two adds get keys 1 and 2. Both show review type PLN even
			// though no command set a review-type cell.
			string sAdded = screen.Run("add gdAssignmentList gcReviewer=E1 gcAssignmentArea=A1", "add gdAssignmentList gcReviewer=E2 gcAssignmentArea=A2");
			Assert.Equal("Grid uccTypes_gdAssignmentList (2 rows) | Assignment Key=1, Review Type=PLN, Reviewer=E1, Assignment Area=A1 | Assignment Key=2, Review Type=PLN, Reviewer=E2, Assignment Area=A2",
				Screen.Line(sAdded, "Grid"));

			// A change to a new area or to a new reviewer raises no validation mark.
			string sChanged = screen.Run("change gdAssignmentList 2 gcReviewer=E5 gcAssignmentArea=A3", "change gdAssignmentList 1 gcReviewer=E9");
			Assert.DoesNotContain("Invalid", sChanged);
			Assert.Equal("Grid uccTypes_gdAssignmentList (2 rows) | Assignment Key=1, Review Type=PLN, Reviewer=E9, Assignment Area=A1 | Assignment Key=2, Review Type=PLN, Reviewer=E5, Assignment Area=A3",
				Screen.Line(sChanged, "Grid"));

			Assert.Equal("Grid uccTypes_gdAssignmentList (1 rows) | Assignment Key=2, Review Type=PLN, Reviewer=E5, Assignment Area=A3",
				Screen.Line(screen.Run("delete gdAssignmentList 1"), "Grid"));
		}

		[Fact]
		public void AreaIsUniqueWithinAReviewTypeAndGroup()
		{
			Screen screen = new Screen().WithAssignments();
			screen.InSetup("click trApplicationTypeTree AGRP*North*100*10");

			// E1 already holds A1 for this group and review type, so this add is refused and the
			// grid is not redrawn.
			string sAdded = screen.Run("add gdAssignmentList gcReviewer=E4 gcAssignmentArea=A1");
			Assert.Contains(m_DUPLICATE, sAdded);
			Assert.DoesNotContain("Grid", sAdded);
			Assert.Contains(m_DUPLICATE, screen.Run("change gdAssignmentList 2 gcAssignmentArea=A1"));

			// The same area is accepted for group South under the same review type.
			string sOtherGroup = screen.Run("click trApplicationTypeTree AGRP*South*100*10", "add gdAssignmentList gcReviewer=E4 gcAssignmentArea=A1");
			Assert.DoesNotContain("Invalid", sOtherGroup);
			Assert.Contains("Reviewer=E4, Assignment Area=A1", Screen.Line(sOtherGroup, "Grid"));
		}

		[Fact]
		public void ReviewerLookupSetsTheReviewerCell()
		{
			Screen screen = new Screen().WithAssignments();
			screen.InSetup("click trApplicationTypeTree AGRP*North*100*10");

			// The popup is fired with the grid!column source, and after OnSelect the chosen ID
			// lands in that cell.
			Assert.Contains("Modal Views/EmployeePopupID.aspx", screen.Run("fire ReviewerPopupSearch gdAssignmentList!gcReviewer"));
			Assert.Contains("Set uccTypes_gdAssignmentList!gcReviewer = E77", screen.Run("set ebEmployeeID E77", "fire OnSelect"));
		}
	}
}

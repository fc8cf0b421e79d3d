/*
 * Tests the tree on the setup screen, where each expand loads one level of nodes keyed TCAT_,
 * TYPE_, REVW_ and AGRP*. A node with no children is reported with a No more nodes line as soon as
 * it is added.
 */
using Xunit;

namespace Welririx.CDR.Use.Tests
{
	public class ReviewAssignmentSetupTreeTests
	{
		[Fact]
		public void BrowsesCategoriesApplicationTypesReviewTypesAndCurrentGroups()
		{
			Screen screen = new Screen().WithAssignments();
			// A group that takes effect only in 2999 is added so the test can show that it is left
			// out, like Old, whose expire date has already passed.
			screen.Run(Screen.Groups, "add gdAssignmentGroup gcGroup=Later gcEffectiveDate=2999-01-01");

			Assert.Contains("View Views/ReviewAssignmentSetupTree.aspx \"Process Manager\"", screen.Run(Screen.Setup));
			string sRoot = screen.Run("expand trApplicationTypeTree treeNodeAppTypes");
			Assert.Contains("Add node trApplicationTypeTree treeNodeAppTypes > TCAT_2 \"Building\" [folder]", sRoot);
			Assert.DoesNotContain("No more nodes trApplicationTypeTree TCAT_2", sRoot);
			// TCAT_2 has children and TCAT_4 has none, so only TCAT_4 is marked at once.
			Assert.Contains("No more nodes trApplicationTypeTree TCAT_4", sRoot);
			Assert.Contains("Add node trApplicationTypeTree treeNodeAppTypes > TYPE_12 \"SGN - Sign Permit\" [page]", sRoot);
			Assert.Contains("No more nodes trApplicationTypeTree TYPE_12", sRoot);
			string sCategory = screen.Run("expand trApplicationTypeTree TCAT_2");
			Assert.Contains("TCAT_2 > TCAT_3 \"Residential\"", sCategory);
			Assert.Contains("TCAT_2 > TYPE_10 \"BLD - Building Permit\"", sCategory);
			// Review-type nodes carry a Get Assignments menu bound to OnReviewTypeGetAssignments,
			// while group nodes bind the same menu to OnGetAssignments.
			Assert.Contains("Add node trApplicationTypeTree TYPE_10 > REVW_101_10 \"STR - Structural Review\" [page] menu: Get Assignments -> OnReviewTypeGetAssignments",
				screen.Run("expand trApplicationTypeTree TYPE_10"));

			string sReview = screen.Run("expand trApplicationTypeTree REVW_100_10");
			Assert.Contains("Add node trApplicationTypeTree REVW_100_10 > AGRP*North*100*10 \"North\" [page] menu: Get Assignments -> OnGetAssignments", sReview);
			Assert.Contains("No more nodes trApplicationTypeTree AGRP*North*100*10", sReview);
			Assert.Contains("> AGRP*South*100*10 \"South\"", sReview);
			Assert.DoesNotContain("Old", sReview);
			Assert.DoesNotContain("Later", sReview);
		}

		[Fact]
		public void WithoutBothAssignmentRightsNodesHaveNoGetAssignmentsMenu()
		{
			// With the Screen built from 6536 the nodes still appear, but no node carries a menu.
			Screen screen = new Screen(6536).WithAssignments();

			string sOutput = screen.InSetup();

			Assert.Contains("> REVW_100_10 \"PLN - Plan Review\" [page]", sOutput);
			Assert.Contains("> AGRP*North*100*10 \"North\" [page]", sOutput);
			Assert.DoesNotContain("menu:", sOutput);
		}
	}
}

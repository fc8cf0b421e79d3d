/*
 * Drives the assignment-group screen through text commands on a Screen and checks the framework
 * output they produce: grid rows, validation marks and message boxes. Each test builds its own
 * Screen, so no state carries from one test to the next. Tests that call WithAssignments start
 * from existing groups and assignments, and the others start from an empty grid. Each test opens
 * the screen with Screen.Groups before it sends grid commands.
 */
using Xunit;

namespace Welririx.CDR.Use.Tests
{
	public class AssignmentGroupTests
	{
		/// <summary>
		/// Expected text for a group that an assignment already uses. It comes back as a grid
		/// validation mark when the group is changed and as a message box when it is deleted.
		/// </summary>
		private const string m_IN_USE = "The assignment group has been used in the assignment record.";

		[Fact]
		public void ListsAndAddsGroupsWithTheirDates()
		{
			Screen screen = new Screen();
			// A fresh Screen starts with an empty group grid.
			Assert.Contains("Grid gdAssignmentGroup (0 rows)", screen.Run(Screen.Groups));

			// The expectation below gives keys 1 and 2 in the order the rows were added, and empty
			// text for each cell the add command left out.
			screen.Run("add gdAssignmentGroup gcGroup=North gcObjectModel=Welririx.CDR.Use.UseApplication gcEffectiveDate=2000-01-01",
				"add gdAssignmentGroup gcGroup=South gcExpireDate=2999-12-31");

			Assert.Equal("Grid gdAssignmentGroup (2 rows) | Key=1, Assignment Group=North, Object Model=Welririx.CDR.Use.UseApplication, Property=, Effective Date=2000-01-01, Expire Date="
				+ " | Key=2, Assignment Group=South, Object Model=, Property=, Effective Date=, Expire Date=2999-12-31",
				Screen.Line(screen.Run(Screen.Groups), "Grid"));
		}

		[Fact]
		public void ExistingNameIsRefusedOnAddAndRename()
		{
			Screen screen = new Screen();
			screen.Run(Screen.Groups, "add gdAssignmentGroup gcGroup=North", "add gdAssignmentGroup gcGroup=South");

			// A refused add is expected to give the validation mark and no grid output at all, so
			// the grid is not redrawn.
			string sAdded = screen.Run("add gdAssignmentGroup gcGroup=North");
			Assert.Contains("Invalid gdAssignmentGroup!gcGroup: The assignment group name already exists.", sAdded);
			Assert.DoesNotContain("Grid", sAdded);
			// Renaming row 2 to a name that already exists is refused in the same way.
			Assert.Contains("Invalid gdAssignmentGroup!gcGroup: The assignment group name already exists.", screen.Run("change gdAssignmentGroup 2 gcGroup=North"));
			// The duplicate North is refused even though the same command also carries East.
			Assert.Contains("Invalid gdAssignmentGroup!gcGroup: The assignment group name already exists.", screen.Run("add gdAssignmentGroup gcGroup=East + gcGroup=North"));
			// The count is still 2 rows, so neither East nor a second North was saved.
			Assert.Contains("(2 rows) | Key=1, Assignment Group=North", screen.Run(Screen.Groups));
		}

		[Fact]
		public void GroupThatAnAssignmentUsesIsNeitherChangedNorDeleted()
		{
			Screen screen = new Screen().WithAssignments();
			screen.Run(Screen.Groups);

			// Group 1, North, is in use, so even a change to its expire date alone is refused.
			Assert.Contains("Invalid gdAssignmentGroup!gcGroup: " + m_IN_USE, screen.Run("change gdAssignmentGroup 1 gcExpireDate=2999-01-01"));
			// A refused delete reports through a message box instead of a grid mark, and the grid
			// is still redrawn with all three rows.
			string sDeleted = screen.Run("delete gdAssignmentGroup 1");
			Assert.Contains("Message: " + m_IN_USE, sDeleted);
			Assert.Contains("(3 rows) | Key=1, Assignment Group=North, Object Model=, Property=, Effective Date=2000-01-01, Expire Date= |", sDeleted);
			// Key 2 is not in use, yet the check below still counts three rows, so it was not
			// deleted alongside the refused key 1.
			Assert.Contains("Message: " + m_IN_USE, screen.Run("delete gdAssignmentGroup 2 1"));
			Assert.Contains("Grid gdAssignmentGroup (3 rows)", screen.Run(Screen.Groups));
		}

		[Fact]
		public void UnusedGroupIsChangedAndDeleted()
		{
			Screen screen = new Screen().WithAssignments();
			screen.Run(Screen.Groups);

			// Key 2 is the unused group. Setting gcExpireDate with nothing after the = sign clears
			// that cell.
			Assert.Contains("| Key=2, Assignment Group=East, Object Model=, Property=, Effective Date=, Expire Date=2998-01-01 |",
				screen.Run("change gdAssignmentGroup 2 gcGroup=East gcExpireDate=2998-01-01"));
			Assert.Contains("| Key=2, Assignment Group=East, Object Model=, Property=, Effective Date=, Expire Date= |",
				screen.Run("change gdAssignmentGroup 2 gcExpireDate="));
			// After key 2 is deleted, the keys left are 1 and 3, so the remaining rows are not
			// renumbered.
			Assert.Equal("Grid gdAssignmentGroup (2 rows) | Key=1, Assignment Group=North, Object Model=, Property=, Effective Date=2000-01-01, Expire Date="
				+ " | Key=3, Assignment Group=Old, Object Model=, Property=, Effective Date=, Expire Date=2001-01-01",
				Screen.Line(screen.Run("delete gdAssignmentGroup 2"), "Grid"));
		}

		[Fact]
		public void PropertyLookupSetsThePropertyCellToTheChosenPath()
		{
			Screen screen = new Screen();
			screen.Run(Screen.Groups);

			// The event is fired with the grid!column source and opens the property tree as a
			// modal.
			string sTree = screen.Run("fire OnPropertyPopup gdAssignmentGroup!gcProperties");
			Assert.Contains("Modal Views/PropertyTree.aspx \"Properties\"", sTree);
			Assert.Contains("Add node trProperties treeNodeProperties > UseType \"UseType\" [page]", sTree);
			// UseType is not marked as having no more nodes, because it still has a child to
			// expand; its child UseType.ApplicationType is marked.
			Assert.DoesNotContain("No more nodes trProperties UseType", sTree);
			string sExpanded = screen.Run("expand trProperties UseType");
			Assert.Contains("Add node trProperties UseType > UseType.ApplicationType \"ApplicationType\" [page]", sExpanded);
			Assert.Contains("No more nodes trProperties UseType.ApplicationType", sExpanded);

			// Clicking a leaf closes the modal and writes the leaf's dotted path into the grid
			// cell that opened the popup.
			string sChosen = screen.Run("click trProperties UseType.ApplicationType");
			Assert.Contains("Close modal Views/PropertyTree.aspx", sChosen);
			Assert.Contains("Set gdAssignmentGroup!gcProperties = UseType.ApplicationType", sChosen);
		}
	}
}

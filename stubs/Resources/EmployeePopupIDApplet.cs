// Stand-in for the Welririx Resources module: the employee lookup and the employee that a reviewer is.
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Resources
{
	/// <summary>An employee, known here by the ID only.</summary>
	public class Employee
	{
		public string EmployeeID { get; set; }
	}

	/// <summary>
	/// The employee lookup: a child applet whose view takes an employee ID and returns
	/// a GridState with that SelectedKey to the caller's callback.
	/// </summary>
	public class EmployeePopupIDApplet : ChildVisualApplet
	{
		public Result InitView(bool bMultiSelect)
		{
			return OpenModalWindow(PagePath + "/EmployeePopupID.aspx", 400, 200, "Employee Lookup");
		}

		public Result OnSelect()
		{
			GridState oChosen = new GridState("gdEmployee", null, null, null, null, new System.Collections.Generic.List<GridState.ColumnInfo>());
			oChosen.SelectedKey = Converter.CastToString(GetControlValue("ebEmployeeID"));
			return ReturnToParent(oChosen);
		}
	}
}

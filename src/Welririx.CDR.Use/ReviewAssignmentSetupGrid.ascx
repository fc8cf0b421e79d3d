<%@ Control Language="C#" Inherits="Welririx.CDR.Use.ReviewAssignmentSetupGrid" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Stubs" %>
<wx:Grid id="gdAssignmentList" runat="server" Bind="UseReviewAssignment" ItemMoniker="Welririx.CDR.Use.UseReviewAssignment" KeyColumn="gcAssignmentKey" AllowAdd="true" AllowEdit="true" AllowDelete="true">
	<wx:GridColumn id="gcAssignmentKey" DisplayName="Assignment Key" Bind="AssignmentKey" ReadOnly="true" />
	<wx:GridColumn id="gridColumn1" DisplayName="Review Type" Bind="ReviewType.Code" ReadOnly="true" />
	<wx:GridColumn id="gcReviewer" DisplayName="Reviewer" Bind="Reviewer.EmployeeID" LookupEvent="ReviewerPopupSearch" />
	<wx:GridColumn id="gcAssignmentArea" DisplayName="Assignment Area" Bind="AssignmentArea" />
</wx:Grid>

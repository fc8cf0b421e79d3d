<%@ Control Language="C#" Inherits="Welririx.CDR.Use.ReviewReassignmentSetup" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Stubs" %>
<wx:GroupBox id="GroupBox1" runat="server" Text="Search Criteria">
	<wx:EditBox id="ebAppType" runat="server" Label="Application Type" Bind="UseType.ApplicationType" />
	<wx:EditBox id="ebReviewType" runat="server" Label="Review Type" Bind="ReviewType.Code" LookupEvent="ShowReviewAppTypePopup" />
	<wx:EditBox id="ebAssignGroup" runat="server" Label="Assignment Group" Bind="AssignmentGroup.AssignmentGroup" />
	<wx:EditBox id="ebReviewer" runat="server" Label="Reviewer" Bind="Reviewer.EmployeeID" LookupEvent="ReviewerPopupSearch" />
	<wx:EditBox id="ebAssignArea" runat="server" Label="Assignment Area" Bind="AssignmentArea" />
</wx:GroupBox>
<wx:SearchGridLayout id="SearchGridLayout1" runat="server" Collection="Welririx.CDR.Use.UseReviewAssignmentCollection" Grid="gdSearch" />
<wx:Grid id="gdSearch" runat="server" KeyColumn="gcAssignmentKey" MultiSelect="true">
	<wx:GridColumn id="gcAssignmentKey" DisplayName="Assignment Key" Bind="AssignmentKey" />
	<wx:GridColumn id="gcTypeKey" DisplayName="Type Key" Bind="ReviewType.ReviewTypeKey" />
	<wx:GridColumn id="gcAssignGroup" DisplayName="Assignment Group" Bind="AssignmentGroup.AssignmentGroup" />
	<wx:GridColumn id="gcAppType" DisplayName="Application Type" Bind="UseType.ApplicationType" />
	<wx:GridColumn id="gcReviewType" DisplayName="Review Type" Bind="ReviewType.Code" />
	<wx:GridColumn id="gcReviewer" DisplayName="Reviewer" Bind="Reviewer.EmployeeID" />
	<wx:GridColumn id="gcAssignArea" DisplayName="Assignment Area" Bind="AssignmentArea" />
</wx:Grid>
<wx:NavigationBar id="nbServReqLookup" runat="server">
	<wx:Button id="btnSearch" runat="server" Text="Search" Event="PerformSearch" />
	<wx:Button id="btnReassignReviewer" runat="server" Text="Reassign Reviewer" Event="OnReassignReviewer" />
	<wx:Button id="btnReassignArea" runat="server" Text="Reassign Area" Event="OnReassignAssignmentArea" />
	<wx:Button id="btnRemove" runat="server" Text="Remove" Event="OnRemoveAssignments" />
</wx:NavigationBar>

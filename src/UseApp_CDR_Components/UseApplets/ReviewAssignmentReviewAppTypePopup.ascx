<%@ Control Language="C#" Inherits="Welririx.CDR.Use.ReviewAssignmentReviewAppTypePopup" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Stubs" %>
<wx:GroupBox id="GroupBox1" runat="server" Text="Search Criteria">
	<wx:EditBox id="Editbox1" runat="server" Label="Application Type" Bind="UseType.ApplicationType" />
	<wx:EditBox id="Editbox2" runat="server" Label="Review Type" Bind="ReviewType.Code" />
</wx:GroupBox>
<wx:SearchGridLayout id="SearchGridLayout1" runat="server" Collection="Welririx.CDR.Use.UseReviewAssignmentCollection" Grid="gdSearch" />
<wx:Grid id="gdSearch" runat="server" KeyColumn="gcTypeKey" SelectEvent="OnSelect">
	<wx:GridColumn id="gcTypeKey" DisplayName="Type Key" Bind="ReviewType.ReviewTypeKey" />
	<wx:GridColumn id="gridColumn1" DisplayName="Review Type" Bind="ReviewType.Code" />
	<wx:GridColumn id="gcDescription" DisplayName="Description" Bind="ReviewType.Description" />
	<wx:GridColumn id="gcAppType" DisplayName="Application Type" Bind="UseType.ApplicationType" />
</wx:Grid>

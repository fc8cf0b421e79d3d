<%@ Page Language="C#" Inherits="Welririx.CDR.Use.ReviewAssignmentGroup" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Stubs" %>
<html>
<body>
	<form runat="server">
		<wx:Grid id="gdAssignmentGroup" runat="server" Bind="UseReviewAssignmentGroup" ItemMoniker="Welririx.CDR.Use.UseReviewAssignmentGroup" KeyColumn="gcAGKey" AllowAdd="true" AllowEdit="true" AllowDelete="true">
			<wx:GridColumn id="gcAGKey" DisplayName="Key" Bind="AssignmentGroupKey" ReadOnly="true" />
			<wx:GridColumn id="gcGroup" DisplayName="Assignment Group" Bind="AssignmentGroup" />
			<wx:GridColumn id="gcObjectModel" DisplayName="Object Model" Bind="ObjectModel" />
			<wx:GridColumn id="gcProperties" DisplayName="Property" Bind="Property" LookupEvent="OnPropertyPopup" />
			<wx:GridColumn id="gcEffectiveDate" DisplayName="Effective Date" Bind="EffectiveDate" />
			<wx:GridColumn id="gcExpireDate" DisplayName="Expire Date" Bind="ExpireDate" />
		</wx:Grid>
		<wx:NavigationBar id="NavigationBar1" runat="server">
			<wx:Button id="button1" runat="server" Text="OK" Event="OnCloseAssignmentGroup" />
			<wx:Button id="button2" runat="server" Text="Close" Event="OnCloseAssignmentGroup" />
		</wx:NavigationBar>
	</form>
</body>
</html>

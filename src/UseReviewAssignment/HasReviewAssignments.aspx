<%@ Page Language="C#" Inherits="Welririx.CDR.Use.HasReviewAssignments" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Stubs" %>
<html>
<body>
	<form runat="server">
		<wx:GroupBox id="GroupBox1" runat="server">
			<asp:Label id="Label1" runat="server" Text="Assignments already exist. Replace them, add to them, or cancel?" />
		</wx:GroupBox>
		<wx:Button id="button1" runat="server" Text="Replace" Event="OnHasAssignmentsReplaceClick" />
		<wx:NavigationBar id="NavigationBar1" runat="server">
			<wx:Button id="btnAdd" runat="server" Text="Add" Event="OnHasAssignmentsAddClick" />
			<wx:Button id="btnCancel" runat="server" Text="Cancel" Event="OnHasAssignmentsCancelClick" />
		</wx:NavigationBar>
	</form>
</body>
</html>

<%@ Page Language="C#" Inherits="Welririx.CDR.Use.ReviewReassignAssignmentArea" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Stubs" %>
<html>
<body>
	<form runat="server">
		<wx:GroupBox id="GroupBox1" runat="server" Text="New Assignment Area">
			<wx:EditBox id="ebAssignmentArea" runat="server" Label="Assignment Area" />
		</wx:GroupBox>
		<wx:NavigationBar id="NavigationBar1" runat="server">
			<wx:Button id="btnSave" runat="server" Text="Save" Event="OnSaveReassignAssignmentArea" />
		</wx:NavigationBar>
	</form>
</body>
</html>

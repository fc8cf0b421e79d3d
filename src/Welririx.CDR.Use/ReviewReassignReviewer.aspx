<%@ Page Language="C#" Inherits="Welririx.CDR.Use.ReviewReassignReviewer" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Stubs" %>
<html>
<body>
	<form runat="server">
		<wx:GroupBox id="GroupBox1" runat="server" Text="New Reviewer">
			<wx:EditBox id="ebReviewer" runat="server" Label="Reviewer" />
		</wx:GroupBox>
		<wx:NavigationBar id="NavigationBar1" runat="server">
			<wx:Button id="btnSave" runat="server" Text="Save" Event="OnSaveReassignReviewer" />
		</wx:NavigationBar>
	</form>
</body>
</html>

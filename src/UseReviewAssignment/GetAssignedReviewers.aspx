<%@ Page Language="C#" Inherits="Welririx.CDR.Use.GetAssignedReviewers" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Stubs" %>
<html>
<body>
	<form runat="server">
		<wx:Tree id="trApplicationTypeTree" runat="server" ExpandEvent="ExpandSelectedNode" SelectEvent="SaveNodeInfo">
			<wx:TreeNodeWeb id="treeNodeAppTypes" Text="Application Types" IconUrl="folder" />
		</wx:Tree>
		<wx:NavigationBar id="NavigationBar1" runat="server">
			<wx:Button id="btnSelect" runat="server" Text="Select" Event="OnSelectSourceAssignments" />
			<wx:Button id="btnClose" runat="server" Text="Close" Event="OnClose" />
		</wx:NavigationBar>
	</form>
</body>
</html>

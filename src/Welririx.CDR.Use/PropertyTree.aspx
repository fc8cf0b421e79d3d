<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Stubs" %>
<html>
<body>
	<form runat="server">
		<wx:Tree id="trProperties" runat="server" ExpandEvent="ExpandSelectedNode" SelectEvent="OnSelectProperty">
			<wx:TreeNodeWeb id="treeNodeProperties" Text="Properties" IconUrl="folder" />
		</wx:Tree>
		<wx:Button id="btnClose" runat="server" Text="Close" Event="OnClose" />
	</form>
</body>
</html>

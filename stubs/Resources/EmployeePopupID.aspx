<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<%-- Stand-in for the Welririx Resources module's employee lookup view. --%>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Stubs" %>
<html>
<body>
	<form runat="server">
		<wx:EditBox id="ebEmployeeID" runat="server" Label="Employee ID" />
		<wx:Button id="btnSelect" runat="server" Text="Select" Event="OnSelect" />
	</form>
</body>
</html>

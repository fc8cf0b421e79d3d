<%@ Page Language="C#" Inherits="Welririx.CDR.Use.ReviewAssignmentSetupTree" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Stubs" %>
<html>
<body>
	<form runat="server">
		<wx:NavigationBar id="nbCaseWorkflowManager" runat="server">
			<wx:Button id="btnOK" runat="server" Text="OK" Event="OnValidate" />
			<wx:Button id="btnClose" runat="server" Text="Close" Event="OnClose" />
		</wx:NavigationBar>
		<wx:Splitter id="Splitter1" runat="server">
			<wx:GroupBox id="GroupBox1" runat="server" Text="Application Types">
				<wx:Tree id="trApplicationTypeTree" runat="server" ExpandEvent="ExpandSelectedNode" SelectEvent="DisplayNodeGrid">
					<wx:TreeNodeWeb id="treeNodePermitSetup" Text="Permit Setup">
						<wx:MenuCommand id="mcCreateFeeGroup" Text="Create Fee Group" Visible="false" />
						<wx:MenuCommand id="mcCreateFeeType" Text="Create Fee Type" Visible="false" />
						<wx:TreeNodeWeb id="treeNodeAppTypes" Text="Application Types" IconUrl="folder" />
					</wx:TreeNodeWeb>
				</wx:Tree>
			</wx:GroupBox>
			<wx:GroupBox id="GroupBox2" runat="server" Text="Review Assignments">
				<wx:UserControlContainer id="uccTypes" runat="server" />
			</wx:GroupBox>
		</wx:Splitter>
	</form>
</body>
</html>

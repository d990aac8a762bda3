<%@ Page language="c#" Codebehind="default.aspx.cs" AutoEventWireup="false" Inherits="renneza._default" %>
<html>
<head><title>renneza</title></head>
<body>
<form id="Form1" method="post" runat="server">
<h2>Choose an algorithm</h2>
<asp:DataGrid id="DataGrid2" runat="server" AutoGenerateColumns="False" DataSource="<%# dataSet2 %>" DataMember="algorithms">
<Columns>
<asp:HyperLinkColumn HeaderText="Algorithm" DataTextField="algorithmName" DataNavigateUrlField="algorithmName" DataNavigateUrlFormatString="fileSetting.aspx?algorithmName={0}" />
<asp:HyperLinkColumn HeaderText="Description" Text="description" DataNavigateUrlField="algorithmName" DataNavigateUrlFormatString="algorithmDesc.aspx?algorithmName={0}" />
</Columns>
</asp:DataGrid>
<p><asp:HyperLink id="HyperLink_Help" runat="server" NavigateUrl="help.aspx">Help</asp:HyperLink></p>
</form>
</body>
</html>

<%@ Page language="c#" Codebehind="showPartialResults.aspx.cs" AutoEventWireup="false" Inherits="renneza.showPartialResults" %>
<html>
<head><title>Chosen clusters</title></head>
<body>
<form id="Form1" method="post" runat="server">
<h2>Chosen clusters</h2>
<p><asp:HyperLink id="HyperLinkDownLoad" runat="server">Download the result file</asp:HyperLink>
<asp:HyperLink id="Hyperlink4" runat="server">Back to all clusters</asp:HyperLink>
<asp:HyperLink id="Hyperlink1" runat="server" NavigateUrl="visualization.aspx">Heat map</asp:HyperLink>
<asp:HyperLink id="HyperLink_Help" runat="server" NavigateUrl="help.aspx">Help</asp:HyperLink></p>
<asp:DataGrid id="ResultGrid" runat="server" />
</form>
</body>
</html>

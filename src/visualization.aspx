<%@ Page language="c#" Codebehind="visualization.aspx.cs" AutoEventWireup="false" Inherits="renneza.visualization" %>
<html>
<head><title>Heat map</title></head>
<body>
<form id="Form1" method="post" runat="server">
<h2><asp:Label id="Label2" runat="server">Heat map</asp:Label></h2>
<p><asp:HyperLink id="HyperLinkHeatmap" runat="server">Saved copy</asp:HyperLink>
<asp:HyperLink id="HyperLink1" runat="server" NavigateUrl="showResults.aspx">Back to the results</asp:HyperLink>
<asp:HyperLink id="HyperLink_Help" runat="server" NavigateUrl="help.aspx">Help</asp:HyperLink>
<asp:Button id="Button1" runat="server" Text="Switch colours" /></p>
<asp:Label id="Label1" runat="server" Visible="False" ForeColor="Red">Only the first 5000 rows are drawn.</asp:Label>
<table><tr><td valign="top"><asp:Label id="Label_Map" runat="server" /></td>
<td valign="top"><asp:Label id="Label_legend" runat="server" /></td></tr></table>
</form>
</body>
</html>

<%@ Page language="c#" Codebehind="showResults.aspx.cs" AutoEventWireup="false" Inherits="renneza.showResults" %>
<html>
<head><title>Results</title></head>
<body>
<form id="Form1" method="post" runat="server">
<h2>Clusters found</h2>
<p><asp:HyperLink id="HyperLinkDownLoad" runat="server">Download the result file</asp:HyperLink>
<asp:HyperLink id="Hyperlink4" runat="server">Back to the parameters</asp:HyperLink>
<asp:HyperLink id="Hyperlink1" runat="server" NavigateUrl="visualization.aspx">Heat map</asp:HyperLink>
<asp:HyperLink id="HyperLink_Help" runat="server" NavigateUrl="help.aspx">Help</asp:HyperLink></p>
<asp:Label id="Label1" runat="server" Visible="False" ForeColor="Red">Only the first 10000 rows are shown: download the file for the rest.</asp:Label>
<p><asp:Button id="Button1" runat="server" Text="Show the chosen clusters" /></p>
<asp:DataGrid id="ResultGrid" runat="server" />
</form>
</body>
</html>

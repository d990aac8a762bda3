<%@ Page language="c#" Codebehind="error.aspx.cs" AutoEventWireup="false" Inherits="renneza.error" %>
<html>
<head><title>Error</title></head>
<body>
<form id="Form1" method="post" runat="server">
<h2><asp:Label id="Label1" runat="server">Sorry, something went wrong.</asp:Label></h2>
<p><asp:Label id="Label2" runat="server">Your request could not be completed. Please start again from the home page.</asp:Label></p>
<p><asp:HyperLink id="HyperLink1" runat="server" NavigateUrl="default.aspx">Home</asp:HyperLink>
<asp:HyperLink id="HyperLink_Help" runat="server" NavigateUrl="help.aspx">Help</asp:HyperLink></p>
</form>
</body>
</html>

<%@ Page language="c#" Codebehind="help.aspx.cs" AutoEventWireup="false" Inherits="renneza.help" %>
<html>
<head><title>Help</title></head>
<body>
<form id="Form1" method="post" runat="server">
<h2>Help</h2>
<asp:Label id="Label1" runat="server">1. On the home page, choose an algorithm.<br>
2. Use the default input files, or choose one file of your own for each row and upload them (4 MB at most each).<br>
3. Set the numeric parameters within their bounds and run the algorithm.<br>
4. Look at the clusters found, tick the ones you want and show them alone.<br>
5. Look at the clusters as a colour heat map, switch its colours, or open its saved copy.</asp:Label>
<p><a href="default.aspx">Home</a></p>
</form>
</body>
</html>

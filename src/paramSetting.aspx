<%@ Page language="c#" Codebehind="paramSetting.aspx.cs" AutoEventWireup="false" Inherits="renneza.paramSetting" %>
<html>
<head><title>Parameters</title></head>
<body>
<form id="Form1" method="post" runat="server">
<h2>Parameters</h2>
<asp:DataGrid id="Datagrid1" runat="server" AutoGenerateColumns="False" DataSource="<%# dataSet1 %>" DataMember="algorithms">
<Columns>
<asp:BoundColumn DataField="parameterName" HeaderText="Parameter" />
<asp:BoundColumn DataField="lowerBound" HeaderText="Lower bound" />
<asp:BoundColumn DataField="upperBound" HeaderText="Upper bound" />
<asp:BoundColumn DataField="description" HeaderText="Description" />
<asp:BoundColumn DataField="defaultValue" HeaderText="Value" />
</Columns>
</asp:DataGrid>
<p><asp:Button id="Button2" runat="server" Text="Run" /></p>
<p><asp:HyperLink id="HyperLink_Help" runat="server" NavigateUrl="help.aspx">Help</asp:HyperLink></p>
</form>
</body>
</html>

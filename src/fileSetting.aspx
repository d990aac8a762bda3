<%@ Page language="c#" Codebehind="fileSetting.aspx.cs" AutoEventWireup="false" Inherits="renneza.fileSetting" %>
<html>
<head><title>Input files</title></head>
<body>
<form id="Form1" method="post" runat="server" enctype="multipart/form-data">
<h2>Input files</h2>
<asp:DataGrid id="Datagrid2" runat="server" AutoGenerateColumns="False" DataSource="<%# dataSet2 %>" DataMember="algorithms">
<Columns>
<asp:BoundColumn DataField="parameterName" HeaderText="Parameter" />
<asp:BoundColumn DataField="description" HeaderText="Description" />
<asp:BoundColumn DataField="defaultValue" HeaderText="Default file" />
<asp:TemplateColumn HeaderText="Your file" />
</Columns>
</asp:DataGrid>
<asp:Label id="Label3" runat="server" Visible="False" ForeColor="Red">A file is larger than 4 MB.</asp:Label>
<p><asp:Button id="Button1" runat="server" Text="Use the default files" />
<asp:Button id="BNext" runat="server" Text="Upload and go on" /></p>
<p><asp:HyperLink id="HyperLink_Help" runat="server" NavigateUrl="help.aspx">Help</asp:HyperLink></p>
</form>
</body>
</html>

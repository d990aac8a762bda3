<%@ Page language="c#" Codebehind="algorithmDesc.aspx.cs" AutoEventWireup="false" Inherits="renneza.algorithmDesc" %>

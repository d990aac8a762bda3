<%@ Application Codebehind="global.asax.cs" Inherits="renneza.Global" %>

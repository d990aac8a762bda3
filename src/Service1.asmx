<%@ WebService Language="c#" Codebehind="Service1.asmx.cs" Class="renneza.Service1" %>

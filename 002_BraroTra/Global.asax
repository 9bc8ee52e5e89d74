<%@ Application Codebehind="Global.asax.cs" Inherits="BraroTra.WebApiApplication" Language="C#" %>

<%@ Application Codebehind="Global.asax.cs" Inherits="Caltanix.MvcApplication" Language="C#" %>

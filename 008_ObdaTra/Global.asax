<%@ Application Inherits="ObdaTra.MvcApplication" Language="C#" %>

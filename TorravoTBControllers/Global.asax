<%@ Application Inherits="Torravo.TB.Controllers.MvcApplication" Language="C#" %>

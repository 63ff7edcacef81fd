<%@ Application Inherits="CyviVia.WebConsole.Framework.Global" %>

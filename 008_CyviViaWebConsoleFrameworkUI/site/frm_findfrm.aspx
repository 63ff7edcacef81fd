<%@ Page Language="C#" AutoEventWireup="false" Inherits="CyviVia.WebConsole.Framework.UI.frm_findfrm" %>
<html>
<head><link rel="stylesheet" href="css/console.css"><script src="js/controls.js"></script></head>
<body class="toolbar">
<% RenderToolbar(); %>
</body>
</html>

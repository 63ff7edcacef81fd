<%@ Page Language="C#" AutoEventWireup="false" Inherits="CyviVia.WebConsole.Framework.UI.Help.frm_searchres" %>
<html>
<head><link rel="stylesheet" href="../css/console.css"><script src="../js/controls.js"></script></head>
<body class="searchResults">
<table border=0 cellpadding=1 cellspacing=0>
<% RenderPage(); %>
</table>
</body>
</html>

<%@ Page Language="C#" AutoEventWireup="false" Inherits="CyviVia.WebConsole.Framework.UI.frm_collapsefrm2" %>
<html>
<head><link rel="stylesheet" href="css/console.css"></head>
<body class="collapseBar">
<a href="frm_collapsefrm.aspx" onclick="parent.parent.document.getElementById('split').rows = '70%,*';">&#9650;</a>
</body>
</html>

<%@ Page Language="C#" AutoEventWireup="false" Inherits="CyviVia.WebConsole.Framework.UI.frm_collapsefrm" %>
<html>
<head><link rel="stylesheet" href="css/console.css"></head>
<body class="collapseBar">
<a href="frm_collapsefrm2.aspx" onclick="parent.parent.document.getElementById('split').rows = '*,14';">&#9660;</a>
</body>
</html>

<%@ Page Language="C#" AutoEventWireup="false" Inherits="CyviVia.WebConsole.Framework.UI.frm_navscroll" %>
<html>
<head><link rel="stylesheet" href="css/console.css"></head>
<body class="navScroll">
<a href="javascript:parent.frames['left'].scrollBy(0, -60);">&#9650;</a>
<a href="javascript:parent.frames['left'].scrollBy(0, 60);">&#9660;</a>
</body>
</html>

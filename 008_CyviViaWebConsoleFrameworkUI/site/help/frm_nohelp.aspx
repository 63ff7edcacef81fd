<%@ Page Language="C#" AutoEventWireup="false" Inherits="CyviVia.WebConsole.Framework.UI.Help.frm_nohelp" %>
<html>
<head><link rel="stylesheet" href="../css/console.css"><script src="../js/controls.js"></script></head>
<body>
<div class="pageTitle">No help topic</div>
<p>There is no help topic for this page.</p>
</body>
</html>

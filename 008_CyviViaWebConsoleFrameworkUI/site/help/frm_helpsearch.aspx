<%@ Page Language="C#" AutoEventWireup="false" Inherits="CyviVia.WebConsole.Framework.UI.Help.frm_helpsearch" %>
<html>
<head><link rel="stylesheet" href="../css/console.css"><script src="../js/controls.js"></script></head>
<body>
<div class="pageTitle">Search</div>
<p>Type the words to look for above and press Search. Each topic found holds every word.</p>
</body>
</html>

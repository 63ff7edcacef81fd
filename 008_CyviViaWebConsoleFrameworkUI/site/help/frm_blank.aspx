<%@ Page Language="C#" AutoEventWireup="false" Inherits="CyviVia.WebConsole.Framework.UI.Help.frm_blank" %>
<html>
<head><link rel="stylesheet" href="../css/console.css"><script src="../js/controls.js"></script></head>
<body></body>
</html>

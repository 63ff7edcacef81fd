<%@ Page Language="C#" AutoEventWireup="false" Inherits="CyviVia.WebConsole.Framework.UI.frm_nav" %>
<html>
<head><link rel="stylesheet" href="css/console.css"><script src="js/controls.js"></script></head>
<body class="nav">
<cc:NavBar id="nb2" runat="server" />
</body>
</html>

<%@ Page Language="C#" AutoEventWireup="false" Inherits="CyviVia.WebConsole.Framework.UI.frm_error" %>
<html>
<head><link rel="stylesheet" href="css/console.css"></head>
<body>
<cc:PageTitle id="pt1" runat="server" />
<cc:ErrorCtrl id="error1" runat="server" />
</body>
</html>

<%@ Page Language="C#" AutoEventWireup="false" Inherits="CyviVia.WebConsole.Framework.UI.frm_badtask" %>
<html>
<head><link rel="stylesheet" href="css/console.css"><script src="js/controls.js"></script></head>
<body id="_body" runat="server">
<cc:PageTitle id="pt1" runat="server" />
<table border=0 cellpadding=4 cellspacing=0>
<%=ErrorHeader()%>
<%=ErrorBody()%>
<%=ErrorFooter()%>
</table>
</body>
</html>

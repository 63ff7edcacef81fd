<%@ Page Language="C#" AutoEventWireup="false" Inherits="CyviVia.WebConsole.Framework.UI.frm_welcome" %>
<html>
<head><link rel="stylesheet" href="css/console.css"></head>
<body>
<cc:PageTitle id="pt1" runat="server" />
<table border=0 cellpadding=4 cellspacing=0 class="welcome">
<%=WelcomeHeading%>
<%=WelcomeBody%>
<tr><td><%=WelcomeFooter%></td></tr>
</table>
</body>
</html>

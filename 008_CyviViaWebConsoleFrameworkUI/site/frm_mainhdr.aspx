<%@ Page Language="C#" AutoEventWireup="false" Inherits="CyviVia.WebConsole.Framework.UI.frm_mainhdr" %>
<html>
<head><link rel="stylesheet" href="css/console.css"><script src="js/controls.js"></script></head>
<body class="header" style="background: <%=HeaderColor%> url(<%=BackgroundImage%>) ">
<table border=0 cellpadding=0 cellspacing=0 width="100%"><tr>
	<td><a href="<%=HomelinkURL%>" target="_blank"><img src="<%=HomelinkImage%>" border=0 alt=""></a><a href="<%=AboutlinkURL%>"><img src="<%=AboutlinkImage%>" border=0 alt="About"></a></td>
	<td align=right><table border=0 cellpadding=0 cellspacing=0><tr><%=RenderConsoleLink()%>
		<td class=links valign=middle nowrap><a href="<%=BaseHelpURL%><%=HelpTopic%>" class=links target="_blank">Help</a></td>
	</tr></table></td>
</tr></table>
</body>
</html>

<%@ Page Language="C#" AutoEventWireup="false" Inherits="CyviVia.WebConsole.Framework.Help.frm_help" %>
<html>
<head><title>Help</title></head>
<frameset rows="36,*" frameborder="0" border="0" framespacing="0">
	<frame name="helpheader" src="frm_helpheader.aspx<%=Params%>" scrolling="no" noresize>
	<frame name="body" src="<%=Context1%>.aspx<%=Params%>">
	<noframes><%=strFrameWarning%></noframes>
</frameset>
</html>

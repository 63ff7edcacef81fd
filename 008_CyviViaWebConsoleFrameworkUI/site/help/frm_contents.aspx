<%@ Page Language="C#" AutoEventWireup="false" Inherits="CyviVia.WebConsole.Framework.UI.Help.frm_contents" %>
<html>
<frameset cols="260,*">
	<frame name="contents" src="frm_parse.aspx<%=Params%>">
	<frame name="topic" src="frm_helpredir.aspx?topic=<%=HttpUtility.UrlEncode(topic)%>.htm">
	<noframes><%=strFrameWarning%></noframes>
</frameset>
</html>

<%@ Page Language="C#" AutoEventWireup="false" Inherits="CyviVia.WebConsole.Framework.UI.Help.frm_search" %>
<html>
<frameset rows="40,*" frameborder="0" border="0" framespacing="0">
	<frame name="searchhdr" src="frm_searchhdr.aspx" scrolling="no" noresize>
	<frameset cols="260,*">
		<frame name="results" src="frm_blank.aspx">
		<frame name="topic" src="frm_helpsearch.aspx">
	</frameset>
	<noframes><%=strFrameWarning%></noframes>
</frameset>
</html>

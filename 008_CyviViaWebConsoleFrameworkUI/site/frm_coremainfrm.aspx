<%@ Page Language="C#" AutoEventWireup="false" Inherits="CyviVia.WebConsole.Framework.UI.frm_coremainfrm" %>
<html>
<frameset rows="<%=Rows%>" frameborder="<%=FrameBorder%>" border="0" framespacing="0">
<% if (!HideToolbar) { %>	<frame name="toolbar" src="frm_findfrm.aspx<%=Params%>" scrolling="no">
<% } %>	<frame name="<%=BottomName%>" src="<%=BottomDoc%><%=Params%>">
</frameset>
</html>

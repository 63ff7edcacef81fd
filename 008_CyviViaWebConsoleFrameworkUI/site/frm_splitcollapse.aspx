<%@ Page Language="C#" AutoEventWireup="false" Inherits="CyviVia.WebConsole.Framework.UI.frm_splitcollapse" %>
<html>
<frameset rows="14,*" frameborder="0" border="0" framespacing="0">
	<frame name="collapse" src="frm_collapsefrm.aspx" scrolling="no" noresize>
	<frame name="split_doc" src="<%=BottomFrameSrc%>">
</frameset>
</html>

<%@ Page Language="C#" AutoEventWireup="false" Inherits="CyviVia.WebConsole.Framework.UI.frm_tasktabsfrm" %>
<html>
<frameset cols="*,40" frameborder="0" border="0" framespacing="0">
	<frame name="tabs" src="tasktabs.aspx<%=Params%>" scrolling="no">
	<frame name="tabscroll" src="tasktabsscroll.aspx<%=Params%>" scrolling="no" noresize>
</frameset>
</html>

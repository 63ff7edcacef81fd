<%@ Page Language="C#" AutoEventWireup="false" Inherits="CyviVia.WebConsole.Framework.UI.frm_mainfrm" %>
<html>
<frameset cols="<%=navWidth%>,*" frameborder="<%=FrameBorder%>" border="1" framespacing="1" bordercolor="<%=frmBorderColor%>">
	<frame name="nav" src="frm_navframeset.aspx<%=EncodedParams%>">
	<frame name="<%=coreNam%>" src="<%=doc%><%=EncodedParams%>">
	<noframes><%=getL10nString("HelpFrameWarning")%></noframes>
</frameset>
</html>

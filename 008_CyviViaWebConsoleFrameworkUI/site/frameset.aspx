<%@ Page Language="C#" AutoEventWireup="false" Inherits="CyviVia.WebConsole.Framework.UI.frameset" %>
<html>
<head><title><%=getBrowserCaption()%></title></head>
<frameset rows="<%=hdrHeight%>,*" frameborder="<%=FrameBorder%>" border="0" framespacing="0">
	<frame name="header" src="<%=headerFile%>?root=<%=RootFile%>" scrolling="no" noresize>
	<frame name="main" src="frm_mainfrm.aspx<%=Params%>">
	<noframes><%=getL10nString("HelpFrameWarning")%></noframes>
</frameset>
</html>

<%@ Page Language="C#" AutoEventWireup="false" Inherits="CyviVia.WebConsole.Framework.UI.frm_taskfrm" %>
<html>
<frameset rows="<%=Rows%>" frameborder="<%=FrameBorder%>" border="0" framespacing="0">
	<frame name="<%=TopName%>" src="<%=TopFrameSrc%>" scrolling="no">
	<frame name="<%=BottomName%>" src="<%=BottomFrameSrc%>">
</frameset>
</html>

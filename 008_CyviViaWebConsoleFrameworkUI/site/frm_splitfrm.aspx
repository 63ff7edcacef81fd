<%@ Page Language="C#" AutoEventWireup="false" Inherits="CyviVia.WebConsole.Framework.UI.frm_splitfrm" %>
<html>
<frameset id="split" rows="<%=Height%>%,*" frameborder="<%=FrameBorder%>" border="1" framespacing="1">
	<frame name="<%=TopFrameName%>" src="<%=TopFrameSrc%>">
	<frame name="split_bottom" src="<%=BottomFrameSrc%>">
</frameset>
</html>

<%@ Page Language="C#" AutoEventWireup="false" Inherits="CyviVia.WebConsole.Framework.UI.frm_navframeset" %>
<html>
<%=FrameDef%>
</html>

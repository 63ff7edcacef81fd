<%@ Page Language="C#" AutoEventWireup="true" Inherits="CyviVia.WebConsole.Framework.UI.frm_amp_launcher" %>
<html>
<body onload="document.getElementById('form1').submit();">
<form id="form1" runat="server" method="post" action='<%# URL %>'>
<input type="hidden" name="sessionId" value='<%# SessionId %>'>
</form>
</body>
</html>

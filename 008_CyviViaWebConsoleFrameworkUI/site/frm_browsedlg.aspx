<%@ Page Language="C#" AutoEventWireup="false" Inherits="CyviVia.WebConsole.Framework.UI.frm_browsedlg" %>
<html>
<head><link rel="stylesheet" href="css/console.css"></head>
<body>
<form method="get" action="frm_browsedlg.aspx">
<input type="text" name="bPath" value="<%=HttpUtility.HtmlAttributeEncode(Path)%>" size="50">
<input type="submit" value="Go" class="btn">
<input type="button" value="Up" class="btn" onclick="location.href = 'frm_browsedlg.aspx?op=uplevel&amp;path=' + encodeURIComponent(this.form.bPath.value);">
</form>
<table border=0 cellpadding=1 cellspacing=0 onclick="var e = event.target.closest('td'); if (e &amp;&amp; e.getAttribute('type') == 'directory') location.href = 'frm_browsedlg.aspx?op=navigate&amp;path=' + encodeURIComponent(document.forms[0].bPath.value) + '&amp;newDir=' + encodeURIComponent(e.getAttribute('value'));">
<% RenderList(); %>
</table>
</body>
</html>

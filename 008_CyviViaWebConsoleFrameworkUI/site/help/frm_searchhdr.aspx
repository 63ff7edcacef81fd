<%@ Page Language="C#" AutoEventWireup="false" Inherits="CyviVia.WebConsole.Framework.UI.Help.frm_searchhdr" %>
<html>
<head><link rel="stylesheet" href="../css/console.css"><script src="../js/controls.js"></script></head>
<body class="search">
<form action="frm_searchres.aspx" method="get" target="results">
<input type="text" name="searchText" value="<%=HttpUtility.HtmlAttributeEncode(srchText)%>" size="30">
<input type="submit" value="<%=strSrchHdr_Search%>" class="btn">
</form>
</body>
</html>

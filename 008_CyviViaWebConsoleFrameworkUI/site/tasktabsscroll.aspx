<%@ Page Language="C#" AutoEventWireup="false" Inherits="CyviVia.WebConsole.Framework.UI.frm_tasktabsscroll" %>
<html>
<head><link rel="stylesheet" href="css/console.css"></head>
<body class="tabs">
<div class="<%=TopClass%>" style="background-color:<%=TopColor%>; height:4px"></div>
<a href="javascript:parent.frames['tabs'].scrollBy(-80, 0);">&#9664;</a><a href="javascript:parent.frames['tabs'].scrollBy(80, 0);">&#9654;</a>
<div class="<%=BottomClass%>" style="background-color:<%=BottomColor%>; height:4px"></div>
</body>
</html>

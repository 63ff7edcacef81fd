<%@ Page Language="C#" AutoEventWireup="false" Inherits="CyviVia.WebConsole.Framework.UI.frm_tasktabs" %>
<html>
<head><link rel="stylesheet" href="css/console.css"><script src="js/controls.js"></script></head>
<body class="tabs" onload="<%=JSLoadString%>">
<div class="<%=TopClass%>" style="background-color:<%=TopColor%>; height:4px"></div>
<cc:Tabs id="tabs1" runat="server" />
<div class="<%=BottomClass%>" style="background-color:<%=BottomColor%>; height:4px"></div>
</body>
</html>

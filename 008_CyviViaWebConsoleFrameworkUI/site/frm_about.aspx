<%@ Page Language="C#" AutoEventWireup="false" Inherits="CyviVia.WebConsole.Framework.UI.frm_about" %>
<html>
<head><title><%=InstallTitle%></title><link rel="stylesheet" href="css/console.css"></head>
<body class="about">
<img src="<%=InstallTitlePic%>" alt="<%=productName%>">
<h2><%=InstallTitle%></h2>
<p><%=InstallBuildVersion%></p>
<p><%=InstallInfo%> <a href="<%=InstallInfoHref%>" target="_blank"><%=InstallInfoText%></a></p>
<p title="<%=CopyrightSm%>"><%=Copyright%></p>
<input type="button" value="OK" onclick="window.close();">
</body>
</html>

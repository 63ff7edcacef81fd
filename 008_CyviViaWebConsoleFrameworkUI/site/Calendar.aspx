<%@ Page Language="C#" AutoEventWireup="false" Inherits="CyviVia.WebConsole.Framework.UI.Calendar" %>
<html>
<head><title><asp:Literal id="title" runat="server" /></title><link rel="stylesheet" href="css/console.css"><script src="js/controls.js"></script></head>
<body class="calendar">
<form runat="server">
<input type="hidden" id="CtrlName" runat="server">
<input type="hidden" id="selectedDate" runat="server">
<input type="hidden" id="selectedYear" runat="server">
<input type="hidden" id="selectedMonth" runat="server">
<input type="hidden" id="selectedDay" runat="server">
<asp:Label id="lMonth" runat="server" /> <asp:DropDownList id="ddlMonth" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_SelectedIndexChanged" />
<asp:Label id="lYear" runat="server" /> <asp:DropDownList id="ddlYear" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_SelectedIndexChanged" />
<asp:Calendar id="myCalendar" runat="server" OnSelectionChanged="myCalendar_SelectionChanged" />
<asp:Label id="lSelect" runat="server" /><asp:Literal id="currentDateLiteral" runat="server" />
<input type="button" id="btnReturnDate" runat="server" class="btn" onclick="opener.document.getElementsByName(document.getElementById('CtrlName').value)[0].value = document.getElementById('selectedDate').value; window.close();">
<input type="button" id="btnCloseWindow" runat="server" class="btn" onclick="window.close();">
<input type="button" id="btnUseCurrentDate" runat="server" class="btn" value="Use the current date">
</form>
</body>
</html>

// Script functions the console's pages and controls call.

// Opens the about box (header).
function showAbout() {
	window.open('frm_about.aspx', 'about', 'width=480,height=420');
}

// A toolbar button: follows its link only when it is enabled.
function handleNav(a) {
	return a.getAttribute('enabled') != '0';
}

// Highlights a toolbar button under the mouse.
function selectDiv(over, a) {
	if (a.getAttribute('enabled') != '0') {
		a.className = over ? a.className + ' btnOver' : a.className.replace(' btnOver', '');
	}
}

// Marks a tab selected and opens its page: the url given, else the tab's own, in the target frame ("body" by default).
function selectTab(id, url, target) {
	var cell = document.getElementById(id);
	if (!cell) {
		return false;
	}
	var cells = cell.parentNode.getElementsByTagName('td');
	for (var i = 0; i < cells.length; i++) {
		cells[i].className = cells[i].className.replace(/Sel$/, '');
	}
	cell.className = cell.className + 'Sel';
	if (url === undefined) {
		var a = cell.getElementsByTagName('a')[0];
		if (a) {
			a.click();
		}
		return false;
	}
	window.open(url, target || 'body');
	return false;
}

// Folds a group open or shut (nav groups, help contents books).
function toggleGroup(divId, imgId) {
	var div = document.getElementById(divId);
	var shown = div.style.visibility != 'hidden' && div.style.display != 'none' && getComputedStyle(div).display != 'none';
	div.style.display = shown ? 'none' : 'block';
	div.style.visibility = shown ? 'hidden' : 'visible';
}

// Bad-session page: shows the advice for a console frame or for a popup window.
function showSessionErrors() {
	var popup = window.opener != null;
	document.getElementById('frameset').style.display = popup ? 'none' : '';
	document.getElementById('popup').style.display = popup ? '' : 'none';
}

// Date picker: puts the database's "current date" into the calling field instead of a fixed date.
function UseCurrentDateAsDefault(isOracle) {
	var name = document.getElementById('CtrlName').value;
	opener.document.getElementsByName(name)[0].value = isOracle ? 'SYSDATE' : 'GETDATE()';
	window.close();
}

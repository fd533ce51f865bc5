// Page script: detail panels loaded into the lists, their tabs, and the build panel's tasks.

function Load(url, done) {
    var request = new XMLHttpRequest();
    request.onreadystatechange = function () {
        if (request.readyState == 4 && request.status == 200)
            done(request.responseText);
    };
    request.open('GET', url, true);
    request.send(null);
}

// Opens a row under the element's row holding the fragment from url; a second call closes it.
function ToggleRow(el, url) {
    var row = document.getElementById(el.id + 'Row');
    if (row) {
        row.parentNode.removeChild(row);
        el.innerHTML = '+';
        return;
    }
    var owner = el.parentNode.parentNode;
    row = owner.parentNode.insertRow(owner.sectionRowIndex + 1);
    row.id = el.id + 'Row';
    var cell = row.insertCell(0);
    cell.colSpan = owner.cells.length;
    el.innerHTML = '-';
    Load(url, function (text) { cell.innerHTML = text; });
}

// el is the changeset's element expand<id>.
function ViewDetails(el) {
    ToggleRow(el, 'changeset.aspx?id=' + el.id.substring('expand'.length));
}

function ViewBuild(el, id, path) {
    ToggleRow(el, 'buildPanel.ashx?id=' + id + '&path=' + path);
}

// Shows the tab action<name>Details<id>: the clicked link gets class actionActive, the others action.
function Action(el, name, id) {
    var links = el.parentNode.getElementsByTagName('a');
    for (var i = 0; i < links.length; i++) {
        var details = links[i].id.substring(0, links[i].id.length - String(id).length) + 'Details' + id;
        links[i].className = links[i] == el ? 'actionActive' : 'action';
        document.getElementById(details).style.display = links[i] == el ? 'block' : 'none';
    }
}

// Carries out a build task; the link then shows the handler's new wording. path is URL-encoded.
function Task(action, path, el) {
    Load('task.ashx?action=' + action + '&path=' + path, function (text) { el.innerHTML = text; });
    return false;
}

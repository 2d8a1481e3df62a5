// Shared by the admin screens: calls of the JSON handlers and drawing of lists. root is the application's path.
function el(id) {
    return document.getElementById(id);
}

// GET without form fields, else POST; gives the ServerContent's Data when its Code is 0.
function api(path, form) {
    var init = { credentials: 'same-origin' };
    if (form) {
        init.method = 'POST';
        init.body = new URLSearchParams(form);
    }
    return fetch(root + path, init).then(function (r) { return r.json(); }).then(function (content) {
        if (content.Code === -1) {
            location.href = root + 'login.aspx?url=' + encodeURIComponent(location.href);
            return new Promise(function () { });
        }
        if (content.Code !== 0) {
            alert(content.Message || '操作失败');
            throw new Error(content.Message);
        }
        return content.Data;
    });
}

// A query string whose values are encoded once more, as the handlers decode them once more.
function query(fields) {
    return Object.keys(fields).map(function (k) { return k + '=' + encodeURIComponent(encodeURIComponent(fields[k])); }).join('&');
}

// Draws the rows into a tbody; cells(row) gives each cell's text or element.
function fill(tbody, rows, cells) {
    tbody.innerHTML = '';
    (rows || []).forEach(function (row) {
        var tr = tbody.insertRow();
        cells(row).forEach(function (cell) {
            var td = tr.insertCell();
            if (cell instanceof Node) {
                td.appendChild(cell);
            } else {
                td.textContent = cell == null ? '' : cell;
            }
        });
    });
}

function button(text, onclick) {
    var b = document.createElement('button');
    b.type = 'button';
    b.textContent = text;
    b.onclick = onclick;
    return b;
}

// pairs: [input id, model field, value when the field is empty]; show fills the inputs, form reads them back.
function show(model, pairs) {
    pairs.forEach(function (p) {
        el(p[0]).value = model[p[1]] == null ? (p[2] || '') : model[p[1]];
    });
}

function form(pairs) {
    var fields = {};
    pairs.forEach(function (p) {
        fields[p[0]] = el(p[0]).value;
    });
    return fields;
}

function options(select, items, value, text) {
    items.forEach(function (item) {
        var option = select.appendChild(document.createElement('option'));
        option.value = item[value];
        option.textContent = item[text];
    });
}

// The menu editor of frameworkmenu.aspx (relegation 1: a framework's menus) and featuremenu.aspx (relegation 0: a
// production's): the page sets relegation and has the owner select.
var menus = [];

function loadMenus() {
    if (!el('owner').value) {
        return;
    }
    api('admin/server/menu.aspx?cmd=getmenu&t=' + relegation + '&id=' + el('owner').value).then(function (list) {
        menus = list;
        var parents = [{ Id: 0, DisplayName: '(顶层)' }].concat(list);
        el('parent').innerHTML = '';
        options(el('parent'), parents, 'Id', 'DisplayName');
        fill(el('list'), list, function (m) {
            var name = document.createElement('input');
            name.value = m.DisplayName;
            var seq = document.createElement('input');
            seq.size = 3;
            seq.value = m.Seq;
            seq.onchange = function () { m.Seq = +seq.value; };
            var parent = document.createElement('select');
            options(parent, parents.filter(function (p) { return p.Id !== m.Id; }), 'Id', 'DisplayName');
            parent.value = m.ParentId;
            parent.onchange = function () { m.ParentId = +parent.value; };
            return [m.Id, name, m.PageId || '', seq, parent, button('改名', function () {
                api('admin/server/menu.aspx?cmd=save', { id: m.Id, name: name.value, parent: m.ParentId, pageid: m.PageId }).then(loadMenus);
            })];
        });
    });
}

function addMenu() {
    api('admin/server/menu.aspx?cmd=save', { id: 0, name: el('name').value, parent: el('parent').value, pageid: el('pageid').value || 0,
        Relegation: relegation, RelegationId: el('owner').value }).then(loadMenus);
}

function moveMenus() {
    var moves = menus.map(function (m) { return { Id: m.Id, Seq: m.Seq, ParentId: m.ParentId }; });
    api('admin/server/menu.aspx?cmd=move', { menus: JSON.stringify(moves) }).then(loadMenus);
}

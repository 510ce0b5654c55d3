// The board: lists the team's updates and statuses, then polls for what changed since.
(function () {
    var lastPartial = null, lastStatus = -1;

    function post(action, data, done) {
        var request = new XMLHttpRequest();
        request.open('POST', board.root + 'Updates/' + action);
        request.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
        request.onload = function () { done(JSON.parse(request.responseText)); };
        request.send(data);
    }

    function escape(text) {
        return String(text || '').replace(/&/g, '&amp;').replace(/</g, '&lt;');
    }

    function date(json) {
        return new Date(parseInt(json.substr(6), 10)).toLocaleString();
    }

    // UserName and UpdateText come HTML-encoded from the server.
    function showUpdate(u) {
        var list = document.getElementById('updates');
        var item = document.getElementById('update-' + u.Id);
        if (!item) {
            item = document.createElement('li');
            item.id = 'update-' + u.Id;
            list.insertBefore(item, list.firstChild);
        }
        var html = '<a href="' + board.root + 'Updates/UserDetail/' + u.UserId + '">' + u.UserName + '</a> ' +
            '<span class="text">' + u.UpdateText + '</span> <span class="time">' + date(u.DateTimeEntered) + '</span>';
        if (u.UserId === board.me) {
            html += '<form method="post" action="' + board.root + 'Updates/SaveEdit/' + u.Id + '">' +
                '<input name="UpdateText" value="' + u.UpdateText + '" /><input type="submit" value="Save" /></form>' +
                '<form method="post" action="' + board.root + 'Updates/DeleteUpdate/' + u.Id + '">' +
                '<input type="submit" value="Delete" /></form>';
        }
        item.innerHTML = html;
    }

    function getUpdates() {
        post('Get', lastPartial === null ? '' : 'lastPartial=' + lastPartial, function (reply) {
            for (var i = 0; i < reply.Updates.length; i++) {
                var u = reply.Updates[i];
                if (u.Activity === 'Delete') {
                    var item = document.getElementById('update-' + u.Id);
                    if (item) item.parentNode.removeChild(item);
                } else {
                    showUpdate(u);
                }
            }
            lastPartial = reply.Queried;
        });
    }

    function getProfiles() {
        post('GetProfiles', 'lastStatus=' + lastStatus, function (reply) {
            var list = document.getElementById('profiles');
            for (var i = 0; i < reply.Profiles.length; i++) {
                var p = reply.Profiles[i];
                var item = document.getElementById('profile-' + p.UserId);
                if (!item) {
                    item = document.createElement('li');
                    item.id = 'profile-' + p.UserId;
                    list.appendChild(item);
                }
                item.innerHTML = p.UserName + ': ' + p.Status + ' (' + (p.InStatus ? 'In' : 'Out') + ', ' +
                    (p.OfficeStatus ? 'Office' : 'Remote') + ') ' + escape(p.OfficePhone) + ' ' + escape(p.RemotePhone) +
                    ' <span class="time">' + date(p.DateTimeLastUpdated) + '</span>';
            }
            lastStatus = reply.Queried;
        });
    }

    function poll() {
        getUpdates();
        getProfiles();
    }

    poll();
    setInterval(poll, 10000);
})();

// Shared by the pages: SignOff() returns to the sign-in page; height() fits the frame that
// holds the page, when there is one, to the page's height; show() shows or hides an element;
// ChangeRowColor() marks a grid's clicked row; Choose() sends a list's choice.
function SignOff() {
    window.location.href = '/Login.aspx';
}

function height() {
    if (window.frameElement) {
        window.frameElement.style.height = document.body.scrollHeight + 'px';
    }
}

// Sends the chosen items of a list to the page's CallServer as "Type~id;name,id;name".
function Choose(type, list) {
    var items = [];
    for (var i = 0; i < list.options.length; i++)
        if (list.options[i].selected) items.push(list.options[i].value + ';' + list.options[i].text);
    CallServer(type + '~' + items.join(','), '');
}

function show(id, on) {
    document.getElementById(id).style.display = on ? '' : 'none';
}

// Marks the clicked row of a grid and unmarks the grid's other rows.
function ChangeRowColor(rowId, count) {
    var rows = document.getElementById(rowId).parentNode.rows;
    for (var i = 0; i < rows.length; i++) rows[i].style.backgroundColor = '';
    document.getElementById(rowId).style.backgroundColor = '#ffe8a0';
}

// Shared by the pages: SignOff() returns to the sign-in page; height() fits the frame that
// holds the page, when there is one, to the page's height.
function SignOff() {
    window.location.href = '/Login.aspx';
}

function height() {
    if (window.frameElement) {
        window.frameElement.style.height = document.body.scrollHeight + 'px';
    }
}

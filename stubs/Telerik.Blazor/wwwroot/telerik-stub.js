// Stand-in for Telerik UI for Blazor, written from how the campus calls it:
// the browser side of media queries, tooltips and popovers, uploads and editor tools.

const disposers = new Map();
const files = new Map();
let nextId = 1;

function keep(dispose) {
    const id = nextId++;
    disposers.set(id, dispose);
    return id;
}

export function dispose(id) {
    const run = disposers.get(id);
    if (run) {
        disposers.delete(id);
        run();
    }
}

// TelerikMediaQuery: the current match and every later change.
export function mediaQuery(dotnet, media) {
    const list = window.matchMedia(media);
    const onChange = e => dotnet.invokeMethodAsync('OnMediaChange', e.matches);
    list.addEventListener('change', onChange);
    return { id: keep(() => list.removeEventListener('change', onChange)), matches: list.matches };
}

// TelerikTooltip and TelerikPopover: elements matching the selector open the popup on hover or
// click. The element's data-* attributes and title go to .NET; the title is moved aside while the
// popup is open so the browser does not show its own tooltip as well.
export function anchors(dotnet, selector, showOn, popupSelector) {
    let current = null;

    const restore = el => {
        if (el.hasAttribute('data-stub-title')) {
            el.setAttribute('title', el.getAttribute('data-stub-title'));
            el.removeAttribute('data-stub-title');
        }
    };
    const hide = () => {
        if (current) {
            restore(current);
            current = null;
            dotnet.invokeMethodAsync('OnAnchorHide');
        }
    };
    const show = el => {
        if (current === el) {
            return;
        }
        if (current) {
            restore(current);
        }
        current = el;
        const title = el.getAttribute('title');
        if (title !== null) {
            el.setAttribute('data-stub-title', title);
            el.removeAttribute('title');
        }
        const data = {};
        for (const attribute of el.attributes) {
            if (attribute.name.startsWith('data-') && attribute.name !== 'data-stub-title') {
                data[attribute.name.substring(5)] = attribute.value;
            }
        }
        const box = el.getBoundingClientRect();
        dotnet.invokeMethodAsync('OnAnchorShow', data, title ?? '', box.left, box.top, box.bottom);
    };
    const target = e => (e.target instanceof Element ? e.target.closest(selector) : null);
    const insidePopup = e => e.target instanceof Element && e.target.closest(popupSelector);

    const onOver = e => {
        const el = target(e);
        if (el) {
            show(el);
        }
    };
    const onOut = e => {
        if (current && !(e.relatedTarget instanceof Node && current.contains(e.relatedTarget))) {
            hide();
        }
    };
    const onClick = e => {
        const el = target(e);
        if (el) {
            // Shown again even when it is the current anchor: .NET may have closed the popup.
            if (current === el) {
                restore(el);
                current = null;
            }
            show(el);
        } else if (!insidePopup(e)) {
            hide();
        }
    };

    if (showOn === 'click') {
        document.addEventListener('click', onClick);
        return keep(() => { hide(); document.removeEventListener('click', onClick); });
    }
    document.addEventListener('mouseover', onOver);
    document.addEventListener('mouseout', onOut);
    return keep(() => {
        hide();
        document.removeEventListener('mouseover', onOver);
        document.removeEventListener('mouseout', onOut);
    });
}

// TelerikUpload: takes the chosen files out of the input and keeps them until they are sent.
export function uploadTake(input) {
    const taken = [];
    for (const file of input.files) {
        const id = nextId++;
        files.set(id, file);
        taken.push({ id, name: file.name, size: file.size });
    }
    input.value = '';
    return taken;
}

export function uploadForget(id) {
    files.delete(id);
}

function headerObject(headers) {
    return Object.fromEntries(Object.entries(headers ?? {}).map(([name, value]) => [name, String(value)]));
}

async function post(url, body, headers) {
    try {
        const response = await fetch(url, { method: 'POST', body, headers: headerObject(headers) });
        return { status: response.status, text: await response.text() };
    } catch (error) {
        return { status: 0, text: String(error) };
    }
}

// Posts one file as multipart/form-data under the field name the component was given.
export function uploadSend(id, url, field, headers) {
    const file = files.get(id);
    const body = new FormData();
    body.append(field, file, file.name);
    return post(url, body, headers);
}

// Asks the remove endpoint to delete an uploaded file, named in the field "files".
export function uploadRemove(url, name, headers) {
    const body = new FormData();
    body.append('files', name);
    return post(url, body, headers);
}

// TelerikEditor tools: wraps the selected text of the HTML source in the tool's tags.
export function editorWrap(textarea, open, close) {
    const start = textarea.selectionStart;
    const end = textarea.selectionEnd;
    const value = textarea.value;
    return value.substring(0, start) + open + value.substring(start, end) + close + value.substring(end);
}

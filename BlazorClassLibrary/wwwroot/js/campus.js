// The campus's browser helpers: theme, clipboard and file downloads.
window.themeChanger = {
    changeCss: function (theme) {
        document.documentElement.setAttribute("data-bs-theme", theme);
        document.body.classList.toggle("dark", theme === "dark");
    }
};

window.copyTextToClipboard = function (text) {
    const plain = new DOMParser().parseFromString(text ?? "", "text/html").body.textContent;
    return navigator.clipboard.writeText(plain);
};

// Saves bytes (a base64 string from .NET) as a file, or opens them in a new tab.
window.campusFile = function (fileName, contentType, base64, open) {
    const bytes = Uint8Array.from(atob(base64), c => c.charCodeAt(0));
    const url = URL.createObjectURL(new Blob([bytes], { type: contentType }));
    if (open) {
        window.open(url, "_blank");
    } else {
        const link = document.createElement("a");
        link.href = url;
        link.download = fileName;
        link.click();
    }
    setTimeout(() => URL.revokeObjectURL(url), 60000);
};

// Saves a file whose bytes .NET hands over as a stream reference.
window.downloadFileFromStream = async function (fileName, streamReference) {
    const url = URL.createObjectURL(new Blob([await streamReference.arrayBuffer()]));
    const link = document.createElement("a");
    link.href = url;
    link.download = fileName ?? "";
    link.click();
    URL.revokeObjectURL(url);
};

// The playback position (seconds) of an audio or video element.
window.campusMediaTime = el => el.currentTime;
// Starts a video where the learner stopped and reports its position to .NET (about once a second) while it plays.
window.campusVideo = function (video, dotnet, start) {
    const seek = () => { if (start > 0 && start < video.duration) video.currentTime = start; };
    if (video.readyState >= 1) seek(); else video.addEventListener("loadedmetadata", seek, { once: true });
    if (!dotnet) return;
    let last = -1;
    video.addEventListener("timeupdate", () => {
        if (Math.abs(video.currentTime - last) >= 1) {
            last = video.currentTime;
            dotnet.invokeMethodAsync("TimeUpdated", video.currentTime);
        }
    });
};

// Stand-in for PayPal's script (PayPal is not reachable here), with paypalButton below: the page
// keeps the .NET component that is told when the learner approved a payment.
window.GLOBAL = window.GLOBAL || {};
window.GLOBAL.SetDotnetReference = function (reference) {
    window.GLOBAL.DotNetReference = reference;
};

// Stand-in for PayPal's checkout button (the billing service is not reachable here): a button in
// #paypal-button-container that reports the approval to .NET, which then asks the web API whether
// PayPal has the payment.
window.paypalButton = function (amount, description, callback) {
    const container = document.getElementById("paypal-button-container");
    if (!container) return;
    container.innerHTML = "";
    const button = document.createElement("button");
    button.type = "button";
    button.className = "k-button k-button-solid-primary k-button-md k-rounded-md";
    button.textContent = `Mit PayPal bezahlen (${amount} €)`;
    button.title = description;
    button.onclick = () => window.GLOBAL.DotNetReference.invokeMethodAsync(callback);
    container.appendChild(button);
};
// The browser's user agent, sent with a support request.
window.getUserAgent = () => navigator.userAgent;

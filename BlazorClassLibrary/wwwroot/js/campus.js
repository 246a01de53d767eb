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

// The playback position (seconds) of an audio or video element.
window.campusMediaTime = el => el.currentTime;

// Saves a file streamed from .NET (a DotNetStreamReference) under its name.
window.downloadFileFromStream = async function (fileName, streamRef) {
    const url = URL.createObjectURL(new Blob([await streamRef.arrayBuffer()]));
    const link = document.createElement("a");
    link.href = url;
    link.download = fileName ?? "";
    link.click();
    URL.revokeObjectURL(url);
};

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

// The app's script: the JS side of the BralenoBootstrap components and the play-page helper.
(function () {
    // One bridge per Bootstrap component: the instance and its listeners are kept by element id,
    // and the element's own shown/hidden events are relayed to the .NET component.
    function bridge(Type, event) {
        const handlers = {};
        const listen = function (id, dotNetRef) {
            const el = document.getElementById(id);
            const shown = function (e) { if (e.target === el) dotNetRef.invokeMethodAsync("OnShown"); };
            const hidden = function (e) { if (e.target === el) dotNetRef.invokeMethodAsync("OnHidden"); };
            el.addEventListener("shown.bs." + event, shown);
            el.addEventListener("hidden.bs." + event, hidden);
            handlers[id] = { el: el, shown: shown, hidden: hidden };
        };
        const self = {
            init: function (id, optionsJson, dotNetRef) {
                const el = document.getElementById(id);
                if (!el) return;
                new Type(el, JSON.parse(optionsJson));
                listen(id, dotNetRef);
            },
            sync: function (id, optionsJson, dotNetRef) {
                self.dispose(id);
                self.init(id, optionsJson, dotNetRef);
            },
            dispose: function (id) {
                const h = handlers[id];
                if (!h) return;
                h.el.removeEventListener("shown.bs." + event, h.shown);
                h.el.removeEventListener("hidden.bs." + event, h.hidden);
                const instance = Type.getInstance(h.el);
                if (instance) instance.dispose();
                delete handlers[id];
            },
            show: function (id) {
                const el = document.getElementById(id);
                if (el) Type.getOrCreateInstance(el).show();
            },
            hide: function (id) {
                const el = document.getElementById(id);
                if (el) Type.getOrCreateInstance(el).hide();
            }
        };
        return self;
    }

    window.braleno = {
        bootstrap: {
            modal: bridge(bootstrap.Modal, "modal"),
            collapse: bridge(bootstrap.Collapse, "collapse")
        },
        scrollIntoViewById: function (id) {
            const el = document.getElementById(id);
            if (el) el.scrollIntoView({ behavior: "smooth" });
        }
    };
})();

// Keeps the browser from downloading the anchor's .m3u8: fetches it and opens, in the anchor's
// target window, a page with each entry's #EXTINF title and a player for its URL.
function BlockDownloadAndOpenHtmlPage(anchor) {
    const win = window.open("", anchor.target || "_blank");
    fetch(anchor.href).then(function (resp) { return resp.text(); }).then(function (text) {
        const doc = win.document;
        doc.open();
        doc.write("<!DOCTYPE html><html><head><meta charset='utf-8'><title></title></head><body></body></html>");
        doc.close();
        doc.title = decodeURIComponent(anchor.pathname.split("/").slice(-2, -1)[0] || "playlist");
        let title = null;
        for (const raw of text.split(/\r?\n/)) {
            const line = raw.trim();
            if (line.startsWith("#EXTINF:")) {
                title = line.substring(line.indexOf(",") + 1);
            } else if (line && !line.startsWith("#")) {
                const div = doc.createElement("div");
                const caption = doc.createElement("div");
                caption.textContent = title || decodeURIComponent(line.split("/").pop());
                const audio = doc.createElement("audio");
                audio.controls = true;
                audio.preload = "none";
                audio.src = new URL(line, anchor.href).href;
                div.append(caption, audio);
                doc.body.append(div);
                title = null;
            }
        }
    });
    return false;
}

// The portal's own script: every function the C# code calls through IJSRuntime by name
// (Services/JavascriptService.cs and AdminPages/AddCreditor.razor.cs), defined on window.
// Built-in names the C# also calls ("location.reload", "navigator.clipboard.writeText",
// "navigator.clipboard.readText", "open") are the browser's own and are not defined here.
// The calculator functions (budgetCalculator, creditCardCalculator, debtConsolidation,
// incomeTaxCalculator, repaymentCalculator, applicationResultsGraph) are not in this file.
(function () {
    'use strict';

    // --- helpers -------------------------------------------------------------------------

    // Elements for what the C# passes: an element reference, a CSS selector ("#id", ".class"),
    // a bare id, or a bare class name.
    function findAll(target) {
        if (!target) return [];
        if (target instanceof Element) return [target];
        if (typeof target !== 'string') return [];
        var s = target.trim();
        if (/^[#.\[]|[\s>:+~]/.test(s)) {
            try {
                return Array.prototype.slice.call(document.querySelectorAll(s));
            } catch (e) {
                if (s.charAt(0) === '#') {
                    var el = document.getElementById(s.substring(1));
                    return el ? [el] : [];
                }
                return [];
            }
        }
        var byId = document.getElementById(s);
        if (byId) return [byId];
        return Array.prototype.slice.call(document.getElementsByClassName(s));
    }

    function findOne(target, index) {
        var all = findAll(target);
        return all[index || 0] || all[0] || null;
    }

    // The nearest ancestor that scrolls vertically, or null for the window.
    function scrollParent(el) {
        var p = el ? el.parentElement : null;
        while (p && p !== document.body && p !== document.documentElement) {
            var oy = getComputedStyle(p).overflowY;
            if ((oy === 'auto' || oy === 'scroll') && p.scrollHeight > p.clientHeight) return p;
            p = p.parentElement;
        }
        return null;
    }

    // Height of a fixed MudBlazor app bar, so a scrolled-to element is not left under it.
    function fixedHeaderHeight() {
        var bar = document.querySelector('.mud-appbar');
        if (!bar) return 0;
        var pos = getComputedStyle(bar).position;
        return (pos === 'fixed' || pos === 'sticky') ? bar.getBoundingClientRect().height : 0;
    }

    // Scrolls the window so the element's top sits at (top + dy), left at (left + dx).
    function scrollWindowTo(el, dy, dx) {
        var r = el.getBoundingClientRect();
        window.scrollTo({
            top: r.top + window.pageYOffset + (dy || 0),
            left: r.left + window.pageXOffset + (dx || 0),
            behavior: 'smooth'
        });
    }

    // Scrolls the element's scrolling ancestor (or the window) so the element's top sits
    // at (top + dy) inside it.
    function scrollWithinParent(el, dy, dx) {
        var parent = scrollParent(el);
        if (!parent) {
            scrollWindowTo(el, (dy || 0) - fixedHeaderHeight(), dx);
            return;
        }
        var r = el.getBoundingClientRect();
        var pr = parent.getBoundingClientRect();
        parent.scrollTo({
            top: parent.scrollTop + (r.top - pr.top) + (dy || 0),
            left: parent.scrollLeft + (r.left - pr.left) + (dx || 0),
            behavior: 'smooth'
        });
    }

    // Places a slider element under a tab, both inside the same bar.
    function placeSlider(slider, bar, tab) {
        if (!slider || !bar || !tab) return;
        var br = bar.getBoundingClientRect();
        var tr = tab.getBoundingClientRect();
        slider.style.left = (tr.left - br.left + bar.scrollLeft) + 'px';
        slider.style.width = tr.width + 'px';
    }

    function containerSlider(container) {
        return container ? container.querySelector(':scope > .revive-tab-slider, :scope > .tab-slider') : null;
    }

    function activeTab(container) {
        return container ? container.querySelector('.revive-tab.active, .tab-bar-item.active') : null;
    }

    // --- files, window, browser data -----------------------------------------------------

    // JavascriptService.DownloadFileAs: (fileName, base64 string of the bytes).
    window.saveAsFile = function (fileName, base64) {
        var binary = atob(base64 || '');
        var bytes = new Uint8Array(binary.length);
        for (var i = 0; i < binary.length; i++) bytes[i] = binary.charCodeAt(i);
        var url = URL.createObjectURL(new Blob([bytes], { type: 'application/octet-stream' }));
        var link = document.createElement('a');
        link.href = url;
        link.download = fileName || 'download';
        link.style.display = 'none';
        document.body.appendChild(link);
        link.click();
        document.body.removeChild(link);
        setTimeout(function () { URL.revokeObjectURL(url); }, 1000);
    };

    window.scrollToWindowTop = function () {
        window.scrollTo({ top: 0, left: 0 });
    };

    // Returns an int.
    window.getWindowWidth = function () {
        return window.innerWidth;
    };

    // Returns the fields of window.location (read into JSLocation).
    window.getWindowLocation = function () {
        var l = window.location;
        return {
            href: l.href,
            origin: l.origin,
            protocol: l.protocol,
            host: l.host,
            hostname: l.hostname,
            port: l.port,
            pathname: l.pathname,
            search: l.search,
            hash: l.hash
        };
    };

    // Returns navigator.userAgentData's fields (read into UserAgentData), with fallbacks
    // for browsers without it.
    window.getUserAgentData = function () {
        var ua = navigator.userAgentData;
        return {
            brands: ua && ua.brands ? ua.brands.map(function (b) { return { brand: b.brand, version: b.version }; }) : [],
            mobile: ua ? !!ua.mobile : /Mobi|Android/i.test(navigator.userAgent),
            platform: ua && ua.platform ? ua.platform : (navigator.platform || ''),
            userAgent: navigator.userAgent,
            language: navigator.language || ''
        };
    };

    // JavascriptService.Share: (shareData { url, title, text }). Resolves to a small object
    // saying whether the share happened; never rejects.
    window.shareNative = async function (shareData) {
        if (!navigator.share) {
            return { shared: false, error: 'Web Share API is not available.' };
        }
        try {
            await navigator.share(shareData || {});
            return { shared: true };
        } catch (e) {
            return { shared: false, error: String(e && e.message ? e.message : e) };
        }
    };

    // JavascriptService.GeoLocation: (DotNetObjectReference). Calls back
    // GeoLocationCallback with { coords: {...}, timestamp }; on failure the callback gets no
    // "coords", so the awaiting C# task fails instead of waiting forever.
    window.getBlazorLocation = function (dotNetRef) {
        function fail(message) {
            dotNetRef.invokeMethodAsync('GeoLocationCallback', { error: message });
        }
        if (!navigator.geolocation) {
            fail('Geolocation is not available.');
            return;
        }
        navigator.geolocation.getCurrentPosition(function (pos) {
            var c = pos.coords;
            dotNetRef.invokeMethodAsync('GeoLocationCallback', {
                coords: {
                    latitude: c.latitude,
                    longitude: c.longitude,
                    accuracy: c.accuracy,
                    altitude: c.altitude,
                    altitudeAccuracy: c.altitudeAccuracy,
                    heading: c.heading,
                    speed: c.speed
                },
                timestamp: pos.timestamp
            });
        }, function (err) {
            fail(err && err.message ? err.message : 'Unable to get the position.');
        });
    };

    // --- scrolling and navigation --------------------------------------------------------

    // (element, index, offsetY, offsetX): scrolls the window to the index-th match, the
    // offsets shifting the final position in pixels.
    window.navigateTo = function (element, index, offsetY, offsetX) {
        var el = findOne(element, index);
        if (el) scrollWindowTo(el, offsetY, offsetX);
    };

    // Same as navigateTo, but scrolls the match's scrolling ancestor (a scrollable div).
    window.scrollableDivNavigateTo = function (element, index, offsetY, offsetX) {
        var el = findOne(element, index);
        if (el) scrollWithinParent(el, offsetY, offsetX);
    };

    // (parentElement: the card's id, the ProgressAppForm name; goForward: bool or null).
    window.navigateToCard = function (parentElement, goForward) {
        var el = findOne(parentElement);
        if (el) scrollWithinParent(el, 0, 0);
    };

    // (element selector): scrolls each match to its bottom.
    window.scrollToBottom = function (element) {
        findAll(element).forEach(function (el) { el.scrollTop = el.scrollHeight; });
    };

    // (elementId, offset): scrolls the window so the element is offset pixels below the
    // top of the visible area (below a fixed app bar).
    window.scrollToElementWithOffset = function (elementId, offset) {
        var el = findOne(elementId);
        if (el) scrollWindowTo(el, -(offset || 0) - fixedHeaderHeight(), 0);
    };

    // (elementId, offset): same, inside the element's scrolling ancestor.
    window.scrollToElementWithOffsetInDiv = function (elementId, offset) {
        var el = findOne(elementId);
        if (el) scrollWithinParent(el, -(offset || 0), 0);
    };

    // Scrolls to the first field showing a validation error and focuses its input.
    window.getFirstError = function () {
        var errors = findAll('.mud-input-error, .revive-input-error, .validation-message');
        var first = errors.filter(function (e) { return e.offsetParent !== null; })[0] || errors[0];
        if (!first) return;
        var field = first.closest('.mud-input-control') || first;
        scrollWithinParent(field, -80, 0);
        var input = field.querySelector('input, textarea, select');
        if (input) input.focus({ preventScroll: true });
    };

    // (componentIds: comma-separated card ids, in step order). While the page scrolls, marks
    // the header step tab (.nav-tab at the same position) whose card is in view as "active".
    window.applicationFormNavigation = function (componentIds) {
        var ids = String(componentIds || '').split(',').map(function (s) { return s.trim(); }).filter(Boolean);
        if (window.__portalFormNavHandler) {
            document.removeEventListener('scroll', window.__portalFormNavHandler, true);
        }
        var handler = function () {
            var tabs = document.querySelectorAll('.inner-container .nav-tab');
            if (!tabs.length) return;
            var line = window.innerHeight / 3;
            var current = -1;
            ids.forEach(function (id, i) {
                var el = document.getElementById(id);
                if (el && el.getBoundingClientRect().top <= line) current = i;
            });
            if (current < 0) current = 0;
            tabs.forEach(function (t, i) { t.classList.toggle('active', i === current); });
        };
        window.__portalFormNavHandler = handler;
        document.addEventListener('scroll', handler, true);
        handler();
    };

    // (element selector, position): clicks the position-th match.
    window.triggerClick = function (element, position) {
        var el = findOne(element, position);
        if (el) el.click();
    };

    // (index, element id): scrolls the carousel strip to the card at index.
    window.moveCarousel = function (index, element) {
        var strip = findOne(element);
        if (!strip || !strip.children.length) return;
        var i = Math.max(0, Math.min(index || 0, strip.children.length - 1));
        var left = strip.children[i].offsetLeft - strip.children[0].offsetLeft;
        strip.scrollTo({ left: left, behavior: 'smooth' });
    };

    // (tableClass: an id or class name): gives each clipped cell a title with its full text.
    window.expandColumn = function (tableClass) {
        findAll(tableClass).forEach(function (root) {
            root.querySelectorAll('td, th').forEach(function (cell) {
                if (cell.scrollWidth > cell.clientWidth && !cell.title) {
                    cell.title = cell.textContent.trim();
                }
            });
        });
    };

    // --- tab sliders ---------------------------------------------------------------------

    // (identifiers: tab container ids): shows each container's slider under its active tab.
    window.showTabSlider = function (identifiers) {
        (identifiers || []).forEach(function (id) {
            var container = findOne(id);
            var slider = containerSlider(container);
            if (!slider) return;
            slider.style.transition = 'none';
            placeSlider(slider, container, activeTab(container));
            slider.getBoundingClientRect();
            slider.style.transition = '';
            slider.classList.remove('hidden');
        });
    };

    // (identifiers: tab container ids): moves each slider to the newly active tab once the
    // change has rendered, then hides it again.
    window.moveTabSlider = function (identifiers) {
        setTimeout(function () {
            (identifiers || []).forEach(function (id) {
                var container = findOne(id);
                var slider = containerSlider(container);
                if (!slider) return;
                placeSlider(slider, container, activeTab(container));
                setTimeout(function () { slider.classList.add('hidden'); }, 300);
            });
        }, 20);
    };

    // (tabBarId, currentTabId, updatedTabId): slides the bar's slider from the current tab
    // to the updated one, then hides it.
    window.updateTabSlider = function (tabBarId, currentTabId, updatedTabId) {
        var bar = findOne(tabBarId);
        var slider = containerSlider(bar);
        var from = document.getElementById(currentTabId);
        var to = document.getElementById(updatedTabId);
        if (!slider || !to) return;
        slider.style.transition = 'none';
        placeSlider(slider, bar, from || to);
        slider.classList.remove('hidden');
        slider.getBoundingClientRect();
        slider.style.transition = '';
        placeSlider(slider, bar, to);
        setTimeout(function () { slider.classList.add('hidden'); }, 300);
    };

    // --- custom controls -----------------------------------------------------------------

    // (componentId: "#menu_..."): the menu button opens the menu; the backdrop or a click on
    // an item closes it.
    window.customMenuHandler = function (componentId) {
        var menu = findOne(componentId);
        if (!menu || menu.dataset.portalMenu) return;
        menu.dataset.portalMenu = '1';
        menu.addEventListener('click', function (e) {
            if (e.target.closest('.custom-menu-button')) {
                menu.classList.toggle('open');
            } else if (e.target.closest('.custom-backdrop') || e.target.closest('.custom-menu-content')) {
                menu.classList.remove('open');
            }
        });
    };

    // Clicking outside an open select group closes it.
    document.addEventListener('click', function (e) {
        document.querySelectorAll('.jquery-wrapper.open').forEach(function (w) {
            if (!w.contains(e.target)) w.classList.remove('open');
        });
    });

    // (componentId: "#id" of a CustomSelectGroup or CustomMultiSelectGroup): the header
    // opens and closes the options; picking an option closes a single select.
    window.selectGroupHandler = function (componentId) {
        var group = findOne(componentId);
        if (!group || group.dataset.portalSelect) return;
        group.dataset.portalSelect = '1';
        group.addEventListener('click', function (e) {
            var wrapper = group.querySelector('.jquery-wrapper');
            if (!wrapper || group.classList.contains('disabled')) return;
            if (e.target.closest('.custom-select-expansion-header')) {
                wrapper.classList.toggle('open');
            } else if (e.target.closest('.custom-select-content') && !wrapper.classList.contains('multi')) {
                wrapper.classList.remove('open');
            }
        });
        group.addEventListener('keydown', function (e) {
            if ((e.key === 'Enter' || e.key === ' ') && e.target.closest('.custom-select-expansion-header')) {
                e.preventDefault();
                var wrapper = group.querySelector('.jquery-wrapper');
                if (wrapper && !group.classList.contains('disabled')) wrapper.classList.toggle('open');
            } else if (e.key === 'Escape') {
                var w = group.querySelector('.jquery-wrapper');
                if (w) w.classList.remove('open');
            }
        });
    };

    // (no arguments): keeps each multi-select option's hidden checkbox in step with the
    // option's "active" state.
    window.multiSelectCheckbox = function () {
        document.querySelectorAll('.jquery-wrapper.multi .custom-select-content').forEach(function (option) {
            var box = option.querySelector('input[type=checkbox]');
            if (box) box.checked = option.classList.contains('active');
        });
    };

    // (componentId: "#expansion-panel_..."): removes the error marks inside the panel.
    window.clearExpansionPanelErrors = function (componentId) {
        var panel = findOne(componentId);
        if (!panel) return;
        panel.classList.remove('error');
        panel.querySelectorAll('.mud-input-error, .revive-input-error, .error').forEach(function (el) {
            el.classList.remove('mud-input-error', 'revive-input-error', 'error');
        });
    };

    // --- AddCreditor steps (element ids) -------------------------------------------------

    // (id, delay ms): fades the section out, then collapses it.
    window.fadeOut = function (id, delay) {
        var el = findOne(id);
        if (!el) return;
        var ms = delay || 0;
        el.style.transition = 'opacity ' + ms + 'ms';
        el.style.opacity = '0';
        setTimeout(function () { el.style.height = '0'; }, ms);
    };

    // (id, delay ms): expands the section and fades it in.
    window.fadeIn = function (id, delay) {
        var el = findOne(id);
        if (!el) return;
        var ms = delay || 0;
        el.style.transition = 'opacity ' + ms + 'ms';
        el.style.opacity = '0';
        el.style.height = 'auto';
        el.getBoundingClientRect();
        el.style.opacity = '1';
    };

    // (id): shows an element its stylesheet hides.
    window.show = function (id) {
        var el = findOne(id);
        if (!el) return;
        el.style.display = '';
        if (getComputedStyle(el).display === 'none') {
            el.style.display = el.tagName === 'BUTTON' ? 'inline-flex' : 'block';
        }
    };

    // (id): hides an element.
    window.hide = function (id) {
        var el = findOne(id);
        if (el) el.style.display = 'none';
    };

    // Controls/ShareButton.razor's inline onclick calls gtag(...); without Google Analytics
    // loaded it would be undefined, so a no-op stands in unless a real one exists.
    if (typeof window.gtag !== 'function') {
        window.gtag = function () { };
    }
})();

// The portal's own script: every function the C# code calls through IJSRuntime by name
// (Services/JavascriptService.cs and AdminPages/AddCreditor.razor.cs), defined on window.
// Built-in names the C# also calls ("location.reload", "navigator.clipboard.writeText",
// "navigator.clipboard.readText", "open") are the browser's own and are not defined here.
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

    // (parentElement: the card's id, the ProgressAppForm name; goForward: true scrolls to the
    // form's card after it, false to the one before, null to the card itself).
    window.navigateToCard = function (parentElement, goForward) {
        var el = findOne(parentElement);
        if (el && goForward !== null && goForward !== undefined) {
            var cards = findAll('.revive-card');
            el = cards[cards.indexOf(el) + (goForward ? 1 : -1)] || el;
        }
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

    // --- calculators (Pages/Calculator: RepaymentCalculators, BudgetCalculator, ...) ---------

    // Each calculator component renders fixed markup and calls its function once after its
    // first render. The function finds its elements inside the calculator's own root, works
    // the results out again on every change, and writes them into the result elements. When a
    // needed input is empty or not a number, the results go back to the text the markup
    // started with and the calculator's charts (Chart.js, lib/chartjs) are cleared.

    var PER_YEAR = { 'Weekly': 52, 'Fortnightly': 26, 'Monthly': 12, 'Quarterly': 4, 'Bi-Yearly': 2, 'Yearly': 1 };
    var PERIOD_NAME = { 52: 'Week', 26: 'Fortnight', 12: 'Month' };

    // The calculator around the element with this id, once (null when already set up).
    function calcRoot(id) {
        var el = document.getElementById(id);
        var root = el ? el.closest('.calculator') : null;
        if (!root || root.dataset.portalCalc) return null;
        root.dataset.portalCalc = '1';
        return root;
    }

    // An input's number: null when empty, NaN when not a number ("$" and "," are allowed).
    function readNumber(input) {
        if (!input) return null;
        if (input.validity && input.validity.badInput) return NaN;
        var s = String(input.value).replace(/[$,\s]/g, '');
        if (s === '') return null;
        var n = Number(s);
        return isFinite(n) ? n : NaN;
    }

    // An optional input's number: 0 when empty, NaN when not a number.
    function readOptional(input) {
        var n = readNumber(input);
        return n === null ? 0 : n;
    }

    function money(n) {
        return (n < 0 ? '-$' : '$') + Math.abs(n).toLocaleString('en-AU', { minimumFractionDigits: 2, maximumFractionDigits: 2 });
    }

    function plural(n, word) {
        return n + ' ' + word + (n === 1 ? '' : 's');
    }

    // "2 years 3 months", "11 months", "1 year".
    function duration(months) {
        var y = Math.floor(months / 12), m = months % 12;
        if (y && m) return plural(y, 'year') + ' ' + plural(m, 'month');
        return y ? plural(y, 'year') : plural(m, 'month');
    }

    // The result elements matching the selector, with reset() putting back their first text.
    function resultsOf(root, selector) {
        var els = Array.prototype.slice.call(root.querySelectorAll(selector));
        var first = els.map(function (el) { return el.textContent; });
        return {
            reset: function () { els.forEach(function (el, i) { el.textContent = first[i]; }); }
        };
    }

    // Draws a chart on the canvas in place of the one it holds; without datasets it only clears
    // the canvas.
    function drawChart(canvas, type, labels, datasets) {
        var chart = Chart.getChart(canvas);
        if (chart) chart.destroy();
        if (datasets) new Chart(canvas, { type: type, data: { labels: labels, datasets: datasets } });
    }

    // Every n-th balance, from the first: the balance at the start of each year.
    function everyYear(balances, n) {
        return balances.filter(function (b, i) { return i % n === 0; });
    }

    function labelled(word, values) {
        return values.map(function (v, i) { return word + ' ' + i; });
    }

    function setText(scope, selector, text) {
        scope.querySelectorAll(selector).forEach(function (el) { el.textContent = text; });
    }

    // Radio rows (.calc-radios). Some markup repeats radio names and ids across rows, so each
    // row keeps its own choice (data-value), shown by the "selected" class on the chosen column
    // and its label; a click on a label picks its column. A row starts from its checked radio,
    // else its selected column or label, else its first column.
    function pickRadio(row, col) {
        row.querySelectorAll(':scope > .calc-col').forEach(function (c) {
            var on = c === col;
            c.classList.toggle('selected', on);
            var label = c.querySelector('label');
            if (label) label.classList.toggle('selected', on);
        });
        var input = col.querySelector('input[type=radio]');
        row.dataset.value = input ? input.value : '';
    }

    function radioRows(root, onChange) {
        root.querySelectorAll('.calc-radios').forEach(function (row) {
            var cols = Array.prototype.slice.call(row.querySelectorAll(':scope > .calc-col'));
            var col = cols.filter(function (c) { var i = c.querySelector('input[type=radio]'); return i && i.checked; })[0]
                || cols.filter(function (c) { return c.classList.contains('selected') || c.querySelector('label.selected'); })[0]
                || cols[0];
            if (col) pickRadio(row, col);
        });
        root.addEventListener('click', function (e) {
            var label = e.target.closest('.calc-radios label');
            if (!label || !root.contains(label)) return;
            e.preventDefault();
            pickRadio(label.closest('.calc-radios'), label.closest('.calc-col'));
            onChange(true);
        });
    }

    // The choice of the radio row holding the radios with this name.
    function radioByName(root, name) {
        var input = root.querySelector('.calc-radios input[name="' + name + '"]');
        var row = input ? input.closest('.calc-radios') : null;
        return row ? row.dataset.value : '';
    }

    // Runs calculate(true) on every typed change and on the Calculate button, and once now.
    function onInputs(root, calculate) {
        root.addEventListener('input', function () { calculate(true); });
        root.addEventListener('click', function (e) {
            if (e.target.closest('.calculate')) calculate(true);
        });
        calculate(false);
    }

    // Pays a loan period by period: interest on the balance less the offset, then the payment
    // and the extra; the lump sum comes off after period lumpAt. Stops when paid or after
    // maxPeriods (what is left is paid then). Returns the periods taken, the interest paid and
    // the balance at the start and after each period.
    function payLoan(balance, rate, payment, extra, offset, lump, lumpAt, maxPeriods) {
        var periods = 0, interest = 0, balances = [balance];
        while (balance > 0.005 && periods < maxPeriods) {
            periods++;
            var i = Math.max(balance - offset, 0) * rate;
            interest += i;
            balance += i - payment - extra;
            if (periods === lumpAt) balance -= lump;
            balances.push(Math.max(balance, 0));
        }
        return { periods: periods, interest: interest, balances: balances };
    }

    // Pages/RepaymentCalculators.razor (loan, home, personal, car and business loans): the
    // repayment per period for the amount, term and rate (principal and interest, or interest
    // only) and the total interest; with "Make Extra Payments" shown, the interest and time an
    // extra payment, an offset balance and a lump sum (paid at the end of its year) save. The
    // chart shows the balance at the start of each year, with and without the extras.
    window.repaymentCalculator = function () {
        var root = calcRoot('RepaymentChart');
        if (!root) return;
        var canvas = document.getElementById('RepaymentChart');
        var q = function (s) { return root.querySelector(s); };
        var results = resultsOf(root, '.results span');
        var extras = q('.extra-repayments'), extraResults = q('.extra-payment-results');
        extras.classList.add('hidden');
        extraResults.classList.add('hidden');

        function calculate() {
            results.reset();
            drawChart(canvas);
            var amount = readNumber(q('#debt-amount')), years = readNumber(q('input[name=loan-term]')), rate = readNumber(q('#interest-rate'));
            var n = PER_YEAR[radioByName(root, 'repayments')];
            var withExtras = !extras.classList.contains('hidden');
            var extra = withExtras ? readOptional(q('#extra-payments')) : 0;
            var offset = withExtras ? readOptional(q('#offset-amount')) : 0;
            var lump = withExtras ? readOptional(q('#lump-sum-amount')) : 0;
            var lumpYear = withExtras ? readOptional(q('#lump-sum-year')) : 0;
            if (!(amount > 0) || !(years > 0) || !(rate >= 0) || !n || [extra, offset, lump, lumpYear].some(isNaN)) return;

            var periods = Math.round(years * n), r = rate / 100 / n;
            var interestOnly = radioByName(root, 'repayment-type') === 'interest-only';
            var payment = interestOnly ? amount * r : r === 0 ? amount / periods : amount * r / (1 - Math.pow(1 + r, -periods));
            var interest = interestOnly ? payment * periods : payment * periods - amount;
            setText(root, '.result-amount', money(payment));
            setText(root, '.result-amount-details', 'per ' + PERIOD_NAME[n] + ' at ' + rate + '% p.a.');
            setText(root, '.interest-amount', money(interest));
            setText(root, '.interest-amount-details', 'over ' + plural(years, 'year'));
            var balances = everyYear(payLoan(amount, r, payment, 0, 0, 0, 0, periods).balances, n);
            var datasets = [{ label: 'Balance', data: balances }];
            if (withExtras) {
                var extraPerPeriod = extra * (PER_YEAR[radioByName(root, 'extra-repay-frequency')] || 0) / n;
                var paid = payLoan(amount, r, payment, extraPerPeriod, offset, lump, Math.round(lumpYear * n), periods);
                var monthsSaved = Math.round((periods - paid.periods) * 12 / n);
                setText(root, '.interest-amount-saved', money(Math.max(interest - paid.interest, 0)));
                setText(root, '.years-saved', String(Math.floor(monthsSaved / 12)));
                setText(root, '.months-saved', String(monthsSaved % 12));
                datasets.push({ label: 'Balance with extra payments', data: everyYear(paid.balances, n) });
            }
            drawChart(canvas, 'line', labelled('Year', balances), datasets);
        }

        q('.extra-payment-toggle').addEventListener('click', function () {
            extras.classList.toggle('hidden');
            extraResults.classList.toggle('hidden', extras.classList.contains('hidden'));
            calculate();
        });
        radioRows(root, calculate);
        onInputs(root, calculate);
    };

    // Months, interest and the balance at the start and after each month to pay a card balance
    // at a monthly rate with a fixed monthly payment; null when the payment never clears it
    // (within 100 years).
    function payCard(balance, rate, payment) {
        var months = 0, interest = 0, balances = [balance];
        while (balance > 0.005) {
            var i = balance * rate;
            if (payment <= i || months >= 1200) return null;
            interest += i;
            balance += i - Math.min(payment, balance + i);
            months++;
            balances.push(balance);
        }
        return { months: months, interest: interest, balances: balances };
    }

    // Pages/CreditCardCalculator.cs: how long the card takes to pay off at the affordable
    // monthly payment and the interest paid, then the time and interest the slider's extra
    // monthly payment saves. The error message shows while the inputs give no result. The chart
    // shows the balance month by month, with and without the extra.
    window.creditCardCalculator = function () {
        var root = calcRoot('creditSlider');
        if (!root) return;
        var canvas = document.getElementById('myChart');
        var q = function (s) { return root.querySelector(s); };
        var results = resultsOf(root, '.result-details span');
        var error = q('.error-message'), slider = q('#creditSlider');

        function calculate(changed) {
            results.reset();
            drawChart(canvas);
            var extra = Number(slider.value);
            setText(root, '.slider-value .value', '$' + extra);
            var amount = readNumber(q('#debt-amount')), rate = readNumber(q('#interest-rate')), payment = readNumber(q('#payment-amount'));
            var r = rate / 100 / 12;
            var plain = amount > 0 && rate >= 0 && payment > 0 ? payCard(amount, r, payment) : null;
            error.classList.toggle('hidden', !!plain || !changed);
            if (!plain) return;
            var faster = payCard(amount, r, payment + extra);
            setText(root, '.result-amount', money(payment));
            setText(root, '.interest-rate', rate + '%');
            setText(root, '.payment-time', duration(plain.months));
            setText(root, '.interest-amount', money(plain.interest));
            setText(root, '.extra-payment-amount', money(extra));
            setText(root, '.payment-time-saved', duration(plain.months - faster.months));
            setText(root, '.interest-amount-saved', money(plain.interest - faster.interest));
            drawChart(canvas, 'line', labelled('Month', plain.balances), [
                { label: 'Balance', data: plain.balances },
                { label: 'Balance with the extra payment', data: faster.balances }]);
        }

        onInputs(root, calculate);
    };

    // Pages/DebtConsolidationCalculator.cs: the current repayments of the debts entered,
    // added up per new repayment period; the repayment of one loan for their total at 10% p.a.
    // over the slider's term; and a debt management solution's repayment (the total over the
    // same term, interest frozen). A debt row needs its amount; a repayment needs its frequency.
    window.debtConsolidation = function () {
        var root = calcRoot('termSlider');
        if (!root) return;
        var q = function (s) { return root.querySelector(s); };
        var rows = Array.prototype.slice.call(root.querySelectorAll('.calc-row.debt'));
        var limit = q('.add-debt').parentElement.querySelector('.error-message');
        var slider = q('#termSlider');
        var results = resultsOf(root, '.calc-results .result-amount, .calc-results .result-amount-details, .calc-results .result-years');
        limit.classList.add('hidden');

        function calculate() {
            results.reset();
            var years = Number(slider.value);
            setText(root, '.loan-term', plural(years, 'Year'));
            var n = Number(radioByName(root, 'new-repay-frequency'));
            var total = 0, perYear = 0, debts = 0;
            for (var k = 0; k < rows.length; k++) {
                var row = rows[k];
                if (row.classList.contains('hidden')) continue;
                var amount = readNumber(row.querySelector('.debt-amount'));
                var rate = readNumber(row.querySelector('.interest-amount'));
                var pay = readNumber(row.querySelector('.repayment-amount'));
                if (amount === null && rate === null && pay === null) continue;
                var times = PER_YEAR[row.querySelector('.repayment-frequency').dataset.value];
                if (!(amount > 0) || isNaN(rate) || isNaN(pay) || (pay > 0 && !times)) return;
                debts++;
                total += amount;
                perYear += pay > 0 ? pay * times : 0;
            }
            if (!debts || !n) return;
            var r = 0.10 / n, periods = years * n;
            var details = 'per ' + PERIOD_NAME[n];
            setText(root, '.result-amount-details', details);
            setText(root, '.result-years', String(years));
            setText(q('.old-payment'), '.result-amount', money(perYear / n));
            setText(q('.new-payment'), '.result-amount', money(total * r / (1 - Math.pow(1 + r, -periods))));
            setText(q('.dmp-payment'), '.result-amount', money(total / periods));
        }

        root.addEventListener('click', function (e) {
            if (e.target.closest('.add-debt')) {
                var next = rows.filter(function (row) { return row.classList.contains('hidden'); })[0];
                limit.classList.toggle('hidden', !!next);
                if (next) {
                    next.classList.remove('hidden');
                    next.querySelector('.fa-times-circle').classList.remove('disable');
                }
                return;
            }
            var remove = e.target.closest('.debt .fa-times-circle');
            if (remove && !remove.classList.contains('disable')) {
                var row = remove.closest('.debt');
                row.querySelectorAll('input.calc-input').forEach(function (i) { i.value = ''; });
                row.querySelectorAll('.calc-radios').forEach(function (r) { pickRadio(r, r.querySelector('.calc-col')); });
                row.classList.add('hidden');
                remove.classList.add('disable');
                limit.classList.add('hidden');
                calculate();
            }
        });
        radioRows(root, calculate);
        onInputs(root, calculate);
    };

    // Pages/BudgetCalculator.cs: each item's amount at its own frequency, added up per group
    // and shown per the chosen period (the period buttons); income against all other groups
    // gives the surplus or shortfall. Empty items count as nothing. Download saves the figures
    // as a text file. The charts show income against expenses and each group's split by item.
    window.budgetCalculator = function () {
        var root = calcRoot('totalChart');
        if (!root) return;
        var canvases = root.querySelectorAll('canvas');
        var groups = Array.prototype.slice.call(root.querySelectorAll('.calc-group'));
        var results = resultsOf(root, '.yearly-total, .total-income, .total-expenses, .final-outcome, .final-result');
        var period = 'Yearly';

        // The yearly amount of each of a group's items (NaN when an amount is not a number).
        function itemsYearly(group) {
            return Array.prototype.map.call(group.querySelectorAll('.group-item:not(.group-total)'), function (item) {
                return readOptional(item.querySelector('.calc-input')) * (PER_YEAR[item.querySelector('.calc-radios').dataset.value] || 0);
            });
        }

        // A group's yearly total, or NaN when an amount is not a number.
        function yearly(group) {
            return itemsYearly(group).reduce(function (sum, amount) { return sum + amount; }, 0);
        }

        function calculate() {
            results.reset();
            canvases.forEach(function (canvas) { drawChart(canvas); });
            var inputs = Array.prototype.slice.call(root.querySelectorAll('.calc-input'));
            if (!inputs.some(function (i) { return readNumber(i) !== null; })) return;
            var totals = groups.map(yearly);
            if (totals.some(isNaN)) return;
            var per = PER_YEAR[period], income = 0, expenses = 0;
            groups.forEach(function (group, i) {
                if (group.id === 'income') income += totals[i]; else expenses += totals[i];
                setText(group, '.group-total .yearly-total', money(totals[i] / per));
                var labels = Array.prototype.map.call(group.querySelectorAll('.group-item:not(.group-total) .calc-label'), function (l) { return l.textContent; });
                drawChart(group.querySelector('canvas'), 'doughnut', labels, [{ data: itemsYearly(group).map(function (a) { return a / per; }) }]);
            });
            drawChart(root.querySelector('#totalChart'), 'bar', ['Income', 'Expenses'], [{ label: period, data: [income / per, expenses / per] }]);
            setText(root, '.total-income', money(income / per));
            setText(root, '.total-expenses', money(expenses / per));
            setText(root, '.final-outcome', income >= expenses ? 'Surplus' : 'Shortfall');
            setText(root, '.final-result', money(Math.abs(income - expenses) / per));
        }

        function download() {
            var lines = ['Budget (' + period + ')'];
            groups.forEach(function (group) {
                lines.push(group.querySelector('.group-total .calc-label').textContent + ': ' + group.querySelector('.yearly-total').textContent);
            });
            lines.push('Total Income: ' + root.querySelector('.total-income').textContent);
            lines.push('Total Expenses: ' + root.querySelector('.total-expenses').textContent);
            lines.push((root.querySelector('.final-outcome').textContent || 'Result') + ': ' + root.querySelector('.final-result').textContent);
            var link = document.createElement('a');
            link.href = URL.createObjectURL(new Blob([lines.join('\r\n')], { type: 'text/plain' }));
            link.download = 'budget.txt';
            document.body.appendChild(link);
            link.click();
            document.body.removeChild(link);
        }

        root.addEventListener('click', function (e) {
            var button = e.target.closest('.set-period');
            if (button) {
                period = button.textContent.trim();
                root.querySelectorAll('.set-period').forEach(function (b) { b.classList.toggle('selected', b === button); });
                calculate();
            } else if (e.target.closest('.download')) {
                download();
            }
        });
        radioRows(root, calculate);
        onInputs(root, calculate);
    };

    // Australian income tax, 2017-18 to 2021-22 (ATO figures). Brackets are [top of band, rate
    // in cents]; help is [repayment income from, rate %]; medicare is the singles low-income
    // threshold (no levy up to it, then 10c a dollar over it until the 2% levy is reached);
    // lito is the low income tax offset's scheme and lmito the low and middle income tax
    // offset's [base, maximum] (none in 2017-18).
    var OLD_HELP = [[55874, 4], [62239, 4.5], [68603, 5], [72208, 5.5], [77619, 6], [84063, 6.5], [88487, 7], [97378, 7.5], [103766, 8]];
    var TAX_YEARS = {
        '2021 - 2022': {
            resident: [[18200, 0], [45000, 19], [120000, 32.5], [180000, 37], [Infinity, 45]],
            nonResident: [[120000, 32.5], [180000, 37], [Infinity, 45]],
            medicare: 23365, lito: 'new', lmito: [675, 1500],
            help: [[47014, 1], [54283, 2], [57539, 2.5], [60992, 3], [64652, 3.5], [68530, 4], [72642, 4.5], [77002, 5], [81621, 5.5], [86519, 6],
                [91710, 6.5], [97213, 7], [103045, 7.5], [109227, 8], [115679, 8.5], [122729, 9], [130092, 9.5], [137898, 10]]
        },
        '2020 - 2021': {
            resident: [[18200, 0], [45000, 19], [120000, 32.5], [180000, 37], [Infinity, 45]],
            nonResident: [[120000, 32.5], [180000, 37], [Infinity, 45]],
            medicare: 23226, lito: 'new', lmito: [255, 1080],
            help: [[46620, 1], [53827, 2], [57056, 2.5], [60480, 3], [64109, 3.5], [67955, 4], [72032, 4.5], [76355, 5], [80936, 5.5], [85793, 6],
                [90940, 6.5], [96397, 7], [102180, 7.5], [108310, 8], [114708, 8.5], [121699, 9], [129000, 9.5], [136740, 10]]
        },
        '2019 - 2020': {
            resident: [[18200, 0], [37000, 19], [90000, 32.5], [180000, 37], [Infinity, 45]],
            nonResident: [[90000, 32.5], [180000, 37], [Infinity, 45]],
            medicare: 22801, lito: 'old', lmito: [255, 1080],
            help: [[45881, 1], [52974, 2], [56152, 2.5], [59522, 3], [63093, 3.5], [66878, 4], [70891, 4.5], [75145, 5], [79653, 5.5], [84433, 6],
                [89499, 6.5], [94869, 7], [100561, 7.5], [106594, 8], [112990, 8.5], [119770, 9], [126956, 9.5], [134573, 10]]
        },
        '2018 - 2019': {
            resident: [[18200, 0], [37000, 19], [90000, 32.5], [180000, 37], [Infinity, 45]],
            nonResident: [[90000, 32.5], [180000, 37], [Infinity, 45]],
            medicare: 22398, lito: 'old', lmito: [255, 1080],
            help: [[51957, 2], [57730, 4], [64307, 4.5], [70882, 5], [74608, 5.5], [80198, 6], [86856, 6.5], [91426, 7], [100614, 7.5], [107214, 8]]
        },
        '2017 - 2018': {
            resident: [[18200, 0], [37000, 19], [87000, 32.5], [180000, 37], [Infinity, 45]],
            nonResident: [[87000, 32.5], [180000, 37], [Infinity, 45]],
            medicare: 21980, lito: 'old', lmito: null,
            help: OLD_HELP
        }
    };

    function lowIncomeOffset(scheme, income) {
        if (scheme === 'old') return income <= 37000 ? 445 : Math.max(0, 445 - 0.015 * (income - 37000));
        if (income <= 37500) return 700;
        if (income <= 45000) return 700 - 0.05 * (income - 37500);
        return Math.max(0, 325 - 0.015 * (income - 45000));
    }

    function lowMiddleIncomeOffset(offset, income) {
        if (!offset) return 0;
        if (income <= 37000) return offset[0];
        if (income <= 48000) return Math.min(offset[1], offset[0] + 0.075 * (income - 37000));
        if (income <= 90000) return offset[1];
        if (income < 126000) return offset[1] - 0.03 * (income - 90000);
        return 0;
    }

    // Medicare levy surcharge rate without private health: singles over $90,000 / $105,000 /
    // $140,000, families (a spouse or dependants; family income) over twice that, plus $1,500
    // for each dependant after the first.
    function surchargeRate(income, family, children) {
        var base = family ? 180000 + 1500 * Math.max(children - 1, 0) : 90000;
        var step = family ? 2 : 1;
        if (income > base + 50000 * step) return 1.5;
        if (income > base + 15000 * step) return 1.25;
        if (income > base) return 1;
        return 0;
    }

    function bracketLabel(from, to, rate) {
        var band = to === Infinity ? 'over $' + (from).toLocaleString('en-AU')
            : 'between $' + (from + 1).toLocaleString('en-AU') + ' - $' + to.toLocaleString('en-AU');
        return rate === 0 ? 'No tax on income ' + band : rate + 'c for every dollar ' + band;
    }

    // Pages/IncomeTaxCalculator.razor.cs: the gross salary is per the chosen period; the other
    // income, deductions and tax credits are yearly amounts. Taxable income is taxed at the
    // chosen year's resident or non-resident rates; without the tax-free threshold the first
    // band is taxed at the next band's rate. Residents get the low (and middle) income tax
    // offsets (never below nil tax) and the Medicare levy (halved or none with an exemption);
    // the surcharge applies without private health; the HECS loan repayment is a rate of the
    // whole taxable income. Each row shows yearly, monthly, fortnightly and weekly figures. The
    // chart splits the income into tax, Medicare (levy and surcharge) and take-home pay.
    window.incomeTaxCalculator = function () {
        var root = calcRoot('incomeTaxChart');
        if (!root) return;
        var canvas = document.getElementById('incomeTaxChart');
        var q = function (s) { return root.querySelector(s); };
        var res = q('.calc-results');
        var results = resultsOf(res, '.weekly, .fortnightly, .monthly, .annually, .marginal-percent, .explanation span[class^="bracket-"]');

        function row(selector, yearly) {
            var el = res.querySelector(selector);
            setText(el, ':scope > .weekly', money(yearly / 52));
            setText(el, ':scope > .fortnightly', money(yearly / 26));
            setText(el, ':scope > .monthly', money(yearly / 12));
            setText(el, ':scope > .annually', money(yearly));
        }

        function calculate() {
            results.reset();
            drawChart(canvas);
            var year = TAX_YEARS[radioByName(root, 'fin-year')];
            var resident = radioByName(root, 'resident') !== 'No';
            var brackets = resident ? year.resident.slice() : year.nonResident;
            if (resident && radioByName(root, 'tax-free-treshhold') === 'No') brackets[0] = [brackets[0][0], brackets[1][1]];

            // The bracket explanations follow the year and residency even without figures.
            for (var b = 0; b < 5; b++) {
                var div = res.querySelector('div.bracket.bracket-' + (b + 1));
                div.classList.toggle('hidden', b >= brackets.length);
                if (b < brackets.length) {
                    div.querySelector('span').textContent = bracketLabel(b ? brackets[b - 1][0] : 0, brackets[b][0], brackets[b][1]);
                }
            }

            var salary = readNumber(q('#income-amount'));
            var per = PER_YEAR[radioByName(root, 'frequency')];
            var read = function (id) { return readOptional(q('#' + id)); };
            var income = { 'capital-gains': read('capital-gains'), 'business-income': read('business-income'), 'rent-income': read('rental-income'),
                'dividends': read('dividends'), 'other-income': read('other-income'), 'allowances': read('allowances') };
            var deductions = { 'work-expenses': read('work-expenses'), 'work-travel': read('work-travel'), 'additional-super': read('additional-super'),
                'deductions': read('other-deductions'), 'losses': read('losses') };
            var spouse = read('spouse-income'), children = read('dependant-children'), credits = read('tax-credits');
            var all = [spouse, children, credits].concat(Object.values(income), Object.values(deductions));
            if (salary === null || isNaN(salary) || salary < 0 || !per || all.some(isNaN)) return;

            var gross = salary * per;
            var totalIncome = gross, totalDeductions = 0;
            Object.keys(income).forEach(function (k) { totalIncome += income[k]; });
            Object.keys(deductions).forEach(function (k) { totalDeductions += deductions[k]; });
            var taxable = Math.max(0, totalIncome - totalDeductions);

            var incomeTax = 0, marginal = brackets[0][1];
            brackets.forEach(function (band, i) {
                var from = i ? brackets[i - 1][0] : 0;
                var part = Math.max(0, Math.min(taxable, band[0]) - from) * band[1] / 100;
                if (taxable > from) marginal = band[1];
                incomeTax += part;
                res.querySelector('span.bracket-' + (i + 1)).textContent = money(part);
            });

            var lito = resident ? Math.min(lowIncomeOffset(year.lito, taxable), incomeTax) : 0;
            var lmito = resident ? Math.min(lowMiddleIncomeOffset(year.lmito, taxable), incomeTax - lito) : 0;
            var levy = 0, surcharge = 0;
            if (resident && radioByName(root, 'full-exempt') !== 'Yes') {
                levy = taxable <= year.medicare ? 0 : Math.min(0.02 * taxable, 0.1 * (taxable - year.medicare));
                if (radioByName(root, 'half-exempt') === 'Yes') levy /= 2;
            }
            if (resident && radioByName(root, 'private-health') !== 'Yes') {
                var family = spouse > 0 || children > 0;
                surcharge = surchargeRate(taxable + (family ? spouse : 0), family, children) / 100 * taxable;
            }
            var help = 0;
            if (radioByName(root, 'student-loan') === 'Yes') {
                year.help.forEach(function (step) { if (taxable >= step[0]) help = step[1] / 100 * taxable; });
            }
            var tax = Math.max(0, incomeTax - lito - lmito + levy + surcharge + help - credits);

            row('.pay', totalIncome - tax);
            row('.taxable-income', taxable);
            row('.base-salary', gross);
            Object.keys(income).forEach(function (k) { row('.taxable-income .' + k, income[k]); });
            Object.keys(deductions).forEach(function (k) { row('.taxable-income .' + k, deductions[k]); });
            row('.tax.total', tax);
            row('.income-tax', incomeTax);
            row('.tax .student-loan', help);
            row('.medicare', levy);
            row('.medicare-surcharge', surcharge);
            row('.LITO', lito);
            row('.LMITO', lmito);
            row('.tax .tax-credits', credits);
            res.querySelector('.marginal-percent').textContent = marginal + '%';
            drawChart(canvas, 'doughnut', ['Tax', 'Medicare', 'Take-home'], [{ data: [Math.max(tax - levy - surcharge, 0), levy + surcharge, totalIncome - tax] }]);
        }

        // Option sections open and close from their heading; "Advanced Options" opens or
        // closes all but the tax status.
        function showSection(section, open) {
            section.querySelector('.option-heading .heading').classList.toggle('active', open);
            section.querySelectorAll(':scope > .option-buttons:not(.option-heading)').forEach(function (r) { r.classList.toggle('hidden', !open); });
            var toggle = section.querySelector('.toggle-option');
            toggle.textContent = open ? 'Hide' : 'Show';
            toggle.classList.toggle('toggle-on', open);
            toggle.classList.toggle('toggle-off', !open);
        }
        var sections = Array.prototype.slice.call(root.querySelectorAll('.advanced-options'));
        sections.forEach(function (s) { showSection(s, s.querySelector('.option-heading .heading').classList.contains('active')); });
        root.addEventListener('click', function (e) {
            var heading = e.target.closest('.option-heading');
            if (heading) {
                var section = heading.closest('.advanced-options');
                showSection(section, !heading.querySelector('.heading').classList.contains('active'));
            } else if (e.target.closest('.extra-payment-toggle')) {
                var others = sections.filter(function (s) { return !s.classList.contains('tax-group'); });
                var open = others.some(function (s) { return !s.querySelector('.heading').classList.contains('active'); });
                others.forEach(function (s) { showSection(s, open); });
            }
        });
        radioRows(root, calculate);
        onInputs(root, calculate);
    };

    // (isHome, balances, payments, large balances, large payments, extra balances, extra
    // payments, extra point radii, isDmp): the application form's results chart. Nothing in the
    // portal calls it, so it is left as it is.
    window.applicationResultsGraph = function () { };

    // Controls/ShareButton.razor's inline onclick calls gtag(...); without Google Analytics
    // loaded it would be undefined, so a no-op stands in unless a real one exists.
    if (typeof window.gtag !== 'function') {
        window.gtag = function () { };
    }
})();

/*
 * Wraps browser JavaScript behind IJavascriptService. Most members pass their arguments straight
 * to a named global function through IJSRuntime and return the resulting ValueTask unchanged. A
 * few members read JSON back: Window and GetUserAgent deserialize the returned element into typed
 * objects and log them, and Share logs the raw reply. Geolocation takes two steps. GeoLocation
 * hands this instance to JavaScript and waits on a shared TaskCompletionSource, which
 * GeoLocationCallback completes when the script calls back.
 */
using System.Text.Json;
using Prilaren.Abstractions.Exceptions;
using Prilaren.Client.Interfaces;
using Jacko1394.Json;
using Microsoft.JSInterop;

namespace Prilaren.Client.Portal.Services;

public class JavascriptService : IJavascriptService
{
    private readonly IJSRuntime _js;
    private readonly ILogger _logger;
    /// <summary>
    /// Shared by GeoLocation and GeoLocationCallback. Each GeoLocation call replaces it, so a
    /// callback completes whichever source is current when the callback runs.
    /// </summary>
    private TaskCompletionSource<JSCoordinates> geoSource = new();

    public JavascriptService(ILogger<JavascriptService> logger, IJSRuntime javascript)
    {
        _js = javascript;
        _logger = logger;
    }

    public ValueTask Reload()
    {
        return _js.InvokeVoidAsync("location.reload");
    }

    public ValueTask SetClipboard(string text)
    {
        return _js.InvokeVoidAsync("navigator.clipboard.writeText", text);
    }

    public ValueTask<string> LoadClipboard()
    {
        return _js.InvokeAsync<string>("navigator.clipboard.readText");
    }

    /// <summary>
    /// The bytes travel to saveAsFile as a base64 string. For example, {1, 2, 3} arrives as "AQID".
    /// </summary>
    public ValueTask DownloadFileAs(string filename, byte[] data)
    {
        return _js.InvokeVoidAsync("saveAsFile", filename, Convert.ToBase64String(data));
    }

    /// <summary>
    /// isHome is a byte rather than a bool, so the script receives it as a number.
    /// </summary>
    public ValueTask ApplicationResultsGraph(byte isHome, double[] balanceCount, double[] paymentCount,
        double[] largeBalanceCount, double[] largePaymentCount, double[] extraBalanceCount, double[] extraPaymentCount,
        int[] extraPointRadius, bool isDmp)
    {
        return _js.InvokeVoidAsync("applicationResultsGraph", isHome, balanceCount, paymentCount, largeBalanceCount,
            largePaymentCount, extraBalanceCount, extraPaymentCount, extraPointRadius, isDmp);
    }

    public ValueTask ClearExpansionPanelErrors(string componentId)
    {
        return _js.InvokeVoidAsync("clearExpansionPanelErrors", componentId);
    }

    public ValueTask ScrollToWindowTop()
    {
        return _js.InvokeVoidAsync("scrollToWindowTop");
    }

    public ValueTask ScrollToBottom(string element)
    {
        return _js.InvokeVoidAsync("scrollToBottom", element);
    }

    public ValueTask ErrorNavigation()
    {
        return _js.InvokeVoidAsync("getFirstError");
    }

    public ValueTask NavigateTo(string element, int index, int offsetY, int offsetX)
    {
        return _js.InvokeVoidAsync("navigateTo", element, index, offsetY, offsetX);
    }

    public ValueTask ScrollableDivNavigateTo(string element, int index, int offsetY, int offsetX)
    {
        return _js.InvokeVoidAsync("scrollableDivNavigateTo", element, index, offsetY, offsetX);
    }

    /// <summary>
    /// A null goForward reaches the script as JavaScript null.
    /// </summary>
    public ValueTask NavigateToCard(string parentElement, bool? goForward)
    {
        return _js.InvokeVoidAsync("navigateToCard", parentElement, goForward);
    }

    public ValueTask DebtConsolidationCalculator()
    {
        return _js.InvokeVoidAsync("debtConsolidation");
    }

    public ValueTask BudgetCalculator()
    {
        return _js.InvokeVoidAsync("budgetCalculator");
    }

    public ValueTask CreditCardCalculator()
    {
        return _js.InvokeVoidAsync("creditCardCalculator");
    }

    public ValueTask IncomeTaxCalculator()
    {
        return _js.InvokeVoidAsync("incomeTaxCalculator");
    }

    public ValueTask RepaymentCalculator()
    {
        return _js.InvokeVoidAsync("repaymentCalculator");
    }

    public ValueTask TriggerClick(string element, int position)
    {
        return _js.InvokeVoidAsync("triggerClick", element, position);
    }

    public ValueTask MultiSelectCheckbox()
    {
        return _js.InvokeVoidAsync("multiSelectCheckbox");
    }

    public ValueTask CustomMenuHandler(string componentId)
    {
        return _js.InvokeVoidAsync("customMenuHandler", componentId);
    }

    public ValueTask ApplicationFormNavigation(string componentIds)
    {
        return _js.InvokeVoidAsync("applicationFormNavigation", componentIds);
    }

    public ValueTask ShowTabSlider(string[] identifiers)
    {
        return _js.InvokeVoidAsync("showTabSlider", identifiers);
    }

    public ValueTask MoveTabSlider(string[] identifiers)
    {
        return _js.InvokeVoidAsync("moveTabSlider", identifiers);
    }

    public ValueTask ExpandColumn(string tableClass)
    {
        return _js.InvokeVoidAsync("expandColumn", tableClass);
    }

    public ValueTask UpdateTabSlider(string tabBarId, string currentTabId, string updatedTabId)
    {
        return _js.InvokeVoidAsync("updateTabSlider", tabBarId, currentTabId, updatedTabId);
    }

    public ValueTask SelectGroupHandler(string componentId)
    {
        return _js.InvokeVoidAsync("selectGroupHandler", componentId);
    }

    public ValueTask MoveCarousel(int index, string element)
    {
        return _js.InvokeVoidAsync("moveCarousel", index, element);
    }

    public ValueTask ScrollToElementWithOffset(string elementId, int offset)
    {
        return _js.InvokeVoidAsync("scrollToElementWithOffset", elementId, offset);
    }

    public ValueTask ScrollToElementWithOffsetInDiv(string elementId, int offset)
    {
        return _js.InvokeVoidAsync("scrollToElementWithOffsetInDiv", elementId, offset);
    }

    public ValueTask<int> GetWindowWidth()
    {
        return _js.InvokeAsync<int>("getWindowWidth");
    }

    /// <summary>
    /// Calls window.open directly with the "_blank" target, so no helper script is involved, and
    /// the window handle it returns is discarded.
    /// </summary>
    public ValueTask OpenInNewTab(string url)
    {
        return _js.InvokeVoidAsync("open", url, "_blank");
    }

    public async Task<JSLocation> Window()
    {
        // The result is kept as a JsonElement and turned back into raw text so the FromJson
        // extension does the typed mapping. A null mapping, for example when the script returns
        // JSON null, raises a ReviveException instead of returning null.
        var obj = await _js.InvokeAsync<JsonElement>("getWindowLocation");
        var loc = obj.GetRawText().FromJson<JSLocation>() ??
                  throw new ReviveException("Unable to load window.location from JSInterop.");
        _logger.LogInformation(loc.ToJson());

        return loc;
    }

    public async Task<UserAgentData> GetUserAgent()
    {
        // Unlike Window, every failure here is absorbed. A script error, a deserialization
        // exception and a null result each log an error and return an empty UserAgentData, so
        // callers always get an object.
        try
        {
            var obj = await _js.InvokeAsync<JsonElement>("getUserAgentData");
            var navigator = obj.GetRawText().FromJson<UserAgentData>();
            if (navigator is null)
            {
                _logger.LogError("Unable to load UserAgentData from JSInterop.");
                return new UserAgentData();
            }

            _logger.LogInformation(navigator.ToJson());
            return navigator;
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Unable to load UserAgentData from JSInterop.");
            return new UserAgentData();
        }
    }

    public async Task Share(string text)
    {
        // JSInterop serializes shareData into an object for shareNative. The reply is only logged,
        // and nothing is returned to the caller.
        var shareData = new ShareData { Text = text };
        var obj = await _js.InvokeAsync<JsonElement>("shareNative", shareData);
        var navigator = obj.GetRawText() ?? throw new ReviveException("Unable to load share from JSInterop.");
        _logger.LogInformation(navigator);
    }

    public async Task<JSCoordinates> GeoLocation()
    {
        // A fresh source is created before the script runs, so this request's callback completes a
        // source that has not yet been completed.
        geoSource = new TaskCompletionSource<JSCoordinates>();
        // The reference lets getBlazorLocation call GeoLocationCallback on this same instance.
        var thisRef = DotNetObjectReference.Create(this);
        await _js.InvokeVoidAsync("getBlazorLocation", thisRef);
        // The InvokeVoidAsync call finishes when the script function returns, which need not be
        // when coordinates exist. The coordinates arrive through the callback, and this await
        // stays pending if the script never calls back.
        return await geoSource.Task;
    }

    /// <summary>
    /// The script must use this string, not the C# method name, when it invokes the callback, so
    /// changing the string breaks the call from JavaScript.
    /// </summary>
    [JSInvokable("GeoLocationCallback")]
    public void GeoLocationCallback(JsonElement json)
    {
        try
        {
            // Only the "coords" property is read. If it is missing, GetProperty throws
            // KeyNotFoundException, which is caught and handed to the awaiting GeoLocation caller
            // as its exception. A null FromJson result is passed to SetResult as it is.
            var loc = json.GetProperty("coords").GetRawText().FromJson<JSCoordinates>();

            geoSource.SetResult(loc);
        }
        catch (Exception ex)
        {
            geoSource.SetException(ex);
        }
    }
}

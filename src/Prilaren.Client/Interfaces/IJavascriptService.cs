/*
 * Puts browser-side script calls behind one interface: clipboard access, file download, scrolling
 * and navigating to elements, tab slider and carousel movement, calculator and results-graph
 * setup, and reads of window, geolocation and user-agent data. Most members return ValueTask.
 * Window, GeoLocation, GetUserAgent and Share return Task, and the three data reads return
 * nullable results that callers must check.
 */
namespace Prilaren.Client.Interfaces;

public interface IJavascriptService
{
	ValueTask ClearExpansionPanelErrors(string componentId);
	ValueTask Reload();
	ValueTask SetClipboard(string text);
	ValueTask<string> LoadClipboard();
	/// <summary>
	/// The file content crosses as a whole byte array, so the full payload is held in memory on the
	/// call.
	/// </summary>
	ValueTask DownloadFileAs(string filename, byte[] data);
	ValueTask ScrollToWindowTop();
	ValueTask ScrollToBottom(string element);
	ValueTask ErrorNavigation();
	ValueTask NavigateTo(string element, int index = 0, int offsetY = 0, int offsetX = 0);
	ValueTask ScrollableDivNavigateTo(string element, int index = 0, int offsetY = 0, int offsetX = 0);
	ValueTask NavigateToCard(string parentElement, bool? goForward);
	ValueTask DebtConsolidationCalculator();
	ValueTask BudgetCalculator();
	ValueTask CreditCardCalculator();
	ValueTask IncomeTaxCalculator();
	ValueTask RepaymentCalculator();
	/// <summary>
	/// Takes six double series, one int array of point radii, and two flags, one of them typed as a
	/// byte.
	/// </summary>
	ValueTask ApplicationResultsGraph(byte isHome,
		double[] balanceCount, double[] paymentCount, double[] largeBalanceCount, double[] largePaymentCount,
		double[] extraBalanceCount, double[] extraPaymentCount, int[] extraPointRadius, bool isDmp);
	ValueTask TriggerClick(string element, int position = 0);
	ValueTask MultiSelectCheckbox();
	ValueTask CustomMenuHandler(string componentId);
	ValueTask ApplicationFormNavigation(string componentIds);
	ValueTask ShowTabSlider(string[] identifiers);
	ValueTask MoveTabSlider(string[] identifiers);
	ValueTask ExpandColumn(string tableClass);
	/// <summary>
	/// Returns a value, unlike the other layout calls, so callers can branch on the width.
	/// </summary>
	ValueTask<int> GetWindowWidth();
	ValueTask UpdateTabSlider(string tabBarId, string currentTabId, string updatedTabId);
	ValueTask SelectGroupHandler(string componentId);
	ValueTask MoveCarousel(int index, string element);
	ValueTask ScrollToElementWithOffset(string elementId, int offset);
	ValueTask ScrollToElementWithOffsetInDiv(string elementId, int offset);
	Task<JSLocation?> Window();
	Task<JSCoordinates?> GeoLocation();
	Task<UserAgentData?> GetUserAgent();
	ValueTask OpenInNewTab(string url);
	Task Share(string text);
}

/*
 * Declares the UI-facing services of the client: the current and base route, page navigation,
 * messages graded by OkayLevel, yes/no dialogs that return the user's choice, a notification
 * dialog and parsing of query parameters.
 */
using Microsoft.AspNetCore.Components;
using Prilaren.Client.Models;

namespace Prilaren.Client.Interfaces;
public interface IApplicationService
{
	public Uri CurrentRoute { get; }
	public Uri BaseRoute { get; }
	public Task NavigateToPageAsync(string url);
	/// <summary>
	/// Exception messages default to Error severity, while plain text messages default to OK.
	/// </summary>
	Task DisplayMessage(Exception exception, string? message = null, OkayLevel severity = OkayLevel.Error);
	Task DisplayMessage(string message, OkayLevel severity = OkayLevel.OK);
	Task<bool> AskYesNoQuestion(string title, string message, string yes, string no = "Cancel", bool isStacked = false, bool disableBackdropClick = false);
	Task<bool> AskYesNoQuestion(string message, string yes, string no = "Cancel");
	Task NotificationDialog(string title, string content, string? closeText = null, EventCallback? eventCallback = null);
	public Dictionary<string, string> GetQueryParameters();
}

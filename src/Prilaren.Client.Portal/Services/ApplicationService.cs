/*
 * Puts the Blazor navigation manager and the MudBlazor dialog and snackbar services behind one
 * service, so callers can show toasts, ask confirmation questions and navigate. The exception
 * overload of DisplayMessage logs the error, builds the toast text and passes it to the string
 * overload. The string overload picks the snackbar severity and logs the text at information
 * level. The dialog helpers log any failure before it leaves the method.
 */
using Prilaren.Abstractions.Exceptions;
using Prilaren.Client.Interfaces;
using Prilaren.Client.Models;
using Prilaren.Client.Portal.Components;
using Grpc.Core;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using MudBlazor;
namespace Prilaren.Client.Portal.Services;

public class ApplicationService : IApplicationService
{
    private readonly ILogger _logger;
    private readonly ISnackbar _toast;
    private readonly IDialogService _dialog;
    private readonly NavigationManager _navigation;

    public Uri CurrentRoute => new(_navigation.Uri);
    public Uri BaseRoute => new(_navigation.BaseUri);

    public ApplicationService(ILogger<ApplicationService> logger, NavigationManager navigationManager, IDialogService dialogService, ISnackbar snackbar)
    {
        _navigation = navigationManager;
        _dialog = dialogService;
        _toast = snackbar;
        _logger = logger;
    }

    public Task DisplayMessage(string message, OkayLevel severity = OkayLevel.OK)
    {
        // Maps the app's levels onto snackbar severities; OK shows as Info, and any other unlisted
        // value falls to Normal.
        Severity snackbarSeverity = severity switch
        {
            OkayLevel.Error => Severity.Error,
            OkayLevel.OK => Severity.Info,
            OkayLevel.Warning => Severity.Warning,
            OkayLevel.Success => Severity.Success,
            _ => Severity.Normal
        };

        _toast.Add(message, snackbarSeverity); 
        _logger.LogInformation(message);

        return Task.CompletedTask;
    }

    public Task DisplayMessage(Exception exception, string? message = null, OkayLevel severity = OkayLevel.Error)
    {
        if (exception is RpcException rpc)
        {
            // An Unknown status shows the detail alone, while other codes are prefixed, e.g.
            // NotFound with detail "no user" becomes "NotFound - no user".
            string errMessage = rpc.Status.StatusCode == StatusCode.Unknown
                ? rpc.Status.Detail
                : $"{rpc.Status.StatusCode} - {rpc.Status.Detail}";

            // Removes these handler and exception-name fragments so the toast reads as a plain
            // message.
            errMessage = errMessage
                .Replace("Exception was thrown by handler.", string.Empty)
                .Replace("ReviveException:", string.Empty)
                .Replace("Exception:", string.Empty);

            if (message is not null)
            {
                // A caller message goes in front of the server text rather than replacing it.
                errMessage = $"{message} {errMessage}";
            }

            _logger.LogWarning(exception, exception.Message);
            return DisplayMessage(errMessage, severity);
        }
        else if (exception is ReviveException re)
        {
            // For ReviveException the message argument is ignored and the exception's own text is
            // shown.
            _logger.LogWarning(re, re.Message);
            return DisplayMessage(re.Message, severity);
        }

        // Any other exception is logged as an error, and a caller message, when given, replaces
        // the exception text.
        _logger.LogError(exception, exception.Message);
        return DisplayMessage(message ?? exception.Message, severity);
    }

    public async Task<bool> AskYesNoQuestion(string title, string message,
                                             string yes, string no = "Cancel", 
                                             bool isStacked = false, bool disableBackdropClick = false)
    {
        try
        {
            var dialog = await _dialog.ShowAsync<ConfirmationDialog>(title,

                new DialogParameters
                {
                    ["Title"] = title,
                    ["Message"] = message,
                    ["YesButtonText"] = yes,
                    ["NoButtonText"] = no,
                    ["StackButtons"] = isStacked
                },

                new DialogOptions
                {
                    BackdropClick = !disableBackdropClick
                });

            var result = await dialog.Result;
            // Only a boolean true in the result data counts as yes; a cancelled dialog or any
            // other data gives false.
            return result.Data is bool data && data;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Dialog Box Error");
            // Rethrows unchanged after logging, while the shorter overload wraps the failure in a
            // ReviveException.
            throw;
        }
    }

    public async Task<bool> AskYesNoQuestion(string message, string yes, string no = "Cancel")
    {
        try
        {
            var dialog = await _dialog.ShowAsync<ConfirmationDialog>(null,

                new DialogParameters
                {
                    ["Message"] = message,
                    ["YesButtonText"] = yes,
                    ["NoButtonText"] = no,
                });

            var result = await dialog.Result;
            return result.Data is bool data && data;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, ex.Message);
            throw new ReviveException($"Dialog Box Error: {ex.Message}");
        }
    }

    public async Task NotificationDialog(string? title = null, string? content = null, string? closeText = null, EventCallback? eventCallback = default)
    {
        try
        {
            // The task ends once the dialog is shown, not when it closes; the optional callback
            // reaches the dialog as its OnClose parameter.
            await _dialog.ShowAsync<NotificationDialog>(null,

                new DialogParameters
                {
                    ["Title"] = title,
                    ["Content"] = content,
                    ["CloseText"] = closeText,
                    ["OnClose"] = eventCallback
                }
            );
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, ex.Message);
            throw new ReviveException($"Dialog Box Error: {ex.Message}");
        }
    }


    public Task NavigateToPageAsync(string url)
    {
        // Adds a leading slash so the route resolves from the app root, e.g. "orders/7" becomes
        // "/orders/7".
        var baseUrl = "/" + url;

        // No forced reload and no history replacement, so the move stays inside the running app
        // and adds a history entry.
        _navigation.NavigateTo(baseUrl, false, false);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Splits the current query into name/value pairs, unescaping values but not names, and drops
    /// any part without exactly one '='. For "?id=5&amp;flag&amp;q=a%20b" the result is id → "5"
    /// and q → "a b". Names compare ignoring case, so a name repeated as id and ID makes
    /// ToDictionary throw.
    /// </summary>
    public Dictionary<string, string> GetQueryParameters() => new Uri(_navigation.Uri).Query.TrimStart('?')
                                                                                            .Split('&', StringSplitOptions.RemoveEmptyEntries)
                                                                                            .Select(part => part.Split('='))
                                                                                            .Where(part => part.Length == 2)
                                                                                            .ToDictionary(split => split[0], 
                                                                                                          split => Uri.UnescapeDataString(split[1]), 
                                                                                                          StringComparer.OrdinalIgnoreCase);
}

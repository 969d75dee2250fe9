/*
 * Sends a password-reset request for the entered credentials. RequestResetLink acts only when
 * ForgotValidator accepts the form, then calls StartResetPassword. Whether that call succeeds or
 * throws, the user ends up on the login page with the same neutral message.
 */
using Prilaren.Abstractions.Dtos;
using Prilaren.Client.Models;
using Prilaren.Client.ViewModels;
using Prilaren.Client.Portal.FormViewModels;
using MvvmHelpers;
using Prilaren.Client.Services;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace Prilaren.Client.Portal.ViewModels;

public class ForgotViewModel : BaseReviveViewModel
{
    public LoginDto Credentials { get; } = new LoginDto(string.Empty, string.Empty);
    public FluentValidator<ForgotPasswordValidator> ForgotValidator { get; [param: AllowNull] set; } = new();

    public ForgotViewModel(AllServices services) : base(services)
    {
        IsBusy = false;
    }

    protected override Task Reload()
    {
        return Task.CompletedTask;
    }

    public async Task RequestResetLink()
    {
        // An invalid form returns without setting IsBusy or calling the server.
        if (ForgotValidator.Validate())
        {
            IsBusy = true;
            try
            {
                await _services.AccountClient.StartResetPassword(Credentials);
            }
            catch (Exception ex)
            { 
                // A failed request shows the error first, and the finally block still runs.
                await _services.App.DisplayMessage(ex, severity: OkayLevel.Error);
            }
            finally
            {
                // Navigation and the message run after success and after failure, so the closing
                // message never reveals whether an account exists.
                IsBusy = false;
                await _services.App.NavigateToPageAsync("login");
                await _services.App.DisplayMessage("If you have an account with us, a reset link was sent to your email.");
            }
        }
    }
}

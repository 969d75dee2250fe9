/*
 * Admin-only page code for changing the account's password. A command toggles whether the password
 * form is shown. ChangePassword checks the three fields, then sends the old and new password
 * through the account client. On success it clears the fields and hides the form; any exception is
 * shown as an error message, and IsBusy stays set for the whole request.
 */
using Prilaren.Abstractions.Dtos;
using Prilaren.Client.Models;
using Prilaren.Client.Portal.Layouts;
using Prilaren.Client.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using MudBlazor;
using MvvmHelpers.Commands;
using System.Windows.Input;

namespace Prilaren.Client.Portal.AdminPages
{
    [Authorize(Roles = "admin")]
    [Layout(typeof(AdminLayout))]
    [Route("/admin/manageaccount")]
    public partial class Account
    {
        private bool IsBusy { get; set; }
        private bool ChangingPassword { get; set; }

        private string PasswordOld { get; set; } = string.Empty;
        private string PasswordNew { get; set; } = string.Empty;
        private string PasswordNewTwo { get; set; } = string.Empty;

        private ICommand PresentPasswordCommand { get; }

        public Account()
        {
            PresentPasswordCommand = new Command(() =>
            {
                // Each call flips visibility, and StateHasChanged asks the page to re-render so
                // the form appears or disappears.
                ChangingPassword = !ChangingPassword;

                StateHasChanged();
            });
        }

        private async Task ChangePassword()
        {
            // Whitespace-only input counts as blank, so "  " is rejected before any request is
            // sent.
            if(string.IsNullOrWhiteSpace(PasswordOld) || string.IsNullOrWhiteSpace(PasswordNew) || string.IsNullOrWhiteSpace(PasswordNewTwo))
            {
                await services.App.DisplayMessage("Password field blank.", OkayLevel.Warning);
                return;
            }

            // The comparison is ordinal and case-sensitive, so "Abc" and "abc" do not match.
            if(PasswordNew != PasswordNewTwo)
            {
                await services.App.DisplayMessage("New Passwords do not match.", OkayLevel.Warning);
                return;
            }

            IsBusy = true;
            try
            {
                LoginDto dto = new(PasswordOld, PasswordNew);
                await services.AccountClient.ChangePassword(dto);

                // The fields are cleared only after the call returns. On an exception they keep
                // their values, so the user can retry.
                PasswordOld = string.Empty;
                PasswordNew = string.Empty;
                PasswordNewTwo = string.Empty;

                ChangingPassword = false;

                await services.App.DisplayMessage("Password successfully updated.", OkayLevel.Success);
            }
            catch (Exception ex)
            {
                await services.App.DisplayMessage(ex, null, OkayLevel.Error);
            }
            finally
            {
                // Runs whether the request succeeded or threw, so the page never stays busy.
                IsBusy = false;
            }
        }
    }
}

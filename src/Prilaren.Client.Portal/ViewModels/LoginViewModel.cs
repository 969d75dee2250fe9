/*
 * Drives a staged login. PerformLogin first checks the email alone and, depending on the reply,
 * starts SMS two-factor, shows an account-not-found link, or reveals the password field; a second
 * call then validates the password and branches on the returned roles. StartTwoFA and FinishTwoFA
 * share TwoFaSwitch, TwoFactorCode and Credentials, so the channel set before a start decides what
 * FinishTwoFA checks. Reload skips the form when a token is already stored and routes by role. The
 * remaining members toggle password visibility, log in a tester against a chosen tenant, and show
 * a help dialog.
 */
using Prilaren.Abstractions;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Exceptions;
using Prilaren.Client.Models;
using Prilaren.Client.Portal.FormViewModels;
using Prilaren.Client.Services;
using Prilaren.Client.ViewModels;
using Jacko1394.Json;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using MudBlazor;
using System.Diagnostics.CodeAnalysis;
using System.Security.Claims;

namespace Prilaren.Client.Portal.ViewModels
{
    public class LoginViewModel : BaseReviveViewModel
    {
        /// <summary>
        /// Set when the email check returns a role entry instead of phone confirmation;
        /// CreateAccountLink then holds that entry.
        /// </summary>
        public bool AccountNotFound { get; private set; }

        public string CreateAccountLink { get; private set; } = "https://assessment.example/online-assessment-form";

        /// <summary>
        /// Moves PerformLogin from the email-check stage to the password stage. This class only
        /// ever sets it to true and never clears it.
        /// </summary>
        public bool ShowPasswordField { get; private set; }

        public string TwoFactorCode { get; set; } = string.Empty;

        /// <summary>
        /// Channel chosen for the code: SMS for phone-confirmed users and Email for admin and
        /// creditor roles. IsTermsOrCodeInvalid uses it to decide whether accepted terms are also
        /// required.
        /// </summary>
        public TwoFactorType TwoFaSwitch { get; protected set; }

        public LoginDto Credentials { get; } = new(string.Empty, string.Empty);

        public FluentValidator<PasswordValidator> PasswordValidator { get; [param: AllowNull] set; } = new();

        public bool ShowTesterUI { get; set; }

        public InputType PasswordInput { get; private set; } = InputType.Password;

        public string PasswordIcon { get; private set; } = "fa-solid fa-eye-slash";

        public bool ShowPassword { get; private set; }

        /// <summary>
        /// Must be true on the Email channel before FinishTwoFA will submit the code.
        /// </summary>
        public bool AcceptedCreditorTerms { get; set; }

        public LoginViewModel(AllServices services) : base(services)
        {

        }

        /// <summary>
        /// With a stored token, routes in priority order: admin, then creditor, then a user with a
        /// phone and Verified credentials who is sent to SMS two-factor, else the summary page.
        /// Without a token it only clears IsBusy.
        /// </summary>
        protected override Task Reload()
        {
            if (_services.JwtStore.HasToken)
            {
                _services.Logger.LogInformation("LoginViewModel Reload HasToken");

                ClaimsPrincipal user = _services.JwtStore.GetCurrentUser();

                if (user.IsInRole(CurrentRole.admin.ToString()))
                {
                    return _services.Users.NavigateAdmin(user);
                }

                if (user.IsInRole(CurrentRole.creditor.ToString()))
                {
                    return _services.App.NavigateToPageAsync("accounts/debt-agreements");
                }

                // A non-empty phone and a Verified credentials state are both needed before SMS
                // two-factor starts from a stored session.
                if (!string.IsNullOrEmpty(Store.Contact?.Phone) && Store.CredentialsSetup == CredentialsSetup.Verified)
                {
                    TwoFaSwitch = TwoFactorType.SMS;

                    return StartTwoFA();
                }

                return _services.App.NavigateToPageAsync("summary");
            }
            _services.Logger.LogInformation($"LoginViewModel Reload");

            IsBusy = false;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Starts the login process. Retrieves the email address from the credentials and checks if the user can skip the password step.
        /// If the user can skip the password step, initiates a two-factor authentication (2FA) start process.
        /// Otherwise shows the create-account link when no account is found, or asks for the password.
        /// Once the password field is shown, validates the password and continues the login according to the user's role.
        /// </summary>
        public virtual async Task PerformLogin()
        {
            if (!ShowPasswordField)
            {
                IsBusy = true;

                try
                {
                    TwoFADto canSkipPasswordDto = await _services.AccountClient.CanSkipPassword(new TokenDto(Credentials.Email!));

                    if (canSkipPasswordDto.PhoneNumberConfirmed)
                    {
                        _services.Logger.LogWarning("Reached TwoFAStart Skip Pwd");

                        TwoFaSwitch = TwoFactorType.SMS;
                        await StartTwoFA();
                    }
                    else
                    {
                        // When the phone isn't confirmed, the first Roles entry is taken as the
                        // link to show. A null or empty Roles list moves on to the password stage
                        // instead.
                        string? error = canSkipPasswordDto.Roles?.FirstOrDefault();

                        if (error != null)
                        {
                            CreateAccountLink = error;
                            AccountNotFound = true;
                        }
                        else
                        {
                            ShowPasswordField = true;
                            await _services.App.DisplayMessage("Please enter your password.");
                        }
                    }
                }
                catch (Exception e)
                {
                    await _services.App.DisplayMessage(e);
                }
                finally
                {
                    IsBusy = false;
                }

                return;
            }

            // Copies the password into ConfirmPassword so the confirm field matches the password
            // when validation runs.
            Credentials.ConfirmPassword = Credentials.Password;

            if (PasswordValidator.Validate())
            {
                IsBusy = true;

                try
                {
                    // Call the login command with the username and password
                    TwoFADto? login = await _services.AccountClient.PartialLogin(Credentials);

                    // A missing Roles list is thrown as an exception and shown through the catch.
                    // Tester is checked before admin and creditor, so a user holding both logs in
                    // directly without two-factor.
                    if (login.Roles != null)
                    {
                        if (login.Roles.Contains(CurrentRole.tester.ToString()))
                        {
                            // Tester accounts complete a full login and then see the tester UI
                            // instead of a two-factor step.
                            TokenDto? token = await _services.AccountClient.Login(Credentials);

                            await _services.Users.Login(token);

                            ShowTesterUI = true;
                        }
                        else if (login.Roles.Contains(CurrentRole.admin.ToString()) || login.Roles.Contains(CurrentRole.creditor.ToString()))
                        {
                            TwoFaSwitch = TwoFactorType.Email;
                            await StartTwoFA();
                        }
                        else if (login.PhoneNumberConfirmed)
                        {
                            _services.Logger.LogWarning("Reached TwoFAStart");

                            TwoFaSwitch = TwoFactorType.SMS;
                            await StartTwoFA();
                        }
                        else
                        {
                            // Users with no tester, admin or creditor role and no confirmed phone
                            // log in with the password alone.
                            TokenDto? client = await _services.AccountClient.Login(Credentials);

                            await _services.Users.Login(client);
                        }
                    }
                    else
                    {
                        _services.Logger.LogWarning("Failed at Details. Role check");

                        throw new ReviveException("User Role could not be found");
                    }
                }
                catch (Exception e)
                {
                    await _services.App.DisplayMessage(e);
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Asks the server to send a code. Errors are shown, not rethrown, so callers carry on as
        /// if the start succeeded.
        /// </summary>
        public virtual async Task StartTwoFA()
        {
            IsBusy = true;

            try
            {
                await _services.AccountClient.StartTwoFactor(new UpdateDetailsRequestDto() { Email = Credentials.Email, Password = Credentials.Password, Number = Store.Contact?.Email });
            }
            catch (Exception e)
            {
                await _services.App.DisplayMessage(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        public virtual async Task FinishTwoFA()
        {
            if (IsTermsOrCodeInvalid())
            {
                await _services.App.DisplayMessage("Please accept the Terms of Use and enter your 2FA code.", OkayLevel.OK);
                return;
            }

            IsBusy = true;

            try
            {
                // Falls back to the stored contact's email when the form email is blank, as on the
                // Reload path where the form was never filled.
                string? login = string.IsNullOrWhiteSpace(Credentials.Email) ? Store.Contact?.Email : Credentials.Email;
                TokenDto token = await _services.AccountClient.Finish2FALogin(new UpdateDetailsRequestDto() { Email = login, Password = Credentials.Password, Number = TwoFactorCode });

                // Login runs before the analytics event, so a failed login throws past the event
                // and skips it.
                await _services.Users.Login(token);

                await _services.SendGAEvent(ReviveEvents.Login);
            }
            catch (Exception e)
            {
                await _services.App.DisplayMessage(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Returns true when the code isn't exactly six characters, and on the Email channel also
        /// when terms aren't accepted. For example, 12345 on SMS gives true, and 123456 on Email
        /// without accepted terms also gives true.
        /// </summary>
        public virtual bool IsTermsOrCodeInvalid()
        {
            return TwoFaSwitch switch
            {
                TwoFactorType.Email => !AcceptedCreditorTerms || TwoFactorCode.Length != 6,
                _ => TwoFactorCode.Length != 6,
            };
        }

        /// <summary>
        /// Gets a token for the given tenant, stores it, refreshes dashboard data, logs the store
        /// as JSON, and only then opens the summary page, so the dashboard is loaded before
        /// navigation.
        /// </summary>
        public async Task LoginTestFinish(GarraVio tenant)
        {
            IsBusy = true;

            try
            {
                TokenDto token = await _services.AccountClient.LoginTest(new() { Company = tenant });

                await _services.Users.OpenAndSaveJWT(token);

                await _services.Users.RefreshDashboard();

                _services.Logger.LogWarning(Store.ToJson()!);

                await _services.App.NavigateToPageAsync("summary");
            }
            catch (Exception e)
            {
                await _services.App.DisplayMessage(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Flips between hidden and shown, always changing the icon and input type together with
        /// ShowPassword.
        /// </summary>
        public void TogglePasswordVisible()
        {
            if (ShowPassword)
            {
                ShowPassword = false;
                PasswordIcon = "fa-solid fa-eye-slash";
                PasswordInput = InputType.Password;
                return;
            }

            ShowPassword = true;
            PasswordIcon = "fa-solid fa-eye";
            PasswordInput = InputType.Text;
        }

        /// <summary>
        /// Shows a fixed help message whose contact link is HTML markup embedded in the
        /// notification text.
        /// </summary>
        public Task OpenCantLoginNotificationDialog()
        {
            return _services.App.NotificationDialog("Can't Login", $"{"Check your email or try resetting your password.\nIf no luck, please contact us at "}" +
                $"<a style=\"font-size:15px\" href=\"mailto:partner@support.example\">partner@support.example</a>" +
                $" and we will check your details and arrange to get you logged in.");
        }
    }
}

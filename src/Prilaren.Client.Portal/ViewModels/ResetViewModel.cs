/*
 * Handles the password-reset page. Reload turns the link parameter into an email and token: it
 * Base64Url-decodes the parameter, then parses it as JSON into a ResetPasswordDto. Any failure
 * there sends the user to the login page with a warning. PerformLogin overrides the login action
 * to finish the reset with the new password and then log in with it. It starts SMS two-factor when
 * the phone number is confirmed and logs in directly otherwise.
 */
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Exceptions;
using Prilaren.Client.Models;
using Prilaren.Client.Services;
using Jacko1394.Json;
using Microsoft.Extensions.Logging;
using Microsoft.IdentityModel.Tokens;
using ProtoBuf.Grpc;

namespace Prilaren.Client.Portal.ViewModels;

public class ResetViewModel : LoginViewModel
{
    /// <summary>
    /// Must be set before Reload runs; a null value is treated as a broken link.
    /// </summary>
    public string ResetLinkParameter { private get; set; }

    private string ResetToken { get; set; }

    public ResetViewModel(AllServices services) : base(services)
    {
    }

    protected override async Task Reload()
    {
        IsBusy = true;

        try
        {
            if (ResetLinkParameter is null)
                throw new ReviveException("Reset Link Parameter is blank");

            // Malformed Base64Url or JSON throws here and lands in the catch like the blank-field
            // checks.
            var decoded = Base64UrlEncoder.Decode(ResetLinkParameter);

            var resetPasswordDto = decoded.FromJson<ResetPasswordDto>();

            if (resetPasswordDto.Email is null)
                throw new ReviveException("Reset token Email is blank");
            if (resetPasswordDto.Token is null)
                throw new ReviveException("Reset Token is blank");

            Credentials.Email = resetPasswordDto.Email;
            ResetToken = resetPasswordDto.Token;
        }
        catch (Exception e)
        {
            await _services.App.NavigateToPageAsync("login");
            await _services.App.DisplayMessage("Reset link has expired. Please try forgot password again after 1 minute.", OkayLevel.Warning);
            _services.Logger.LogError(e, "Reset Reload");
        }
        finally
        {
            IsBusy = false;
        }
    }

    public override async Task PerformLogin()
    {
        // Only the password is validated; if it fails, nothing else happens and IsBusy stays
        // unchanged.
        if (PasswordValidator.Validate())
        {
            IsBusy = true;

            try
            {
                var reset = new ResetPasswordDto
                {
                    Email = Credentials.Email,
                    Token = ResetToken,
                    NewPassword = Credentials.Password
                };

                await _services.AccountClient.FinishResetPassword(reset);
                await _services.App.DisplayMessage("Password has been updated.", OkayLevel.Success);
                // Credentials.Password is the new password sent above, so this partial login uses
                // it.
                var twoFaDto = await _services.AccountClient.PartialLogin(Credentials);  // Logs in with new password

                // Missing roles are treated as unauthorized, and the exception is shown by the
                // catch below.
                if (twoFaDto.Roles is null)
                    throw new ReviveException("JWT token role unauthorized.");

                if (twoFaDto.PhoneNumberConfirmed)  // Verify if user has verified number before
                {
                    // StartTwoFA is called with the switch already set to SMS.
                    TwoFaSwitch = TwoFactorType.SMS;
                    await StartTwoFA();
                }
                else
                {
                    // A number that was never confirmed skips two-factor; the full login token
                    // goes straight to the user service.
                    var token = await _services.AccountClient.Login(Credentials);
                    await _services.Users.Login(token);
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
}

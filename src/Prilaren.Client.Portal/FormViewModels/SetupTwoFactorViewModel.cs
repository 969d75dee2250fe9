/*
 * Drives the phone two-factor set-up page. On reload it checks the stored contact's phone number
 * and asks the account service to text a verification code. The user can then resend the code or
 * switch to a new ten-digit number, and finishes by submitting the code together with the
 * ID-sharing consent. Each action holds IsBusy for its duration and shows any exception through
 * the app's message display instead of throwing. A successful finish marks the store's phone as
 * confirmed and logs in with the login the service returns.
 */
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Exceptions;
using Prilaren.Abstractions.Extensions;
using Prilaren.Client.Portal.ViewModels;
using Prilaren.Client.Services;

using Jacko1394.Json;

namespace Prilaren.Client.Portal.FormViewModels;

public class SetupTwoFactorViewModel : LoginViewModel
{
    public SetupTwoFactorViewModel(AllServices services) : base(services)
    {
        // The view model starts busy so the page shows a loading state until Reload's finally
        // clears it.
        IsBusy = true;
    }

    /// <summary>
    /// Holds the new number typed in while IsChangePhoneNo is true.
    /// </summary>
    public string ChangePhoneNumber { get; set; }
    public bool IsChangePhoneNo { get; set; }
    public bool AcceptedIdSharingTerms { get; set; }

    protected override async Task Reload()
    {
        IsBusy = true;
        try
        {
            var phoneNumber = Store.Contact?.Phone;
            if (phoneNumber is not null)
            {
                // Numbers beginning with "+" are sent as they are. Any other number must be
                // exactly ten digits, so "5551234567" passes while "555-123-4567" fails the digit
                // check.
                if (!phoneNumber.StartsWith("+", StringComparison.OrdinalIgnoreCase))
                {
                    if (phoneNumber.Length != 10)
                    {
                        throw new ReviveException($"Phone number must be 10 digits.");
                    }
                    if (!phoneNumber.All(Char.IsDigit))
                    {
                        throw new ReviveException($"Phone number must only contain 0 - 9 digits.");
                    }
                }
                await _services.AccountClient.StartPhoneVerification(new TokenDto(phoneNumber));
            }
            else
            {
                throw new ReviveException("Phone number is blank.");
            }
        }
        catch (Exception e)
        {
            await _services.App.DisplayMessage(e);
            // This logging runs for any failure, including one from the service call, and writes
            // the whole store as JSON.
            _services.Logger.LogRaygun("Set Password SendSMSCode - Phone number is null", Store.ToJson());
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Sends the phone check's code to the contact's number, as Reload does: again on "Send Another
    /// Code", and to the new number after a change of number.
    /// </summary>
    public override async Task StartTwoFA()
    {
        IsBusy = true;
        try
        {
            await _services.AccountClient.StartPhoneVerification(new TokenDto(Store.Contact?.Phone));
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

    public override async Task FinishTwoFA()
    {
        // An incomplete form is rejected before any service call, and IsBusy is never set on this
        // path.
        if (IsTermsOrCodeInvalid() || Store.Contact?.Phone is null)
        {
            await _services.App.DisplayMessage("Please accept the Terms of Use and enter your 2FA code.", Client.Models.OkayLevel.Warning);
            return;
        }

        IsBusy = true;
        try
        {
            var login = await _services.AccountClient.FinishPhoneNoVerification(new()
            {
                NewPhoneNumber = Store.Contact.Phone,
                Code = TwoFactorCode,
                IdConsentGranted = AcceptedIdSharingTerms
            });
            Store.IsPhoneNumberConfirmed = true;
            // The guard above requires AcceptedIdSharingTerms to be true, so this matches the
            // consent just sent.
            Store.IdConsentGranted = true;
            await _services.App.DisplayMessage($"You have successfully verified your identity.");
            // Stored credentials are cleared before logging in with the login returned by
            // verification, whose JWT replaces the set-up one (clearing it first would sign the
            // page out, and the router would send to the login page mid-way).
            await _services.Users.Credentials.Clear();
            await _services.Users.Login(login);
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

    public async Task UpdatePhoneNumber()
    {
        IsBusy = true;
        try
        {
            // A null ChangePhoneNumber makes the comparison null != 10, which is true, so it gets
            // the ten-digit message. Unlike in Reload, a number prefixed with "+" is rejected
            // here.
            if (ChangePhoneNumber?.Length != 10)
            {
                throw new ReviveException($"New phone number must be 10 digits.");
            }
            if (!ChangePhoneNumber.All(Char.IsDigit))
            {
                throw new ReviveException($"New phone number must only contain 0 - 9 digits.");
            }
            if (Store.Contact != null)
            {
                Store.Contact.Phone = ChangePhoneNumber;
                // StartTwoFA shows its own errors and returns normally, so the change form closes
                // either way, and its finally has already cleared IsBusy.
                await StartTwoFA();
                IsChangePhoneNo = false;
            }
            else
            {
                throw new ReviveException($"Contact data not found");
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
    public override bool IsTermsOrCodeInvalid()
    {
        // The code must be exactly six characters and the terms accepted, so "12345" with the
        // terms accepted is still invalid.
        return TwoFactorCode.Length != 6 || !AcceptedIdSharingTerms;
    }
}

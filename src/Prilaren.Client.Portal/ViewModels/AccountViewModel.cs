using System.Windows.Input;
using Prilaren.Abstractions;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.UI;
using Prilaren.Client.Models;
using Prilaren.Client.Services;
using MvvmHelpers;
using MvvmHelpers.Commands;

namespace Prilaren.Client.ViewModels;

/// <summary>
/// The customer's account details: contact details, password and phone changes, and the FAQs shown
/// beside them. Each change re-renders the page through RunStateHasChanged.
/// </summary>
public class AccountViewModel : BaseReviveViewModel
{
    /// <summary>
    /// Reading ContactDetails creates and stores an empty contact when the store has none, so
    /// bindings never see null.
    /// </summary>
    public ContactDto ContactDetails => Store.Contact ??= new();

    public ObservableRangeCollection<Faq> FAQs { get; } = [];

    public bool ChangingPassword { get; set; }
    public bool ChangingPhone { get; set; }
    public bool EditPhone { get; set; }

    public string PasswordOld { get; set; } = string.Empty;
    public string PasswordNew { get; set; } = string.Empty;
    public string PasswordNewTwo { get; set; } = string.Empty;
    public string PhoneCode { get; set; } = string.Empty;

    public ICommand PresentPasswordCommand { get; }
    public ICommand UpdatePhoneCommand { get; }
    public ICommand UpdateEmailCommand { get; }
    public ICommand UpdateAddressCommand { get; }
    public ICommand ChangePasswordCommand { get; }
    public ICommand ChangePhoneCommand { get; }

    public AccountViewModel(AllServices services) : base(services)
    {
        PresentPasswordCommand = new Command(() => { ChangingPassword = !ChangingPassword; RunStateHasChanged?.Execute(null); });
        UpdatePhoneCommand = new Command(() => { EditPhone = true; RunStateHasChanged?.Execute(null); });
        UpdateEmailCommand = new AsyncCommand(() => AskCaseManager(ReviveEvents.UpdateEmail, "email address"));
        UpdateAddressCommand = new AsyncCommand(() => AskCaseManager(ReviveEvents.UpdateAddress, "address"));
        ChangePasswordCommand = new AsyncCommand(ChangePassword);
        ChangePhoneCommand = new AsyncCommand(FinishUpdatePhone);
    }

    protected override Task Reload() => Task.CompletedTask;

    /// <summary>
    /// Only expanding an FAQ is reported; collapsing sends nothing.
    /// </summary>
    public Task FAQOpened(bool expanded) => expanded ? _services.SendGAEvent(ReviveEvents.FAQOpen) : Task.CompletedTask;

    private async Task AskCaseManager(ReviveEvents reviveEvent, string detail)
    {
        await _services.SendGAEvent(reviveEvent);
        await _services.App.DisplayMessage($"To change your {detail}, please contact your case manager.");
    }

    /// <summary>
    /// Blank fields and a new password that fails the password rules or its confirmation are
    /// refused before the backend is asked; the old password travels in the login's email field.
    /// </summary>
    private async Task ChangePassword()
    {
        if (string.IsNullOrWhiteSpace(PasswordOld) || string.IsNullOrWhiteSpace(PasswordNew) || string.IsNullOrWhiteSpace(PasswordNewTwo))
        {
            await _services.App.DisplayMessage("Password field blank.", OkayLevel.Warning);
            return;
        }
        // The validator takes a LoginDto, so the contact's email, or an empty string when there is
        // none, fills its email slot. Only the first error is shown.
        var check = new PasswordValidator().Validate(new LoginDto(ContactDetails.Email ?? string.Empty, PasswordNew) { ConfirmPassword = PasswordNewTwo });
        if (!check.IsValid)
        {
            await _services.App.DisplayMessage(check.Errors[0].ErrorMessage, OkayLevel.Warning);
            return;
        }
        IsBusy = true;
        try
        {
            await _services.AccountClient.ChangePassword(new LoginDto(PasswordOld, PasswordNew));
            // The fields clear only after the backend accepts the change; on failure they keep
            // what was typed so the user can retry.
            PasswordOld = PasswordNew = PasswordNewTwo = string.Empty;
            ChangingPassword = false;
            await _services.App.DisplayMessage("Password successfully updated.", OkayLevel.Success);
        }
        catch (Exception ex)
        {
            await _services.App.DisplayMessage(ex);
        }
        finally
        {
            IsBusy = false;
            // This runs on success and failure alike, so the busy flag always clears and the page
            // redraws.
            RunStateHasChanged?.Execute(null);
        }
    }

    /// <summary>
    /// Sends a code to the number being edited and opens the dialog that takes it.
    /// </summary>
    public async Task StartUpdatePhone()
    {
        try
        {
            await _services.AccountClient.StartUpdatePhone(new UpdateDetailsRequestDto { Number = ContactDetails.Phone });
            // The flags change only after the code request succeeds; on failure the edit field
            // stays open.
            EditPhone = false;
            ChangingPhone = true;
            RunStateHasChanged?.Execute(null);
        }
        catch (Exception ex)
        {
            await _services.App.DisplayMessage(ex);
        }
    }

    private async Task FinishUpdatePhone()
    {
        IsBusy = true;
        try
        {
            await _services.AccountClient.FinishUpdatePhone(new ValidateUpdatedDetailsDto { NewPhoneNumber = ContactDetails.Phone, Code = PhoneCode });
            PhoneCode = string.Empty;
            ChangingPhone = false;
            // The store is written to local storage and the event is sent only after the backend
            // accepts the code, so a rejected code leaves the saved copy as it was.
            await _services.Users.UpdateStoreToLocalStorage();
            await _services.SendGAEvent(ReviveEvents.UpdatePhoneNumber);
            await _services.App.DisplayMessage("Phone number successfully updated.", OkayLevel.Success);
        }
        catch (Exception ex)
        {
            await _services.App.DisplayMessage(ex);
        }
        finally
        {
            IsBusy = false;
            RunStateHasChanged?.Execute(null);
        }
    }
}

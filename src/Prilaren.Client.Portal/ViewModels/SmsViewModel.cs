/*
 * Loads SMS responses through the admin client into Texts and works out a readable time since the
 * latest response. The constructor loads at once when a JWT is present; otherwise it subscribes
 * WaitToLogin to the login event. Errors are shown as messages.
 */
using Prilaren.Abstractions.Dtos;
using Prilaren.Client.Models;
using Prilaren.Client.Services;
using Humanizer;
using MudBlazor;
using MvvmHelpers;
using ProtoBuf.Grpc;

namespace Prilaren.Client.Portal.ViewModels;

public class SmsViewModel : IasViewModel
{
    public ObservableRangeCollection<ReviveDebtorDto> Texts { get; }

    public string TimeSinceLastResponse { get; private set; }

    public SmsViewModel(AllServices services) : base(services)
    {
        Texts = new ObservableRangeCollection<ReviveDebtorDto>();

        if (services.JwtStore.HasToken)
            InitSetup = Reload();
        else
            _services.Users.OnGetsLoggedIn += WaitToLogin;
    }

    protected override async Task Reload()
    {
        IsBusy = true;

        try
        {
            var response = await _services.AdminClient.LoadSMSResponses();

            // A null response leaves Texts and TimeSinceLastResponse as they were.
            if (response is not null)
            {
                Texts.ReplaceRange(response);
                if (Texts.Count > 0)
                {
                    // Reads When from the first entry's last SMS response. An empty SMSResponses
                    // list makes Last throw, which the catch shows.
                    var last = Texts.First().SMSResponses.Last().When;
                    var span = DateTime.Now - last;
                    // One unit of precision, capped at hours and floored at seconds. For example,
                    // 2 h 30 min gives "2 hours", and 3 days gives "72 hours".
                    TimeSinceLastResponse = span.Humanize(1, maxUnit: Humanizer.Localisation.TimeUnit.Hour, minUnit: Humanizer.Localisation.TimeUnit.Second);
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
    }
}

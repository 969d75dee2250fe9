/*
 * Refer-a-friend rewards page that builds its referral link, terms link and share payload from the
 * store's referral summary, and records itself as the current route when it initializes. Copying
 * the link first clears the layout's referral badge, then writes the link to the clipboard, shows
 * a confirmation and sends an analytics event. A failure at any of these steps shows a warning
 * carrying the exception message.
 */
using Prilaren.Abstractions;
using Prilaren.Abstractions.Forms;
using Prilaren.Client.Interfaces;
using Prilaren.Client.Models;
using Prilaren.Client.Portal.Layouts;
using Prilaren.Client.Portal.Models.PageRouteFlux;
using Prilaren.Client.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using MudBlazor;
using ProtoBuf.Grpc;
using System;

namespace Prilaren.Client.Portal.Pages;

[Route("/rewards")]
[Layout(typeof(MainLayoutRevised))]
[Authorize(Roles = "debtor,admin,tester")]
public partial class Rewards : MainLayoutRevised
{
    [CascadingParameter]
    private MainLayoutRevised MainLayout { get; set; }
    
    public string ReferLink => Store.HubSpotSummary.ReferAFriendUrl.AbsoluteUri;

    /// <summary>
    /// The id query parameter is added only when Vid has more than one character; a null Vid makes
    /// the lifted comparison false, so the plain terms URL is used.
    /// </summary>
    public string TermsLink => Store.HubSpotSummary.Vid?.Length > 1
            ? $"https://sunmoorcredit.example/refer-a-friend-terms-conditions?id={Store.HubSpotSummary.Vid}"
            : "https://sunmoorcredit.example/refer-a-friend-terms-conditions/";

    public ShareData ShareModel => new()
        {
            Url = Store.HubSpotSummary.ReferAFriendUrl.AbsoluteUri,
            Title = "Sunmoor Credit - Refer A Friend",
            Text = @"Hey,

Sunmoor Credit has just allowed me to Take Back Control of my financial future. I think they can help you too, and if you're eligible we'll both receive a $100 gift voucher when you become an active customer, if you register via this link."
        };
    
    protected override void OnInitialized()
    {
        Dispatcher.Dispatch(new SetPageRouteAction(PageRoutes.Rewards));
        
        base.OnInitialized();
    }

    /// <summary>
    /// Being async void, its completion cannot be awaited by the caller, so the catch block below
    /// is where every failure is reported.
    /// </summary>
    public async void CopyLink()
    {
        try
        {
            // The badge is removed before the clipboard write, so it stays cleared even if the
            // copy then fails.
            await MainLayout.RemoveRAFBadge();
            
            await Services.Javascript.SetClipboard(ReferLink);
            await Services.App.DisplayMessage("Link copied to clipboard!", OkayLevel.OK);
            await Services.SendGAEvent(ReviveEvents.RewardsCopyRAFLink);
        }
        catch (Exception err)
        {
            await Services.App.DisplayMessage("Something went wrong copying RAF link. " + err.Message, OkayLevel.Warning);
        }

    }
}

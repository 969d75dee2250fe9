/*
 * Builds the display text and the icon CSS classes for one chat message in a reference box, using
 * its text and optional verification status.
 */
using Prilaren.Abstractions;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Enums;
using Prilaren.Abstractions.Extensions;
using Prilaren.Client.Extensions;
using Prilaren.Client.Services;
using Fluxor;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using System;

namespace Prilaren.Client.Portal.Components.ReferenceBox;

public partial class ReferenceNotesChatMessage : ComponentBase
{
    [CascadingParameter]
    public ReferenceBox Parent { get; set; }

    [Parameter]
    public string Text { get; set; } = string.Empty;

    [Parameter]
    public string MadeBy { get; set; } = string.Empty;

    [Parameter]
    public VerificationStatus? Status { get; set; }

    [Parameter]
    public DateTime Date { get; set; }

    /// <summary>
    /// Prefixes any status other than Pending to the text: Verified with text "ok" gives "Verified
    /// - ok", and Verified with empty text gives just "Verified". A null or Pending status returns
    /// the text unchanged.
    /// </summary>
    private string Content()
    {
        if (Status != null && Status != VerificationStatus.Pending)
        {

            return string.IsNullOrEmpty(Text) ? Status.ToString() : $"{Status} - {Text}";
        }


        return Text;
    }

    /// <summary>
    /// A null status falls to the default arm, so it shows the same unconfirmed cross icon as
    /// Pending; only Verified and Approved get a check.
    /// </summary>
    private string GetIconClass()
    {
        return Status switch
        {
            VerificationStatus.Pending => "fa-solid fa-circle-xmark unconfirmed",
            VerificationStatus.Verified => "fa-solid fa-circle-check verified",
            VerificationStatus.Approved => "fa-solid fa-circle-check approved",
            _ => "fa-solid fa-circle-xmark unconfirmed",
        };
    }
}

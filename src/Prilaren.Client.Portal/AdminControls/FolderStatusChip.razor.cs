/*
 * Shows a debtor's folder status as one or more MudBlazor chips, chosen from the status, the
 * solution, the compliance dates, creditor validation and payment setup. BuildRenderTree reads the
 * Context parameter and the injected store's feature flags. It shortens the status description
 * once, then takes the first of four branches whose condition matches. Only the branch for a
 * signed STHA debtor with valid creditors adds a clickable chip, which forwards clicks to the
 * parent's OnClickLodge. Context is read without a null check, so the parent must supply it before
 * rendering.
 */
using Prilaren.Abstractions;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Extensions;
using Humanizer;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Prilaren.Client.Portal.AdminControls;

public class FolderStatusChip : ComponentBase
{
    [Parameter]
    public ReviveDebtorDto? Context { get; set; }

    [Parameter]
    public EventCallback<MouseEventArgs> OnClickLodge { get; set; }

    [Inject]
    private ReviveDataStoreDto store { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        var status = Context.FolderStatus;
        // Humanizer cuts any description longer than 24 characters down to 24 characters in total,
        // counting the ellipsis. For example, a 30-character description becomes its first 21
        // characters plus "...". The text also depends on the debtor's tenant.
        var description = status.Description(Context.Id.Tenant).Truncate(24, "...", TruncateFrom.Right);

        // This branch covers agreement solutions whose documents are sent or signed. A signed STHA
        // debtor does not match here and falls through to the next branch.
        if ((status is StatusLstId.DocumentsSent or StatusLstId.DocumentsSigned)
            && (Context.Solution is ReviveSuggestion.DebtAgreement or ReviveSuggestion.PersonalInsolvencyAgreement))
        {
            // Every chip in every branch has its own fixed sequence numbers, so Blazor's diff can
            // match chips across renders when the chosen branch changes.
            builder.OpenComponent<MudChip<string>>(0);
            builder.AddComponentParameter(1, "Variant", Variant.Filled);
            builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(content => content.AddContent(3, description)));
            builder.CloseComponent();

            // Approval is checked before verification, so a debtor that is both approved and
            // verified shows only the primary chip. These compliance chips have no child content:
            // they show an icon, and the title attribute supplies the hover text.
            if (Context.DateComplianceApproved.HasValue)
            {
                builder.OpenComponent<MudChip<string>>(4);
                builder.AddComponentParameter(5, "title", "Compliance approved");
                builder.AddComponentParameter(6, "Color", Color.Primary);
                builder.AddComponentParameter(7, "Class", "compliance-check");
                builder.AddComponentParameter(8, "Variant", Variant.Filled);
                builder.AddComponentParameter(9, "Icon", "fa-solid fa-check");
                builder.CloseComponent();
            }
            else if (Context.DateComplianceVerified.HasValue)
            {
                builder.OpenComponent<MudChip<string>>(10);
                builder.AddComponentParameter(11, "title", "Ready for compliance review");
                builder.AddComponentParameter(12, "Class", "compliance-check");
                builder.AddComponentParameter(13, "Color", Color.Warning);
                builder.AddComponentParameter(14, "Variant", Variant.Filled);
                builder.AddComponentParameter(15, "Icon", "fa-solid fa-check");
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<MudChip<string>>(16);
                builder.AddComponentParameter(17, "title", "Needs CST review");
                builder.AddComponentParameter(18, "Color", Color.Error);
                builder.AddComponentParameter(19, "Class", "compliance-check");
                builder.AddComponentParameter(20, "Variant", Variant.Filled);
                builder.AddComponentParameter(21, "Icon", "fa-solid fa-xmark");
                builder.CloseComponent();
            }
        }
        else if (Context.FolderStatus == StatusLstId.DocumentsSigned && Context.Solution == ReviveSuggestion.STHA)
        {
            // Unverified creditors tint the description chip with the warning colour, and no lodge
            // chip is offered.
            if (!Context.ValidCreditors)
            {
                builder.OpenComponent<MudChip<string>>(22);
                builder.AddComponentParameter(23, "title", "Creditors NOT Verified");
                builder.AddComponentParameter(24, "Color", Color.Warning);
                builder.AddComponentParameter(25, "Variant", Variant.Filled);
                builder.AddComponentParameter(26, "ChildContent", (RenderFragment)(content => content.AddContent(27, description)));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<MudChip<string>>(28);
                builder.AddComponentParameter(29, "Variant", Variant.Filled);
                builder.AddComponentParameter(30, "ChildContent", (RenderFragment)(content => content.AddContent(31, description)));
                builder.CloseComponent();
                // This literal whitespace separates the description chip from the lodge chip in
                // the markup.
                builder.AddMarkupContent(32, "\n        ");
                builder.OpenComponent<MudChip<string>>(33);
                builder.AddComponentParameter(34, "Variant", Variant.Filled);
                // Clicks on this icon-only chip are passed to the callback the parent supplied.
                builder.AddComponentParameter(35, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickLodge));
                builder.AddComponentParameter(36, "Color", Color.Secondary);
                builder.AddComponentParameter(37, "title", "Lodge Proposal");
                builder.AddComponentParameter(38, "ChildContent", (RenderFragment)(content =>
                    content.AddMarkupContent(39, "<i class=\"fa-solid fa-file-plus\" style=\"font-size: 20px;\"></i>")));
                builder.CloseComponent();
            }
        }
        else if (Context.FolderStatus == StatusLstId.DocumentsSent
            && (Context.IsPaymentUserSetup
                || (Context.Solution == ReviveSuggestion.STHA && !store.Features.ZALVORORelease2Payments)))
        {
            // This branch applies to sent documents when a payment user is set up, or to STHA
            // debtors while the ZALVORORelease2Payments flag is off.
            builder.OpenComponent<MudChip<string>>(40);
            builder.AddComponentParameter(41, "title", "Envelope created, user needs to sign!");
            builder.AddComponentParameter(42, "Color", Color.Info);
            builder.AddComponentParameter(43, "Variant", Variant.Filled);
            builder.AddComponentParameter(44, "ChildContent", (RenderFragment)(content => content.AddContent(45, description)));
            builder.CloseComponent();
        }
        else
        {
            // Any other combination shows only the shortened description.
            builder.OpenComponent<MudChip<string>>(46);
            builder.AddComponentParameter(47, "Variant", Variant.Filled);
            builder.AddComponentParameter(48, "ChildContent", (RenderFragment)(content => content.AddContent(49, description)));
            builder.CloseComponent();
        }
    }
}

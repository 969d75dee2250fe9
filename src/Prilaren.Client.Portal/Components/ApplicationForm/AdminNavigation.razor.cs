using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Prilaren.Abstractions;
using Prilaren.Abstractions.Content.ApplicationForm;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Enums;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Extensions.Compliance;
using Prilaren.Client.Services;
using Grpc.Core;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using MudBlazor;
using System.Text;
using Prilaren.Client.Models;
using Prilaren.Client.Portal.Components.Verification;
using Prilaren.Client.Portal.Layouts;

namespace Prilaren.Client.Portal.Components.ApplicationForm;

public class AdminNavigation : BaseApplicationFormPages
{
    [Inject]
    private IWebAssemblyHostEnvironment Host { get; set; } = default!;
    /// <summary>
    /// This panel registers no section validators of its own. Validation runs through
    /// ApplicationFormSource.ValidateAllComponents.
    /// </summary>
    protected override Dictionary<ProgressAppForm, Func<bool>> ValidationMethods { get; set; } = new();
    /// <summary>
    /// Each section maps to the compliance item its own header in the form ticks; the Tax section
    /// maps to a different item depending on the default solution. Any section not listed here,
    /// including Disclosures, FairHousing, Solution and Notes, returns null.
    /// </summary>
    public ComplianceReferenceBoxModel GetReferenceBox(ProgressAppForm progress) => progress switch
    {
        ProgressAppForm.YourDetails => GetComplianceRef(ComplianceItem.IdVerification),
        ProgressAppForm.LivingArrangements => GetComplianceRef(ComplianceItem.LivingArrangements),
        ProgressAppForm.PreviousResidence => GetComplianceRef(ComplianceItem.PreviousResidence),
        ProgressAppForm.YourCircumstances => GetComplianceRef(ComplianceItem.Circumstances),
        ProgressAppForm.Overcommitment => GetComplianceRef(ComplianceItem.OvercommitmentOnCredit),
        ProgressAppForm.YourIncome => GetComplianceRef(ComplianceItem.Income),
        ProgressAppForm.BudgetSummary => GetComplianceRef(ComplianceItem.BudgetSummary),
        ProgressAppForm.Review => GetComplianceRef(ComplianceItem.ReviewInformalTerms),
        ProgressAppForm.Employment => GetComplianceRef(ComplianceItem.Employment),
        ProgressAppForm.CurrentResidence => GetComplianceRef(ComplianceItem.CurrentResidence),
        ProgressAppForm.LivingExpenses => GetComplianceRef(ComplianceItem.Expenses),
        ProgressAppForm.BrokerCompensation => GetComplianceRef(ComplianceItem.BrokerCompensation),
        ProgressAppForm.DmpReleaseForm => GetComplianceRef(ComplianceItem.DmpReleaseForm),
        ProgressAppForm.DraftEmail => GetComplianceRef(ComplianceItem.DraftEmail),
        ProgressAppForm.BankInfo => GetComplianceRef(ComplianceItem.BankInfo),
        ProgressAppForm.ResharpInfo => GetComplianceRef(ComplianceItem.ResharpInfo),
        ProgressAppForm.FederalTaxRefundSetOff => GetComplianceRef(ComplianceItem.FederalTaxRefundSetOff),
        ProgressAppForm.StateTaxRefundSetOff => GetComplianceRef(ComplianceItem.StateTaxRefundSetOff),
        ProgressAppForm.PreAssessSitus => GetComplianceRef(ComplianceItem.PreAssessSitus),
        ProgressAppForm.PreAssessBankruptcy => GetComplianceRef(ComplianceItem.PreAssessBankruptcy),
        ProgressAppForm.PreAssess168HLien => GetComplianceRef(ComplianceItem.PreAssess168HLien),
        ProgressAppForm.PreAssessDisclosure => GetComplianceRef(ComplianceItem.PreAssessDisclosure),
        ProgressAppForm.PreAssessAvailableOptions => GetComplianceRef(ComplianceItem.PreAssessAvailableOptions),
        ProgressAppForm.PreAssessStateLaw => GetComplianceRef(ComplianceItem.PreAssessStateLaw),
        ProgressAppForm.StopFlowGeneric => GetComplianceRef(ComplianceItem.StopFlowGeneric),
        ProgressAppForm.StopFlowState => GetComplianceRef(ComplianceItem.StopFlowState),
        ProgressAppForm.StopFlowAuthorization => GetComplianceRef(ComplianceItem.StopFlowAuthorization),
        ProgressAppForm.StopFlowContinueProgram => GetComplianceRef(ComplianceItem.StopFlowContinueProgram),
        ProgressAppForm.StopFlowHardshipLetter => GetComplianceRef(ComplianceItem.StopFlowHardshipLetter),
        ProgressAppForm.DmpMatters => GetComplianceRef(ComplianceItem.DmpMatters),
        ProgressAppForm.Sca => GetComplianceRef(ComplianceItem.Sca),
        ProgressAppForm.IcaType => GetComplianceRef(ComplianceItem.IcaType),
        ProgressAppForm.Signature => GetComplianceRef(ComplianceItem.Signature),
        // This one is special as we have to determine solution first
        ProgressAppForm.Tax => ApplicationFormSource.FormData.DefaultSolution == ReviveSuggestion.SdlcaDiyLoc ? GetComplianceRef(ComplianceItem.TaxSdlca) : GetComplianceRef(ComplianceItem.TaxWillPower),
        _ => null
    };

    /// <summary>
    /// Determines the CSS class(es) to apply to the verification/approval button.
    /// </summary>
    private string ButtonClass
    {
        get
        {
            // ButtonClass and ButtonText must use the same order of checks, so the colour always
            // matches the label. A change to one needs the same change in the other.
            var user = Services.JwtStore.GetCurrentUser();
            var status = ApplicationFormSource.VerificationTicks.GetComplianceReferencesStatus(FormData);

            // Both Verification and Approval already completed
            if (Store.ComplianceReviewApproved is not null)
            {
                return "complete primary";
            }

            // Is the user a dwa?
            if (user!.IsInRole("dwa"))
            {
                // All references not considered approved
                if (status is not VerificationStatus.Approved)
                {
                    return "incomplete pending error";
                }

                // All References have been verified, acting user is a dwa, approval needed
                return "complete primary";
            }

            // Verification already completed
            if (Store.ComplianceReviewVerified is not null)
            {
                return "complete primary";
            }

            // All references not considered verified
            if (status is not VerificationStatus.Verified)
            {
                return "incomplete pending error";
            }

            // All References have been verified, acting user is not a dwa
            return "complete primary";
        }
    }

    /// <summary>
    /// Determines the text that appears on the verification/approval button.
    /// </summary>
    private string ButtonText
    {
        // The states below follow the same branch order as ButtonClass. An approved review shows
        // "Approved" for every role, and a dwa never sees the "Verified" state.
        get
        {
            var user = Services.JwtStore.GetCurrentUser();
            var status = ApplicationFormSource.VerificationTicks.GetComplianceReferencesStatus(FormData);


            // Both Verification and Approval already completed
            if (Store.ComplianceReviewApproved is not null)
            {
                return "Approved";
            }

            // Is the user a dwa?
            if (user!.IsInRole("dwa"))
            {
                // All references not considered approved
                if (status is not VerificationStatus.Approved)
                {
                    return "Approval Required";
                }

                // All References have been verified, acting user is a dwa, approval needed
                return "Complete Review";
            }

            // Verification already completed
            if (Store.ComplianceReviewVerified is not null)
            {
                return "Verified";
            }

            // All references not considered verified
            if (status is not VerificationStatus.Verified)
            {
                return "Verification Required";
            }

            // All References have been verified, acting user is not a dwa
            return "Complete Verification";
        }
    }
    /// <summary>
    /// Triggers then response to the complete review button being pressed. 
    /// This call invokes a error message if some kind is occurring, an interaction with the server,
    /// or the approval of a review in progress.
    /// </summary>
    private async Task TriggerReviewFinalization()
    {
        try
        {
            var user = Services.JwtStore.GetCurrentUser();
            // Role decides the action: a dwa approves and any other permitted user verifies. The
            // same status value is used for the duplicate check, the reference check and the
            // server call.
            var status = user!.IsInRole("dwa")
                ? VerificationStatus.Approved
                : VerificationStatus.Verified;

            // Checks to ensure this button is only clicked once
            if ((status is VerificationStatus.Verified && Store.ComplianceReviewVerified is not null) ||
                (status is VerificationStatus.Approved && Store.ComplianceReviewApproved is not null))
            {
                await Services.App.DisplayMessage($"This contact has already been {status}.");
                return;
            }


            // A non-empty message names a compliance reference that does not meet the required
            // status. The review stops before any section validation or server call.
            var message = ApplicationFormSource.VerificationTicks.GetComplianceReferenceWithInvalidStatus(FormData, status);

            // An invalid reference was found, report it and do not allow the review to be finished
            if (!string.IsNullOrEmpty(message))
            {
                await Services.App.DisplayMessage(message, OkayLevel.Error);
                return;
            }

            // We need to perform some validation on all sections
            // If validation passes, the user can finish out the review
            if (!await ApplicationFormSource.ValidateAllComponents())
            {
                // The short delay lets the validation messages render before the JavaScript
                // scrolls to the first error, so the navigation has something to find.
                await Task.Delay(10);
                await Services.Javascript.ErrorNavigation();
                return;
            }

            // Only Status is sent. The server's response timestamp becomes the stored review date,
            // so the store is written only after the call succeeds.
            var response = await Services.ComplianceClient.ApproveComplianceCheckList(new ComplianceReferenceBoxModel
            {
                Status = status
            });


            // Set either the review as approved or verified on the store 
            if (status is VerificationStatus.Approved)
            {
                // Setting ComplianceReviewApproved makes ButtonClass and ButtonText report
                // completion on the next render. It is also what blocks a repeat approval.
                Store.ComplianceReviewApproved = response.DateTimeUtc;
            }
            else
            {
                Store.ComplianceReviewVerified = response.DateTimeUtc;
            }

            // Finalize changes and shown to user 
            await Services.Users.UpdateStoreToLocalStorage();
        }
        catch (RpcException error)
        {
            // If the error is a developer error, show a message letting them know there is a problem.
            if (error.Status.Detail.Contains(nameof(InvalidOperationException)) || error.Status.Detail.Contains("NotAuthorizedException"))
            {
                await Services.App.DisplayMessage(error, null, OkayLevel.Error);
                return;
            }

            await Services.App.DisplayMessage("Unexpected error, please notify the development team.", OkayLevel.Error);
        }
        catch (Exception)
        {
            // This is not an expected error type, show a generic message
            await Services.App.DisplayMessage("Unexpected error, please notify the development team.", OkayLevel.Error);
        }
    }

    /// <summary>
    /// This serializes the store's FormData with default System.Text.Json options. ImportFormData
    /// reads it back with the same defaults, so a snapshot round-trips.
    /// </summary>
    private string GetFormAsJson() => JsonSerializer.Serialize(Services.Users.Store.FormData);

    private async Task ExportFormData()
    {
        var json = GetFormAsJson();
        await Services.Javascript.SetClipboard(json);
    }

    private async Task ExportFormDataAsFile()
    {
        var json = GetFormAsJson();

        var data = Encoding.UTF8.GetBytes(json);

        // DateTime.Now with the "s" format gives local time such as 2024-05-01T13:45:10. The
        // colons and the client's names go straight into the file name.
        await Services.Javascript.DownloadFileAs($"application-form-{DateTime.Now:s}-{FormData.FirstName}-{FormData.LastName}.json", data);
    }

    private async Task ImportFormData(string json)
    {
        // output stays null both when parsing throws and when the JSON is the literal null. Both
        // cases show the same error and leave the form unchanged.
        AppFormDataModel output = null;

        try
        {
            output = JsonSerializer.Deserialize<AppFormDataModel>(json);
        }
        catch
        {
            // The same message is logged for file imports, because both import paths share this
            // method.
            Console.WriteLine("Clipboard had bad data");
        }

        if (output is null)
        {
            await Services.App.DisplayMessage("Clipboard data is invalid.", OkayLevel.Error);
        }

        if (output is not null)
        {
            Services.Users.Store.FormData = output;
        }

        // Notification runs even after a failed import. The form re-renders either way, but the
        // data is replaced only when parsing produced a model.
        ApplicationFormSource.NotifyStateHasChanged();
    }

    private async Task ImportFormDataFromClipboard()
    {
        var json = await Services.Javascript.LoadClipboard();

        await ImportFormData(json);
    }

    private async Task ImportFormDataFromFile(InputFileChangeEventArgs e)
    {
        var file = e.File;

        // OpenReadStream uses the component's default maximum size, so a larger snapshot file
        // throws here before ImportFormData runs.
        await using Stream stream = file.OpenReadStream();

        using StreamReader reader = new StreamReader(stream);
        var text = await reader.ReadToEndAsync();

        await ImportFormData(text);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Import is offered only outside production. Export to clipboard and to file is available
        // in every environment.
        var showDeveloperTools = !Host.IsProduction();

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "admin-navigation-container");
        // Only the non-pre-active store layout pushes the panel down 205px; the pre-active layout
        // keeps the stylesheet position, so the empty string here clears any inline offset.
        builder.AddAttribute(2, "style", Store.IsPreActive ? "" : "top: 205px;");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "admin-navigation");

        // Header with the form tools menu
        builder.OpenElement(5, "h3");
        builder.OpenComponent<MudStack>(6);
        builder.AddComponentParameter(7, "Row", true);
        builder.AddComponentParameter(8, "Justify", (Justify?)Justify.SpaceBetween);
        builder.AddComponentParameter(9, "AlignItems", (AlignItems?)AlignItems.Center);
        builder.AddAttribute(10, "ChildContent", (RenderFragment)(header =>
        {
            header.AddContent(0, "Navigation");

            header.OpenComponent<MudMenu>(1);
            header.AddComponentParameter(2, "Icon", Icons.Material.Filled.MoreVert);
            header.AddComponentParameter(3, "Color", Color.Secondary);
            header.AddComponentParameter(4, "AnchorOrigin", Origin.BottomLeft);
            header.AddAttribute(5, "ChildContent", (RenderFragment)(menu =>
            {
                AddMenuItem(menu, 0, "Save form to clipboard", ExportFormData);

                if (showDeveloperTools)
                {
                    AddMenuItem(menu, 1, "Load form from clipboard", ImportFormDataFromClipboard);
                }

                AddMenuItem(menu, 2, "Download snapshot", ExportFormDataAsFile);

                if (showDeveloperTools)
                {
                    menu.OpenElement(3, "div");
                    // The hidden InputFile rendered below carries this id, so clicking this menu
                    // item opens the browser's file picker. Both are rendered only when
                    // showDeveloperTools is true, so the id is always present when this handler
                    // can run.
                    menu.AddAttribute(4, "onclick", "document.getElementById('admin-nav-formdata-import').click()");
                    menu.OpenComponent<MudMenuItem>(5);
                    menu.AddAttribute(6, "ChildContent", (RenderFragment)(item => item.AddContent(0, "Load snapshot from file")));
                    menu.CloseComponent();
                    menu.CloseElement();
                }
            }));
            header.CloseComponent();

            if (showDeveloperTools)
            {
                header.OpenComponent<InputFile>(6);
                header.AddAttribute(7, "id", "admin-nav-formdata-import");
                header.AddComponentParameter(8, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, ImportFormDataFromFile));
                // The input stays hidden because it is reached only through the menu item's click
                // above. Renaming its id without changing that script breaks file import without
                // any error.
                header.AddAttribute(9, "hidden", true);
                header.CloseComponent();
            }
        }));
        builder.CloseComponent();
        builder.CloseElement();

        // Section list
        builder.OpenElement(11, "ul");
        // Sections follow the enum's declared order. Reordering ProgressAppForm reorders this
        // list.
        foreach (ProgressAppForm section in Enum.GetValues(typeof(ProgressAppForm)))
        {
            if (!IsVisible(section))
            {
                continue;
            }

            builder.OpenElement(12, "li");
            builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(() =>
            {
                // Navigation relies on each form section having an element whose id is the enum
                // name, because "#" + section uses the enum's string form.
                Services.Javascript.ScrollableDivNavigateTo("#" + section, 0, 0, 0);
            })));

            if (IsCompliance())
            {
                // Disclosures and FairHousing have no case in GetReferenceBox, so they show a
                // grouped tick over their compliance items instead. FairHousing covers two items,
                // so its tick reflects both. The unsecured debts' (Creditors) and the assets'
                // (AssetsAndProperty) ticks are one per debt and per asset, so their sections' ticks
                // group them too, as the form's own headers do.
                if (section is ProgressAppForm.Disclosures or ProgressAppForm.UnsecuredDebts or ProgressAppForm.AssetsDebts)
                {
                    builder.OpenComponent<VerificationTick>(14);
                    builder.AddComponentParameter(15, "VerificationTickGrouping", new List<ComplianceItem>
                    {
                        section switch { ProgressAppForm.UnsecuredDebts => ComplianceItem.UnsecuredDebt, ProgressAppForm.AssetsDebts => ComplianceItem.Asset, _ => ComplianceItem.Disclosures }
                    });
                    builder.AddComponentParameter(16, "MenuItem", true);
                    builder.CloseComponent();
                }
                else if (section == ProgressAppForm.FairHousing)
                {
                    builder.OpenComponent<VerificationTick>(17);
                    builder.AddComponentParameter(18, "VerificationTickGrouping", new List<ComplianceItem> { ComplianceItem.FairHousing, ComplianceItem.FairHousingDisclosure });
                    builder.AddComponentParameter(19, "MenuItem", true);
                    builder.CloseComponent();
                }
                else if (section is not (ProgressAppForm.Solutions or ProgressAppForm.Notes))
                {
                    builder.OpenComponent<VerificationTick>(20);
                    builder.AddComponentParameter(21, "Value", (IComplianceVerification)GetReferenceBox(section));
                    builder.AddComponentParameter(22, "Parent", true);
                    builder.AddComponentParameter(23, "Disabled", true);
                    builder.AddComponentParameter(24, "MenuItem", true);
                    builder.CloseComponent();
                }
            }

            builder.AddContent(25, section.GetDescription());
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();

        // Review button for compliance staff
        if (IsCompliance())
        {
            var user = Services.JwtStore.GetCurrentUser();
            // Only dwa and cst users see the review button. dwa users approve the review and
            // everyone else verifies it, as chosen in TriggerReviewFinalization.
            if (user.IsInRole("dwa") || user.IsInRole("cst"))
            {
                builder.OpenComponent<CustomButton>(26);
                builder.AddComponentParameter(27, "Class", "admin-navigation-button " + ButtonClass + " l-mobile-hidden");
                builder.AddComponentParameter(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, TriggerReviewFinalization));
                builder.AddAttribute(29, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenElement(0, "span");
                    content.AddContent(1, ButtonText);
                    content.CloseElement();
                }));
                builder.CloseComponent();
            }
        }

        builder.CloseElement();
    }

    private void AddMenuItem(RenderTreeBuilder builder, int sequence, string text, Func<Task> onClick)
    {
        // A region gives each menu item its own sequence space, so the inner numbers 0 to 2 can
        // repeat across items. The outer number keeps each item distinct when the developer-only
        // items are skipped in production.
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudMenuItem>(0);
        builder.AddComponentParameter(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(item => item.AddContent(0, text)));
        builder.CloseComponent();
        builder.CloseRegion();
    }
}

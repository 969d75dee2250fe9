/*
 * Renders a dialog that lists proposals in a table, with one row per proposal and a footer that
 * totals the offer amount and unsecured debt. The parent supplies the data and two callbacks,
 * CloseDialog and UpdateStatus, and this component only raises those callbacks. BuildRenderTree
 * wraps everything in a MudDialog and hands BuildDialogContent to it. BuildDialogContent then
 * wires BuildHeader, BuildRow and BuildFooter into a CustomTable. The response deadline on the
 * first proposal is applied to every row, both to choose the outcome display and to decide whether
 * Accept and Reject buttons appear.
 */
using Prilaren.Abstractions.Creditor;
using Prilaren.Abstractions.Creditor.ZALVORO;
using Jacko1394.Extensions;
using Humanizer;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.ComponentModel;
using Prilaren.Client.Portal.Extensions;
using Prilaren.Client.Portal.Components.Table;

namespace Prilaren.Client.Portal.Components.ZALVOROProposal
{
    public class ProposalsDialog : ComponentBase
    {

        [Parameter] public bool IsBusy { get; set; }
        [Parameter] public bool IsVisible { get; set; }
        [Parameter] public required Func<Task> CloseDialog { get; set; }
        [Parameter] public List<ProposalExpandedDto> Proposals { get; set; } = new();
        [Parameter] public required Func<ProposalExpandedDto, ProposalResponseType, Task> UpdateStatus { get; set; }
        /// <summary>
        /// Not a [Parameter], so only code holding this instance can set it; OnBackdropClick reads
        /// it each time the dialog content renders.
        /// </summary>
        public bool DisableBackdrop { get; set; } = false;

        /// <summary>
        /// Picks the handler for a click on the custom backdrop: a no-op task when DisableBackdrop
        /// is true, otherwise the CloseDialog delegate itself. The choice is made at render time,
        /// so a change takes effect on the next render.
        /// </summary>
        public Func<Task> OnBackdropClick()
        {
            if (DisableBackdrop)
            {
                return () => Task.CompletedTask;
            }
            return CloseDialog;
        }

        /// <summary>
        /// MudDialog's own close button, header and backdrop click are all switched off here,
        /// because BuildDialogContent draws its own title, close button and backdrop element.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudDialog>(0);
            builder.AddComponentParameter(1, "Class", "revive-base-dialog-container votingResults");
            builder.AddComponentParameter(2, "Options", new DialogOptions
            {
                CloseButton = false,
                FullWidth = true,
                MaxWidth = MaxWidth.Medium,
                BackdropClick = false,
                NoHeader = true
            });
            builder.AddComponentParameter(3, "Visible", IsVisible);
            // A visibility change from the dialog is stored only in this component's IsVisible; no
            // parent callback is raised here.
            builder.AddComponentParameter(4, "VisibleChanged", EventCallback.Factory.Create<bool>(this, (bool value) => { IsVisible = value; }));
            builder.AddAttribute(5, "DialogContent", (RenderFragment)BuildDialogContent);
            builder.CloseComponent();
        }

        private void BuildDialogContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "content-container no-pagination");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "title");
            builder.OpenElement(4, "h3");
            builder.AddAttribute(5, "style", "color: var(--mud-palette-tertiary);");
            builder.AddContent(6, "Proposals - ");
            // The title uses the first proposal's FullName; with an empty list the null adds no
            // text, leaving just "Proposals - ".
            builder.AddContent(7, Proposals.FirstOrDefault()?.FullName);
            builder.CloseElement();
            builder.OpenElement(8, "button");
            builder.AddAttribute(9, "class", "revive-dialog-button-close");
            // The close button calls CloseDialog directly and ignores DisableBackdrop, which only
            // affects the backdrop element.
            builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseDialog));
            builder.AddMarkupContent(11, "<i class=\"fa-regular fa-circle-xmark\"></i>");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenComponent<CustomTable<ProposalExpandedDto>>(12);
            builder.AddComponentParameter(13, "Items", Proposals);
            builder.AddComponentParameter(14, "Dense", true);
            builder.AddComponentParameter(15, "Loading", IsBusy);
            builder.AddComponentParameter(16, "Elevation", 8);
            builder.AddComponentParameter(17, "Hover", true);
            builder.AddComponentParameter(18, "LoadingProgressColor", Color.Primary);
            builder.AddComponentParameter(19, "RowsPerPage", 20);
            builder.AddComponentParameter(20, "Striped", true);
            builder.AddComponentParameter(21, "Bordered", true);
            builder.AddComponentParameter(22, "FixedHeader", true);
            builder.AddComponentParameter(23, "FixedFooter", true);
            builder.AddComponentParameter(24, "HidePagination", true);
            builder.AddComponentParameter(25, "Class", "votingTable");
            builder.AddComponentParameter(26, "HeaderContent", (RenderFragment)BuildHeader);
            // RowTemplate is curried: the table passes each item, and the returned fragment
            // renders that proposal's cells through BuildRow.
            builder.AddComponentParameter(27, "RowTemplate", (RenderFragment<ProposalExpandedDto>)(proposal => row => BuildRow(row, proposal)));
            builder.AddComponentParameter(28, "CustomFooter", true);
            builder.AddComponentParameter(28, "FooterContent", (RenderFragment)BuildFooter);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "custom-backdrop");
            // OnBackdropClick() runs now, during render, and its returned delegate becomes the
            // click handler for the custom backdrop.
            builder.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnBackdropClick()));
            builder.CloseElement();
        }

        /// <summary>
        /// The seven headers must stay in the same order as the seven cells in BuildRow and
        /// BuildFooter. Each helper call gets its own outer sequence number from 0 to 6.
        /// </summary>
        private void BuildHeader(RenderTreeBuilder builder)
        {
            AddHeaderCell(builder, 0, "Partner");
            AddHeaderCell(builder, 1, TemporaryHardshipPlanEnumExtensions.Description(ZALVOROField.AccountNo));
            AddHeaderCell(builder, 2, "Outcome");
            AddHeaderCell(builder, 3, TemporaryHardshipPlanEnumExtensions.Description(ZALVOROField.OfferAmount));
            AddHeaderCell(builder, 4, TemporaryHardshipPlanEnumExtensions.Description(ZALVOROField.UnsecuredDebt));
            AddHeaderCell(builder, 5, TemporaryHardshipPlanEnumExtensions.Description(ZALVOROField.OfferPercentage));
            AddHeaderCell(builder, 6, TemporaryHardshipPlanEnumExtensions.Description(ZALVOROField.VotingDate));
        }

        /// <summary>
        /// The region scopes the inner sequence numbers. Every header cell can then reuse 0 and 1
        /// without colliding in the render diff, as long as each call's outer sequence is distinct.
        /// </summary>
        private static void AddHeaderCell(RenderTreeBuilder builder, int sequence, string title)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudTh>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenElement(0, "span");
                cell.AddContent(1, title);
                cell.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Emits seven MudTd cells: creditor name, account number, outcome, offer amount, unsecured
        /// debt, offer percentage, and an action or date cell. The outer sequence numbers skip
        /// values used inside the inline cells, so they stay unique at this level.
        /// </summary>
        private void BuildRow(RenderTreeBuilder builder, ProposalExpandedDto proposal)
        {
            builder.OpenComponent<MudTd>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudText>(0);
                cell.AddComponentParameter(1, "Color", Color.Primary);
                // The creditor name is passed both as the title tooltip and as the visible text,
                // so a truncated name can still be read on hover.
                cell.AddComponentParameter(2, "title", TemporaryHardshipPlanEnumExtensions.GetFieldValue(ZALVOROField.CreditorName, proposal));
                cell.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(0, TemporaryHardshipPlanEnumExtensions.GetFieldValue(ZALVOROField.CreditorName, proposal))));
                cell.CloseComponent();
            }));
            builder.CloseComponent();

            AddTextCell(builder, 2, proposal, ZALVOROField.AccountNo, null);

            builder.OpenComponent<MudTd>(3);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(cell =>
            {
                // The deadline comes from the first proposal in the list, not from this row, so
                // all rows are judged against the same deadline. DisplayOutcomeStatus returns the
                // label, CSS class and icon class used below.
                var (label, statusClass, icon) = PortalModelExtensions.DisplayOutcomeStatus(proposal.Response, Proposals.FirstOrDefault()?.ResponseDeadline);
                cell.OpenElement(0, "span");
                cell.AddAttribute(1, "class", statusClass);
                cell.OpenElement(2, "i");
                cell.AddAttribute(3, "class", icon);
                cell.CloseElement();
                cell.AddContent(4, " ");
                cell.AddContent(5, label);
                cell.CloseElement();
            }));
            builder.CloseComponent();

            AddTextCell(builder, 5, proposal, ZALVOROField.OfferAmount, "currency");
            AddTextCell(builder, 6, proposal, ZALVOROField.UnsecuredDebt, "currency");
            AddTextCell(builder, 7, proposal, ZALVOROField.OfferPercentage, null);

            builder.OpenComponent<MudTd>(8);
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(cell =>
            {
                // Buttons appear only when this proposal has no response yet and the shared
                // deadline is still in the future. With an empty list or a null deadline the
                // lifted comparison is false, so the cell falls through to the date text.
                // DateTime.Now is read at render time, so the buttons stay visible after the
                // deadline until something re-renders the component.
                if (proposal.Response == ProposalResponseType.None && Proposals.FirstOrDefault()?.ResponseDeadline > DateTime.Now)
                {
                    cell.OpenElement(0, "div");
                    cell.AddAttribute(1, "class", "proposals-button-group");
                    AddResponseButton(cell, 2, proposal, ProposalResponseType.Accepted, "zalvoro-toolbar-button small primary", "Accept");
                    AddResponseButton(cell, 3, proposal, ProposalResponseType.Rejected, "zalvoro-toolbar-button small outline", "Reject");
                    cell.CloseElement();
                    // Returning here keeps the date text from being added after the buttons.
                    return;
                }

                cell.OpenComponent<MudText>(4);
                cell.AddComponentParameter(5, "Align", Align.Center);
                cell.AddAttribute(6, "ChildContent", (RenderFragment)(text =>
                {
                    // The voting date is shown as day, abbreviated month and four-digit year, and
                    // only while the deadline is still in the future. After the deadline, or when
                    // VotingDate is null, the cell is empty.
                    var votingDate = Proposals.FirstOrDefault()?.ResponseDeadline > DateTime.Now
                        ? proposal.VotingDate?.ToString("d MMM yyyy") ?? ""
                        : "";
                    text.AddContent(0, votingDate);
                }));
                cell.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Wraps one field value in a MudTd through the same region pattern as AddHeaderCell. A
        /// null cssClass skips the Class parameter entirely; money columns pass "currency".
        /// </summary>
        private static void AddTextCell(RenderTreeBuilder builder, int sequence, ProposalExpandedDto proposal, ZALVOROField field, string? cssClass)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudTd>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudText>(0);
                if (cssClass != null)
                {
                    cell.AddComponentParameter(1, "Class", cssClass);
                }
                cell.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, TemporaryHardshipPlanEnumExtensions.GetFieldValue(field, proposal))));
                cell.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// The lambda captures this row's proposal and the chosen response, so a click calls
        /// UpdateStatus with exactly that pair. Because the callback is created with this component
        /// as receiver, Blazor re-renders the component after the handler finishes.
        /// </summary>
        private void AddResponseButton(RenderTreeBuilder builder, int sequence, ProposalExpandedDto proposal, ProposalResponseType response, string cssClass, string caption)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<CustomButton>(0);
            builder.AddComponentParameter(1, "class", cssClass);
            builder.AddComponentParameter(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => UpdateStatus(proposal, response)));
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(content => content.AddMarkupContent(0, $"<span>{caption}</span>")));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// The footer keeps the seven-column layout: a TOTAL label, two empty cells, the two sums
        /// under the offer-amount and unsecured-debt columns, then two more empty cells. Removing
        /// an empty cell would shift the totals under the wrong headers.
        /// </summary>
        private void BuildFooter(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTFootRow>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(row =>
            {
                row.OpenComponent<MudTd>(0);
                row.AddAttribute(1, "ChildContent", (RenderFragment)(cell =>
                {
                    cell.OpenComponent<MudText>(0);
                    cell.AddComponentParameter(1, "Color", Color.Tertiary);
                    cell.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, "TOTAL")));
                    cell.CloseComponent();
                }));
                row.CloseComponent();

                row.OpenComponent<MudTd>(2);
                row.CloseComponent();
                row.OpenComponent<MudTd>(3);
                row.CloseComponent();

                // Sum runs on every render over the current list and yields 0 when the list is
                // empty.
                AddTotalCell(row, 4, Proposals.Sum(x => x.OfferAmount));
                AddTotalCell(row, 5, Proposals.Sum(x => x.UnsecuredDebt));

                row.OpenComponent<MudTd>(6);
                row.CloseComponent();
                row.OpenComponent<MudTd>(7);
                row.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Shows a precomputed decimal total as a currency-styled MudText in the tertiary color.
        /// The value is formatted by ToStringMoney with a " - " argument and the standard "C2"
        /// currency format string.
        /// </summary>
        private static void AddTotalCell(RenderTreeBuilder builder, int sequence, decimal total)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudTd>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudText>(0);
                cell.AddComponentParameter(1, "Class", "currency");
                cell.AddComponentParameter(2, "Color", Color.Tertiary);
                cell.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(0, total.ToStringMoney(" - ", "C2"))));
                cell.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

    }
}

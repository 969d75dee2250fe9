/*
 * Renders an admin detail row for one debtor when the debtor's ClientFolderSummary is set. The row
 * has one wide cell holding a close button, a contact header grid, chip lists of debt types and
 * hardship reasons, the circumstances text and four expansion panels for notes, status history,
 * form submissions and SMS codes. All of it is read from the Context parameter during
 * BuildRenderTree, and the summary is captured once per render and shared by all nested fragments.
 * The close button sets ClientFolderSummary on Context to null. The re-render that follows the
 * click finds it null and emits nothing, so the row disappears. The raw-data block inside the
 * submissions panel is limited to the superuser role.
 */
using Prilaren.Abstractions;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Extensions;
using Prilaren.Client.Portal.Controls;
using Prilaren.Client.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Prilaren.Client.Portal.AdminControls;

/// <summary>
/// Keeps no state of its own beyond the Context parameter and the injected services.
/// Context.ClientFolderSummary both supplies the content and acts as the show/hide switch for the
/// whole row.
/// </summary>
public class ClientFolderSummary : ComponentBase
{
    /// <summary>
    /// Must be non-null before the first render, because BuildRenderTree reads ClientFolderSummary
    /// from it without a check. The close button mutates this same object, so whatever passed it in
    /// also sees ClientFolderSummary become null.
    /// </summary>
    [Parameter]
    public ReviveDebtorDto Context { get; set; }

    /// <summary>
    /// Used only by the copy adornment on the superuser data field, which hands the IefJson note
    /// text to CopyJson.
    /// </summary>
    [Inject]
    private AllServices services { get; set; }

    /// <summary>
    /// Builds the tree in one pass. The nested RenderFragment lambdas are not run here; each one
    /// runs later, when its child component (row, container, grid, table, panel) renders itself.
    /// That is why values they use are captured in locals first.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Read once and captured by every nested fragment, so all sections of one render draw from
        // the same summary object. A null summary skips the entire block and the component renders
        // nothing at all.
        var summary = Context.ClientFolderSummary;

        if (summary is not null)
        {
            // Every Open and Add call carries a constant sequence number that Blazor's diffing
            // uses to match frames between renders. The numbers rise in source order, and a frame
            // built inside a loop reuses its number on every pass. When adding content, give it
            // new unused numbers rather than renumbering the existing ones.
            __builder.OpenComponent<MudTr>(0);
            __builder.AddAttribute(1, "ChildContent", (RenderFragment)((__builder2) =>
            {
                __builder2.OpenElement(2, "td");
                // The light yellow background sets this cell apart from ordinary rows. The colspan
                // of 10 stretches it across ten columns of the surrounding table.
                __builder2.AddAttribute(3, "style", "background-color: #ffffee");
                __builder2.AddAttribute(4, "colspan", "10");
                __builder2.OpenComponent<MudContainer>(5);
                // position: relative makes this container the positioning context for the
                // absolutely placed close button below. overflow-y: auto lets tall content scroll
                // vertically when the container's height is constrained.
                __builder2.AddComponentParameter(6, "Style", "padding: 24px; overflow-y: auto; position: relative;");
                // MaxWidth.False removes MudContainer's width cap, so the content fills the whole
                // cell instead of centring at a fixed breakpoint width.
                __builder2.AddComponentParameter(7, "MaxWidth", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(MaxWidth.False));
                __builder2.AddAttribute(8, "ChildContent", (RenderFragment)((__builder3) =>
                {
                    __builder3.OpenComponent<MudButton>(9);
                    // Absolute positioning takes the button out of the flow, so the grid below
                    // starts at the top. right: 24px lines the button up with the container's 24px
                    // padding on the right edge.
                    __builder3.AddComponentParameter(10, "Style", "position: absolute; right: 24px;");
                    __builder3.AddComponentParameter(11, "StartIcon", "fa-regular fa-xmark");
                    __builder3.AddComponentParameter(12, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Variant.Text));
                    __builder3.AddComponentParameter(13, "Color", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Color.Info));
                    // Closing works by mutation: the handler sets Context.ClientFolderSummary to
                    // null. The EventCallback is created with this component as its receiver, so
                    // Blazor re-renders the component after the handler. The null check at the top
                    // then fails and the row is removed. Any other holder of the same Context
                    // object sees the null as well.
                    __builder3.AddComponentParameter(14, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new System.Action<Microsoft.AspNetCore.Components.Web.MouseEventArgs>((d) => { Context.ClientFolderSummary = null; }))));
                    __builder3.AddAttribute(15, "ChildContent", (RenderFragment)((__builder4) =>
                    {

                        __builder4.AddContent(16, "Close");
                    }
                    ));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(17, "\n\n                ");
                    // MudGrid lays items out on 12 columns. The first three items take 2 + 4 + 3 =
                    // 9 columns, and the optional creation-date item brings the total to exactly
                    // 12.
                    __builder3.OpenComponent<MudGrid>(18);
                    __builder3.AddAttribute(19, "ChildContent", (RenderFragment)((__builder4) =>
                    {
                        __builder4.OpenComponent<MudItem>(20);
                        __builder4.AddComponentParameter(21, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(2));
                        __builder4.AddAttribute(22, "ChildContent", (RenderFragment)((__builder5) =>
                        {
                            __builder5.OpenComponent<UnderOver>(23);
                            // The title comes from ReviveSuggestions.GetDescription for the
                            // debtor's Suggestion, with the fixed text passed as its second
                            // argument. The value is the contact's full name in the larger h4
                            // style, while the other header fields use h5.
                            __builder5.AddComponentParameter(24, "Title", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(ReviveSuggestions.GetDescription(Context.Suggestion, "Debt Management Solution")));
                            // The cast to ReviveContactDto is how this component reaches the
                            // contact members used here and further down: FullName, Email,
                            // PhoneNumber and Id.
                            __builder5.AddComponentParameter(25, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(((ReviveContactDto)Context).FullName()));
                            __builder5.AddComponentParameter(26, "Typo", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Typo.h4));
                            __builder5.AddComponentParameter(27, "Style", "margin: 0;");
                            __builder5.CloseComponent();
                        }
                        ));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(28, "\n                    ");
                        __builder4.OpenComponent<MudItem>(29);
                        __builder4.AddComponentParameter(30, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(4));
                        __builder4.AddAttribute(31, "ChildContent", (RenderFragment)((__builder5) =>
                        {
                            __builder5.OpenComponent<UnderOver>(32);
                            __builder5.AddComponentParameter(33, "Title", "Email");
                            __builder5.AddComponentParameter(34, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(((ReviveContactDto)Context).Email));
                            __builder5.AddComponentParameter(35, "Typo", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Typo.h5));
                            __builder5.AddComponentParameter(36, "Style", "margin: 0;");
                            __builder5.CloseComponent();
                        }
                        ));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(37, "\n                    ");
                        __builder4.OpenComponent<MudItem>(38);
                        __builder4.AddComponentParameter(39, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(3));
                        __builder4.AddAttribute(40, "ChildContent", (RenderFragment)((__builder5) =>
                        {
                            __builder5.OpenComponent<UnderOver>(41);
                            __builder5.AddComponentParameter(42, "Title", "Phone Number");
                            // The phone number is passed through CleanPhoneNumberGaps, and the
                            // result is what gets displayed.
                            __builder5.AddComponentParameter(43, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(((ReviveContactDto)Context).PhoneNumber.CleanPhoneNumberGaps()));
                            __builder5.AddComponentParameter(44, "Typo", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Typo.h5));
                            __builder5.AddComponentParameter(45, "Style", "margin: 0;");
                            __builder5.CloseComponent();
                        }
                        ));
                        __builder4.CloseComponent();
                        // The pattern binds created only when DateAccountCreated has a value, so a
                        // missing date drops the whole grid item rather than showing an empty
                        // field. The format gives the day without a leading zero, the abbreviated
                        // month name, a four-digit year and 12-hour time with an AM/PM designator.
                        if (summary.DateAccountCreated is {} created)
                        {
                            __builder4.OpenComponent<MudItem>(46);
                            __builder4.AddComponentParameter(47, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(3));
                            __builder4.AddAttribute(48, "ChildContent", (RenderFragment)((__builder5) =>
                            {
                                __builder5.OpenComponent<UnderOver>(49);
                                __builder5.AddComponentParameter(50, "Title", "Account Created");
                                __builder5.AddComponentParameter(51, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(created.ToString("d MMM yyyy h:mm tt")));
                                __builder5.AddComponentParameter(52, "Typo", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Typo.h5));
                                __builder5.AddComponentParameter(53, "Style", "margin: 0;");
                                __builder5.CloseComponent();
                            }
                            ));
                            __builder4.CloseComponent();
                        }
                    }
                    ));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(54, "\n\n                ");
                    // Divider that separates the contact header grid from the detail sections
                    // below it.
                    __builder3.OpenComponent<MudDivider>(55);
                    __builder3.AddComponentParameter(56, "Style", "margin: 12px;");
                    __builder3.CloseComponent();
                    // The null-conditional yields a null Length for a missing string, and
                    // comparing null with 1 is false. So null, empty and one-character values all
                    // skip both the heading and the chips.
                    if (summary.SecuredDebtTypes?.Length > 1)
                    {
                        __builder3.OpenComponent<MudText>(57);
                        __builder3.AddAttribute(58, "ChildContent", (RenderFragment)((__builder4) =>
                        {
                            __builder4.AddContent(59, "Secured Debt Types");
                        }
                        ));
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(60, "\n                    ");
                        __builder3.OpenComponent<MudChipSet<string>>(61);
                        __builder3.AddComponentParameter(62, "Style", "margin: 6px;");
                        __builder3.AddAttribute(63, "ChildContent", (RenderFragment)((__builder4) =>
                        {
                            // Each segment between semicolons becomes one chip; for example, "Car
                            // loan;Mortgage" gives two chips. Empty segments are kept, so a
                            // trailing semicolon adds an empty chip.
                            var strArray = summary.SecuredDebtTypes.Split(";");

                            for (var i = 0; i < strArray.Length; i++)
                            {
                                // Copying the element into a loop-local is required. The
                                // ChildContent lambda runs after the loop has finished, and a C#
                                // for loop shares one i across all iterations. Reading strArray[i]
                                // inside the lambda would therefore see i equal to Length and
                                // throw.
                                var item = strArray[i];
                                // Sequence number 64 repeats for every chip, which is how Blazor
                                // expects looped frames to be numbered. With no key set, chips are
                                // matched between renders by position.
                                __builder4.OpenComponent<MudChip<string>>(64);
                                __builder4.AddAttribute(65, "ChildContent", (RenderFragment)((__builder5) =>
                                {
                                    __builder5.AddContent(66, item);
                                }
                                ));
                                __builder4.CloseComponent();
                            }
                        }
                        ));
                        __builder3.CloseComponent();
                    }
                    // Same threshold and chip layout as the secured list, applied to
                    // UnsecuredDebtTypes with its own sequence numbers.
                    if (summary.UnsecuredDebtTypes?.Length > 1)
                    {
                        __builder3.OpenComponent<MudText>(67);
                        __builder3.AddAttribute(68, "ChildContent", (RenderFragment)((__builder4) =>
                        {
                            __builder4.AddContent(69, "Unsecured Debt Types");
                        }
                        ));
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(70, "\n                    ");
                        __builder3.OpenComponent<MudChipSet<string>>(71);
                        __builder3.AddComponentParameter(72, "Style", "margin: 6px;");
                        __builder3.AddAttribute(73, "ChildContent", (RenderFragment)((__builder4) =>
                        {
                            var strArray = summary.UnsecuredDebtTypes.Split(";");

                            for (var i = 0; i < strArray.Length; i++)
                            {
                                var item = strArray[i];
                                __builder4.OpenComponent<MudChip<string>>(74);
                                __builder4.AddAttribute(75, "ChildContent", (RenderFragment)((__builder5) =>
                                {
                                    __builder5.AddContent(76, item);
                                }
                                ));
                                __builder4.CloseComponent();
                            }
                        }
                        ));
                        __builder3.CloseComponent();
                    }
                    // Hardship reasons follow the same semicolon-split chip pattern and the same
                    // more-than-one-character threshold.
                    if (summary.HardshipReasons?.Length > 1)
                    {
                        __builder3.OpenComponent<MudText>(77);
                        __builder3.AddAttribute(78, "ChildContent", (RenderFragment)((__builder4) =>
                        {
                            __builder4.AddContent(79, "Hardship Reasons");
                        }
                        ));
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(80, "\n                    ");
                        __builder3.OpenComponent<MudChipSet<string>>(81);
                        __builder3.AddComponentParameter(82, "Style", "margin: 6px;");
                        __builder3.AddAttribute(83, "ChildContent", (RenderFragment)((__builder4) =>
                        {
                            var strArray = summary.HardshipReasons.Split(";");

                            for (var i = 0; i < strArray.Length; i++)
                            {
                                var item = strArray[i];
                                __builder4.OpenComponent<MudChip<string>>(84);
                                __builder4.AddAttribute(85, "ChildContent", (RenderFragment)((__builder5) =>
                                {
                                    __builder5.AddContent(86, item);
                                }
                                ));
                                __builder4.CloseComponent();
                            }
                        }
                        ));
                        __builder3.CloseComponent();
                    }
                    // Unlike the three lists above, Circumstances is read without a
                    // null-conditional, so it must be non-null whenever a summary is shown. Text
                    // of one character or less is not displayed.
                    if (summary.Circumstances.Length > 1)
                    {
                        __builder3.OpenComponent<UnderOver>(87);
                        __builder3.AddComponentParameter(88, "Title", "Circumstances");
                        __builder3.AddComponentParameter(89, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(summary.Circumstances));
                        __builder3.AddComponentParameter(90, "Typo", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Typo.body1));
                        __builder3.CloseComponent();
                    }
                    // Four panels follow, each labelled with the size of its collection. Because
                    // Count is read directly, Notes, StatusHistory, WebLogs and TwoFactorCodes
                    // must all be non-null.
                    __builder3.OpenComponent<MudExpansionPanels>(91);
                    __builder3.AddComponentParameter(92, "Style", "margin-top: 6px;");
                    __builder3.AddAttribute(93, "ChildContent", (RenderFragment)((__builder4) =>
                    {
                        __builder4.OpenComponent<MudExpansionPanel>(94);
                        __builder4.AddComponentParameter(95, "Icon", "fa-duotone fa-file-pen");
                        __builder4.AddComponentParameter(96, "Text", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck($"{summary.Notes.Count} Notes"));
                        // TitleContent gives the notes panel a custom h6 title that carries the
                        // same count text as the Text parameter.
                        __builder4.AddAttribute(97, "TitleContent", (RenderFragment)((__builder5) =>
                        {
                            __builder5.OpenComponent<MudText>(98);
                            __builder5.AddComponentParameter(99, "Typo", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Typo.h6));
                            __builder5.AddAttribute(100, "ChildContent", (RenderFragment)((__builder6) =>
                            {
                                __builder6.AddContent(101, $"{summary.Notes.Count} Notes");
                            }
                            ));
                            __builder5.CloseComponent();
                        }
                        ));
                        __builder4.AddAttribute(102, "ChildContent", (RenderFragment)((__builder5) =>
                        {
                            __builder5.OpenComponent<PrilarenNotes>(103);
                            // PrilarenNotes receives the notes list itself, together with the
                            // contact's Id as its PrilarenUser parameter.
                            __builder5.AddComponentParameter(104, "Notes", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(summary.Notes));
                            __builder5.AddComponentParameter(105, "PrilarenUser", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(((ReviveContactDto)Context).Id));
                            __builder5.CloseComponent();
                        }
                        ));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(106, "\n                    ");
                        __builder4.OpenComponent<MudExpansionPanel>(107);
                        __builder4.AddComponentParameter(108, "Icon", "fa-duotone fa-folder-user");
                        // The panel title combines the history count with the summary's
                        // Description. For example, three entries with Description "Active" give
                        // "3 Folder Statuses - Active".
                        __builder4.AddComponentParameter(109, "Text", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck($"{summary.StatusHistory.Count} Folder Statuses - {summary.Description}"));
                        __builder4.AddAttribute(110, "ChildContent", (RenderFragment)((__builder5) =>
                        {
                            __builder5.OpenComponent<MudTable<NoteDto>>(111);
                            // Items is set as a plain attribute. MudTable calls the RowTemplate
                            // below once for each NoteDto in StatusHistory, in list order.
                            __builder5.AddAttribute(112, "Items", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(summary.StatusHistory));
                            __builder5.AddAttribute(113, "HeaderContent", (RenderFragment)((__builder6) =>
                            {
                                __builder6.OpenComponent<MudTh>(114);
                                __builder6.AddAttribute(115, "ChildContent", (RenderFragment)((__builder7) =>
                                {
                                    // AddMarkupContent inserts each header label as a literal HTML
                                    // span.
                                    __builder7.AddMarkupContent(116, "<span>When</span>");
                                }
                                ));
                                __builder6.CloseComponent();
                                __builder6.AddMarkupContent(117, "\n                                ");
                                __builder6.OpenComponent<MudTh>(118);
                                __builder6.AddAttribute(119, "ChildContent", (RenderFragment)((__builder7) =>
                                {
                                    __builder7.AddMarkupContent(120, "<span>Status</span>");
                                }
                                ));
                                __builder6.CloseComponent();
                                __builder6.AddMarkupContent(121, "\n                                ");
                                __builder6.OpenComponent<MudTh>(122);
                                __builder6.AddAttribute(123, "ChildContent", (RenderFragment)((__builder7) =>
                                {
                                    __builder7.AddMarkupContent(124, "<span>Notes</span>");
                                }
                                ));
                                __builder6.CloseComponent();
                            }
                            ));
                            // The three cells line up by position with the three headers above.
                            // The first cell shows When, in the same format as the header grid,
                            // the second shows Note and the third shows By.
                            __builder5.AddAttribute(125, "RowTemplate", (RenderFragment<NoteDto>)((logs) => (__builder6) =>
                            {
                                __builder6.OpenComponent<MudTd>(126);
                                __builder6.AddAttribute(127, "ChildContent", (RenderFragment)((__builder7) =>
                                {
                                    __builder7.OpenComponent<MudText>(128);
                                    __builder7.AddAttribute(129, "ChildContent", (RenderFragment)((__builder8) =>
                                    {
                                        __builder8.AddContent(130, logs.When.ToString("d MMM yyyy h:mm tt"));
                                    }
                                    ));
                                    __builder7.CloseComponent();
                                }
                                ));
                                __builder6.CloseComponent();
                                __builder6.AddMarkupContent(131, "\n                                ");
                                __builder6.OpenComponent<MudTd>(132);
                                __builder6.AddAttribute(133, "ChildContent", (RenderFragment)((__builder7) =>
                                {
                                    __builder7.OpenComponent<MudText>(134);
                                    __builder7.AddAttribute(135, "ChildContent", (RenderFragment)((__builder8) =>
                                    {
                                        __builder8.AddContent(136, logs.Note);
                                    }
                                    ));
                                    __builder7.CloseComponent();
                                }
                                ));
                                __builder6.CloseComponent();
                                __builder6.AddMarkupContent(137, "\n                                ");
                                __builder6.OpenComponent<MudTd>(138);
                                __builder6.AddAttribute(139, "ChildContent", (RenderFragment)((__builder7) =>
                                {
                                    __builder7.OpenComponent<MudText>(140);
                                    __builder7.AddComponentParameter(141, "Style", "overflow: visible;");
                                    __builder7.AddAttribute(142, "ChildContent", (RenderFragment)((__builder8) =>
                                    {
                                        __builder8.AddContent(143, logs.By);
                                    }
                                    ));
                                    __builder7.CloseComponent();
                                }
                                ));
                                __builder6.CloseComponent();
                            }
                            ));
                            __builder5.CloseComponent();
                        }
                        ));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(144, "\n                    ");
                        __builder4.OpenComponent<MudExpansionPanel>(145);
                        __builder4.AddComponentParameter(146, "Icon", "fa-solid fa-paper-plane-top");
                        // This panel counts WebLogs. Its content starts with a superuser-only
                        // block, followed by the WebLogs table, which every viewer of the panel
                        // sees.
                        __builder4.AddComponentParameter(147, "Text", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck($"{summary.WebLogs.Count} App Form Page Submissions"));
                        __builder4.AddAttribute(148, "ChildContent", (RenderFragment)((__builder5) =>
                        {
                            __builder5.OpenComponent<AuthorizeView>(149);
                            // AuthorizeView renders ChildContent only when the current user is in
                            // the superuser role. No NotAuthorized content is supplied, so other
                            // users see nothing in its place.
                            __builder5.AddComponentParameter(150, "Roles", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck("superuser"));
                            __builder5.AddAttribute(151, "ChildContent", (RenderFragment<Microsoft.AspNetCore.Components.Authorization.AuthenticationState>)((context) => (__builder6) =>
                            {
                                __builder6.OpenComponent<MudTextField<string>>(152);
                                __builder6.AddComponentParameter(153, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Variant.Outlined));
                                __builder6.AddComponentParameter(154, "Label", "Data");
                                __builder6.AddComponentParameter(155, "Style", "margin-top: 6px;");
                                // Value is passed without a ValueChanged callback, so the field
                                // shows IefJson.Note one way and edits are not written back.
                                // IefJson must be non-null whenever a superuser opens this panel.
                                __builder6.AddComponentParameter(156, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(summary.IefJson.Note));
                                // The end adornment icon works as a copy button: clicking it
                                // passes the same note text to CopyJson on the injected services.
                                __builder6.AddComponentParameter(157, "OnAdornmentClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new System.Action(() => { services.CopyJson(summary.IefJson.Note); }))));
                                __builder6.AddComponentParameter(158, "AdornmentColor", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Color.Warning));
                                __builder6.AddComponentParameter(159, "Adornment", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Adornment.End));
                                __builder6.AddComponentParameter(160, "AdornmentIcon", "fa-duotone fa-code");
                                __builder6.CloseComponent();
                                __builder6.AddMarkupContent(161, "\n                            ");
                                __builder6.OpenComponent<MudText>(162);
                                __builder6.AddComponentParameter(163, "Color", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Color.Warning));
                                // break-spaces keeps the JSON's whitespace while still wrapping,
                                // and overflow-wrap: anywhere breaks long unspaced tokens so the
                                // text stays inside the cell. The left margin indents the text
                                // under the field.
                                __builder6.AddComponentParameter(164, "Style", "white-space: break-spaces; margin-left: 48px; overflow-wrap: anywhere;");
                                __builder6.AddAttribute(165, "ChildContent", (RenderFragment)((__builder7) =>
                                {
                                    // Serialises the whole Context object, not just the summary,
                                    // through the ToJson extension, so superusers can inspect
                                    // every field the debtor DTO carries.
                                    __builder7.AddContent(166, Jacko1394.Json.JsonExtensions.ToJson(Context, false));
                                }
                                ));
                                __builder6.CloseComponent();
                            }
                            ));
                            __builder5.CloseComponent();
                            __builder5.AddMarkupContent(167, "\n                        ");
                            // WebLogs table, shown to every viewer of the panel. Its rows are
                            // NoteDto, like the status table, but the cells are arranged
                            // differently.
                            __builder5.OpenComponent<MudTable<NoteDto>>(168);
                            __builder5.AddAttribute(169, "Items", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(summary.WebLogs));
                            __builder5.AddComponentParameter(170, "Style", "margin-top: 6px;");
                            __builder5.AddAttribute(171, "HeaderContent", (RenderFragment)((__builder6) =>
                            {
                                __builder6.OpenComponent<MudTh>(172);
                                __builder6.AddAttribute(173, "ChildContent", (RenderFragment)((__builder7) =>
                                {
                                    __builder7.AddMarkupContent(174, "<span>Id</span>");
                                }
                                ));
                                __builder6.CloseComponent();
                                __builder6.AddMarkupContent(175, "\n                                ");
                                __builder6.OpenComponent<MudTh>(176);
                                __builder6.AddAttribute(177, "ChildContent", (RenderFragment)((__builder7) =>
                                {
                                    __builder7.AddMarkupContent(178, "<span>When</span>");
                                }
                                ));
                                __builder6.CloseComponent();
                                __builder6.AddMarkupContent(179, "\n                                ");
                                __builder6.OpenComponent<MudTh>(180);
                                __builder6.AddAttribute(181, "ChildContent", (RenderFragment)((__builder7) =>
                                {
                                    __builder7.AddMarkupContent(182, "<span>Log</span>");
                                }
                                ));
                                __builder6.CloseComponent();
                            }
                            ));
                            // The cells come in the order By, When, Note, lining up by position
                            // with the three headers above.
                            __builder5.AddAttribute(183, "RowTemplate", (RenderFragment<NoteDto>)((logs) => (__builder6) =>
                            {
                                __builder6.OpenComponent<MudTd>(184);
                                __builder6.AddAttribute(185, "ChildContent", (RenderFragment)((__builder7) =>
                                {
                                    __builder7.OpenComponent<MudText>(186);
                                    __builder7.AddAttribute(187, "ChildContent", (RenderFragment)((__builder8) =>
                                    {
                                        __builder8.AddContent(188, logs.By);
                                    }
                                    ));
                                    __builder7.CloseComponent();
                                }
                                ));
                                __builder6.CloseComponent();
                                __builder6.AddMarkupContent(189, "\n                                ");
                                __builder6.OpenComponent<MudTd>(190);
                                __builder6.AddAttribute(191, "ChildContent", (RenderFragment)((__builder7) =>
                                {
                                    __builder7.OpenComponent<MudText>(192);
                                    __builder7.AddAttribute(193, "ChildContent", (RenderFragment)((__builder8) =>
                                    {
                                        __builder8.AddContent(194, logs.When.ToString("d MMM yyyy h:mm tt"));
                                    }
                                    ));
                                    __builder7.CloseComponent();
                                }
                                ));
                                __builder6.CloseComponent();
                                __builder6.AddMarkupContent(195, "\n                                ");
                                __builder6.OpenComponent<MudTd>(196);
                                __builder6.AddAttribute(197, "ChildContent", (RenderFragment)((__builder7) =>
                                {
                                    __builder7.OpenComponent<MudText>(198);
                                    __builder7.AddComponentParameter(199, "Style", "overflow: visible;");
                                    __builder7.AddAttribute(200, "ChildContent", (RenderFragment)((__builder8) =>
                                    {
                                        __builder8.AddContent(201, logs.Note);
                                    }
                                    ));
                                    __builder7.CloseComponent();
                                }
                                ));
                                __builder6.CloseComponent();
                            }
                            ));
                            __builder5.CloseComponent();
                        }
                        ));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(202, "\n                    ");
                        __builder4.OpenComponent<MudExpansionPanel>(203);
                        __builder4.AddComponentParameter(204, "Icon", "fa-duotone fa-message-sms");
                        __builder4.AddComponentParameter(205, "Text", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck($"{summary.TwoFactorCodes.Count} 2FA SMS Codes"));
                        __builder4.AddAttribute(206, "ChildContent", (RenderFragment)((__builder5) =>
                        {
                            // The SMS code table uses AnalyticEventDto rows rather than NoteDto,
                            // with When, Event and Details columns.
                            __builder5.OpenComponent<MudTable<AnalyticEventDto>>(207);
                            __builder5.AddAttribute(208, "Items", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(summary.TwoFactorCodes));
                            __builder5.AddAttribute(209, "HeaderContent", (RenderFragment)((__builder6) =>
                            {
                                __builder6.OpenComponent<MudTh>(210);
                                __builder6.AddAttribute(211, "ChildContent", (RenderFragment)((__builder7) =>
                                {
                                    __builder7.AddMarkupContent(212, "<span>When</span>");
                                }
                                ));
                                __builder6.CloseComponent();
                                __builder6.AddMarkupContent(213, "\n                                ");
                                __builder6.OpenComponent<MudTh>(214);
                                __builder6.AddAttribute(215, "ChildContent", (RenderFragment)((__builder7) =>
                                {
                                    __builder7.AddMarkupContent(216, "<span>Event</span>");
                                }
                                ));
                                __builder6.CloseComponent();
                                __builder6.AddMarkupContent(217, "\n                                ");
                                __builder6.OpenComponent<MudTh>(218);
                                __builder6.AddAttribute(219, "ChildContent", (RenderFragment)((__builder7) =>
                                {
                                    __builder7.AddMarkupContent(220, "<span>Details</span>");
                                }
                                ));
                                __builder6.CloseComponent();
                            }
                            ));
                            __builder5.AddAttribute(221, "RowTemplate", (RenderFragment<AnalyticEventDto>)((codes) => (__builder6) =>
                            {
                                __builder6.OpenComponent<MudTd>(222);
                                __builder6.AddAttribute(223, "ChildContent", (RenderFragment)((__builder7) =>
                                {
                                    __builder7.OpenComponent<MudText>(224);
                                    __builder7.AddAttribute(225, "ChildContent", (RenderFragment)((__builder8) =>
                                    {
                                        // Only this table converts When with ToLocalTime before
                                        // formatting. The other timestamps in this component are
                                        // formatted as stored.
                                        __builder8.AddContent(226, codes.When.ToLocalTime().ToString("d MMM yyyy h:mm tt"));
                                    }
                                    ));
                                    __builder7.CloseComponent();
                                }
                                ));
                                __builder6.CloseComponent();
                                __builder6.AddMarkupContent(227, "\n                                ");
                                __builder6.OpenComponent<MudTd>(228);
                                __builder6.AddAttribute(229, "ChildContent", (RenderFragment)((__builder7) =>
                                {
                                    __builder7.OpenComponent<MudText>(230);
                                    __builder7.AddAttribute(231, "ChildContent", (RenderFragment)((__builder8) =>
                                    {
                                        // Event and Details are added as text content rather than
                                        // markup, so any HTML inside them is shown escaped instead
                                        // of being rendered.
                                        __builder8.AddContent(232, codes.Event);
                                    }
                                    ));
                                    __builder7.CloseComponent();
                                }
                                ));
                                __builder6.CloseComponent();
                                __builder6.AddMarkupContent(233, "\n                                ");
                                __builder6.OpenComponent<MudTd>(234);
                                __builder6.AddAttribute(235, "ChildContent", (RenderFragment)((__builder7) =>
                                {
                                    __builder7.OpenComponent<MudText>(236);
                                    __builder7.AddComponentParameter(237, "Style", "overflow: visible;");
                                    __builder7.AddAttribute(238, "ChildContent", (RenderFragment)((__builder8) =>
                                    {
                                        __builder8.AddContent(239, codes.Details);
                                    }
                                    ));
                                    __builder7.CloseComponent();
                                }
                                ));
                                __builder6.CloseComponent();
                            }
                            ));
                            __builder5.CloseComponent();
                        }
                        ));
                        __builder4.CloseComponent();
                    }
                    ));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
        }
    }
}

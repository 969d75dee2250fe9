/*
 * Renders an administrator dashboard in code rather than markup, showing system information, role
 * and user counts, contact tables, forms for granting admin rights and roles, a CSV upload zone
 * and database migration controls. OnInitializedAsync loads one SuperInfoDto from the injected
 * client into Information, and every builder method reads that shared object at render time. The
 * action methods set IsBusy to show a loading overlay, call one client operation and report the
 * outcome through the app message service. Text fields and switches write straight back into the
 * private properties that the actions later read. Migrate and the Reload button both refresh the
 * page by calling OnInitializedAsync again.
 */
using Prilaren.Abstractions.Creditor;
using Prilaren.Abstractions.Dtos;

using Prilaren.Client.Portal.Layouts;

using Jacko1394.Extensions;
using Jacko1394.Json;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;

using MudBlazor;

namespace Prilaren.Client.Portal.AdminPages;

/// <summary>
/// The page is routed at /admin/super and needs the superuser role, so the warning alert rendered
/// below is only a label and does no access checking of its own.
/// </summary>
[Authorize(Roles = "superuser")]
[Layout(typeof(AdminLayout))]
[Route("/admin/super")]
public class Super : ComponentBase
{
    /// <summary>
    /// Wraps the whole page in a large-width container, passing BuildPage as the container's child
    /// content so it runs each time the container renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudContainer>(0);
        builder.AddComponentParameter(1, "MaxWidth", MaxWidth.Large);
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)BuildPage);
        builder.CloseComponent();
    }

    private void BuildPage(RenderTreeBuilder builder)
    {
        // The overlay's visibility comes from IsBusy when the page renders, so it only appears or
        // disappears after a re-render that follows a change to IsBusy.
        builder.OpenComponent<MudOverlay>(0);
        builder.AddComponentParameter(1, "LightBackground", true);
        builder.AddComponentParameter(2, "Visible", IsBusy);
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(overlay =>
        {
            overlay.OpenComponent<Controls.Loading>(0);
            overlay.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudAlert>(4);
        builder.AddComponentParameter(5, "Severity", Severity.Error);
        builder.AddComponentParameter(6, "Dense", true);
        builder.AddComponentParameter(7, "Style", "margin: 12px auto;");
        builder.AddComponentParameter(8, "ChildContent", (RenderFragment)(alert => alert.AddContent(0, "Only superusers can see this page.")));
        builder.CloseComponent();

        // The information grid gets spacing 1 and is filled by BuildInformation, which lays out
        // items on a 12-column grid.
        builder.OpenComponent<MudGrid>(9);
        builder.AddComponentParameter(10, "Spacing", 1);
        builder.AddComponentParameter(11, "ChildContent", (RenderFragment)BuildInformation);
        builder.CloseComponent();

        builder.OpenComponent<MudButton>(12);
        builder.AddComponentParameter(13, "Variant", Variant.Filled);
        // Reload reuses OnInitializedAsync as its click handler, so a click refetches Information
        // and shows the overlay while the call is pending.
        builder.AddComponentParameter(14, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnInitializedAsync));
        builder.AddComponentParameter(15, "Color", Color.Tertiary);
        builder.AddComponentParameter(16, "Size", Size.Large);
        builder.AddComponentParameter(17, "EndIcon", "fa-duotone fa-rotate-right");
        builder.AddComponentParameter(18, "ChildContent", (RenderFragment)(button => button.AddContent(0, "Reload")));
        builder.CloseComponent();

        builder.OpenComponent<MudButton>(19);
        builder.AddComponentParameter(20, "Disabled", true);
        builder.AddComponentParameter(21, "Style", "margin-top: 8px; margin-left: 8px;");
        builder.AddComponentParameter(22, "Variant", Variant.Filled);
        // The link target is read from the loaded Information, so until the first load finishes it
        // holds whatever the default SuperInfoDto carries.
        builder.AddComponentParameter(23, "Href", Information.XeroAuthUri);
        builder.AddComponentParameter(24, "Target", "_blank");
        builder.AddComponentParameter(25, "Color", Color.Info);
        builder.AddComponentParameter(26, "EndIcon", "fa-brands fa-codepen");
        builder.AddComponentParameter(27, "ChildContent", (RenderFragment)(button => button.AddContent(0, "Authorize Xero")));
        builder.CloseComponent();

        builder.OpenComponent<MudButton>(28);
        builder.AddComponentParameter(29, "Disabled", true);
        builder.AddComponentParameter(30, "Style", "margin-top: 8px; margin-left: 8px;");
        builder.AddComponentParameter(31, "Variant", Variant.Filled);
        builder.AddComponentParameter(32, "Target", "_blank");
        builder.AddComponentParameter(33, "Color", Color.Info);
        builder.AddComponentParameter(34, "EndIcon", "fa-brands fa-hubspot");
        builder.AddComponentParameter(35, "ChildContent", (RenderFragment)(button => button.AddContent(0, "Authorize HubSpot")));
        builder.CloseComponent();

        // Two count tables of width 6 each fill one 12-column row, so the Roles and Users tables
        // sit side by side.
        builder.OpenComponent<MudGrid>(36);
        builder.AddComponentParameter(37, "ChildContent", (RenderFragment)(grid =>
        {
            AddCountTable(grid, 0, "Roles", "Role", Information.RolesList);
            AddCountTable(grid, 1, "Users", "Tenant", Information.ClaimsList);
        }));
        builder.CloseComponent();

        AddHeading(builder, 38, "SuperUsers");
        // Each contact table takes two flags: withTenant adds the Tenant column, and asAdmins adds
        // the Roles and Login Count columns plus a pager, so only the Admins table gets all of
        // them.
        AddContactTable(builder, 39, Information.SuperUsers, withTenant: true, asAdmins: false);

        AddHeading(builder, 40, "Testers");
        AddContactTable(builder, 41, Information.Testers, withTenant: false, asAdmins: false);

        AddHeading(builder, 42, "Admins");
        AddContactTable(builder, 43, Information.Admins, withTenant: true, asAdmins: true);

        AddHeading(builder, 44, "Add New User as Admin");
        // Both text fields submit through Enter, so pressing Enter in either field runs AddAdmin
        // with whatever is currently held in AdminName and AdminEmail.
        AddCard(builder, 45, content =>
        {
            AddTextField(content, 0, "Admin Name", Enter, AdminName, value => AdminName = value);
            AddTextField(content, 1, "Admin Email", Enter, AdminEmail, value => AdminEmail = value);
        });

        AddHeading(builder, 46, "Add or Remove Roles");
        // Both text fields here submit through EnterRole, and the switch sets RemoveRole, which
        // AddRole reads to choose between adding and removing the role.
        AddCard(builder, 47, content =>
        {
            AddTextField(content, 0, "Role Name", EnterRole, RoleName, value => RoleName = value);
            AddTextField(content, 1, "User Email", EnterRole, RoleEmail, value => RoleEmail = value);

            content.OpenComponent<MudSwitch<bool>>(2);
            content.AddComponentParameter(3, "Color", Color.Secondary);
            content.AddComponentParameter(4, "Value", RemoveRole);
            content.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => RemoveRole = value));
            content.AddComponentParameter(6, "ChildContent", (RenderFragment)(label => label.AddContent(0, "Remove the role")));
            content.CloseComponent();
        });

        AddHeading(builder, 48, "Public Holiday Comms");
        AddCard(builder, 49, BuildUpload);

        AddHeading(builder, 50, "Database Migrations");
        AddCard(builder, 51, BuildMigrations);
    }

    /// <summary>
    /// The first item spans all 12 columns and the other ten span 6 each, giving one full-width row
    /// followed by five rows of two.
    /// </summary>
    private void BuildInformation(RenderTreeBuilder builder)
    {
        AddInfoItem(builder, 0, 12, "Framework and Platform", Information?.Platform, Typo.h4, Typo.h6);
        // A null EnvironmentName is concatenated as an empty string, so the title becomes just "
        // Client" or " Server" with a leading space rather than throwing.
        AddInfoItem(builder, 1, 6, config.EnvironmentName + " Client", config.FrontendUrl, Typo.h5, Typo.h6);
        AddInfoItem(builder, 2, 6, Information?.ReviveConfig?.EnvironmentName + " Server", config.BackendUrl, Typo.h5, Typo.h6);
        AddInfoItem(builder, 3, 6, "Version " + Information.ReviveConfig?.BuildId, Information.ReviveConfig?.BuildHash, linked: true, link: Information.BuildLink);
        AddInfoItem(builder, 4, 6, "Configuration Endpoint", Information.AppConfig?.Endpoint?.AbsoluteUri);
        // When no database platform is reported the title falls back to "Identity Database";
        // otherwise it is the platform name followed by " Database".
        AddInfoItem(builder, 5, 6, Information.DatabasePlatform == null ? "Identity Database" : Information.DatabasePlatform + " Database", Information.IdentityDatabase);
        AddInfoItem(builder, 6, 6, "Debt Agreement Tenant", Information.PrilarenDatabase);
        AddInfoItem(builder, 7, 6, "Informal Agreement Tenant", Information.DebtStroyerDatabase);
        AddInfoItem(builder, 8, 6, "Hangfire Database", Information.HangfireDatabase);
        // The custom format ".0" rounds to one decimal place and has no digit placeholder before
        // the point, so 125.47 shows as "125.5" and 0.26 shows as ".3".
        AddInfoItem(builder, 9, 6, "Server Uptime", $"{Information.UptimeMinutes:.0} minutes");
        AddInfoItem(builder, 10, 6, "All Identity Users Count", Information.IdentityAllUsersCount.ToString());
    }

    /// <summary>
    /// Every helper wraps its output in OpenRegion with the caller's sequence number, which gives
    /// the inner frames their own sequence space starting at 0, so helpers can be called repeatedly
    /// in one parent without clashing.
    /// </summary>
    private static void AddInfoItem(RenderTreeBuilder builder, int sequence, int xs, string title, string value, Typo? typo = null, Typo? titleTypo = null, bool linked = false, string link = null)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "xs", xs);
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<Controls.UnderOver>(0);
            item.AddComponentParameter(1, "TextColor", Color.Tertiary);
            // The typography parameters are only passed when a value is given, so the UnderOver
            // control keeps its own defaults for any that are omitted.
            if (typo.HasValue)
                item.AddComponentParameter(2, "Typo", typo.Value);
            if (titleTypo.HasValue)
                item.AddComponentParameter(3, "TitleTypo", titleTypo.Value);
            item.AddComponentParameter(4, "Title", title);
            item.AddComponentParameter(5, "Value", value);
            // The link is set only when linked is true, so passing a link without setting linked
            // has no effect.
            if (linked)
                item.AddComponentParameter(6, "Link", link);
            item.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private static void AddHeading(RenderTreeBuilder builder, int sequence, string text)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudText>(0);
        builder.AddComponentParameter(1, "Style", "margin-top: 12px;");
        builder.AddComponentParameter(2, "Color", Color.Tertiary);
        builder.AddComponentParameter(3, "Typo", Typo.h6);
        builder.AddComponentParameter(4, "ChildContent", (RenderFragment)(heading => heading.AddContent(0, text)));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private static void AddCard(RenderTreeBuilder builder, int sequence, RenderFragment content)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudCard>(0);
        builder.AddComponentParameter(1, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<MudCardContent>(0);
            card.AddComponentParameter(1, "ChildContent", content);
            card.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private static void AddHeaderCell(RenderTreeBuilder builder, int sequence, string text)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudTh>(0);
        builder.AddComponentParameter(1, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, text)));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// The sort label gets a key selector, and the table uses it to order ReviveDebtorDto rows when
    /// the header is clicked.
    /// </summary>
    private static void AddSortHeaderCell(RenderTreeBuilder builder, int sequence, string text, Func<ReviveDebtorDto, object> sortBy)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudTh>(0);
        builder.AddComponentParameter(1, "ChildContent", (RenderFragment)(cell =>
        {
            cell.OpenComponent<MudTableSortLabel<ReviveDebtorDto>>(0);
            cell.AddComponentParameter(1, "SortBy", sortBy);
            cell.AddComponentParameter(2, "ChildContent", (RenderFragment)(label => label.AddContent(0, text)));
            cell.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// The content is added as an object, so numbers such as counts are rendered through their
    /// default string conversion.
    /// </summary>
    private static void AddCell(RenderTreeBuilder builder, int sequence, object content)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudTd>(0);
        builder.AddComponentParameter(1, "ChildContent", (RenderFragment)(cell =>
        {
            cell.OpenComponent<MudText>(0);
            cell.AddComponentParameter(1, "ChildContent", (RenderFragment)(text => text.AddContent(0, content)));
            cell.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Renders one half-width item holding a heading and a table of name and count pairs.
    /// </summary>
    private static void AddCountTable(RenderTreeBuilder builder, int sequence, string heading, string nameHeader, IEnumerable<GroupByCountDto> counts)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "xs", 6);
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(item =>
        {
            AddHeading(item, 0, heading);

            item.OpenComponent<MudTable<GroupByCountDto>>(1);
            item.AddComponentParameter(2, "Elevation", 5);
            // OrderByDescending is lazy, so the table re-sorts the source each time it enumerates
            // Items. Rows with equal counts keep their source order because the sort is stable.
            item.AddComponentParameter(3, "Items", counts.OrderByDescending(x => x.Count));
            item.AddComponentParameter(4, "Dense", true);
            item.AddComponentParameter(5, "Hover", true);
            item.AddComponentParameter(6, "Bordered", true);
            item.AddComponentParameter(7, "Striped", true);
            item.AddComponentParameter(8, "Outlined", true);
            item.AddComponentParameter(9, "HeaderContent", (RenderFragment)(header =>
            {
                AddHeaderCell(header, 0, nameHeader);
                AddHeaderCell(header, 1, "Count");
            }));
            item.AddComponentParameter(10, "RowTemplate", (RenderFragment<GroupByCountDto>)(count => row =>
            {
                AddCell(row, 0, count.Name);
                AddCell(row, 1, count.Count);
            }));
            item.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Renders a sortable table of contacts whose optional columns depend on withTenant and
    /// asAdmins.
    /// </summary>
    private static void AddContactTable(RenderTreeBuilder builder, int sequence, IEnumerable<ReviveDebtorDto> contacts, bool withTenant, bool asAdmins)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudTable<ReviveDebtorDto>>(0);
        builder.AddComponentParameter(1, "Elevation", 5);
        builder.AddComponentParameter(2, "Items", contacts);
        builder.AddComponentParameter(3, "Dense", true);
        builder.AddComponentParameter(4, "Hover", true);
        builder.AddComponentParameter(5, "Bordered", true);
        builder.AddComponentParameter(6, "Striped", true);
        builder.AddComponentParameter(7, "Outlined", true);
        builder.AddComponentParameter(8, "HeaderContent", (RenderFragment)(header =>
        {
            AddHeaderCell(header, 0, "Created");
            // Sorting by name uses LastName while the cell shows FullName, so rows are ordered by
            // surname even though the full name is displayed.
            AddSortHeaderCell(header, 1, "Name", contact => ((ReviveContactDto)contact).LastName);
            AddSortHeaderCell(header, 2, "Email", contact => ((ReviveContactDto)contact).Email);
            // The optional header cells keep fixed sequence numbers 3, 4 and 5 whether or not they
            // are emitted, so the renderer's diff stays stable when the flags differ between
            // tables.
            if (asAdmins)
            {
                AddHeaderCell(header, 3, "Roles");
                AddHeaderCell(header, 4, "Login Count");
            }
            if (withTenant)
                AddHeaderCell(header, 5, "Tenant");
        }));
        builder.AddComponentParameter(9, "RowTemplate", (RenderFragment<ReviveDebtorDto>)(contact => row =>
        {
            // Every column except the login count reads the row through a ReviveContactDto cast,
            // and the date is written as zero-padded year-month-day.
            AddCell(row, 0, ((ReviveContactDto)contact).DateSetActive.ToString("yyyy-MM-dd"));
            AddCell(row, 1, ((ReviveContactDto)contact).FullName());
            AddCell(row, 2, ((ReviveContactDto)contact).Email);
            if (asAdmins)
            {
                AddCell(row, 3, ((ReviveContactDto)contact).Consultant);
                // LoginStats is read from the row directly, without the cast the other columns
                // use.
                AddCell(row, 4, contact.LoginStats.LoginCount);
            }
            if (withTenant)
                AddCell(row, 5, ((ReviveContactDto)contact).Id.Tenant);
        }));
        // Only the admin table gets a pager, so the other tables list all of their rows on one
        // page.
        if (asAdmins)
        {
            builder.AddComponentParameter(10, "PagerContent", (RenderFragment)(pager =>
            {
                pager.OpenComponent<MudTablePager>(0);
                pager.CloseComponent();
            }));
        }
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Binds a string field by hand: the current value goes in at render time, every change is
    /// written back through setValue, and key-up events go to onKeyPress so Enter can submit.
    /// </summary>
    private void AddTextField(RenderTreeBuilder builder, int sequence, string label, Func<KeyboardEventArgs, Task> onKeyPress, string value, Action<string> setValue)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudTextField<string>>(0);
        builder.AddComponentParameter(1, "Variant", Variant.Outlined);
        builder.AddComponentParameter(2, "Label", label);
        // Creating the callback with this as the receiver makes the component re-render after the
        // handler runs.
        builder.AddComponentParameter(3, "OnKeyUp", EventCallback.Factory.Create<KeyboardEventArgs>(this, onKeyPress));
        builder.AddComponentParameter(4, "Value", value);
        builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Builds the upload card: a hint, a link to where the files are kept, and a dashed drop zone
    /// holding a file input.
    /// </summary>
    private void BuildUpload(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudText>(0);
        builder.AddComponentParameter(1, "ChildContent", (RenderFragment)(text => text.AddContent(0, "CSV Files Only - EziDebit EXPORT")));
        builder.CloseComponent();

        builder.OpenComponent<MudLink>(2);
        builder.AddComponentParameter(3, "Target", "_blank");
        builder.AddComponentParameter(4, "Href", "https://files.example/holiday-comms");
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(link => link.AddContent(0, "SharePoint location")));
        builder.CloseComponent();

        builder.OpenComponent<MudPaper>(6);
        builder.AddComponentParameter(7, "Style", "border-width:2px; border-style:dashed; border-radius:18px; box-shadow:none; padding: 20px; margin-top: 20px; position:relative;");
        builder.AddComponentParameter(8, "Class", "drag-drop-zone");
        builder.AddComponentParameter(9, "ChildContent", (RenderFragment)(zone =>
        {
            // The file input is stretched over the whole dashed paper with absolute positioning
            // and a z-index of 1, so a click or a drop anywhere in the zone reaches it, while the
            // icon and text beneath are only visual.
            zone.OpenComponent<InputFile>(0);
            // The lambda discards the async void method's work, so the callback returns straight
            // away and PublicHolidayAuto has to request its own re-render when it finishes.
            zone.AddComponentParameter(1, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, e => PublicHolidayAuto(e)));
            zone.AddComponentParameter(2, "multple", true);
            zone.AddComponentParameter(3, "class", "drag-drop-input");
            zone.AddComponentParameter(4, "style", "width:100%; height:100%; display:block; position:absolute; left:0px; top:0px; z-index:1;");
            zone.CloseComponent();

            zone.OpenComponent<MudGrid>(5);
            zone.AddComponentParameter(6, "ChildContent", (RenderFragment)(grid =>
            {
                // The upload icon is hidden at the extra-small breakpoint, leaving only the
                // description text on the narrowest screens.
                grid.OpenComponent<MudHidden>(0);
                grid.AddComponentParameter(1, "Breakpoint", Breakpoint.Xs);
                grid.AddComponentParameter(2, "ChildContent", (RenderFragment)(hidden =>
                {
                    hidden.OpenComponent<MudItem>(0);
                    hidden.AddComponentParameter(1, "xs", 12);
                    hidden.AddComponentParameter(2, "sm", 1);
                    hidden.AddComponentParameter(3, "Class", "upload-file-icon");
                    hidden.AddComponentParameter(4, "ChildContent", (RenderFragment)(icon =>
                    {
                        icon.OpenComponent<MudIconButton>(0);
                        icon.AddComponentParameter(1, "Color", Color.Secondary);
                        icon.AddComponentParameter(2, "Size", Size.Large);
                        icon.AddComponentParameter(3, "Icon", "fa-duotone fa-file-arrow-up");
                        icon.AddComponentParameter(4, "Variant", Variant.Filled);
                        icon.CloseComponent();
                    }));
                    hidden.CloseComponent();
                }));
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(3);
                grid.AddComponentParameter(4, "Style", "padding:12px 6px; display:flex; align-items:center; flex-wrap:wrap; justify-content: space-between;");
                grid.AddComponentParameter(5, "xs", 12);
                grid.AddComponentParameter(6, "sm", 11);
                grid.AddComponentParameter(7, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudText>(0);
                    item.AddComponentParameter(1, "Class", "upload-description");
                    item.AddComponentParameter(2, "Color", Color.Secondary);
                    item.AddComponentParameter(3, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Upload or Drag and Drop file here.")));
                    item.CloseComponent();
                }));
                grid.CloseComponent();
            }));
            zone.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Widths of 5, 2 and 5 add up to 12, so applied migrations, the action column and pending
    /// migrations share one row.
    /// </summary>
    private void BuildMigrations(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudGrid>(0);
        builder.AddComponentParameter(1, "ChildContent", (RenderFragment)(grid =>
        {
            AddMigrationList(grid, 0, "Applied", Information.Migrations.Applied, Variant.Filled);

            grid.OpenComponent<MudItem>(1);
            grid.AddComponentParameter(2, "xs", 2);
            grid.AddComponentParameter(3, "Style", "display: flex; flex-direction: column; justify-content: space-evenly;");
            grid.AddComponentParameter(4, "ChildContent", (RenderFragment)BuildMigrationActions);
            grid.CloseComponent();

            AddMigrationList(grid, 5, "Pending", Information.Migrations.Pending, Variant.Outlined);
        }));
        builder.CloseComponent();
    }

    private static void AddMigrationList(RenderTreeBuilder builder, int sequence, string title, IEnumerable<string> migrations, Variant variant)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "xs", 5);
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<MudText>(0);
            item.AddComponentParameter(1, "Typo", Typo.h5);
            item.AddComponentParameter(2, "Color", Color.Secondary);
            item.AddComponentParameter(3, "ChildContent", (RenderFragment)(text => text.AddContent(0, title)));
            item.CloseComponent();

            item.OpenComponent<MudTextField<string>>(4);
            item.AddComponentParameter(5, "Style", "margin-top: 12px;");
            item.AddComponentParameter(6, "Lines", 12);
            item.AddComponentParameter(7, "Variant", variant);
            // Migration names are joined with newlines into a single 12-line text field, one name
            // per line.
            item.AddComponentParameter(8, "Text", string.Join("\n", migrations));
            item.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Migrate is always available. Seeding test contacts, the email checkbox and the phone field
    /// are only rendered when the host environment is not Production.
    /// </summary>
    private void BuildMigrationActions(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudButton>(0);
        builder.AddComponentParameter(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Migrate));
        builder.AddComponentParameter(2, "Variant", Variant.Filled);
        builder.AddComponentParameter(3, "Color", Color.Warning);
        builder.AddComponentParameter(4, "EndIcon", "fa-duotone fa-square-left");
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(button => button.AddContent(0, "Migrate")));
        builder.CloseComponent();

        // The environment is checked each time this fragment renders, so these controls are left
        // out of the render tree entirely in production rather than just disabled.
        if (!env.IsProduction())
        {
            builder.OpenComponent<MudButton>(6);
            builder.AddComponentParameter(7, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SeedTestContacts));
            builder.AddComponentParameter(8, "Variant", Variant.Filled);
            builder.AddComponentParameter(9, "Color", Color.Info);
            builder.AddComponentParameter(10, "StartIcon", "fa-duotone fa-user");
            builder.AddComponentParameter(11, "ChildContent", (RenderFragment)(button => button.AddContent(0, "Seed Contacts")));
            builder.CloseComponent();

            builder.OpenComponent<MudCheckBox<bool>>(12);
            builder.AddComponentParameter(13, "Value", SendTestEmails);
            builder.AddComponentParameter(14, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => SendTestEmails = value));
            builder.AddComponentParameter(15, "ChildContent", (RenderFragment)(label =>
            {
                label.OpenComponent<MudText>(0);
                label.AddComponentParameter(1, "title", "Create HubSpot contact");
                label.AddComponentParameter(2, "Color", Color.Secondary);
                label.AddComponentParameter(3, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Receive Emails")));
                label.CloseComponent();
            }));
            builder.CloseComponent();

            // The phone field is wrapped in a div with flex set to none so the column's flex
            // layout does not stretch or shrink it.
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "style", "flex: none;");
            builder.OpenComponent<MudTextField<string>>(18);
            builder.AddComponentParameter(19, "Variant", Variant.Outlined);
            builder.AddComponentParameter(20, "AdornmentIcon", "fa-duotone fa-phone");
            builder.AddComponentParameter(21, "Adornment", Adornment.Start);
            builder.AddComponentParameter(22, "Value", TestContact.Phone);
            // The phone number is written into the shared TestContact, so it persists between seed
            // calls until the page is recreated.
            builder.AddComponentParameter(23, "ValueChanged", EventCallback.Factory.Create<string>(this, value => TestContact.Phone = value));
            builder.CloseComponent();
            builder.CloseElement();
        }
    }

    /// <summary>
    /// IsBusy drives the overlay, and RemoveRole and SendTestEmails are bound to the switch and the
    /// checkbox.
    /// </summary>
    private bool IsBusy { get; set; }
    private bool RemoveRole { get; set; }
    private bool SendTestEmails { get; set; }


    /// <summary>
    /// Runs when the component first initializes and again from Reload and Migrate. Any failure is
    /// shown as a message and leaves the previous Information in place.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // Because Blazor renders after the first await of this method, setting IsBusy first lets
        // the overlay appear while the request is pending.
        IsBusy = true;
        try
        {
            var result = await client.GetSystemInfo();

            Information = result;


        }
        catch (Exception e)
        {
            // Only a failed fetch leads here. IsBusy is cleared in the finally block whether or
            // not the call succeeded.
            await services.App.DisplayMessage(e);
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Validates both inputs before any busy state is set, so a blank name or email shows a warning
    /// and makes no server call.
    /// </summary>
    private async Task AddAdmin()
    {
        if (string.IsNullOrWhiteSpace(AdminEmail) || string.IsNullOrWhiteSpace(AdminName))
        {
            await services.App.DisplayMessage("Blank user email / name", Client.Models.OkayLevel.Warning);
            return;
        }
        IsBusy = true;

        try
        {
            // The email and name go into a LoginDto in that order. Errors are shown with the email
            // in front of the exception message.
            await client.AddNewAdminUser(new LoginDto(AdminEmail, AdminName));

            await services.App.DisplayMessage($"Added {AdminEmail} as admin", Client.Models.OkayLevel.OK);
        }
        catch (Exception e)
        {
            await services.App.DisplayMessage($"{AdminEmail} {e.Message}", Client.Models.OkayLevel.Error);
        }
        finally
        {
            IsBusy = false;
        }
    }
    /// <summary>
    /// Adds a role to a user, or removes it when the switch is on. The direction travels to the
    /// server in the dto's AdminRole flag.
    /// </summary>
    private async Task AddRole()
    {
        if (string.IsNullOrWhiteSpace(RoleEmail) || string.IsNullOrWhiteSpace(RoleName))
        {
            await services.App.DisplayMessage("Blank user email / name", Client.Models.OkayLevel.Warning);
            return;
        }
        IsBusy = true;

        try
        {
            // AdminRole carries RemoveRole, so true asks the server to remove the role and false
            // asks it to add the role.
            var dto = new LoginDto(RoleEmail, RoleName) { AdminRole = RemoveRole };
            await client.AddRoleToUser(dto);

            if (RemoveRole)
                await services.App.DisplayMessage($"Removed role {RoleName} from {RoleEmail}", Client.Models.OkayLevel.Warning);
            else
                await services.App.DisplayMessage($"Role {RoleName} added to {RoleEmail}", Client.Models.OkayLevel.OK);
        }
        catch (Exception e)
        {
            await services.App.DisplayMessage($"{RoleEmail} {e.Message}", Client.Models.OkayLevel.Error);
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Sends RoleName as the token for the identity migration, stores the returned migrations on
    /// the current Information, and then reloads everything.
    /// </summary>
    private async Task Migrate()
    {
        IsBusy = true;
        try
        {
            var old = Information;
            var migrations = await client.MigrateIdentity(new TokenDto(RoleName));
            // The migration result is stored on the object captured before the reload. If the
            // reload fails, the page keeps that object with the new migrations; if it succeeds,
            // the object is replaced.
            old.Migrations = migrations;

            // The reload's own finally clears IsBusy before this method's finally clears it again,
            // so the overlay can drop as soon as the reload completes.
            await OnInitializedAsync();
        }
        catch (Exception e)
        {
            await services.App.DisplayMessage(e);
        }
        finally { IsBusy = false; }
    }

    /// <summary>
    /// Seeds test contacts built from the shared TestContact, copies the returned URI to the
    /// clipboard and shows the result as JSON.
    /// </summary>
    private async Task SeedTestContacts()
    {
        IsBusy = true;

        // With the checkbox on, the email becomes the signed-in user's contact email, or "send"
        // when there is none. With it off, TestContact keeps whatever email it already held.
        if (SendTestEmails)
            TestContact.Email = services.Users.Store.Contact?.Email ?? "send";

        try
        {
            var result = await client.SeedTestContacts(TestContact);

            await services.Javascript.SetClipboard(result.AbsoluteUri);
            await services.App.DisplayMessage(result.ToJson(false), Client.Models.OkayLevel.OK);
        }
        catch (Exception e)
        {
            await services.App.DisplayMessage(e);
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Uploads the first chosen file. Because it is async void and called from a plain lambda,
    /// exceptions and re-rendering are both handled inside it.
    /// </summary>
    private async void PublicHolidayAuto(InputFileChangeEventArgs e)
    {
        try
        {
            IsBusy = true;

            // GetMultipleFiles throws if more than 10 files are chosen, and the exception is shown
            // through the catch. Only the first file is used; First throws on an empty selection.
            var files = e.GetMultipleFiles(10);
            var browserFile = files.First();
            // Reading beyond the shared upload size limit makes the stream throw, which ends up as
            // an error message instead of an upload.
            using (var stream = browserFile.OpenReadStream(maxAllowedSize: Abstractions.ReviveConstants.UploadSizeLimit))
            {

                var data = await stream.AsByteArrayAsync(CancellationToken.None);

                // The dto fields take the content type as Title, the last-modified timestamp as
                // FileName and the browser's file name as DisplayFileName.
                var dto = new UploadDto
                {
                    Title = browserFile.ContentType,
                    FileName = browserFile.LastModified.ToString(),
                    DisplayFileName = browserFile.Name,
                    Data = data
                };

                // grpc service returns redirect url
                var redirect = await client.PublicHolidayComms(dto);

                // The returned value is cast to string and opened in a new tab before the success
                // message is shown, so a failure there skips the message.
                await services.Javascript.OpenInNewTab((string)redirect);

                await services.App.DisplayMessage($"Successfully uploaded: {browserFile.Name}", Client.Models.OkayLevel.OK);

            }

        }
        catch (Exception ex) { await services.App.DisplayMessage(ex); }
        finally { IsBusy = false; StateHasChanged(); }
    }

    /// <summary>
    /// Services injected by the framework: the host environment, the shared app services, the
    /// client configuration and the client that makes every server call.
    /// </summary>
    [Inject] private IWebAssemblyHostEnvironment env { get; set; }
    [Inject] private Client.Services.AllServices services { get; set; }
    [Inject] private Abstractions.ReviveConfig config { get; set; }
    [Inject] private Client.Services.ISuperClient client { get; set; }

    private string AdminName { get; set; } = string.Empty;
    private string AdminEmail { get; set; } = string.Empty;
    private string RoleName { get; set; } = string.Empty;
    private string RoleEmail { get; set; } = string.Empty;
    /// <summary>
    /// The default TestContact comes with a placeholder phone number that the phone field can
    /// overwrite.
    /// </summary>
    private ContactDto TestContact { get; set; } = new ContactDto() { Phone = "0400000000" };
    /// <summary>
    /// Starts as an empty SuperInfoDto so the first render, which happens before the fetch
    /// completes, has an object to read from.
    /// </summary>
    private SuperInfoDto Information { get; set; } = new SuperInfoDto();


    /// <summary>
    /// Runs AddAdmin only when the released key is Enter and ignores every other key.
    /// </summary>
    private async Task Enter(KeyboardEventArgs e)
    {
        if (e.Key == "Enter")
        {
            await AddAdmin();
        }
    }
    /// <summary>
    /// The role form's counterpart to Enter: it runs AddRole only on the Enter key.
    /// </summary>
    private async Task EnterRole(KeyboardEventArgs e)
    {
        if (e.Key == "Enter")
        {
            await AddRole();

        }
    }


}

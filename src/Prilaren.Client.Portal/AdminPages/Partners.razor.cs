/*
 * Admin page for managing creditor entities, their departments, master logins, department portal
 * logins and linked Prilaren contacts, and for exporting them to CSV. The page loads CreditorsList
 * once at initialisation, and most actions call services.CreditorClient before they patch the
 * matching in-memory collection, so the page reflects a change without a full reload. Each async
 * action sets IsBusy for its duration and routes exceptions to services.App.DisplayMessage. Some
 * actions run in two steps that share state: StartBulkReassign fills the state that BulkReassign
 * sends, and the Add…Dialog methods set EditingEntity for AddNewCreditorDepartment and
 * AddNewMasterLogin.
 */
using Prilaren.Abstractions;
using Prilaren.Abstractions.Creditor;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Extensions;
using Prilaren.Client.Models;
using Prilaren.Client.Portal.Controls;
using Prilaren.Client.Portal.FormViewModels;
using Prilaren.Client.Portal.Layouts;
using Prilaren.Client.Services;
using Jacko1394.Csv;
using Jacko1394.Extensions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using MudBlazor;
using System.Collections.Generic;

namespace Prilaren.Client.Portal.AdminPages
{
    [Authorize(Roles = "dwa")]
    [Layout(typeof(AdminLayout))]
    [Route("/admin/partners")]
    public partial class Partners
    {
        [Inject] private IDialogService dialogService { get; set; } = null!;
        [Inject] private IWebAssemblyHostEnvironment env { get; set; } = null!;
        [Inject] private AllServices services { get; set; } = null!;
        /// <summary>
        /// A static instance, so every Partners page opens its dialogs with the same close button,
        /// full width and medium maximum width.
        /// </summary>
        private static DialogOptions dialogOptions = new() { CloseButton = true, FullWidth = true, MaxWidth = MaxWidth.Medium};

        private const string HubSpotPortalId = "YOUR_HUBSPOT_PORTAL_ID";

        private const string ReviveIcon = "<svg version=\"1.1\" id=\"Layer_1\" xmlns=\"http://www.w3.org/2000/svg\" xmlns:xlink=\"http://www.w3.org/1999/xlink\" x=\"0px\"\n    y=\"0px\" enable-background=\"new 0 0 192 192\" xml:space=\"preserve\" viewBox=\"28.98 29.61 135.34 135.58\">\n    <path fill=\"#05AB91\" opacity=\"1.000000\" stroke=\"none\"\n        d=\" M35.235252,82.681969  &#9;C30.779028,75.376907 28.881859,67.792435 28.998459,59.598984  &#9;C29.135489,49.969845 29.030560,40.337265 29.030560,29.802536  &#9;C31.326244,29.802536 33.390640,29.802538 35.455032,29.802538  &#9;C43.440510,29.802536 51.425983,29.802044 59.411461,29.802628  &#9;C80.555359,29.804174 94.379013,43.384533 94.615814,64.528854  &#9;C94.733025,74.995415 94.636177,85.464378 94.636177,95.998558  &#9;C94.474609,96.180092 94.252686,96.642944 94.038841,96.639244  &#9;C79.224068,96.382576 64.024086,100.022499 49.779621,94.041206  &#9;C44.398701,91.781746 40.179085,86.756630 35.235252,82.681969  z\" />\n    <path fill=\"#27387D\" opacity=\"1.000000\" stroke=\"none\"\n        d=\" M110.081841,39.038494  &#9;C118.249817,32.356964 127.204521,29.232298 137.487442,29.642464  &#9;C145.097260,29.946001 152.727615,29.808723 160.347626,29.738974  &#9;C162.610764,29.718258 164.405380,29.924105 164.315720,32.752808  &#9;C163.916367,45.354069 164.460815,58.079811 162.844940,70.524345  &#9;C160.760605,86.576500 144.429199,98.187683 128.314896,97.285835  &#9;C119.074959,96.768707 109.782379,97.192139 100.603065,97.192139  &#9;C100.603065,83.092995 99.699554,69.469986 101.022446,56.066711  &#9;C101.597458,50.240780 106.749153,44.866566 110.081841,39.038494  z\" />\n    <path fill=\"#05AB91\" opacity=\"1.000000\" stroke=\"none\"\n        d=\" M37.037781,115.068741  &#9;C44.264206,106.850693 53.056519,102.976692 63.664413,103.060364  &#9;C72.829445,103.132675 81.995987,103.066689 91.161400,102.999184  &#9;C93.392265,102.982758 95.084663,103.164940 94.999535,106.116264  &#9;C94.721298,115.762398 95.116501,125.460152 94.265610,135.050461  &#9;C92.783882,151.750824 79.017517,164.409958 62.359772,164.936630  &#9;C52.704891,165.241913 43.034779,165.236160 33.376389,165.076263  &#9;C31.923857,165.052200 29.264112,163.438217 29.249159,162.525528  &#9;C29.085636,152.546371 28.506554,142.452423 29.785673,132.616623  &#9;C30.559994,126.662483 34.388393,121.105515 37.037781,115.068741  z\" />\n</svg>";

        private const string ZaiIcon = "<svg fill=\"none\" xmlns=\"http://www.w3.org/2000/svg\" aria-label=\"Zai\" viewBox=\"0 0 76 76\">\n    <path\n        d=\"M48.748 10.748v15.2L60.8 38 43.374 55.426V5.374L38 0 0 38l27.252 27.252v-15.2L15.2 38l17.426-17.426v50.052L38 76l38-38-27.252-27.252Z\"\n        fill=\"url(#zai-gradient)\"></path>\n    <defs>\n        <linearGradient id=\"zai-gradient\" x1=\"38\" y1=\"76\" x2=\"38\" y2=\"0\" gradientUnits=\"userSpaceOnUse\">\n            <stop stop-color=\"#6738BD\"></stop>\n            <stop offset=\"1\" stop-color=\"#EE3932\"></stop>\n        </linearGradient>\n    </defs>\n</svg>";

        /// <summary>
        /// The contact whose accounts are being re-assigned. StartBulkReassign sets it and
        /// BulkReassign clears it after a successful update.
        /// </summary>
        private CreditorContactDto? OldBulkCreditor { get; set; } = null!;
        /// <summary>
        /// The target contact for a bulk re-assign. StartBulkReassign resets it to null, so a
        /// choice from an earlier run is not reused.
        /// </summary>
        private CreditorContactDto? NewBulkCreditor { get; set; } = null!;
        /// <summary>
        /// The entity that the add-department or add-master form acts on. The Add…Dialog methods
        /// set it, and the Add methods dereference it with the null-forgiving operator.
        /// </summary>
        private ReviveCreditorEntityDto? EditingEntity { get; set; }
        private bool IsBusy { get; set; }

        private bool ShowAddMaster { get; set; }
        private bool ShowAddEntity { get; set; }
        private bool ShowAddDepartment { get; set; }
        private bool ShowBulkAssign { get; set; }
        /// <summary>
        /// Accounts returned by GetReassignAccounts for OldBulkCreditor. The list is cleared and
        /// refilled in place, not replaced.
        /// </summary>
        private List<CreditorsDebtorDto> BulkAccounts { get; set; } = [ ];
        /// <summary>
        /// A set, so an account cannot be selected twice. Its Count gives the number shown in the
        /// re-assign confirmation.
        /// </summary>
        private HashSet<CreditorsDebtorDto> SelectedBulkAccounts = [ ]; 

        #region Binding Models
        private IdDto NewMaster { get; set; } = new();
        private string NewDepartmentName { get; set; } = string.Empty;
        private string NewAccountEmail { get; set; } = string.Empty;
        private string NewCreditorName { get; set; } = string.Empty;
        private string SearchTerm { get; set; } = string.Empty;
        private string SearchTermBulk { get; set; } = string.Empty;
        private List<ReviveCreditorEntityDto> CreditorsList { get; set; } = [];
        /// <summary>
        /// Static, so one validator instance is shared by all instances of this page.
        /// AddNewMasterLogin calls Validate() before it sends NewMaster.
        /// </summary>
        private static FluentValidator<IdDtoValidator> Validation { get; set; } = new();
        #endregion

        #region Lifecycle
        /// <summary>
        /// Loads every creditor entity into CreditorsList. BulkReassign calls this again to reload
        /// after accounts move, and each call replaces the list with a new result.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            IsBusy = true;
            try
            {
                var res = await services.CreditorClient.GetCreditorEntities();
                CreditorsList = res;
            }
            catch (Exception ex)
            {
                // On failure CreditorsList keeps its previous value, which is empty on first load.
                await services.App.DisplayMessage(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion
        #region Dialog Actions
        /// <summary>
        /// Opens the AddCreditor dialog and, unless it is cancelled, stamps the chosen tenant onto
        /// the returned AddCreditorDto before sending it. Any other result data type is ignored,
        /// and CreditorsList is not updated here.
        /// </summary>
        private async Task ShowAddPrilarenCreditor(GarraVio tenant)
        {
            var dialog = await dialogService.ShowAsync<AddCreditor>(string.Empty, dialogOptions);
            var result = await dialog.Result;
            if (!result.Canceled)
            {
                if (result.Data is AddCreditorDto creditor)
                {
                    creditor.Tenant = tenant;
                    await services.CreditorClient.AddDWCreditorToPrilaren(creditor);
                }
            }
        }
        /// <summary>
        /// Asks for confirmation, then removes the department on the server. The local Departments
        /// list changes only after the call succeeds, so a failure leaves the shown data as it was.
        /// </summary>
        private async Task DeleteDepartment(ReviveCreditorDepartmentDto department, ReviveCreditorEntityDto removeFrom)
        {
            var confirm = await services.App.AskYesNoQuestion("Delete " + department.Name, "Are you sure you wish to remove this department from " + removeFrom.Name + "?", "Delete", "Cancel");
            if (!confirm) return;
            IsBusy = true;
            try
            {
                await services.CreditorClient.RemoveDepartmentFromCreditor(new AddToCreditorDto { CreditorDepartment = department });
                removeFrom.Departments.Remove(department);
            }
            catch (Exception ex)
            {
                await services.App.DisplayMessage(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Same confirm, server call, then local removal sequence as DeleteDepartment, here
        /// unlinking a master login from the entity's MasterAccounts.
        /// </summary>
        private async Task DeleteMasterLogin(IdDto master, ReviveCreditorEntityDto removeFrom)
        {
            var confirm = await services.App.AskYesNoQuestion("Un-Link " + master.Email, "Are you sure you wish to remove this master login from " + removeFrom.Name + "?", "Remove", "Cancel");
            if (!confirm) return;
            IsBusy = true;
            try
            {
                await services.CreditorClient.RemoveMasterLoginFromCreditor(master);
                removeFrom.MasterAccounts.Remove(master);
            }
            catch (Exception ex)
            {
                await services.App.DisplayMessage(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Unlinks a portal login from a department. Only the login is sent, and the department is
        /// used just for the prompt text and the local removal.
        /// </summary>
        private async Task DeleteDepartmentLogin(IdDto login, ReviveCreditorDepartmentDto removeFrom)
        {
            var confirm = await services.App.AskYesNoQuestion("Un-Link " + login.Email, "Are you sure you wish to remove this department login from " + removeFrom.Name + "?", "Remove", "Cancel");
            if (!confirm) return;
            IsBusy = true;
            try
            {
                await services.CreditorClient.RemoveLoginFromDepartment(login);
                removeFrom.PortalAccounts.Remove(login);
            }
            catch (Exception ex)
            {
                await services.App.DisplayMessage(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion

        #region Collections
        /// <summary>
        /// Row filter for the creditor table. The matching rule is delegated to the TextFilter
        /// extension using the current SearchTerm.
        /// </summary>
        private bool CreditorFilter(ReviveCreditorEntityDto creditor) => creditor.TextFilter(SearchTerm);
        #endregion

        #region Account Actions
        /// <summary>
        /// Links NewAccountEmail as a portal login on the department. The input is cleared in the
        /// finally block, so it is emptied after both success and failure, but not after the early
        /// validation returns.
        /// </summary>
        private async Task AddPortalAccount(ReviveCreditorDepartmentDto department)
        {
            if (string.IsNullOrWhiteSpace(NewAccountEmail))
            {
                services.App.DisplayMessage("Blank Email Address", OkayLevel.Warning);
                return;
            }
            var anyAlreadyExists = CreditorsList.SelectMany(x => x.Departments).SelectMany(d => d.PortalAccounts).Select(c => c.Email).Contains(NewAccountEmail);

            if (anyAlreadyExists)
            {
                services.App.DisplayMessage("Account already linked to a Creditor", OkayLevel.Warning);
                return;
            }

            IsBusy = true;
            try
            {
                await services.CreditorClient.AddLoginToCreditorDepartment(new AddToCreditorDto { CreditorDepartment = department, ToAddOrRemove = new IdDto { Email = NewAccountEmail } });
                // A new IdDto holding only the email is added locally, without any
                // server-generated fields.
                department.PortalAccounts.Add(new IdDto { Email = NewAccountEmail });
            }
            catch (Exception ex)
            {
                await services.App.DisplayMessage(ex);
            }
            finally
            {
                NewAccountEmail = string.Empty;
                IsBusy = false;
            }
        }

        /// <summary>
        /// Links a Prilaren contact to a department. A null selection, such as a cleared picker,
        /// does nothing, and a contact whose CntId is already linked is rejected with a warning.
        /// </summary>
        private async Task AddDWContactToDepartment(CreditorContactDto? selectedContact, ReviveCreditorDepartmentDto departmentToAddTo)
        {
            if (selectedContact == null) return;

            var anyAlreadyExists = departmentToAddTo.PrilarenContacts.Select(x => x.CntId).Contains(selectedContact.CntId);

            if (anyAlreadyExists)
            {
                services.App.DisplayMessage("Already added to this Creditor", OkayLevel.Warning);
                return;
            }

            IsBusy = true;
            try
            {
                // The contact is added before the server call so the UI updates at once. The catch
                // block removes it again if the call throws.
                departmentToAddTo.PrilarenContacts.Add(selectedContact);
                await services.CreditorClient.AddDWContactToCreditorDepartment(new AddToCreditorDto
                {
                    CreditorDepartment = departmentToAddTo,
                    ToAddOrRemove = new IdDto { CntId = selectedContact.CntId, Tenant = selectedContact.Tenant }
                });
            }
            catch (Exception ex)
            {
                departmentToAddTo.PrilarenContacts.Remove(selectedContact);
                await services.App.DisplayMessage(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Unlinks a Prilaren contact from a department after confirmation. The prompt shows the
        /// contact's tenant via ReviveConstants.GetNewTenantName, and the request carries both
        /// CntId and Tenant to identify the contact.
        /// </summary>
        private async Task RemoveDWContactFromDepartment(CreditorContactDto contact, ReviveCreditorDepartmentDto removeFrom)
        {
            var confirm = await services.App.AskYesNoQuestion("Un-Link " + ReviveConstants.GetNewTenantName(contact.Tenant, false) + " " + contact.Email, "Are you sure you wish to remove this Prilaren contact from " + removeFrom.Name + "?", "Remove", "Cancel");
            if (!confirm) return;
            IsBusy = true;
            try
            {
                await services.CreditorClient.RemoveDWContactFromDepartment(new AddToCreditorDto { ToAddOrRemove = new IdDto { CntId = contact.CntId, Tenant = contact.Tenant}, CreditorDepartment = removeFrom});
                removeFrom.PrilarenContacts.Remove(contact);
            }
            catch (Exception ex)
            {
                await services.App.DisplayMessage(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion

        #region Bulk Re-Assign
        /// <summary>
        /// First step of a bulk re-assign. It records the source contact, clears any earlier target
        /// and selection, loads that contact's accounts, and opens the bulk-assign view only when
        /// loading succeeds.
        /// </summary>
        private async Task StartBulkReassign(CreditorContactDto contact)
        {
            NewBulkCreditor = null;
            OldBulkCreditor = contact;
            IsBusy = true;
            BulkAccounts.Clear();
            SelectedBulkAccounts.Clear();
            try
            {
                var res = await services.CreditorClient.GetReassignAccounts(OldBulkCreditor);

                BulkAccounts.AddRange(res);

                ShowBulkAssign = true;
            }
            catch (Exception ex)
            {
                await services.App.DisplayMessage(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Second step of a bulk re-assign. It sends the selected accounts to move from
        /// OldBulkCreditor to NewBulkCreditor, then resets the bulk state and reloads the creditor
        /// list.
        /// </summary>
        private async Task BulkReassign()
        {
            var confirm = await services.App.AskYesNoQuestion("Re-Assign " + SelectedBulkAccounts.Count + " " + OldBulkCreditor?.BusinessName + " Accounts?", "Are you sure you want to re-assign these Accounts to " + NewBulkCreditor?.BusinessName + "?", "Update", "Cancel");
            // The confirmation comes first, so a missing target shows as a blank name in the
            // prompt, and only then does the method return without acting.
            if (!confirm || NewBulkCreditor == null || OldBulkCreditor == null) return;
            
            IsBusy = true;
            try
            {
                // The selected accounts are sent with account number, creditor name and names
                // blanked, keeping only the identifying fields. New objects are sent, so the rows
                // shown in the table keep their display values.
                var updated = await services.CreditorClient.ReassignAccounts(new ReassignCreditorDto
                {
                    NewCreditor = NewBulkCreditor,
                    OldCreditor = OldBulkCreditor,
                    Accounts = SelectedBulkAccounts.Select(x => new CreditorsDebtorDto { AccountNumber = string.Empty, CreditorName = string.Empty, FirstName = string.Empty, LastName = string.Empty, DAAccCrdId = x.DAAccCrdId, CreditorCntId = x.CreditorCntId, Id = x.Id }).ToList()
                });

                // The bulk state is reset only after the server call succeeds, so after a failure
                // the view stays open with the selection kept for a retry.
                ShowBulkAssign = false;
                NewBulkCreditor = null;
                OldBulkCreditor = null;
                BulkAccounts.Clear();
                SelectedBulkAccounts.Clear();

                await OnInitializedAsync();

                // The message shows the value returned by ReassignAccounts, so the count comes
                // from the server and not from SelectedBulkAccounts.Count.
                await services.App.DisplayMessage("Re-Assigned " + updated + " accounts.");
            }
            catch (Exception ex)
            {
                await services.App.DisplayMessage(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Filters the bulk account table. Search terms of zero or one character match every row,
        /// and longer terms match on account number or on first, last or middle name.
        /// </summary>
        private bool BulkFilter(CreditorsDebtorDto item)
        {
            if (SearchTermBulk.Length > 1)
            {
                // The account number match is case-sensitive, while the name matches ignore case
                // and treat a null name as no match. For example, "sm" matches a last name "Smith"
                // but not an account number "SM01".
                if (
                    item.AccountNumber.Contains(SearchTermBulk)
                    ||
                    (item.FirstName?.Contains(SearchTermBulk, StringComparison.OrdinalIgnoreCase) ?? false)
                    ||
                    (item.LastName?.Contains(SearchTermBulk, StringComparison.OrdinalIgnoreCase) ?? false)
                    ||
                    (item.MiddleName?.Contains(SearchTermBulk, StringComparison.OrdinalIgnoreCase) ?? false)
                )
                {
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Contact search for the single-add picker, with the tenant fixed to GarraVio.None.
        /// </summary>
        private Task<IEnumerable<CreditorContactDto>> SearchPrilarenCreditors(string value)
            => services.CreditorClient.GetPrilarenCreditorContacts(new IdDto { Email = value, Tenant = GarraVio.None });
        /// <summary>
        /// Contact search for choosing the bulk target. It is limited to the source contact's
        /// tenant, or GarraVio.None when no source is set, so the results share OldBulkCreditor's
        /// tenant.
        /// </summary>
        private Task<IEnumerable<CreditorContactDto>> SearchPrilarenCreditorsBulk(string value)
            => services.CreditorClient.GetPrilarenCreditorContacts(new IdDto { Email = value, Tenant = OldBulkCreditor?.Tenant ?? GarraVio.None });
        #endregion

        #region Actions
        /// <summary>
        /// Switches the admin session to the given creditor, then navigates to an accounts page
        /// picked from the tenants of the creditor's Prilaren contacts.
        /// </summary>
        private async Task AssumeCreditor(IdDto creditor)
        {
            IsBusy = true;
            try
            {
                var res = await services.Users.AdminAssumeCreditor(creditor);

                // All() is true for an empty sequence, so a creditor with no Prilaren contacts
                // also goes to "informal-agreements". It goes to "debt-agreements" only when at
                // least one contact has another tenant.
                var tenant = res.CreditorDepartments.SelectMany(x => x.PrilarenContacts).Select(x => x.Tenant).All(x => x == GarraVio.DebtControl2024);
                var url = tenant ? "informal-agreements" : "debt-agreements";

                await services.App.NavigateToPageAsync("accounts/" + url);
                await services.App.DisplayMessage("Logged in as " + creditor.Email);
            }
            catch (Exception ex)
            {
                await services.App.DisplayMessage(ex, creditor.Email, OkayLevel.Error);
            }
            finally
            {
                IsBusy = false;
            }
        }

        #region Add
        /// <summary>
        /// Creates a new entity named NewCreditorName. The returned entity is inserted at index 0
        /// so it appears first, and the form is closed and cleared only on success.
        /// </summary>
        private async Task AddNewCreditorEntity()
        {
            IsBusy = true;
            try
            {
                var res = await services.CreditorClient.AddReviveCreditorEntity(new TokenDto(NewCreditorName));
                ShowAddEntity = false;
                CreditorsList.Insert(0, res);
                NewCreditorName = string.Empty;
            }
            catch (Exception ex)
            {
                await services.App.DisplayMessage(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Prepares the add-department form. AddNewCreditorDepartment relies on EditingEntity being
        /// set here first.
        /// </summary>
        private void AddNewCreditorDepartmentDialog(ReviveCreditorEntityDto creditorEntity)
        {
            EditingEntity = creditorEntity;
            ShowAddDepartment = true;
        }
        /// <summary>
        /// Prepares the add-master form. AddNewMasterLogin relies on EditingEntity being set here
        /// first.
        /// </summary>
        private void AddNewMasterLoginDialog(ReviveCreditorEntityDto creditorEntity)
        {
            EditingEntity = creditorEntity;
            ShowAddMaster = true;
        }
        /// <summary>
        /// Creates a department under EditingEntity, which is identified by its HubSpotCompanyId.
        /// The IdentityId the server returns becomes the department's DepartmentId before the
        /// department is added locally.
        /// </summary>
        private async Task AddNewCreditorDepartment()
        {
            IsBusy = true;
            try
            {
                ReviveCreditorDepartmentDto department = new ReviveCreditorDepartmentDto { Name = NewDepartmentName };
                var res = await services.CreditorClient.AddCreditorDepartment(new AddToCreditorDto { CreditorDepartment = department, CreditorEntityId = EditingEntity!.HubSpotCompanyId });
                department.DepartmentId = res.IdentityId;
                EditingEntity.Departments.Add(department);
                // Clearing EditingEntity ends the edit, so a later add needs
                // AddNewCreditorDepartmentDialog to be called again.
                EditingEntity = null!;
                ShowAddDepartment = false;
                NewDepartmentName = string.Empty;
            }
            catch (Exception ex)
            {
                await services.App.DisplayMessage(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Adds NewMaster as a master login on EditingEntity after validation passes. The object
        /// the server returns, not NewMaster, is added to MasterAccounts.
        /// </summary>
        private async Task AddNewMasterLogin()
        {
            IsBusy = true;
            try
            {
                if (!Validation.Validate())
                {
                    // Returning inside the try block still runs the finally block, so IsBusy is
                    // reset even when validation fails.
                    return;
                }
                var res = await services.CreditorClient.AddMasterLoginToCreditor(new AddToCreditorDto { CreditorEntityId = EditingEntity!.HubSpotCompanyId, ToAddOrRemove = NewMaster });
                EditingEntity.MasterAccounts.Add(res);
                EditingEntity = null!;
                ShowAddMaster = false;
                // A fresh IdDto replaces the bound model, so the next form starts empty and does
                // not share an instance with the added login.
                NewMaster = new();
            }
            catch (Exception ex)
            {
                await services.App.DisplayMessage(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion
        #endregion
        /// <summary>
        /// One CSV row. The properties are init-only, so each row is built once through an object
        /// initializer in ExportCsv.
        /// </summary>
        private class Export
        {
            public string? email { get; init; }
            public string? company { get; init; }
            public string? department { get; init; }
            public long company_hs_object_id { get; init; }
            public bool da { get; init; }
            public bool ia { get; init; }
            public string? portal_password_link { get; init; }
            public int accounts_count { get; init; }
            public int active_accounts_count { get; init; }
            public int customer_count { get; init; }
            public int active_customer_count { get; init; }
        }
        /// <summary>
        /// Builds the partner CSV from the loaded CreditorsList with no server call, then downloads
        /// it under a date-stamped file name.
        /// </summary>
        private async Task ExportCsv()
        {
            IsBusy = true;
            try
            {
                // Contacts in these three tenants set the da flag, and contacts in
                // GarraVio.DebtControl2024 set the ia flag.
                List<GarraVio> includedTenants = new()
                {
                    GarraVio.Prilaren,
                    GarraVio.Griffin,
                    GarraVio.Vault
                };

                List<Export> exports = new();

                foreach (var creditor in CreditorsList)
                {
                    // Each master login gets one row whose flags and counts cover all departments
                    // of the creditor. For example, two departments with contacts holding 3 and 5
                    // accounts give accounts_count 8.
                    foreach (var master in creditor.MasterAccounts)
                    {
                        exports.Add(new()
                        {
                            email = master.Email,
                            company = creditor.Name,
                            company_hs_object_id = creditor.HubSpotCompanyId,
                            da = creditor.Departments.SelectMany(x => x.PrilarenContacts).Where(x => includedTenants.Contains(x.Tenant)).Any(),
                            ia = creditor.Departments.SelectMany(x => x.PrilarenContacts).Where(x => x.Tenant == GarraVio.DebtControl2024).Any(),
                            portal_password_link = env.BaseAddress + "forgot?email=" + Uri.EscapeDataString(master.Email ?? string.Empty),
                            accounts_count = creditor.Departments.SelectMany(x => x.PrilarenContacts).Sum(x => x.AccountsCount),
                            active_accounts_count = creditor.Departments.SelectMany(x => x.PrilarenContacts).Sum(x => x.ActiveAccountsCount),
                            customer_count = creditor.Departments.SelectMany(x => x.PrilarenContacts).Sum(x => x.CustomersCount),
                            active_customer_count = creditor.Departments.SelectMany(x => x.PrilarenContacts).Sum(x => x.ActiveCustomersCount),
                        });
                    }
                    foreach (var department in creditor.Departments)
                    {
                        // A department with no portal logins gets a row with no email only when
                        // the creditor also has no master logins. If masters exist, a department
                        // without portal logins produces no row, because the master rows already
                        // cover the creditor.
                        if (department.PortalAccounts.Count == 0 && creditor.MasterAccounts.Count == 0)
                        {
                            exports.Add(new()
                            {
                                company = creditor.Name,
                                department = department.Name,
                                company_hs_object_id = creditor.HubSpotCompanyId,
                                da = department.PrilarenContacts.Any(x => includedTenants.Contains(x.Tenant)),
                                ia = department.PrilarenContacts.Any(x => x.Tenant == GarraVio.DebtControl2024),
                                accounts_count = department.PrilarenContacts.Sum(x => x.AccountsCount),
                                active_accounts_count = department.PrilarenContacts.Sum(x => x.ActiveAccountsCount),
                                customer_count = department.PrilarenContacts.Sum(x => x.CustomersCount),
                                active_customer_count = department.PrilarenContacts.Sum(x => x.ActiveCustomersCount),
                            });
                        }
                        else
                        {
                            // Each portal login gets one row with that department's own flags and
                            // counts, so the totals are repeated on every login row of the same
                            // department.
                            foreach (var account in department.PortalAccounts)
                            {
                                exports.Add(new()
                                {
                                    email = account.Email,
                                    company = creditor.Name,
                                    department = department.Name,
                                    company_hs_object_id = creditor.HubSpotCompanyId,
                                    da = department.PrilarenContacts.Any(x => includedTenants.Contains(x.Tenant)),
                                    ia = department.PrilarenContacts.Any(x => x.Tenant == GarraVio.DebtControl2024),
                                    portal_password_link = env.BaseAddress + "forgot?email=" + Uri.EscapeDataString(account.Email ?? string.Empty),
                                    accounts_count = department.PrilarenContacts.Sum(x => x.AccountsCount),
                                    active_accounts_count = department.PrilarenContacts.Sum(x => x.ActiveAccountsCount),
                                    customer_count = department.PrilarenContacts.Sum(x => x.CustomersCount),
                                    active_customer_count = department.PrilarenContacts.Sum(x => x.ActiveCustomersCount),
                                });
                            }
                        }
                    }
                }
                var bytes = await exports.ToCsvBytesAsync();

                await services.Javascript.DownloadFileAs("Partners_" + GeneralExtensions.DateStamp + ".csv", bytes);
            }
            catch (Exception ex)
            {
                await services.App.DisplayMessage(ex, "There was a problem generating your CSV.", OkayLevel.Error);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}

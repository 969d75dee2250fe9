/*
 * Tests the admin's partner management on the in-process backend: ICreditorClient calls that add
 * and remove a creditor entity's departments, logins and contacts, reassign accounts between
 * contacts, and add a creditor from the form. Results are checked against the Partners page markup
 * and the client's own reads. InitializeAsync signs in as admin, because every test acts as admin.
 * Page renders the popover host and a new Partners page, then waits for a seeded creditor's name
 * to show the list has loaded. Each test gets a fresh backend, so the seeded contacts and account
 * counts each test relies on hold.
 */
using Bunit;
using MudBlazor;
using Prilaren.Abstractions;
using Prilaren.Abstractions.Creditor;
using Prilaren.Abstractions.Dtos;
using Prilaren.Client.Portal.AdminPages;
using Prilaren.Client.Services;

namespace Prilaren.Client.Portal.Tests;

/// <summary>The admin's partners jobs: the page's list and the creditor client it calls, against the stand-in.</summary>
[Collection("backend")]
public sealed class PartnersJobsTests : BackendTests
{
    /// <summary>
    /// Upper bound for each WaitForAssertion on an async render.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);

    public override async Task InitializeAsync()
    {
        await base.InitializeAsync();
        await SignIn("admin@example.com", "Admin1234");
    }

    private IRenderedComponent<Partners> Page()
    {
        // Each call renders a new Partners page, which loads its data again from the backend.
        ctx.Render<MudPopoverProvider>();
        var page = ctx.Render<Partners>();
        page.WaitForAssertion(() => Assert.Contains("Harbour Bank", page.Markup), Wait);
        return page;
    }

    [Fact]
    public async Task Admin_adds_and_removes_a_partner_department_logins_and_contact()
    {
        var client = Get<ICreditorClient>();
        // The new entity's HubSpotCompanyId keys its departments and its master login.
        var entity = await client.AddReviveCreditorEntity(new TokenDto("Test Partner Co"));
        // Later calls name a department by this DTO, built from the IdentityId returned when it
        // was added.
        var ops = new ReviveCreditorDepartmentDto { Name = "Ops", DepartmentId = (await client.AddCreditorDepartment(new AddToCreditorDto { CreditorEntityId = entity.HubSpotCompanyId, CreditorDepartment = new() { Name = "Ops" } })).IdentityId };
        var gone = new ReviveCreditorDepartmentDto { Name = "Gone", DepartmentId = (await client.AddCreditorDepartment(new AddToCreditorDto { CreditorEntityId = entity.HubSpotCompanyId, CreditorDepartment = new() { Name = "Gone" } })).IdentityId };
        // The returned master login is kept so it can be removed later.
        var master = await client.AddMasterLoginToCreditor(new AddToCreditorDto { CreditorEntityId = entity.HubSpotCompanyId, ToAddOrRemove = new IdDto { Email = "master@testpartner.example" } });
        await client.AddLoginToCreditorDepartment(new AddToCreditorDto { CreditorDepartment = ops, ToAddOrRemove = new IdDto { Email = "ops@testpartner.example" } });
        // A second login is added, so removing the other one can be shown to leave this one in
        // place.
        await client.AddLoginToCreditorDepartment(new AddToCreditorDto { CreditorDepartment = ops, ToAddOrRemove = new IdDto { Email = "left@testpartner.example" } });
        // Two contacts of tenant IAS are linked by CntId; 3003 is removed later.
        await client.AddDWContactToCreditorDepartment(new AddToCreditorDto { CreditorDepartment = ops, ToAddOrRemove = new IdDto { CntId = 3006, Tenant = GarraVio.IAS } });
        await client.AddDWContactToCreditorDepartment(new AddToCreditorDto { CreditorDepartment = ops, ToAddOrRemove = new IdDto { CntId = 3003, Tenant = GarraVio.IAS } });

        var page = Page();
        // ">Ops<" and ">Gone<" match an element's whole text, not a substring of another name.
        Assert.All(new[] { "Terms of Use", "Test Partner Co", ">Ops<", ">Gone<", "master@testpartner.example", "ops@testpartner.example", "Coastal Credit Union", "Bright Energy" }, s => Assert.Contains(s, page.Markup));
        // The new login's password is taken from the backend log and must be "Partner" followed by
        // digits.
        Assert.Matches(@"Partner login ops@testpartner\.example made, password Partner\d+", Sent(@"(Partner login ops@\S+ made, password \w+)"));

        // One removal of each kind: a department, the master login, one login and one contact.
        await client.RemoveDepartmentFromCreditor(new AddToCreditorDto { CreditorDepartment = gone });
        await client.RemoveMasterLoginFromCreditor(master);
        await client.RemoveLoginFromDepartment(new IdDto { Email = "ops@testpartner.example" });
        await client.RemoveDWContactFromDepartment(new AddToCreditorDto { CreditorDepartment = ops, ToAddOrRemove = new IdDto { CntId = 3003, Tenant = GarraVio.IAS } });

        page = Page();
        // Everything removed is gone from the new render, and the second login and the other
        // contact remain.
        Assert.All(new[] { "master@testpartner.example", "ops@testpartner.example", "Bright Energy", ">Gone<" }, s => Assert.DoesNotContain(s, page.Markup));
        Assert.All(new[] { "left@testpartner.example", "Coastal Credit Union" }, s => Assert.Contains(s, page.Markup));
    }

    [Fact]
    public async Task Reassigned_accounts_follow_the_new_contact()
    {
        var client = Get<ICreditorClient>();
        var contacts = (await client.GetCreditorEntities()).SelectMany(e => e.Departments).SelectMany(d => d.PrilarenContacts).ToList();
        // Two seeded contacts by CntId; 3002 starts with three accounts.
        var from = contacts.Single(c => c.CntId == 3002);
        var to = contacts.Single(c => c.CntId == 3001);
        var accounts = await client.GetReassignAccounts(from);
        Assert.Equal(3, accounts.Count);

        // As the page sends them: the rows' ids only.
        var moved = await client.ReassignAccounts(new ReassignCreditorDto
        {
            OldCreditor = from,
            NewCreditor = to,
            Accounts = accounts.Take(2).Select(x => new CreditorsDebtorDto { AccountNumber = string.Empty, CreditorName = string.Empty, FirstName = string.Empty, LastName = string.Empty, DAAccCrdId = x.DAAccCrdId, CreditorCntId = x.CreditorCntId, Id = x.Id }).ToList()
        });

        // Only the two accounts sent are moved.
        Assert.Equal(2, moved.Count);
        Assert.Single(await client.GetReassignAccounts(from));
        // The receiving contact's AccountsCount reads 4 once the two moved accounts are added.
        Assert.Equal(4, (await client.GetCreditorEntities()).SelectMany(e => e.Departments).SelectMany(d => d.PrilarenContacts).Single(c => c.CntId == 3001).AccountsCount);
    }

    [Fact]
    public async Task A_creditor_added_from_the_form_is_found_by_the_contact_search()
    {
        var client = Get<ICreditorClient>();
        // A business creditor added under the Prilaren tenant.
        await client.AddDWCreditorToPrilaren(new AddCreditorDto { UserType = UserTypes.Business, Name = "Jo Lender", BusinessName = "LenderCo Pty Ltd", Email = "jo@lenderco.example", ABN = "55 000 000 007", Tenant = GarraVio.Prilaren });

        // A search for "lenderco" with GarraVio.None finds the new contact; the same search with
        // IAS finds nothing, so the tenant narrows the search.
        var found = Assert.Single(await client.GetPrilarenCreditorContacts(new IdDto { Email = "lenderco", Tenant = GarraVio.None }));
        Assert.Equal(("LenderCo Pty Ltd", GarraVio.Prilaren), (found.BusinessName, found.Tenant));
        Assert.Empty(await client.GetPrilarenCreditorContacts(new IdDto { Email = "lenderco", Tenant = GarraVio.IAS }));
    }
}

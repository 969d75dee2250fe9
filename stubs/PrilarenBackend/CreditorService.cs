// Stand-in for the portal's backend server, which is not part of this project: ICreditorClient
// (a creditor partner's accounts table, its groupings and export, a debtor's summary, column
// presets, the disclaimer; an admin's view and reassignment of a contact's accounts), answered
// from the request and the in-memory state. A partner login sees the accounts held by the
// Prilaren creditor contacts of its departments, and only those.

using System.Globalization;
using System.Security.Claims;
using CsvHelper;
using Grpc.Core;
using Prilaren.Abstractions;
using Prilaren.Abstractions.Creditor;
using Prilaren.Abstractions.Creditor.ZALVORO;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Forms;
using Prilaren.Client.Services;
using ProtoBuf.Grpc;
using CallContext = ProtoBuf.Grpc.CallContext;

namespace Prilaren.Backend;

/// <summary>
/// Answers the creditor portal's calls from the shared in-memory state. Each call first resolves
/// the signed-in user and claims through the token service, and the admin calls also require the
/// admin role claim. VisibleRows picks the accounts held by contacts of the user's departments (an
/// admin with no departments gets all of them) and numbers each row as 7000 plus its place in the
/// held list. ReassignAccounts turns that number back into the place, so a row id only stays right
/// while the held list keeps its order. Reads and writes of the shared lists take the state's lock.
/// </summary>
public sealed class CreditorService(BackendState state, PartnerState partners, TokenService tokens, PlanState plans) : ICreditorClient
{
    public async Task AcceptDisclaimerTerms(CallContext context = default)
    {
        var (user, _) = await tokens.RequireUser(context);
        lock (state.Sync)
        {
            partners.LoginOf(user).AcceptedDisclaimer = true;
        }
    }

    public async Task<CreditorLoginDataDto> GetCreditorLoginData(CallContext context = default)
    {
        var (user, claims) = await tokens.RequireUser(context);
        lock (state.Sync)
        {
            return partners.LoginData(user, claims);
        }
    }

    /// <summary>
    /// One page of the user's accounts for the table's solution, statuses (outcomes for informal
    /// agreements), partners and search term (name or account number), sorted by SortField
    /// (SortDirection true: descending), else by last name.
    /// </summary>
    public async Task<CreditorTableData> GetDAContacts(CreditorTableState table, CallContext context = default)
    {
        var (user, claims) = await tokens.RequireUser(context);
        var rows = Filter(VisibleRows(user, claims), table);
        if (table.SelectedCreditors.Count > 0)
        {
            rows = rows.Where(r => table.SelectedCreditors.Contains(r.CreditorCntId)).ToList();
        }
        if (!string.IsNullOrWhiteSpace(table.SearchTerm))
        {
            var term = table.SearchTerm.Trim();
            rows = rows.Where(r => r.FullName().Contains(term, StringComparison.OrdinalIgnoreCase)
                                   || r.AccountNumber.Contains(term, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        Func<CreditorsDebtorDto, object?> key = table.SortField switch
        {
            CreditorField.AccountNumber => r => r.AccountNumber,
            CreditorField.CreditorName => r => r.CreditorName,
            CreditorField.Status => r => r.Status.GetDescriptionShort(),
            CreditorField.OwedBeforeDA => r => r.OwedBeforeDA,
            CreditorField.OwedAfterDA => r => r.OwedAfterDA,
            CreditorField.DividendsPaid => r => r.DividendsPaid,
            CreditorField.DividendBalanceRemaining => r => r.DividendBalanceRemaining,
            CreditorField.DividendAmount => r => r.SummaryCalculated?.PaymentFrequencyAmount,
            CreditorField.CustomerPreviousPaymentDate => r => r.CustomerPreviousPaymentDate,
            _ => r => r.LastName + " " + r.FirstName
        };
        var sorted = table.SortDirection ? rows.OrderByDescending(key) : rows.OrderBy(key);
        return new CreditorTableData
        {
            Items = sorted.Skip(table.Page * table.PageSize).Take(table.PageSize).ToList(),
            TotalItems = rows.Count
        };
    }

    /// <summary>The user's accounts for the table's solution, counted by the contact holding them.</summary>
    public async Task<List<GroupByCountDto>> GetCreditorGroupings(CreditorTableState table, CallContext context = default)
    {
        var (user, claims) = await tokens.RequireUser(context);
        return Filter(VisibleRows(user, claims), table)
            .GroupBy(r => r.CreditorCntId)
            .Select(g => new GroupByCountDto { Key = g.Key, Name = g.First().CreditorName, Count = g.Count(), Tenant = Contact(g.Key).Tenant })
            .OrderBy(g => g.Name)
            .ToList();
    }

    /// <summary>
    /// The debtor's payments, the dividends paid on the accounts the user sees of theirs, those
    /// accounts, and the debtor's explanatory statement.
    /// </summary>
    public async Task<DebtorSummaryDto> LoadDebtorSummary(LoadDebtorDto loadDebtor, CallContext context = default)
    {
        var (user, claims) = await tokens.RequireUser(context);
        var clnFldId = loadDebtor?.Debtor?.Id?.ClnFldId ?? 0;
        var accounts = VisibleRows(user, claims).Where(r => r.Id.ClnFldId == clnFldId).ToList();
        if (accounts.Count == 0)
        {
            throw Rpc.Fail(StatusCode.NotFound, "This customer's accounts are not held by your organisation.");
        }

        lock (state.Sync)
        {
            var debtor = state.Users.First(u => u.IsDebtor && u.ClnFldId == clnFldId);
            var transactions = (debtor.Dashboard?.Transactions ?? []).OrderBy(t => t.AccountingDate).ToList();
            return new DebtorSummaryDto
            {
                ClnFldId = clnFldId,
                DebtorPayments = transactions.Where(t => t.SourceType == SourceType.DDP).ToList(),
                CreditorDivs = accounts.SelectMany(a => transactions
                        .Where(t => t.SourceType == SourceType.CDV && t.AccountNumber == a.AccountNumber)
                        .Select(t => new TransactionDto
                        {
                            SourceType = t.SourceType,
                            AccountingDate = t.AccountingDate,
                            CreditAmount = t.DebitAmount,
                            AccountNumber = t.AccountNumber,
                            CreditorName = a.CreditorName
                        }))
                    .OrderByDescending(t => t.AccountingDate)
                    .ToList(),
                Circumstances = partners.Statements.GetValueOrDefault(clnFldId, string.Empty),
                Accounts = accounts.Select(a => new AccountDto
                {
                    CreditorName = a.CreditorName,
                    AccountNumber = a.AccountNumber,
                    OwedBeforeDA = a.OwedBeforeDA,
                    OwedAfterDA = a.OwedAfterDA,
                    PercentageOfTotalOwed = a.PercentageOfTotalOwed,
                    DividendsPaid = a.DividendsPaid,
                    DividendBalanceRemaining = a.DividendBalanceRemaining,
                    InformalCreditor = a.InformalCreditor
                }).ToList()
            };
        }
    }

    /// <summary>
    /// A CSV of the user's accounts for the table's solution and statuses, kept for download; the
    /// token holds its address on this server.
    /// </summary>
    public async Task<TokenDto> ExportAll(CreditorTableState table, CallContext context = default)
    {
        var (user, claims) = await tokens.RequireUser(context);
        var rows = Filter(VisibleRows(user, claims), table).OrderBy(r => r.LastName).ThenBy(r => r.FirstName).ToList();

        using var text = new StringWriter();
        using (var csv = new CsvWriter(text, CultureInfo.InvariantCulture))
        {
            foreach (var header in new[] { "Customer Name", "Account Number", "Partner", "Status", "Agreement Type", "Owed Before Agreement",
                         "Owed After Agreement", "Dividends Paid", "Dividend Balance Remaining", "Customer Previous Payment Date" })
            {
                csv.WriteField(header);
            }
            csv.NextRecord();
            foreach (var r in rows)
            {
                csv.WriteField(r.FullName());
                csv.WriteField(r.AccountNumber);
                csv.WriteField(r.CreditorName);
                csv.WriteField(r.Status.GetDescriptionShort());
                csv.WriteField(r.Solution.GetDescription("Debt Management Solution"));
                csv.WriteField(r.OwedBeforeDA.ToString("0.00", CultureInfo.InvariantCulture));
                csv.WriteField(r.OwedAfterDA.ToString("0.00", CultureInfo.InvariantCulture));
                csv.WriteField(r.DividendsPaid.ToString("0.00", CultureInfo.InvariantCulture));
                csv.WriteField(r.DividendBalanceRemaining.ToString("0.00", CultureInfo.InvariantCulture));
                csv.WriteField(r.CustomerPreviousPaymentDate?.ToString("yyyy-MM-dd"));
                csv.NextRecord();
            }
        }

        var id = Guid.NewGuid();
        lock (state.Sync)
        {
            partners.Exports[id] = new ExportDto
            {
                FileName = $"Accounts_{DateTime.Now:yyyyMMdd}.csv",
                Data = System.Text.Encoding.UTF8.GetBytes(text.ToString()),
                ExportCondition = true
            };
        }
        var request = context.ServerCallContext!.GetHttpContext().Request;
        Console.WriteLine($"Export of {rows.Count} accounts for {user.Email}");
        return new TokenDto($"{request.Scheme}://{request.Host}/creditor-exports/{id}");
    }

    /// <summary>Keeps the preset for the user, in place of one of the same name.</summary>
    public async Task SaveColumnPreset(ColumnPresetDto preset, CallContext context = default)
    {
        var (user, _) = await tokens.RequireUser(context);
        if (string.IsNullOrWhiteSpace(preset?.Name))
        {
            throw Rpc.Fail(StatusCode.InvalidArgument, "Preset name is blank.");
        }
        lock (state.Sync)
        {
            var presets = partners.LoginOf(user).ColumnPresets;
            presets.RemoveAll(p => p.Name == preset.Name);
            presets.Add(new ColumnPresetDto { Name = preset.Name, Fields = preset.Fields.ToList() });
        }
    }

    /// <summary>For an admin: the accounts the contact holds.</summary>
    public async Task<List<CreditorsDebtorDto>> GetReassignAccounts(CreditorContactDto creditor, CallContext context = default)
    {
        var (user, claims) = await tokens.RequireUser(context);
        RequireAdmin(claims);
        return VisibleRows(user, claims).Where(r => r.CreditorCntId == creditor?.CntId).ToList();
    }

    /// <summary>For an admin: moves the listed accounts the old contact holds to the new one.</summary>
    public async Task<CountDto> ReassignAccounts(ReassignCreditorDto request, CallContext context = default)
    {
        var (_, claims) = await tokens.RequireUser(context);
        RequireAdmin(claims);
        lock (state.Sync)
        {
            if (partners.Contacts.All(c => c.CntId != request.NewCreditor.CntId))
            {
                throw Rpc.Fail(StatusCode.NotFound, "The creditor to move the accounts to was not found.");
            }
            var moved = 0;
            foreach (var account in request.Accounts)
            {
                // The page sends the rows' ids (DAAccCrdId: the held account's place, as VisibleRows
                // numbers them), not their account numbers.
                var held = partners.Accounts.ElementAtOrDefault(account.DAAccCrdId - FirstRowId);
                if (held is not null && held.ClnFldId == account.Id.ClnFldId && held.CreditorCntId == request.OldCreditor.CntId)
                {
                    held.CreditorCntId = request.NewCreditor.CntId;
                    moved++;
                }
            }
            Console.WriteLine($"Reassigned {moved} accounts from {request.OldCreditor.BusinessName} to {request.NewCreditor.BusinessName}");
            return new CountDto { Count = moved };
        }
    }

    /// <summary>
    /// One page of the hardship plan proposals to the user's creditor contacts with the table's
    /// response and search term (name or account number), sorted by SortField (SortDirection true:
    /// descending), else by response deadline; with the count per response.
    /// </summary>
    public async Task<ProposalTableData> GetProposals(ProposalTableState table, CallContext context = default)
    {
        var (user, claims) = await tokens.RequireUser(context);
        var all = VisibleProposals(user, claims).Select(x => PlanState.Expand(x.Plan, x.Proposal)).ToList();
        var term = table.SearchTerm?.Trim();
        var rows = all
            .Where(p => p.Response == table.SelectedProposalOutcome)
            .Where(p => string.IsNullOrEmpty(term) || p.FullName.Contains(term, StringComparison.OrdinalIgnoreCase)
                                                   || p.AccountNumber.Contains(term, StringComparison.OrdinalIgnoreCase))
            .ToList();
        Func<ProposalExpandedDto, object?> key = table.SortField switch
        {
            ZALVOROField.AccountNo => p => p.AccountNumber,
            ZALVOROField.OfferAmount => p => p.OfferAmount,
            ZALVOROField.UnsecuredDebt => p => p.UnsecuredDebt,
            ZALVOROField.FullName => p => p.LastName + " " + p.FirstName,
            ZALVOROField.CreditorName => p => p.CreditorName,
            _ => p => p.ResponseDeadline
        };
        var sorted = table.SortDirection ? rows.OrderByDescending(key) : rows.OrderBy(key);
        return new ProposalTableData
        {
            Items = sorted.Skip(table.Page * table.PageSize).Take(table.PageSize).ToList(),
            TotalItems = rows.Count,
            TotalByOutcomeGrouping = all.GroupBy(p => p.Response).Select(g => new ProposalsGroupByCount { Key = g.Key, Count = g.Count() }).ToList()
        };
    }

    /// <summary>
    /// The creditor's (or an admin's) answer to a proposal: the response, the reason for a
    /// rejection and the account to pay for an acceptance. When every creditor has answered, the
    /// plan moves on (PlanState.Tally).
    /// </summary>
    public async Task UpdateProposalStatus(ProposalExpandedDto proposal, CallContext context = default)
    {
        var (user, claims) = await tokens.RequireUser(context);
        var found = VisibleProposals(user, claims).FirstOrDefault(x => x.Proposal.Id == proposal.Id);
        if (found.Plan is null)
        {
            throw Rpc.Fail(StatusCode.NotFound, "This proposal could not be found.");
        }
        lock (state.Sync)
        {
            var proposals = plans.HolderOf(found.Plan.PlanId).Dashboard!.Proposals;
            var stored = found.Proposal;
            proposals[proposals.IndexOf(stored)] = new ProposalDto
            {
                Id = stored.Id,
                CreditorName = stored.CreditorName,
                AccountNumber = stored.AccountNumber,
                OfferAmount = stored.OfferAmount,
                UnsecuredDebt = stored.UnsecuredDebt,
                CreditorDepartmentId = stored.CreditorDepartmentId,
                Response = proposal.Response,
                RejectedReason = proposal.RejectedReason,
                PaymentDetails = proposal.PaymentDetails ?? new(),
                VotingDate = DateTime.Now
            };
            plans.Tally(found.Plan, proposals);
        }
        state.Record(nameof(UpdateProposalStatus), $"{user.Email} answered {proposal.Response} for {found.Proposal.CreditorName} {found.Proposal.AccountNumber} ({found.Plan.FullName})"
            + (string.IsNullOrEmpty(proposal.RejectedReason) ? string.Empty : $": {proposal.RejectedReason}"));
    }

    /// <summary>For an admin: the creditor entities, their contacts counting the accounts they hold.</summary>
    public async Task<List<ReviveCreditorEntityDto>> GetCreditorEntities(CallContext context = default)
    {
        await RequireAdmin(context);
        lock (state.Sync)
        {
            foreach (var contact in partners.Contacts)
            {
                var held = partners.Accounts.Where(a => a.CreditorCntId == contact.CntId).ToList();
                var active = held.Where(a => state.FindByClnFldId(a.ClnFldId)?.Dashboard?.CurrentFolderStatus == Progress.Active).ToList();
                contact.AccountsCount = held.Count;
                contact.ActiveAccountsCount = active.Count;
                contact.CustomersCount = held.Select(a => a.ClnFldId).Distinct().Count();
                contact.ActiveCustomersCount = active.Select(a => a.ClnFldId).Distinct().Count();
            }
            return partners.Entities.ToList();
        }
    }

    /// <summary>For an admin: a new creditor entity (company) with the name given.</summary>
    public async Task<ReviveCreditorEntityDto> AddReviveCreditorEntity(TokenDto creditorName, CallContext context = default)
    {
        await RequireAdmin(context);
        if (string.IsNullOrWhiteSpace(creditorName?.Token))
        {
            throw Rpc.Fail(StatusCode.InvalidArgument, "Partner name is blank.");
        }
        lock (state.Sync)
        {
            var entity = new ReviveCreditorEntityDto
            {
                HubSpotCompanyId = partners.Entities.Select(e => e.HubSpotCompanyId).DefaultIfEmpty(500).Max() + 1,
                Name = creditorName.Token.Trim()
            };
            partners.Entities.Add(entity);
            return entity;
        }
    }

    /// <summary>For an admin: a new department of the entity; the reply's IdentityId is its id.</summary>
    public async Task<IdDto> AddCreditorDepartment(AddToCreditorDto request, CallContext context = default)
    {
        await RequireAdmin(context);
        lock (state.Sync)
        {
            var department = new ReviveCreditorDepartmentDto { DepartmentId = Guid.NewGuid(), Name = request.CreditorDepartment.Name };
            Entity(request.CreditorEntityId).Departments.Add(department);
            return new IdDto { IdentityId = department.DepartmentId };
        }
    }

    public async Task RemoveDepartmentFromCreditor(AddToCreditorDto request, CallContext context = default)
    {
        await RequireAdmin(context);
        lock (state.Sync)
        {
            foreach (var entity in partners.Entities)
            {
                entity.Departments.RemoveAll(d => d.DepartmentId == request.CreditorDepartment.DepartmentId);
            }
        }
    }

    /// <summary>For an admin: links the login with the email (made if new) to every department of the entity.</summary>
    public async Task<IdDto> AddMasterLoginToCreditor(AddToCreditorDto request, CallContext context = default)
    {
        await RequireAdmin(context);
        lock (state.Sync)
        {
            var entity = Entity(request.CreditorEntityId);
            var login = Login(request.ToAddOrRemove.Email, entity.HubSpotCompanyId, null);
            entity.MasterAccounts.Add(login);
            return login;
        }
    }

    public async Task RemoveMasterLoginFromCreditor(IdDto master, CallContext context = default)
    {
        await RequireAdmin(context);
        lock (state.Sync)
        {
            foreach (var entity in partners.Entities)
            {
                entity.MasterAccounts.RemoveAll(a => SameLogin(a, master));
            }
        }
    }

    /// <summary>For an admin: links the login with the email (made if new) to the department.</summary>
    public async Task AddLoginToCreditorDepartment(AddToCreditorDto request, CallContext context = default)
    {
        await RequireAdmin(context);
        lock (state.Sync)
        {
            var department = Department(request.CreditorDepartment.DepartmentId);
            var entity = partners.Entities.First(e => e.Departments.Contains(department));
            department.PortalAccounts.Add(Login(request.ToAddOrRemove.Email, entity.HubSpotCompanyId, department.DepartmentId));
        }
    }

    public async Task RemoveLoginFromDepartment(IdDto login, CallContext context = default)
    {
        await RequireAdmin(context);
        lock (state.Sync)
        {
            foreach (var department in partners.Entities.SelectMany(e => e.Departments))
            {
                department.PortalAccounts.RemoveAll(a => SameLogin(a, login));
            }
        }
    }

    /// <summary>For an admin: the department answers for the Prilaren creditor contact too.</summary>
    public async Task AddDWContactToCreditorDepartment(AddToCreditorDto request, CallContext context = default)
    {
        await RequireAdmin(context);
        lock (state.Sync)
        {
            var department = Department(request.CreditorDepartment.DepartmentId);
            var contact = partners.Contacts.FirstOrDefault(c => c.CntId == request.ToAddOrRemove.CntId && c.Tenant == request.ToAddOrRemove.Tenant)
                          ?? throw Rpc.Fail(StatusCode.NotFound, "The creditor contact was not found.");
            if (!department.PrilarenContacts.Contains(contact))
            {
                department.PrilarenContacts.Add(contact);
            }
        }
    }

    public async Task RemoveDWContactFromDepartment(AddToCreditorDto request, CallContext context = default)
    {
        await RequireAdmin(context);
        lock (state.Sync)
        {
            Department(request.CreditorDepartment.DepartmentId).PrilarenContacts
                .RemoveAll(c => c.CntId == request.ToAddOrRemove.CntId && c.Tenant == request.ToAddOrRemove.Tenant);
        }
    }

    /// <summary>For an admin: a new Prilaren creditor contact from the add-creditor form.</summary>
    public async Task AddDWCreditorToPrilaren(AddCreditorDto creditor, CallContext context = default)
    {
        await RequireAdmin(context);
        lock (state.Sync)
        {
            var contact = new CreditorContactDto
            {
                CntId = partners.Contacts.Select(c => c.CntId).DefaultIfEmpty(3000).Max() + 1,
                Tenant = creditor.Tenant,
                BusinessName = string.IsNullOrWhiteSpace(creditor.BusinessName) ? creditor.Name : creditor.BusinessName,
                Email = creditor.Email,
                ABN = creditor.ABN,
                IsActive = true,
                LoaEmail = creditor.Email,
                AFSAId = 0
            };
            partners.Contacts.Add(contact);
            Console.WriteLine($"Creditor contact {contact.CntId} added: {contact.BusinessName} ({contact.Tenant}) {contact.Email}");
        }
    }

    /// <summary>
    /// For an admin: the contacts whose business name, email or ABN holds the search (in Email),
    /// of the tenant given (None: every tenant).
    /// </summary>
    public async Task<IEnumerable<CreditorContactDto>> GetPrilarenCreditorContacts(IdDto search, CallContext context = default)
    {
        await RequireAdmin(context);
        var term = search?.Email?.Trim() ?? string.Empty;
        lock (state.Sync)
        {
            return partners.Contacts
                .Where(c => search?.Tenant is null or GarraVio.None || c.Tenant == search.Tenant)
                .Where(c => c.BusinessName.Contains(term, StringComparison.OrdinalIgnoreCase)
                            || c.Email.Contains(term, StringComparison.OrdinalIgnoreCase)
                            || (c.ABN?.Contains(term) ?? false))
                .ToList();
        }
    }

    private async Task RequireAdmin(CallContext context)
    {
        var (_, claims) = await tokens.RequireUser(context);
        RequireAdmin(claims);
    }

    /// <summary>Call under the state's lock.</summary>
    private ReviveCreditorEntityDto Entity(long hubSpotCompanyId) =>
        partners.Entities.FirstOrDefault(e => e.HubSpotCompanyId == hubSpotCompanyId)
        ?? throw Rpc.Fail(StatusCode.NotFound, "The partner was not found.");

    /// <summary>Call under the state's lock.</summary>
    private ReviveCreditorDepartmentDto Department(Guid departmentId) =>
        partners.Entities.SelectMany(e => e.Departments).FirstOrDefault(d => d.DepartmentId == departmentId)
        ?? throw Rpc.Fail(StatusCode.NotFound, "The department was not found.");

    /// <summary>
    /// The login with the email, made a creditor of the company (and department) if new, with a
    /// password written to the console. Call under the state's lock.
    /// </summary>
    private IdDto Login(string? email, long company, Guid? department)
    {
        email = email?.Trim();
        if (string.IsNullOrEmpty(email) || !email.Contains('@'))
        {
            throw Rpc.Fail(StatusCode.InvalidArgument, "Please enter a valid email address.");
        }
        var user = state.FindByEmail(email);
        if (user is null)
        {
            user = new BackendUser { Id = Guid.NewGuid(), Email = email, Roles = ["creditor"], Ccid = company, Dwcd = department };
            user.Password = "Partner" + System.Security.Cryptography.RandomNumberGenerator.GetInt32(10_000, 100_000);
            state.Users.Add(user);
            Console.WriteLine($"Partner login {email} made, password {user.Password}");
        }
        return new IdDto { IdentityId = user.Id, Email = user.Email };
    }

    /// <summary>The same login: by id, or by email where the portal holds only that.</summary>
    private static bool SameLogin(IdDto a, IdDto b) => b.IdentityId != Guid.Empty
        ? a.IdentityId == b.IdentityId
        : string.Equals(a.Email, b.Email, StringComparison.OrdinalIgnoreCase);

    private const int FirstRowId = 7000;

    private static void RequireAdmin(ClaimsIdentity claims)
    {
        if (!claims.HasClaim("role", "admin"))
        {
            throw Rpc.Fail(StatusCode.PermissionDenied, "Only admins can manage partner accounts.");
        }
    }

    private CreditorContactDto Contact(int cntId)
    {
        lock (state.Sync)
        {
            return partners.Contacts.Single(c => c.CntId == cntId);
        }
    }

    /// <summary>The rows of the table's solution (none: every solution) and statuses.</summary>
    private static List<CreditorsDebtorDto> Filter(List<CreditorsDebtorDto> rows, CreditorTableState table) => rows
        .Where(r => table.Solution == ReviveSuggestion.NoSolutionSelected || r.Solution == table.Solution)
        .Where(r => table.StatusFilter.Count == 0 || table.StatusFilter.Contains(table.Solution == ReviveSuggestion.InformalAgreement
            ? (int)r.InformalCreditor.Outcome
            : (int)r.Status))
        .ToList();

    /// <summary>
    /// One row per account held by a contact of the user's departments; an admin with no
    /// departments of their own sees every held account.
    /// </summary>
    private List<CreditorsDebtorDto> VisibleRows(BackendUser user, ClaimsIdentity claims)
    {
        lock (state.Sync)
        {
            var departments = partners.DepartmentsOf(user, claims);
            var contacts = departments.Count == 0 && claims.HasClaim("role", "admin")
                ? partners.Contacts.Select(c => c.CntId).ToHashSet()
                : departments.SelectMany(d => d.PrilarenContacts).Select(c => c.CntId).ToHashSet();
            return partners.Accounts
                .Select((held, index) => (held, index))
                .Where(x => contacts.Contains(x.held.CreditorCntId))
                .Select(x => ToRow(x.held, FirstRowId + x.index))
                .OfType<CreditorsDebtorDto>()
                .ToList();
        }
    }

    /// <summary>
    /// The plans' proposals whose account a contact of the user's departments holds; an admin with
    /// no departments of their own sees every proposal.
    /// </summary>
    private List<(PlanDto Plan, ProposalDto Proposal)> VisibleProposals(BackendUser user, ClaimsIdentity claims)
    {
        lock (state.Sync)
        {
            var departments = partners.DepartmentsOf(user, claims);
            var admin = departments.Count == 0 && claims.HasClaim("role", "admin");
            var contacts = departments.SelectMany(d => d.PrilarenContacts).Select(c => c.CntId).ToHashSet();
            return plans.Holders()
                .SelectMany(debtor => debtor.Dashboard!.Proposals
                    .Where(p => admin || plans.ContactOf(debtor, p.AccountNumber) is { } contact && contacts.Contains(contact.CntId))
                    .Select(p => (debtor.Dashboard.Plan, p)))
                .ToList();
        }
    }

    /// <summary>
    /// The held account as its row: the debtor's name, plan and figures, and the account's own
    /// figures from the debtor's creditors. Null when the debtor or account is not in the state.
    /// Call under the state's lock.
    /// </summary>
    private CreditorsDebtorDto? ToRow(HeldAccount held, int id)
    {
        var debtor = state.Users.FirstOrDefault(u => u.IsDebtor && u.ClnFldId == held.ClnFldId);
        var account = debtor?.Creditors.FirstOrDefault(c => c.AccountNumber == held.AccountNumber);
        var contact = partners.Contacts.FirstOrDefault(c => c.CntId == held.CreditorCntId);
        if (debtor?.Dashboard is not { } dashboard || account is null || contact is null)
        {
            return null;
        }

        var statuses = dashboard.Contact?.FolderStatuses ?? [];
        var active = statuses.FirstOrDefault(s => s.Progress == Progress.Active)?.When;
        var finalised = statuses.FirstOrDefault(s => s.Progress == Progress.Finalised)?.When;
        var transactions = dashboard.Transactions ?? [];
        var lastPayment = transactions.Where(t => t.SourceType == SourceType.DDP).MaxBy(t => t.AccountingDate);
        var lastDividend = transactions.Where(t => t.SourceType == SourceType.CDV && t.AccountNumber == account.AccountNumber).MaxBy(t => t.AccountingDate);
        var owedTotal = debtor.Creditors.Sum(c => c.OwedBeforeDA);
        var solution = dashboard.FormData?.SelectedSolution ?? ReviveSuggestion.NoSolutionSelected;
        var summary = ProtoBuf.Serializer.DeepClone(dashboard.Summary);
        summary.DoCalculations();
        var (first, last) = debtor.Names;

        return new CreditorsDebtorDto
        {
            Id = new IdDto { CntId = debtor.CntId ?? 0, ClnFldId = debtor.ClnFldId ?? 0, Tenant = dashboard.Tenant },
            CreditorCntId = contact.CntId,
            DAAccCrdId = id,
            Tenant = dashboard.Tenant,
            FirstName = first,
            LastName = last,
            CreditorName = contact.BusinessName,
            AccountNumber = account.AccountNumber,
            OwedBeforeDA = (double)account.OwedBeforeDA,
            OwedAfterDA = (double)account.OwedAfterDA,
            PercentageOfTotalOwed = owedTotal == 0 ? 0 : (double)(account.OwedBeforeDA / owedTotal),
            DividendsPaid = (double)account.PaymentsMade,
            DividendBalanceRemaining = (double)account.BalanceToBePaid,
            InformalCreditor = new InformalCreditorDto { CreditorName = contact.BusinessName, IsInterestFrozen = account.IsInterestFrozen, Outcome = account.Outcome },
            Solution = solution,
            Status = StatusOf(solution, dashboard.CurrentFolderStatus),
            DividendFrequency = Frequency.Q,
            AFSADateApproved = active,
            DateSetActive = active,
            FinalizedDate = finalised,
            DatePreviousDividend = lastDividend?.AccountingDate,
            DateNextDividend = finalised is null ? lastDividend?.AccountingDate.AddMonths(3) : null,
            PercentageProposedDividend = summary.DebtPercent ?? 0,
            CustomerPreviousPaymentDate = lastPayment?.AccountingDate,
            CustomerPreviousPaymentAmount = (double)(lastPayment?.CreditAmount ?? 0),
            SummaryCalculated = summary
        };
    }

    private static StatusLstId StatusOf(ReviveSuggestion solution, Progress progress) => (solution, progress) switch
    {
        (ReviveSuggestion.InformalAgreement, Progress.Active) => StatusLstId.IAActive551,
        (ReviveSuggestion.InformalAgreement, Progress.Finalised) => StatusLstId.IACompleted559,
        (ReviveSuggestion.STHA, Progress.Active) => StatusLstId.ZALVOROActive641,
        (ReviveSuggestion.STHA, Progress.Finalised) => StatusLstId.ZALVOROCompleted642,
        (_, Progress.Active) => StatusLstId.DAActive441,
        (_, Progress.Finalised) => StatusLstId.DAComplete442,
        _ => StatusLstId.Pending
    };
}

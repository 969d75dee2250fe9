// Stand-in for the portal's backend server, which is not part of this project: the creditor
// partners (entities, their departments and logins, Prilaren's creditor contacts, which contact
// holds which debtor's account) and what each partner login has saved, loaded from the "Partners"
// section of the seed file. The debtors seeded there join the state's users.

using System.Security.Claims;
using System.Text.Json;
using Prilaren.Abstractions;
using Prilaren.Abstractions.Creditor;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Dtos.LettersOfAuthority;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;

namespace Prilaren.Backend;

/// <summary>The "Partners" section of the seed file.</summary>
public sealed class PartnerSeed
{
    public List<CreditorContactDto> Contacts { get; set; } = [];
    public List<PartnerEntitySeed> Entities { get; set; } = [];
    public List<HeldAccount> Accounts { get; set; } = [];
    /// <summary>Debtors whose accounts partners hold, beyond the users seeded before.</summary>
    public List<BackendUser> Debtors { get; set; } = [];
    /// <summary>A debtor's explanatory statement, by ClnFldId.</summary>
    public Dictionary<int, string> Statements { get; set; } = [];
}

public sealed class PartnerEntitySeed
{
    public long HubSpotCompanyId { get; set; }
    public string Name { get; set; } = string.Empty;
    public List<IdDto> MasterAccounts { get; set; } = [];
    public List<PartnerDepartmentSeed> Departments { get; set; } = [];
}

public sealed class PartnerDepartmentSeed
{
    public Guid DepartmentId { get; set; }
    public string Name { get; set; } = string.Empty;
    public List<IdDto> PortalAccounts { get; set; } = [];
    /// <summary>The CntIds of the Prilaren creditor contacts the department answers for.</summary>
    public List<int> Contacts { get; set; } = [];
}

/// <summary>A debtor's account (their folder and the account number) and the contact holding it.</summary>
public sealed class HeldAccount
{
    public int ClnFldId { get; set; }
    public string AccountNumber { get; set; } = string.Empty;
    public int CreditorCntId { get; set; }
}

/// <summary>What a partner login has agreed to and saved.</summary>
public sealed class PartnerLogin
{
    public bool AcceptedDisclaimer { get; set; }
    public List<ColumnPresetDto> ColumnPresets { get; } = [];
}

public sealed class PartnerState
{
    public List<CreditorContactDto> Contacts { get; }
    public List<ReviveCreditorEntityDto> Entities { get; }
    public List<HeldAccount> Accounts { get; }
    public Dictionary<int, string> Statements { get; }
    public Dictionary<Guid, PartnerLogin> Logins { get; } = new();
    /// <summary>Files made by ExportAll, served at /creditor-exports/{id}.</summary>
    public Dictionary<Guid, ExportDto> Exports { get; } = new();
    /// <summary>
    /// The letters of authority, one a debtor's creditor: for each debt of their application form
    /// with a creditor contact, and each other account a contact holds of theirs. None sent at start.
    /// </summary>
    public List<LoaDto> Letters { get; } = [];

    private PartnerState(PartnerSeed seed)
    {
        Contacts = seed.Contacts;
        Accounts = seed.Accounts;
        Statements = seed.Statements;
        Entities = seed.Entities.Select(e => new ReviveCreditorEntityDto
        {
            HubSpotCompanyId = e.HubSpotCompanyId,
            Name = e.Name,
            MasterAccounts = e.MasterAccounts,
            Departments = e.Departments.Select(d => new ReviveCreditorDepartmentDto
            {
                DepartmentId = d.DepartmentId,
                Name = d.Name,
                PortalAccounts = d.PortalAccounts,
                PrilarenContacts = d.Contacts.Select(id => Contacts.Single(c => c.CntId == id)).ToList()
            }).ToList()
        }).ToList();
    }

    /// <summary>Reads the "Partners" section of the seed file and adds its debtors to the users.</summary>
    public static PartnerState Load(string path, BackendState state)
    {
        using var document = JsonDocument.Parse(File.ReadAllText(path), new JsonDocumentOptions
        {
            CommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true
        });
        var seed = document.RootElement.TryGetProperty("Partners", out var section)
            ? section.Deserialize<PartnerSeed>(BackendState.JsonOptions) ?? new PartnerSeed()
            : new PartnerSeed();
        foreach (var debtor in seed.Debtors)
        {
            BackendState.Normalise(debtor);
        }
        var partners = new PartnerState(seed);
        lock (state.Sync)
        {
            state.Users.AddRange(seed.Debtors);
            partners.Letters.AddRange(state.Users.Where(u => u.IsDebtor).SelectMany(partners.LettersOf));
        }
        return partners;
    }

    /// <summary>The debtor's letters, not yet sent. Call under the state's lock.</summary>
    private IEnumerable<LoaDto> LettersOf(BackendUser debtor)
    {
        var form = debtor.Dashboard?.FormData;
        var debts = (form?.UnsecuredDebts.Cast<ILoa>() ?? []).Concat(form?.SecuredDebts.Cast<ILoa>() ?? [])
            .Where(d => d.CreditorCntId is not null)
            .Select(d => (Guid: d.Id, d.CreditorCntId!.Value, d.AccountNumber, d.AmountOwing, d.IsJoint, d.DebtType))
            .ToList();
        debts.AddRange(Accounts
            .Where(a => a.ClnFldId == debtor.ClnFldId && debts.All(d => d.AccountNumber != a.AccountNumber))
            .Select(a => (debtor.Creditors.FirstOrDefault(c => c.AccountNumber == a.AccountNumber), a))
            .Select(x => (Guid.NewGuid(), x.a.CreditorCntId, x.a.AccountNumber, (double?)x.Item1?.OwedBeforeDA, x.Item1?.IsJointDebt, DebtType.Unsecured)));

        var (first, last) = debtor.Names;
        return debts.Select(d => new LoaDto
        {
            FirstName = first,
            LastName = last,
            Email = debtor.Email,
            IdentityId = debtor.Id,
            ClnFldId = debtor.ClnFldId,
            Tenant = debtor.Dashboard?.Tenant ?? default,
            DebtGuid = d.Guid,
            DebtType = d.DebtType,
            CreditorCntId = d.Item2,
            CreditorName = Contacts.FirstOrDefault(c => c.CntId == d.Item2)?.BusinessName ?? string.Empty,
            AccountNumber = d.AccountNumber,
            AmountOwing = d.AmountOwing,
            IsJoint = d.IsJoint
        });
    }

    /// <summary>
    /// The departments the user signs in for: every department of an entity they are a master
    /// login of, the departments they are a login of, and the department the token names (its
    /// "dwcd" claim, which an admin acting as a partner login carries). Call under the state's lock.
    /// </summary>
    public List<ReviveCreditorDepartmentDto> DepartmentsOf(BackendUser user, ClaimsIdentity? claims = null)
    {
        var dwcd = Guid.TryParse(claims?.FindFirst("dwcd")?.Value, out var id) ? id : user.Dwcd;
        return Entities
            .SelectMany(e => e.MasterAccounts.Any(a => a.IdentityId == user.Id)
                ? e.Departments
                : e.Departments.Where(d => d.DepartmentId == dwcd || d.PortalAccounts.Any(a => a.IdentityId == user.Id)))
            .ToList();
    }

    /// <summary>The user's disclaimer and presets, made on first use. Call under the state's lock.</summary>
    public PartnerLogin LoginOf(BackendUser user)
    {
        if (!Logins.TryGetValue(user.Id, out var login))
        {
            Logins[user.Id] = login = new PartnerLogin();
        }
        return login;
    }

    /// <summary>What the creditor portal keeps of a partner login. Call under the state's lock.</summary>
    public CreditorLoginDataDto LoginData(BackendUser user, ClaimsIdentity? claims = null)
    {
        var login = LoginOf(user);
        return new CreditorLoginDataDto
        {
            CreditorName = user.DisplayName,
            CreditorEmail = user.Email,
            CreditorPhone = user.Phone,
            CreditorDepartments = DepartmentsOf(user, claims),
            ColumnPresets = login.ColumnPresets.ToList(),
            AcceptedDisclaimer = login.AcceptedDisclaimer
        };
    }
}

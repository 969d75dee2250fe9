// Stand-in for the portal's backend server, which is not part of this project: ISuperClient (the
// superuser's system page and log: system information, admin users and roles, and the actions on
// other systems), answered from the in-memory state. What the real server does to other systems
// (a database migration, seeding test contacts in the CRM, sending public holiday messages) the
// stand-in records in its log and reports back. Every call needs the superuser role in the token.

using System.Runtime.InteropServices;
using Grpc.AspNetCore.Server;
using Grpc.Core;
using Prilaren.Abstractions;
using Prilaren.Abstractions.Creditor;
using Prilaren.Abstractions.Dtos;
using Prilaren.Client.Services;
using ProtoBuf.Grpc;
using CallContext = ProtoBuf.Grpc.CallContext;

namespace Prilaren.Backend;

public sealed class SuperService(BackendState state, TokenService tokens, IConfiguration config) : ISuperClient
{
    private const string Superuser = "superuser";

    /// <summary>The stand-in's log rows, the newest first.</summary>
    public async Task<List<LogDto>?> GetDatabaseLogs(CallContext context = default)
    {
        await tokens.RequireRole(context, Superuser);
        lock (state.Sync)
        {
            return state.Logs.AsEnumerable().Reverse().ToList();
        }
    }

    public async Task<SuperInfoDto> GetSystemInfo(CallContext context = default)
    {
        await tokens.RequireRole(context, Superuser);
        List<BackendUser> users;
        lock (state.Sync)
        {
            users = state.Users.ToList();
        }
        const string store = "In memory (stand-in backend, loaded from seed.json)";
        return new SuperInfoDto
        {
            Platform = $"{RuntimeInformation.FrameworkDescription} on {RuntimeInformation.OSDescription}",
            DatabasePlatform = "In-memory",
            IdentityDatabase = store,
            PrilarenDatabase = store,
            DebtStroyerDatabase = store,
            HangfireDatabase = "None: the stand-in runs no scheduled jobs",
            IdentityAllUsersCount = users.Count,
            ReviveConfig = new ReviveConfig
            {
                FrontendUrl = config["FrontendUrl"] ?? string.Empty,
                BackendUrl = config["Urls"] ?? string.Empty,
                EnvironmentName = "Stand-in",
                BuildId = "stand-in",
                BuildHash = typeof(SuperService).Assembly.GetName().Version?.ToString() ?? string.Empty
            },
            Admins = users.Where(u => u.Roles.Contains("admin")).Select(Staff).ToList(),
            SuperUsers = users.Where(u => u.Roles.Contains(Superuser)).Select(Staff).ToList(),
            Testers = users.Where(u => u.Roles.Contains("tester")).Select(Staff).ToList(),
            Migrations = Migrations(),
            RolesList = users.SelectMany(u => u.Roles).GroupBy(r => r)
                .Select(g => new GroupByCountDto { Name = g.Key, Count = g.Count() }).ToList(),
            ClaimsList = users.Where(u => u.IsDebtor).GroupBy(u => u.Dashboard!.Tenant)
                .Select(g => new GroupByCountDto { Key = (int)g.Key, Name = g.Key.GetNewTenantName(), Count = g.Count(), Tenant = g.Key }).ToList(),
            UptimeMinutes = (DateTime.UtcNow - state.Started).TotalMinutes
        };
    }

    /// <summary>
    /// Gives the login with the email the admin role, or makes one with the name (in Password)
    /// and no password: the new admin sets it through the forgotten password page.
    /// </summary>
    public async Task AddNewAdminUser(LoginDto admin, CallContext context = default)
    {
        var (by, _) = await tokens.RequireRole(context, Superuser);
        var email = admin?.Email?.Trim();
        if (string.IsNullOrEmpty(email) || !email.Contains('@'))
        {
            throw Rpc.Fail(StatusCode.InvalidArgument, "Please enter a valid email address.");
        }
        var user = state.FindByEmail(email);
        lock (state.Sync)
        {
            if (user is null)
            {
                user = new BackendUser { Id = Guid.NewGuid(), Email = email, Name = admin!.Password?.Trim() };
                state.Users.Add(user);
            }
            if (!user.Roles.Contains("admin"))
            {
                user.Roles.Add("admin");
            }
        }
        state.Record(nameof(AddNewAdminUser), $"{email} made an admin by {by.Email}");
    }

    /// <summary>Adds the role (in Password) to the login with the email, or removes it when AdminRole.</summary>
    public async Task AddRoleToUser(LoginDto role, CallContext context = default)
    {
        var (by, _) = await tokens.RequireRole(context, Superuser);
        var name = role?.Password?.Trim().ToLowerInvariant();
        if (string.IsNullOrEmpty(name))
        {
            throw Rpc.Fail(StatusCode.InvalidArgument, "Please enter a role.");
        }
        var user = state.FindByEmail(role!.Email) ?? throw Rpc.Fail(StatusCode.NotFound, "No login has this email.");
        lock (state.Sync)
        {
            if (role.AdminRole)
            {
                user.Roles.Remove(name);
            }
            else if (!user.Roles.Contains(name))
            {
                user.Roles.Add(name);
            }
        }
        state.Record(nameof(AddRoleToUser), $"Role {name} {(role.AdminRole ? "removed from" : "added to")} {user.Email} by {by.Email}");
    }

    /// <summary>The stand-in has no database to migrate: it records the request and lists its migrations.</summary>
    public async Task<MigrationsDto> MigrateIdentity(TokenDto request, CallContext context = default)
    {
        var (by, _) = await tokens.RequireRole(context, Superuser);
        state.Record(nameof(MigrateIdentity), $"Identity database migration asked for by {by.Email}: nothing pending", request?.Token);
        return Migrations();
    }

    /// <summary>Adds a test customer with the contact's details and returns their invite link.</summary>
    public async Task<AddContactResponseDto> SeedTestContacts(ContactDto contact, CallContext context = default)
    {
        var (by, _) = await tokens.RequireRole(context, Superuser);
        BackendUser customer;
        InviteLink invite;
        lock (state.Sync)
        {
            var next = state.Users.Where(u => u.IsDebtor).Max(u => u.CntId ?? 0) + 1;
            var email = contact?.Email is { } e && e.Contains('@') ? e : $"test.contact{next}@example.com";
            customer = new BackendUser
            {
                Id = Guid.NewGuid(),
                Email = email,
                Roles = ["debtor"],
                Name = string.IsNullOrWhiteSpace(contact?.FullName) ? $"Test Contact {next}" : contact.FullName,
                Phone = contact?.Phone,
                CntId = next,
                ClnFldId = next + 1000,
                IsTestCustomer = true,
                Dashboard = new ReviveDataStoreDto { Tenant = GarraVio.IAS },
                Admin = new DebtorRecord { FolderStatus = StatusLstId.AccountSecured11, DateAccountCreated = DateTime.Now }
            };
            BackendState.Normalise(customer);
            state.Users.Add(customer);
            invite = new InviteLink(Guid.NewGuid(), customer.Id);
            state.Invites.Add(invite);
        }
        var link = $"{(config["FrontendUrl"] ?? "http://127.0.0.1:5000").TrimEnd('/')}/app-form/{invite.Id}";
        state.Record(nameof(SeedTestContacts), $"Test contact {customer.Email} seeded by {by.Email}", link);
        return new AddContactResponseDto { CntId = customer.CntId!.Value, ClnFldId = customer.ClnFldId!.Value, AbsoluteUri = link };
    }

    /// <summary>
    /// The real server queues messages to the customers affected by the public holidays in the
    /// file; the stand-in records the file and returns the address of its job page.
    /// </summary>
    public async Task<TokenDto> PublicHolidayComms(UploadDto upload, CallContext context = default)
    {
        var (by, _) = await tokens.RequireRole(context, Superuser);
        if (upload?.Data is not { Length: > 0 })
        {
            throw Rpc.Fail(StatusCode.InvalidArgument, "The file is empty.");
        }
        var lines = System.Text.Encoding.UTF8.GetString(upload.Data).Split('\n', StringSplitOptions.RemoveEmptyEntries).Length;
        state.Record(nameof(PublicHolidayComms), $"Public holiday comms from {upload.DisplayFileName} ({lines} lines, {upload.Data.Length} bytes) uploaded by {by.Email}: messages not sent by the stand-in");
        var request = context.ServerCallContext!.GetHttpContext().Request;
        return new TokenDto($"{request.Scheme}://{request.Host}/hangfire");
    }

    private MigrationsDto Migrations()
    {
        lock (state.Sync)
        {
            return new MigrationsDto { Applied = state.Migrations.ToList() };
        }
    }

    /// <summary>A staff login as the super page lists it: its roles in Consultant.</summary>
    private static ReviveDebtorDto Staff(BackendUser user)
    {
        var (first, last) = user.Names;
        return new ReviveDebtorDto
        {
            Id = new IdDto { Tenant = user.IsDebtor ? user.Dashboard!.Tenant : GarraVio.Identity, Email = user.Email, IdentityId = user.Id },
            FirstName = first,
            LastName = last,
            Email = user.Email,
            Consultant = string.Join(", ", user.Roles),
            DateSetActive = user.Created
        };
    }
}

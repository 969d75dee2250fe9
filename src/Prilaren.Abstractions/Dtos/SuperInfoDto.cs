/*
 * Bundles environment details for protobuf transport. These include database names and platform,
 * the identity user count, app and Revive configuration, lists of admins, super users and testers,
 * migrations, role and claim counts, a build link, a Xero authorisation URI, the Hangfire database
 * and uptime.
 */
using System.Collections.Generic;
using Prilaren.Abstractions.Creditor;
using ProtoBuf;

namespace Prilaren.Abstractions.Dtos;

[ProtoContract]
public class SuperInfoDto
{
	/// <summary>
	/// The field numbers are out of declaration order: BuildLink is number 2, and 11 to 13 are
	/// unused. The numbers must stay stable so that existing messages still decode.
	/// </summary>
	[ProtoMember(1)]
	public string            DatabasePlatform       { get; set; }
	[ProtoMember(3)]
	public string            DebtStroyerDatabase    { get; set; }
	[ProtoMember(4)]
	public string            PrilarenDatabase       { get; set; }
	[ProtoMember(5)]
	public string            IdentityDatabase       { get; set; }

	[ProtoMember(6)]
	public int    IdentityAllUsersCount { get; set; }

	[ProtoMember(7)]
	public AppConfig     AppConfig             { get; init; }

	[ProtoMember(8)]
	public ReviveConfig     ReviveConfig             { get; init; }

	/// <summary>
	/// These lists start empty rather than null.
	/// </summary>
	[ProtoMember(100)]
	public List<ReviveDebtorDto> Admins                { get; set; }   = new();
	[ProtoMember(101)]
	public List<ReviveDebtorDto> SuperUsers            { get; set; } = new();
	[ProtoMember(102)]
	public List<ReviveDebtorDto> Testers               { get; set; } = new();
	[ProtoMember(103)]
	public MigrationsDto         Migrations            { get; set; } = new();
	[ProtoMember(104)]
	public List<GroupByCountDto> RolesList             { get; set; } = new();
	[ProtoMember(105)]
	public List<GroupByCountDto> ClaimsList            { get; set; } = new();

	[ProtoMember(9)]
	public string Platform               { get; init; }
	[ProtoMember(10)]
	public string XeroAuthUri            { get; set; }
	/// <summary>
	/// Defaults to an empty string instead of null.
	/// </summary>
	[ProtoMember(2)]
	public string BuildLink              { get; set; } = string.Empty;
	[ProtoMember(14)]
	public string HangfireDatabase       { get; set; }

	[ProtoMember(15)]
	public double UptimeMinutes              { get; set; }
}

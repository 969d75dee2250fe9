/*
 * Describes one letter of authority for a debt, including the debtor's details, the creditor,
 * repayment terms, status and an attached PDF, for protobuf transport. Identity, client and tenant
 * fields sit in their own number range. FullName and IsSecured are computed on each read and are
 * never serialised.
 */
using System;
using Prilaren.Abstractions.Enums;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using ProtoBuf;

namespace Prilaren.Abstractions.Dtos.LettersOfAuthority;

[ProtoContract]
public class LoaDto
{
	/// <summary>
	/// The ProtoMember numbers, not the declaration order, define the wire format. The numbers are
	/// out of order and skip 1 and 22, so existing numbers must not be reused or changed.
	/// </summary>
	[ProtoMember(2)]  public string      FirstName             { get; set; }
	[ProtoMember(3)]  public string      LastName              { get; set; }
	[ProtoMember(4)]  public string      AccountNumber         { get; set; }
	/// <summary>
	/// DateOfBirth is non-nullable and uses number 23 even though it is declared between fields 4
	/// and 5.
	/// </summary>
	[ProtoMember(23)] public DateTime  DateOfBirth  { get; set; }
	[ProtoMember(5)]  public DateTime?   StartDate             { get; set; }
	[ProtoMember(6)]  public LoaStatus   Status                { get; set; }
	[ProtoMember(7)]  public string      CreditorName          { get; set; }
	[ProtoMember(8)]  public int?        CreditorCntId         { get; set; }
	[ProtoMember(9)]  public double?     RepaymentAmount       { get; set; }
	[ProtoMember(10)] public Frequency   RepaymentFrequency    { get; set; }
	[ProtoMember(11)] public double?     AmountOwing           { get; set; }
	[ProtoMember(12)] public bool?       IsJoint               { get; set; }
	[ProtoMember(13)] public bool?       IsHardship            { get; set; }
	[ProtoMember(14)] public bool?       IsSecurityGuarantor   { get; set; }
	[ProtoMember(15)] public decimal?    Arrears               { get; set; }
	[ProtoMember(16)] public string      Security              { get; set; }
	[ProtoMember(17)] public string      Guarantor             { get; set; }
	[ProtoMember(18)] public DateTime?   OpenDate              { get; set; }
	[ProtoMember(19)] public string      RejectMessage         { get; set; }
	[ProtoMember(20)] public FileDto     LoaPDF                { get; set; }
	[ProtoMember(21)] public string      Email                 { get; set; }
	[ProtoMember(24)] public int         DebtId                { get; set; }
	[ProtoMember(25)] public Guid?       DebtGuid              { get; set; }
	[ProtoMember(26)] public bool        IsSent                { get; set; }

    /// <summary>
    /// Numbers from 100 upward hold the identity, client and tenant fields apart from the debt
    /// details.
    /// </summary>
    [ProtoMember(100)]public Guid         IdentityId             { get; set; }
    [ProtoMember(101)]public int?          ClnFldId               { get; set; }
    [ProtoMember(102)]public GarraVio Tenant                 { get; set; }

    [ProtoMember(103)]public DebtType DebtType               { get; set; }
	/// <summary>
	/// String concatenation turns a null name part into an empty string. For example, FirstName
	/// "Ann" with a null LastName gives "Ann " with a trailing space.
	/// </summary>
	[ProtoIgnore] public string      FullName              => FirstName + " " + LastName;
	public LoaDto() { }
    /// <summary>
    /// Has no ProtoMember, so it is not sent and is derived from DebtType on each read.
    /// </summary>
    public bool     IsSecured              => DebtType == DebtType.Secured;

}

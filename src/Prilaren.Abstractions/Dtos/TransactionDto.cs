using System;
using CsvHelper.Configuration.Attributes;
using Prilaren.Abstractions.Extensions;
using ProtoBuf;

namespace Prilaren.Abstractions.Dtos;

/// <summary>
/// Used for both protobuf transfer and CSV statements; CSV headers come from the Name attributes.
/// </summary>
[ProtoContract]
public class TransactionDto
{
	/// <summary>
	/// Indicates the type of transaction<see cref="SourceType"/>.
	/// </summary>
	[Ignore]
	[ProtoMember(1)]
	public SourceType SourceType { get; set; }

	/// <summary>
	/// Gets the accounting date of the transaction.
	/// </summary>
	[Name("Accounting Date")]
	[Format("yyyy-MM-dd")]
	[ProtoMember(2)]
	public DateTime AccountingDate { get; init; }

	/// <summary>
	/// Gets the debit amount of the transaction.
	/// </summary>
	[Ignore]
	[ProtoMember(3)]
	public decimal DebitAmount { get; init; }


	/// <summary>
	/// Gets the credit amount of the transaction.
	/// </summary>
	[Name("Amount")]
	[ProtoMember(4)]
	public decimal CreditAmount { get; init; }


	/// <summary>
	/// Gets the account number associated with the transaction.
	/// </summary>
	[Name("Account Number")]
	[ProtoMember(5)]
	public string AccountNumber { get; init; }


	/// <summary>
	/// Gets the name of the creditor associated with the transaction.
	/// </summary>
	[Name("Creditor Name")]
	[ProtoMember(6)]
	public string CreditorName { get; init; }


	/// <summary>
	/// Checks if the transaction has been reversed
	/// Only populated for SubsequentCreditor and Creditor SourceTypes
	/// </summary>
	[Ignore]
	public bool IsReversed { get; init; }

	/// <summary>
	/// Not serialised by protobuf or CSV, so it is lost in transit.
	/// </summary>
	[Ignore]
	public int CreditorCntId { get; init; }
	[Ignore]
	public int DAAccCrdId { get; init; }

	/// <summary>
	/// Gets the description of the source type based on the SourceType.
	/// </summary>
	[Name("Description")]
	public string SourceTypeDescription => SourceType.GetDescription();
}

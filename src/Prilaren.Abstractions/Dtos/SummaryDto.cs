/*
 * Holds a repayment plan summary that is exchanged over protobuf and partly mapped to a database,
 * and derives display values from it. DoCalculations must run after the stored fields are set. It
 * fills TermDisplay, RequiredAmountNow and ArrearsDisplayClamp, and the last two are neither
 * serialised nor mapped. HumaniseYears turns the month span into readable text.
 */
using System;
using System.Collections.Generic;
using Prilaren.Abstractions.Forms;
using Jacko1394.Extensions;
using ProtoBuf;
using Prilaren.Abstractions.Extensions;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Prilaren.Abstractions.Dtos;

[ProtoContract]
public class SummaryDto
{
	/// <summary>
	/// Placeholder value that AFSANumber holds until a real number is assigned.
	/// </summary>
	public const string BlankAFSANumber = "QLD xxxx/xx/x";

	[MaxLength(30)]
	[ProtoMember(1)]
	public string  AFSANumber                               { get; set; } = BlankAFSANumber;
	[ProtoMember(2)]  public double?                         DebtPercent { get; set; }

	[ProtoMember(4)]  public decimal  PaymentFrequencyAmount { get; set; }

	[MaxLength(50)]
	[ProtoMember(5)]  public string   TermDisplay            { get; set; }

	[ProtoMember(6)]  public decimal  PaymentsMade             { get; set; }
	[ProtoMember(7)]  public decimal  OriginalTotalDue         { get; set; }
	[Column(TypeName = "date")]
	[ProtoMember(8)]  public DateTime DateFirstPayment         { get; set; }
	[ProtoMember(9)]  public decimal  BalanceRemaining         { get; set; }
	[ProtoMember(10)] public double   PercentagePaid          { get; set; }
	[ProtoMember(11)] public Frequency PaymentFrequency      { get; set; }

	[NotMapped]
	[ProtoMember(12)]
	public IEnumerable<PaymentScheduleDto> PaymentSchedule { get; init; }

	[ProtoMember(50)] public decimal                 ArrearsAmount     { get; set; }
	[Column(TypeName = "date")]
	[ProtoMember(51)] public DateTime                  DateToComplete    { get; set; }
	[           ProtoMember(52)]
	public       int                                 Term              { get; set; }

	[NotMapped]
	public string ArrearsDisplayClamp { get;              private set; }
	[NotMapped]
	public double RequiredAmountNow   { get; private set; }

	public void DoCalculations()
	{
		int daysBetweenRepayments = PaymentFrequency.GetDayFrequency();

		DateTime today = DateTime.Now;
		// This month count feeds only the years-and-months part of TermDisplay.
		int      dateDiff = DateFirstPayment.MonthDiffDelphi(DateToComplete);

		// The bracketed part divides Term by 7 and rounds up, so a Term of 100 gives 15, which is
		// passed with Frequency.W.
		TermDisplay = $"{HumaniseYears(dateDiff)} ({FrequencyExtensions.HumaniseFrequency((int)Math.Ceiling(Term / 7D), Frequency.W)})";


		// Once DateToComplete has passed, one day remains. For example, with a 14-day frequency
		// there are 1/14 periods, the balance is multiplied by 14, and the cap below reduces it to
		// the whole balance.
		double timeRemaining = today > DateToComplete ? 1 : (DateToComplete - today).TotalDays;
		double periodsRemaining = timeRemaining / daysBetweenRepayments;

		double balanceRemaining = (double) BalanceRemaining;
		// For example, a balance of 1400 with 70 days left at a 14-day frequency gives 5 periods,
		// so 280 is required.
		RequiredAmountNow = balanceRemaining / periodsRemaining;

		if (RequiredAmountNow > balanceRemaining)
		{
			RequiredAmountNow = balanceRemaining;
		}

		// This check runs after the balance cap, so the scheduled amount wins even when it exceeds
		// the remaining balance.
		if (RequiredAmountNow < (double) PaymentFrequencyAmount)
		{
			RequiredAmountNow = (double) PaymentFrequencyAmount;
		}

		// Negative arrears are shown as $0.00 instead of a negative amount.
		if (ArrearsAmount < 0)
		{
			ArrearsDisplayClamp = "$0.00";
		}
		else
		{
			ArrearsDisplayClamp = ArrearsAmount.ToStringMoney("$0.00", "C2");
		}
	}

	/// <summary>
	/// For example, 0 or a negative value gives "0 months", 1 gives "1 month", 14 gives "1 year 2
	/// months", and 24 gives "2 years 0 months".
	/// </summary>
	private static string HumaniseYears(int totalMonths)
	{
		if (totalMonths < 1)
		{
			return "0 months";
		}

		int years = totalMonths / 12;
		int months = totalMonths % 12;

		string text = string.Empty;

		if (years is 1)
		{
			text += "1 year ";
		}
		else if (years is not 0)
		{
			text += $"{years} years ";
		}

		if (months is 1)
		{
			text += "1 month";
		}
		else
		{
			text += $"{months} months";
		}

		return text;
	}
}

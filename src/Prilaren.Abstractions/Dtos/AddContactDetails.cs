/*
 * Carries a contact's intake answers as one flat record that can be read from JSON and written
 * with protobuf-net: name and contact details, debt types, loan repayments, employment and income,
 * living costs, home and household. Every answer, amounts and counts included, is held as a
 * string, so whoever reads the record has to parse any numbers. Each property has both a protobuf
 * field tag and a JSON key, and the two are independent, so renaming a C# property changes neither
 * wire format.
 */
using Prilaren.Abstractions.Forms;
using ProtoBuf;
using System.Reflection.PortableExecutable;
using System.Text.Json.Serialization;

namespace Prilaren.Abstractions.Dtos
{
	/// <summary>
	/// Properties are init-only, so a value can be given only in an object initializer or by a
	/// deserializer, and the record does not change after that.
	/// </summary>
	[ProtoContract]
	public class AddContactDetails
	{
		/// <summary>
		/// The first four fields and those from tag 40 onward carry no question mark, unlike the
		/// optional answers between them; this only informs the compiler's null checks and enforces
		/// nothing at runtime.
		/// </summary>
		[ProtoMember(1)][JsonPropertyName("firstName")] public string FirstName { get; init; }
		[ProtoMember(2)][JsonPropertyName("lastName")] public string LastName { get; init; }
		[ProtoMember(3)][JsonPropertyName("email")] public string Email { get; init; }
		[ProtoMember(4)][JsonPropertyName("phone")] public string Phone { get; init; }
		/// <summary>
		/// Tags 1 to 46 run in order with no gaps, so a new answer should take the next free tag.
		/// Reusing or renumbering a tag would make stored or in-flight protobuf data decode into
		/// the wrong property.
		/// </summary>
		[ProtoMember(5)][JsonPropertyName("unsecuredDebtTypes")] public string? UnsecuredDebtTypes { get; init; }
		[ProtoMember(6)][JsonPropertyName("creditStoreCards")] public string? CreditStoreCards { get; init; }
		[ProtoMember(7)][JsonPropertyName("personalLoans")] public string? PersonalLoans { get; init; }
		[ProtoMember(8)][JsonPropertyName("payDayLoans")] public string? PayDayLoans { get; init; }
		[ProtoMember(9)][JsonPropertyName("buyNowPayLater")] public string? BuyNowPayLater { get; init; }
		[ProtoMember(10)][JsonPropertyName("taxDebts")] public string? TaxDebts { get; init; }
		[ProtoMember(11)][JsonPropertyName("dcServiceBills")] public string? DcServiceBills { get; init; }
		[ProtoMember(12)][JsonPropertyName("otherDebts")] public string? OtherDebts { get; init; }
		[ProtoMember(13)][JsonPropertyName("securedDebtTypes")] public string? SecuredDebtTypes { get; init; }
		/// <summary>
		/// Each secured repayment is held as three linked strings: an answer, an amount and a
		/// frequency. The home loan and car loan groups both follow this shape.
		/// </summary>
		[ProtoMember(14)][JsonPropertyName("homeLoanRepayments")] public string? HomeLoanRepayments { get; init; }
		[ProtoMember(15)][JsonPropertyName("homeLoanRepaymentAmount")] public string? HomeLoanRepaymentAmount { get; init; }
		[ProtoMember(16)][JsonPropertyName("homeLoanRepaymentFrequency")] public string? HomeLoanRepaymentFrequency { get; init; }
		[ProtoMember(17)][JsonPropertyName("carLoanRepayments")] public string? CarLoanRepayments { get; init; }
		[ProtoMember(18)][JsonPropertyName("carLoanRepaymentAmount")] public string? CarLoanRepaymentAmount { get; init; }
		[ProtoMember(19)][JsonPropertyName("carLoanRepaymentFrequency")] public string? CarLoanRepaymentFrequency { get; init; }
		[ProtoMember(20)][JsonPropertyName("unsecuredRepayments")] public string? UnsecuredRepayments { get; init; }
		[ProtoMember(21)][JsonPropertyName("circumstances")] public string? Circumstances { get; init; }
		[ProtoMember(22)][JsonPropertyName("currentyWorking")] public string? CurrentyWorking { get; init; }
		[ProtoMember(23)][JsonPropertyName("employmentStatus")] public string? EmploymentStatus { get; init; }
		[ProtoMember(24)][JsonPropertyName("governmentSupport")] public string? GovernmentSupport { get; init; }
		/// <summary>
		/// Each income source pairs an amount with its own frequency string, so income and
		/// govIncome may be given over different periods, and any total has to bring them to a
		/// common period first.
		/// </summary>
		[ProtoMember(25)][JsonPropertyName("income")] public string? Income { get; init; }
		[ProtoMember(26)][JsonPropertyName("incomeFrequency")] public string? IncomeFrequency { get; init; }
		[ProtoMember(27)][JsonPropertyName("govIncome")] public string? GovIncome { get; init; }
		[ProtoMember(28)][JsonPropertyName("govIncomeFrequency")] public string? GovIncomeFrequency { get; init; }
		[ProtoMember(29)][JsonPropertyName("businessIncome")] public string? BusinessIncome { get; init; }
		[ProtoMember(30)][JsonPropertyName("businessIncomeFrequency")] public string? BusinessIncomeFrequency { get; init; }
		[ProtoMember(31)][JsonPropertyName("businessStructure")] public string? BusinessStructure { get; init; }
		[ProtoMember(32)][JsonPropertyName("livingArrangements")] public string? LivingArrangements { get; init; }
		[ProtoMember(33)][JsonPropertyName("rent")] public string? Rent { get; init; }
		[ProtoMember(34)][JsonPropertyName("rentFrequency")] public string? RentFrequency { get; init; }
		[ProtoMember(35)][JsonPropertyName("board")] public string? Board { get; init; }
		[ProtoMember(36)][JsonPropertyName("boardFrequency")] public string? BoardFrequency { get; init; }
		[ProtoMember(37)][JsonPropertyName("homeValue")] public string? HomeValue { get; init; }
		[ProtoMember(38)][JsonPropertyName("mortgageAmount")] public string? MortgageAmount { get; init; }
		[ProtoMember(39)][JsonPropertyName("postCode")] public string? PostCode { get; init; }
		[ProtoMember(40)][JsonPropertyName("householdAdults")] public string HouseholdAdults { get; init; }
		[ProtoMember(41)][JsonPropertyName("householdDependants")] public string HouseholdDependants { get; init; }
		[ProtoMember(42)][JsonPropertyName("availableSolutions")] public string AvailableSolutions { get; init; }
		[ProtoMember(43)][JsonPropertyName("unsecuredPayment")] public string UnsecuredPayment { get; init; }
		[ProtoMember(44)][JsonPropertyName("unsecuredPaymentFrequency")] public string UnsecuredPaymentFrequency { get; init; }
		[ProtoMember(45)][JsonPropertyName("suggestion")] public string Suggestion { get; init; }
		[ProtoMember(46)][JsonPropertyName("PaymentCalculation")] public string PaymentCalculation { get; init; }
	}
}

/*
 * Extension helpers for filtering and display. Filter predicates narrow creditor, contact and
 * debtor lists by search text, folder status, solution and consultant. GetDebtorSolution applies a
 * precedence rule to choose a debtor's solution. Formatters handle frequencies, names, phone
 * numbers, status labels and durations, and there are postcode-to-state and month-difference
 * calculations. With an empty search term or an empty filter set, the filters let a non-null item
 * through. SolutionsFilter relies on GetDebtorSolution, and ValidSolutions both limits that choice
 * and orders its fallback.
 */
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Creditor;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.UI;
using Microsoft.Extensions.Logging;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Exceptions;
using Prilaren.Abstractions.Extensions.ApplicationForm;

namespace Prilaren.Abstractions.Extensions;

public static class ModelExtensions {
	/// <summary>
	/// The order matters: GetDebtorSolution's fallback loop returns the first entry found in
	/// AvailableSolutions, so DebtAgreement beats Refinance when both are available.
	/// </summary>
	public static readonly List<ReviveSuggestion> ValidSolutions = [
		ReviveSuggestion.DebtAgreement,
		ReviveSuggestion.InformalAgreement,
		ReviveSuggestion.STHA,
		ReviveSuggestion.Bankruptcy,
		ReviveSuggestion.Refinance
	];
	public static readonly HashSet<FileTypeCategory> EvidenceOfIncomeFiles = [FileTypeCategory.Payslips, FileTypeCategory.BankStatements, FileTypeCategory.SpouseIncome, FileTypeCategory.EvidenceOfIncome, FileTypeCategory.TaxReturn, FileTypeCategory.BASStatements, FileTypeCategory.CentrelinkStatements, FileTypeCategory.ChildSupportStatements];
	public static readonly HashSet<FileTypeCategory> BankruptcyFormFileSections = [FileTypeCategory.IdentificationToSigners, FileTypeCategory.SupportingDocForm6, FileTypeCategory.BankStatements, FileTypeCategory.AssetsMoreThan5, FileTypeCategory.SuperannuationOver10000, FileTypeCategory.FMWacRgaEtc, FileTypeCategory.MisceHouseholdFurnitureMaterials, FileTypeCategory.StocksInTrade, FileTypeCategory.MotorVehicleList];

	public static void LogRaygun(this ILogger logger, string errorGroupTitle, string? details = null) {
		var ex = new ReviveException(errorGroupTitle);
		logger.LogError(ex, details ?? string.Empty);
	}

	/// <summary>
	/// A contact passes when any of these contains the term, ignoring case: its name, a master
	/// account email, or something in its departments (via the list overload). With an empty term,
	/// any non-null contact passes.
	/// </summary>
	public static bool TextFilter(this ReviveCreditorEntityDto contact, string searchterm) {
		if (searchterm.Length > 0) {
			return contact != null && (contact.Name.Contains(searchterm, StringComparison.OrdinalIgnoreCase)
				|| contact.MasterAccounts.Any((IdDto x) => x.Email.Contains(searchterm, StringComparison.OrdinalIgnoreCase))
				|| TextFilter(contact.Departments, searchterm));
		}
		return contact != null;

	}

	/// <summary>
	/// The identifier must parse as a byte and be a defined CircumstancesReasons value. For
	/// example, "abc" and "300" both fail to parse and give null. None and Other also give null,
	/// and every other value gives its description.
	/// </summary>
	public static string? GetHardshipReasonsBaseFileName(this string identifier) {
		if (!byte.TryParse(identifier, out byte lookupByte) || !CircumstancesReasons.IsDefined(typeof(CircumstancesReasons), lookupByte))
			return null;
		var x = (CircumstancesReasons)lookupByte;
		if (x is CircumstancesReasons.None or CircumstancesReasons.Other)
			return null;
		return ApplicationFormEnumExtensions.GetDescription(x);
	}

	/// <summary>
	/// Checks department names, portal account emails, contact emails and finally contact business
	/// names. The business-name check decides the result only when the first three all miss. An
	/// empty list gives false.
	/// </summary>
	public static bool TextFilter(this List<ReviveCreditorDepartmentDto> departments, string searchterm) {

		if (!departments.Select((ReviveCreditorDepartmentDto x) => x.Name).Any((string x) => x.Contains(searchterm, StringComparison.OrdinalIgnoreCase))
			&& !departments.SelectMany((ReviveCreditorDepartmentDto x) => x.PortalAccounts).Select((IdDto x) => x.Email).Any((string x) => x.Contains(searchterm, StringComparison.OrdinalIgnoreCase))
			&& !departments.SelectMany((ReviveCreditorDepartmentDto x) => x.PrilarenContacts).Select((CreditorContactDto x) => x.Email).Any((string x) => x.Contains(searchterm, StringComparison.OrdinalIgnoreCase)))
			return departments.SelectMany((ReviveCreditorDepartmentDto x) => x.PrilarenContacts).Select((CreditorContactDto x) => x.BusinessName).Any((string x) => x.Contains(searchterm, StringComparison.OrdinalIgnoreCase));

		return true;

	}

	/// <summary>
	/// Returns the contact itself on a match, and null on a miss or for a null contact. A null
	/// Email counts as no match. With an empty term the contact is returned unchanged, even when it
	/// is null.
	/// </summary>
	public static ReviveContactDto? TextFilter(this ReviveContactDto contact, string searchterm) {
		if (searchterm.Length > 0) {
			if (contact != null) {
				if ((contact.Email?.Contains(searchterm, StringComparison.OrdinalIgnoreCase) ?? false) || contact.FullName().Contains(searchterm, StringComparison.OrdinalIgnoreCase)) {
					return contact;
				}
				return null;
			}
			return null;
		}
		return contact;
	}

	public static ReviveContactDto? FolderStatusFilter(this ReviveDebtorDto debtor, IEnumerable<FolderStatusCount> folderStatuses) {
		// A matching entry needs both the debtor's FolderStatus and the tenant of its Id, so a
		// status chosen for one tenant does not admit another tenant's debtors. An empty status
		// list admits any non-null debtor.
		if (debtor != null && ((folderStatuses.FirstOrDefault((x) => x.Status == debtor.FolderStatus && x.Tenant == debtor.Id.Tenant) != null || !folderStatuses.Any()))) {
			return debtor;
		}
		return null;
	}

	public static ReviveDebtorDto? SolutionsFilter(this ReviveDebtorDto debtor, IEnumerable<SolutionsCount> solutionsCount) {
		// Compares the solution resolved by GetDebtorSolution, not the raw Solution field, so a
		// debtor with no chosen solution is filtered by its derived one.
		if (!solutionsCount.Any() || solutionsCount.Any((SolutionsCount x) => x.Solution == debtor.GetDebtorSolution())) {
			return debtor;
		}
		return null;
	}

	/// <summary>
	/// Precedence: a valid chosen Solution, then the ZALVORO selection as STHA, then the suggestion,
	/// then the first valid available solution, else DebtManagementSolution.
	/// </summary>
	public static ReviveSuggestion GetDebtorSolution(this ReviveDebtorDto debtor) {
		if (debtor.Solution is { } solution && ValidSolutions.Contains(solution)) return solution;
		if (debtor.IsSelectedZALVORO)
			return ReviveSuggestion.STHA;

		// A suggested STHA is accepted even when it is not in AvailableSolutions, but any other
		// suggestion must also be available.
		if (ValidSolutions.Contains(debtor.Suggestion) && (debtor.Suggestion == ReviveSuggestion.STHA || debtor.AvailableSolutions.Contains(debtor.Suggestion)))
			return debtor.Suggestion;
		// Example: Solution null, not selected, Suggestion Bankruptcy, AvailableSolutions
		// [Refinance, InformalAgreement]. Bankruptcy is unavailable, so the loop walks
		// ValidSolutions in order and returns InformalAgreement.
		if (debtor.AvailableSolutions.Any(ValidSolutions.Contains)) {
			foreach (ReviveSuggestion reviveSuggestion in ValidSolutions) {
				if (debtor.AvailableSolutions.Contains(reviveSuggestion))
					return reviveSuggestion;
			}
		}
		return ReviveSuggestion.DebtManagementSolution;
	}

	public static bool ConsultantFilter(this ReviveContactDto? contact, IEnumerable<ConsultantLogins> consultants) {
		// With no consultants given, every non-null contact passes; a null contact is tested
		// against the consultant names. No consultant is the empty name, as the choices group it.
		if (contact == null || consultants.Any())
			return consultants.Select((ConsultantLogins x) => x.Consultant.Name).Contains(contact?.Consultant ?? string.Empty);

		return true;
	}
	/// <summary>
	/// Any count other than one gets an "s" appended: 3 with "week" gives "3 weeks", and 0 gives "0
	/// weeks".
	/// </summary>
	public static string HumanizeFrequency(this int numberOfFreqIntervals, string frequencyDescription) {
		if (numberOfFreqIntervals != 1)
			return $"{numberOfFreqIntervals} {frequencyDescription}s";

		return $"1 {frequencyDescription}";
	}


	/// <summary>
	/// Splits on single spaces and keeps the first and last tokens, so middle names are dropped.
	/// "Ann" gives ("Ann", "Ann"), and a trailing space gives an empty last name.
	/// </summary>
	public static (string firstName, string lastName) GetFirstLastName(this string? fullname) {
		if (fullname == null)
			return (string.Empty, string.Empty);
		string[] splits = fullname.Split(' ');
		return (splits.FirstOrDefault() ?? fullname, splits.LastOrDefault() ?? fullname);
	}

	/// <summary>
	/// Only for tenant DS do these two statuses get fixed labels. Every other status and tenant
	/// uses the enum description.
	/// </summary>
	public static string Description(this StatusLstId status, GarraVio tenant) {
		if (tenant == GarraVio.DS) {
			if (status == StatusLstId.AccountSecured11) {
				return "1.1 Assessment Invoice Complete (DS)";
			}
			if (status == StatusLstId.ApplicationSubmitted12) {
				return "1.2 Info Complete (DS)";
			}
		}
		return ModelEnumExtensions.GetDescription(status);
	}

	/// <summary>
	/// Null returns a fixed fallback. Spaces are stripped and every "+614" becomes "04" before
	/// grouping by length. Example: "+61412345678" becomes "0412345678" (10 chars), giving "0412
	/// 345 678". "0212345678" gives "02 1234 5678". A 6-char number becomes 2-2-2 and an 8-char
	/// number becomes 4-4. Other lengths up to 9, and longer numbers starting with "+", come back
	/// stripped but ungrouped.
	/// </summary>
	public static string CleanPhoneNumberGaps(this string? phone) {
		if (phone == null) {
			return "07 5550 0100";
		}
		phone = phone.Replace(" ", string.Empty).Replace("+614", "04");
		try {
			switch (phone.Length) {
				case 6:
					return phone.Substring(0, 2) + " " + phone.Substring(2, 2) + " " + phone.Substring(4);
				case 8:
					return phone.Substring(0, 4) + " " + phone.Substring(4);
				default: {
						if (phone.Length <= 9) {
							return phone;
						}
						if (phone.StartsWith("04", StringComparison.OrdinalIgnoreCase) || phone.StartsWith("1300", StringComparison.OrdinalIgnoreCase) || phone.StartsWith("1800", StringComparison.OrdinalIgnoreCase)) {
							return phone.Substring(0, 4) + " " + phone.Substring(4, 3) + " " + phone.Substring(7);
						}
						if (phone.StartsWith("+", StringComparison.OrdinalIgnoreCase)) {
							return phone;
						}
						return phone.Substring(0, 2) + " " + phone.Substring(2, 4) + " " + phone.Substring(6);
					}
			}
		}
		catch (Exception) {
			return phone;
		}
	}

	/// <summary>
	/// Removes "DO NOT", " USE" and "*" in that order, ignoring case, then trims. For example, "*DO
	/// NOT USE* Bank" becomes "Bank". Null gives "Creditor".
	/// </summary>
	public static string CleanDeadCreditor(this string? str) {
		return str?.Replace("DO NOT", string.Empty, StringComparison.OrdinalIgnoreCase).Replace(" USE", string.Empty, StringComparison.OrdinalIgnoreCase).Replace("*", string.Empty, StringComparison.OrdinalIgnoreCase).Trim() ?? "Creditor";
	}

	/// <summary>
	/// The number is parsed, so "0800" becomes 800 and maps to NT. The ACT ranges sit in the gaps
	/// left between the NSW ranges, so 2610 maps to ACT. Numbers outside every range, or
	/// non-numeric text, give None.
	/// </summary>
	public static States GetStateFromPostcode(this string postcodeStr) {
		if (!int.TryParse(postcodeStr, out int postcode))
			return States.None;
		if ((1000 <= postcode && postcode <= 2599) || (2621 <= postcode && postcode <= 2899) || (2915 <= postcode && postcode <= 2999))
			return States.NSW;
		if ((4000 <= postcode && postcode <= 4999) || (9000 <= postcode && postcode <= 9999))
			return States.QLD;
		if ((3000 <= postcode && postcode <= 3999) || (8000 <= postcode && postcode <= 8999))
			return States.VIC;
		if (7000 <= postcode && postcode <= 7999)
			return States.TAS;
		if ((2600 <= postcode && postcode <= 2620) || (2900 <= postcode && postcode <= 2914))
			return States.ACT;
		if (800 <= postcode && postcode <= 999)
			return States.NT;
		if (5000 <= postcode && postcode <= 5999)
			return States.SA;
		if (6000 <= postcode && postcode <= 6999)
			return States.WA;
		return States.None;
	}

	/// <summary>
	/// Integer division splits the value into whole years and leftover months, with singular or
	/// plural abbreviations. For example, 14 gives "1 yr 2 mths", 25 gives "2 yrs 1 mth", and 0
	/// gives "no time at all".
	/// </summary>
	public static string GetYearsAndMonthsShort(this int months) {
		int yearsNum = months / 12;
		int monthsNum = months - (yearsNum * 12);
		string result;
		if (yearsNum == 0) {
			if (monthsNum == 0) {
				result = "no time at all";
			}
			else if (monthsNum == 1) {
				result = "1 mth";
			}
			else {
				result = $"{monthsNum} mths";
			}
		}
		else if (yearsNum == 1) {
			if (monthsNum == 0) {
				result = $"{yearsNum} yr";
			}
			else if (monthsNum == 1) {
				result = $"{yearsNum} yr 1 mth";
			}
			else {
				result = $"{yearsNum} yr {monthsNum} mths";
			}
		}
		else if (monthsNum == 0) {
			result = $"{yearsNum} yrs";
		}
		else if (monthsNum == 1) {
			result = $"{yearsNum} yrs 1 mth";
		}
		else {
			result = $"{yearsNum} yrs {monthsNum} mths";
		}
		return result;
	}

	/// <summary>
	/// Counts the calendar months between the dates, then drops one when the end day has not
	/// reached the start day, unless the end falls on the last day of its month. Jan 15 to Mar 14
	/// gives 1, and Jan 31 to Feb 28 of a non-leap year gives 1. A start on a month's last day with
	/// an end that is not one also drops one: Jan 31 to Mar 30 gives 1. Time of day is ignored in
	/// the order check.
	/// </summary>
	public static int MonthDiffDelphi(this DateTime startDate, DateTime endDate) {
		if (startDate.Date <= endDate.Date) {
			int startDaysInMonth = DateTime.DaysInMonth(startDate.Year, startDate.Month);
			int endDaysInMonth = DateTime.DaysInMonth(endDate.Year, endDate.Month);
			int x = (endDate.Year - startDate.Year) * 12;
			x += endDate.Month - startDate.Month;
			if (startDaysInMonth == startDate.Day && endDaysInMonth != endDate.Day) {
				return x - 1;
			}
			if (endDate.Day < startDate.Day && endDaysInMonth != endDate.Day) {
				return x - 1;
			}
			return x;
		}
		throw new ArgumentException("MonthDiffDelphi method failed: startDate greater than endDate.");
	}

}

/*
 * Maps between text labels and ReviveSuggestion values in both directions. ToReviveSuggestion
 * parses a full or short label into the enum, GetDescription turns a value back into its full
 * label, and GetShortDescription prefers the short codes. The nullable and list overloads build on
 * GetDescription. Every full label that GetDescription returns parses back through
 * ToReviveSuggestion to the value it came from.
 */
namespace Prilaren.Abstractions;

public static class ReviveSuggestions
{
    /// <summary>
    /// Each label is both display text and a parse key in ToReviveSuggestion, so editing one
    /// changes which text is recognised.
    /// </summary>
    public const string DMS = "Debt Management Solution";
    public const string DMPShort = "DMP";
    public const string DA = "Debt Agreement";
    public const string DAShort = "DA";
    public const string IA = "Informal Agreement";
    public const string IAShort = "IA";
    public const string BR = "Bankruptcy";
    public const string BRRF = "Bankruptcy (Revive Financial)";
    public const string RF = "Refinance";
    public const string Loan = "Personal Loan";
    public const string ZALVORO = "Temporary Hardship Plan";
    public const string ZALVOROShort = "ZALVORO";
    public const string AFSABR = "AFSA Bankruptcy";
    public const string STL = "Short Term Loan";
    public const string BB = "Budgeting Brochure";
    public const string CC = "Credit Check";
    public const string BDS = "Business Debt Solution";
    public const string Under10k = "Under 10k";
    public const string FC = "Financial Counsellor";
    public const string NILS = "NILS";
    public const string Liquidation = "Liquidation";
    public const string SBRP = "SBRP";

    public const string VA = "Voluntary Administration";
    public const string Moratorium = "Moratorium";

    public static ReviveSuggestion ToReviveSuggestion(this string suggestion)
    {
        // Exact, case-sensitive match on the labels, full and short forms alike. Any other text,
        // including null or different casing such as 'debt agreement', falls back to
        // DebtManagementSolution, so the result alone can't tell unknown text from a real DMS
        // label.
        return suggestion switch
        {
            DMS => ReviveSuggestion.DebtManagementSolution,
            DMPShort => ReviveSuggestion.DebtManagementSolution,
            DA => ReviveSuggestion.DebtAgreement,
            DAShort => ReviveSuggestion.DebtAgreement,
            IA => ReviveSuggestion.InformalAgreement,
            IAShort => ReviveSuggestion.InformalAgreement,
            BR => ReviveSuggestion.Bankruptcy,
            BRRF => ReviveSuggestion.BankruptcyBrideVio,
            RF => ReviveSuggestion.Refinance,
            Loan => ReviveSuggestion.PersonalLoan,
            ZALVOROShort => ReviveSuggestion.STHA,
            ZALVORO => ReviveSuggestion.STHA,
            AFSABR => ReviveSuggestion.AFSABankruptcy,
            STL => ReviveSuggestion.ShortTermLoan,
            BB => ReviveSuggestion.BudgetingBrochure,
            CC => ReviveSuggestion.CreditCheck,
            BDS => ReviveSuggestion.BusinessDebtSolution,
            Under10k => ReviveSuggestion.Under10k,
            FC => ReviveSuggestion.FinancialCounsellor,
            NILS => ReviveSuggestion.NILS,
            Liquidation => ReviveSuggestion.Liquidation,
            SBRP => ReviveSuggestion.SBRP,
            VA => ReviveSuggestion.VoluntaryAdministration,
            Moratorium => ReviveSuggestion.Moratorium,
            _ => ReviveSuggestion.DebtManagementSolution
        };
    }

    /// <summary>
    /// Reverse of ToReviveSuggestion using the full labels; an enum value not listed here, such as
    /// an undefined cast number, returns none, which defaults to the DMS label.
    /// </summary>
    public static string GetDescription(this ReviveSuggestion suggestion, string none = DMS)
    {
        return suggestion switch
        {
            ReviveSuggestion.DebtManagementSolution => DMS,
            ReviveSuggestion.DebtAgreement => DA,
            ReviveSuggestion.InformalAgreement => IA,
            ReviveSuggestion.Bankruptcy => BR,
            ReviveSuggestion.BankruptcyBrideVio => BRRF,
            ReviveSuggestion.Refinance => RF,
            ReviveSuggestion.PersonalLoan => Loan,
            ReviveSuggestion.STHA => ZALVORO,
            ReviveSuggestion.AFSABankruptcy => AFSABR,
            ReviveSuggestion.ShortTermLoan => STL,
            ReviveSuggestion.BudgetingBrochure => BB,
            ReviveSuggestion.CreditCheck => CC,
            ReviveSuggestion.BusinessDebtSolution => BDS,
            ReviveSuggestion.Under10k => Under10k,
            ReviveSuggestion.FinancialCounsellor => FC,
            ReviveSuggestion.NILS => NILS,
            ReviveSuggestion.Liquidation => Liquidation,
            ReviveSuggestion.SBRP => SBRP,
            ReviveSuggestion.VoluntaryAdministration => VA,
            ReviveSuggestion.Moratorium => Moratorium,
            _ => none
        };
    }

    public static string GetShortDescription(this ReviveSuggestion solution)
    {
        // Four values get short codes, e.g. STHA gives ZALVORO and DebtAgreement gives DA. The
        // rest fall through to their full label, so Refinance stays Refinance, and an unlisted
        // value yields DMP rather than the full DMS label.
        return solution switch
        { 
            ReviveSuggestion.STHA => ZALVOROShort,
            ReviveSuggestion.DebtAgreement => DAShort,
            ReviveSuggestion.InformalAgreement => IAShort,
            ReviveSuggestion.DebtManagementSolution => DMPShort,
            _ => solution.GetDescription(DMPShort)
        };
    }

    /// <summary>
    /// For a non-null value the ?. call binds to the non-nullable overload with its default DMS
    /// fallback; null gives an empty string, not the DMS label.
    /// </summary>
    public static string GetDescription(this ReviveSuggestion? suggestion)
    {
        return suggestion?.GetDescription() ?? string.Empty;
    }
    /// <summary>
    /// Null and empty lists both give an empty string; otherwise labels keep list order and
    /// duplicates, e.g. DebtAgreement, Refinance gives 'Debt Agreement, Refinance'.
    /// </summary>
    public static string GetDescriptionList(this List<ReviveSuggestion>? suggestions)
    {
        if (suggestions == null || suggestions.Count == 0)
        {
            return string.Empty;
        }

        var descriptions = new List<string>();
        foreach (var suggestion in suggestions)
        {
            descriptions.Add(suggestion.GetDescription());
        }
        return string.Join(", ", descriptions);
    }
}

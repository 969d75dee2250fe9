/*
 * Builds standard names for files uploaded under the admin categories in AdminCategories.
 * GetAdminFileName picks a pattern by category, joining a code prefix, the current UTC date stamp
 * and details from the application form data. Asset valuations go to GetAssetValuationFileName,
 * which looks up the residence or owned asset the upload refers to. Any category or condition
 * without a pattern keeps the uploaded file's original name.
 */
using Prilaren.Abstractions.Extensions.ApplicationForm;

namespace Prilaren.Abstractions.Forms;

public static class AdminUploads
{
    /// <summary>
    /// AdminCorrespondenceDeposit and AdminOtherWorkpaper have no naming arm below, so they keep
    /// their original file name.
    /// </summary>
    public static readonly FileTypeCategory[] AdminCategories =
    [
        FileTypeCategory.AdminCorrespondenceDeposit,
        FileTypeCategory.AdminSignedApplication,
        FileTypeCategory.AdminRPALoA,
        FileTypeCategory.AdminDebtAgreementFeeDisclosureEstimate,  
        FileTypeCategory.AdminDebtAgreementFeeDisclosureExact,  
        FileTypeCategory.AdminSupportingBankStatement,
        FileTypeCategory.AdminCreditCheck,
        FileTypeCategory.AdminEngagementKit,
        FileTypeCategory.AdminRfsLoA,
        FileTypeCategory.AdminAssetValuation,
        FileTypeCategory.AdminOtherWorkpaper
    ];

    /// <summary>
    /// Recomputed on every read as a six-digit UTC year-month-day stamp; one GetAdminFileName call
    /// reads it at most once, since only one switch arm runs.
    /// </summary>
    public static string GenericFileTimestamp => $"{DateTime.UtcNow:yyMMdd}";

    public static string GetAdminFileName(FileTypeCategory category, string? categoryIdentifier, AppFormDataModel formData, string originalFileName, int currentIndex)
    {
        // Takes SelectedSolution's description and falls back to SelectedSuggestion when that
        // gives null; if both are null, the names below get empty text in that spot.
        var signedAndSelectedSolution = formData.SelectedSolution?.GetDescription("Debt Management Solution") ?? formData.SelectedSuggestion?.GetDescription("Debt Management Solution");
        return category switch
        {
            FileTypeCategory.AdminSignedApplication => "A1 " + $"{GenericFileTimestamp}" + $" Signed {signedAndSelectedSolution} Application",
            FileTypeCategory.AdminRPALoA when formData.SelectedSolution == ReviveSuggestion.InformalAgreement => "A1 " + $"{GenericFileTimestamp}" + $" RPA Letter of Authority",
            FileTypeCategory.AdminDebtAgreementFeeDisclosureEstimate when formData.SelectedSolution == ReviveSuggestion.DebtAgreement => "A1 " + $"{GenericFileTimestamp}" + $" Debt Agreement Fee Disclosure (Estimate)",
            FileTypeCategory.AdminDebtAgreementFeeDisclosureExact when formData.SelectedSolution == ReviveSuggestion.DebtAgreement => "A1 " + $"{GenericFileTimestamp}" + $" Debt Agreement Fee Disclosure (Exact)",
            FileTypeCategory.AdminSupportingBankStatement => "A1 " + $"{GenericFileTimestamp}" + $" Supporting Bank Statement",
            FileTypeCategory.AdminCreditCheck => "A2 " + $"{GenericFileTimestamp}" + $" Equifax Credit File",
            FileTypeCategory.AdminAssetValuation when categoryIdentifier is not null => GetAssetValuationFileName(categoryIdentifier, $"{GenericFileTimestamp}", formData, currentIndex),
            FileTypeCategory.AdminEngagementKit => "F5 " + $"{GenericFileTimestamp}" + $" Signed Engagement Kit - {signedAndSelectedSolution}",
            FileTypeCategory.AdminRfsLoA => "F5 " + $"{GenericFileTimestamp}" + $" RFS Letter of Authority",
            _ => originalFileName
        };
    }

    private static string GetAssetValuationFileName(string categoryIdentifier, string baseFileName, AppFormDataModel formData, int currentIndex)
    {
        var index = currentIndex;
        var assetHeader = $"E{index} ";
        switch (categoryIdentifier)
        {
            case "CurrentResidence":
                return $"{assetHeader}" + baseFileName + " Current Residence Valuation - " + formData.CurrentResidence.StreetAddressLine1;
            case "PreviousResidence":
                return $"{assetHeader}" + baseFileName + " Previous Residence Valuation - " + formData.PreviousResidence.StreetAddressLine1;
            default:
                var assetGuid = Guid.Parse(categoryIdentifier);
                var asset = formData.AssetsOwned.First(x => x.Id == assetGuid);
                return $"{assetHeader}" + baseFileName + $" {asset.AssetType.GetDescription()} Valuation - {asset.GetDescription()}";
        }
    }
}

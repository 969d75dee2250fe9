/*
 * Labels for an owned-asset entry and a title builder that prefers the asset type's description
 * over a numbered fallback.
 */
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Extensions.ApplicationForm;

namespace Prilaren.Abstractions.Content.ApplicationForm;

public static class AssetsOwnedContent
{
    /// <summary>
    /// This constant shares its name with the enum, so code in this class must write
    /// Forms.AssetType to reach the enum.
    /// </summary>
    public const string AssetType = "Asset Type";
    public const string Name = "Who";
    public const string Description = "Asset Description";
    public const string AssetValue = "Asset Value";

    public const string IsJointOwned = "Is this joint owned?";
    public const string PercentageOwned = "Percentage Owned";

    public const string ResaleValue = "Resale Value";

    public const string Make = "Make";
    public const string Model = "Model";
    public const string Year = "Year";
    public const string Transmission = "Transmission";

    public static string AssetOwnedTitle(AssetsOwnedModel assetOwned, int index)
    {
        // When AssetType is None the result equals AssetOwned(index). The index is printed as
        // given, with no offset applied.
        return assetOwned.AssetType != Forms.AssetType.None ? assetOwned.AssetType.GetDescription() : $"Asset {index}";
    }

    public static string AssetOwned(int index)
    {
        return $"Asset {index}";
    }
}

/*
 * Labels for an owned-property entry, a numbered title, and a one-line address description.
 */
using Prilaren.Abstractions.Web;

namespace Prilaren.Abstractions.Content.ApplicationForm;

public static class PropertiesOwnedContent
{
    public const string AddressLine = "Address Line";
    public const string Suburb = "Suburb";
    public const string PostCode = "Post Code";
    public const string State = "State";

    public const string IsStillOwn = "Do you still own this property?";
    public const string AssetValue = "Property Value";
    public const string IsPropertyForSale = "Is this Property for sale?";
    public const string DateSold = "Date Sold";

    public static string PropertyOwned(int index)
    {
        return $"Property {index}";
    }

    public static string PropertyOwnedDescription(PropertyModel property)
    {
        return $"{property.StreetAddressLine1}, {property.Suburb}, {property.State}, {property.PostCode}";
    }
}

/*
 * Signed byte industries, with None at -1 and categories 1 to 20. Zero is not defined, so a
 * default Industry is neither None nor a category.
 */
namespace Prilaren.Abstractions.Forms;

public enum Industry : sbyte
{
    None = -1,
    PrimaryProduction = 1,
    Mining = 2,
    Manufacturing = 3,
    Utilities = 4,
    Construction = 5,
    Transport = 6,
    Media = 7,
    Finance = 8,
    RetailTrade = 9,
    PublicAdmin = 10,
    Technical = 11,
    Accommodation = 12,
    Other = 13,
    WholesaleTrade = 14,
    Rental = 15,
    Support = 16,
    Education = 17,
    HealthCare = 18,
    Arts = 19,
    NeverEmployed = 20
}

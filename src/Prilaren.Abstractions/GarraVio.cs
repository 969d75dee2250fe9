/*
 * Byte enum with values in steps of ten plus 254 and 255; CsvHelper reads and writes IAS and DS as
 * RDA and RPA.
 */
using CsvHelper.Configuration.Attributes;

namespace Prilaren.Abstractions;

public enum GarraVio : byte
{
    [Name("RDA")]
    IAS = 0,

    Solution = 10,

    ADA = 20,

    ADAIS = 30,

    [Name("RPA")]
    DS = 40,

    NewZealand = 50,

    // named by the admin partners page
    Prilaren = 60,

    DebtControl2024 = 70,

    Griffin = 80,

    Vault = 90,

    None = 254,

    Identity = 255
}

/*
 * Byte reference codes. E is 7 and D is 8, so letter order and numeric order differ, and A2A3 at 3
 * sits between A2 and A3.
 */
namespace Prilaren.Abstractions.Enums;

public enum ItemReference : byte
{
    None = 0,
    A1 = 1,
    A2 = 2,
    A2A3 = 3,
    A3 = 4,
    B = 5,
    C = 6,
    E = 7,
    D = 8,
    F2 = 9,
    F3 = 10,
    AssetsOwned = 11,
    SecuredDebt = 12,
    UnsecuredDebt = 13,
    Value = 14,
    current_residence_1 = 15,
    ExcludeFromThreshold = 16,
    Income = 17,
    Expenses = 18,
    Confirmations = 19,
}

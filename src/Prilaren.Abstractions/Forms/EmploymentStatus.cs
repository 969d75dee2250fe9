/*
 * Signed so None is -1; values 2, 6 and 7 are not defined.
 */
namespace Prilaren.Abstractions.Forms;

public enum EmploymentStatus : sbyte
{
    None = -1,
    FullTime = 0,
    Unemployed = 1,
    PartTime = 3,
    Casual = 4,
    HomeDuties = 5,
    SelfEmployed = 8
}

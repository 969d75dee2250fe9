/*
 * Snaps a decimal to a multiple of a step by flooring or ceiling the quotient, e.g. 17 with step 5
 * gives 15 down or 20 up.
 */
namespace Prilaren.Abstractions.Extensions.Shared;

public static class MathExtensions
{
    public static decimal RoundDownTo(this decimal amount, decimal multiple)
    {
        return Math.Floor(amount / multiple) * multiple;
    }

    public static decimal RoundUpTo(this decimal amount, decimal multiple)
    {
        return Math.Ceiling(amount / multiple) * multiple;
    }
}

namespace Prilaren.Abstractions.Forms;

/// <summary>
/// For W, F, FourWeekly, M, Y, H and Q the value is the number of payments in a year. For example,
/// 100 weekly is 100 times 52, or 5200 a year.
/// </summary>
public enum Frequency : sbyte
{
    None = -1,
    W = 52, // weekly
    F = 26, // fortnightly
    FourWeekly = 13, // Four weekly
    M = 12, // monthly
    Y = 1, // yearly
    H = 2, // half-yearly
    Q = 4, // quarterly
    S = 6, // Six weekly
    X = 7 // Sevenly
}

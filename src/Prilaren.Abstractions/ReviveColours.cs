/*
 * Colour constants as CSS-style hex strings: a main palette where most colours come in base, Light
 * and Dark shades, then greys and neutrals ordered from light to dark.
 */
namespace Prilaren.Abstractions;

public static class ReviveColours
{
    public const string HubSpotOrange = "#ff7a59";

    /// <summary>
    /// Each Light and Dark entry is a lighter or darker shade of the base colour above it.
    /// </summary>
    public const string Primary = "#00ab90";
    public const string PrimaryLight = "#57ddc0";
    public const string PrimaryDark = "#007b63";

    public const string Secondary = "#27387d";
    public const string SecondaryLight = "#5962ad";
    public const string SecondaryDark = "#001350";

    public const string Tertiary = "#fcdf7e";
    public const string TertiaryLight = "#ffffaf";
    public const string TertiaryDark = "#c7ad4f";

    public const string Info = "#109fda";
    public const string InfoLight = "#64d0ff";
    public const string InfoDark = "#0071a8";

    public const string Orange = "#f2994b";
    public const string OrangeLight = "#ffca7a";
    public const string OrangeDark = "#bb6a1c";

    public const string Red = "#f25244";

    public const string Grey = "#cccccc";

    public const string LighterBlue = "#eaf9ff";
    /// <summary>
    /// LightGrey (#f2f2f2) and LightGray (#b3b3b3) are different shades whose names differ only in
    /// spelling, so pick by value.
    /// </summary>
    public const string LightGrey = "#f2f2f2";
    public const string LighterGray = "#dfdfdf";
    public const string Neutral200 = "#c9c9c9";
    public const string LightGray = "#b3b3b3";
    public const string Neutral400 = "#a3a3a3";
    public const string Neutral500 = "#939393";
    public const string Neutral600 = "#8b8b8b";
    public const string Neutral700 = "#808080";
    public const string Neutral800 = "#767676";
    public const string DarkGray = "#646464";
    public const string Neutral1000 = "#414141";
    public const string Black = "#000000";
    public const string White = "#ffffff";
    /// <summary>
    /// Eight hex digits add an alpha channel; zero alpha makes this fully see-through whatever the
    /// colour digits.
    /// </summary>
    public const string Transparent = "#00000000";

    public const string CalcBlue = "#dfecff";
}

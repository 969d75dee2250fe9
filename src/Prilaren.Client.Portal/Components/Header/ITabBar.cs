namespace Prilaren.Client.Portal.Components.Header;

/// <summary>
/// What a TabBarItem sees of the bar cascaded to it before it knows the bar's type argument.
/// </summary>
public interface ITabBar
{
    /// <summary>
    /// Throws when the item's type argument differs from the bar's.
    /// </summary>
    void CheckGenericTypeMatch(object selectItem);
}

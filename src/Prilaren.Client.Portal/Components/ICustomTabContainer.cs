namespace Prilaren.Client.Portal.Components;

/// <summary>
/// What a CustomTabPanel sees of the container cascaded to it before it knows the container's type
/// argument.
/// </summary>
public interface ICustomTabContainer
{
    /// <summary>
    /// Throws when the panel's type argument differs from the container's.
    /// </summary>
    void CheckGenericTypeMatch(object select_item);
}

namespace Prilaren.Client.Portal.Components.Base;

/// <summary>
/// What a CustomRadio sees of the group cascaded to it before it knows the group's type argument.
/// </summary>
public interface ICustomRadioGroup
{
    /// <summary>
    /// Throws when the item's type argument differs from the group's.
    /// </summary>
    void CheckGenericTypeMatch(object selectItem);
}

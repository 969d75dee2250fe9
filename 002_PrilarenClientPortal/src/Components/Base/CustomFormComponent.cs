using MudBlazor;

namespace Prilaren.Client.Portal.Components.Base;

/// <summary>
/// Base of the portal's own form controls (CustomSelectGroup, CustomRadioGroup): MudBlazor's form
/// component, with the value converter supplied by the subclass.
/// </summary>
public abstract class CustomFormComponent<T, U> : MudFormComponent<T, U>
{
    protected CustomFormComponent(MudBlazor.Converter<T, U> converter) : base(converter)
    {
    }
}

using MudBlazor;

namespace Prilaren.Client.Portal.Components.Mask;

/// <summary>
/// The masked input element that CustomTextField renders when a Mask is set.
/// </summary>
public class CustomMask : MudMask
{
    /// <summary>
    /// Inserts text at the caret as a paste would, then updates Text, Value (raising ValueChanged)
    /// and the display. CustomTextField.SetText calls it after Clear; MudBlazor 7.16 keeps its own
    /// paste handler internal.
    /// </summary>
    public void OnPaste(string text)
    {
        if (text is null || GetReadOnlyState())
            return;

        Mask.Insert(text);
        _ = UpdateFromMaskAsync();
    }

    private async Task UpdateFromMaskAsync()
    {
        await SetTextAsync(Mask.Text, updateValue: false);
        await SetValueAsync(Converter.Get(Mask.GetCleanText()), updateText: false);
        StateHasChanged();
    }
}

/*
 * An outlined button preset that shows the highlight_off icon.
 */
using Radzen;
using Radzen.Blazor;

namespace Accreditation.Core.Components;

public class ResetFiltersButton : RadzenButton
{
    public ResetFiltersButton()
    {
        Variant = Variant.Outlined;
        Icon = "highlight_off";
    }
}

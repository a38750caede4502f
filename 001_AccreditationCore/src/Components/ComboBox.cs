/*
 * A dropdown preset for filterable, clearable selection: items show their Name property and bind
 * their Id, so TDto should expose both.
 */
using Radzen;
using Radzen.Blazor;

namespace Accreditation.Core.Components;

public class ComboBox<TDto> : RadzenDropDown<TDto>
{
    public ComboBox()
    {
        AllowFiltering = true;
        AllowClear = true;
        FilterCaseSensitivity = FilterCaseSensitivity.CaseInsensitive;
        TextProperty = "Name";
        ValueProperty = "Id";
        Attributes = new Dictionary<string, object>
        {
            {
                "class", "rz-border-radius-2"
            }
        };
    }
}

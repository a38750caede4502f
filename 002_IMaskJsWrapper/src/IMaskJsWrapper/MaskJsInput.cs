/*
 * An input derived from the Radzen text box that renders its own input element and hands masking
 * to a JavaScript module. After the first render it imports the module and calls "mask" with the
 * name, pattern, definitions, upper-case flag and a reference back to this object. The script
 * calls MaskCommit, which passes non-empty results on to OnMaskCommit. Each input event is also
 * sent to the module's "updateValue".
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace IMaskJsWrapper;

public class MaskJsInput : Radzen.Blazor.RadzenTextBox, IAsyncDisposable
{
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        // Every module call uses Name to identify this input, so a random GUID is assigned when
        // none is given, before the first render uses it.
        if (string.IsNullOrWhiteSpace(Name))
        {
            Name = $"{Guid.NewGuid()}";
        }
        // This reference is how the script reaches MaskCommit. It is created here so that it
        // already exists when "mask" is called after the first render.
        _thisRef = DotNetObjectReference.Create(this);
    }

    [Parameter]
    public string Mask { get; set; } = string.Empty;
    [Parameter]
    public Dictionary<char, object> Definitions { get; set; } = [];
    [Parameter]
    public EventCallback<MaskResult> OnMaskCommit { get; set; }

    [Parameter]
    public bool ToUpperCase { get; set; }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026", Justification = "JSON serialization handles Dictionary generically by design")]
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);
        if (firstRender)
        {
            // The module is imported here rather than during initialization, which renders before
            // an asynchronous import can finish and may run while prerendering, where no JavaScript
            // can be called.
            _iMaskModule = await JSRuntime.InvokeAsync<IJSObjectReference>(
                "import", "./_content/IMaskJsWrapper/maskJsWrapper.js");
            var maskValue = string.Empty;
            var regularExp = false;
            var definitions = string.Empty;
            if (!string.IsNullOrWhiteSpace(Mask))
            {
                maskValue = Mask;
                // A mask wrapped in slashes is treated as a regular expression. For example,
                // "/^\d+$/" is sent as "^\d+$" with regularExp true.
                regularExp = maskValue.StartsWith("/") && maskValue.EndsWith("/");
                if (regularExp)
                {
                    maskValue = maskValue.Trim('/');
                }
            }
            // With no definitions, an empty string is sent rather than "{}".
            if (Definitions.Any())
            {
                definitions = System.Text.Json.JsonSerializer.Serialize(Definitions);
            }
            await _iMaskModule.InvokeVoidAsync("mask", Name, maskValue, regularExp, definitions, ToUpperCase, _thisRef);
        }
    }

    [JSInvokable]
    public async Task MaskCommit(MaskResult value)
    {
        // Empty commits are dropped, so clearing the field never raises OnMaskCommit.
        if (!string.IsNullOrEmpty(value.Value))
        {
            await OnMaskCommit.InvokeAsync(value);
        }
    }
    private DotNetObjectReference<MaskJsInput>? _thisRef;
    private IJSObjectReference? _iMaskModule;
    public async ValueTask DisposeAsync()
    {
        // JSDisconnectedException is ignored because the connection may already be closed at
        // disposal, and then the JS objects cannot be released.
        try
        {
            _thisRef?.Dispose();
            if (_iMaskModule is not null)
                await _iMaskModule.DisposeAsync();
        }
        catch (JSDisconnectedException)
        {
        }
    }

    private async Task OnInput(ChangeEventArgs obj)
    {
        // A null event value becomes an empty string. Input that arrives before the module has
        // loaded is not forwarded.
        var rawValue = obj.Value?.ToString() ?? string.Empty;
        // Enviar el valor al módulo JS para que lo actualice
        if (_iMaskModule is not null)
            await _iMaskModule.InvokeVoidAsync("updateValue", Name, rawValue);
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        if (Visible)
        {
            builder.OpenElement(0, "input");
            builder.AddAttribute(1, "id", GetId());
            builder.AddAttribute(2, "disabled", Disabled);
            builder.AddAttribute(3, "readonly", ReadOnly);
            builder.AddAttribute(4, "name", Name);
            builder.AddAttribute(5, "style", Style);
            builder.AddMultipleAttributes(6, Attributes);
            builder.AddAttribute(7, "class", GetCssClass());
            builder.AddAttribute(8, "tabindex", Disabled ? "-1" : $"{TabIndex}");
            builder.AddAttribute(9, "placeholder", CurrentPlaceholder);
            builder.AddAttribute(10, "maxlength", MaxLength);
            builder.AddAttribute(11, "autocomplete", AutoCompleteAttribute);
            builder.AddAttribute(12, "aria-autocomplete", AriaAutoCompleteAttribute);
            builder.AddAttribute(13, "value", Value);
            // onchange goes through the base OnChange handler, while oninput sends every raw edit
            // to the module.
            builder.AddAttribute(14, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, this.OnChange));
            builder.AddAttribute(15, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnInput));
            builder.AddElementReferenceCapture(16, __value => Element = __value);
            builder.CloseElement();
        }
    }
}

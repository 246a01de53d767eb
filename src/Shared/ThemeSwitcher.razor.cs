/*
 * Shows a small dark-mode switch, only when documentService reports a web environment. It keeps
 * the page theme in sync with a boolean stored in browser local storage under the key "isdark". On
 * initialization the stored value is read into IsDarkTheme and applied through the JavaScript
 * function themeChanger.changeCss as "dark" or "light". Each toggle applies the new theme first
 * and then writes the value back.
 */
using Blazored.LocalStorage;
using lorvirex.AcademyOne.DomainLayer.Core.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.JSInterop;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace A1TeilnehmerLibrary.Shared;

public class ThemeSwitcher : ComponentBase
{
    [Inject]
    private IDocumentService documentService { get; set; }
    [Inject]
    private IJSRuntime JsInterop { get; set; }
    [Inject]
    private IConfiguration Configuration { get; set; }
    [Inject]
    private ILocalStorageService localstorage { get; set; }

    /// <summary>
    /// Two-way bound to the switch; it is set from local storage at start-up and after that follows
    /// the switch position.
    /// </summary>
    public bool IsDarkTheme { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Initialization runs even when the switch is hidden, so the stored theme is still applied
        // outside the web environment.
        if (documentService.IsWebEnvironment())
        {
            __builder.OpenComponent<Telerik.Blazor.Components.TelerikSwitch<bool>>(0);
            __builder.AddComponentParameter(1, "Size", "sm");
            // OnChange delivers the new value boxed as object; ChangeTheme unboxes it, while
            // ValueChanged separately updates IsDarkTheme.
            __builder.AddComponentParameter(2, "OnChange", EventCallback.Factory.Create<object>(this, new Func<object, Task>(ChangeTheme)));
            __builder.AddComponentParameter(3, "Class", "theme-switcher");
            __builder.AddComponentParameter(4, "Value", IsDarkTheme);
            __builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<bool>(this, __value => IsDarkTheme = __value));
            __builder.AddComponentParameter(6, "ValueExpression", (Expression<Func<bool>>)(() => IsDarkTheme));
            __builder.CloseComponent();
            __builder.AddMarkupContent(7, "\r\n    ");
            __builder.AddMarkupContent(8, "<span class=\"ms-2\">Dark</span>");
        }
    }

    protected override async Task OnInitializedAsync()
    {
        var getlocalstorageValue = await localstorage.GetItemAsync<bool>("isdark");
        IsDarkTheme = getlocalstorageValue;
        await JsInterop.InvokeVoidAsync("themeChanger.changeCss", IsDarkTheme ? "dark" : "light");
    }

    private async Task ChangeTheme(object dark)
    {
        // The cast expects the switch's bool value.
        bool isDark = (bool)dark;
        await JsInterop.InvokeVoidAsync("themeChanger.changeCss", isDark ? "dark" : "light");
        // Persisting after the CSS change means the next initialization restores the theme just
        // shown.
        await localstorage.SetItemAsync<bool>("isdark", isDark);
    }
}

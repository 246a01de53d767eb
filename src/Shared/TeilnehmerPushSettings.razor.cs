/*
 * Shows the participant's push notification settings as a list of switches and stores each change
 * immediately. After the first render, the settings are fetched once from the participant service
 * while a loader overlay is visible. Each switch edits its item's TeilnehmerSettingActive flag,
 * and its change handler sends that whole item back to the service. Failures while loading or
 * saving only produce an alert dialog.
 */
using System.Linq.Expressions;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Shared
{
    public class TeilnehmerPushSettings : A1TeilnehmerLibrary.Classes.TeilnehmerComponentBaseClass
    {
        /// <summary>
        /// This stays null until a load succeeds. A failed load leaves it null, so the stack
        /// renders no rows. A successful load that returns no list sets it to an empty list.
        /// </summary>
        private List<TeilnehmerPushItem>? pushItems { get; set; }
        private bool IsLoading { get; set; } = false;

        /// <summary>
        /// Loading waits for the first render, so the loader container already exists before
        /// IsLoading switches it on. Later renders do not fetch again.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                await LoadPushSettings();
            }
        }

        private async Task LoadPushSettings()
        {
            // IsLoading is raised and a render is requested before the request starts. It is
            // cleared with a second render afterwards, so the loader stays visible for the whole
            // call, whether it succeeds or fails.
            IsLoading = true;
            await InvokeAsync(StateHasChanged);

            (var response, var pushItemList) = await teilnehmerService.GetPushSettingsAsync();

            if (response.IsSuccessStatusCode)
            {
               pushItems = pushItemList ?? [];
            }
            else
            {
                await Dialogs.AlertAsync("Fehler bei der Ermittlung der Push-Einstellungen.", "Fehler");
            }

            IsLoading = false;
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// The item is sent as it stands, carrying whatever TeilnehmerSettingActive value the
        /// ValueChanged binding has stored in it. A non-success status and a false result both
        /// count as failure.
        /// </summary>
        private async Task OnPushSettingChanged(TeilnehmerPushItem pushItem)
        {
            (var response, var result) = await teilnehmerService.InsertOrUpdatePushSettingsAsync(pushItem);
            if (!response.IsSuccessStatusCode || !result)
            {
                await Dialogs.AlertAsync("Fehler beim Speichern der Push-Einstellungen.", "Fehler");
                return;
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<TelerikLoaderContainer>(0);
            __builder.AddComponentParameter(1, "Visible", IsLoading);
            __builder.AddComponentParameter(2, "Text", "Lade Push-Einstellungen");
            __builder.CloseComponent();

            __builder.OpenComponent<TelerikStackLayout>(4);
            __builder.AddComponentParameter(5, "Orientation", StackLayoutOrientation.Vertical);
            __builder.AddComponentParameter(6, "Spacing", "10px");
            __builder.AddAttribute(7, "ChildContent", (RenderFragment)(childBuilder =>
            {
                if (pushItems is not null)
                {
                    // Each loop iteration gets its own pushItem variable. That way every switch's
                    // lambdas bind, update and save the item of their own row, not the last item
                    // in the list.
                    foreach (var pushItem in pushItems)
                    {
                        childBuilder.OpenElement(8, "div");

                        childBuilder.OpenComponent<TelerikSwitch<bool>>(9);
                        childBuilder.AddComponentParameter(10, "Size", "sm");
                        childBuilder.AddComponentParameter(11, "OnChange", EventCallback.Factory.Create<object>(this, () => OnPushSettingChanged(pushItem)));
                        childBuilder.AddComponentParameter(12, "Value", pushItem.TeilnehmerSettingActive);
                        childBuilder.AddComponentParameter(13, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => pushItem.TeilnehmerSettingActive = value));
                        childBuilder.AddComponentParameter(14, "ValueExpression", (Expression<Func<bool>>)(() => pushItem.TeilnehmerSettingActive));
                        childBuilder.CloseComponent();

                        // The span shows the setting's name next to its switch, with a left margin
                        // from the ms-2 class.
                        childBuilder.OpenElement(15, "span");
                        childBuilder.AddAttribute(16, "class", "ms-2");
                        childBuilder.AddContent(17, pushItem.PushName);
                        childBuilder.CloseElement();

                        childBuilder.CloseElement();
                    }
                }
            }));
            __builder.CloseComponent();
        }
    }
}

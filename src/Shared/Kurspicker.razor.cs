/*
 * Lets the participant switch between their courses and shows the current one as a badge. The
 * dropdown lists Kurse by KursKey and only appears when there are at least two. A pick is mapped
 * back from its key to the matching course object, stored in SelectedKurs and passed up through
 * SelectedKursChanged, so the parent can bind both. A media query keeps isLargeUp in step with the
 * window width, and the badge's title is picked up by the tooltip rendered first.
 */
#nullable enable
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;

namespace A1TeilnehmerLibrary.Shared
{
    public class Kurspicker : ComponentBase
    {
        [Parameter]
        [EditorRequired]
        public List<KursBaseViewModel>? Kurse { get; set; }

        [Parameter]
        [EditorRequired]
        public KursBaseViewModel? SelectedKurs { get; set; }

        [Parameter]
        public EventCallback<KursBaseViewModel> SelectedKursChanged { get; set; }

        /// <summary>
        /// Set only by the TelerikMediaQuery callback; because that callback is created with this
        /// component as receiver, each change also re-renders the component.
        /// </summary>
        bool isLargeUp { get; set; }

        /// <summary>
        /// The dropdown reports a string key, which is matched against KursKey by ordinal string
        /// equality. A key with no match, or a null Kurse list, leaves the selection unchanged and
        /// raises no event. Example: with keys A and B, picking B makes the B course SelectedKurs
        /// and sends it to the parent.
        /// </summary>
        private async Task OnSelectedKursChanged(object kurskey)
        {
            var kurs = Kurse?.FirstOrDefault(k => k.KursKey == kurskey.ToString());
            if (kurs != null)
            {
                SelectedKurs = kurs;
                await SelectedKursChanged.InvokeAsync(kurs);
            }
        } 

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikTooltip>(0);
            builder.AddComponentParameter(1, "TargetSelector", "#currentKurs");
            builder.CloseComponent();
            builder.AddMarkupContent(2, "\r\n");

            builder.OpenComponent<TelerikMediaQuery>(3);
            builder.AddComponentParameter(4, "Media", WindowBreakPoints.LargeUp);
            builder.AddComponentParameter(5, "OnChange", EventCallback.Factory.Create<bool>(this, matches => isLargeUp = matches));
            builder.CloseComponent();
            builder.AddMarkupContent(6, "\r\n");

            builder.OpenComponent<TelerikStackLayout>(7);
            builder.AddComponentParameter(8, "Orientation", StackLayoutOrientation.Vertical);
            builder.AddComponentParameter(9, "VerticalAlign", StackLayoutVerticalAlign.Bottom);
            builder.AddComponentParameter(10, "HorizontalAlign", StackLayoutHorizontalAlign.Center);
            builder.AddComponentParameter(11, "Spacing", "6px");
            builder.AddAttribute(12, "ChildContent", (RenderFragment)(stack =>
            {
                stack.OpenElement(13, "div");
                // Count > 1 is false for a null list as well as for zero or one course, so a
                // participant with a single course sees only the badge below.
                if (Kurse?.Count > 1)
                {
                    stack.OpenComponent<TelerikDropDownList<KursBaseViewModel, string>>(14);
                    // The dropdown works on key strings: Value and ValueField both use KursKey, so
                    // the highlighted item is the one whose key equals SelectedKurs.KursKey.
                    stack.AddComponentParameter(15, "Value", SelectedKurs?.KursKey);
                    stack.AddComponentParameter(16, "Filterable", false);
                    stack.AddComponentParameter(17, "AdaptiveMode", AdaptiveMode.None);
                    stack.AddComponentParameter(18, "Data", Kurse);
                    stack.AddComponentParameter(19, "ValueChanged", EventCallback.Factory.Create<string>(this, async (string item) => await OnSelectedKursChanged(item)));
                    stack.AddComponentParameter(20, "TextField", "KursKey");
                    stack.AddComponentParameter(21, "Size", "sm");
                    stack.AddComponentParameter(22, "ValueField", "KursKey");
                    stack.AddComponentParameter(23, "Width", isLargeUp ? "200px" : "200px");
                    stack.AddComponentParameter(24, "ItemTemplate", (RenderFragment<KursBaseViewModel>)(itemKurs => itemBuilder =>
                    {
                        itemBuilder.OpenElement(25, "span");
                        itemBuilder.AddAttribute(26, "title", itemKurs.Studiengang);
                        itemBuilder.AddContent(27, itemKurs.KursKey);
                        itemBuilder.CloseElement();
                    }));
                    stack.AddComponentParameter(28, "ValueTemplate", (RenderFragment<KursBaseViewModel>)(valueKurs => valueBuilder =>
                    {
                        valueBuilder.OpenElement(29, "span");
                        valueBuilder.AddAttribute(30, "title", valueKurs.StudiengangMitKursKey);
                        valueBuilder.AddContent(31, valueKurs.KursKey);
                        valueBuilder.CloseElement();
                    }));
                    stack.CloseComponent();
                }
                stack.CloseElement();
                stack.AddMarkupContent(32, "\r\n    ");

                // The tooltip's #currentKurs selector targets this id, so hovering shows the key
                // while the badge text shows the Studiengang.
                stack.OpenElement(33, "div");
                stack.AddAttribute(34, "id", "currentKurs");
                stack.AddAttribute(35, "class", "badge k-bg-primary k-text-light fw-normal rounded small");
                stack.AddAttribute(36, "style", "white-space:normal");
                stack.AddAttribute(37, "title", SelectedKurs?.KursKey);
                stack.AddContent(38, SelectedKurs?.Studiengang);
                stack.CloseElement();
            }));
            builder.CloseComponent();
        }
    }
}

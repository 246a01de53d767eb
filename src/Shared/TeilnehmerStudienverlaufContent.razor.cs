/*
 * Chooses which participant view to render from the Id of contentTemplateItem and passes that view
 * its matching load callback. Id 0 shows Studienverlauf, 1 shows TeilnehmerStudienmaterial with
 * the tracking flag, and 2 shows TeilnehmerArbeitsmaterial; a null item or any other Id renders
 * nothing. Each child receives only its own callback, so the other two go unused for that item.
 */
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace A1TeilnehmerLibrary.Shared
{
    public class TeilnehmerStudienverlaufContent : ComponentBase
    {
        [Parameter][EditorRequired]
        public ContentTemplateItem? contentTemplateItem { get; set; }
        [Parameter]
        public EventCallback<int> OnStudienverlaufLoaded { get; set; }
        [Parameter]
        public EventCallback<int> OnStudienmaterialLoaded { get; set; }
        [Parameter]
        public EventCallback<int> OnArbeitsmaterialLoaded { get; set; }
        [Parameter][EditorRequired]
        public bool TrackingEnabled { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The null-conditional makes the switch value an int?, so a missing item matches no
            // case and the component stays empty.
            switch (contentTemplateItem?.Id)
            {
                case 0:
                    builder.OpenComponent<Studienverlauf>(0);
                    // Address editing is always switched off in this view.
                    builder.AddComponentParameter(1, "CanEditVersandAdresse", false);
                    builder.AddComponentParameter(2, "OnStudienverlaufLoaded", OnStudienverlaufLoaded);
                    builder.CloseComponent();
                    break;
                case 1:
                    builder.OpenComponent<TeilnehmerStudienmaterial>(3);
                    builder.AddComponentParameter(4, "OnStudienmaterialLoaded", OnStudienmaterialLoaded);
                    // TrackingEnabled reaches only the study-material view.
                    builder.AddComponentParameter(5, "TrackingEnabled", TrackingEnabled);
                    builder.CloseComponent();
                    break;
                case 2:
                    builder.OpenComponent<TeilnehmerArbeitsmaterial>(6);
                    builder.AddComponentParameter(7, "OnArbeitsmaterialLoaded", OnArbeitsmaterialLoaded);
                    builder.CloseComponent();
                    break;
            }
        }
    }
}

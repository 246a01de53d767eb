/*
 * Builds the fixed list of sections for a participant's profile view and decides which section
 * starts expanded and which tab is active. Section 0 ("Nachrichten") carries a count of new
 * messages. That count is set when the messages load and drops by one each time a message is
 * shown. The preselection comes from an already expanded item or, failing that, from the View
 * parameter matched against section titles.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Nachrichten;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels;
using Microsoft.AspNetCore.Components;
using System;

namespace A1TeilnehmerLibrary.Shared
{
    public partial class TeilnehmerProfil : TeilnehmerComponentBaseClass
    {
        private List<ContentTemplateItem> contentTemplateItems { get; set; } = new List<ContentTemplateItem>();
        [Parameter]
        public string? View { get; set; }
        [Parameter]
        public int? MessageId { get; set; }
        #region size
        private bool isSmallDown { get; set; } = false;
        private int ActiveTabIndex { get; set; } = 0;
        #endregion
        public IEnumerable<object> ExpandedItems { get; set; } = new List<object>();

       
        protected override async Task OnInitializedAsync()
        {
            InitContentTemplates();
        }

        private void OnMessagesLoded(List<ForumPersonalMessageViewModel> messages)
        {
            // The count is the number of messages flagged IsNew, so five messages with two new
            // ones give Count 2. The lookup finds Id 0 because InitContentTemplates always adds
            // it.
            contentTemplateItems.FirstOrDefault(a => a.Id == 0).Count = messages.Count(m => m.IsNew);
            StateHasChanged();
        }

        private void OnMessageShown(ForumPersonalMessageViewModel message)
        {
            // Each shown message lowers the count by one, so a count of 2 becomes 1.
            contentTemplateItems.FirstOrDefault(a => a.Id == 0).Count -= 1;
            StateHasChanged();
        }

        private void InitContentTemplates()
        {
            // Ids 0 to 8 are unique. Only Zahlungsdaten (Id 7) can be hidden: it is hidden when
            // the platform id is 2 or the current course is not a contract partner.
            contentTemplateItems = new List<ContentTemplateItem>()
               {
                    new ContentTemplateItem(){Id = 0, Title = "Nachrichten", IconCssClass = fontawesome.Nachrichten, Visible = true},
                    new ContentTemplateItem(){Id = 1, Title = "Bescheinigungen", IconCssClass = fontawesome.Dokumente, Visible = true},
                    new ContentTemplateItem(){Id = 2, Title = "Abschlussdokumente", IconCssClass = fontawesome.Dokumente, Visible = true},
                    new ContentTemplateItem(){Id = 3, Title = "Organisationsunterlagen", IconCssClass = fontawesome.Dokumente, Visible = true},
                    new ContentTemplateItem(){Id = 4, Title = "Profil", IconCssClass = fontawesome.User, Visible = true},
                    new ContentTemplateItem(){Id = 5, Title = "Adresse", IconCssClass = fontawesome.Adresse, Visible = true},
                    new ContentTemplateItem(){Id = 6, Title = "Versandadressen", IconCssClass = fontawesome.Versandadressen, Visible = true},
                    new ContentTemplateItem(){Id = 7, Title = "Zahlungsdaten", IconCssClass = fontawesome.Zahlungsverlauf,
                        Visible = A1Settings?.ChangelogPlattformId != 2 && CampusTeilnehmer.CurrentKurs?.IsVertragspartner is true
                        },
                    new ContentTemplateItem(){Id = 8, Title = "Passwort ändern", IconCssClass = fontawesome.Information, Visible = true},
                    
               };

            if (ExpandedItems.Any())
            {
                var expandItem = ExpandedItems.First() as ContentTemplateItem;
                // The list was just rebuilt with new instances, so the expanded item is looked up
                // again by Id to point at the matching new object.
                ExpandedItems = new List<ContentTemplateItem>() { contentTemplateItems.FirstOrDefault(a => a.Id == expandItem.Id) };
            }
            else if (!string.IsNullOrEmpty(View))
            {
                // Both sides are lowercased, so View "profil" matches the title "Profil".
                var selectedTemplate = contentTemplateItems.FirstOrDefault(a => a.Title.ToLower() == View.ToLower());
                if (selectedTemplate != null)
                {
                    ExpandedItems = new List<ContentTemplateItem>() { selectedTemplate };
                    // The index counts only visible sections. With Zahlungsdaten hidden, "Passwort
                    // ändern" (Id 8) gets tab index 7.
                    ActiveTabIndex = contentTemplateItems.Where(s => s.Visible).ToList().IndexOf(selectedTemplate);
                }
                // View is cleared after use, so a later call is not driven by this parameter
                // again.
                View = "";
            }
        }
    }
}

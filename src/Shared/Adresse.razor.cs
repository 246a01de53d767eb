/*
 * Edits one contact address. Initialization fills fixed option lists for salutation, address type
 * and title. After the first render, the component can load the participant's main address and
 * loads the country list if the parent passed none, raising a loading flag around those calls. A
 * valid form submit saves the address and shows either a success toast or an error dialog.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using Microsoft.AspNetCore.Components;

namespace A1TeilnehmerLibrary.Shared
{
    public partial class Adresse : TeilnehmerComponentBaseClass
    {
        [Parameter]
        public KontaktAdresseViewModel KontaktAdresse { get; set; }

        [Parameter]
        public List<LandViewModel> Laender { get; set; }

        /// <summary>
        /// When true, KontaktAdresse is overwritten after the first render by the participant's
        /// address flagged Hauptadresse.
        /// </summary>
        [Parameter]
        public bool LoadHauptAdresse { get; set; } = false;

        [Parameter]
        public EventCallback OnAbortClicked { get; set; }

        /// <summary>
        /// Text and code pairs for dropdowns, where the integer is the stored value; Adresstypen
        /// codes are not contiguous (1, 2, 4).
        /// </summary>
        public List<KeyValuePair<string, int>> Anreden { get; set; } = new List<KeyValuePair<string, int>>();
        public List<KeyValuePair<string, int>> Titel { get; set; } = new List<KeyValuePair<string, int>>();
        public List<KeyValuePair<string, int>> Adresstypen { get; set; } = new List<KeyValuePair<string, int>>();

        private Telerik.Blazor.Components.TelerikNotification NotificationComponent { get; set; }

        private bool isSmallDown { get; set; } = false;
        private bool isLoading { get; set; } = false;

        protected override async Task OnInitializedAsync()
        {
            Anreden = new List<KeyValuePair<string, int>>();
            Anreden.Add(new KeyValuePair<string, int>("Keine Angabe", 0));
            Anreden.Add(new KeyValuePair<string, int>("Frau", 1));
            Anreden.Add(new KeyValuePair<string, int>("Herr", 2));
            Anreden.Add(new KeyValuePair<string, int>("Divers", 3));

            Adresstypen = new List<KeyValuePair<string, int>>();
            Adresstypen.Add(new KeyValuePair<string, int>("Privatperson", 1));
            Adresstypen.Add(new KeyValuePair<string, int>("Firma", 2));
            Adresstypen.Add(new KeyValuePair<string, int>("co/bei Privat", 4));

            Titel = new List<KeyValuePair<string, int>>();
            Titel.Add(new KeyValuePair<string, int>("", 0));
            Titel.Add(new KeyValuePair<string, int>("Dr. ", 1));
            Titel.Add(new KeyValuePair<string, int>("Prof. Dr.", 2));
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Loading runs only on the first render, so later re-renders neither repeat the
            // service calls nor overwrite the user's edits.
            if (firstRender)
            {
                await LadeDaten();
            }
        }

        private async Task LadeDaten()
        {
            isLoading = true;
            // Re-renders now so the loading state is visible while the service calls are awaited.
            await InvokeAsync(() => StateHasChanged());

            if (LoadHauptAdresse)
            {
                var (response2, lstAdressen) = await teilnehmerService.GetTeilnehmerAdressen(baseTeilnehmer);

                if (response2.IsSuccessStatusCode)
                {
                    // FirstOrDefault returns null when no address is flagged as main, which leaves
                    // KontaktAdresse null.
                    KontaktAdresse = lstAdressen.FirstOrDefault(s => s.Hauptadresse);
                }
                else
                {
                    await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
                }
            }

            // The list is fetched only when the parent did not supply one; on failure Laender
            // stays null.
            if (Laender == null) 
            {
                var (response, lstLaender) = await teilnehmerService.GetLaender();

                if (response.IsSuccessStatusCode)
                {
                    Laender = lstLaender;
                }
                else
                {
                    await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
                }
            }

            // A failed status code only shows a dialog, so the flag is still cleared in that case.
            isLoading = false;
            await InvokeAsync(() => StateHasChanged());
        }

        /// <summary>
        /// async void means the form cannot await the save, so a failure thrown by SaveAdresse is
        /// caught here and shown like a failed save.
        /// </summary>
        private async void OnValidSubmitHandler()
        {
            try
            {
                // The returned address is not used, so KontaktAdresse keeps the values the user
                // edited.
                var (response, adresse) = await teilnehmerService.SaveAdresse(KontaktAdresse);

                if (response.IsSuccessStatusCode)
                {
                    // The null-conditional skips the toast if the component reference is not set;
                    // the toast closes after 3000 ms.
                    NotificationComponent?.Show(new Telerik.Blazor.Components.NotificationModel
                    {
                        Text = $"Die Adresse wurde erfolgreich aktualisiert.",
                        ThemeColor = "success",
                        CloseAfter = 3000
                    });
                }
                else
                {
                    await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
                    return;
                }
            }
            catch (Exception)
            {
                await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
            }
        }
    }
}

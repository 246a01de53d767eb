namespace A1TeilnehmerLibrary.Shared
{
    using Microsoft.AspNetCore.Components;
    using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Nachrichten;
    using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
    using System.Net.Http.Headers;
    using System.Net.Http;
    using Telerik.Blazor;
    using Telerik.Blazor.Components;
    using Telerik.Blazor.Components.Editor;

    public partial class NachrichtEditor
    {
        [Parameter] public string UploadSaveUrl { get; set; } = "";
        /// <summary>
        /// 5242880 bytes is 5 * 1024 * 1024, i.e. 5 MB.
        /// </summary>
        private int? MaxFileSize = 5242880;
        private List<int?> selectedUserIds { get; set; } = new List<int?>();
        private ForumMessageViewModel forumMessage { get; set; } = new ForumMessageViewModel();
        /// <summary>
        /// Members of the Tools collection control the areas of the page:
        /// button groups or split buttons. Use the convenient editor tool syntax
        /// for easy configuration, see https://docs.telerik.com/blazor-ui/components/editor/editortool-syntax
        /// </summary>
        public List<string> StripTags { get; set; } = new List<string> { "font", "span" };
        public List<string> RemoveAttributes { get; set; } = new List<string> { "data-id", "font-size", "line-height", "font-family" };
        public List<IEditorTool> Tools { get; set; } = new List<IEditorTool>
             {
                        new EditorButtonGroup(new Bold(), new Italic(), new Underline()),
                        new EditorButtonGroup(new AlignLeft(), new AlignCenter(), new AlignRight())
                    };
        /// <summary>
        /// Liste der Empfänger für den EMAIL-Versand.
        /// </summary>
        [Parameter, EditorRequired] public List<ForumUserViewModel> EmpfaengerListe { get; set; } = default;

        /// <summary>
        /// für Antworten kann der Empfänger vorbelegt werden
        /// </summary>
        [Parameter] public List<ForumUserViewModel> SelectedEmpfaenger { get; set; } = default;

        /// <summary>
        /// Event wird ausgelöst mit der Emailmessage
        /// </summary>
        [Parameter, EditorRequired] public EventCallback<ForumMessageViewModel> OnEmailSend { get; set; }
        [Parameter] public bool CanEditEmpfaenger { get; set; } = false;
        private TelerikEditor TheEditor { get; set; }

        protected override async Task OnInitializedAsync()
        {

            //setzen von LFDNR
            int LfdNr = 1;
            // Numbers the recipients 1..n in list order, e.g. three users get 1, 2, 3. This runs
            // before the preselection because that step looks recipients up by LfdNr. It also
            // changes the objects the parent passed in.
            foreach (ForumUserViewModel user in EmpfaengerListe)
            {
                user.LfdNr = LfdNr;
                LfdNr++;
            }

            //es wird eine Antwort an jemanden geschrieben
            if (SelectedEmpfaenger != null)
            {
                List<int?> userIdListe = new List<int?>();
                foreach (var item in SelectedEmpfaenger)
                {
                    // A match needs BetreuerID, STUDID and KURSKEY to all agree; a preselected
                    // recipient not found in EmpfaengerListe is skipped.
                    var treffer = EmpfaengerListe.FirstOrDefault(a => a.BetreuerID == item.BetreuerID && a.STUDID == item.STUDID && a.KURSKEY == item.KURSKEY);
                    if (treffer != null) userIdListe.Add(treffer.LfdNr);
                }

                selectedUserIds = new List<int?>(userIdListe);
                PopulateSelectedUser();
            }

            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// ausgelöst beim Versenden des Formulars
        /// </summary>
        /// <returns></returns>
        async Task HandleValidSubmit()
        {
            //legen der ausgewählten Empfänger ins Forummessage-Objekt
            forumMessage.Empfaenger = new List<ForumUserViewModel>();
            // The recipients are rebuilt from the current selection at submit, so the list set
            // during initialization is replaced. Their order follows selectedUserIds, not
            // EmpfaengerListe.
            foreach (var item in selectedUserIds)
            {
                forumMessage.Empfaenger.Add(EmpfaengerListe.FirstOrDefault(s => s.LfdNr == item));
            }
            await OnEmailSend.InvokeAsync(forumMessage);
        }

        /// <summary>
        /// die Empfänger-Liste für die Nachricht wird auf die ausgewählten User gesetzt
        /// </summary>
        private void PopulateSelectedUser()
        {
            // The result follows EmpfaengerListe order, and ids not present in the list add
            // nothing.
            forumMessage.Empfaenger = EmpfaengerListe.Where(s => selectedUserIds.Contains(s.LfdNr)).ToList();
        }

        /// <summary>
        /// das ViewModel ForumMessageViewModel wird mit dem Wert aus dem Editor befüllt
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private async Task EditorValueChanged(string value)
        {
            forumMessage.MailBody = value;
        }

        /// <summary>
        /// nach dem Upload wird der dateiname in das forumMessage Objekt geschrieben
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        async Task OnSuccessHandler(UploadSuccessEventArgs e)
        {
            if (forumMessage != null)
            {
                if (e.Operation == UploadOperationType.Upload)
                {
                    // Only one file name is kept, so a later upload overwrites an earlier one.
                    forumMessage.FileName = e.Request.ResponseText;
                }

                if (e.Operation == UploadOperationType.Remove)
                {
                    // Any remove clears the name, whichever file was removed.
                    forumMessage.FileName = null;
                }
            }
        }

    }

}

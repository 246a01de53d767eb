/*
 * Picks one participant-area view from the Id of the bound content template item and renders it,
 * so one host component can switch between messages, certificates, final documents, organisational
 * documents, profile, addresses, shipping addresses, payments and password change. Only the
 * messages view receives values from outside: the message Id and two callbacks are handed on to
 * it. Two other views get a fixed flag, and the rest are opened without parameters. A null item,
 * or an Id outside 0 to 8, produces no output at all.
 */
using A1TeilnehmerLibrary.Pages;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Nachrichten;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels;
using Microsoft.AspNetCore.Components;

namespace A1TeilnehmerLibrary.Shared
{
    public class TeilnehmerProfilContent : A1TeilnehmerLibrary.Classes.TeilnehmerComponentBaseClass
    {
        /// <summary>
        /// Only the Id of this item is read. Setting it to another value makes the next render swap
        /// the child view.
        /// </summary>
        [Parameter, EditorRequired]
        public ContentTemplateItem? contentTemplateItem { get; set; }

        /// <summary>
        /// This is forwarded only to the message list when Id is 0. Every other view ignores it.
        /// </summary>
        [Parameter]
        public int? MessageId { get; set; }
        /// <summary>
        /// This is handed on to the message list, which can report the message it shows through it.
        /// It is only wired up when Id is 0.
        /// </summary>
        [Parameter]
        public EventCallback<ForumPersonalMessageViewModel?> MessageShown { get; set; } = new EventCallback<ForumPersonalMessageViewModel?>();
        /// <summary>
        /// The message list can report the messages it has loaded through this. Like MessageShown,
        /// it is only passed on when Id is 0.
        /// </summary>
        [Parameter]
        public EventCallback<List<ForumPersonalMessageViewModel?>> MessagesLoaded { get; set; } = new EventCallback<List<ForumPersonalMessageViewModel?>>();


        /// <summary>
        /// Abhängig von der Änderung des contentTemplateItems (bzw. seines Id-Wertes) erzeugt die Methode den jeweilien Inhalt.
        /// </summary>
        /// <param name="__builder">Baut den DOM-Baum auf.</param>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // The null-conditional access turns a missing item into a null Id. A null Id matches
            // no case, so the component renders nothing instead of throwing. Each branch uses its
            // own sequence numbers, so when the Id changes, the renderer sees a different
            // component and replaces the old view instead of updating it.
            switch (contentTemplateItem?.Id)
            {
                case 0:
                    {
                        // Ermöglicht das Kommunizieren von Teilnehmern untereinander und mit der Kursbetreuung.
                        __builder.OpenComponent<NachrichtenListe>(0);
                        __builder.AddComponentParameter(1, "MessageId", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int?>(MessageId));
                        // The parent's MessageShown and MessagesLoaded callbacks are passed on to
                        // the message list, so the list reports to the parent through them.
                        __builder.AddComponentParameter(2, "MessageShown", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<ForumPersonalMessageViewModel>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<ForumPersonalMessageViewModel>((object)this, MessageShown)));
                        __builder.AddComponentParameter(3, "MessagesLoaded", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<List<ForumPersonalMessageViewModel>>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<List<ForumPersonalMessageViewModel>>((object)this, MessagesLoaded)));
                        __builder.CloseComponent();
                        break;
                    }
                case 1:

                    // Ermöglicht das Anzeigen von Urkunden und Zertifikaten, die soeben heraufgeladen oder erzeugt worden sind.
                    __builder.OpenComponent<Bescheinigungen>(4);
                    __builder.CloseComponent();
                    break;
                case 2:

                    // Anzeige von Abschlussdokumenten.
                    __builder.OpenComponent<Abschlussdokumente>(5);
                    __builder.CloseComponent();
                    break;
                case 3:

                    // Ermöglicht das Hoch- und Herunterladen von Organisationsunterlagen.
                    __builder.OpenComponent<TeilnehmerOrganisationsUnterlagen>(6);
                    __builder.CloseComponent();
                    break;
                case 4:
                    {
                        // Anzeige des Teilnehmerprofils.
                        __builder.OpenComponent<Profil>(7);
                        // The value is a constant false, so AlumniStart on Profil cannot be
                        // changed through any parameter of this component.
                        __builder.AddComponentParameter(8, "AlumniStart", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(false));
                        __builder.CloseComponent();
                        break;
                    }
                case 5:
                    {
                        // Erlaubt die Anzeige und Verwaltung der Adressen des Teilnehmers.
                        __builder.OpenComponent<Adresse>(9);
                        // The value is a constant true, so the address view receives
                        // LoadHauptAdresse set every time Id is 5.
                        __builder.AddComponentParameter(10, "LoadHauptAdresse", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
                        __builder.CloseComponent();
                        break;
                    }
                case 6:

                    // Anzeige der Versandadressen.
                    __builder.OpenComponent<Versandadressen>(11);
                    __builder.CloseComponent();
                    break;
                case 7:

                    // Anzeige von bereits durchgeführten Zahlungen.
                    __builder.OpenComponent<Zahlungen>(12);
                    __builder.CloseComponent();
                    break;
                case 8:

                    // Passwort ändern.
                    __builder.OpenComponent<PasswortAendern>(13);
                    __builder.CloseComponent();
                    break;
            }

        }
    }
}

/*
 * Renders a participant's profile page and handles its server calls. On the first render it loads
 * the profile and then, if the current course uses one, the tutoring period. Until the profile
 * arrives, only a notification, a modal booking window and a loading overlay are rendered.
 * Checkbox, editor and upload events write straight into the loaded view models, and saving sends
 * the whole profile back. The booking window is opened from the period section; a choice in its
 * drop-down sets the price and the new end date. The shared isLoading flag drives the overlay and
 * disables the booking button while a request runs.
 */
#pragma warning disable 1591

namespace A1TeilnehmerLibrary.Shared
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading.Tasks;
    using A1TeilnehmerLibrary.Classes;
    using lorvirex.AcademyOne.DomainLayer.Core.Enums;
    using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
    using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Enums;
    using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
    using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Texte;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;
    using Telerik.Blazor;
    using Telerik.Blazor.Components;

    /// <summary>
    /// Razor component for the profile page; the participant, settings, HTTP service and dialogs
    /// all come from TeilnehmerComponentBaseClass.
    /// </summary>
    public class Profil : TeilnehmerComponentBaseClass
    {
        /// <summary>
        /// When true, the page is the entry step for joining the alumni campus: the tutoring period
        /// block and the description editor are hidden, and the save button reads "Beitreten" and
        /// calls JoinAlumniCampus instead of SaveTeilnehmerProfil.
        /// </summary>
        [Parameter]
        public bool AlumniStart { get; set; }

        /// <summary>
        /// Used only after a successful alumni join, to reload the current URL with forceLoad.
        /// </summary>
        [Inject]
        private NavigationManager navManager { get; set; }

        /// <summary>
        /// Upload size limit in bytes: 5242880 = 5 × 1024 × 1024, i.e. 5 MiB, passed to the upload
        /// component as a long.
        /// </summary>
        private int MaxFileSize { get; set; } = 5242880;

        /// <summary>
        /// Booking state for the tutoring period. It stays null unless the current course uses a
        /// tutoring period and the load succeeded, and the period section renders only when it is
        /// set.
        /// </summary>
        public TeilnehmerBetreuungszeitBuchenViewModel betreuungszeitBuchen { get; set; }

        /// <summary>
        /// Extensions the upload component accepts; the comparison is done by the Telerik
        /// component, not by this class.
        /// </summary>
        private List<string> AllowedFileTypes = new List<string>() { ".jpg", ".jpeg", ".png", ".gif", ".bmp" };

        /// <summary>
        /// Null until LoadProfil succeeds; the whole profile block is skipped while it is null, so
        /// the members that dereference it without checks run only after a successful load.
        /// </summary>
        private TeilnehmerProfilViewModel teilnehmerProfil { get; set; }

        /// <summary>
        /// Filled by the reference capture in BuildRenderTree after the first render, so calls go
        /// through ?. in case it is still null.
        /// </summary>
        private TelerikNotification NotificationComponent { get; set; }

        /// <summary>
        /// Image path sent with the next save: the server response text after an upload, an empty
        /// string after "Profilbild löschen", the stored path after a file is removed from the
        /// upload list, or null if none of these happened.
        /// </summary>
        private string imagePath { get; set; }

        /// <summary>
        /// Once set by RemoveImage, the placeholder icon is shown instead of the stored image, even
        /// though the profile still holds the old path until it is saved.
        /// </summary>
        private bool DeleteImage { get; set; }

        /// <summary>
        /// Built by plain string concatenation on every read, so the relative path is appended
        /// directly to whatever BaseAddress prints as.
        /// </summary>
        private string uploadSaveUrl => teilnehmerService.BaseAddress + "api/upload/profilbild/save";

        /// <summary>
        /// Bound two-way to the window's Visible, so the window's Close action sets it back to
        /// false through VisibleChanged.
        /// </summary>
        private bool ShowWindow { get; set; }

        private WindowState WindowState { get; set; }

        /// <summary>
        /// Shared busy flag: it shows the loader overlay and disables the booking button, and every
        /// load or save method sets it before its request and clears it afterwards.
        /// </summary>
        private bool isLoading { get; set; }

        /// <summary>
        /// Sequence numbers are fixed constants per source position so Blazor's diff can match
        /// frames between renders; a change to this markup must keep each number unique and in
        /// increasing order within a builder.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikNotification>(0);
            builder.AddComponentParameter(1, "Class", "notificationClass");
            builder.AddComponentParameter(2, "HorizontalPosition", NotificationHorizontalPosition.Center);
            builder.AddComponentParameter(3, "VerticalPosition", NotificationVerticalPosition.Top);
            // Captures the notification instance so OnSaveProfil and BetreuungszeitBuchen can show
            // success messages.
            builder.AddComponentReferenceCapture(4, component => NotificationComponent = (TelerikNotification)component);
            builder.CloseComponent();

            builder.OpenComponent<TelerikWindow>(6);
            builder.AddComponentParameter(7, "Modal", true);
            builder.AddComponentParameter(8, "State", WindowState);
            builder.AddComponentParameter(9, "Visible", ShowWindow);
            // Writes the new visibility back into ShowWindow when the window closes itself;
            // without this, the next render would pass the old true and reopen it.
            builder.AddComponentParameter(10, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => ShowWindow = value));
            builder.AddAttribute(11, "WindowTitle", (RenderFragment)(title => title.AddMarkupContent(12, "Betreuungszeit buchen")));
            builder.AddAttribute(13, "WindowContent", (RenderFragment)BuildWindowContent);
            builder.AddAttribute(79, "WindowActions", (RenderFragment)BuildWindowActions);
            builder.CloseComponent();

            builder.OpenElement(88, "div");
            builder.AddAttribute(89, "class", "container");

            builder.OpenComponent<TelerikLoaderContainer>(90);
            builder.AddComponentParameter(91, "Visible", isLoading);
            builder.AddComponentParameter(92, "OverlayThemeColor", "light");
            builder.AddComponentParameter(93, "LoaderType", LoaderType.ConvergingSpinner);
            builder.CloseComponent();

            // Before LoadProfil finishes, or after it fails, only the overlay is rendered inside
            // the container.
            if (teilnehmerProfil != null)
            {
                builder.OpenComponent<TelerikStackLayout>(94);
                builder.AddComponentParameter(95, "Orientation", StackLayoutOrientation.Vertical);
                builder.AddComponentParameter(96, "Spacing", "6px");
                builder.AddAttribute(97, "ChildContent", (RenderFragment)BuildProfilContent);
                builder.CloseComponent();
            }

            builder.CloseElement();
        }

        /// <summary>
        /// Content fragment for the booking window; it wraps the booking form in a vertical stack.
        /// </summary>
        private void BuildWindowContent(RenderTreeBuilder content)
        {
            content.OpenComponent<TelerikStackLayout>(14);
            content.AddComponentParameter(15, "Orientation", StackLayoutOrientation.Vertical);
            content.AddComponentParameter(16, "Spacing", "10px");
            content.AddAttribute(17, "ChildContent", (RenderFragment)BuildBuchungForm);
            content.CloseComponent();
        }

        /// <summary>
        /// Booking form. It reads betreuungszeitBuchen without a null check, because the window is
        /// opened only by ShowPopupBZ, whose button is rendered only inside the period section that
        /// requires betreuungszeitBuchen to be set.
        /// </summary>
        private void BuildBuchungForm(RenderTreeBuilder form)
        {
            form.OpenComponent<TelerikFloatingLabel>(18);
            form.AddComponentParameter(19, "Text", "Anzahl Monate");
            form.AddAttribute(20, "ChildContent", (RenderFragment)(label =>
            {
                // Options are month counts (Key, shown as text) mapped to prices (Value, the bound
                // value), so the selected value is a price, not a month count.
                label.OpenComponent<TelerikDropDownList<KeyValuePair<int, decimal>, decimal?>>(21);
                label.AddComponentParameter(22, "Data", betreuungszeitBuchen.VerlaengerungsOptionen);
                label.AddComponentParameter(23, "TextField", "Key");
                label.AddComponentParameter(24, "ValueField", "Value");
                label.AddComponentParameter(25, "Value", betreuungszeitBuchen.Preis);
                // OnChange delivers the chosen price as an object, which
                // BetreuungszeitraumSelected parses and uses to look up the matching option.
                label.AddComponentParameter(26, "OnChange", EventCallback.Factory.Create<object>(this, BetreuungszeitraumSelected));
                // With a single option the list is locked, and ShowPopupBZ has already selected
                // that option, so the price and end date are filled in without a user choice.
                label.AddComponentParameter(27, "Enabled", betreuungszeitBuchen.VerlaengerungsOptionen.Count > 1);
                label.CloseComponent();
            }));
            form.CloseComponent();

            form.OpenComponent<TelerikFloatingLabel>(29);
            form.AddComponentParameter(30, "Text", "Preis");
            form.AddAttribute(31, "ChildContent", (RenderFragment)(label =>
            {
                label.OpenComponent<TelerikNumericTextBox<decimal?>>(32);
                label.AddComponentParameter(33, "Enabled", false);
                label.AddComponentParameter(34, "Value", betreuungszeitBuchen.Preis);
                // Shown read-only; for example, a price of 49.9 displays as "49.90 €".
                label.AddComponentParameter(35, "Format", "#.00 €");
                label.CloseComponent();
            }));
            form.CloseComponent();

            form.OpenComponent<TelerikFloatingLabel>(37);
            form.AddComponentParameter(38, "Text", "Neues Ende");
            form.AddAttribute(39, "ChildContent", (RenderFragment)(label =>
            {
                label.OpenComponent<TelerikDateInput<DateTime?>>(40);
                label.AddComponentParameter(41, "Enabled", false);
                label.AddComponentParameter(42, "Value", betreuungszeitBuchen.NeuesBetreuungszeitEnde);
                label.CloseComponent();
            }));
            form.CloseComponent();

            form.OpenElement(44, "div");
            form.OpenElement(45, "label");
            form.AddAttribute(46, "for", "agb");
            form.OpenComponent<TelerikCheckBox<bool>>(47);
            form.AddComponentParameter(48, "Id", "agb");
            // ValueChanged writes the agreement flag into the view model and ValueExpression names
            // that same property, as Blazor's bound input components require.
            form.AddComponentParameter(49, "Value", betreuungszeitBuchen.AGBAkzeptiert);
            form.AddComponentParameter(50, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => betreuungszeitBuchen.AGBAkzeptiert = value));
            form.AddComponentParameter(51, "ValueExpression", (Expression<Func<bool>>)(() => betreuungszeitBuchen.AGBAkzeptiert));
            form.CloseComponent();
            // AddMarkupContent inserts the text as raw HTML, while AddContent, used for the next
            // link text, escapes it.
            form.AddMarkupContent(52, "Ich habe die ");
            form.OpenElement(53, "a");
            form.AddAttribute(54, "href", A1Settings?.AGBUrl);
            form.AddAttribute(55, "target", "_blank");
            form.AddMarkupContent(56, "Allgemeinen Geschäftsbedingungen");
            form.CloseElement();
            form.AddMarkupContent(57, " gelesen und erkenne diese an.");
            form.CloseElement();
            form.CloseElement();

            form.OpenElement(59, "div");
            form.OpenElement(60, "label");
            form.AddAttribute(61, "for", "datenschutz");
            form.OpenComponent<TelerikCheckBox<bool>>(62);
            form.AddComponentParameter(63, "Id", "datenschutz");
            form.AddComponentParameter(64, "Value", betreuungszeitBuchen.DatenschutzAkzeptiert);
            form.AddComponentParameter(65, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => betreuungszeitBuchen.DatenschutzAkzeptiert = value));
            form.AddComponentParameter(66, "ValueExpression", (Expression<Func<bool>>)(() => betreuungszeitBuchen.DatenschutzAkzeptiert));
            form.CloseComponent();
            form.AddMarkupContent(67, "Ich habe die ");
            form.OpenElement(68, "a");
            form.AddAttribute(69, "href", A1Settings?.WiderrufUrl);
            form.AddAttribute(70, "target", "_blank");
            form.AddContent(71, "Widerrufsbedingungen");
            form.CloseElement();
            form.AddMarkupContent(72, " gelesen.");
            form.CloseElement();
            form.CloseElement();

            form.OpenComponent<TelerikButton>(74);
            // Booking needs no request in progress, both boxes ticked and a positive price. A null
            // Preis fails the lifted comparison, so before an option is chosen the button stays
            // disabled.
            form.AddComponentParameter(75, "Enabled",
                !isLoading
                && betreuungszeitBuchen.AGBAkzeptiert
                && betreuungszeitBuchen.DatenschutzAkzeptiert
                && betreuungszeitBuchen.Preis > 0);
            // Runs BetreuungszeitBuchen, which sends the whole view model, including the two
            // agreement flags.
            form.AddComponentParameter(76, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, BetreuungszeitBuchen));
            form.AddAttribute(77, "ChildContent", (RenderFragment)(button => button.AddMarkupContent(78, "Kostenpflichtig verlängern")));
            form.CloseComponent();
        }

        /// <summary>
        /// Title-bar actions of the window; the "Close" action is what triggers VisibleChanged with
        /// false.
        /// </summary>
        private void BuildWindowActions(RenderTreeBuilder actions)
        {
            actions.OpenComponent<WindowAction>(80);
            actions.AddComponentParameter(81, "Name", "Maximize");
            actions.AddComponentParameter(82, "Title", "Maximieren");
            actions.CloseComponent();

            actions.OpenComponent<WindowAction>(84);
            actions.AddComponentParameter(85, "Name", "Close");
            actions.AddComponentParameter(86, "Title", "Schliessen");
            actions.CloseComponent();
        }

        /// <summary>
        /// Main profile content. It is called only when teilnehmerProfil is not null, so its direct
        /// member accesses are guarded by the check in BuildRenderTree.
        /// </summary>
        private void BuildProfilContent(RenderTreeBuilder content)
        {
            content.OpenElement(98, "div");

            content.OpenComponent<A1InfoText>(99);
            content.AddComponentParameter(100, "TextKey", "TeilnehmerCampus_Profil_Hinweis_Profilbild");
            content.AddComponentParameter(101, "TextType", (A1TexteType?)A1TexteType.Hinweis);
            content.AddComponentParameter(102, "Variante", CampusTeilnehmer?.CurrentKurs?.TexteVarianteId);
            content.CloseComponent();

            // AutoUpload posts the file as soon as it is picked, so the server stores it before
            // the profile is saved; OnSuccessHandler keeps only the returned path for the next
            // save.
            content.OpenComponent<TelerikUpload>(104);
            content.AddComponentParameter(105, "AutoUpload", true);
            content.AddComponentParameter(106, "MaxFileSize", (long?)MaxFileSize);
            content.AddComponentParameter(107, "Multiple", false);
            content.AddComponentParameter(108, "SaveUrl", uploadSaveUrl);
            content.AddComponentParameter(109, "SaveField", "File");
            content.AddComponentParameter(110, "OnSuccess", EventCallback.Factory.Create<UploadSuccessEventArgs>(this, OnSuccessHandler));
            content.AddComponentParameter(111, "AllowedExtensions", AllowedFileTypes);
            content.AddAttribute(112, "SelectFilesButtonTemplate", (RenderFragment)(template => template.AddMarkupContent(113, "<span>Profilbild auswählen</span>")));
            content.CloseComponent();

            content.OpenElement(115, "div");
            // Shows the placeholder icon when the profile has no image or the user has chosen to
            // delete it.
            if (string.IsNullOrEmpty(teilnehmerProfil?.ImagePath) || DeleteImage)
            {
                content.AddMarkupContent(116, "<div style=\"font-size: 5rem;max-width:100px; width:100px;\" class=\"k-card-image m-3\"><div style=\"background: #b2b2b2;\" class=\"shadow\"><i class=\"fas fa-user fa-fw\" aria-hidden=\"true\"></i></div></div>");
            }
            else
            {
                content.OpenElement(117, "img");
                // The random query value changes on every render, so the browser fetches the image
                // again instead of showing a cached copy when a new upload is stored under the
                // same path. Backslashes in the stored path are turned into forward slashes for
                // use in a URL, and a missing base path becomes an empty prefix.
                content.AddAttribute(118, "src", $"{AppSettings?.A1WebApiPath ?? ""}{teilnehmerProfil.ImagePath}?v={Guid.NewGuid()}".Replace("\\", "/"));
                content.CloseElement();
            }
            content.CloseElement();

            content.OpenComponent<TelerikButton>(120);
            // Only marks the image for deletion in local state; the server learns of it only when
            // the profile is saved with an empty ImagePath.
            content.AddComponentParameter(121, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, RemoveImage));
            content.AddComponentParameter(122, "Class", "k-mb-3");
            content.AddAttribute(123, "ChildContent", (RenderFragment)(button => button.AddMarkupContent(124, "Profilbild löschen")));
            content.CloseComponent();

            content.CloseElement();

            // The tutoring period block is hidden during the alumni join flow, when no period is
            // loaded or the end is DateTime.MinValue, and for course members who already have
            // graduate status. A null betreuungszeitBuchen compares as not equal to MinValue, so
            // it is checked for null separately.
            if (!AlumniStart
                && betreuungszeitBuchen != null
                && betreuungszeitBuchen.BetreuungszeitEnde != DateTime.MinValue
                && !(CampusTeilnehmer.CurrentKurs?.HasAbsolventenStatus ?? false))
            {
                content.OpenElement(125, "div");
                content.AddAttribute(126, "class", "k-form telerik-blazor k-form-md mt-4");
                content.OpenElement(127, "fieldset");
                content.AddAttribute(128, "class", "k-form-fieldset");
                content.AddMarkupContent(129, "<legend class=\"k-form-legend\">Aktueller Betreuungszeitraum</legend>");

                content.OpenElement(130, "div");
                content.AddAttribute(131, "class", "fw-semibold mb-2");
                content.OpenComponent<FontAwesomeIcon>(132);
                content.AddComponentParameter(133, "IconClass", fontawesome.Datum);
                content.AddComponentParameter(134, "MarginEnd", (int?)1);
                content.CloseComponent();
                content.AddContent(135, " ");
                // The null-conditional here is redundant, because the enclosing condition already
                // requires betreuungszeitBuchen to be non-null.
                content.AddContent(136, betreuungszeitBuchen?.BetreuungszeitStart.ToShortDateString());
                content.AddContent(137, " - ");
                content.AddContent(138, betreuungszeitBuchen?.BetreuungszeitEnde.ToShortDateString());
                content.CloseElement();

                // Only a contract partner of the course gets the paid extension button; everyone
                // else sees a warning that directs them to a study advisor.
                if (CampusTeilnehmer.CurrentKurs?.IsVertragspartner ?? false)
                {
                    content.OpenComponent<TelerikButton>(139);
                    content.AddComponentParameter(140, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowPopupBZ));
                    content.AddAttribute(141, "ChildContent", (RenderFragment)(button => button.AddMarkupContent(142, "Kostenpflichtig verlängern")));
                    content.CloseComponent();
                }
                else
                {
                    content.OpenComponent<InfoBox>(143);
                    content.AddComponentParameter(144, "TexteType", A1TexteType.Warnung);
                    content.AddAttribute(145, "Content", (RenderFragment)(box => box.AddMarkupContent(146, "Da Du nicht Vertragspartner für Deinen Studiengang bist, kannst Du online keine Betreuungszeit verlängern. Bitte wende Dich für die Buchung an einen Studienberater.")));
                    content.CloseComponent();
                }

                content.CloseElement();
                content.AddMarkupContent(147, "<hr>");
                content.CloseElement();
            }

            // Community functions and the alumni-only visibility box below are mutually exclusive:
            // one applies to every role except Alumni, the other only to Alumni.
            if (campusRolle != CampusRolle.Alumni)
            {
                content.OpenElement(148, "div");
                content.AddAttribute(149, "class", "d-flex gap-1");
                content.OpenComponent<TelerikCheckBox<bool?>>(150);
                content.AddComponentParameter(151, "Id", "cbFunktion");
                // CommunityFunktionen is a nullable bool, so the checkbox is typed bool? to bind
                // to it directly.
                content.AddComponentParameter(152, "Value", teilnehmerProfil.CommunityFunktionen);
                content.AddComponentParameter(153, "ValueChanged", EventCallback.Factory.Create<bool?>(this, value => teilnehmerProfil.CommunityFunktionen = value));
                content.AddComponentParameter(154, "ValueExpression", (Expression<Func<bool?>>)(() => teilnehmerProfil.CommunityFunktionen));
                content.CloseComponent();
                content.AddMarkupContent(156, "<label for=\"cbFunktion\"> Community-Funktionen</label>");
                content.CloseElement();
            }

            content.OpenElement(157, "div");
            content.AddAttribute(158, "class", "d-flex gap-1");
            content.OpenComponent<TelerikCheckBox<bool>>(159);
            content.AddComponentParameter(160, "Id", "cbPublish");
            content.AddComponentParameter(161, "Value", teilnehmerProfil.PublishAdresse);
            content.AddComponentParameter(162, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => teilnehmerProfil.PublishAdresse = value));
            content.AddComponentParameter(163, "ValueExpression", (Expression<Func<bool>>)(() => teilnehmerProfil.PublishAdresse));
            content.CloseComponent();
            // The "DORBEDEX" platform uses the wording without the gender colon; every other
            // platform uses "Teilnehmer:innen". The same switch repeats for phone and e-mail.
            if (AppSettings.Plattform == "DORBEDEX")
            {
                content.AddMarkupContent(164, "<label for=\"cbPublish\">Adresse anderen Teilnehmern anzeigen</label>");
            }
            else
            {
                content.AddMarkupContent(165, "<label for=\"cbPublish\">Adresse anderen Teilnehmer:innen anzeigen</label>");
            }
            content.CloseElement();

            content.OpenElement(167, "div");
            content.AddAttribute(168, "class", "d-flex gap-1");
            content.OpenComponent<TelerikCheckBox<bool>>(169);
            content.AddComponentParameter(170, "Id", "cbTelefon");
            content.AddComponentParameter(171, "Value", teilnehmerProfil.PublishTelefon);
            content.AddComponentParameter(172, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => teilnehmerProfil.PublishTelefon = value));
            content.AddComponentParameter(173, "ValueExpression", (Expression<Func<bool>>)(() => teilnehmerProfil.PublishTelefon));
            content.CloseComponent();
            if (AppSettings.Plattform == "DORBEDEX")
            {
                content.AddMarkupContent(174, "<label for=\"cbTelefon\">Telefon anderen Teilnehmern anzeigen</label>");
            }
            else
            {
                content.AddMarkupContent(175, "<label for=\"cbTelefon\">Telefon anderen Teilnehmer:innen anzeigen</label>");
            }
            content.CloseElement();

            content.OpenElement(177, "div");
            content.AddAttribute(178, "class", "d-flex gap-1");
            content.OpenComponent<TelerikCheckBox<bool>>(179);
            content.AddComponentParameter(180, "Id", "cbEmail");
            content.AddComponentParameter(181, "Value", teilnehmerProfil.PublishEmail);
            content.AddComponentParameter(182, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => teilnehmerProfil.PublishEmail = value));
            content.AddComponentParameter(183, "ValueExpression", (Expression<Func<bool>>)(() => teilnehmerProfil.PublishEmail));
            content.CloseComponent();
            if (AppSettings.Plattform == "DORBEDEX")
            {
                content.AddMarkupContent(184, "<label for=\"cbEmail\">E-Mail-Adresse anderen Teilnehmern anzeigen</label>");
            }
            else
            {
                content.AddMarkupContent(185, "<label for=\"cbEmail\">E-Mail-Adresse anderen Teilnehmer:innen anzeigen</label>");
            }
            content.CloseElement();

            if (campusRolle == CampusRolle.Alumni)
            {
                content.OpenElement(186, "div");
                content.AddAttribute(187, "class", "d-flex gap-1");
                content.OpenComponent<TelerikCheckBox<bool?>>(188);
                content.AddComponentParameter(189, "Id", "cbAlumniVisible");
                content.AddComponentParameter(190, "Value", teilnehmerProfil.AlumniVisibleOnly);
                content.AddComponentParameter(191, "ValueChanged", EventCallback.Factory.Create<bool?>(this, value => teilnehmerProfil.AlumniVisibleOnly = value));
                content.AddComponentParameter(192, "ValueExpression", (Expression<Func<bool?>>)(() => teilnehmerProfil.AlumniVisibleOnly));
                content.CloseComponent();
                content.AddMarkupContent(194, "<label for=\"cbAlumniVisible\">Nur für andere Alumni anzeigen</label>");
                content.CloseElement();
            }

            // A regular visit gets the description editor and a save button, while the alumni join
            // flow gets only a join button; both run OnSaveProfil, which branches on AlumniStart
            // again.
            if (!AlumniStart)
            {
                content.OpenElement(195, "div");
                content.AddAttribute(196, "class", "k-mt-4");
                content.AddMarkupContent(197, "<span>Hier hast Du die Möglichkeit, Dich anderen Teilnehmer:innen näher vorzustellen:</span>");
                content.OpenComponent<TelerikEditor>(198);
                content.AddComponentParameter(199, "EditMode", EditorEditMode.Div);
                content.AddComponentParameter(200, "Value", teilnehmerProfil.Profilbeschreibung);
                content.AddComponentParameter(201, "ValueChanged", EventCallback.Factory.Create<string>(this, value => teilnehmerProfil.Profilbeschreibung = value));
                content.AddComponentParameter(202, "ValueExpression", (Expression<Func<string>>)(() => teilnehmerProfil.Profilbeschreibung));
                content.CloseComponent();
                content.CloseElement();

                content.OpenElement(204, "div");
                content.OpenComponent<TelerikButton>(205);
                content.AddComponentParameter(206, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnSaveProfil));
                content.AddAttribute(207, "ChildContent", (RenderFragment)(button => button.AddContent(208, "Profil speichern")));
                content.CloseComponent();
                content.CloseElement();
            }
            else
            {
                content.OpenElement(209, "div");
                content.OpenComponent<TelerikButton>(210);
                content.AddComponentParameter(211, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnSaveProfil));
                content.AddAttribute(212, "ChildContent", (RenderFragment)(button => button.AddContent(213, "Beitreten")));
                content.CloseComponent();
                content.CloseElement();
            }
        }

        /// <summary>
        /// Loading starts after the first render rather than in OnInitialized. The two loads run
        /// one after the other, and each triggers its own re-render.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                await LoadProfil();

                // Runs after LoadProfil has finished. If the profile load failed, this call still
                // runs, but the period section is not rendered because the profile block is
                // hidden.
                await LoadBetreuungszeitraumInfo();
            }
        }

        /// <summary>
        /// Shows the overlay, fetches the profile for the current participant and re-renders.
        /// InvokeAsync is used so StateHasChanged runs on the renderer's context after the awaits.
        /// </summary>
        private async Task LoadProfil()
        {
            isLoading = true;

            await InvokeAsync(StateHasChanged);

            (HttpResponseMessage response, TeilnehmerProfilViewModel model) =
                await teilnehmerService.GetTeilnehmerProfil(new BaseTeilnehmer(CampusTeilnehmer));

            // On failure the previous teilnehmerProfil is kept (null on the first load) and a
            // generic error dialog is shown.
            if (response.IsSuccessStatusCode)
            {
                teilnehmerProfil = model;
            }
            else
            {
                await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
            }

            isLoading = false;

            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Does nothing when the current course is missing or does not use a tutoring period, so
        /// betreuungszeitBuchen stays as it was. It is also called after a booking to refresh the
        /// dates.
        /// </summary>
        private async Task LoadBetreuungszeitraumInfo()
        {
            if (CampusTeilnehmer.CurrentKurs?.UseBetreuungszeitraum ?? false)
            {
                isLoading = true;

                await InvokeAsync(StateHasChanged);

                (HttpResponseMessage response, TeilnehmerBetreuungszeitBuchenViewModel model) =
                    await teilnehmerService.GetBetreuungszeitBuchenViewModel(new BaseTeilnehmer(CampusTeilnehmer));

                // On failure the old booking model stays in place, so after a failed refresh the
                // section keeps showing the previous dates.
                if (response.IsSuccessStatusCode)
                {
                    betreuungszeitBuchen = model;
                }
                else
                {
                    await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
                }

                isLoading = false;

                await InvokeAsync(StateHasChanged);
            }
        }

        /// <summary>
        /// Saves the profile in one of two ways. The alumni join ends with a full page reload, and
        /// a normal save ends by reloading the profile, which also clears isLoading.
        /// </summary>
        private async void OnSaveProfil()
        {
            isLoading = true;

            await InvokeAsync(StateHasChanged);

            // Overwrites the stored path with the session's image state, so the value from an
            // upload or deletion is what reaches the server.
            teilnehmerProfil.ImagePath = imagePath;

            if (this.AlumniStart)
            {
                (HttpResponseMessage response, TeilnehmerProfilViewModel model) = await teilnehmerService.JoinAlumniCampus(teilnehmerProfil);

                // On a failed join the page stays as it is, with the overlay cleared so the user
                // can retry.
                if (!response.IsSuccessStatusCode)
                {
                    await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");

                    isLoading = false;

                    await InvokeAsync(StateHasChanged);
                }
                else
                {
                    // forceLoad reloads the whole app at the current URL rather than navigating
                    // inside it.
                    navManager.NavigateTo(navManager.Uri, forceLoad: true);

                    await InvokeAsync(StateHasChanged);
                }
            }
            else
            {
                (HttpResponseMessage response, TeilnehmerProfilViewModel model) = await teilnehmerService.SaveTeilnehmerProfil(teilnehmerProfil);

                // After a failed save the edited values remain in teilnehmerProfil, so a retry
                // sends them again.
                if (!response.IsSuccessStatusCode)
                {
                    await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");

                    isLoading = false;

                    await InvokeAsync(StateHasChanged);
                }
                else
                {
                    // The success message closes itself after 3000 ms.
                    NotificationComponent?.Show(new NotificationModel
                    {
                        Text = "Dein Profil wurde erfolgreich aktualisiert.",
                        ThemeColor = "success",
                        CloseAfter = 3000
                    });

                    // Reloading replaces teilnehmerProfil with the server's copy, so the form
                    // shows what was actually stored.
                    await LoadProfil();
                }
            }
        }

        /// <summary>
        /// Clears the pending image path and switches the preview to the placeholder; both take
        /// effect on the server only through OnSaveProfil.
        /// </summary>
        private async void RemoveImage()
        {
            imagePath = "";
            DeleteImage = true;
        }

        /// <summary>
        /// Handles both kinds of upload success; any other operation type leaves imagePath
        /// unchanged.
        /// </summary>
        private async Task OnSuccessHandler(UploadSuccessEventArgs e)
        {
            if (e.Operation == UploadOperationType.Upload)
            {
                // The server's response body is taken verbatim as the new image path.
                imagePath = e.Request.ResponseText;
            }

            if (e.Operation == UploadOperationType.Remove)
            {
                // Removing the file from the upload list reverts to the path currently stored on
                // the profile, or null if no profile is loaded.
                imagePath = teilnehmerProfil?.ImagePath;
            }
        }

        /// <summary>
        /// Opens the booking window. If there is exactly one option, it is selected first, so its
        /// price and new end date are already filled in. A null booking model makes the comparison
        /// false and skips the preselection.
        /// </summary>
        private async Task ShowPopupBZ()
        {
            if (betreuungszeitBuchen?.VerlaengerungsOptionen.Count == 1)
            {
                await BetreuungszeitraumSelected(betreuungszeitBuchen.VerlaengerungsOptionen.FirstOrDefault().Value);
            }

            ShowWindow = true;
        }

        /// <summary>
        /// Parses the chosen price, finds the option with that price and derives the new end date.
        /// For options {3: 120, 6: 220}, choosing 220 selects (6, 220) and moves the end from 31.03
        /// to 30.09. Alumni extend from today instead of from the current end.
        /// </summary>
        private async Task BetreuungszeitraumSelected(object objValue)
        {
            // Converting the value to a string and parsing it again uses the current culture in
            // both directions, so the decimal survives unchanged. If parsing fails, nothing
            // changes except for a re-render.
            if (decimal.TryParse(objValue.ToString(), out decimal value))
            {
                betreuungszeitBuchen.Preis = value;

                // Options are looked up by price, so if two options share a price, the first in
                // list order wins. If none match, FirstOrDefault returns the default pair (0, 0),
                // and the end date moves by zero months.
                betreuungszeitBuchen.SelectedOption = betreuungszeitBuchen.VerlaengerungsOptionen.FirstOrDefault(s => s.Value == value);

                if (betreuungszeitBuchen.IsAlumni)
                {
                    betreuungszeitBuchen.NeuesBetreuungszeitEnde = DateTime.Today.AddMonths(betreuungszeitBuchen.SelectedOption.Key);
                }
                else
                {
                    betreuungszeitBuchen.NeuesBetreuungszeitEnde = betreuungszeitBuchen.BetreuungszeitEnde.AddMonths(betreuungszeitBuchen.SelectedOption.Key);
                }

            }

            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Books the extension. The window closes whether the call succeeded or not, and the period
        /// info is then reloaded to show the server's new dates.
        /// </summary>
        private async Task BetreuungszeitBuchen()
        {
            if (betreuungszeitBuchen != null)
            {
                // Setting isLoading here disables the book button through its Enabled condition
                // once the component re-renders.
                isLoading = true;

                var response = await teilnehmerService.BetreuungszeitVerlaengern(betreuungszeitBuchen);

                if (!response.IsSuccessStatusCode)
                {
                    await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
                }
                else
                {
                    NotificationComponent?.Show(new NotificationModel
                    {
                        Text = "Deine Betreuungszeit wurde erfolgreich verlängert.",
                        ThemeColor = "success",
                        CloseAfter = 3000
                    });

                }

                ShowWindow = false;

                // The reload re-renders the component and clears isLoading itself; the assignment
                // after it repeats the reset.
                await LoadBetreuungszeitraumInfo();

                isLoading = false;
            }
        }

        #pragma warning restore 1591
    }
}

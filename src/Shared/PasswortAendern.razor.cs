/*
 * Renders a password-change form as a Blazor component whose markup is built by hand with
 * RenderTreeBuilder, using Telerik controls for the notification, floating labels, text boxes and
 * button. The two password boxes write back into Passwort and Passwort2, and the button runs
 * ChangePasswort. ChangePasswort checks that the entries match, their length and their mix of
 * character classes, and puts any failure into Fehler. If the checks pass, it sends the password
 * through teilnehmerService. A success status code sets success, which swaps the form for a
 * confirmation text; any other status opens a dialog with ServiceErrorMessage.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using Telerik.Blazor;
using Telerik.Blazor.Components;
#nullable enable
namespace A1TeilnehmerLibrary.Shared
{
    public class PasswortAendern : TeilnehmerComponentBaseClass
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikNotification>(0);
            builder.AddAttribute(1, "Class", "notificationClass");
            builder.AddAttribute(2, "HorizontalPosition", NotificationHorizontalPosition.Center);
            builder.AddAttribute(3, "VerticalPosition", NotificationVerticalPosition.Top);
            // Stores the rendered notification instance in NotificationComponent each time the
            // component is rendered.
            builder.AddComponentReferenceCapture(4, value => NotificationComponent = (TelerikNotification)value);
            builder.CloseComponent();
            builder.AddMarkupContent(5, "\r\n");

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "container");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "k-form telerik-blazor");
            builder.OpenElement(10, "fieldset");
            builder.AddAttribute(11, "class", "k-form-fieldset");
            builder.AddMarkupContent(12, "<legend class=\"f-form-legend\">Passwort ändern</legend>");

            // Once success is true, only the confirmation is rendered and the inputs and button
            // are left out, so this instance offers no second submission.
            if (success)
            {
                builder.AddMarkupContent(13, "<div class=\"alert k-bg-info\">Das Passwort wurde erfolgreich geändert.</div>");
            }
            else
            {
                builder.AddMarkupContent(14, "<div class=\"alert k-bg-info\">\r\n                    Das neue Passwort muss mindestens 8 Zeichen mit einem oder mehreren Sonderzeichen oder Zahlen enthalten und sollte Groß- und Kleinbuchstaben haben.\r\n                </div>");

                // Fehler starts as "" and is reset to "" at each click, so the warning box shows
                // only the message from the latest failed check.
                if (Fehler != "")
                {
                    builder.OpenElement(15, "div");
                    builder.AddAttribute(16, "class", "alert k-bg-warning");
                    builder.AddContent(17, Fehler);
                    builder.CloseElement();
                }

                builder.OpenElement(18, "div");
                builder.OpenComponent<TelerikFloatingLabel>(19);
                builder.AddAttribute(20, "Text", "Neues Passwort");
                // Passing Value, ValueChanged and ValueExpression together gives the same two-way
                // binding as @bind-Value, so each keystroke updates Passwort.
                builder.AddAttribute(21, "ChildContent", PasswordField("tbPasswort", Passwort, value => Passwort = value, () => Passwort));
                builder.CloseComponent();
                builder.CloseElement();
                builder.AddMarkupContent(22, "\r\n                ");

                builder.OpenElement(23, "div");
                builder.OpenComponent<TelerikFloatingLabel>(24);
                builder.AddAttribute(25, "Text", "Wiederholung");
                builder.AddAttribute(26, "ChildContent", PasswordField("tbPasswort2", Passwort2, value => Passwort2 = value, () => Passwort2));
                builder.CloseComponent();
                builder.CloseElement();
                builder.AddMarkupContent(27, "\r\n                ");

                builder.OpenElement(28, "div");
                builder.AddAttribute(29, "class", "mt-3");
                builder.OpenComponent<TelerikButton>(30);
                builder.AddAttribute(31, "ButtonType", ButtonType.Button);
                // Because the callback is created with this as receiver, Blazor re-renders this
                // component after ChangePasswort finishes, which makes new values of Fehler or
                // success visible.
                builder.AddAttribute(32, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ChangePasswort));
                builder.AddAttribute(33, "ChildContent", (RenderFragment)(content => content.AddMarkupContent(0, "Passwort ändern")));
                builder.CloseComponent();
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Returns a fragment with its own sequence numbers starting at 0; value is the property's
        /// value at render time, and setter receives each edit from the text box.
        /// </summary>
        private RenderFragment PasswordField(string id, string value, Action<string> setter, Expression<Func<string>> expression)
        {
            return field =>
            {
                field.OpenComponent<TelerikTextBox>(0);
                field.AddAttribute(1, "Id", id);
                field.AddAttribute(2, "Password", true);
                field.AddAttribute(3, "AutoComplete", "off");
                field.AddAttribute(4, "Width", "250px");
                field.AddAttribute(5, "Value", value);
                field.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<string>(this, setter));
                field.AddAttribute(7, "ValueExpression", expression);
                field.CloseComponent();
            };
        }

        private string Passwort { get;set; }
        private string Passwort2 { get; set; }
        private TelerikNotification NotificationComponent { get; set; }
        private bool success { get; set; }
        private string? Fehler { get; set; } = "";
        public async Task ChangePasswort()
        {
            Fehler = "";
            // Two null entries compare equal here and then fail the null check below, so an
            // untouched form gets the length message rather than the mismatch message.
            if(Passwort != Passwort2)
            {
                Fehler = "Die angegeben Passwörter stimmen nicht überein.";
                return;
            }
            if (Passwort is null || Passwort.Length < 8)
            {
                Fehler = "Das Passwort muss mindestens 8 Zeichen lang sein.";
                return;
            }

            // Each of the four regexes adds one point if at least one character of its class
            // appears. Letters only count if they are ASCII A–Z or a–z, so ä is neither upper nor
            // lower case. Symbols only count if they are in the listed set, so a space, ~ or a
            // quote adds nothing.
            int score = 0;

            // Contains numbers
            if (hasNumber.IsMatch(Passwort))
                score++;

            // Contains uppercase letters
            if (hasUpperChar.IsMatch(Passwort))
                score++;

            // Contains lowercase letters
            if (hasLowerChar.IsMatch(Passwort))
                score++;

            // Contains symbols
            if (hasSymbols.IsMatch(Passwort))
                score++;

            // At least three of the four classes are required. For example, "abcdefg1" scores 2
            // (lower case, digit) and is rejected, while "Abcdefg1" scores 3 and is accepted.
            if(score <= 2)
            {
                Fehler = "Bitte ein stärkeres Passwort auswählen. Das Passwort sollte aus Groß- und Kleinbuchstaben, Zahlen und Sonderzeichen bestehen.";
                return;
            }

            // Only Password is filled in; the course key travels as a separate argument.
            LoginViewModel model = new LoginViewModel();
            model.Password = Passwort;
            await ChangePassword(model);
        }

        private async Task ChangePassword(LoginViewModel model)
        {
            // KursKey is marked non-null with !, so this call relies on CampusTeilnehmer having a
            // course key when the button is clicked.
            var response = await teilnehmerService.ChangePasswort(model, CampusTeilnehmer.KursKey!);
            if (response.IsSuccessStatusCode)
            {
                success = true;
            }
            else
            {
                // On failure success stays false, so the form stays usable for another attempt,
                // and the service error is shown in a dialog rather than in Fehler.
                await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
            }
        }

        // Contains at least one number
        private Regex hasNumber = new Regex(@"[0-9]+", RegexOptions.Compiled);

        // Contains at least one upper case
        private Regex hasUpperChar = new Regex(@"[A-Z]+", RegexOptions.Compiled);

        // Contains at least one lower case
        private Regex hasLowerChar = new Regex(@"[a-z]+", RegexOptions.Compiled);

        // Contains at least one special character
        private Regex hasSymbols = new Regex(@"[!@#$%^&*()_+=\[{\]};:<>|./?,-]", RegexOptions.Compiled);
    }
}

/*
 * Renders a username and password form and hands the filled model to the parent on a valid submit.
 * One LoginTeilnehmerViewModel instance backs the whole form. OnInitialized wraps it in the
 * EditContext that the TelerikForm uses, the text boxes write into its properties,
 * DataAnnotationsValidator checks its attributes, and the same instance is passed to
 * OnValidSubmit. While that callback runs, the submit button is disabled, then enabled again. An
 * invalid submit runs an empty handler, so only the validation messages under each field respond.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Telerik.Blazor.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using lorvirex.AcademyOne.DomainLayer.Core.Constants;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels.Teilnehmer;

namespace A1TeilnehmerLibrary.Shared
{
	public class Login : ComponentBase
	{
		[Parameter]
		public EventCallback<LoginTeilnehmerViewModel> OnValidSubmit { get; set; }

        [Inject]
        private FontAwesomeIconClasses fontawesome { get; set; } = default!;
        [Inject]
        private ITelerikStringLocalizer L { get; set; } = default!;

        [Parameter]
        public CampusTeilnehmerViewModel? Teilnehmer { get; set; }

        /// <summary>
        /// Created once per component instance. The EditContext, the bindings and the callback all
        /// point at this object, so replacing it after OnInitialized would leave the form
        /// validating the old instance.
        /// </summary>
        public LoginTeilnehmerViewModel loginViewModel { get; set; } = new LoginTeilnehmerViewModel();
        EditContext? loginEditContext { get; set; }
        /// <summary>
        /// Bound to the button's Enabled parameter, and false only between the start and end of
        /// HandleValidSubmit.
        /// </summary>
        bool loginEnabled { get; set; } = true;
        protected override void OnInitialized()
        {
            // Must run before the first render, since the form receives this context rather than a
            // Model.
            loginEditContext = new EditContext(loginViewModel);
            base.OnInitialized();
        }

        /// <summary>
        /// Flips loginEnabled and forces a render through InvokeAsync, so the disabled button is
        /// shown before the parent's work starts. A second click therefore cannot submit again
        /// while the awaited callback is pending.
        /// </summary>
        private async void HandleValidSubmit()
        {
            loginEnabled = false;
            await InvokeAsync(StateHasChanged);
            // The button is re-enabled in the finally block, even if the parent callback throws.
            try
            {
                await OnValidSubmit.InvokeAsync(loginViewModel);
            }
            finally
            {
                loginEnabled = true;
                await InvokeAsync(StateHasChanged);
            }
        }

        private void HandleInvalidSubmit()
        {
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikForm>(0);
            builder.AddComponentParameter(1, "EditContext", loginEditContext);
            // Both submit callbacks are typed for EditContext, but the handlers ignore it and read
            // loginViewModel directly.
            builder.AddComponentParameter(2, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
            builder.AddComponentParameter(3, "OnInvalidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleInvalidSubmit));
            builder.AddComponentParameter(4, "Width", "300px");
            // The validator sits in FormValidation so it attaches to the form's EditContext, which
            // is the loginEditContext created in OnInitialized.
            builder.AddAttribute(5, "FormValidation", (RenderFragment)(validation =>
            {
                validation.OpenComponent<DataAnnotationsValidator>(6);
                validation.CloseComponent();
            }));
            builder.AddAttribute(7, "FormItems", (RenderFragment)(items =>
            {
                items.OpenComponent<FormItem>(8);
                // Field must match a property name on loginViewModel. Renaming Username or
                // Password on the model needs the same change here and in the lambdas below.
                items.AddComponentParameter(9, "Field", "Username");
                items.AddComponentParameter(10, "Hint", L["Form_Username_Hint"]);
                items.AddAttribute(11, "Template", (RenderFragment)(userTemplate =>
                {
                    userTemplate.OpenComponent<TelerikFloatingLabel>(12);
                    userTemplate.AddComponentParameter(13, "Text", L["Form_Username"]);
                    userTemplate.AddAttribute(14, "ChildContent", (RenderFragment)(userLabel =>
                    {
                        userLabel.OpenComponent<TelerikTextBox>(15);
                        userLabel.AddComponentParameter(16, "Id", "user");
                        userLabel.AddComponentParameter(17, "AutoComplete", "username");
                        userLabel.AddComponentParameter(18, "Value", loginViewModel.Username);
                        userLabel.AddComponentParameter(19, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => loginViewModel.Username = value));
                        // ValueExpression lets the form build the field identifier for Username,
                        // which ties edits, validation state and the message component below to
                        // the same field.
                        userLabel.AddComponentParameter(20, "ValueExpression", (Expression<Func<string>>)(() => loginViewModel.Username));
                        userLabel.CloseComponent();
                    }));
                    userTemplate.CloseComponent();
                    userTemplate.AddMarkupContent(21, "\r\n                    ");

                    userTemplate.OpenComponent<TelerikValidationMessage<string>>(22);
                    userTemplate.AddComponentParameter(23, "For", (Expression<Func<string>>)(() => loginViewModel.Username));
                    // Each message for the field becomes its own span, so two failing rules show
                    // two spans side by side.
                    userTemplate.AddComponentParameter(24, "Template", (RenderFragment<IEnumerable<string>>)(userMessages => userMessageBuilder =>
                    {
                        foreach (string message in userMessages)
                        {
                            userMessageBuilder.OpenElement(25, "span");
                            userMessageBuilder.AddAttribute(26, "class", "login-info");
                            userMessageBuilder.AddContent(27, message);
                            userMessageBuilder.CloseElement();
                        }
                    }));
                    userTemplate.CloseComponent();
                }));
                items.CloseComponent();
                items.AddMarkupContent(28, "\r\n            ");

                items.OpenComponent<FormItem>(29);
                items.AddComponentParameter(30, "Field", "Password");
                items.AddAttribute(31, "Template", (RenderFragment)(passTemplate =>
                {
                    passTemplate.OpenComponent<TelerikFloatingLabel>(32);
                    passTemplate.AddComponentParameter(33, "Text", L["Form_Password"]);
                    passTemplate.AddAttribute(34, "ChildContent", (RenderFragment)(passLabel =>
                    {
                        passLabel.OpenComponent<TelerikTextBox>(35);
                        passLabel.AddComponentParameter(36, "Id", "pass");
                        // Password true renders a masked input. The current-password autocomplete
                        // hint pairs with the username hint above for browser password managers.
                        passLabel.AddComponentParameter(37, "Password", true);
                        passLabel.AddComponentParameter(38, "AutoComplete", "current-password");
                        passLabel.AddComponentParameter(39, "Value", loginViewModel.Password);
                        passLabel.AddComponentParameter(40, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => loginViewModel.Password = value));
                        passLabel.AddComponentParameter(41, "ValueExpression", (Expression<Func<string>>)(() => loginViewModel.Password));
                        passLabel.CloseComponent();
                    }));
                    passTemplate.CloseComponent();
                    passTemplate.AddMarkupContent(42, "\r\n                    ");

                    passTemplate.OpenComponent<TelerikValidationMessage<string>>(43);
                    // The For expression has to name the same property as the text box's
                    // ValueExpression so the messages belong to this field.
                    passTemplate.AddComponentParameter(44, "For", (Expression<Func<string>>)(() => loginViewModel.Password));
                    passTemplate.AddComponentParameter(45, "Template", (RenderFragment<IEnumerable<string>>)(passMessages => passMessageBuilder =>
                    {
                        foreach (string message in passMessages)
                        {
                            passMessageBuilder.OpenElement(46, "span");
                            passMessageBuilder.AddAttribute(47, "class", "login-info");
                            passMessageBuilder.AddContent(48, message);
                            passMessageBuilder.CloseElement();
                        }
                    }));
                    passTemplate.CloseComponent();
                }));
                items.CloseComponent();
            }));
            builder.AddAttribute(49, "FormButtons", (RenderFragment)(buttons =>
            {
                buttons.OpenComponent<TelerikButton>(50);
                // Reads loginEnabled on every render, which is why HandleValidSubmit requests a
                // render after each change of that flag.
                buttons.AddComponentParameter(51, "Enabled", loginEnabled);
                buttons.AddComponentParameter(52, "Size", "lg");
                buttons.AddComponentParameter(53, "ButtonType", ButtonType.Submit);
                buttons.AddComponentParameter(54, "Icon", (object)fontawesome.Login);
                buttons.AddComponentParameter(55, "ThemeColor", "primary");
                buttons.AddAttribute(56, "ChildContent", (RenderFragment)(caption => caption.AddContent(57, "Anmelden")));
                buttons.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}

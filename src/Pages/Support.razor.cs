/*
 * Page at /support that shows a support form together with the client user agent and app version,
 * and sends the form's mail with both values appended. OnInitializedAsync fills them from
 * JavaScript and the assembly in a web environment, otherwise from documentService. SendEMail
 * posts the mail for the current course and sets IsVersendet and HasError, after which the form
 * and grid give way to a success or error message.
 */
using System.Net.Http.Formatting;
using lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1WebApi;
using lorvirex.AcademyOne.DomainLayer.Core.RequestModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Texte;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using A1TeilnehmerLibrary.Classes;
using A1TeilnehmerLibrary.Shared;
using System.Reflection;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Pages;

[Microsoft.AspNetCore.Components.Route("/support")]
public class Support : TeilnehmerBasePage
{
    [Inject] private IJSRuntime JsRuntime { get; set; }
    [Inject] private ITeilnehmerHttpClient teilnehmerHttpClient { get; set; }
    /// <summary>
    /// Empty until OnInitializedAsync sets it, so a render while the JavaScript call is pending
    /// shows the grid with empty values.
    /// </summary>
    private string UserAgent { get; set; } = "";
    private string Version { get; set; } = "";
    /// <summary>
    /// Set to true only in SendEMail and never reset, so the form does not come back for the
    /// lifetime of this component.
    /// </summary>
    private bool IsVersendet { get; set; } = false;
    /// <summary>
    /// Read only when IsVersendet is true, where it selects the error message over the success
    /// message.
    /// </summary>
    private bool HasError { get; set; } = false;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<h3>Support</h3>");
        builder.OpenComponent<A1InfoText>(1);
        builder.AddComponentParameter(2, "TextKey", "TeilnehmerCampus_Support_Text");
        builder.AddComponentParameter(3, "TextType", (A1TexteType?)A1TexteType.Text);
        builder.AddComponentParameter(4, "Variante", CampusTeilnehmer?.CurrentKurs?.TexteVarianteId);
        builder.CloseComponent();

        if (!IsVersendet)
        {
            builder.OpenComponent<lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared.SupportFormular>(5);
            // Wraps SendEMail in an EventCallback bound to this component, so the form hands over
            // its filled EmailItem and the page re-renders afterwards.
            builder.AddComponentParameter(6, "EMailSend", EventCallback.Factory.Create<EmailItem>(this, SendEMail));
            builder.CloseComponent();

            // Two-by-two grid: a fixed 100px label column and a second column holding the
            // UserAgent and Version values, each item placed by its Column and Row starting at 1.
            builder.OpenComponent<TelerikGridLayout>(8);
            builder.AddComponentParameter(9, "Class", "k-text-primary small fst-italic mt-3");
            builder.AddAttribute(10, "GridLayoutRows", new RenderFragment(rows =>
            {
                rows.OpenComponent<GridLayoutRow>(11);
                rows.CloseComponent();
                rows.OpenComponent<GridLayoutRow>(13);
                rows.CloseComponent();
            }));
            builder.AddAttribute(14, "GridLayoutColumns", new RenderFragment(columns =>
            {
                columns.OpenComponent<GridLayoutColumn>(15);
                columns.AddComponentParameter(16, "Width", "100px");
                columns.CloseComponent();
                columns.OpenComponent<GridLayoutColumn>(18);
                columns.CloseComponent();
            }));
            builder.AddAttribute(19, "GridLayoutItems", new RenderFragment(items =>
            {
                items.OpenComponent<GridLayoutItem>(20);
                items.AddComponentParameter(21, "Column", (int?)1);
                items.AddComponentParameter(22, "Row", (int?)1);
                items.AddAttribute(23, "ChildContent", new RenderFragment(content => content.AddMarkupContent(24, "Client:")));
                items.CloseComponent();

                items.OpenComponent<GridLayoutItem>(26);
                items.AddComponentParameter(27, "Column", (int?)2);
                items.AddComponentParameter(28, "Row", (int?)1);
                // AddContent, unlike the AddMarkupContent used for the labels, writes the user
                // agent as plain text, so any markup in it is not interpreted.
                items.AddAttribute(29, "ChildContent", new RenderFragment(content => content.AddContent(30, UserAgent)));
                items.CloseComponent();

                items.OpenComponent<GridLayoutItem>(32);
                items.AddComponentParameter(33, "Column", (int?)1);
                items.AddComponentParameter(34, "Row", (int?)2);
                items.AddAttribute(35, "ChildContent", new RenderFragment(content => content.AddMarkupContent(36, "App-Version:")));
                items.CloseComponent();

                items.OpenComponent<GridLayoutItem>(38);
                items.AddComponentParameter(39, "Column", (int?)2);
                items.AddComponentParameter(40, "Row", (int?)2);
                items.AddAttribute(41, "ChildContent", new RenderFragment(content => content.AddContent(42, Version)));
                items.CloseComponent();
            }));
            builder.CloseComponent();
        }
        else if (HasError)
        {
            builder.AddMarkupContent(43, "<div class=\"alert alert-danger\">Die Anfrage konnte nicht versendet werden!</div>");
        }
        else
        {
            builder.AddMarkupContent(44, "<div class=\"alert alert-info\">Die Anfrage wurde erfolgreich versendet</div>");
        }
    }

    protected override async Task OnInitializedAsync()
    {
        if (documentService.IsWebEnvironment())
        {
            // Calls the JavaScript function getUserAgent, which the hosting page has to provide or
            // the call throws; the app version is the assembly version of this page's type, or an
            // empty string if any part of that chain is null.
            var varUserAgent = await JsRuntime.InvokeAsync<string>("getUserAgent");
            UserAgent = varUserAgent;
            Version = this.GetType()?.Assembly?.GetName()?.Version?.ToString() ?? "";

        }
        else
        {
            UserAgent = documentService.GetUserAgent();
            Version = documentService.GetVersion();
        }

    }

    public async Task SendEMail(EmailItem e)
    {
        // Mutates the received EmailItem, adding two HTML line breaks and a line with client and
        // app version to the body before sending.
        e.MailBody += $"<br/><br/>Client: {UserAgent}; AppVersion: {Version}";
        var response = await teilnehmerHttpClient.SendSupportMail(e, CampusTeilnehmer.CurrentKurs.KursKey);
        // Set regardless of the status code, so after any response the form is replaced by one of
        // the two messages.
        IsVersendet = true;
        HasError = !response.IsSuccessStatusCode;

        // Requests the re-render through the component's dispatcher so the message replaces the
        // form.
        await InvokeAsync(StateHasChanged);
    }
}

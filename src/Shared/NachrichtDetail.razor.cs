/*
 * Partial Blazor component class whose only state is the personal forum message its parent must
 * pass in.
 */
namespace A1TeilnehmerLibrary.Shared
{
    using Microsoft.AspNetCore.Components;
    using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
    using System.Net.Http.Headers;
    using System.Net.Http;
    using Telerik.Blazor;
    using Telerik.Blazor.Components;
    using Microsoft.AspNetCore.Components.Forms;
    using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Nachrichten;

    public partial class NachrichtDetail
    {
        /// <summary>
        /// EditorRequired only makes the build warn when a parent leaves this out; at runtime the
        /// value can still be null.
        /// </summary>
        [Parameter, EditorRequired] public ForumPersonalMessageViewModel Nachricht { get; set; }
    }

}

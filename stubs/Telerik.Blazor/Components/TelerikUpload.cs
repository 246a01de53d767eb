// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Telerik.Blazor.Internal;

namespace Telerik.Blazor.Components;

public class UploadFileInfo
{
    public string Name { get; set; }
}

/// <summary>The answer of the server to an upload or remove request.</summary>
public class UploadHttpRequest
{
    public int Status { get; set; }
    public string ResponseText { get; set; }
}

public class UploadSuccessEventArgs
{
    public List<UploadFileInfo> Files { get; set; }
    public UploadOperationType Operation { get; set; }
    public UploadHttpRequest Request { get; set; }
}

/// <summary>Raised before a file is sent or removed; headers added here go with the request.</summary>
public class UploadEventArgs
{
    public Dictionary<string, object> RequestHeaders { get; set; } = new();
}

/// <summary>
/// Chooses files and posts each one from the browser as multipart/form-data (field SaveField) to
/// SaveUrl, at once with AutoUpload or on the upload button. AllowedExtensions and MaxFileSize are
/// checked first. OnSuccess follows every successful upload and remove.
/// </summary>
public class TelerikUpload : ComponentBase
{
    private readonly List<Entry> entries = new();
    private ElementReference input;

    [Inject] private IJSRuntime JS { get; set; }

    [Parameter] public string SaveUrl { get; set; }
    [Parameter] public string SaveField { get; set; } = "files";
    [Parameter] public string RemoveUrl { get; set; }
    [Parameter] public List<string> AllowedExtensions { get; set; }
    [Parameter] public long? MaxFileSize { get; set; }
    [Parameter] public bool Multiple { get; set; } = true;
    [Parameter] public bool AutoUpload { get; set; } = true;
    [Parameter] public bool Enabled { get; set; } = true;
    [Parameter] public EventCallback<UploadEventArgs> OnUpload { get; set; }
    [Parameter] public EventCallback<UploadEventArgs> OnRemove { get; set; }
    [Parameter] public EventCallback<UploadSuccessEventArgs> OnSuccess { get; set; }
    [Parameter] public RenderFragment SelectFilesButtonTemplate { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "k-upload");

        builder.OpenElement(2, "label");
        builder.AddAttribute(3, "class", Css.Classes("k-upload-button", TelerikButton.ButtonClasses(null, null, null), Enabled ? null : "disabled"));
        builder.AddAttribute(4, "style", "position:relative;");
        if (SelectFilesButtonTemplate is not null)
        {
            builder.AddContent(5, SelectFilesButtonTemplate);
        }
        else
        {
            // The captions and status messages in this stub are fixed German strings. The Telerik
            // upload takes its texts from its localization messages.
            builder.AddContent(6, Multiple ? "Dateien auswählen..." : "Datei auswählen...");
        }

        builder.OpenElement(7, "input");
        builder.AddAttribute(8, "type", "file");
        builder.AddAttribute(9, "multiple", Multiple);
        builder.AddAttribute(10, "accept", AllowedExtensions is { Count: > 0 } ? string.Join(",", AllowedExtensions) : null);
        builder.AddAttribute(11, "disabled", !Enabled);
        builder.AddAttribute(12, "style", "position:absolute;width:1px;height:1px;opacity:0;overflow:hidden;");
        builder.AddAttribute(13, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, ChooseAsync));
        builder.AddElementReferenceCapture(14, reference => input = reference);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(15, "ul");
        builder.AddAttribute(16, "class", "k-upload-files list-unstyled");
        foreach (var entry in entries)
        {
            builder.OpenElement(17, "li");
            builder.SetKey(entry);
            builder.AddAttribute(18, "class", Css.Classes("k-file", entry.Status switch
            {
                Status.Uploaded => "k-file-success text-success",
                Status.Invalid or Status.Failed => "k-file-error text-danger",
                _ => null
            }));
            builder.AddAttribute(19, "data-status", entry.Status.ToString());
            builder.OpenElement(20, "span");
            builder.AddAttribute(21, "class", "k-file-name");
            builder.AddContent(22, entry.Name);
            builder.CloseElement();
            builder.OpenElement(23, "span");
            builder.AddAttribute(24, "class", "k-file-validation-message small ms-2");
            builder.AddContent(25, entry.Message);
            builder.CloseElement();
            builder.OpenElement(26, "button");
            builder.AddAttribute(27, "type", "button");
            builder.AddAttribute(28, "class", "k-upload-action btn btn-sm");
            builder.AddAttribute(29, "aria-label", "Entfernen");
            builder.AddAttribute(30, "disabled", entry.Status == Status.Uploading);
            builder.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveAsync(entry)));
            builder.AddContent(32, "\u2715");
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.CloseElement();

        if (!AutoUpload && entries.Any(entry => entry.Status == Status.Chosen))
        {
            builder.OpenElement(33, "button");
            builder.AddAttribute(34, "type", "button");
            builder.AddAttribute(35, "class", Css.Classes("k-upload-selected", TelerikButton.ButtonClasses("primary", null, null)));
            builder.AddAttribute(36, "disabled", !Enabled);
            builder.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, UploadChosenAsync));
            builder.AddContent(38, "Hochladen");
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    private async Task ChooseAsync()
    {
        // Choosing files raises no event here. The Telerik upload raises OnSelect first, and a
        // handler there can cancel the selection.
        var taken = await Js.InvokeAsync<List<TakenFile>>(JS, "uploadTake", input);
        if (taken is null || taken.Count == 0)
        {
            return;
        }

        if (!Multiple)
        {
            foreach (var old in entries.Where(entry => entry.Status != Status.Uploaded).ToList())
            {
                await ForgetAsync(old);
            }
        }

        foreach (var file in Multiple ? taken : taken.Take(1))
        {
            var entry = new Entry { Id = file.Id, Name = file.Name, Status = Status.Chosen };
            var extension = Path.GetExtension(file.Name);
            if (AllowedExtensions is { Count: > 0 } && !AllowedExtensions.Contains(extension, StringComparer.OrdinalIgnoreCase))
            {
                entry.Status = Status.Invalid;
                entry.Message = "Dateityp nicht erlaubt.";
            }
            else if (MaxFileSize is { } max && file.Size > max)
            {
                entry.Status = Status.Invalid;
                entry.Message = "Datei zu groß.";
            }

            entries.Add(entry);
        }

        if (AutoUpload)
        {
            await UploadChosenAsync();
        }
    }

    private async Task UploadChosenAsync()
    {
        foreach (var entry in entries.Where(entry => entry.Status == Status.Chosen).ToList())
        {
            entry.Status = Status.Uploading;
            entry.Message = "Wird hochgeladen...";
            StateHasChanged();

            var args = new UploadEventArgs();
            // Only RequestHeaders is carried from the handler to the request. The Telerik
            // UploadEventArgs also offers RequestData and IsCancelled, so a handler there can add
            // form data or cancel the upload, which this stub does not allow.
            await OnUpload.InvokeAsync(args);
            var answer = await Js.InvokeAsync<Answer>(JS, "uploadSend", entry.Id, SaveUrl, SaveField ?? "files", args.RequestHeaders);
            if (answer is { Status: >= 200 and < 300 })
            {
                entry.Status = Status.Uploaded;
                entry.Message = "Hochgeladen";
                await OnSuccess.InvokeAsync(Success(entry, UploadOperationType.Upload, answer));
            }
            else
            {
                // A failed upload only marks its entry in this stub. The Telerik upload also
                // raises OnError with the server's answer.
                entry.Status = Status.Failed;
                entry.Message = answer is null ? "Upload fehlgeschlagen." : $"Upload fehlgeschlagen ({answer.Status}).";
            }
        }
    }

    private async Task RemoveAsync(Entry entry)
    {
        if (entry.Status != Status.Uploaded)
        {
            await ForgetAsync(entry);
            return;
        }

        var answer = new Answer(200, string.Empty);
        if (!string.IsNullOrEmpty(RemoveUrl))
        {
            var args = new UploadEventArgs();
            await OnRemove.InvokeAsync(args);
            answer = await Js.InvokeAsync<Answer>(JS, "uploadRemove", RemoveUrl, entry.Name, args.RequestHeaders);
            if (answer is not { Status: >= 200 and < 300 })
            {
                entry.Message = "Entfernen fehlgeschlagen.";
                return;
            }
        }

        await ForgetAsync(entry);
        await OnSuccess.InvokeAsync(Success(entry, UploadOperationType.Remove, answer));
    }

    private async Task ForgetAsync(Entry entry)
    {
        entries.Remove(entry);
        await Js.InvokeVoidAsync(JS, "uploadForget", entry.Id);
    }

    private static UploadSuccessEventArgs Success(Entry entry, UploadOperationType operation, Answer answer) => new()
    {
        Files = new List<UploadFileInfo> { new() { Name = entry.Name } },
        Operation = operation,
        Request = new UploadHttpRequest { Status = answer.Status, ResponseText = answer.Text }
    };

    private enum Status
    {
        Chosen,
        Invalid,
        Uploading,
        Uploaded,
        Failed
    }

    private sealed class Entry
    {
        public int Id { get; init; }
        public string Name { get; init; }
        public Status Status { get; set; }
        public string Message { get; set; }
    }

    private sealed record TakenFile(int Id, string Name, long Size);

    private sealed record Answer(int Status, string Text);
}

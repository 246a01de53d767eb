// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
namespace Telerik.Blazor.Components;

/// <summary>
/// Predefined dialogs, cascaded by <see cref="TelerikRootComponent"/>, which shows them as modals.
/// Each task completes when the user answers. A factory that no root component shows (e.g. one a
/// test cascades itself) completes at once.
/// </summary>
public class DialogFactory
{
    internal event Action Changed;

    internal List<OpenDialog> Open { get; } = new();

    public Task AlertAsync(string text, string title = null) => Show(text, title, confirm: false);

    public Task<bool> ConfirmAsync(string text, string title = null) => Show(text, title, confirm: true);

    private Task<bool> Show(string text, string title, bool confirm)
    {
        if (Changed is null)
        {
            return Task.FromResult(false);
        }

        var dialog = new OpenDialog(text, title, confirm);
        Open.Add(dialog);
        Changed();
        return dialog.Answer.Task;
    }

    internal void Close(OpenDialog dialog, bool answer)
    {
        Open.Remove(dialog);
        Changed?.Invoke();
        dialog.Answer.TrySetResult(answer);
    }

    internal sealed class OpenDialog(string text, string title, bool confirm)
    {
        public string Text { get; } = text;
        public string Title { get; } = title;
        public bool Confirm { get; } = confirm;
        public TaskCompletionSource<bool> Answer { get; } = new(TaskCreationOptions.RunContinuationsAsynchronously);
    }
}

/*
 * Gives tests an in-memory version of the browser's local storage: typed values are saved as JSON
 * text and plain strings are saved as they are. The test context registers one instance as the
 * storage service and also reads and changes it directly, so tests can look at or set what the
 * campus stores.
 */
using System.Text.Json;
using Blazored.LocalStorage;

namespace A1Teilnehmer.Tests;

/// <summary>The browser's local storage for tests: values kept as JSON in a dictionary.</summary>
public class MemoryLocalStorage : ILocalStorageService
{
    /// <summary>
    /// Holds the stored text per key: the JSON for typed values, or the raw string for string
    /// values.
    /// </summary>
    private readonly Dictionary<string, string> items = new();

    /// <summary>
    /// These event accessors drop every handler, so no change is ever reported.
    /// </summary>
    public event EventHandler<ChangingEventArgs>? Changing { add { } remove { } }
    public event EventHandler<ChangedEventArgs>? Changed { add { } remove { } }

    /// <summary>
    /// Returns the stored text as it is, or null for a missing key, so a token stored with
    /// SetItemAsync still has its JSON quotes.
    /// </summary>
    public string? this[string key] => items.GetValueOrDefault(key);

    public ValueTask ClearAsync(CancellationToken cancellationToken = default) { items.Clear(); return default; }
    /// <summary>
    /// A missing key gives default(T) without parsing anything.
    /// </summary>
    public ValueTask<T?> GetItemAsync<T>(string key, CancellationToken cancellationToken = default) =>
        ValueTask.FromResult(items.TryGetValue(key, out var json) ? Read<T>(json) : default);
    public ValueTask<string?> GetItemAsStringAsync(string key, CancellationToken cancellationToken = default) => ValueTask.FromResult(items.GetValueOrDefault(key));
    /// <summary>
    /// Gives null for an index past the end; the order follows the dictionary's enumeration.
    /// </summary>
    public ValueTask<string?> KeyAsync(int index, CancellationToken cancellationToken = default) => ValueTask.FromResult(items.Keys.ElementAtOrDefault(index));
    /// <summary>
    /// The keys are copied, so later changes do not alter the returned sequence.
    /// </summary>
    public ValueTask<IEnumerable<string>> KeysAsync(CancellationToken cancellationToken = default) => ValueTask.FromResult<IEnumerable<string>>(items.Keys.ToList());
    public ValueTask<bool> ContainKeyAsync(string key, CancellationToken cancellationToken = default) => ValueTask.FromResult(items.ContainsKey(key));
    public ValueTask<int> LengthAsync(CancellationToken cancellationToken = default) => ValueTask.FromResult(items.Count);
    public ValueTask RemoveItemAsync(string key, CancellationToken cancellationToken = default) { items.Remove(key); return default; }
    public ValueTask RemoveItemsAsync(IEnumerable<string> keys, CancellationToken cancellationToken = default) { foreach (var key in keys) items.Remove(key); return default; }
    /// <summary>
    /// Serializes the value, so the string abc is stored with its quotes as "abc".
    /// </summary>
    public ValueTask SetItemAsync<T>(string key, T data, CancellationToken cancellationToken = default) { items[key] = JsonSerializer.Serialize(data); return default; }
    public ValueTask SetItemAsStringAsync(string key, string data, CancellationToken cancellationToken = default) { items[key] = data; return default; }

    /// <summary>Like the real service, a stored plain string reads back as that string.</summary>
    private static T? Read<T>(string json)
    {
        // If the stored text is not valid JSON, for example a bare K1, and a string is asked for,
        // the raw text comes back. For any other type the JsonException is thrown on.
        try { return JsonSerializer.Deserialize<T>(json); }
        catch (JsonException) when (typeof(T) == typeof(string)) { return (T)(object)json; }
    }
}

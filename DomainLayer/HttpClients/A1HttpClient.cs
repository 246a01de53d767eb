using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using Blazored.LocalStorage;
using Microsoft.Extensions.Configuration;

namespace lorvirex.AcademyOne.DomainLayer.Core.HttpClients;

/// <summary>
/// Base of the typed clients of the web API. Every call is <c>POST {area}/{method}</c> with the
/// arguments as one JSON object; the learner's sign-in token, kept in local storage under
/// <c>{Plattform}_user_token</c>, goes with it as a bearer header.
/// </summary>
public abstract class A1HttpClient
{
    public const string UserTokenKeySuffix = "_user_token";

    protected readonly HttpClient http;
    private readonly ILocalStorageService localStorage;
    private readonly string area;

    protected A1HttpClient(HttpClient http, ILocalStorageService localStorage, IConfiguration configuration, string area)
    {
        this.http = http;
        this.localStorage = localStorage;
        this.area = area;
        UserTokenKey = configuration["AppSettings:Plattform"] + UserTokenKeySuffix;
    }

    public string UserTokenKey { get; }

    public string? BaseAddress => http.BaseAddress?.ToString();

    protected async Task<HttpResponseMessage> SendAsync(string method, object? arguments = null)
    {
        using var request = new HttpRequestMessage(HttpMethod.Post, $"{area}/{method}")
        {
            Content = JsonContent.Create(arguments ?? new { })
        };
        var token = await localStorage.GetItemAsync<string>(UserTokenKey);
        if (!string.IsNullOrEmpty(token))
        {
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
        }
        return await http.SendAsync(request);
    }

    /// <summary>
    /// The answer's body is read only on success; a file answer (<c>byte[]</c>) is read as bytes.
    /// </summary>
    protected async Task<(HttpResponseMessage, T?)> PostAsync<T>(string method, object? arguments = null)
    {
        var response = await SendAsync(method, arguments);
        if (!response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.NoContent)
        {
            return (response, default);
        }
        if (typeof(T) == typeof(byte[]))
        {
            return (response, (T)(object)await response.Content.ReadAsByteArrayAsync());
        }
        return (response, await response.Content.ReadFromJsonAsync<T>());
    }
}

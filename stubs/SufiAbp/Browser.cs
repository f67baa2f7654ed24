// Stand-in for the host framework's browser storage service (ValdeRa.SufiAbp.UI.Browser): the
// browser's localStorage through IJSRuntime.
using Microsoft.JSInterop;

namespace ValdeRa.SufiAbp.UI.Browser;

public interface ILocalStorageService
{
    Task<string?> GetItemAsync(string key);
    Task SetItemAsync(string key, string value);
}

public class LocalStorageService(IJSRuntime js) : ILocalStorageService
{
    public async Task<string?> GetItemAsync(string key)
        => await js.InvokeAsync<string?>("localStorage.getItem", key);

    public async Task SetItemAsync(string key, string value)
        => await js.InvokeVoidAsync("localStorage.setItem", key, value);
}

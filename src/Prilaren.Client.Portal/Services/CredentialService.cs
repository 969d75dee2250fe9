/*
 * Keeps a login token and a serialized data store in browser local storage. Each method resolves
 * the local storage service from a new DI scope made for that call. Load caches the last value it
 * read, so that Save(null) can write it back.
 */
using Blazored.LocalStorage;
using Prilaren.Abstractions.Dtos;
using Prilaren.Client.Interfaces;
using Jacko1394.Protobuf;
using Microsoft.Extensions.DependencyInjection;
namespace Prilaren.Client.Portal.Services;

public class CredentialService(IServiceProvider services) : ICredentialService
{
    const string credentialKey = "jwt";
    const string appDataKey = "store";

    private readonly IServiceProvider _services = services;

    /// <summary>
    /// Holds the last non-null value Load read, under whatever key was asked; Clear sets it back to
    /// empty.
    /// </summary>
    private string rawString = string.Empty;

    public Task SetStore(ReviveDataStoreDto dataStore)
    {
        using var scope = _services.CreateScope();
        var local = scope.ServiceProvider.GetRequiredService<ILocalStorageService>();

        // The DTO is stored as one protobuf string under the "store" key.
        string stringData = dataStore.ToProtobufString();
        return local.SetItemAsStringAsync(appDataKey, stringData).AsTask();
    }

    public async Task<ReviveDataStoreDto> LoadStore()
    {
        using var scope = _services.CreateScope();
        var local = scope.ServiceProvider.GetRequiredService<ILocalStorageService>();
        string? stringData = await local.GetItemAsStringAsync(appDataKey);
        // A missing entry gives a new empty DTO instead of null.
        return stringData?.FromProtobufString<ReviveDataStoreDto>() ?? new();
    }

    public async Task<string?> Load(string? key = null)
    {
        using var scope = _services.CreateScope();
        var local = scope.ServiceProvider.GetRequiredService<ILocalStorageService>();

        key ??= credentialKey;
        var stringData = await local.GetItemAsStringAsync(key);
        if (stringData is not null)
        {
            rawString = stringData;
            return stringData;
        }

        return null;
    }

    public Task Save(string? stringData)
    {
        using var scope = _services.CreateScope();
        var local = scope.ServiceProvider.GetRequiredService<ILocalStorageService>();

        // With null, writes back the value cached by Load, always under the "jwt" key.
        stringData ??= rawString;
        return local.SetItemAsStringAsync(credentialKey, stringData).AsTask();
    }

    public Task Save(string key, string stringData)
    {
        using var scope = _services.CreateScope();
        var local = scope.ServiceProvider.GetRequiredService<ILocalStorageService>();
        return local.SetItemAsStringAsync(key, stringData).AsTask();
    }

    public async Task Clear()
    {
        using var scope = _services.CreateScope();
        var local = scope.ServiceProvider.GetRequiredService<ILocalStorageService>();
        // Wipes all of local storage for the site, not only the keys used here.
        await local.ClearAsync();
        rawString = string.Empty;
    }
}

/*
 * Contract for clearing, loading and saving stored strings by optional key, plus a
 * ReviveDataStoreDto snapshot.
 */
using Prilaren.Abstractions.Dtos;

namespace Prilaren.Client.Interfaces;
public interface ICredentialService
{
	Task Clear();

	Task<string?> Load(string? key = null);

	Task Save(string stringData);

	Task Save(string key, string stringData);

	Task SetStore(ReviveDataStoreDto dataStore);
	Task<ReviveDataStoreDto> LoadStore();
}

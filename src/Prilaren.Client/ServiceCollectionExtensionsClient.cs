namespace Prilaren.Client;

/// <summary>
/// Marks the client library's assembly, which holds the portal's embedded content (Resources/*.json:
/// FAQs, definitions and outcomes).
/// </summary>
public static class ServiceCollectionExtensionsClient
{
}

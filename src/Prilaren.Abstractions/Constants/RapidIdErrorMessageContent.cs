/*
 * Fixed and formatted error texts for identity-verification failures; the formatters only
 * interpolate their arguments.
 */
namespace Prilaren.Abstractions.Constants;

public static class RapidIdErrorMessageContent
{
    public const string RapidIdError = "Rapid Id Error";
    /// <summary>
    /// The status code prints as its enum name, such as NotFound, not as its number.
    /// </summary>
    public static string ResponseError(string name, System.Net.HttpStatusCode statusCode, string reasonPhrase, string errorContent) => $"Failed to validate {name}. Status Code: {statusCode}, Reason: {reasonPhrase}, Content: {errorContent}";

    public const string DeserializationError = "Failed to deserialize response.";

    public const string RetrieveVerifyDocumentError = "Failed to retreive verify document.";

    public static string ServerError(string name) => $"{name} server error in the DVS system.";

    public static string DocumentError(string name) => $"{name} document error.";
}

/*
 * Builds not-found and authorization error texts. Both IdentityNotFound overloads share one
 * prefix, so the message does not show which kind of id was used. A Guid prints in its default
 * hyphenated form.
 */
namespace Prilaren.Abstractions.Content;

public static class ErrorMessagesContent
{
    public const string AdminPrilarenDataNotFound = "Admin has no Prilaren data.";
    public const string UnauthorizedUser = "User is unauthorized.";

    public static string IdentityNotFound(Guid id)
    {
        return $"Identity not found: {id}";
    }

    public static string IdentityNotFound(int clnFldId)
    {
        return $"Identity not found: {clnFldId}";
    }

    public static string DebtorNotFound(int clnFldId)
    {
        return $"Debtor not found: {clnFldId}";
    }
}

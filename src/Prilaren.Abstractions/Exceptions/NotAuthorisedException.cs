/*
 * Signals a denied action; the message names the user, or leaves the name blank when none is
 * known.
 */
using System.Security.Claims;

namespace Prilaren.Abstractions.Exceptions;

public class NotAuthorisedException(ClaimsPrincipal? user, string notAuthorisedTo) : ReviveException($"User {user?.Identity?.Name} is not authorised to {notAuthorisedTo}")
{
}

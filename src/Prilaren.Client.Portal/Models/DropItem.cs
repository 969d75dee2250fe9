/*
 * Pairs an identifier and a display name, which defaults to empty, with a creditor field.
 */
using Prilaren.Abstractions.Creditor;

namespace Prilaren.Client.Portal.Models;

public class DropItem
{
    public string Identifier { get; set; }
    public string Name { get; set; } = string.Empty;
    public CreditorField Field { get; init; }
}

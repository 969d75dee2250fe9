/*
 * Payment direction codes; ALL takes 0, the default value.
 */
namespace Prilaren.Abstractions;

public enum PaymentMethod : byte
{
    ALL,
    DR,
    CR
}

/*
 * Payment status codes; ALL takes 0, the default value.
 */
namespace Prilaren.Abstractions;

public enum PaymentType : byte
{
    ALL,
    PENDING,
    SUCCESSFUL,
    FAILED
}

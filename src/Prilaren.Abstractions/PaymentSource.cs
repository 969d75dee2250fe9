/*
 * Payment source codes; ALL takes 0, the default value.
 */
namespace Prilaren.Abstractions;

public enum PaymentSource : byte
{
    ALL,
    SCHEDULED,
    WEB,
    PHONE,
    BPAY,
    TERMINAL,
    ACCELERATOR,
    ADJ
}

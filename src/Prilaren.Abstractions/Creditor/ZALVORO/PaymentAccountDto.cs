/*
 * Payment details for a creditor, set either as a bank account or as BPay biller code and CRN,
 * depending on PaymentMethod. PaymentAccountValidator decides which fields must be filled.
 */
using ProtoBuf;

namespace Prilaren.Abstractions.Creditor.ZALVORO;

[ProtoContract]
public class PaymentAccountDto
{
    [ProtoMember(2)]
    public AccountType PaymentMethod { get; set; }

    [ProtoMember(3)]
    public string AccountName { get; set; }

    [ProtoMember(4)]
    public string BSB { get; set; }

    [ProtoMember(5)]
    public string AccountNumber { get; set; }

    /// <summary>
    /// Nullable, so an unset biller code is null rather than 0.
    /// </summary>
    [ProtoMember(6)]
    public int? BillerCode { get; set; }

    [ProtoMember(7)]
    public string CrnReferenceNumber { get; set; }

    [ProtoMember(8)]
    public string BankName { get; set; }
}

/*
 * Protobuf-serialisable record of one general bankruptcy entry: name, description, optional amount
 * with frequency, an address, a date and a balance.
 */
using ProtoBuf;
using System;
using Prilaren.Abstractions.Constants;
using Prilaren.Abstractions.Forms;

namespace Prilaren.Abstractions.Web;

[ProtoContract]
public class BankruptcyGeneralModel
{
    [ProtoMember(1)]
    public string? Name { get; set; }
    [ProtoMember(2)]
    public string? Description { get; set; }
    [ProtoMember(3)]
    public double? Amount { get; set; }
    [ProtoMember(4)]
    public Frequency Frequency { get; set; } = Frequency.None;
    /// <summary>
    /// Starts as an empty PropertyModel rather than null, so callers can set address fields
    /// directly.
    /// </summary>
    [ProtoMember(5)]
    public PropertyModel Address { get; set; } = new();
    [ProtoMember(6)]
    public DateTime? Date { get; set; } = null;
    [ProtoMember(7)]
    public double? Balance { get; set; } = null;
}

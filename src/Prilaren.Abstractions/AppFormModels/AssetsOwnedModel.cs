/*
 * Describes one owned asset as a protobuf-net contract and builds a one-line summary from it whose
 * content depends on the asset type. Vehicle and property details live in nested objects that
 * start as empty instances.
 */
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using ProtoBuf;
using System;

namespace Prilaren.Abstractions.AppFormModels;

[ProtoContract]
public class AssetsOwnedModel
{
    /// <summary>
    /// Picks the summary by AssetType. A vehicle joins make, model, year and transmission with
    /// spaces. Shares give "X &amp; " for Name "X" and a null Description. Property uses its first
    /// street line, and any other type uses the description. Only the last two branches can be
    /// null, and null becomes an empty string.
    /// </summary>
    public string GetDescription() => AssetType switch
    {
        AssetType.MotorVehicle => $"{VehicleDescription.Make} {VehicleDescription.TypeOrModel} {VehicleDescription.Year} {VehicleDescription.Transmission}",
        AssetType.Shares => $"{Name} & {Description}",
        AssetType.Property => Property.StreetAddressLine1,
        _ => Description,
    } ?? string.Empty;

    [ProtoMember(1)] public AssetType AssetType { get; set; }
    [ProtoMember(2)] public string? Description { get; set; }
    [ProtoMember(3)] public double? Value { get; set; }
    [ProtoMember(4)] public bool? IsJointOwned { get; set; }
    [ProtoMember(5)] public double? PercentOwned { get; set; }
    [ProtoMember(6)] public VehicleDescription VehicleDescription { get; set; } = new VehicleDescription();
    [ProtoMember(7)] public string? Name { get; set; }
    [ProtoMember(8)] public bool? IsAssetSecured { get; set; }
    [ProtoMember(9)] public PropertyModel Property { get; set; } = new PropertyModel();
    [ProtoMember(10)] public bool? IsStillOwn { get; set; }
    [ProtoMember(11)] public bool? IsPropertyForSale { get; set; }
    [ProtoMember(12)] public DateTime? DateSold { get; set; }
    /// <summary>
    /// Tag 25 leaves a gap after tag 12; tags only need to be unique.
    /// </summary>
    [ProtoMember(25)] public Guid Id { get; set; } = Guid.Empty;
}

using ProtoBuf;

namespace Prilaren.Abstractions.Dtos
{
    /// <summary>
    /// The features switched on for this portal, fetched once at start and kept in the store.
    /// </summary>
    [ProtoContract]
    public class ReviveFeatureFlag
    {
        [ProtoMember(1)]
        public bool CC2Loa { get; set; }

        [ProtoMember(2)]
        public bool ZALVORORelease2Payments { get; set; }
    }
}

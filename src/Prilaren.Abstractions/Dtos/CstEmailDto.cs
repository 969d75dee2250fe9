// PropertyGenerator: ProtoContract

using Prilaren.Abstractions.Enums;

namespace Prilaren.Abstractions.Dtos
{
    /// <summary>
    /// Both members are public fields carried by protobuf. Neither has an initializer, so
    /// CreditorName is null unless set.
    /// </summary>
    [ProtoContract]
    public class CstEmailDto
    {
        [ProtoMember(1)]
        public CstEmailTemplate EmailTemplate;

        [ProtoMember(2)] 
        public string CreditorName;
    }
}

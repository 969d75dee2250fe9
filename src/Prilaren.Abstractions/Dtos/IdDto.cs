// PropertyGenerator: ProtoContract
using System.ComponentModel.DataAnnotations.Schema;

namespace Prilaren.Abstractions.Dtos
{
    [ProtoContract]
    public class IdDto
    {
        [ProtoMember(1)]
        public int CntId { get; set; }

        [ProtoMember(2)]
        public int ClnFldId { get; set; }

        /// <summary>
        /// The NotMapped members are skipped by database mapping but are still carried by protobuf.
        /// </summary>
        [NotMapped]
        [ProtoMember(3)]
        public int EziDebitId { get; init; }

        [NotMapped]
        [ProtoMember(4)]
        public long HubSpotVid { get; set; }

        [NotMapped]
        [ProtoMember(5)]
        public GarraVio Tenant { get; set; }

        [NotMapped]
        [ProtoMember(6)]
        public string Email { get; set; } = default!;

        [NotMapped]
        [ProtoMember(7)]
        public Guid IdentityId { get; set; }

        /// <summary>
        /// Email is prefixed only when it has more than one character, and null is skipped via
        /// ?.Length. IdentityId is appended as 32 hex digits without hyphens unless it is empty.
        /// Example: empty email, ClnFldId 42, empty IdentityId gives "&lt;tenant name&gt;:42".
        /// </summary>
        public override string ToString()
        {
            return $"{(Email?.Length > 1 ? Email + " " : string.Empty)}{ReviveConstants.GetNewTenantName(Tenant, false)}:{ClnFldId}{(IdentityId != Guid.Empty ? " " + IdentityId.ToString("N") : string.Empty)}";
        }
    }

    public class IdDtoValidator : AbstractValidator<IdDto>
    {
        public IdDtoValidator()
        {
            // Only Email is validated. The numeric ids and the tenant are not checked.
            RuleFor(x => x.Email).NotEmpty().EmailAddress();
        }
    }
}

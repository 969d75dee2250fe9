// PropertyGenerator: ProtoContract

using Microsoft.IdentityModel.Tokens;

namespace Prilaren.Abstractions.Dtos
{
    [ProtoContract]
    public class HubSpotDetails
    {
        [ProtoMember(1)]
        [JsonPropertyName("vid")]
        public string Vid { get; init; } = default!;

        [ProtoMember(2)]
        [JsonPropertyName("firstname")]
        public string FirstName { get; init; } = default!;

        [ProtoMember(3)]
        [JsonPropertyName("lastname")]
        public string LastName { get; init; } = default!;

        [ProtoMember(4)]
        [JsonPropertyName("email")]
        public string Email { get; init; } = default!;

        [ProtoMember(5)]
        [JsonPropertyName("phone")]
        public string Phone { get; init; } = default!;

        /// <summary>
        /// ReferAFriendUrl is excluded from JSON, so the route parameter built from this object
        /// never contains the URL itself.
        /// </summary>
        [ProtoMember(7)]
        [JsonIgnore]
        public Uri ReferAFriendUrl { get; set; } = default!;

        [ProtoMember(10)]
        [JsonPropertyName("unsecuredDebtTotal")]
        public double UnsecuredDebtTotal { get; set; }

        /// <summary>
        /// The constructor derives the referral URL from GetRouteParameter. When protobuf fills
        /// field 7, the received value replaces the one built here.
        /// </summary>
        public HubSpotDetails()
        {
            ReferAFriendUrl = new Uri("https://solutions.example/refer-a-friend?par=" + GetRouteParameter());
        }

        /// <summary>
        /// Serializes this instance to JSON through JsonExtensions.ToJson, then Base64Url-encodes
        /// the result. That removes padding and swaps '+' and '/' so the text fits in a query
        /// string without escaping.
        /// </summary>
        public string GetRouteParameter()
        {
            return Base64UrlEncoder.Encode(JsonExtensions.ToJson(this, true));
        }
    }
}

/*
 * Holds one client's login, setup and compliance state as a plain class with no protobuf
 * attributes. AvailableSolutions starts empty rather than null.
 */
using System;
using System.Collections.Generic;

namespace Prilaren.Abstractions.Dtos
{
	public class LastLoginQuery
	{
		public Guid Id { get; init; }
		public int ClnFldId { get; init; }
		public DateTime? LastLogin { get; init; }
		public string? SharePointLink { get; init; }
		public bool PhoneNumberConfirmed { get; init; }
		public ReviveSuggestion? Solution { get; init; }
		public List<ReviveSuggestion> AvailableSolutions { get; init; } = new List<ReviveSuggestion>();
		public bool PlanStartedVoting { get; init; }
		public bool IsPaymentUserSetup { get; init; }
		public bool IsSelectedZALVORO { get; init; }
		public DateTime? DateComplianceVerified { get; init; }
		public DateTime? DateComplianceApproved { get; init; }
	}
}

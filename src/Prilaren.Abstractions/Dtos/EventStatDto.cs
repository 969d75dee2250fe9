/*
 * Holds per-event login figures and a login summary whose two ratios are computed on demand by
 * DoPercentageCalcs.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Prilaren.Abstractions.Dtos
{
	[ProtoContract]
	public class EventStatDto
	{
		[ProtoMember(1)] public DateTime? When { get; set; }
		[ProtoMember(2)] public string? Details { get; init; }
		[ProtoMember(3)] public int EventScore { get; init; }
		[ProtoMember(4)] public int LoginCount { get; init; }
	}

	[ProtoContract]
	public class LoginStatsDto
	{
		[ProtoMember(1)][JsonIgnore] public List<EventStatDto> TenantLoginList { get; init; } = new List<EventStatDto>();
		[ProtoMember(2)] public int TotalReviveLogins { get; init; }
		[ProtoMember(3)] public int TotalActiveDebtors { get; init; }

		public float RevivePercentLogins { get; private set; }
		public float CompanyPercentLogins { get; private set; }

		/// <summary>
		/// The ratios are fractions, not percentages: 3 list entries over a companyCount of 12
		/// gives 0.25, and 30 logins over 120 debtors also gives 0.25. Each guard leaves its ratio
		/// at 0 when its count is zero.
		/// </summary>
		public void DoPercentageCalcs(int companyCount)
		{
			if (TenantLoginList.Count > 0)
			{
				CompanyPercentLogins = (float)TenantLoginList.Count / companyCount;
			}

			if (TotalActiveDebtors > 0)
			{
				RevivePercentLogins = (float)TotalReviveLogins / TotalActiveDebtors;
			}
		}
	}

}

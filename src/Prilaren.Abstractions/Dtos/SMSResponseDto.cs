namespace Prilaren.Abstractions.Dtos
{
	#region Using Directives

	using System;

	#endregion

	[ProtoContract]
	public class SMSResponseDto
	{
		//Don't encrypt because used for mapping to identify who this is
		[ProtoMember(2)]
		public DateTime When { get; set; }

		/// <summary>
		/// Phone and Response are kept as plain text.
		/// </summary>
		[ProtoMember(3)]
		public string Phone { get; set; }

		[ProtoMember(4)]
		public string Response { get; init; }

		[ProtoMember(5)]
		public string WhatWeSaid { get; init; }
	}
}

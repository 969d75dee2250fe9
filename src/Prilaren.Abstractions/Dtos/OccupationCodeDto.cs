/*
 * Declares project-wide global usings, so every file in this compilation sees System, LINQ,
 * CsvHelper, FluentValidation, protobuf-net, Humanizer and the project's constants, extension and
 * creditor namespaces without its own using lines. It then defines a protobuf contract pairing an
 * occupation code with its description.
 */
#region Using Directives

global using System;
global using System.Collections.Generic;
global using System.ComponentModel.DataAnnotations;
global using System.Diagnostics;
global using System.Diagnostics.CodeAnalysis;
global using System.Linq;
global using System.Linq.Expressions;
global using System.Reflection;
global using System.Runtime.CompilerServices;
global using System.Runtime.InteropServices;
global using System.Security.Claims;
global using System.Text;
global using System.Text.Json.Serialization;
global using System.Text.RegularExpressions;

global using Jacko1394.Extensions;
global using Jacko1394.Json;

global using CsvHelper;
global using CsvHelper.Configuration;
global using CsvHelper.Configuration.Attributes;

global using FluentValidation;

global using Microsoft.Extensions.Configuration;
global using Microsoft.Extensions.Logging;
global using Microsoft.IdentityModel.Tokens;

global using ProtoBuf;

global using Humanizer;

global using Prilaren.Abstractions.Constants;


global using Prilaren.Abstractions.Extensions;

global using Prilaren.Abstractions.Extensions.ApplicationForm;


global using Prilaren.Abstractions.Creditor;



#endregion

namespace Prilaren.Abstractions.Dtos
{
	#region Using Directives

	#endregion

	/// <summary>
	/// Both members are required, so an object initializer must set Code and Description, and the
	/// init accessors keep them fixed after construction.
	/// </summary>
	[ProtoContract]
	public class OccupationCodeDto
	{
		[ProtoMember(1)]
        public required string Code { get; init; }
        [ProtoMember(2)]
        public required string Description { get; init; }
	}
}

/*
 * Carries a JSON request for an API token made of a name and an email. It also holds a Sub key and
 * a creation time that stay out of the JSON. A FluentValidation validator checks the name and
 * email before use.
 */
using System;
using System.ComponentModel.DataAnnotations;
using FluentValidation;
using System.Text.Json.Serialization;
using Jacko1394.Json;

namespace Prilaren.Abstractions.Dtos;

/// <summary>
/// The Sub is mapped to the creators Id
/// Example
/// {
///	"name":"&lt;full name&gt;",
///	"email":"&lt;email address&gt;"
/// }
/// </summary>
public class ApiTokenRequestDto
{
	/// <summary>
	/// Marked JsonIgnore, so Sub is neither written to nor read from JSON and has to be set in
	/// code.
	/// </summary>
	[JsonIgnore]
	[Key]
	public Guid Sub { get; init; }

	[MaxLength(255)]
	[JsonPropertyName("name")]
	public string FullName { get; init; }

	[MaxLength(255)]
	[EmailAddress]
	[JsonPropertyName("email")]
	public string Email { get; set; }

	/// <summary>
	/// Stamped with the UTC time when the object is constructed.
	/// </summary>
	[JsonIgnore]
	public DateTime DateCreated { get; init; } = DateTime.UtcNow;


	public ApiTokenRequestDto(string fullName) =>
		FullName = fullName;

	/// <summary>
	/// Serialises through the ToJson extension, so logging the object prints its JSON.
	/// </summary>
	public override string ToString() =>
		this.ToJson();
}

public class ApiTokenRequestDtoValidator : AbstractValidator<ApiTokenRequestDto>
{
	public ApiTokenRequestDtoValidator()
	{
		RuleFor(request => request.FullName).NotEmpty();

		// An empty email fails NotEmpty, and a malformed one fails EmailAddress.
		RuleFor(request => request.Email).EmailAddress().NotEmpty();
	}
}

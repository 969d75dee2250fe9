/*
 * Protobuf-serialisable postal address with a parser that builds one from a single line and a rule
 * set that checks it. The suburb is upper-cased on entry, and the state is computed from the
 * postcode on every read rather than stored.
 */
using System.Text.RegularExpressions;
using ProtoBuf;
using Prilaren.Abstractions.Constants;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Forms;
using FluentValidation;

namespace Prilaren.Abstractions.Web;

[ProtoContract]
public class PropertyModel
{
    [ProtoMember(1)]
    public string? StreetAddressLine1 { get; set; }

    [ProtoMember(2)]
    public string? StreetAddressLine2 { get; set; }

    private string _suburb;

    [ProtoMember(3)]
    public string? Suburb
    {
        get => _suburb;
        // Upper-cases with invariant culture whenever the suburb is set, including by the parser
        // and by deserialisation; null stays null.
        set => _suburb = value?.ToUpperInvariant();
    }

    public string FullAddress
    {
        get
        {
            if (!string.IsNullOrWhiteSpace(StreetAddressLine2))
            {
                return $"{StreetAddressLine1}, {StreetAddressLine2}, {Suburb} {State} {PostCode}";
            }

            return $"{StreetAddressLine1}, {Suburb} {State} {PostCode}";
        }
    }

    /// <summary>
    /// Not a ProtoMember; it is derived from PostCode on each read, so changing PostCode changes
    /// State.
    /// </summary>
    public States State => PostCode.GetStateFromPostcode();

    [ProtoMember(5)]
    public string? PostCode { get; set; }

    [ProtoMember(6)]
    public double? AssetValue { get; set; }

    public bool IsFullyQualified()
    {
        return !string.IsNullOrEmpty(StreetAddressLine1)
               && !string.IsNullOrEmpty(Suburb)
               && !string.IsNullOrEmpty(PostCode)
               && State != States.None;
    }

    public static PropertyModel FromAddressStr(string fullAddress)
    {
        var result = new PropertyModel();

        fullAddress = fullAddress.Trim();

        var stateAndPostCodeMatch = Regexes.StateAndPostCodeRegex().Match(fullAddress);
        if (stateAndPostCodeMatch.Success)
        {
            result.PostCode = stateAndPostCodeMatch.Groups["PostCode"].Value;

            // Removes every regex match, not only the one captured above, and trims the rest.
            var addressWithoutPostCode = Regexes.StateAndPostCodeRegex().Replace(fullAddress, "").Trim();
            var suburbSeparator = addressWithoutPostCode.LastIndexOf(',');
            if (suburbSeparator > -1)
            {
                result.Suburb = addressWithoutPostCode[(suburbSeparator + 1)..].Trim();
                var addressLines = addressWithoutPostCode[..suburbSeparator].Trim().Split(',', 2);
                result.StreetAddressLine1 = addressLines[0].Trim();
                if (addressLines.Length > 1)
                {
                    result.StreetAddressLine2 = addressLines[1].Trim();
                }
            }
            else
            {
                result.StreetAddressLine1 = addressWithoutPostCode;
            }
        }
        else
        {
            result.StreetAddressLine1 = fullAddress;
        }

        return result;
    }
}

public class PropertyModelValidator : AbstractValidator<PropertyModel>
{
    public PropertyModelValidator()
    {
        RuleFor(x => x.StreetAddressLine1)
            .NotEmpty()
            .WithMessage("Field empty. Please ensure the above field is filled in.");
        
        // Letters in words joined by single spaces, apostrophes or hyphens, so "ST KILDA" passes
        // and "ST. KILDA" fails; the cap is 85 characters.
        RuleFor(x => x.Suburb)
            .NotEmpty()
            .WithMessage("Field empty. Please ensure the above field is filled in.")
            .Matches("^[A-Za-z]+(?:[ '-][A-Za-z]+)*$")
            .WithMessage("Suburb cannot contain special characters")
            .MaximumLength(85)
            .WithMessage("Suburb name is invalid");
        
        // Must be exactly four characters and parse as an int. The last message applies only to
        // the parse check; Length uses its default message.
        RuleFor(x => x.PostCode)
            .NotEmpty()
            .WithMessage("Field empty. Please ensure the above field is filled in.")
            .Length(4)
            .Must((model, postCode) => int.TryParse(postCode, out _))
            .WithMessage("Invalid post code. Please ensure the number provided is 4-digits long.");
    }
}

/*
 * Protobuf-serialisable vehicle description with a rule set that checks it. The three Info flags
 * are not ProtoMembers, so they do not survive serialisation.
 */
using ProtoBuf;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Forms;
using FluentValidation;

namespace Prilaren.Abstractions.Web;

[ProtoContract]
public class VehicleDescription
{
    [ProtoMember(1)]
    public string? Year { get; set; }

    [ProtoMember(2)]
    public string? Make { get; set; }

    [ProtoMember(3)]
    public string? TypeOrModel { get; set; }

    [ProtoMember(4)]
    public Transmission Transmission { get; set; }

    public bool YearInfo { get; set; }
    public bool MakeInfo { get; set; }
    public bool ModelInfo { get; set; }
}

public class VehicleDescriptionValidator : AbstractValidator<VehicleDescription>
{
    public VehicleDescriptionValidator()
    {
        // Must be non-empty and parse as an int: "2015" passes and "20l5" fails. The value is
        // still stored as text.
        RuleFor(x => x.Year)
            .NotEmpty()
            .WithMessage("Field empty. Please ensure the above field is filled in.")
            .Must(value => int.TryParse(value, out _))
            .WithMessage("Please enter a valid number.");

        RuleFor(x => x.Make)
            .NotEmpty()
            .WithMessage("Field empty. Please ensure the above field is filled in.");

        RuleFor(x => x.TypeOrModel)
            .NotEmpty()
            .WithMessage("Field empty. Please ensure the above field is filled in.");

        // Transmission.None fails with the same empty-field message used for the text fields, so
        // the enum's default counts as unanswered.
        RuleFor(x => x.Transmission)
            .Custom((transmission, context) =>
            {
                if (transmission == Transmission.None)
                {
                    context.AddFailure("Field empty. Please ensure the above field is filled in.");
                }
            });
    }
}

/*
 * Extends a proposal with plan and debtor details. It also holds two validators: one needs valid
 * payment details, the other needs a rejection reason. The copy constructor lifts a base
 * ProposalDto into the expanded type by copying each base member. The plan fields keep their
 * defaults, so Term stays 3 unless it is set afterwards.
 */
using ProtoBuf;
using Prilaren.Abstractions.Forms;
using FluentValidation;

namespace Prilaren.Abstractions.Creditor.ZALVORO;

[ProtoContract]
public class ProposalExpandedDto : ProposalDto
{
    [ProtoMember(101)]
    public Guid PlanId { get; set; }

    [ProtoMember(102)]
    public string FirstName { get; set; }

    [ProtoMember(103)]
    public string LastName { get; set; }

    [ProtoMember(104)]
    public List<CircumstancesReasons> HardshipReasons { get; set; } = [];

    [ProtoMember(105)]
    public DateTime? DateCreated { get; set; }

    [ProtoMember(106)]
    public DateTime? ResponseDeadline { get; set; }

    [ProtoMember(107)]
    public DateTime? CommencementDate { get; set; }

    /// <summary>
    /// The initializer runs before either constructor body, so both constructors start at 3.
    /// </summary>
    [ProtoMember(108)]
    public int Term { get; set; } = 3;

    [ProtoMember(109)]
    public string Email { get; set; }

    /// <summary>
    /// Computed and not serialized. Null parts become empty, so both null give a single space.
    /// </summary>
    public string FullName => FirstName + " " + LastName;

    /// <summary>
    /// Kept because declaring the copy constructor removes the implicit parameterless one, and
    /// new() with initializers or protobuf-net needs it.
    /// </summary>
    public ProposalExpandedDto()
    {

    }

    public ProposalExpandedDto(ProposalDto proposal)
    {
        Id = proposal.Id;
        CreditorName = proposal.CreditorName;
        AccountNumber = proposal.AccountNumber;
        OfferAmount = proposal.OfferAmount;
        Response = proposal.Response;
        UnsecuredDebt = proposal.UnsecuredDebt;
        RejectedReason = proposal.RejectedReason;
        // Copies the reference, so the base and expanded proposals share one PaymentAccountDto and
        // edits to one show in both.
        PaymentDetails = proposal.PaymentDetails;
        CreditorDepartmentId = proposal.CreditorDepartmentId;
        VotingDate = proposal.VotingDate;
    }
}

public class AcceptedProposalValidator : AbstractValidator<ProposalExpandedDto>
{
    public AcceptedProposalValidator()
    {
        // Runs PaymentAccountValidator on the nested details, so failures are reported under the
        // PaymentDetails path. FluentValidation skips the child rules when PaymentDetails is null.
        RuleFor(x => x.PaymentDetails)
            .SetValidator(new PaymentAccountValidator());
    }
}

public class RejectedProposalValidator : AbstractValidator<ProposalExpandedDto>
{
    public RejectedProposalValidator()
    {
        // Null, empty or whitespace-only reasons fail.
        RuleFor(x => x.RejectedReason)
            .NotEmpty()
            .WithMessage("Field empty. Please ensure the above field is filled in.");
    }
}

/*
 * Holds the answers of a three-step add-creditor form and checks each step with its own
 * FluentValidation validator. Step one checks identity and contact fields, step two the address,
 * and step three the creditor type and payment method. The DTO carries the fields of all steps at
 * once, so each validator looks only at its own subset and ignores the rest.
 */
using Prilaren.Abstractions.Creditor;
using ZALVORO = Prilaren.Abstractions.Creditor.ZALVORO;
using Prilaren.Abstractions.Forms;
using FluentValidation;
using ProtoBuf;
using System.Diagnostics;
using System.Dynamic;
using System.Reflection.PortableExecutable;

namespace Prilaren.Abstractions.Dtos
{
	[ProtoContract]
	[DebuggerDisplay("{Name}")]
	public class AddCreditorDto
	{
		[ProtoMember(1)] public UserTypes UserType { get; set; }
		[ProtoMember(2)] public string Name { get; set; }
		[ProtoMember(3)] public string Phone { get; set; }
		[ProtoMember(4)] public string Email { get; set; }
		[ProtoMember(5)] public string? ABN { get; set; }
		[ProtoMember(6)] public string? BusinessName { get; set; }
		[ProtoMember(7)] public string Address1 { get; set; }
		[ProtoMember(8)] public string Suburb { get; set; }
		[ProtoMember(9)] public States State { get; set; }
		[ProtoMember(10)] public string? PostCode { get; set; }

		//relationship step
		[ProtoMember(11)] public CreditorTypes CreditorType { get; set; }

		//direct debit step
		[ProtoMember(12)] public ZALVORO.AccountType PayBy { get; set; }
		/// <summary>
		/// Starts as an empty object rather than null, so step three's nested validator always has
		/// an object to check.
		/// </summary>
		[ProtoMember(13)] public DirectDebitDetailsDto DirectCreditDetails { get; init; } = new();

		[ProtoMember(14)] public GarraVio Tenant { get; set; }
	}

	public class AddCreditorValidatorStep1 : AbstractValidator<AddCreditorDto>
	{
		public AddCreditorValidatorStep1()
		{
			RuleFor(x => x.UserType).NotEqual(UserTypes.None);
			RuleFor(x => x.Name).NotEmpty();

			RuleFor(x => x.Phone).NotEmpty()
				.Custom((phone, context) =>
				{
					// A phone containing any letter, as in "07 55O0 0100", fails, while digits,
					// spaces and symbols pass. The null guard only keeps this rule from throwing,
					// because NotEmpty already reports a null phone.
					if (phone is not null && phone.Any(char.IsLetter))
					{
						context.AddFailure("Invalid phone number. Please ensure phone number does not include letters.");
					}
				});

			RuleFor(x => x.Email).NotEmpty()
				.EmailAddress(FluentValidation.Validators.EmailValidationMode.AspNetCoreCompatible);

			When(model => model.UserType == UserTypes.Business, () =>
			{
				RuleFor(x => x.ABN).NotEmpty();
				RuleFor(x => x.BusinessName).NotEmpty();
			});
		}
	}

	public class AddCreditorValidatorStep2 : AbstractValidator<AddCreditorDto>
	{
		public AddCreditorValidatorStep2()
		{
			RuleFor(x => x.Address1).NotEmpty();
			RuleFor(x => x.Suburb).NotEmpty();
			// On an enum, NotEmpty fails for the default value, so a State left at its zero value
			// fails.
			RuleFor(x => x.State).NotEmpty();
			RuleFor(x => x.PostCode).NotEmpty()
				.Custom((postCode, context) =>
				{
					// For example, "4000" passes, "400" fails on length and "40A0" fails on the
					// letter. Each failing case adds the same single message.
					if (postCode is not null && (postCode.Any(char.IsLetter) || postCode.Length != 4))
					{
						context.AddFailure("'Post Code' must be 4-digits long with no letters.");
					}
				});
		}
	}

	public class AddCreditorValidatorStep3 : AbstractValidator<AddCreditorDto>
	{
		public AddCreditorValidatorStep3()
		{
			RuleFor(x => x.CreditorType).NotEmpty();
			RuleFor(x => x.PayBy).NotEmpty();

			When(model => model.PayBy == ZALVORO.AccountType.Bank, () =>
			{
				RuleFor(x => x.DirectCreditDetails).SetValidator(new DirectDebitDetailsModelValidator());
			});
		}
	}
}

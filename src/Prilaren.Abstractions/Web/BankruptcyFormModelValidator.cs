/*
 * Builds the full FluentValidation rule set for a BankruptcyFormModel submission inside the
 * constructor, so each instance carries every rule and can run them on any number of models. Most
 * questions follow one pattern: a nullable yes/no flag must be answered, and a When block then
 * requires the detail fields or list items that belong to a "yes". List answers are checked entry
 * by entry through RuleForEach with inline ChildRules. Address fields are handed to
 * PropertyModelValidator. A few fields add Custom checks for digit-only and fixed-length numbers
 * or letter-free phone numbers.
 */
#nullable enable
using System;
using System.Linq;
using Prilaren.Abstractions.Forms;
using FluentValidation;

namespace Prilaren.Abstractions.Web
{
	/// <summary>
	/// The class keeps no state of its own beyond the rules the base class stores. Nothing is added
	/// after the constructor returns, and rules are evaluated in the order they are registered
	/// here.
	/// </summary>
	public class BankruptcyFormModelValidator : AbstractValidator<BankruptcyFormModel>
	{
		/// <summary>
		/// Each call below uses the static form of FluentValidation's extension methods, so
		/// DefaultValidatorOptions.WithMessage(rule.NotEmpty(), text) means the same as
		/// rule.NotEmpty().WithMessage(text). WithMessage replaces the message of only the
		/// validator just before it. Validators chained after it, such as EmailAddress, GreaterThan
		/// or Custom, keep their own messages.
		/// </summary>
		public BankruptcyFormModelValidator()
		{
			// NotEmpty rejects null, an empty or whitespace-only string, an empty collection and
			// the property type's default value, so a first name made only of spaces fails here.
			DefaultValidatorOptions.WithMessage(
					RuleFor(x => x.EmergencyContactFirstName)
						.NotEmpty(),
					$"Field empty. Please ensure the above field is filled in.");

			DefaultValidatorOptions.WithMessage(
					RuleFor(x => x.EmergencyContactLastName)
						.NotEmpty(),
					$"Field empty. Please ensure the above field is filled in.");

			// NotEmpty runs first and the Custom lambda after it; with the default cascade mode
			// both run. An empty phone gets only the empty message, because the lambda skips null
			// and an empty string has no letters. "0412 345 678" passes and "0412 ABC 678" fails.
			// Only characters that char.IsLetter accepts are refused, so spaces, "+", brackets and
			// other symbols get through.
			DefaultValidatorExtensions.Custom(
					DefaultValidatorOptions.WithMessage(
							RuleFor(x => x.EmergencyContactPhone)
								.NotEmpty(),
							"Field empty. Please ensure the above field is filled in."),
					(phone, context) =>
					{
						if (phone is not null)
						{
							// Verify phone number does not contain letters
							if (phone.Any(char.IsLetter))
							{
								context.AddFailure("Invalid phone number. Please ensure phone number does not include letters.");
							}
						}
					});

			// EmailAddress is chained after WithMessage, so a badly formed address gets the
			// library's default message rather than the "Field empty" text. In
			// AspNetCoreCompatible mode a value passes when it holds a single @ that is neither
			// its first nor its last character: "a@b" passes, "@b" fails.
			DefaultValidatorExtensions.EmailAddress(
					DefaultValidatorOptions.WithMessage(
							RuleFor(x => x.EmergencyContactEmail)
								.NotEmpty(),
							$"Field empty. Please ensure the above field is filled in."), FluentValidation.Validators.EmailValidationMode.AspNetCoreCompatible);

			// The emergency contact address is checked with PropertyModelValidator's rules, and
			// its failures are reported under the EmergencyContactAddress path. A null address is
			// not passed to the child validator, so this rule alone does not require an address to
			// be present.
			RuleFor(x => x.EmergencyContactAddress)
				.SetValidator(new PropertyModelValidator());

			DefaultValidatorOptions.WithMessage(
					RuleFor(x => x.EmergencyContactRelation)
						.NotEmpty(),
					$"Field empty. Please ensure the above field is filled in.");

			// HasAccountant is a nullable bool, and the default of bool? is null. NotEmpty
			// therefore fails only while the question is unanswered, and false counts as a valid
			// answer.
			DefaultValidatorOptions.WithMessage(
					RuleFor(x => x.HasAccountant)
						.NotEmpty(),
					"Field empty. Please ensure the above field is filled in.");
			// GetValueOrDefault turns a null flag into false, so the accountant fields are checked
			// only on an explicit "yes". When the flag is null or false they are skipped even if
			// filled, and an unanswered flag reports only the message above. The `!` only silences
			// the compiler's nullable warning.
			When(
					x => x.HasAccountant!.GetValueOrDefault(),
					() =>
					{
						DefaultValidatorOptions.WithMessage(
								RuleFor(x => x.AccountantFirmName)
									.NotEmpty(),
								$"Field empty. Please ensure the above field is filled in.");

						DefaultValidatorOptions.WithMessage(
								RuleFor(x => x.AccountantContactPerson)
									.NotEmpty(),
								$"Field empty. Please ensure the above field is filled in.");

						// The accountant email only has to be present. Unlike the emergency
						// contact email, it gets no format check.
						DefaultValidatorOptions.WithMessage(
								RuleFor(x => x.AccountantEmail)
									.NotEmpty(),
								"Field empty. Please ensure the above field is filled in.");

						// This is the same letter check as for the emergency contact phone,
						// applied only when HasAccountant is true.
						DefaultValidatorExtensions.Custom(
								DefaultValidatorOptions.WithMessage(
										RuleFor(x => x.AccountantPhone)
											.NotEmpty(),
										"Field empty. Please ensure the above field is filled in."),
								(phone, context) =>
								{
									if (phone is not null)
									{
										// Verify phone number does not contain letters
										if (phone.Any(char.IsLetter))
										{
											context.AddFailure("Invalid phone number. Please ensure phone number does not include letters.");
										}
									}
								});

						// Because it sits inside the When, the accountant address is validated
						// only for a "yes"; a null address is still skipped by the child
						// validator.
						RuleFor(x => x.AccountantAddress)
							.SetValidator(new PropertyModelValidator());
					});

			DefaultValidatorOptions.WithMessage(
					RuleFor(x => x.HasSolicitor)
						.NotEmpty(),
					"Field empty. Please ensure the above field is filled in.");
			// The solicitor block repeats the accountant block without an email field, and it is
			// skipped in the same way when HasSolicitor is null or false.
			When(
					x => x.HasSolicitor!.GetValueOrDefault(),
					() =>
					{
						DefaultValidatorOptions.WithMessage(
								RuleFor(x => x.SolicitorFirmName)
									.NotEmpty(),
								"Field empty. Please ensure the above field is filled in.");

						DefaultValidatorOptions.WithMessage(
								RuleFor(x => x.SolicitorContactPerson)
									.NotEmpty(),
								"Field empty. Please ensure the above field is filled in.");

						DefaultValidatorExtensions.Custom(
								DefaultValidatorOptions.WithMessage(
										RuleFor(x => x.SolicitorPhone)
											.NotEmpty(),
										"Field empty. Please ensure the above field is filled in."),
								(phone, context) =>
								{
									if (phone is not null)
									{
										// Verify phone number does not contain letters
										if (phone.Any(char.IsLetter))
										{
											context.AddFailure("Invalid phone number. Please ensure phone number does not include letters.");
										}
									}
								});

						RuleFor(x => x.SolicitorAddress)
							.SetValidator(new PropertyModelValidator());
					});

			DefaultValidatorOptions.WithMessage(
					RuleFor(x => x.ReceivingChildSupport)
						.NotEmpty(),
					 $"Field empty. Please ensure the above field is filled in.");
			When(x => x.ReceivingChildSupport.GetValueOrDefault(), () =>
			{
				// RuleForEach applies the inline ChildRules to each entry and reports failures
				// with the entry's index, for example ChildSupportReceived[1].Amount. A null or
				// empty list produces no entry checks, so a "yes" with no entries passes.
				DefaultValidatorExtensions.ChildRules(
						RuleForEach(x => x.ChildSupportReceived),
						childSupportReceived =>
						{
							DefaultValidatorOptions.WithMessage(
									childSupportReceived.RuleFor(x => x.Name)
										.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");

							// NotEmpty also rejects the property type's default value, so if
							// Amount is a plain number, an amount of 0 fails here.
							DefaultValidatorOptions.WithMessage(
									childSupportReceived.RuleFor(x => x.Amount)
										.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");

							// Only Frequency.W, F or M is accepted. Any other value, an unset one
							// included, fails with "Please select an option". There is no NotEmpty
							// on this property, so this is its only message, and a new Frequency
							// member must be added to this test and to the matching one for
							// ChildSupportToPay.
							DefaultValidatorExtensions.Custom(
									childSupportReceived.RuleFor(x => x.Frequency),
									(frequency, context) =>
									{
										if (frequency != Frequency.W && frequency != Frequency.F && frequency != Frequency.M)
										{
											context.AddFailure("Field empty. Please select an option.");
										}
									});
						});
			});

			DefaultValidatorOptions.WithMessage(
					RuleFor(x => x.PayingChildSupport)
						.NotEmpty(),
					 $"Field empty. Please ensure the above field is filled in.");
			When(x => x.PayingChildSupport.GetValueOrDefault(), () =>
			{
				// This block checks each ChildSupportToPay entry with the same three rules used
				// for ChildSupportReceived, and only when PayingChildSupport is true.
				DefaultValidatorExtensions.ChildRules(
						RuleForEach(x => x.ChildSupportToPay),
						childSupportToPay =>
						{
							DefaultValidatorOptions.WithMessage(
									childSupportToPay.RuleFor(x => x.Name)
										.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");

							DefaultValidatorOptions.WithMessage(
									childSupportToPay.RuleFor(x => x.Amount)
										.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");

							DefaultValidatorExtensions.Custom(
									childSupportToPay.RuleFor(x => x.Frequency),
									(frequency, context) =>
									{
										if (frequency != Frequency.W && frequency != Frequency.F && frequency != Frequency.M)
										{
											context.AddFailure("Field empty. Please select an option.");
										}
									});
						});
			});

			DefaultValidatorOptions.WithMessage(
					RuleFor(x => x.IsFamilyLawProceedings)
						.NotEmpty(),
					 $"Field empty. Please ensure the above field is filled in.");
			When(x => x.IsFamilyLawProceedings.GetValueOrDefault(), () =>
			{
				// Each family law entry needs a name and a date. The date uses the same NotEmpty
				// rule with a date-specific message, so a default date value counts as empty.
				DefaultValidatorExtensions.ChildRules(
						RuleForEach(x => x.FamilyLawProceedings),
						familyLawProceedings =>
						{
							DefaultValidatorOptions.WithMessage(
									familyLawProceedings.RuleFor(x => x.Name)
										.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");

							DefaultValidatorOptions.WithMessage(
									familyLawProceedings.RuleFor(x => x.Date)
										.NotEmpty(),
									"Field empty. Please enter a date.");
						});
			});

			DefaultValidatorOptions.WithMessage(
					RuleFor(x => x.IsLegalActions)
						.NotEmpty(),
					 $"Field empty. Please ensure the above field is filled in.");
			When(x => x.IsLegalActions.GetValueOrDefault(), () =>
			{
				// RuleForEach with NotEmpty checks each entry, not the list. An empty list passes,
				// while a list holding a blank entry fails on that entry's index.
				DefaultValidatorOptions.WithMessage(
						RuleForEach(x => x.LegalActionsCreditors)
							.NotEmpty(),
						"Field empty. Please ensure the above field is filled in.");
			});

			// This flag must be answered but has no dependent fields. The same holds for
			// HasPrivateInsurance, ExpectSuperPayout and IsDomesticViolence further down.
			DefaultValidatorOptions.WithMessage(
					RuleFor(x => x.UnderInvestigation)
						.NotEmpty(),
					 $"Field empty. Please ensure the above field is filled in.");

			DefaultValidatorOptions.WithMessage(
					RuleFor(x => x.HasLifeInsurance)
						.NotEmpty()
					,
					 $"Field empty. Please ensure the above field is filled in.");

			// Insurer name and rate are required only when HasLifeInsurance is true; a null flag
			// skips both.
			When(x => x.HasLifeInsurance.GetValueOrDefault(), () =>
			{
				DefaultValidatorOptions.WithMessage(
						RuleFor(x => x.LifeInsuranceName)
							.NotEmpty(),
						"Field empty. Please ensure the above field is filled in.");

				DefaultValidatorOptions.WithMessage(
						RuleFor(x => x.LifeInsuranceRate)
							.NotEmpty(),
						"Field empty. Please ensure the above field is filled in.");
			});

			DefaultValidatorOptions.WithMessage(
					RuleFor(x => x.HasPrivateInsurance)
						.NotEmpty(),
					 $"Field empty. Please ensure the above field is filled in.");

			DefaultValidatorOptions.WithMessage(
					RuleFor(x => x.IsSacrificeArrangement)
						.NotEmpty(),
					 $"Field empty. Please ensure the above field is filled in.");
			// The arrangement details are required only for a "yes"; the field is not checked at
			// all for "no".
			When(x => x.IsSacrificeArrangement.GetValueOrDefault(), () =>
			{
				DefaultValidatorOptions.WithMessage(
						RuleFor(x => x.SacrificeArrangementDetails)
							.NotEmpty(),
						"Field empty. Please ensure the above field is filled in.");
			});

			DefaultValidatorOptions.WithMessage(
					RuleFor(x => x.IsSuperFund)
						.NotEmpty(),
					 $"Field empty. Please ensure the above field is filled in.");
			When(x => x.IsSuperFund.GetValueOrDefault(), () =>
			{
				// For a "yes", every listed super fund needs a name, an amount and a balance, each
				// reported under its own index.
				DefaultValidatorExtensions.ChildRules(
						RuleForEach(x => x.SuperFunds),
						superFund =>
						{
							DefaultValidatorOptions.WithMessage(
									superFund.RuleFor(x => x.Name)
										.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");

							DefaultValidatorOptions.WithMessage(
									superFund.RuleFor(x => x.Amount)
										.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");

							DefaultValidatorOptions.WithMessage(
									superFund.RuleFor(x => x.Balance)
										.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");
						});
			});

			DefaultValidatorOptions.WithMessage(
					RuleFor(x => x.HasSuperFundContributors)
						.NotEmpty(),
					 $"Field empty. Please ensure the above field is filled in.");
			When(x => x.HasSuperFundContributors.GetValueOrDefault(), () =>
			{
				// Each contributor entry needs a name and an amount, checked only when
				// HasSuperFundContributors is true.
				DefaultValidatorExtensions.ChildRules(
						RuleForEach(x => x.SuperFundContributors),
						superFundContributor =>
						{
							DefaultValidatorOptions.WithMessage(
									superFundContributor.RuleFor(x => x.Name)
										.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");

							DefaultValidatorOptions.WithMessage(
									superFundContributor.RuleFor(x => x.Amount)
										.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");
						});
			});

			DefaultValidatorOptions.WithMessage(
					RuleFor(x => x.HasLumpSumContribution)
						.NotEmpty(),
					 $"Field empty. Please ensure the above field is filled in.");
			When(x => x.HasLumpSumContribution.GetValueOrDefault(), () =>
			{
				// Each lump sum entry needs a date and an amount; an empty list still passes.
				DefaultValidatorExtensions.ChildRules(
						RuleForEach(x => x.LumpSumSuperContributions),
						lumpSumSuperContribution =>
						{
							DefaultValidatorOptions.WithMessage(
									lumpSumSuperContribution.RuleFor(x => x.Date)
										.NotEmpty(),
									"Field empty. Please enter a date.");

							DefaultValidatorOptions.WithMessage(
									lumpSumSuperContribution.RuleFor(x => x.Amount)
										.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");
						});
			});

			DefaultValidatorOptions.WithMessage(
					RuleFor(x => x.HasSuperPayout)
						.NotEmpty(),
					 $"Field empty. Please ensure the above field is filled in.");

			When(x => x.HasSuperPayout.GetValueOrDefault(), () =>
			{
				// Each payout entry needs a date, an amount and a description, checked only when
				// HasSuperPayout is true.
				DefaultValidatorExtensions.ChildRules(
						RuleForEach(x => x.SuperPayouts),
						superPayout =>
						{
							DefaultValidatorOptions.WithMessage(
									superPayout.RuleFor(x => x.Date)
										.NotEmpty(),
									"Field empty. Please enter a date.");

							DefaultValidatorOptions.WithMessage(
									superPayout.RuleFor(x => x.Amount)
										.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");

							DefaultValidatorOptions.WithMessage(
									superPayout.RuleFor(x => x.Description)
										.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");
						});
			});

			DefaultValidatorOptions.WithMessage(
					RuleFor(x => x.ExpectSuperPayout)
						.NotEmpty(),
					 $"Field empty. Please ensure the above field is filled in.");

			DefaultValidatorOptions.WithMessage(
					RuleFor(x => x.IsOtherBenefit)
						.NotEmpty(),
					 $"Field empty. Please ensure the above field is filled in.");
			When(x => x.IsOtherBenefit.GetValueOrDefault(), () =>
			{
				// The other benefit details are required only when IsOtherBenefit is true.
				DefaultValidatorOptions.WithMessage(
						RuleFor(x => x.OtherBenefitDetails)
							.NotEmpty(),
						"Field empty. Please ensure the above field is filled in.");
			});

			// BankAccounts has no yes/no flag, so every entry is checked whenever the list has
			// entries. An empty or null list passes without any message.
			DefaultValidatorExtensions.ChildRules(
					RuleForEach(x => x.BankAccounts),
					bankAccount =>
					{
						DefaultValidatorOptions.WithMessage(
								bankAccount.RuleFor(x => x.BankName)
									.NotEmpty(),
								"Field empty. Please ensure the above field is filled in.");
						// The two Custom calls wrap the NotEmpty rule, so a BSB is checked by
						// NotEmpty, then the digit test, then the length test, and one bad value
						// can collect several messages. Spaces are stripped before both custom
						// tests, so "062 000" is read as "062000".
						DefaultValidatorExtensions.Custom(
								DefaultValidatorExtensions.Custom(
										DefaultValidatorOptions.WithMessage(
												bankAccount.RuleFor(x => x.BSB)
													.NotEmpty(),
													"Field empty. Please ensure the above field is filled in."),
										(property, context) =>
										{
											// Digits are tested by parsing into an int. Six digits
											// always fit, and leading zeros are fine, so "062000"
											// parses, while "06A000" or "06-200" does not and adds
											// the digits message.
											if (int.TryParse(property?.Replace(" ", string.Empty), out _) is not true)
											{
												context.AddFailure("BSB must contain only digits");
											}
										}),
								(property, context) =>
								{
									// The message says how far the stripped length is from 6.
									// "0620001" has 7 characters and gives "You need 1 less
									// digits". "0620" has 4 and gives "You need 2 more digits".
									if (property?.Replace(" ", string.Empty).Length is not 6)
									{
										context.AddFailure($"BSB length must be 6 digits. You need {(property?.Replace(" ", string.Empty).Length > 6 ? $"{property?.Replace(" ", string.Empty).Length - 6} less digits" : $"{6 - property?.Replace(" ", string.Empty).Length} more digits")}");
									}
								});

						DefaultValidatorExtensions.Custom(
								DefaultValidatorOptions.WithMessage(
										bankAccount.RuleFor(x => x.AccountNo)
											.NotEmpty(),
											"Field empty. Please ensure the above field is filled in."),
								(property, context) =>
								{
									// The account number must parse as an Int128 after spaces are
									// removed. No length limit is set, so any digit count parses
									// until the value goes past Int128's maximum of 39 digits, and
									// then it also gets the digits message.
									if (Int128.TryParse(property?.Replace(" ", string.Empty), out _) is not true)
									{
										context.AddFailure("Account Number must contain only digits");
									}
								});

						DefaultValidatorOptions.WithMessage(
								bankAccount.RuleFor(x => x.AccountType)
									.NotEmpty(),
								"Field empty. Please ensure the above field is filled in.");

						DefaultValidatorOptions.WithMessage(
								bankAccount.RuleFor(x => x.Balance)
									.NotEmpty(),
								"Field empty. Please ensure the above field is filled in.");

						DefaultValidatorOptions.WithMessage(
								bankAccount.RuleFor(x => x.IsJoint)
									.NotEmpty(),
								"Field empty. Please ensure the above field is filled in.");
						// The condition is evaluated separately for each account, so JointEntity
						// is required only on the accounts marked joint.
						bankAccount.When(x => x.IsJoint.GetValueOrDefault(), () =>
						{
							DefaultValidatorOptions.WithMessage(
									bankAccount.RuleFor(x => x.JointEntity)
									.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");
						});
					});

			DefaultValidatorOptions.WithMessage(
					RuleFor(x => x.HasReceivedTaxRefund)
						.NotEmpty(),
					 $"Field empty. Please ensure the above field is filled in.");
			When(x => x.HasReceivedTaxRefund.GetValueOrDefault(), () =>
			{
				DefaultValidatorOptions.WithMessage(
						RuleFor(x => x.TaxRefundAmount)
							.NotEmpty(),
						"Field empty. Please ensure the above field is filled in.");
			});

			DefaultValidatorOptions.WithMessage(
					RuleFor(x => x.OwedMoney)
						.NotEmpty(),
					 $"Field empty. Please ensure the above field is filled in.");
			When(x => x.OwedMoney.GetValueOrDefault(), () =>
			{
				// For a "yes", each debtor entry needs a name and an amount.
				DefaultValidatorExtensions.ChildRules(
						RuleForEach(x => x.MoneyOwed),
						moneyOwed =>
						{
							DefaultValidatorOptions.WithMessage(
									moneyOwed.RuleFor(x => x.Name)
										.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");

							DefaultValidatorOptions.WithMessage(
									moneyOwed.RuleFor(x => x.Amount)
										.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");

							// Each entry's address goes through PropertyModelValidator, and its
							// failures are prefixed with the entry index; a null address is
							// skipped.
							moneyOwed.RuleFor(x => x.Address)
								.SetValidator(new PropertyModelValidator());
						});
			});

			DefaultValidatorOptions.WithMessage(
					RuleFor(x => x.IsDeceasedEstate)
						.NotEmpty(),
					 $"Field empty. Please ensure the above field is filled in.");
			// The estate amount is required only when IsDeceasedEstate is true.
			When(x => x.IsDeceasedEstate.GetValueOrDefault(), () =>
			{
				DefaultValidatorOptions.WithMessage(
						RuleFor(x => x.DeceasedEstateAmount)
							.NotEmpty(),
						"Field empty. Please ensure the above field is filled in.");
			});

			DefaultValidatorOptions.WithMessage(
					RuleFor(x => x.HasGiftedAssets)
						.NotEmpty(),
					 $"Field empty. Please ensure the above field is filled in.");
			When(x => x.HasGiftedAssets.GetValueOrDefault(), () =>
			{
				// Each gifted asset needs an amount, a description, a name and a date, checked
				// only for a "yes".
				DefaultValidatorExtensions.ChildRules(
						RuleForEach(x => x.GiftedAssets),
						giftedAssets =>
						{
							DefaultValidatorOptions.WithMessage(
									giftedAssets.RuleFor(x => x.Amount)
										.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");

							DefaultValidatorOptions.WithMessage(
									giftedAssets.RuleFor(x => x.Description)
										.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");

							DefaultValidatorOptions.WithMessage(
									giftedAssets.RuleFor(x => x.Name)
										.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");

							DefaultValidatorOptions.WithMessage(
									giftedAssets.RuleFor(x => x.Date)
										.NotEmpty(),
									"Field empty. Please enter a date.");
						});
			});

			DefaultValidatorOptions.WithMessage(
					RuleFor(x => x.IsAssetsHeldByOther)
						.NotEmpty(),
					 $"Field empty. Please ensure the above field is filled in.");
			When(x => x.IsAssetsHeldByOther.GetValueOrDefault(), () =>
			{
				// Each asset held by another party needs an amount and a description.
				DefaultValidatorExtensions.ChildRules(
						RuleForEach(x => x.AssetsHeldByOther),
						assetHeldByOther =>
						{
							DefaultValidatorOptions.WithMessage(
									assetHeldByOther.RuleFor(x => x.Amount)
										.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");
							DefaultValidatorOptions.WithMessage(
									assetHeldByOther.RuleFor(x => x.Description)
										.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");
						});
			});

			DefaultValidatorOptions.WithMessage(
					RuleFor(x => x.HasContributedAssets)
						.NotEmpty(),
					 $"Field empty. Please ensure the above field is filled in.");
			When(x => x.HasContributedAssets.GetValueOrDefault(), () =>
			{
				// Each contributed asset needs a name, amount and description, and a non-null
				// address is checked by PropertyModelValidator.
				DefaultValidatorExtensions.ChildRules(
						RuleForEach(x => x.ContributedAssets),
						contributedAsset =>
						{
							DefaultValidatorOptions.WithMessage(
									contributedAsset.RuleFor(x => x.Name)
										.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");

							DefaultValidatorOptions.WithMessage(
									contributedAsset.RuleFor(x => x.Amount)
										.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");

							DefaultValidatorOptions.WithMessage(
									contributedAsset.RuleFor(x => x.Description)
										.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");

							contributedAsset.RuleFor(x => x.Address)
											.SetValidator(new PropertyModelValidator());
						});
			});

			DefaultValidatorOptions.WithMessage(
					RuleFor(x => x.IsCreditorPayments)
						.NotEmpty(),
					 $"Field empty. Please ensure the above field is filled in.");

			When(x => x.IsCreditorPayments.GetValueOrDefault(), () =>
			{
				DefaultValidatorExtensions.ChildRules(
						RuleForEach(x => x.CreditorPayments),
						creditorPayment =>
						{
							DefaultValidatorOptions.WithMessage(
									creditorPayment.RuleFor(x => x.Name)
										.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");

							// Amount gets NotEmpty with the "Field empty" text, then
							// GreaterThan(1000d) with the library's default message. A payment of
							// 1000 fails and 1000.01 passes, so only payments above 1000 can be
							// listed.
							DefaultValidatorExtensions.GreaterThan(
									DefaultValidatorOptions.WithMessage(
											creditorPayment.RuleFor(x => x.Amount)
											.NotEmpty(),
											"Field empty. Please ensure the above field is filled in."),
									1000d);
						});
			});

			DefaultValidatorOptions.WithMessage(
					RuleFor(x => x.IsBusiness)
						.NotEmpty(),
					 $"Field empty. Please ensure the above field is filled in.");

			When(x => x.IsBusiness.GetValueOrDefault(), () =>
			{
				// Each business entry is checked only when IsBusiness is true, and the same field
				// rules are repeated for companies below.
				DefaultValidatorExtensions.ChildRules(
						RuleForEach(x => x.Businesses),
						business =>
						{
							DefaultValidatorOptions.WithMessage(
									business.RuleFor(x => x.Name)
										.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");

							DefaultValidatorOptions.WithMessage(
									business.RuleFor(x => x.Description)
									.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");

							// The ABN follows the BSB pattern with a length of 11. It is parsed as
							// a long because 11 digits can exceed int's 10-digit range. "12 345
							// 678 901" strips to 11 digits and passes; 9 digits gives "You need 2
							// more digits".
							DefaultValidatorExtensions.Custom(
									DefaultValidatorExtensions.Custom(
											DefaultValidatorOptions.WithMessage(
													business.RuleFor(x => x.ABN)
													.NotEmpty(),
													"Field empty. Please ensure the above field is filled in."),
											(property, context) =>
											{
												if (long.TryParse(property?.Replace(" ", string.Empty), out _) is not true)
												{
													context.AddFailure("ABN must contain only digits");
												}
											}),
									(property, context) =>
									{
										if (property?.Replace(" ", string.Empty).Length is not 11)
										{
											context.AddFailure($"ABN length must be 11 digits. You need {(property?.Replace(" ", string.Empty).Length > 11 ? $"{property?.Replace(" ", string.Empty).Length - 11} less digits" : $"{11 - property?.Replace(" ", string.Empty).Length} more digits")}");
										}
									});

							business.RuleFor(x => x.Address)
								.SetValidator(new PropertyModelValidator());

							DefaultValidatorOptions.WithMessage(
									business.RuleFor(x => x.Activity)
										.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");

							DefaultValidatorOptions.WithMessage(
									business.RuleFor(x => x.DateStartedOperating)
										.NotEmpty(),
									"Field empty. Please enter a date.");

							DefaultValidatorOptions.WithMessage(
									business.RuleFor(x => x.AnnualTurnover)
										.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");

							DefaultValidatorOptions.WithMessage(
									business.RuleFor(x => x.HasCeasedOperating)
										.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");

							// The ceased date is required only for a business whose own
							// HasCeasedOperating flag is true.
							business.When(x => x.HasCeasedOperating.GetValueOrDefault(), () =>
							{
								DefaultValidatorOptions.WithMessage(
										business.RuleFor(x => x.DateCeasedOperating)
										.NotEmpty(),
										"Field empty. Please enter a date.");
							});
						});
			});

			DefaultValidatorOptions.WithMessage(
					RuleFor(x => x.IsCompany)
						.NotEmpty(),
					 $"Field empty. Please ensure the above field is filled in.");
			When(x => x.IsCompany.GetValueOrDefault(), () =>
			{
				// Company entries repeat the business rules and add the trustee question.
				DefaultValidatorExtensions.ChildRules(
						RuleForEach(x => x.Companies),
						company =>
						{
							DefaultValidatorOptions.WithMessage(
									company.RuleFor(x => x.Name)
										.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");

							DefaultValidatorOptions.WithMessage(
									company.RuleFor(x => x.Description)
									.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");

							DefaultValidatorExtensions.Custom(
									DefaultValidatorExtensions.Custom(
											DefaultValidatorOptions.WithMessage(
													company.RuleFor(x => x.ABN)
													.NotEmpty(),
													"Field empty. Please ensure the above field is filled in."),
											(property, context) =>
											{
												if (long.TryParse(property?.Replace(" ", string.Empty), out _) is not true)
												{
													context.AddFailure("ABN must contain only digits");
												}
											}),
									(property, context) =>
									{
										if (property?.Replace(" ", string.Empty).Length is not 11)
										{
											context.AddFailure($"ABN length must be 11 digits. You need {(property?.Replace(" ", string.Empty).Length > 11 ? $"{property?.Replace(" ", string.Empty).Length - 11} less digits" : $"{11 - property?.Replace(" ", string.Empty).Length} more digits")}");
										}
									});

							company.RuleFor(x => x.Address)
								.SetValidator(new PropertyModelValidator());

							DefaultValidatorOptions.WithMessage(
									company.RuleFor(x => x.Activity)
										.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");

							DefaultValidatorOptions.WithMessage(
									company.RuleFor(x => x.DateStartedOperating)
										.NotEmpty(),
									"Field empty. Please enter a date.");

							DefaultValidatorOptions.WithMessage(
									company.RuleFor(x => x.AnnualTurnover)
										.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");

							DefaultValidatorOptions.WithMessage(
									company.RuleFor(x => x.HasCeasedOperating)
										.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");

							company.When(x => x.HasCeasedOperating.GetValueOrDefault(), () =>
							{
								DefaultValidatorOptions.WithMessage(
										company.RuleFor(x => x.DateCeasedOperating)
										.NotEmpty(),
										"Field empty. Please enter a date.");
							});

							DefaultValidatorOptions.WithMessage(
									company.RuleFor(x => x.IsTrusteeCompany)
										.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");

							// TrusteeCompanyName is required only for a company marked as a
							// trustee company; the condition is evaluated for each company.
							company.When(x => x.IsTrusteeCompany.GetValueOrDefault(), () =>
							{
								DefaultValidatorOptions.WithMessage(
										company.RuleFor(x => x.TrusteeCompanyName)
										.NotEmpty(),
										"Field empty. Please ensure the above field is filled in.");
							});
						});
			});

			DefaultValidatorOptions.WithMessage(
					RuleFor(x => x.IsTrust)
						.NotEmpty(),
					 $"Field empty. Please ensure the above field is filled in.");
			When(x => x.IsTrust.GetValueOrDefault(), () =>
			{
				// Each trust needs a name and a description, and a non-null address is checked by
				// PropertyModelValidator.
				DefaultValidatorExtensions.ChildRules(
						RuleForEach(x => x.Trusts),
						trust =>
						{
							DefaultValidatorOptions.WithMessage(
									trust.RuleFor(x => x.Name)
										.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");

							DefaultValidatorOptions.WithMessage(
									trust.RuleFor(x => x.Description)
										.NotEmpty(),
									"Field empty. Please ensure the above field is filled in.");

							trust.RuleFor(x => x.Address)
								.SetValidator(new PropertyModelValidator());
						});
			});

			DefaultValidatorOptions.WithMessage(
					RuleFor(x => x.HasPassport)
						.NotEmpty(),
					 $"Field empty. Please ensure the above field is filled in.");

			// Passport number, expiry date and country of issue are all required only when
			// HasPassport is true.
			When(x => x.HasPassport.GetValueOrDefault(), () =>
			{
				DefaultValidatorOptions.WithMessage(
						RuleFor(x => x.PassportNumber)
							.NotEmpty(),
						"Field empty. Please ensure the above field is filled in.");

				DefaultValidatorOptions.WithMessage(
						RuleFor(x => x.PassportExpiryDate)
							.NotEmpty(),
						"Field empty. Please enter a date.");

				DefaultValidatorOptions.WithMessage(
						RuleFor(x => x.PassportCountryOfIssue)
							.NotEmpty(),
						"Field empty. Please ensure the above field is filled in.");
			});

			DefaultValidatorOptions.WithMessage(
					RuleFor(x => x.HasVehiclesRegistered)
						.NotEmpty(),
					 $"Field empty. Please ensure the above field is filled in.");

			When(x => x.HasVehiclesRegistered.GetValueOrDefault(), () =>
			{
				// NotEmpty applies to the whole VehicleRegistrationNumbers value, not to each
				// entry.
				DefaultValidatorOptions.WithMessage(
						RuleFor(x => x.VehicleRegistrationNumbers)
							.NotEmpty(),
						"Field empty. Please ensure the above field is filled in.");
			});

			DefaultValidatorOptions.WithMessage(
					RuleFor(x => x.IsDomesticViolence)
						.NotEmpty(),
					 $"Field empty. Please ensure the above field is filled in.");

			DefaultValidatorOptions.WithMessage(
					RuleFor(x => x.HasPreviousName)
						.NotEmpty(),
					 $"Field empty. Please ensure the above field is filled in.");

			// This block runs only when the answer is "yes" and at least one of the previous names
			// is null, empty or whitespace. Inside it, both previous names are checked.
			When(x => x.HasPreviousName!.GetValueOrDefault()
								&& (string.IsNullOrWhiteSpace(x.PreviousFirstName) || string.IsNullOrWhiteSpace(x.PreviousLastName))
					 , () =>
					 {
						 // When both names are present, these two rules would pass anyway, since
						 // IsNullOrWhiteSpace rejects the same strings NotEmpty does. The extra
						 // condition only skips them and changes no outcome.
						 DefaultValidatorOptions.WithMessage(
								RuleFor(x => x.PreviousFirstName)
									.NotEmpty(),
								"Field empty. Please ensure the above field is filled in.");

						 DefaultValidatorOptions.WithMessage(
								RuleFor(x => x.PreviousLastName)
									.NotEmpty(),
								"Field empty. Please ensure the above field is filled in.");
					 });

			// PreviousPropertyTwo is validated outside every When, so any non-null value is
			// checked whatever HasPreviousName holds.
			RuleFor(x => x.PreviousPropertyTwo)
				.SetValidator(new PropertyModelValidator());
		}
	}
}

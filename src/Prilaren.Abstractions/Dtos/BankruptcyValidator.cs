/*
 * FluentValidation rules for a debtor data store: the bankruptcy form and the previous residence
 * are checked by their own validators, and an emergency contact who shares the current street
 * address is rejected.
 */
namespace Prilaren.Abstractions.Dtos
{
	#region Using Directives

	using Prilaren.Abstractions.Web;

	#endregion

	public class BankruptcyValidator : AbstractValidator<ReviveDataStoreDto>
	{
		public BankruptcyValidator()
		{
			RuleFor(x => x.BankruptcyForm)
				.SetValidator(new BankruptcyFormModelValidator());

			RuleFor(x => x.FormData.PreviousResidence)
				.SetValidator(new PropertyModelValidator());

			When(x => x.FormData.CurrentResidence.StreetAddressLine1 == x.BankruptcyForm.EmergencyContactAddress.StreetAddressLine1,
				() =>
				{
					RuleFor(x => x.BankruptcyForm.EmergencyContactAddress.StreetAddressLine1)
						.Custom((property, context) =>
						{
							context.AddFailure("You cannot list someone who lives with you");
						});
                });

		}
	}
}

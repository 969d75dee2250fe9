/*
 * Validates the compliance company-details step of the application form. It first runs the admin
 * company-details rules on the whole model, then requires the shares-sold answer. Only when shares
 * were sold does it require the share count, sale date, proceeds and a ceased-trading choice.
 */
using Prilaren.Abstractions.Forms;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm;

public class ComplianceCompanyDetailsValidator : AbstractValidator<AppFormDataModel>
{
	public ComplianceCompanyDetailsValidator()
	{
		RuleFor(x => x).SetValidator(new AdminCompanyDetailsValidator());

		RuleFor(x => x.IsSoldShares).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");

		// GetValueOrDefault turns a null answer into false, so these follow-up rules run only on
		// an explicit true.
		When(x => x.IsSoldShares.GetValueOrDefault(), () =>
		{
			RuleFor(x => x.NumSharesSold).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
			RuleFor(x => x.DateSharesSold).NotEmpty().WithMessage("Field empty. Please enter a date.");
			RuleFor(x => x.ShareSaleProceeds).NotEmpty().WithMessage("Field empty. Please ensure the above field is filled in.");
			RuleFor(x => x.CeasedTrading).NotEqual(CeasedTrading.None).WithMessage("Field empty. Please select an option.");
		});
	}
}

using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using FluentValidation;

namespace Prilaren.Abstractions.Validators.ApplicationForm;

public class ExpensesValidator : AbstractValidator<AppFormDataModel>
{
	public ExpensesValidator()
	{
		// The household-split option is only asked of applicants with a partner.
		When(x => x.MaritalStatus is MaritalStatus.Married or MaritalStatus.Defacto, () =>
		{
			RuleFor(x => x.HouseholdExpenditureType).NotEmpty().WithMessage("Field empty. Please select an option.");
		});

		// Each abnormal expense is only checked on the hardship plan (chosen, or its offer accepted),
		// the solution the form asks for them under; otherwise the list is ignored.
		When(x => x.DefaultSolution is ReviveSuggestion.STHA, AddAbnormalExpenseRules);
	}

	private void AddAbnormalExpenseRules()
	{
		RuleForEach(x => x.AbnormalExpenses).SetValidator(new AbnormalExpensesValidator());
	}
}

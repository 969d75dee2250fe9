/*
 * Runs the application form's FluentValidation validators on small hand-built models and compares
 * their errors with the exact expected list. Each error is flattened to "Property: message", so a
 * test pins down which properties fail, what they say and in what order. Builders such as
 * Unsecured, Secured and Employed return a model expected to pass, and each test changes a few
 * fields on it. Some validators take the whole form as context: the secured debt validator reads
 * the linked asset and the selected solution from it.
 */
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using Prilaren.Abstractions.Validators.ApplicationForm;
using Prilaren.Abstractions.Validators.Compliance;
using FluentValidation;

namespace Prilaren.Abstractions.Tests;

public class ApplicationFormValidatorTests
{
    const string FillIn = "Field empty. Please ensure the above field is filled in.";
    const string Select = "Field empty. Please select an option.";

    /// <summary>
    /// Errors keep the validator's order, so Assert.Equal with an array also checks the order in
    /// which rules report.
    /// </summary>
    static string[] Errors<T>(IValidator<T> validator, T model) =>
        validator.Validate(model).Errors.Select(e => $"{e.PropertyName}: {e.ErrorMessage}").ToArray();

    /// <summary>
    /// This baseline is expected to pass as it is, including a RepaymentAmount of 0 (see the next
    /// test).
    /// </summary>
    static UnsecuredDebtsModel Unsecured(NatureOfDebt nature = NatureOfDebt.PersonalLoan) => new()
    {
        CreditorName = "Bank", NatureOfDebt = nature, AmountOwing = 5000, RepaymentAmount = 0,
        RepaymentFrequency = Frequency.M, OpenDate = new DateTime(2020, 1, 1), IsJoint = true,
        IsHardship = true, StatusOfDebt = UnsecuredStatusOfDebt.Arrears,
    };

    [Fact]
    public void UnsecuredDebtWithZeroRepaymentIsValid() => Assert.Empty(Errors(new UnsecuredDebtsModelValidator(), Unsecured()));

    [Fact]
    public void UnsecuredDebtRejectsMultipleChoicesAndFutureDate()
    {
        // The "multiple" choices for nature and status are refused with the select message, as if
        // nothing had been chosen. Frequency.None counts as empty.
        var debt = Unsecured(NatureOfDebt.MultipleLenders);
        debt.StatusOfDebt = UnsecuredStatusOfDebt.MultipleStatus;
        debt.OpenDate = DateTime.UtcNow.AddDays(1);
        debt.RepaymentFrequency = Frequency.None;
        // Expected order: NatureOfDebt, RepaymentFrequency, OpenDate, StatusOfDebt. This order
        // differs from the order in which the fields were changed above.
        Assert.Equal([$"NatureOfDebt: {Select}", $"RepaymentFrequency: {FillIn}",
            "OpenDate: Invalid date. Please select a date in the past.", $"StatusOfDebt: {Select}"],
            Errors(new UnsecuredDebtsModelValidator(), debt));
    }

    [Fact]
    public void TaxDebtNeedsNoCreditorNameNorJointAnswer()
    {
        // With TaxDebt, a null CreditorName and a null IsJoint are both accepted. The
        // null-forgiving operator only quiets the nullable warning.
        var debt = Unsecured(NatureOfDebt.TaxDebt);
        (debt.CreditorName, debt.IsJoint) = (null!, null);
        Assert.Empty(Errors(new UnsecuredDebtsModelValidator(), debt));
    }

    /// <summary>
    /// The form context holds this secured asset, and Secured links to its Id. This is how the debt
    /// counts as linked.
    /// </summary>
    static readonly AssetsOwnedModel SecuredAsset = new() { Id = Guid.NewGuid(), IsAssetSecured = true };
    static readonly AppFormDataModel SthaForm = new() { AssetsOwned = [SecuredAsset], SelectedSolution = ReviveSuggestion.STHA };

    static SecuredDebtsModel Secured() => new()
    {
        LinkedAssetId = SecuredAsset.Id, CreditorName = "Bank", NatureOfDebt = NatureOfDebt.MotorVehicleSecurity,
        AmountOwing = 9000, RepaymentAmount = 100, RepaymentFrequency = Frequency.M, IsJoint = true,
        IsHardship = true, StatusOfDebt = SecuredStatusOfDebt.UptoDate, AccountNumber = "123",
    };

    [Fact]
    public void LinkedSecuredDebtIsValidWhenComplete() => Assert.Empty(Errors(new SecuredDebtsModelValidator(SthaForm), Secured()));

    [Fact]
    public void LinkedSecuredDebtUnderSthaNeedsAccountNumberAndRejectsLoanPackageIssued()
    {
        var debt = Secured();
        (debt.AccountNumber, debt.StatusOfDebt) = (null!, SecuredStatusOfDebt.LoanPackageIssued);
        // Two failures are expected, and the status error is reported before the account number
        // error.
        Assert.Equal([$"StatusOfDebt: {Select}", $"AccountNumber: {FillIn}"], Errors(new SecuredDebtsModelValidator(SthaForm), debt));
    }

    /// <summary>
    /// The empty form holds no secured asset for the blank debt's LinkedAssetId to point at, and no
    /// errors are expected at all.
    /// </summary>
    [Fact]
    public void SecuredDebtNotLinkedToASecuredAssetIsNotChecked() =>
        Assert.Empty(Errors(new SecuredDebtsModelValidator(new()), new SecuredDebtsModel()));

    /// <summary>
    /// The default length "12" is accepted, and the theory below swaps in bad values.
    /// </summary>
    static AppFormDataModel Employed(string lengthOfEmployment = "12") => new()
    {
        EmploymentStatus = EmploymentStatus.FullTime, JobTitle = "Clerk", Industry = Industry.Mining,
        LengthOfEmployment = lengthOfEmployment, NetPay = 1000, PayPeriod = Frequency.W, WeeklyWorkHours = 38,
        EmployerName = "7 Eleven", EmployerAddress = new PropertyModel { Suburb = "Carlton", PostCode = "3053" },
    };

    [Fact]
    public void EmploymentWithFullJobDetailsIsValid() => Assert.Empty(Errors(new EmploymentValidator(), Employed()));

    /// <summary>
    /// "abc" fails parsing and "169" fails the allowed length. Each gives only its own message, so
    /// a non-number does not also trigger the length message.
    /// </summary>
    [Theory]
    [InlineData("abc", "Please enter a valid number.")]
    [InlineData("169", "Invalid length of employment.")]
    public void EmploymentLengthGivesOneMessage(string length, string message) =>
        Assert.Equal([$"LengthOfEmployment: {message}"], Errors(new EmploymentValidator(), Employed(length)));

    /// <summary>
    /// Only the two time-unemployed fields are required here. None of the job fields set in
    /// Employed are asked for.
    /// </summary>
    [Fact]
    public void UnemployedNeedsTimeUnemployedButNoJobDetails() =>
        Assert.Equal([$"YearsUnemployed: {FillIn}", $"MonthsUnemployed: {FillIn}"],
            Errors(new EmploymentValidator(), new AppFormDataModel { EmploymentStatus = EmploymentStatus.Unemployed }));

    [Fact]
    public void ApplicantIsUnderEighteenUntilTheBirthday()
    {
        // Today minus 18 years plus one day means the 18th birthday is tomorrow. Both validators
        // refuse it, each with its own wording.
        var form = new AppFormDataModel { BirthDate = DateTime.UtcNow.Date.AddYears(-18).AddDays(1) };
        Assert.Contains("BirthDate: The minimum age is 18 years old", Errors(new IdVerificationValidator(), form));
        Assert.Contains("BirthDate: DOB minimum age is 18 years old", Errors(new DebtorComplianceValidator(), form));
    }

    /// <summary>
    /// A married applicant with no other answers gets only the household-split error from this
    /// validator.
    /// </summary>
    [Fact]
    public void ExpensesOfAMarriedApplicantNeedTheHouseholdSplit() =>
        Assert.Equal([$"HouseholdExpenditureType: {Select}"],
            Errors(new ExpensesValidator(), new AppFormDataModel { MaritalStatus = MaritalStatus.Married }));

    [Theory]
    [InlineData(ReviveSuggestion.STHA, 1)]
    [InlineData(ReviveSuggestion.DebtAgreement, 0)]
    public void ExtraordinaryExpenseNeedsAmountOnlyForStha(ReviveSuggestion solution, int errors) =>
        Assert.Equal(errors, Errors(new ExpensesValidator(), new AppFormDataModel
        {
            MaritalStatus = MaritalStatus.Single, SelectedSolution = solution,
            AbnormalExpenses = [new ExpenseModel { IsExtraordinaryExpense = true }],
        }).Length);

    /// <summary>
    /// No SelectedSolution is set here, so the IsSelectedZALVORO flag alone makes the amount
    /// required. The message is FluentValidation's default not-empty text, on the indexed property
    /// path.
    /// </summary>
    [Fact]
    public void ExtraordinaryExpenseNeedsAmountOnceTheHardshipPlanOfferIsTaken() =>
        Assert.Equal(["AbnormalExpenses[0].Amount: 'Amount' must not be empty."], Errors(new ExpensesValidator(), new AppFormDataModel
        {
            MaritalStatus = MaritalStatus.Single, IsSelectedZALVORO = true,
            AbnormalExpenses = [new ExpenseModel { IsExtraordinaryExpense = true }],
        }));
}

/*
 * Checks the bankruptcy additional-questions validators and the direct debit details validator.
 * Complete builds a form expected to pass, and each test breaks one area and reads the messages
 * under one property path. Errors runs BankruptcyFormModelValidator and keeps messages whose
 * property name starts with a prefix, so nested and indexed paths can be targeted.
 * BankruptcyValidator is run on a ReviveDataStoreDto, because its rules compare the bankruptcy
 * form with the application form's residences.
 */
using FluentValidation;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;

namespace Prilaren.Abstractions.Tests;

/// <summary>The additional questions' rules (BankruptcyFormModelValidator, BankruptcyValidator) and the direct debit details' rules.</summary>
public class BankruptcyFormValidatorTests
{
    const string Empty = "Field empty. Please ensure the above field is filled in.";

    /// <summary>
    /// Every address built here shares the suburb Ashgrove and the postcode 4060, so only the
    /// street line tells them apart.
    /// </summary>
    static PropertyModel Address(string street) => new() { StreetAddressLine1 = street, Suburb = "Ashgrove", PostCode = "4060" };

    /// <summary>Every question answered "no", with the emergency contact, a bank account and the previous address.</summary>
    static BankruptcyFormModel Complete()
    {
        var form = new BankruptcyFormModel
        {
            EmergencyContactFirstName = "Alex", EmergencyContactLastName = "Invited", EmergencyContactPhone = "0411222333",
            EmergencyContactEmail = "alex@example.com", EmergencyContactRelation = "Sister", EmergencyContactAddress = Address("5 Other St"),
            PreviousPropertyTwo = Address("9 Old Rd"),
            BankAccounts = [new BankAccountModel { BankName = "Westbank", BSB = "062000", AccountNo = "12345678", AccountType = "Savings", Balance = 1200, IsJoint = false }],
        };
        // Reflection answers "no" to every property whose type is exactly bool?, so a new yes/no
        // question is covered without editing this builder. Plain bool and other types are left as
        // they are.
        foreach (var answer in typeof(BankruptcyFormModel).GetProperties().Where(p => p.PropertyType == typeof(bool?)))
        {
            answer.SetValue(form, false);
        }
        return form;
    }

    /// <summary>
    /// This is a prefix match, so "BankAccounts[0]" also takes in errors on that account's own
    /// fields, such as "BankAccounts[0].BSB".
    /// </summary>
    static List<string> Errors(BankruptcyFormModel form, string property) =>
        new BankruptcyFormModelValidator().Validate(form).Errors.Where(e => e.PropertyName.StartsWith(property)).Select(e => e.ErrorMessage).ToList();

    [Fact]
    public void A_form_with_every_question_answered_passes()
    {
        Assert.Empty(new BankruptcyFormModelValidator().Validate(Complete()).Errors);
    }

    /// <summary>
    /// A string answer and two yes/no answers, each set back to null by reflection. Each is
    /// expected to give exactly one empty-field message.
    /// </summary>
    [Theory]
    [InlineData(nameof(BankruptcyFormModel.EmergencyContactRelation))]
    [InlineData(nameof(BankruptcyFormModel.HasAccountant))]
    [InlineData(nameof(BankruptcyFormModel.IsDomesticViolence))]
    public void A_required_answer_left_empty_is_refused(string property)
    {
        var form = Complete();
        typeof(BankruptcyFormModel).GetProperty(property)!.SetValue(form, null);
        Assert.Equal([Empty], Errors(form, property));
    }

    [Fact]
    public void A_yes_answer_asks_for_its_details_item_by_item()
    {
        var form = Complete();
        form.HasAccountant = true;
        form.ReceivingChildSupport = true;
        // The first child support entry is complete and the second is blank, to show that details
        // are checked per item.
        form.ChildSupportReceived = [new BankruptcyGeneralModel { Name = "Sam", Amount = 50, Frequency = Frequency.W }, new BankruptcyGeneralModel()];
        form.BankAccounts[0].IsJoint = true;

        Assert.Equal([Empty], Errors(form, nameof(BankruptcyFormModel.AccountantFirmName)));
        Assert.Empty(Errors(form, "ChildSupportReceived[0]"));
        Assert.NotEmpty(Errors(form, "ChildSupportReceived[1].Name"));
        // Marking the account joint makes JointEntity required for that account.
        Assert.Equal([Empty], Errors(form, "BankAccounts[0].JointEntity"));
    }

    [Fact]
    public void Phones_bank_numbers_and_addresses_are_checked()
    {
        var form = Complete();
        form.EmergencyContactPhone = "04x1";
        form.BankAccounts[0].BSB = "0620";
        form.BankAccounts[0].AccountNo = "12-34";
        form.PreviousPropertyTwo.PostCode = "40";

        Assert.Equal(["Invalid phone number. Please ensure phone number does not include letters."], Errors(form, nameof(BankruptcyFormModel.EmergencyContactPhone)));
        // "0620" has 4 digits, so the message asks for 6 − 4 = 2 more.
        Assert.Equal(["BSB length must be 6 digits. You need 2 more digits"], Errors(form, "BankAccounts[0].BSB"));
        // The dash makes "12-34" fail the digits-only rule.
        Assert.Equal(["Account Number must contain only digits"], Errors(form, "BankAccounts[0].AccountNo"));
        Assert.NotEmpty(Errors(form, "PreviousPropertyTwo.PostCode"));
    }

    [Fact]
    public void The_emergency_contact_must_not_live_with_the_customer_and_the_previous_residence_is_checked()
    {
        var store = new ReviveDataStoreDto
        {
            BankruptcyForm = Complete(),
            FormData = new AppFormDataModel { CurrentResidence = Address("1 Home St"), PreviousResidence = Address("3 Before St") },
        };
        // Every address shares suburb and postcode, so only the street lines differ here, and the
        // store is expected to be valid.
        Assert.True(new BankruptcyValidator().Validate(store).IsValid);

        // The emergency contact's street now matches the current residence, and the rest of both
        // addresses already matched. This is expected to be refused as someone living with the
        // customer.
        store.BankruptcyForm.EmergencyContactAddress.StreetAddressLine1 = "1 Home St";
        // A missing suburb on the application form's previous residence is reported by
        // BankruptcyValidator with the empty-field message.
        store.FormData.PreviousResidence.Suburb = null;
        var errors = new BankruptcyValidator().Validate(store).Errors.Select(e => e.ErrorMessage).ToList();
        Assert.Contains("You cannot list someone who lives with you", errors);
        Assert.Contains(Empty, errors);
    }

    /// <summary>
    /// A 5-digit BSB and a null BSB both give the length message. An empty account number gives the
    /// empty-field message, and the last row expects no errors.
    /// </summary>
    [Theory]
    [InlineData("06200", "12345678", "The BSB number must be 6 digits long.")]
    [InlineData(null, "12345678", "The BSB number must be 6 digits long.")]
    [InlineData("062000", "", Empty)]
    [InlineData("062000", "12345678", null)]
    public void Direct_debit_details_need_a_six_digit_bsb_and_an_account_number(string? bsb, string account, string? error)
    {
        var result = new DirectDebitDetailsModelValidator().Validate(new DirectDebitDetailsDto { BankName = "Westbank", AccountName = "Riley Invited", BSB = bsb, AccountNumber = account });
        // A null expected error means the result must have no errors at all.
        Assert.Equal(error is null ? [] : [error], result.Errors.Select(e => e.ErrorMessage));
    }
}

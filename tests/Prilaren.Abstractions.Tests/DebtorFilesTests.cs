/*
 * Checks how CustomerFileIdentifierManager turns a customer's application form into upload
 * sections. For the bankruptcy path it also uses a bankruptcy form. The result is a dictionary
 * keyed by FileTypeCategory, and each value lists one identifier per upload slot in that section.
 * The tests cover three things: the key order for a default form, how answers about employment,
 * ID, debts, assets and hardship add or drop sections, and that the bankruptcy entry point
 * requires Bankruptcy as the selected solution.
 */
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;

namespace Prilaren.Abstractions.Tests;

/// <summary>The upload sections a customer is asked for: the file identifier providers as the manager joins them.</summary>
public class DebtorFilesTests
{
    /// <summary>
    /// One instance serves every test, so these tests assume it keeps nothing between calls.
    /// </summary>
    static readonly CustomerFileIdentifierManager Manager = new();

    [Fact]
    public void A_plain_form_asks_for_the_form_pdf_bank_statements_photo_id_and_an_employee_s_payslips()
    {
        // Even an empty form yields four sections. Assert.Equal compares the keys as a sequence,
        // so the order in which the manager adds sections is also under test.
        var files = Manager.GetCustomerAppFormFileIdentifiers(new AppFormDataModel());
        Assert.Equal([FileTypeCategory.AppFormPdf, FileTypeCategory.PhotoIdentification, FileTypeCategory.BankStatements, FileTypeCategory.Payslips], files.Keys);
        // With no verified ID type, photo identification still gets one slot, whose identifier is
        // null, rather than an empty list.
        Assert.Equal([null], files[FileTypeCategory.PhotoIdentification]);
    }

    [Fact]
    public void The_form_s_answers_add_sections_one_per_debt_share_and_hardship_reason()
    {
        var debt = new UnsecuredDebtsModel();
        var shares = new AssetsOwnedModel { Id = Guid.NewGuid(), AssetType = AssetType.Shares };
        var files = Manager.GetCustomerAppFormFileIdentifiers(new AppFormDataModel
        {
            EmploymentStatus = EmploymentStatus.SelfEmployed,
            IsRapidIdVerified = true,
            IdVerificationType = RapidIdVerificationType.DriversLicence,
            Incomes = [new IncomeModel { IncomeDetailType = IncomeDetailType.NonTaxableCentrelink, Amount = 300 }, new IncomeModel { IncomeDetailType = IncomeDetailType.OtherTaxable, Amount = 0 }],
            UnsecuredDebts = [debt],
            AssetsOwned = [shares, new AssetsOwnedModel { AssetType = AssetType.MotorVehicle }],
            IsLostEmployment = true,
        });

        // ID slots are named by the enum's byte value written as text, not by the enum name.
        Assert.Equal([((byte)RapidIdVerificationType.DriversLicence).ToString()], files[FileTypeCategory.PhotoIdentification]);
        // Each unsecured debt gets its own slot, named by its Id GUID.
        Assert.Equal([debt.Id.ToString()], files[FileTypeCategory.UnsecuredDebt]);
        // Only the Shares asset adds a StatementOfShares slot; the MotorVehicle asset adds nothing
        // to that section.
        Assert.Equal([shares.Id.ToString()], files[FileTypeCategory.StatementOfShares]);
        Assert.Equal([((byte)CircumstancesReasons.LostEmployment).ToString()], files[FileTypeCategory.HardshipReasons]);
        Assert.Contains(FileTypeCategory.BASStatements, files.Keys);
        Assert.Contains(FileTypeCategory.CentrelinkStatements, files.Keys);
        // Self-employment brings in BAS statements and drops payslips.
        Assert.DoesNotContain(FileTypeCategory.Payslips, files.Keys);
        // The OtherTaxable income has amount 0, and EvidenceOfIncome stays absent.
        Assert.DoesNotContain(FileTypeCategory.EvidenceOfIncome, files.Keys);
    }

    [Fact]
    public void The_bankruptcy_form_s_yes_answers_add_their_documents_and_need_bankruptcy_chosen()
    {
        var form = new BankruptcyFormModel
        {
            IsLegalActions = true, IsFamilyLawProceedings = true, HasSuperPayout = true, HasGiftedAssets = true,
            IsCompany = true, IsTrust = true, IsDomesticViolence = true, PayingChildSupport = true,
        };
        // A superset check, so the yes answers must each add their category, but other sections
        // may also be present.
        var files = Manager.GetCustomerBankruptcyFormFileIdentifiers(new AppFormDataModel { SelectedSolution = ReviveSuggestion.Bankruptcy }, form);
        Assert.Superset(new HashSet<FileTypeCategory>
        {
            FileTypeCategory.BankStatements, FileTypeCategory.PriorIncome, FileTypeCategory.CourtDocuments, FileTypeCategory.FamilyLawDocuments,
            FileTypeCategory.SuperPayout, FileTypeCategory.AssetSoldReceipt, FileTypeCategory.CompanyFinancialStatements,
            FileTypeCategory.TrustDeed, FileTypeCategory.DVOPapers, FileTypeCategory.ChildSupportStatements,
        }, files.Keys.ToHashSet());

        // An unemployed applicant with an all-default bankruptcy form gets only the base sections
        // plus PriorIncome, in this order, with no payslips.
        var none = Manager.GetCustomerBankruptcyFormFileIdentifiers(new AppFormDataModel { SelectedSolution = ReviveSuggestion.Bankruptcy, EmploymentStatus = EmploymentStatus.Unemployed }, new BankruptcyFormModel());
        Assert.Equal([FileTypeCategory.AppFormPdf, FileTypeCategory.PhotoIdentification, FileTypeCategory.BankStatements, FileTypeCategory.PriorIncome], none.Keys);

        // Any selected solution other than Bankruptcy makes the bankruptcy entry point throw.
        Assert.Throws<InvalidOperationException>(() => Manager.GetCustomerBankruptcyFormFileIdentifiers(new AppFormDataModel { SelectedSolution = ReviveSuggestion.DebtAgreement }, form));
    }

    [Fact]
    public void Child_support_statements_come_from_the_bankruptcy_form_only_when_the_form_shows_no_maintenance_income()
    {
        var form = new BankruptcyFormModel { ReceivingChildSupport = true };
        var formData = new AppFormDataModel { SelectedSolution = ReviveSuggestion.Bankruptcy };
        // ReceivingChildSupport alone, with no maintenance income on the application form, is
        // enough to add the section.
        Assert.Contains(FileTypeCategory.ChildSupportStatements, Manager.GetCustomerBankruptcyFormFileIdentifiers(formData, form).Keys);

        // The provider is built directly so its rule can be seen apart from the manager.
        var provider = new Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier.BankruptcyForm.ChildSupportStatementsFileIdentifierProvider();
        formData.Incomes = [new IncomeModel { IncomeDetailType = IncomeDetailType.ChildOrSpouseMaintenance, Amount = 100 }];
        // Once the application form lists child or spouse maintenance income of 100, this provider
        // returns no identifiers for the same bankruptcy form.
        Assert.Empty(provider.GetFileIdentifiers(bankruptcyForm: form, formData: formData));
    }
}

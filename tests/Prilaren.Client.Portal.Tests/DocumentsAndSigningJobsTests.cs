/*
 * Drives the portal's pages after the application form through bunit, against the in-process
 * backend that BackendTests starts for each test. Each test signs the invited customer in, opens a
 * route through the App router and acts on the rendered page. It then checks the markup or
 * snackbar messages, and what the backend saved, through the app form and account clients. The
 * upload and direct debit tests start from SignInInvitedCustomerPastTheForm, so the dashboard is
 * past the form. The tests share the "backend" collection, so they run one at a time while the
 * console is captured for Sent.
 */
using Bunit;
using Bunit.TestDoubles;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Prilaren.Abstractions;
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Content.ApplicationForm;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using Prilaren.Client.Portal.Components;
using Prilaren.Client.Portal.FormPages;
using Prilaren.Client.Portal.FormPages.Upload;
using Prilaren.Client.Portal.FormViewModels;
using Prilaren.Client.Portal.Pages;
using Prilaren.Client.Services;
using Progress = Prilaren.Abstractions.Progress;
using ProgressPage = Prilaren.Client.Portal.FormPages.Progress;

namespace Prilaren.Client.Portal.Tests;

/// <summary>
/// Riley, the invited customer, after the application form: documents upload, the additional
/// questions and the direct debit details with their signing, through the pages against the stand-in.
/// </summary>
[Collection("backend")]
public sealed class DocumentsAndSigningJobsTests : BackendTests
{
    /// <summary>
    /// The message the validator shows inside a required field left blank; the additional-questions
    /// test looks for it within that field's markup to prove the submit was refused.
    /// </summary>
    const string Empty = "Field empty. Please ensure the above field is filled in.";


    /// <summary>
    /// Flattens the saved upload sections into "Category: FileName" strings, so one file in one
    /// section can be checked with a plain Contains; a PhotoIdentification section holding id.png
    /// gives "PhotoIdentification: id.png".
    /// </summary>
    private static IEnumerable<string> Kept(FileCategoryCollectionDto files) => files.FileSections.SelectMany(s => s.Files.Select(f => $"{s.Category}: {f.FileName}"));

    /// <summary>Riley signs in and her form is saved as step five's submit saves it (its solution step done): the upload starts.</summary>
    private async Task SignInInvitedCustomerPastTheForm(Action<AppFormDataModel>? fill = null)
    {
        await SignInInvitedCustomer();
        var users = Get<UserManager>();
        // The optional fill edits the store's form data in place before it is sent, so a test can
        // add the debts or incomes that ask for upload sections of their own.
        fill?.Invoke(users.Store.FormData);
        // Saves the form with the solutions step marked complete, as the form's last submit does,
        // which starts the upload stage.
        await Get<IAppformClient>().UpdateApplicationFormOFE(new UpdateApplicationFormDto
        {
            ApplicationFormData = users.Store.FormData,
            ProgressTracker = [new ProgressModel { Id = ProgressAppForm.Solutions, IsCompleted = true }]
        });
        // Refreshes the dashboard on the renderer's dispatcher, so the store holds the new stage
        // before any page is opened.
        await Run(users.RefreshDashboard);
    }

    [Fact]
    public async Task Customer_uploads_two_files_deletes_one_and_submits_only_with_every_required_section_filled()
    {
        // A debt's statements, and the Centrelink statements of government support, are asked for in sections of their own.
        await SignInInvitedCustomerPastTheForm(form =>
        {
            // One unsecured debt asks for an UnsecuredDebt section, and a non-taxable government
            // income asks for a CentrelinkStatements section; both show up in the kept files at
            // the end.
            form.UnsecuredDebts.Add(new UnsecuredDebtsModel { Id = Guid.NewGuid(), CreditorName = "Harbour Bank" });
            form.Incomes.Add(new IncomeModel { IncomeDetailType = IncomeDetailType.NonTaxableCentrelink, Amount = 300, Frequency = Frequency.F });
        });
        var app = Open("upload");   // the app, not the page: the page is gone once it has moved on
        // The page renders asynchronously, so the test waits for it before looking it up.
        app.WaitForAssertion(() => app.FindComponent<UploadPage>(), TimeSpan.FromSeconds(30));
        var page = app.FindComponent<UploadPage>();
        // Looks the section up afresh on every call instead of holding one. First throws until a
        // section of that category is rendered, which lets WaitForAssertion keep retrying.
        IRenderedComponent<UploadSection> Section(FileTypeCategory category) => page.FindComponents<UploadSection>().First(s => s.Instance.Category.Category == category);
        // The photo identification section appearing shows that the categories have loaded.
        page.WaitForAssertion(() => Section(FileTypeCategory.PhotoIdentification), TimeSpan.FromSeconds(30));

        // Uploads a text file named bank.pdf; the wait after it passes once that name appears in
        // the bank statements section.
        Section(FileTypeCategory.BankStatements).FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromText("statement", "bank.pdf"));
        page.WaitForAssertion(() => Assert.Contains("bank.pdf", Section(FileTypeCategory.BankStatements).Markup), TimeSpan.FromSeconds(30));
        Section(FileTypeCategory.PhotoIdentification).FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromText("licence", "id.png"));
        page.WaitForAssertion(() => Assert.Contains("id.png", Section(FileTypeCategory.PhotoIdentification).Markup), TimeSpan.FromSeconds(30));

        // The circle-xmark icon is the delete control of the one file in the bank statements
        // section.
        Section(FileTypeCategory.BankStatements).Find("i.fa-circle-xmark").Click();
        page.WaitForAssertion(() => Assert.DoesNotContain("bank.pdf", Section(FileTypeCategory.BankStatements).Markup), TimeSpan.FromSeconds(30));

        // A production build refuses the submit while a required section is empty.
        page.FindAll("button").Single(b => b.TextContent.Contains("Next Step")).Click();
        // The refusal shows as a snackbar, and the dashboard still has the upload stage current,
        // so nothing was submitted.
        page.WaitForAssertion(() => Assert.Contains("Please provide documents for each required upload section", Messages), TimeSpan.FromSeconds(30));
        Assert.Equal(State.Current, (await Get<IAccountClient>().GetDashboardSummary())!.Contact.FolderStatuses.Single(s => s.Progress == Progress.UploadingDocuments).State);

        // ToList gathers the required sections that are still empty before any upload, so the
        // loop's uploads don't change the sequence being enumerated. The sections include
        // UnsecuredDebt and CentrelinkStatements, which the debt and income added above ask for.
        foreach (var empty in page.FindComponents<UploadSection>().Where(s => s.Instance.Category.IsRequired == true && s.Instance.Category.Files.Count == 0).Select(s => s.Instance.Category.Category).ToList())
        {
            // Each file is named after its category, such as UnsecuredDebt.pdf, which is what the
            // Kept assertions below look for.
            Section(empty).FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromText("page", $"{empty}.pdf"));
            page.WaitForAssertion(() => Assert.Contains($"{empty}.pdf", Section(empty).Markup), TimeSpan.FromSeconds(30));
        }
        page.FindAll("button").Single(b => b.TextContent.Contains("Next Step")).Click();
        // A successful submit navigates to the progress page. The wait is on the app's
        // NavigationManager because the upload page is gone after navigation.
        app.WaitForAssertion(() => Assert.EndsWith("/progress", Get<Microsoft.AspNetCore.Components.NavigationManager>().Uri), TimeSpan.FromSeconds(30));

        // The backend's record of files: the deleted bank.pdf must be absent, and every file the
        // loop uploaded must be present.
        var kept = Kept((await Get<IAppformClient>().GetUploadDocuments())!).ToList();
        Assert.Contains("PhotoIdentification: id.png", kept);
        Assert.Contains("UnsecuredDebt: UnsecuredDebt.pdf", kept);
        Assert.Contains("CentrelinkStatements: CentrelinkStatements.pdf", kept);
        Assert.DoesNotContain("BankStatements: bank.pdf", kept);
        // After submitting, the upload stage is past and the authorisation stage is current.
        var statuses = (await Get<IAccountClient>().GetDashboardSummary())!.Contact.FolderStatuses;
        Assert.Equal(State.Past, statuses.Single(s => s.Progress == Progress.UploadingDocuments).State);
        Assert.Equal(State.Current, statuses.Single(s => s.Progress == Progress.AuthorizeConfirm).State);
    }

    [Fact]
    public async Task Customer_answers_the_additional_questions_and_an_empty_answer_is_refused()
    {
        await SignInInvitedCustomer();
        var app = Open("additional-questions");
        var store = Get<UserManager>().Store;
        app.WaitForAssertion(() => Assert.NotNull(store.BankruptcyForm), TimeSpan.FromSeconds(30));
        var page = app.FindComponent<BankruptcyForm>();
        var form = store.BankruptcyForm!;
        // Answers every yes/no question false by reflecting over the model's bool? properties, so
        // those questions do not hold the submit back.
        foreach (var answer in typeof(BankruptcyFormModel).GetProperties().Where(p => p.PropertyType == typeof(bool?)))
        {
            answer.SetValue(form, false);
        }
        (form.EmergencyContactFirstName, form.EmergencyContactLastName, form.EmergencyContactPhone, form.EmergencyContactEmail) = ("Alex", "Invited", "0411222333", "alex@example.com");
        form.EmergencyContactAddress = new PropertyModel { StreetAddressLine1 = "5 Other St", Suburb = "Paddington", PostCode = "4064" };
        form.PreviousPropertyTwo = new PropertyModel { StreetAddressLine1 = "9 Old Rd", Suburb = "Ashgrove", PostCode = "4060" };
        // The previous residence belongs to the application form data, not the bankruptcy form,
        // and is checked again after saving.
        store.FormData.PreviousResidence = new PropertyModel { StreetAddressLine1 = "11 Older Ave", Suburb = "Bardon", PostCode = "4065" };
        form.BankAccounts = [new BankAccountModel { BankName = "Westbank", BSB = "062000", AccountNo = "12345678", AccountType = "Savings", Balance = 1200, IsJoint = false }];
        // Re-renders so the page shows the values set directly on the model.
        page.Render();

        // The relationship is left empty: the validator's message, and nothing is saved.
        page.FindAll("button").Single(b => b.TextContent.Contains("Submit")).Click();
        // Finds the field by its label paragraph and expects the empty-field message inside it;
        // the backend then still has no relation saved.
        page.WaitForAssertion(() => Assert.Contains(Empty, page.FindAll(".field").Single(f => f.QuerySelector("p")!.TextContent == "Relationship to you").TextContent));
        Assert.Null((await Get<IAppformClient>().GetBankruptcyForm())!.EmergencyContactRelation);

        // Input raises the input event that binds the typed relation to the model.
        page.FindAll(".field").Single(f => f.QuerySelector("p")!.TextContent == "Relationship to you").QuerySelector("input")!.Input("Sister");
        page.FindAll("button").Single(b => b.TextContent.Contains("Submit")).Click();
        app.WaitForAssertion(() => Assert.EndsWith("/progress", Get<Microsoft.AspNetCore.Components.NavigationManager>().Uri), TimeSpan.FromSeconds(30));

        // Reopened from the backend: the answers are there.
        var saved = (await Get<IAccountClient>().GetDashboardSummary())!;
        // The saved form carries the relation, is flagged as submitted, and keeps the false
        // answers, HasAccountant among them.
        Assert.Equal(("Sister", true, false), (saved.BankruptcyForm.EmergencyContactRelation, saved.BankruptcyForm.IsSubmit, saved.BankruptcyForm.HasAccountant));
        Assert.Equal("062000", saved.BankruptcyForm.BankAccounts.Single().BSB);
        // The suburb comes back upper-cased: BARDON for the Bardon that was entered.
        Assert.Equal("BARDON", saved.FormData.PreviousResidence.Suburb);
    }

    [Fact]
    public async Task Customer_gives_direct_debit_details_signs_at_the_stand_in_and_progress_sees_it_complete()
    {
        await SignInInvitedCustomerPastTheForm();
        // Submits the documents through the client and refreshes the dashboard, so the direct
        // debit page opens at the stage after upload.
        await Get<IAppformClient>().SubmitDocuments();
        await Run(Get<UserManager>().RefreshDashboard);
        var app = Open("direct-debit-details");
        app.WaitForAssertion(() => app.FindComponent<DirectDebit>(), TimeSpan.FromSeconds(30));
        var page = app.FindComponent<DirectDebit>();
        // A five-digit BSB is set first, so that validation rejects it.
        page.Instance.DirectDebitDetails = new DirectDebitDetailsDto { BankName = "Westbank", AccountName = "Riley Invited", AccountNumber = "12345678", BSB = "06200" };
        page.Render();
        page.FindAll("button").Single(b => b.TextContent.Contains("Confirm")).Click();
        page.WaitForAssertion(() => Assert.Contains("The BSB number must be 6 digits long.", page.Markup));
        // While the details are refused, no signing envelope exists.
        Assert.Null((await Get<IAccountClient>().GetDashboardSummary())!.AnnatureEnvelopes);

        page.Instance.DirectDebitDetails.BSB = "062000";
        page.FindAll("button").Single(b => b.TextContent.Contains("Confirm")).Click();
        // Valid details lead to the progress page, which shows the documents to sign.
        app.WaitForAssertion(() => Assert.True(app.FindComponent<ProgressPage>().Instance.ShowAnnatureDocuments), TimeSpan.FromSeconds(30));
        // The backend prints the direct debit details to the captured console, and Sent returns
        // the last line that matches.
        Assert.Equal("[directdebit] invited@example.com: Westbank, BSB 062000, account 12345678.", Sent(@"(\[directdebit\] .*\.)"));

        // With only an envelope made for another solution, Continue tells the customer so.
        var envelope = Get<UserManager>().Store.AnnatureEnvelopes.Single();
        envelope.Solution = ReviveSuggestion.DebtAgreement;
        await app.FindComponent<ProgressPage>().FindAll("button").Single(b => b.TextContent.Contains("Continue now")).ClickAsync(new());
        Assert.Contains("Envelope not created yet.", Messages);
        // Puts the solution back so the active envelope matches again.
        envelope.Solution = ReviveSuggestion.STHA;

        // The recipient signs at the signing link the portal opened.
        var link = Get<UserManager>().Store.AnnatureEnvelopes.Single(e => e.IsActive).SigningToken;
        using var http = new HttpClient();
        Assert.Contains("Sign", await http.GetStringAsync(link));
        (await http.PostAsync(link, null)).EnsureSuccessStatusCode();

        // Once the signing is posted, the progress page hides the documents, and the saved
        // envelope has a completion time.
        app.WaitForAssertion(() => Assert.False(app.FindComponent<ProgressPage>().Instance.ShowAnnatureDocuments), TimeSpan.FromSeconds(30));
        var saved = (await Get<IAccountClient>().GetDashboardSummary())!;
        Assert.NotNull(saved.AnnatureEnvelopes.Single().Completed);
    }
}

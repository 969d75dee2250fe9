/*
 * Renders two application-form components on their own and checks what user input writes into the
 * models bound to them. The repeating-payment field must write the typed amount and the chosen
 * frequency; the multi-select group must set its option's flag and its listed reason. Ticking Loss
 * of Employment must also make the LostEmployment step required.
 */
using Bunit;
using Prilaren.Abstractions.Constants.ApplicationForm;
using Prilaren.Abstractions.Content.ApplicationForm;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using Prilaren.Client.Portal.Components;
using Prilaren.Client.Portal.Components.ApplicationForm;

namespace Prilaren.Client.Portal.Tests;

/// <summary>What the application form's multi-select and repeating-payment fields write to the form.</summary>
public sealed class ApplicationFormFieldTests : IAsyncLifetime
{
    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own host, disposed in
    /// DisposeAsync.
    /// </summary>
    private readonly BunitContext ctx = Portal.Host("http://127.0.0.1:9");

    public Task InitializeAsync() => Task.CompletedTask;

    public async Task DisposeAsync() => await ctx.DisposeAsync();

    [Fact]
    public void Repeating_payment_field_writes_the_amount_and_the_chosen_frequency()
    {
        var income = new IncomeModel { IncomeDetailType = IncomeDetailType.WagesJob1 };
        var field = ctx.Render<RepeatingPaymentField>(p => p.Add(x => x.Payment, income));

        field.Find("input").Change("1450");
        // The option is picked by its text, and Single throws unless exactly one option mentions
        // Fortnightly.
        field.FindAll(".custom-select-content").Single(o => o.TextContent.Contains("Fortnightly")).QuerySelector("input")!.Click();

        Assert.Equal(1450, income.Amount);
        // Frequency.F is the value stored for the fortnightly choice, and the header shows the
        // chosen label.
        Assert.Equal(Frequency.F, income.Frequency);
        Assert.Contains("Fortnightly", field.Find(".custom-select-expansion-header").TextContent);
    }

    [Fact]
    public void Ticking_a_circumstance_sets_its_flag_and_brings_in_its_step()
    {
        var form = new AppFormDataModel();
        // The option is bound both ways to IsLostEmployment, and the group starts from the reasons
        // the form already reports.
        var group = ctx.Render<CustomMultiSelectGroup>(p => p
            .Add(x => x.SelectedOptions, form.SelectedCircumstancesReasons())
            .AddChildContent<CustomMultiSelectOption<bool>>(o => o
                .Add(x => x.Value, form.IsLostEmployment)
                .Add(x => x.ValueChanged, value => form.IsLostEmployment = value)
                .AddChildContent("Loss of Employment")));
        // Before the tick, the step is not required.
        Assert.False(ProgressAppForm.LostEmployment.CheckIsRequired(form));

        group.Find("input[type=checkbox]").Change(true);

        Assert.True(form.IsLostEmployment);
        Assert.True(ProgressAppForm.LostEmployment.CheckIsRequired(form));
        // The reasons list is computed from the form, so the tick shows up there as the option's
        // label.
        Assert.Equal(["Loss of Employment"], form.SelectedCircumstancesReasons());

        // Unticking clears the flag and the step's requirement again.
        group.Find("input[type=checkbox]").Change(false);

        Assert.False(form.IsLostEmployment);
        Assert.False(ProgressAppForm.LostEmployment.CheckIsRequired(form));
    }
}

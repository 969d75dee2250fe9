/*
 * Shows one debtor's dividend records for a creditor, narrowed to the selected accounts, with
 * per-account paid totals and remaining balances, and can download the narrowed records as CSV.
 * The selection set is seeded from the bound context in OnParametersSet and read by both the
 * filter and the export filename.
 */
using Prilaren.Abstractions.Creditor;
using Prilaren.Abstractions.Extensions;
using Prilaren.Client.Services;
using Prilaren.Client.Extensions;
using Prilaren.Client.Models;
using Prilaren.Client.Portal.Controls;
using Prilaren.Client.Portal.Extensions;
using Jacko1394.Csv;
using Jacko1394.Extensions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Prilaren.Abstractions.Constants;

namespace Prilaren.Client.Portal.CreditorPages;

public partial class DebtorSummaryDivs : ComponentBase
{
    [Inject] private AllServices services { get; set; }
    [Parameter] public CreditorsDebtorDto Context { get; set; }
    private IEnumerable<string> SelectedAccounts { get; set; } = new HashSet<string>();

    protected override void OnParametersSet()
    {
        // When the context has no account number, the previous selection is kept; it starts empty,
        // which means every account.
        if (Context.AccountNumber != null)
        {
            SelectedAccounts = new HashSet<string> { Context.AccountNumber };
        }
    }

    private bool DivAccountFilter(Prilaren.Abstractions.Dtos.TransactionDto transaction)
    {
        // An empty selection disables filtering, so every record passes.
        if (!SelectedAccounts.Any()) return true;
        if (SelectedAccounts.Contains(transaction.AccountNumber)) return true;
        return false;
    }

    private string GetZALVORODividendsPaid(AccountDto account)
    {
        return Context.DebtorSummary.CreditorDivs
                      .Where(x => x.AccountNumber == account.AccountNumber)
                      .Sum(x => x.CreditAmount)
                      .ToStringCurrency(zero: "$0.00");
    }
    private string GetZALVORODividendBalanceRemaining(AccountDto account)
    {
        // The enum value is used as a multiplier. For example, OwedBeforeDA 100 with a frequency
        // value of 4 gives 400; if 150 was paid, the result formats 250.
        var theoretical = account.OwedBeforeDA * (int)Context.DividendFrequency;
        var actualPaid = (double)Context.DebtorSummary.CreditorDivs
                                         .Where(x => x.AccountNumber == account.AccountNumber)
                                         .Sum(x => x.CreditAmount);
        return  (theoretical - actualPaid).ToStringCurrency(zero: "$0.00");
    }

    private async Task ExportCsvDivs()
    {
        try
        {
            var data = await Context.DebtorSummary.CreditorDivs.Where(DivAccountFilter).ToCsvBytesAsync();
            // Only the first selected account appears in the filename, even if more are selected.
            var filename = SelectedAccounts.Any()
                ? $"{SelectedAccounts.First()}_{Context.FirstName}_{Context.LastName}_{GeneralExtensions.DateStamp}.csv"
                : $"{Context.FirstName}_{Context.LastName}_Accounts_{GeneralExtensions.DateStamp}.csv";
            await services.Javascript.DownloadFileAs(filename, data);
        }
        catch (Exception)
        {
            // Any failure, from CSV building or download, ends here instead of propagating.
            await services.App.DisplayMessage("There was a problem generating your CSV.", OkayLevel.Warning);
        }
    }
}

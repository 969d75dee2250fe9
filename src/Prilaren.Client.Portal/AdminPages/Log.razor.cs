/*
 * Fetches database log entries once when this superuser-only page initializes and stores them for
 * rendering; a busy flag covers the fetch, and errors go to the application service.
 */
using Prilaren.Abstractions.Dtos;
using Prilaren.Client.Interfaces;
using Prilaren.Client.Models;
using Prilaren.Client.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Prilaren.Client.Portal.AdminPages;

[Authorize(Roles = "superuser")]
[Layout(typeof(Layouts.AdminLayout))]
[Route("/admin/log")]
public partial class Log : ComponentBase {
    private List<LogDto> Logs { get; } = [];

    [Inject] private ISuperClient client { get; set; }
    [Inject] private IApplicationService app { get; set; }

    private bool IsBusy { get; set; }

    protected override async Task OnInitializedAsync() {
        this.IsBusy = true;

        try {
            var logs = await this.client.GetDatabaseLogs();
            // A null result leaves the list as it was; otherwise its contents are replaced, not
            // appended.
            if (logs != null) {
                this.Logs.Clear();
                this.Logs.AddRange(logs);
            }
        }
        catch (Exception Ex) {
            await this.app.DisplayMessage(Ex);
        }
        finally {
            // Reset in finally so a failed fetch still ends the busy state.
            this.IsBusy = false;
        }
    }
}

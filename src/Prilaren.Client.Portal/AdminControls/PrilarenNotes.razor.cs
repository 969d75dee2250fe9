/*
 * Posts a new note about the given user through the admin client. Once the call succeeds, it puts
 * a local copy at the top of the bound Notes list so the note shows without a reload. IsBusy stays
 * set for the whole call.
 */
using Prilaren.Abstractions.Dtos;
using Prilaren.Client.Models;
using Prilaren.Client.Services;
using Microsoft.AspNetCore.Components;

namespace Prilaren.Client.Portal.AdminControls;

public partial class PrilarenNotes
{
    [Inject]
	private AllServices services { get; set; }

	[Parameter]
	public IdDto PrilarenUser { get; init; }

    [Parameter]
    public List<NoteDto> Notes { get; init; } = [];

    private bool IsBusy { get; set; }
    private string NewNote { get; set; }

    private async Task SendNote()
    {
        // Does nothing when no user is set or when the note text is null, empty or whitespace.
        if (PrilarenUser != null && !string.IsNullOrWhiteSpace(NewNote))
        {
            IsBusy = true;
            AddNoteDto request = new()
            {
                NewNote = NewNote,
                PrilarenUser = PrilarenUser,
            };

            try
            {
                await services.AdminClient.AddPrilarenNote(request);
                string user = services.JwtStore.GetCurrentUser().Identity?.Name ?? "Portal Automation";
				Notes.Insert(0, new() { By = user, When = DateTime.Now, Note = NewNote });
	            // The text is cleared only after the call succeeds, so a failed send keeps the
	            // typed note for another try.
	            NewNote = null;

            }
            catch (Exception e)
            {
                await services.App.DisplayMessage(e);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}

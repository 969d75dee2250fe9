/*
 * Reference box for one application-form item that lets an admin open an info or notes pane and
 * record compliance notes, each with an optional verification status. A note goes to the
 * compliance service first. Only after that call returns is it appended to Value.Notes, the text
 * cleared and the form source told to re-render. The status shown is not stored but recomputed
 * from the form source's verification ticks on every read.
 */
using Prilaren.Abstractions.Content.ApplicationForm;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Enums;
using Prilaren.Abstractions.Extensions.Compliance;
using Prilaren.Client.Portal.Layouts;
using Grpc.Core;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Prilaren.Client.Portal.Components.ReferenceBox;

public partial class ReferenceBox: BaseApplicationFormPages
{
    /// <summary>
    /// Starts empty, and nothing in this class adds entries.
    /// </summary>
    protected override Dictionary<ProgressAppForm, Func<bool>> ValidationMethods { get; set; } = new ();

    [Parameter]
    public ReferenceItem Item { get; set; }

    [Parameter]
    public ItemReference Reference { get; set; }

    [Parameter]
    public ReferenceName Name { get; set; }
    
    [Parameter]
    public ComplianceReferenceBoxModel Value { get; set; } = new ();
    
    /// <summary>
    /// Recomputed on each read. It keeps ticks whose item is among the dependencies of
    /// Value.ItemName, whose LinkedEntityId matches this box and which are required for the current
    /// FormData, then takes the highest status among them.
    /// </summary>
    public VerificationStatus VerificationStatus
    {
        get
        {
            var dependentItems = Value.ItemName.GetReferenceBoxDependencies();
            return ApplicationFormSource.VerificationTicks
                .Where(x => dependentItems.Contains(x.ItemName)
                            && x.LinkedEntityId == Value.LinkedEntityId
                            && x.IsRequired(FormData))
                .GetHighestVerificationStatus(false);
        }
    }

    public bool IsInfo { get; set; }
    public bool IsNotes { get; set; }
    
    public bool IsEmpty { get; set; }

    public string Text { get; set; } = string.Empty;

    /// <summary>
    /// Info and notes are mutually exclusive. ClearReferenceBoxes runs before IsShowContainer is
    /// written, so whatever it resets cannot override this box's new value.
    /// </summary>
    public void ToggleInfo()
    {
        IsInfo = !IsInfo;
        IsNotes = false;
        ApplicationFormSource.ClearReferenceBoxes();
        Value.IsShowContainer = IsInfo;
    }
    
    public void ToggleNotes()
    {
        IsNotes = !IsNotes;
        IsInfo = false;
        ApplicationFormSource.ClearReferenceBoxes();
        Value.IsShowContainer = IsNotes;
    }

    public async Task Approve()
    {
        await AddNote(VerificationStatus.Approved);
    }

    public async Task Comment()
    {
        await AddNote();
    }

    public async Task Verify()
    {
        await AddNote(VerificationStatus.Verified);
    }
    
    public async Task Reject()
    {
        await AddNote(VerificationStatus.Rejected);
    }

    /// <summary>
    /// Empty text is refused for plain comments and rejections but allowed for Approve and Verify.
    /// Reject with empty Text sets IsEmpty and returns without any service call, while Verify with
    /// empty Text still posts a note.
    /// </summary>
    public async Task AddNote(VerificationStatus? status = null)
    {
        try
        {
            if (string.IsNullOrEmpty(Text) &&
                (status == null || status == VerificationStatus.Rejected))
            {
                IsEmpty = true;

                return;
            }

            IsEmpty = false;

            await Services.ComplianceClient.AddComplianceNote(new AddComplianceNoteDto
            {
                NoteText = Text,
                ItemName = Value.ItemName,
                LinkedEntityId = Value.LinkedEntityId,
                Status = status
            });

            var identity = Services.JwtStore.GetCurrentUser().Identity;
            var originatorName = identity?.Name ?? "Unknown Admin";
            Value.Notes.Add(new ComplianceNoteDto
            {
                Text = Text,
                Status = status,
                MadeBy = originatorName,
                DateTimeUtc = DateTime.UtcNow
            });

            Text = "";
            StateHasChanged();
            ApplicationFormSource.NotifyStateHasChanged();
            // Short pause so the re-render adds the new note before the notes container is
            // scrolled to its end.
            await Task.Delay(50);
            await Services.Javascript.ScrollToBottom(".notes-container");
            
        }
        catch (RpcException ex)
        {
            // Server errors whose detail names these exception types are shown to the user as they
            // are; any other RPC failure gets the generic message.
            if(ex.Status.Detail.Contains("InvalidOperationException") || ex.Status.Detail.Contains("NotAuthorizedException"))
                await Services.App.DisplayMessage(ex);
            else
                await Services.App.DisplayMessage("Unexpected error, please notify the development team.");
        }
        catch (Exception ex)
        {
            await Services.App.DisplayMessage("Unexpected error, please notify the development team.");
        }
    }
    
}

// Stand-in for the portal's backend server, which is not part of this project: IComplianceCient
// (the compliance review of a customer's application form). Verification ticks and their notes are
// kept in memory per customer and item; the approval answers from the checklist rules and the
// compliance validators in Prilaren.Abstractions applied to what is stored.

using Grpc.Core;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Enums;
using Prilaren.Abstractions.Extensions.Compliance;
using Prilaren.Abstractions.Validators.Compliance;
using Prilaren.Client.Services;
using ProtoBuf.Grpc;

namespace Prilaren.Backend;

public sealed class ComplianceService(BackendState state, TokenService tokens) : IComplianceCient
{
    private const string Admin = "admin";

    /// <summary>The ticks stored for the customer the admin is acting as, with their notes.</summary>
    public async Task<List<ComplianceReferenceBoxModel>> GetComplianceFormData(CallContext context = default)
    {
        var (customer, _) = await Subject(context);
        lock (state.Sync)
        {
            return customer.Compliance.Values.ToList();
        }
    }

    /// <summary>A note on one item; a status sent with it is set on the item too.</summary>
    public async Task AddComplianceNote(AddComplianceNoteDto note, CallContext context = default)
    {
        var (customer, admin) = await Subject(context);
        lock (state.Sync)
        {
            var tick = Tick(customer, note.ItemName, note.LinkedEntityId);
            tick.Notes.Add(new ComplianceNoteDto { Text = note.NoteText, Status = note.Status, MadeBy = admin.DisplayName, DateTimeUtc = DateTime.UtcNow });
            if (note.Status is { } status)
            {
                tick.Status = status;
            }
        }
        state.Record(nameof(AddComplianceNote), $"{admin.Email} noted {note.ItemName} of {customer.Email}: {note.Status?.ToString() ?? "comment"} \"{note.NoteText}\"");
    }

    public async Task<ComplianceBatchResponseDto?> SetVerificationStatus(ComplianceVerificationDto request, CallContext context = default)
    {
        var (customer, admin) = await Subject(context);
        lock (state.Sync)
        {
            Tick(customer, request.ItemName, request.LinkedEntityId).Status = request.Status;
        }
        state.Record(nameof(SetVerificationStatus), $"{admin.Email} set {request.ItemName} of {customer.Email} to {request.Status}");
        return new ComplianceBatchResponseDto { Items = [request.ItemName] };
    }

    /// <summary>Sets every tick of a section header that the stored form requires.</summary>
    public async Task<ComplianceBatchResponseDto?> SetVerificationStatuses(ComplianceVerificationDto request, CallContext context = default)
    {
        var (customer, admin) = await Subject(context);
        var items = Group(customer, request);
        lock (state.Sync)
        {
            foreach (var item in items)
            {
                Tick(customer, item, request.LinkedEntityId).Status = request.Status;
            }
        }
        state.Record(nameof(SetVerificationStatuses), $"{admin.Email} set {items.Count} ticks of {request.ItemName} of {customer.Email} to {request.Status}");
        return new ComplianceBatchResponseDto { Items = items };
    }

    public async Task<ComplianceBatchResponseDto?> AddVerificationComplianceNotesAsync(ComplianceVerificationDto request, CallContext context = default)
    {
        var (customer, admin) = await Subject(context);
        AddStatusNotes(customer, admin, [request.ItemName], request);
        return new ComplianceBatchResponseDto { Items = [request.ItemName] };
    }

    public async Task<ComplianceBatchResponseDto?> AddVerificationGroupComplianceNotesAsync(ComplianceVerificationDto request, CallContext context = default)
    {
        var (customer, admin) = await Subject(context);
        var items = Group(customer, request);
        AddStatusNotes(customer, admin, items, request);
        return new ComplianceBatchResponseDto { Items = items };
    }

    /// <summary>
    /// Refused (with the names of the items short of the status, or the validators' reasons) until
    /// every required tick and reference box has reached the status and the stored form passes the
    /// compliance validators; then the review date is kept and returned.
    /// </summary>
    public async Task<ApproveComplianceCheckResponseDto> ApproveComplianceCheckList(ComplianceReferenceBoxModel request, CallContext context = default)
    {
        var (customer, admin) = await Subject(context);
        var form = customer.Dashboard!.FormData;
        HashSet<ComplianceReferenceBoxModel> stored;
        lock (state.Sync)
        {
            stored = customer.Compliance.Values.ToHashSet();
        }
        var reasons = stored.GetRequiredComplianceCheckList(form).GetComplianceReferenceWithInvalidStatus(form, request.Status);
        if (string.IsNullOrEmpty(reasons))
        {
            reasons = string.Join(" ", new CompleteComplianceValidator().Validate(form).Errors.Select(e => e.ErrorMessage));
        }
        if (!string.IsNullOrEmpty(reasons))
        {
            state.Record(nameof(ApproveComplianceCheckList), $"{admin.Email} could not complete the review of {customer.Email}: {reasons}");
            throw Rpc.Fail(StatusCode.FailedPrecondition, $"{nameof(InvalidOperationException)}: {reasons}");
        }

        var now = DateTime.UtcNow;
        lock (state.Sync)
        {
            if (request.Status == VerificationStatus.Approved)
            {
                customer.Dashboard.ComplianceReviewApproved = customer.Admin!.DateComplianceApproved = now;
            }
            else
            {
                customer.Dashboard.ComplianceReviewVerified = customer.Admin!.DateComplianceVerified = now;
            }
        }
        state.Record(nameof(ApproveComplianceCheckList), $"{admin.Email} completed the review of {customer.Email} ({request.Status})");
        return new ApproveComplianceCheckResponseDto { DateTimeUtc = now };
    }

    public async Task RemoveEntitiesComplianceChecks(ComplianceVerificationDto request, CallContext context = default)
    {
        var (customer, _) = await Subject(context);
        Remove(customer, [request.LinkedEntityId]);
    }

    public async Task RemoveEntitiesRangeComplianceChecks(IEnumerable<ComplianceVerificationDto> requests, CallContext context = default)
    {
        var (customer, _) = await Subject(context);
        Remove(customer, requests.Select(r => r.LinkedEntityId).ToHashSet());
    }

    /// <summary>The customer the signed-in admin is acting as, and the admin.</summary>
    private async Task<(BackendUser Customer, BackendUser Admin)> Subject(CallContext context)
    {
        var (admin, _) = await tokens.RequireRole(context, Admin);
        var customer = await tokens.RequireSubject(context);
        if (!customer.IsDebtor)
        {
            throw Rpc.Fail(StatusCode.FailedPrecondition, "Open a customer's file first.");
        }
        return (customer, admin);
    }

    private static ComplianceReferenceBoxModel Tick(BackendUser customer, ComplianceItem item, Guid? linkedEntityId)
    {
        if (!customer.Compliance.TryGetValue((item, linkedEntityId), out var tick))
        {
            customer.Compliance[(item, linkedEntityId)] = tick = new ComplianceReferenceBoxModel { ItemName = item, LinkedEntityId = linkedEntityId };
        }
        return tick;
    }

    /// <summary>The header's ticks (and the header) that the customer's stored form requires.</summary>
    private static HashSet<ComplianceItem> Group(BackendUser customer, ComplianceVerificationDto request) =>
        request.ItemName.GetVerificationTickHeaderDependencies().Append(request.ItemName)
            .Where(item => item.IsRequired(request.LinkedEntityId, customer.Dashboard!.FormData))
            .ToHashSet();

    private void AddStatusNotes(BackendUser customer, BackendUser admin, IEnumerable<ComplianceItem> items, ComplianceVerificationDto request)
    {
        lock (state.Sync)
        {
            foreach (var item in items)
            {
                Tick(customer, item, request.LinkedEntityId).Notes.Add(new ComplianceNoteDto { Text = string.Empty, Status = request.Status, MadeBy = admin.DisplayName, DateTimeUtc = DateTime.UtcNow });
            }
        }
    }

    private void Remove(BackendUser customer, ICollection<Guid?> linkedEntityIds)
    {
        lock (state.Sync)
        {
            foreach (var key in customer.Compliance.Keys.Where(k => linkedEntityIds.Contains(k.LinkedEntityId)).ToList())
            {
                customer.Compliance.Remove(key);
            }
        }
    }
}

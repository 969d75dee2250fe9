// Stand-in for the portal's backend server, which is not part of this project: how the admin pages
// see the people in the in-memory state (the real server reads them from its CRM database).

using Prilaren.Abstractions;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Extensions;

namespace Prilaren.Backend;

public static class DebtorView
{
    /// <summary>A debtor's row in the admin lists, search results and folder summaries.</summary>
    public static ReviveDebtorDto ToDebtor(BackendUser user)
    {
        var dashboard = user.Dashboard ?? new ReviveDataStoreDto();
        var admin = user.Admin ?? new DebtorRecord();
        var (first, last) = user.Names;
        return new ReviveDebtorDto
        {
            Id = new IdDto
            {
                CntId = user.CntId ?? 0,
                ClnFldId = user.ClnFldId ?? 0,
                HubSpotVid = admin.HubSpotVid,
                Tenant = user.IsDebtor ? dashboard.Tenant : GarraVio.Identity,
                Email = user.Email,
                IdentityId = user.Id
            },
            FirstName = first,
            LastName = last,
            Email = user.Email,
            Consultant = admin.Consultant ?? dashboard.Contact?.Consultant?.FullName,
            PhoneNumber = user.Phone,
            DateSetActive = admin.DateSetActive,
            Notes = admin.Notes.ToList(),
            Address = dashboard.Contact?.Address,
            PhoneNumberConfirmed = user.PhoneNumberConfirmed,
            FolderStatus = admin.FolderStatus,
            LoginStats = new EventStatDto { When = admin.LastLogin },
            SMSResponses = admin.SmsResponses.ToList(),
            SharePointLink = admin.SharePointLink,
            Suggestion = dashboard.FormData?.SelectedSuggestion ?? dashboard.FormData?.SelectedSolution ?? ReviveSuggestion.NoSolutionSelected,
            Solution = dashboard.FormData?.SelectedSolution,
            AvailableSolutions = dashboard.FormData?.AvailableSolutions?.ToList() ?? [],
            IsSelectedZALVORO = dashboard.FormData?.IsSelectedZALVORO ?? false,
            ArrearsAmount = (float)(dashboard.Summary?.ArrearsAmount ?? 0),
            BalanceRemaining = (float)(dashboard.Summary?.BalanceRemaining ?? 0),
            OriginalTotalDue = dashboard.Summary?.OriginalTotalDue,
            PaymentsMade = dashboard.Summary?.PaymentsMade,
            IsPaymentUserSetup = admin.IsPaymentUserSetup,
            ValidCreditors = admin.ValidCreditors,
            DateComplianceVerified = admin.DateComplianceVerified,
            DateComplianceApproved = admin.DateComplianceApproved,
            // When the contact's stage last changed: the seeded stages' dates, and a stage's date is
            // set when it is reached.
            VariationDate = dashboard.Contact?.FolderStatuses?.Max(s => s.When)
        };
    }

    /// <summary>A debtor's client folder summary: circumstances, notes, status history and logs.</summary>
    public static ClientFolderSummaryDto ToSummary(BackendUser user)
    {
        var admin = user.Admin ?? new DebtorRecord();
        var statuses = (user.Dashboard?.Contact?.FolderStatuses ?? []).Where(s => s.When is not null).ToList();
        return new ClientFolderSummaryDto
        {
            ClnFldId = user.ClnFldId ?? 0,
            Circumstances = admin.Circumstances,
            Notes = admin.Notes.ToList(),
            Description = admin.FolderStatus.Description(user.Dashboard?.Tenant ?? default),
            WebLogs = admin.WebLogs.ToList(),
            StatusHistory = statuses.OrderByDescending(s => s.When)
                .Select(s => new NoteDto { When = s.When!.Value, Note = s.Progress.ToString(), By = s.State.ToString() })
                .ToList(),
            TwoFactorCodes = user.TwoFactorCodes.OrderByDescending(c => c.When).ToList(),
            SecuredDebtTypes = admin.SecuredDebtTypes,
            UnsecuredDebtTypes = admin.UnsecuredDebtTypes,
            HardshipReasons = admin.HardshipReasons,
            DateAccountCreated = admin.DateAccountCreated ?? statuses.Min(s => s.When)
        };
    }

    /// <summary>True when the term is in the person's name, email or address, or is their phone or HubSpot id.</summary>
    public static bool Matches(BackendUser user, string term)
    {
        // A number (4 digits or more, spaces allowed) is looked for in the phone and HubSpot id.
        var number = term.Replace(" ", string.Empty);
        if (number.Length >= 4 && number.All(char.IsAsciiDigit))
        {
            var phone = new string((user.Phone ?? string.Empty).Where(char.IsAsciiDigit).ToArray());
            return phone.Contains(number) || user.Admin?.HubSpotVid.ToString() == number;
        }
        return user.DisplayName.Contains(term, StringComparison.OrdinalIgnoreCase)
               || user.Email.Contains(term, StringComparison.OrdinalIgnoreCase)
               || (user.Dashboard?.Contact?.Address?.Contains(term, StringComparison.OrdinalIgnoreCase) ?? false);
    }

    public static bool IsActive(BackendUser user) => user.Dashboard?.CurrentFolderStatus == Progress.Active;
}

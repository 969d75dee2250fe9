/*
 * Manages letter of authority state and its display text. The mutating methods set LoaStatus on
 * any ILoa, and sending also sets LoaSent. The bulk variants apply the single-item method to each
 * element. The display methods turn LoaStatus and LoaField into labels and HTML, and
 * GetLoaStatusHtml and GetFieldValue both rely on GetLoaStatusDescription for status text.
 * Description and GetLoaFieldByDescription form a lookup pair over the same eight labels.
 */
using Prilaren.Abstractions.Dtos.LettersOfAuthority;
using Prilaren.Abstractions.Enums;
using Prilaren.Abstractions.Exceptions;
using Prilaren.Abstractions.Web;
using System;
using System.Collections.Generic;

namespace Prilaren.Abstractions.Extensions.Compliance;

public static class LoaExtensions
{
    public static bool HasLoa() => true;

    /// <summary>
    /// Sets both the sent flag and Pending. The other transitions below change only LoaStatus and
    /// leave LoaSent as it was, so revoking, rejecting or confirming does not clear LoaSent.
    /// </summary>
    public static void SendLoa(this ILoa loa)
    {
        loa.LoaSent = true;
        loa.LoaStatus = LoaStatus.Pending;
    }

    public static void ConfirmLoa(this ILoa loa)
    {
        loa.LoaStatus = LoaStatus.Confirmed;
    }

    public static void RejectLoa(this ILoa loa)
    {
        loa.LoaStatus = LoaStatus.Rejected;
    }

    public static void RevokeLoa(this ILoa loa)
    {
        loa.LoaStatus = LoaStatus.Revoked;
    }

    /// <summary>
    /// Enumerates the sequence once and revokes each item in place. An empty sequence changes
    /// nothing, and a null one throws NullReferenceException when the foreach starts.
    /// </summary>
    public static void RevokeAllLoa(this IEnumerable<ILoa> debts)
    {
        foreach (var debt in debts)
        {
            debt.RevokeLoa();
        }
    }

    /// <summary>
    /// Makes the same single pass as RevokeAllLoa, marking each item sent and Pending.
    /// </summary>
    public static void SendAllLoa(this IEnumerable<ILoa> debts)
    {
        foreach (var debt in debts)
        {
            debt.SendLoa();
        }
    }


    /// <summary>
    /// Statuses without a case, such as Finalised, fall to the Not Sent markup instead of reaching
    /// the exception in GetLoaStatusDescription. IncorrectCreditor reuses the revoked CSS class but
    /// shows its own label.
    /// </summary>
    public static string GetLoaStatusHtml(this LoaStatus status)
    {
        return status switch
        {
            LoaStatus.Pending => $"<span class='loa-status pending'><i class='fa-solid fa-rotate'></i> {status.GetLoaStatusDescription()}</span>",
            LoaStatus.Confirmed => $"<span class='loa-status confirmed'><i class='fa-solid fa-circle-check'></i> {status.GetLoaStatusDescription()}</span>",
            LoaStatus.Rejected => $"<span class='loa-status rejected'><i class='fa-solid fa-circle-xmark'></i> {status.GetLoaStatusDescription()}</span>",
            LoaStatus.Revoked => $"<span class='loa-status revoked'><i class='fa-solid fa-circle-xmark'></i> {status.GetLoaStatusDescription()}</span>",
            LoaStatus.IncorrectCreditor => $"<span class='loa-status revoked'><i class='fa-solid fa-circle-xmark'></i> {status.GetLoaStatusDescription()}</span>",
            _ => "<span class='loa-status not-sent'><i class='fa-solid fa-circle-xmark'></i> Not Sent</span>",
        };
    }

    /// <summary>
    /// Throws ReviveException for any field without a label. Despite the nullable return type,
    /// every listed field returns a non-null string. GetLoaFieldByDescription must stay in step
    /// with these exact labels for the round trip to work.
    /// </summary>
    public static string? Description(this LoaField field)
    {
        return field switch
        {
            LoaField.FullName => "Customer Name",
            LoaField.AccountNumber => "Account Number",
            LoaField.StartDate => "Start Date",
            LoaField.Status => "LOA Status",
            LoaField.Voting => "LOA Voting",
            LoaField.CreditorName => "Creditor Name",
            LoaField.Duration => "Duration",
            LoaField.ConfirmationDate => "Confirmation",
            _ => throw new ReviveException("Missing ZALVORO Field Description"),
        };
    }

    /// <summary>
    /// Throws NotImplementedException for unlisted values. Finalised has a label here, although
    /// GetLoaStatusHtml never asks for it.
    /// </summary>
    public static string GetLoaStatusDescription(this LoaStatus value) =>
        value switch
        {
            LoaStatus.Pending => "Pending",
            LoaStatus.Confirmed => "Confirmed",
            LoaStatus.Rejected => "Rejected",
            LoaStatus.Revoked => "Revoked",
            LoaStatus.IncorrectCreditor => "Incorrect Creditor",
            LoaStatus.Finalised => "Finalised",
            _ => throw new NotImplementedException($"Loa Status: {value} is not implemented for LoaStatus description."),
        };

    /// <summary>
    /// Reverse of Description, so a round trip works for every field Description lists.
    /// Matching is exact and case sensitive.
    /// </summary>
    public static LoaField? GetLoaFieldByDescription(this string description) =>
        description switch
        {
            "Customer Name" => LoaField.FullName,
            "Account Number" => LoaField.AccountNumber,
            "Start Date" => LoaField.StartDate,
            "LOA Status" => LoaField.Status,
            "LOA Voting" => LoaField.Voting,
            "Creditor Name" => LoaField.CreditorName,
            "Duration" => LoaField.Duration,
            "Confirmation" => LoaField.ConfirmationDate,
            _ => throw new ReviveException("Missing LOA field name."),
        };

    /// <summary>
    /// Voting has no case, so asking for it throws ReviveException, as does any other unlisted
    /// field. Status and ConfirmationDate both return the status HTML. StartDate is formatted with
    /// the current culture's abbreviated month name and no leading zero on the day. Duration counts
    /// whole days from the start date to today's local date, ignoring time of day. For example, a
    /// start at 23:00 yesterday gives "1 days", and a null StartDate gives null.
    /// </summary>
    public static string? GetFieldValue(this LoaField field, LoaDto loa)
    {
        return field switch
        {
            LoaField.FullName => loa.FullName,
            LoaField.AccountNumber => loa.AccountNumber,
            LoaField.StartDate => loa.StartDate?.ToString("d MMM yyyy"),
            LoaField.Status => loa.Status.GetLoaStatusHtml(),
            LoaField.CreditorName => loa.CreditorName,
            LoaField.Duration => loa.StartDate is { } sent ? $"{(DateTime.Today - sent.Date).Days} days" : null,
            LoaField.ConfirmationDate => loa.Status.GetLoaStatusHtml(),
            _ => throw new ReviveException("LOA Field value is not implemented/mapped."),
        };
    }
}

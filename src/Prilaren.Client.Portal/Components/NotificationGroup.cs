/*
 * Renders notifications as clickable rows, either under month headings or as one flat list, and
 * marks a row read when it is clicked. ApplyFilter flattens NotificationHub's per-debtor groups
 * into expanded copies, keeps only those already due whose type is switched on in Preferences, and
 * sorts them newest first. BuildRenderTree enumerates that query on every render. A click calls
 * UpdateReadStatus, which sets IsRead on the matching item inside NotificationHub rather than on
 * the copy, then asks for a re-render so the rebuilt copies show the change.
 */
using Prilaren.Abstractions.Creditor.ZALVORO;
using Prilaren.Client.Extensions;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Prilaren.Client.Portal.Components;
public class NotificationGroup : ComponentBase
{
  /// <summary>
  /// NotificationGroups and Preferences on this object are dereferenced without null checks, so
  /// both must be non-null whenever the component renders.
  /// </summary>
  [Parameter]
  public NotificationsControllerDto NotificationHub { get; set; } = new NotificationsControllerDto();

  /// <summary>
  /// When true, rows are nested under one heading per month of Created; when false, all rows go
  /// into a single group.
  /// </summary>
  [Parameter]
  public bool MonthSeparation { get; set; } = true;

    /// <summary>
    /// Sequence numbers are fixed per call site, not per item, so the renderer can match elements
    /// between renders; repeated numbers inside loops are expected, and adding or moving calls
    /// means keeping each number tied to its own call.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "notifications-container");
        __builder.AddAttribute(2, "b-qg2kybx406");
        // <div class="notifications-container">
        if (MonthSeparation)
        {
            // GroupBy keeps groups in order of first appearance, and ApplyFilter is already sorted
            // newest first, so months come out newest first and items inside each month stay
            // newest first. The key uses the current culture, giving a month name and a four-digit
            // year; a null Created would give a null key, but ApplyFilter has already dropped
            // those items.
            foreach (var monthGroup in ApplyFilter()
                .GroupBy(x => x.Created?.ToString("MMMM yyyy")))
            {
                __builder.OpenElement(3, "h4");
                __builder.AddAttribute(4, "b-qg2kybx406");
                __builder.AddContent(5, monthGroup.Key);
                __builder.CloseElement();
                __builder.AddMarkupContent(6, "\n            ");
                __builder.OpenElement(7, "div");
                __builder.AddAttribute(8, "class", "notification-group");
                __builder.AddAttribute(9, "b-qg2kybx406");
                // <div class="notification-group">
                foreach (var notification in monthGroup)
                {
          __builder.OpenElement(10, "div");
                    // Unread items get the extra active class; IsRead comes from the copy built in
                    // ApplyFilter, so it reflects NotificationHub as it stood when this render
                    // began.
                    __builder.AddAttribute(11, "class", "notification-container mud-ripple" + (notification.IsRead ? string.Empty : " active"));
                    // Each iteration captures its own notification variable, so every row's
                    // handler receives its own item, and the callback awaits the task that
                    // UpdateReadStatus returns.
                    __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(12, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { return UpdateReadStatus(notification); }));
                    __builder.AddAttribute(13, "b-qg2kybx406");
                    // <div class=@("notification-container mud-ripple" + (notification.IsRead ? string.Empty : " active")) @onclick="() => UpdateReadStatus(notification)">
                    __builder.OpenElement(14, "i");
                    __builder.AddAttribute(15, "class", notification.Icon);
                    __builder.AddAttribute(16, "b-qg2kybx406");
                    __builder.CloseElement();
                    __builder.AddMarkupContent(17, "\n                        ");
                    __builder.OpenElement(18, "div");
                    __builder.AddAttribute(19, "class", "notification-text");
                    __builder.AddAttribute(20, "b-qg2kybx406");
                    // <div class="notification-text">
                    __builder.OpenElement(21, "span");
                    __builder.AddAttribute(22, "b-qg2kybx406");
                    __builder.AddContent(23, notification.Description);
                    __builder.CloseElement();
                    __builder.AddMarkupContent(24, "\n                            ");
                    __builder.OpenElement(25, "span");
                    __builder.AddAttribute(26, "class", "mini-text");
                    __builder.AddAttribute(27, "b-qg2kybx406");
                    // An item with no Created shows no time text; ApplyFilter already excludes
                    // such items, so this check only guards the nullable access.
                    __builder.AddContent(28, notification.Created.HasValue ? notification.Created.Value.HumanizeDuration(null) : null);
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
                __builder.CloseElement();
            }
        }
        else
        {
            // Flat layout: the same row markup as the month branch, with its own sequence numbers,
            // all inside one notification-group div.
            __builder.OpenElement(29, "div");
            __builder.AddAttribute(30, "class", "notification-group");
            __builder.AddAttribute(31, "b-qg2kybx406");
            // <div class="notification-group">
            foreach (var notification in ApplyFilter())
            {
                __builder.OpenElement(32, "div");
                __builder.AddAttribute(33, "class", "notification-container mud-ripple" + (notification.IsRead ? string.Empty : " active"));
                __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(34, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { return UpdateReadStatus(notification); }));
                __builder.AddAttribute(35, "b-qg2kybx406");
                // <div class=@("notification-container mud-ripple" + (notification.IsRead ? string.Empty : " active")) @onclick="() => UpdateReadStatus(notification)">
                __builder.OpenElement(36, "i");
                __builder.AddAttribute(37, "class", notification.Icon);
                __builder.AddAttribute(38, "b-qg2kybx406");
                __builder.CloseElement();
                __builder.AddMarkupContent(39, "\n                    ");
                __builder.OpenElement(40, "div");
                __builder.AddAttribute(41, "class", "notification-text");
                __builder.AddAttribute(42, "b-qg2kybx406");
                // <div class="notification-text">
                __builder.OpenElement(43, "span");
                __builder.AddAttribute(44, "b-qg2kybx406");
                __builder.AddContent(45, notification.Description);
                __builder.CloseElement();
                __builder.AddMarkupContent(46, "\n                        ");
                __builder.OpenElement(47, "span");
                __builder.AddAttribute(48, "class", "mini-text");
                __builder.AddAttribute(49, "b-qg2kybx406");
                __builder.AddContent(50, notification.Created.HasValue ? notification.Created.Value.HumanizeDuration(null) : null);
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }
            __builder.CloseElement();
        }
        __builder.CloseElement();
        // </div>
    }

  /// <summary>
  /// Finds the source item from the copy by taking the first group whose DebtorName matches, then
  /// the first notification in that group with the same Type. Setting IsRead on that source item is
  /// what lasts, because ApplyFilter builds fresh copies on the next render. If nothing matches,
  /// nothing changes and this method asks for no re-render.
  /// </summary>
  public Task UpdateReadStatus(NotificationExpandedDto notification)
  {
    var notificationGroup = NotificationHub.NotificationGroups.FirstOrDefault(x => x.DebtorName == notification.DebtorName);
    var notificationItem = notificationGroup?.Notifications.FirstOrDefault(x => x.Type == notification.Type);
    
    if (notificationItem != null)
    {
      notificationItem.IsRead = true;
      // Asks for a re-render so the clicked row loses its active class.
      StateHasChanged();
    }
    return Task.CompletedTask;
  }

  /// <summary>
  /// Returns a deferred query that runs again, and reads DateTime.UtcNow again, each time it is
  /// enumerated; BuildRenderTree enumerates it once per render.
  /// </summary>
  public IEnumerable<NotificationExpandedDto> ApplyFilter()
  {
    // Turns each group's notifications into copies that carry the group's DebtorName. The due test
    // is a lifted nullable comparison, so an item with a null Created compares false and is
    // dropped, as is any item dated after now.
    var notifications = NotificationHub.NotificationGroups
        .SelectMany(x => x.Notifications, (x, notification) => new NotificationExpandedDto
        {
          Id = notification.Id,
          DebtorName = x.DebtorName,
          Type = notification.Type,
          Created = notification.Created,
          IsRead = notification.IsRead
        })
      // Only grab notifications that are due to be triggered
      .Where(x => x.Created <= DateTime.UtcNow);

    // Filter options applied
    var options = NotificationHub.Preferences
      .Concat(NotificationHub.Preferences
      .Where(x => x.ChildToggleOptions != null && x.IsActive)
      .SelectMany(x => x.ChildToggleOptions ?? new List<ToggleOptions>()))
      .Where(x => x.IsActive && x.Type is not NotificationType.None)
      .Select(x => x.Type);

    // The enabled types are the top-level preferences plus the children of active parents, kept
    // only when the entry is active and its type is not None. A child whose parent is inactive is
    // ignored even if the child itself is active. The inner join yields a notification once for
    // each enabled entry with its type: it is dropped when no entry matches and repeated when the
    // same type is enabled in more than one entry.
    var applyFilters = from notification in notifications
                       join option in options on notification.Type equals option
                       select notification;

    // OrderByDescending is stable, so items with equal Created keep the order the join produced.
    return applyFilters.OrderByDescending(x => x.Created);
  }
}

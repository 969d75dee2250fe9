using System;

namespace Prilaren.Abstractions.Extensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Both the Prilaren sentinel date and DateTime.MinValue count as "no date" and become null.
        /// </summary>
        public static DateTime? NullifyIfMinValue(this DateTime? dateTime)
            => dateTime == ReviveConstants.PrilarenMinDate || dateTime == DateTime.MinValue ? null : dateTime;
    }
}

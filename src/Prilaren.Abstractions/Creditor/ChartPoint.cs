namespace Prilaren.Abstractions.Creditor
{
    /// <summary>
    /// Represents a single point of a chart, with a label on the X axis and a value on the Y axis.
    /// </summary>
    public class ChartPoint
    {
        /// <summary>
        /// Gets or sets the label of the point on the X axis.
        /// </summary>
        public string? X { get; set; }

        /// <summary>
        /// Gets or sets the value of the point on the Y axis.
        /// </summary>
        public decimal Y { get; set; }
    }
}

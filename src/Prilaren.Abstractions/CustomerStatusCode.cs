namespace Prilaren.Abstractions
{
    /// <summary>
    /// The direct debit customer's status, returned with the scheduled payments.
    /// </summary>
    public enum CustomerStatusCode : byte
    {
        New = 0,
        Active = 1,
        Hardship = 2
    }
}

namespace Prilaren.Abstractions;

/// <summary>
/// The engagement table's sort column, one per column the table sorts by.
/// </summary>
public enum EngagementSort : byte
{
    Name = 0,
    Email = 1,
    Consultant = 2,
    StatusUpdated = 3,
    Status = 4
}

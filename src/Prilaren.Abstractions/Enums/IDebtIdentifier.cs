/*
 * Contract for a debt that exposes its Guid identity and its amount owing as a read-only double.
 */
namespace Prilaren.Abstractions.Enums;

public interface IDebtIdentifier
{
    Guid Id { get; }
    double GetAmountOwing { get; }
}

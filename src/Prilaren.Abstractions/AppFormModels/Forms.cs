/*
 * Property contracts that form models can share, so code can read creditor, related-creditor,
 * security/guarantor and debt-repayment answers without knowing the concrete model. Nearly every
 * value is nullable, so each reader must handle null, and two of the interfaces also need a Guid
 * Id.
 */
using CsvHelper.Configuration.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace Prilaren.Abstractions.AppFormModels;

public interface IHasCreditor
{
    string? CreditorName { get; set; }
    int? CreditorCntId { get; set; }
}

public interface IHasRelatedCreditor
{
    Guid Id { get; set; }

    bool? IsRelatedCreditor { get; set; }
    string? CreditorRelationship { get; set; }
    bool? IsPurchasedDebt { get; set; }
    double? DebtAmount { get; set; }
    double? AmountPaid { get; set; }
}

public interface ILoaConfirmation
{
    public Guid Id { get; set; }

    bool? IsSecurityGuarantor { get; set; }
    decimal? Arrears { get; set; }
    string? Security { get; set; }
    string? Guarantor { get; set; }
}

public interface IUserDebt
{
    double? AmountOwing { get; set; }
    double? RepaymentAmount { get; set; }
    Forms.Frequency RepaymentFrequency { get; set; }
}

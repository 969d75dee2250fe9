/*
 * Holds the bankruptcy form page's state: a creditor list that starts empty, and a static
 * validator reference that every instance of the page shares.
 */
using System.Diagnostics.CodeAnalysis;
using Prilaren.Abstractions.Creditor;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Enums;
using Prilaren.Client.Portal.Components;
using Prilaren.Client.Portal.FormViewModels;
using Prilaren.Client.Portal.Layouts;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Prilaren.Client.Portal.FormPages;

public partial class BankruptcyForm : MainLayoutRevised
{
    List<ValidCreditorDto> _daCreditorsRegister = new ();
    public static FluentValidator<BankruptcyValidator> Validation { get; [param: AllowNull] set; } = new ();
}

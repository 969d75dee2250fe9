/*
 * Keeps the form data for the first application step in sync as the user edits personal,
 * residence, employment and business answers, and reruns UpdateHEMCalculation after changes that
 * affect it. On initialization it maps each step-one progress section to a validator delegate. For
 * admins it also loads the occupation and country lists, fetching each only while it is empty, and
 * then resolves the current selections. Residence changes add or remove linked secured debts and,
 * in compliance mode, verification ticks and server-side checks. A failed removal abandons the
 * change. Many setters call ApplicationFormSource.NotifyStateHasChanged so the parent re-renders.
 */
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Content.ApplicationForm;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Enums;
using Prilaren.Abstractions.Extensions.Compliance;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using Microsoft.AspNetCore.Components;

namespace Prilaren.Client.Portal.Components.ApplicationForm;

public partial class StepOne
{
    /// <summary>
    /// One toggle per info panel, flipped by InfoExpand.
    /// </summary>
    public bool PhoneInfo { get; set; }
    public bool DriversLicenceInfo { get; set; }
    public bool PartnersIncomeInfo { get; set; }
    public bool EmploymentStatusInfo { get; set; }
    public bool TakeHomePayInfo { get; set; }
    public bool BusinessStructureInfo { get; set; }
    public bool StartedOperatingInfo { get; set; }
    public bool TradingNameInfo { get; set; }
    public bool TravelDocumentNumberInfo { get; set; }

    /// <summary>
    /// Stays null until OnInitializedAsync assigns it, so anything reading it earlier sees null.
    /// </summary>
    protected override Dictionary<ProgressAppForm, Func<bool>> ValidationMethods { get; set; } = null!;

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        // Every section in StepOneProgresses must have an arm in GetValidationMethod, or the
        // default arm throws during initialization. The IsAdmin and IsCompliance branches are
        // chosen here, once, so later changes to those values do not swap validators.
        ValidationMethods = StepOneProgresses.ToDictionary(x => x, GetValidationMethod);

        if (IsAdmin)
        {
            await InitOccupationCodesAsync();
            await InitCountryCodesAsync();
        }

        // Pads or trims the loaded DependantAges list to match the saved dependant count.
        UpdateDependentAges();
    }

    private Func<bool> GetValidationMethod(ProgressAppForm progress)
    {
        // Each delegate treats a null validator reference as passing through the ?? true fallback,
        // so only validators that are present can block progress.
        return progress switch
        {
            ProgressAppForm.YourDetails => IsAdmin
                ? () => AdminIdVerificationValidation?.Validate() ?? true
                : () => IdVerificationValidation?.Validate() ?? true,
            ProgressAppForm.LivingArrangements => () => LivingArrangementsValidation?.Validate() ?? true,
            ProgressAppForm.CurrentResidence => () => CurrentResidenceValidation?.Validate() ?? true,
            ProgressAppForm.PreviousResidence => IsCompliance()
                ? () => CompliancePreviousResidenceValidation?.Validate() ?? true
                : () => PreviousResidenceValidation?.Validate() ?? true,
            ProgressAppForm.Employment => () => EmploymentValidation?.Validate() ?? true,
            ProgressAppForm.BusinessDealings => () => BusinessDealingsValidation?.Validate() ?? true,
            ProgressAppForm.BusinessDetails => () => BusinessDetailsValidation?.Validate() ?? true,
            ProgressAppForm.CompanyDetails => IsAdmin
                ? () => AdminCompanyDetailsValidation?.Validate() ?? true
                : () => CompanyDetailsValidation?.Validate() ?? true,
            ProgressAppForm.TrustDetails => () => TrustDetailsValidation?.Validate() ?? true,
            _ => throw new NotImplementedException("Validation method is not implemented"),
        };
    }

    public async Task UpdateNoOfDependents(int? value)
    {
        // An unchanged value returns early, which skips a redundant age resize and HEM
        // recalculation.
        if (FormData.NoOfDependants.Equals(value))
            return;

        FormData.NoOfDependants = value;
        UpdateDependentAges();
        await UpdateHEMCalculation();
    }

    private void UpdateDependentAges()
    {
        // The list changes only at its end: with 3 dependants and 5 ages, the last two entries are
        // removed, and with 3 dependants and 1 age, two blank entries are added. Each pass moves
        // the count one step toward the target, so the loop ends. A null or zero count replaces
        // the list with an empty one.
        if (FormData.NoOfDependants is not null && FormData.NoOfDependants > 0)
        {
            while (FormData.NoOfDependants != FormData.DependantAges.Count)
            {
                if (FormData.NoOfDependants > FormData.DependantAges.Count)
                    FormData.DependantAges.Add(new DependantAgeModel());
                if (FormData.NoOfDependants < FormData.DependantAges.Count)
                    FormData.DependantAges.RemoveAt(FormData.DependantAges.Count - 1);
            }
        }
        else
        {
            FormData.DependantAges = [];
        }
    }

    public async Task UpdateMaritalStatus(MaritalStatus value)
    {
        if (FormData.MaritalStatus.Equals(value))
            return;

        // Moving away from Married or Defacto while the partner-lost-employment flag is set first
        // asks step two to clear that flag. If the flag is still set afterwards, the marital
        // status change is abandoned. If step two is null, the status changes without clearing the
        // flag.
        if (FormData.IsPartnerLostEmployment && FormData.IsCouple && value is not (MaritalStatus.Married or MaritalStatus.Defacto))
        {
            if (ApplicationFormSource.stepTwo is not null)
            {
                await ApplicationFormSource.stepTwo.UpdateIsPartnerLostEmployment(false);
                if (FormData.IsPartnerLostEmployment)
                    return;
            }
        }

        FormData.MaritalStatus = value;
        await UpdateHEMCalculation();
    }

    public async Task UpdateCurrentResidencePostCode(string value)
    {
        if (FormData.CurrentResidence.PostCode == value)
            return;

        FormData.CurrentResidence.PostCode = value;

        // HEM is recalculated only for a four-character post code. Shorter partial entries and
        // null update the field alone, because a null Length never equals 4.
        if (FormData.CurrentResidence.PostCode?.Length == 4)
        {
            await UpdateHEMCalculation();
        }
    }

    public void UpdateCurrentEmergencyContactPostCode(string value)
    {
        FormData.EmergencyContactAddress.PostCode = value;
    }

    public void UpdateEmploymentStatus(EmploymentStatus value)
    {
        if (FormData.EmploymentStatus != value)
        {
            FormData.EmploymentStatus = value;
            // The Employment section is flagged in the progress tracker only when the status
            // actually changes.
            ApplicationFormSource.UpdateFormProgressUpdateTracker(ProgressAppForm.Employment);
        }
    }

    public void UpdateEmploymentIncomeAmount(double? amount)
    {
        // Only the first WagesJob1 income is updated, and nothing happens if none exists. A null
        // amount is stored as 0.
        if (FormData.Incomes.FirstOrDefault(x => x.IncomeDetailType == IncomeDetailType.WagesJob1) is { } income1)
            income1.Amount = amount ?? 0;
    }
    public void UpdateEmploymentIncomeFrequency(Frequency payPeriod)
    {
        if (FormData.Incomes.FirstOrDefault(x => x.IncomeDetailType == IncomeDetailType.WagesJob1) is { } income)
            income.Frequency = payPeriod;
    }

    public void UpdateIsSoleTrader(bool value)
    {
        FormData.IsSoleTrader = value;
        ApplicationFormSource.NotifyStateHasChanged();
    }
    public void UpdateIsPartnership(bool value)
    {
        FormData.IsPartnership = value;
        ApplicationFormSource.NotifyStateHasChanged();
    }
    public void UpdateIsCompanyDirector(bool value)
    {
        FormData.IsCompanyDirector = value;
        ApplicationFormSource.NotifyStateHasChanged();
    }
    public void UpdateIsTrust(bool value)
    {
        FormData.IsTrust = value;
        ApplicationFormSource.NotifyStateHasChanged();
    }

    /// <summary>
    /// Codes 1 to 9 each flip one panel flag, for example 8 flips DriversLicenceInfo. Any other
    /// value changes nothing.
    /// </summary>
    public void InfoExpand(int info)
    {
        if (info == 1)
            PhoneInfo = !PhoneInfo;
        if (info == 2)
            PartnersIncomeInfo = !PartnersIncomeInfo;
        if (info == 3)
            EmploymentStatusInfo = !EmploymentStatusInfo;
        if (info == 4)
            TakeHomePayInfo = !TakeHomePayInfo;
        if (info == 5)
            BusinessStructureInfo = !BusinessStructureInfo;
        if (info == 6)
            StartedOperatingInfo = !StartedOperatingInfo;
        if (info == 7)
            TradingNameInfo = !TradingNameInfo;
        if (info == 8)
            DriversLicenceInfo = !DriversLicenceInfo;
        if (info == 9)
            TravelDocumentNumberInfo = !TravelDocumentNumberInfo;
    }

    #region Occupation Code
    public Task<IEnumerable<OccupationCodeDto>> SearchOccupationCodes(string? value)
    {
        // A blank search returns the whole list. Otherwise Description is matched
        // case-insensitively against the trimmed text.
        if (string.IsNullOrWhiteSpace(value))
        {
            return Task.FromResult<IEnumerable<OccupationCodeDto>>(_occCodes);
        }

        return Task.FromResult<IEnumerable<OccupationCodeDto>>(_occCodes.Where(x => x.Description.Contains(value.Trim(), StringComparison.OrdinalIgnoreCase)));
    }

    private OccupationCodeDto? SelectedOccupationCode
    {
        // Cached through ??=, so once a match is found, later edits to FormData.OccupationCode are
        // not picked up until the setter or InitOccupationCodesAsync reassigns the field. The
        // setter writes the code back, and null clears it.
        get => _selectedOccupationCode ??= _occCodes?.FirstOrDefault(occ => occ.Code == FormData.OccupationCode);
        set
        {
            _selectedOccupationCode = value;
            FormData.OccupationCode = value?.Code;
        }
    }
    private OccupationCodeDto? _selectedOccupationCode;
    private const int OccCodeMaxItems = 50;
    private async Task InitOccupationCodesAsync()
    {
        // Fetched only while the list is empty, so repeated initialization reuses it. The
        // selection is still re-resolved every time.
        if (_occCodes.Count is 0)
        {
            var occupationCodes = await Services.AppFormClient.GetOccupationCodes();
            _occCodes = occupationCodes;
        }

        _selectedOccupationCode = _occCodes?.FirstOrDefault(occ => occ.Code == FormData.OccupationCode);
    }
    #endregion

    #region Birth Country
    private CountryDto? SelectedCountry
    {
        // Matched by ClnFLdDACntryLstId, and the setter stores the whole DTO in
        // FormData.BirthCountry. Like the occupation selection, it is cached once found.
        get => _selectedCountry ??= _countries?.FirstOrDefault(cntry => cntry.ClnFLdDACntryLstId == FormData.BirthCountry?.ClnFLdDACntryLstId);
        set
        {
            _selectedCountry = value;
            FormData.BirthCountry = value;
        }
    }

    private CountryDto? _selectedCountry;
    private const int CountryMaxItems = 10;

    private Task<IEnumerable<CountryDto>?> SearchCountries(string? searchText)
    {
        // Matches Name or DualCode case-insensitively. Unlike the occupation search, the text is
        // not trimmed.
        if (string.IsNullOrWhiteSpace(searchText))
        {
            return Task.FromResult<IEnumerable<CountryDto>>(_countries!);
        }

        return Task.FromResult<IEnumerable<CountryDto>>
            (
                _countries!.Where(cntry => cntry.Name.Contains(searchText, StringComparison.OrdinalIgnoreCase)
                || (cntry.DualCode?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false))
            );
    }

    private async Task InitCountryCodesAsync()
    {
        if (_countries.Count is 0)
        {
            var countries = await Services.AppFormClient.GetCountries();
            _countries = countries;
        }

        _selectedCountry = _countries?.FirstOrDefault(cntry => cntry.ClnFLdDACntryLstId == FormData.BirthCountry?.ClnFLdDACntryLstId);
    }
    #endregion

    private async Task UpdateCurrentResidency(Residency value)
    {
        if (FormData.Residency.Equals(value))
            return;

        // Own and Buying mark the residence as secured and add a house-mortgage debt linked to it,
        // plus a compliance tick in compliance mode. Any other value first removes the linked
        // debts. If that fails, the residency is left unchanged. Otherwise, in compliance mode,
        // the checks are cleared on the server and the local ticks for that residence are removed.
        switch (value)
        {
            case Residency.Own:
            case Residency.Buying:
                if (IsCompliance())
                    ApplicationFormSource.VerificationTicks.AddVerificationTicks(ComplianceItem.CurrentResidence, FormData.CurrentResidenceId);
                FormData.IsCurrentResidenceSecured = true;
                AddSecuredDebt(FormData.CurrentResidenceId, NatureOfDebt.HouseMortgage);
                break;
            default:
                if (!await RemoveAllLinkedSecuredDebtsAsync(FormData.CurrentResidenceId)) return;
                if (IsCompliance())
                {
                    await Services.ComplianceClient.RemoveEntitiesComplianceChecks(new()
                    {
                        ItemName = ComplianceItem.None,
                        LinkedEntityId = FormData.CurrentResidenceId,
                        Status = VerificationStatus.Unverified,
                    });
                    ApplicationFormSource.VerificationTicks.RemoveWhere(item => item.LinkedEntityId == FormData.CurrentResidenceId);
                }
                break;
        }

        // Written only after the side effects above have succeeded.
        FormData.Residency = value;
        ApplicationFormSource.NotifyStateHasChanged();
    }

    private async Task UpdateIsPreviousAddress(bool? value)
    {
        if (FormData.IsPreviousAddress == value) return;

        // Both false and null clear the previous residence. If clearing fails, IsPreviousAddress
        // keeps its old value.
        if (value is not true)
        {
            if (!await ClearPreviousResidenceAsset())
                return;
            FormData.PreviousResidence = new();
            FormData.OwnedPreviousProperty = null;
            FormData.DateSoldPreviousProperty = null;
        }
        FormData.IsPreviousAddress = value;

        ApplicationFormSource.NotifyStateHasChanged();
    }

    private async Task UpdateOwnedPreviousResidence(bool? value)
    {
        if (FormData.OwnedPreviousProperty == value) return;

        // True discards any sale date. False or null clears the asset instead, and a failed clear
        // leaves the flag unchanged.
        if (value is true)
        {
            if (IsCompliance())
                ApplicationFormSource.VerificationTicks.AddVerificationTicks(ComplianceItem.CurrentResidence, FormData.PreviousResidenceId);

            FormData.DateSoldPreviousProperty = null;
        }
        else if (!await ClearPreviousResidenceAsset())
            return;

        FormData.OwnedPreviousProperty = value;

        ApplicationFormSource.NotifyStateHasChanged();
    }

    /// <summary>
    /// Returns false and touches nothing else if debt removal fails, and callers use that result to
    /// abort their change. Debts are removed first, then compliance checks, then the local sale,
    /// value and security fields are reset.
    /// </summary>
    private async Task<bool> ClearPreviousResidenceAsset()
    {
        // Clear property details.
        if (!await RemoveAllLinkedSecuredDebtsAsync(FormData.PreviousResidenceId))
            return false;

        if (IsCompliance())
        {
            await Services.ComplianceClient.RemoveEntitiesComplianceChecks(new()
            {
                ItemName = ComplianceItem.None,
                LinkedEntityId = FormData.PreviousResidenceId,
                Status = VerificationStatus.Unverified,
            });
            ApplicationFormSource.VerificationTicks.RemoveWhere(item => item.LinkedEntityId == FormData.PreviousResidenceId);
        }

        FormData.SoldPreviousProperty = null;
        FormData.PreviousResidence.AssetValue = 0;
        FormData.IsPreviousResidenceSecured = null;
        return true;
    }

    private EventCallback<string> OccSearchTextChanged { get; set; }
}

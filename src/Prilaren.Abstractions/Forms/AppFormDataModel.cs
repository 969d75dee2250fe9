/*
 * Holds one applicant's answers to a multi-page application form, plus assessment results and
 * suggested solutions, as a single object that can be written with protobuf-net and with
 * System.Text.Json. Only members marked ProtoMember go to protobuf, and members marked JsonIgnore
 * are left out of JSON, so the two formats carry different sets of fields. The computed properties
 * at the end are never stored. They are worked out on each read from the stored answers: which
 * solution to default to, whether the applicant counts as jobless, a home owner or a couple, how
 * income is split between applicant and partner, and which payment frequency dominates. Several of
 * them call extension methods on this model, so the answer they give depends on the lists and
 * flags filled in above.
 */
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Extensions.ApplicationForm;
using Prilaren.Abstractions.Extensions.ZALVORO;
using Prilaren.Abstractions.Web;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using static Jacko1394.Json.StringConverter;

namespace Prilaren.Abstractions.Forms
{
    /// <summary>
    /// protobuf-net identifies each member by its ProtoMember tag, not by its position or name.
    /// Tags here are not sequential (for example 10561 sits between 1056 and 1057), and each must
    /// stay unique and unchanged, or previously written data will read into the wrong members.
    /// </summary>
    [ProtoContract]

    public class AppFormDataModel
    {
        /// <summary>
        /// Has neither a ProtoMember tag nor JSON output, so it exists only on the in-memory object
        /// and is lost on any round trip through either serializer.
        /// </summary>
        [JsonIgnore]
        public int CntId { get; set; }

        /// <summary>
        /// Left out of JSON but written to protobuf under tag 1, so it survives protobuf round
        /// trips only.
        /// </summary>
        [JsonIgnore]
        [ProtoMember( 1 )]
        public int ClnFldId { get; set; }

        /// <summary>
        /// Starts at 1 for a new form; as a byte it can only hold 0 to 255.
        /// </summary>
        [ProtoMember( 2 )]
        public byte PageNum { get; set; } = 1;

        [ProtoMember( 3 )]
        public List<bool> AppFormTracker { get; set; } = new List<bool>();


        [ProtoMember( 4 )]
        public bool ChangeAppFormTracker { get; set; }

        [ProtoMember( 5 )]
        public bool ChangeTracker { get; set; }

        [ProtoMember( 6 )]
        public bool IsSubmit { get; set; }

        /// <summary>
        /// DefaultSolution only considers entries here that also appear in
        /// ModelExtensions.ValidSolutions.
        /// </summary>
        [ProtoMember( 7 )]
        public List<ReviveSuggestion> AvailableSolutions { get; set; } = new List<ReviveSuggestion>();

        /// <summary>
        /// Takes precedence in DefaultSolution, but only when its value is in
        /// ModelExtensions.ValidSolutions; any other value is ignored there.
        /// </summary>
        [ProtoMember( 8 )]
        public ReviveSuggestion? SelectedSolution { get; set; }

        [ProtoMember( 9 )]
        public string AvailableSuggestions { get; set; } = string.Empty;

        /// <summary>
        /// DefaultSolution uses this only after SelectedSolution and IsSelectedZALVORO, and only if
        /// it is valid and either ZALVORO is available or it is also listed in AvailableSolutions.
        /// </summary>
        [ProtoMember( 10 )]
        public ReviveSuggestion? SelectedSuggestion { get; set; }

        [ProtoMember( 12 )]
        public double AffordablePayment { get; set; } = 0;

        [ProtoMember( 13 )]
        public double EstimatedSavings { get; set; } = 0;

        [ProtoMember( 14 )]
        public double WeeklyLivingCostHEM { get; set; } = 0;

        [ProtoMember( 15 )]
        public double ReasonablePayment { get; set; } = 0;

        [ProtoMember( 16 )]
        public string ReasonableFrequency { get; set; } = string.Empty;

        [ProtoMember( 17 )]
        public double AssessmentTotalUnsecuredDebts { get; set; } = 0;

        [ProtoMember( 18 )]
        public List<string> CalculationDescriptions { get; set; } = new List<string>();

        [ProtoMember( 19 )]
        public List<bool> FailedDebtAgreementChecks { get; set; } = new List<bool>();

        [ProtoMember( 20 )]
        public List<bool> FailedInformalArrangementChecks { get; set; } = new List<bool>();

        [ProtoMember( 21 )]
        public List<bool> FailedRefinanceChecks { get; set; } = new List<bool>();

        [ProtoMember( 22 )]
        public List<bool> FailedBankruptcyChecks { get; set; } = new List<bool>();

        /// <summary>
        /// When true, DefaultSolution returns STHA unless SelectedSolution already holds a valid
        /// value.
        /// </summary>
        [ProtoMember( 6000 )]
        public bool IsSelectedZALVORO { get; set; }


        [ProtoMember( 1000 )]
        public string? FirstName { get; set; }

        [ProtoMember( 1001 )]
        public string? LastName { get; set; }

        /// <summary>
        /// Like ClnFldId, written to protobuf but not to JSON.
        /// </summary>
        [JsonIgnore]
        [ProtoMember( 1002 )]
        public string? Email { get; set; }

        /// <summary>
        /// The Phone attribute only checks the format when DataAnnotations validation is run; the
        /// setter accepts any string.
        /// </summary>
        [Phone]
        [JsonIgnore]
        [ProtoMember( 1003 )]
        public string? Phone { get; set; }

        [ProtoMember( 1004 )]
        public DateTime? BirthDate { get; set; }

        [ProtoMember( 1005 )]
        public string? DriversLicenceNo { get; set; }

        [ProtoMember( 1006 )]
        public States DriversLicenceState { get; set; }


        /// <summary>
        /// Starts as None until a verification type is chosen.
        /// </summary>
        [ProtoMember( 10007 )]
        public RapidIdVerificationType IdVerificationType { get; set; } = RapidIdVerificationType.None;

        [ProtoMember( 10008 )]
        public string? DriversLicenceCardNo { get; set; }

        [ProtoMember( 10009 )]
        public string? TravelDocumentNumber { get; set; }

        [ProtoMember( 10010 )]
        public DateTime? PassportExpiryDate { get; set; }

        [ProtoMember( 10011 )]
        public string? MiddleName { get; set; }

        [ProtoMember( 10100 )]
        public bool IsRapidIdVerified { get; set; }

        /// <summary>
        /// IsCouple treats only Defacto and Married as couples; every other status counts as
        /// single.
        /// </summary>
        [ProtoMember( 1010 )]
        public MaritalStatus MaritalStatus { get; set; }

        [ProtoMember( 1011 )]
        public string? PartnerFirstName { get; set; }

        [ProtoMember( 1012 )]
        public string? PartnerLastName { get; set; }


        [ProtoMember( 1013 )]
        public double? PartnerAnnualIncome { get; set; }

        [ProtoMember( 1014 )]
        public List<DependantAgeModel> DependantAges { get; set; } = new List<DependantAgeModel>();

        [ProtoMember( 1015 )]
        public int? NoOfDependants { get; set; }

        /// <summary>
        /// IsHomeOwner treats Own and Buying as owning the current home.
        /// </summary>
        [ProtoMember( 1020 )]
        public Residency Residency { get; set; }

        [ProtoMember( 1021 )]
        public int? YearsAtCurrentAddress { get; set; }

        [ProtoMember( 1022 )]
        public int? MonthsAtCurrentAddress { get; set; }

        [ProtoMember( 1023 )]
        public PropertyModel CurrentResidence { get; set; } = new PropertyModel();

        [ProtoMember( 1024 )]
        public Guid CurrentResidenceId { get; set; } = Guid.Empty;

        [ProtoMember( 1025 )]
        public bool? IsCurrentResidenceSecured { get; set; }

        [ProtoMember( 1030 )]
        public bool? IsPreviousAddress { get; set; }

        [ProtoMember( 1031 )]
        public PropertyModel PreviousResidence { get; set; } = new PropertyModel();

        /// <summary>
        /// IsHomeOwner counts a previous property only when this is exactly true and
        /// SoldPreviousProperty is exactly false; a null in either does not count.
        /// </summary>
        [ProtoMember( 1032 )]
        public bool? OwnedPreviousProperty { get; set; }

        [ProtoMember( 1033 )]
        public bool? SoldPreviousProperty { get; set; }

        [ProtoMember( 1034 )]
        public DateTime? DateSoldPreviousProperty { get; set; }

        [ProtoMember( 1035 )]
        public Guid PreviousResidenceId { get; set; } = Guid.Empty;

        [ProtoMember( 1036 )]
        public bool? IsPreviousResidenceSecured { get; set; }

        /// <summary>
        /// HasNoJob is true only for Unemployed and HomeDuties.
        /// </summary>
        [ProtoMember( 1040 )]
        public EmploymentStatus EmploymentStatus { get; set; }

        [ProtoMember( 1041 )]
        public string? EmployerName { get; set; }

        [ProtoMember( 1042 )]
        public string? JobTitle { get; set; }

        /// <summary>
        /// Starts as None until the applicant picks an industry.
        /// </summary>
        [ProtoMember( 1043 )]
        public Industry Industry { get; set; } = Industry.None;

        [ProtoMember( 1044 )]
        public double? WeeklyWorkHours { get; set; }

        [ProtoMember( 1045 )]
        public double? NetPay { get; set; }

        /// <summary>
        /// Starts as None until a pay period is given.
        /// </summary>
        [ProtoMember( 1046 )]
        public Frequency PayPeriod { get; set; } = Frequency.None;

        [ProtoMember( 1047 )]
        public string? LengthOfEmployment { get; set; }

        [ProtoMember( 1048 )]
        public PropertyModel EmployerAddress { get; set; } = new PropertyModel();

        [ProtoMember( 1049 )]
        public int? YearsUnemployed { get; set; }

        [ProtoMember( 1050 )]
        public int? MonthsUnemployed { get; set; }

        [ProtoMember( 1051 )]
        public bool IsSoleTrader { get; set; }

        [ProtoMember( 1052 )]
        public bool IsPartnership { get; set; }

        [ProtoMember( 1053 )]
        public bool IsCompanyDirector { get; set; }

        [ProtoMember( 1054 )]
        public bool IsTrust { get; set; }

        [ProtoMember( 1055 )]
        public string? BusinessName { get; set; }

        [ProtoMember( 1056 )]
        public string? BusinessPartnerName { get; set; }

        [ProtoMember( 10561 )]
        public string? ABN { get; set; }


        [ProtoMember( 1057 )]
        public string? BusinessIndustry { get; set; }

        [ProtoMember( 1058 )]
        public PropertyModel? BusinessAddress { get; set; } = new PropertyModel();

        /// <summary>
        /// DataType only marks this as a date for UI and validation tooling; the stored value is
        /// still a full DateTime.
        /// </summary>
        [ProtoMember( 1059 )]
        [DataType( DataType.Date )]
        public DateTime? BusinessStartDate { get; set; }

        [ProtoMember( 1060 )]
        public string? CompanyName { get; set; }

        [ProtoMember( 10601 )]
        public string? ACN { get; set; }

        [ProtoMember( 1061 )]
        public string? CompanyIndustry { get; set; }

        [ProtoMember( 1062 )]
        public PropertyModel? CompanyAddress { get; set; } = new PropertyModel();

        [ProtoMember( 1063 )]
        public string? TradingName { get; set; }

        /// <summary>
        /// Defaults to not having ceased trading.
        /// </summary>
        [ProtoMember( 1064 )]
        public CeasedTrading CeasedTrading { get; set; } = CeasedTrading.NotCeasedTrading;

        [ProtoMember( 1065 )]
        public string? TrustName { get; set; }


        [ProtoMember( 1066 )]
        public string? TrusteeNames { get; set; }

        [ProtoMember( 1067 )]
        public PropertyModel? TrusteeAddress { get; set; } = new PropertyModel();

        [ProtoMember( 1068 )]
        public string? TrustDetails { get; set; }

        [ProtoMember( 1069 )]
        public bool? IsTransferredAssets { get; set; }

        [ProtoMember( 1070 )]
        public string? TransferDetails { get; set; }

        [ProtoMember( 1071 )]
        public bool? IsTrustMadeIncome { get; set; }

        [ProtoMember( 1072 )]
        public string? TrustIncomeDetails { get; set; }

        [ProtoMember( 1073 )]
        public bool? IsReceivingDistribution { get; set; }

        [ProtoMember( 2000 )]
        public bool? IsChangeOccurred { get; set; }

        [ProtoMember( 2001 )]
        public bool? IsAffectedAbilityToRepay { get; set; }

        [ProtoMember( 2002 )]
        public bool? IsUpToDateInPayments { get; set; }

        [ProtoMember( 2003 )]
        public bool? IsSacrificedLivingCosts { get; set; }

        [ProtoMember( 2004 )]
        public DateTime? SacrificedLivingCostsDate { get; set; }

        [ProtoMember( 2005 )]
        public DateTime? LastPaymentDate { get; set; }

        /// <summary>
        /// Each hardship circumstance has a detail model tagged 2500 to 2514 and a matching flag
        /// tagged 2006 to 2020, in the same order (LivingCostsIncreased with 2006, LostEmployment
        /// with 2007, and so on to Incarceration with 2020). The detail models start as empty
        /// instances.
        /// </summary>
        [ProtoMember( 2500 )]
        public LivingCostIncreasedModel LivingCostsIncreased { get; set; } = new LivingCostIncreasedModel();

        [ProtoMember( 2006 )]
        public bool IsLivingCostsIncreased { get; set; }

        [ProtoMember( 2501 )]
        public LostEmploymentModel LostEmployment { get; set; } = new LostEmploymentModel();

        [ProtoMember( 2007 )]
        public bool IsLostEmployment { get; set; }

        [ProtoMember( 2502 )]
        public ReductionOfIncomeModel IncomeReduction { get; set; } = new ReductionOfIncomeModel();

        [ProtoMember( 2008 )]
        public bool IsIncomeReduction { get; set; }

        [ProtoMember( 2503 )]
        public LostSecondJobModel LostSecondJob { get; set; } = new LostSecondJobModel();

        [ProtoMember( 2009 )]
        public bool IsLostSecondJob { get; set; }

        /// <summary>
        /// Reuses LostEmploymentModel for the partner but under its own tag 2504, so it is stored
        /// separately from the applicant's LostEmployment.
        /// </summary>
        [ProtoMember( 2504 )]
        public LostEmploymentModel PartnerLostEmployment { get; set; } = new LostEmploymentModel();

        [ProtoMember( 2010 )]
        public bool IsPartnerLostEmployment { get; set; }

        [ProtoMember( 2505 )]
        public OvercommitmentModel Overcommitment { get; set; } = new OvercommitmentModel();

        [ProtoMember( 2011 )]
        public bool IsOverCommitment { get; set; }

        [ProtoMember( 2506 )]
        public UnexpectedExpensesModel UnexpectedExpenses { get; set; } = new UnexpectedExpensesModel();

        [ProtoMember( 2012 )]
        public bool IsUnexpectedExpenses { get; set; }

        [ProtoMember( 2507 )]
        public MedicalCircumstancesModel MedicalCircumstances { get; set; } = new MedicalCircumstancesModel();

        [ProtoMember( 2013 )]
        public bool IsMedicalCircumstances { get; set; }

        [ProtoMember( 2508 )]
        public AdditionToTheFamilyModel BirthOfChild { get; set; } = new AdditionToTheFamilyModel();

        [ProtoMember( 2014 )]
        public bool IsBirthOfChild { get; set; }

        [ProtoMember( 2509 )]
        public LostFamilyMemberModel LostFamilyMember { get; set; } = new LostFamilyMemberModel();

        [ProtoMember( 2015 )]
        public bool IsLostFamilyMember { get; set; }

        [ProtoMember( 2510 )]
        public RelationshipBreakdownModel RelationshipBreakdown { get; set; } = new RelationshipBreakdownModel();

        [ProtoMember( 2016 )]
        public bool IsRelationshipBreakdown { get; set; }

        [ProtoMember( 2511 )]
        public BusinessFailureModel BusinessChallenges { get; set; } = new BusinessFailureModel();

        [ProtoMember( 2017 )]
        public bool IsBusinessChallenges { get; set; }

        [ProtoMember( 2512 )]
        public NaturalDisasterModel NaturalDisaster { get; set; } = new NaturalDisasterModel();

        [ProtoMember( 2018 )]
        public bool IsNaturalDisaster { get; set; }

        [ProtoMember( 2513 )]
        public AddictionsModel Addiction { get; set; } = new AddictionsModel();

        [ProtoMember( 2019 )]
        public bool IsAddiction { get; set; }

        [ProtoMember( 2514 )]
        public IncarceratedModel Incarceration { get; set; } = new IncarceratedModel();

        [ProtoMember( 2020 )]
        public bool IsIncarceration { get; set; }

        /// <summary>
        /// Has no detail model; the details for this circumstance go in InsolventOtherDetails as
        /// text.
        /// </summary>
        [ProtoMember( 2021 )]
        public bool IsInsolventOther { get; set; }

        [ProtoMember( 2022 )]
        public string? InsolventOtherDetails { get; set; }

        [ProtoMember( 2023 )]
        public bool GotInfoFromSocialMedia { get; set; }

        [ProtoMember( 2024 )]
        public bool GotInfoFromWebSite { get; set; }

        [ProtoMember( 2025 )]
        public bool GotInfoFromReferral { get; set; }

        [ProtoMember( 2026 )]
        public bool GotInfoFromITSAWebsite { get; set; }

        [ProtoMember( 2027 )]
        public bool GotInfoFromFinancialCounsellor { get; set; }

        [ProtoMember( 2028 )]
        public bool GotInfoFromRegisteredTrustee { get; set; }

        [ProtoMember( 2029 )]
        public bool GotInfoFromDAAdministrator { get; set; }

        [ProtoMember( 2030 )]
        public bool GotInfoFromAccountant { get; set; }

        [ProtoMember( 2031 )]
        public bool GotInfoFromSolicitor { get; set; }

        [ProtoMember( 2032 )]
        public bool GotInfoFromOther { get; set; }

        [ProtoMember( 2033 )]
        public bool StepsIsSpokenToFinancialCouncellor { get; set; }

        [ProtoMember( 2034 )]
        public bool StepsIsSpokenToDAAdministrator { get; set; }

        [ProtoMember( 2035 )]
        public bool StepsIsContactedMajorCreditor { get; set; }

        [ProtoMember( 2036 )]
        public bool StepsIsAppliedForRefinancing { get; set; }

        [ProtoMember( 2037 )]
        public bool StepsIsOther { get; set; }

        [ProtoMember( 2038 )]
        public string? StepsIsOtherDetails { get; set; }

        [ProtoMember( 2039 )]
        public bool? IsBankruptDebtagreement { get; set; }

        [ProtoMember( 2040 )]
        public int? YearBankruptcyFinalised { get; set; }

        [ProtoMember( 2041 )]
        public DateTime? DateDischargedBankrupt10Years { get; set; }

        [ProtoMember( 2042 )]
        public string? IsBankrupt10Years { get; set; }

        [ProtoMember( 2043 )]
        public string? IsChangeExpectedDetails { get; set; }


        [ProtoMember( 2050 )]
        public bool? IsCompanyDirectorOrManager { get; set; } = null!;

        [ProtoMember( 2051 )]
        public bool? IsProfessionalBodyMemberOrLicensed { get; set; } = null!;

        [ProtoMember( 2052 )]
        public bool? PotentialFinancialGainsNext5Years { get; set; } = null!;

        [ProtoMember( 2053 )]
        public bool? ConcernedAboutTravelRestrictionsNext3Years { get; set; } = null!;

        [ProtoMember( 2054 )]
        public bool? RelinquishedAssetsLast5Years { get; set; } = null!;

        [ProtoMember( 3001 )]
        public bool? IsOtherPropertiesOwned { get; set; } = null!;

        [ProtoMember( 3002 )]
        public List<OtherPropertyModel>? OtherPropertiesOwned { get; set; } = new List<OtherPropertyModel>();


        [ProtoMember( 3003 )]
        public bool? IsSecuredDebt { get; set; } = null!;

        [ProtoMember( 3004 )]
        public List<SecuredDebtsModel>? SecuredDebts { get; set; } = new List<SecuredDebtsModel>();

        [ProtoMember( 3005 )]
        public List<UnsecuredDebtsModel>? UnsecuredDebts { get; set; } = new List<UnsecuredDebtsModel>();

        /// <summary>
        /// IsHomeOwner also scans this list: any Property asset whose IsStillOwn is true makes the
        /// applicant a home owner. IsStillOwn null is read as false.
        /// </summary>
        [ProtoMember( 3006 )]
        public List<AssetsOwnedModel>? AssetsOwned { get; set; } = new List<AssetsOwnedModel>();

        /// <summary>
        /// UserFrequency picks its frequency from these entries together with DebtorSupports.
        /// </summary>
        [ProtoMember( 4001 )]
        public List<IncomeModel> Incomes { get; set; } = new List<IncomeModel>();

        /// <summary>
        /// Not read by UserFrequency, which looks only at the applicant's Incomes and
        /// DebtorSupports.
        /// </summary>
        [ProtoMember( 4002 )]
        public List<IncomeModel> SpouseIncomes { get; set; } = new List<IncomeModel>();

        [ProtoMember( 4003 )]
        public List<ExpenseModel> Expenses { get; set; } = new List<ExpenseModel>();

        [ProtoMember( 4100 )]
        public List<ExpenseModel> AbnormalExpenses { get; set; } = new List<ExpenseModel>();

        /// <summary>
        /// IsJoint treats null the same as false, so the split between applicant and partner only
        /// applies once this is explicitly true.
        /// </summary>
        [ProtoMember( 4004 )]
        public bool? HouseholdExpenditureType { get; set; } = null!;

        [ProtoMember( 5000 )]
        public string? BankName { get; set; }

        [ProtoMember( 5001 )]
        public string? AccountName { get; set; }

        [ProtoMember( 5002 )]
        public string? AccountNumber { get; set; }

        [ProtoMember( 5003 )]
        public string? BSB { get; set; }

        /// <summary>
        /// Tagged 10000, apart from the form answers.
        /// </summary>
        [ProtoMember( 10000 )]
        public string? ErrorMessage { get; set; }

        [ProtoMember( 6001 )]
        public string? Title { get; set; }

        [ProtoMember( 6002 )]
        public Gender Gender { get; set; }

        [ProtoMember( 6003 )]
        public string? OtherFirstName { get; set; }

        [ProtoMember( 6004 )]
        public string? OtherLastName { get; set; }

        [ProtoMember( 6005 )]
        public string? EmergencyContactName { get; set; }

        [ProtoMember( 6006 )]
        public PropertyModel EmergencyContactAddress { get; set; } = new PropertyModel();

        [Phone]
        [ProtoMember( 6007 )]
        public string? EmergencyContactPhone { get; set; }

        [ProtoMember( 6008 )]
        public string? EmergencyContactRelationship { get; set; }

        [ProtoMember( 6009 )]
        public bool? IsAboriginalOrTorres { get; set; }

        [ProtoMember( 6010 )]
        public bool? IsBornOverseas { get; set; }

        /// <summary>
        /// Tagged 60101, not in the 6000 range used by the nearby fields.
        /// </summary>
        [ProtoMember( 60101 )]
        public CountryDto? BirthCountry { get; set; }


        [ProtoMember( 6012 )]
        public string? HomeLanguages { get; set; }

        [ProtoMember( 60121 )]
        public string? OccupationCode { get; set; }

        [ProtoMember( 6013 )]
        public bool? IsSoldShares { get; set; }

        [ProtoMember( 60131 )]
        public int? NumSharesSold { get; set; }

        [ProtoMember( 6015 )]
        public DateTime? DateSharesSold { get; set; }

        [ProtoMember( 6016 )]
        public double? ShareSaleProceeds { get; set; }


        [ProtoMember( 6022 )]
        public bool? IsExpectingSubstantialChange { get; set; }


        /// <summary>
        /// MaxLength(512) is enforced only by DataAnnotations validation, not by the setter or by
        /// either serializer.
        /// </summary>
        [ProtoMember( 6023 ), MaxLength( 512 )]
        public string? ExpectedSubstantialChangeDetails { get; set; }

        [ProtoMember( 6024 )]
        public string? SupportingStatement { get; set; }

        [ProtoMember( 6025 )]
        public bool? BankStatements { get; set; }

        [ProtoMember( 6027 )]
        public ExpenseContribution ExpenseContribution { get; set; }

        /// <summary>
        /// Read by UserFrequency together with Incomes.
        /// </summary>
        [ProtoMember( 6030 )]
        public List<SupportModel>? DebtorSupports { get; set; } = new List<SupportModel>();

        /// <summary>
        /// Not read by UserFrequency.
        /// </summary>
        [ProtoMember( 6031 )]
        public List<SupportModel>? PartnerSupports { get; set; } = new List<SupportModel>();

        /// <summary>
        /// Falls back in a fixed order: a selected solution that is in
        /// ModelExtensions.ValidSolutions wins; otherwise IsSelectedZALVORO forces STHA; otherwise a
        /// valid selected suggestion is used, but only if ZALVORO is available or the suggestion is
        /// also in AvailableSolutions; otherwise the first entry of ValidSolutions that appears in
        /// AvailableSolutions, so ValidSolutions order sets the priority, not the order of
        /// AvailableSolutions; with none of these, DebtManagementSolution.
        /// </summary>
        public ReviveSuggestion DefaultSolution =>
            SelectedSolution is { } selectStatus && ModelExtensions.ValidSolutions.Contains( selectStatus )
                ? selectStatus
                : IsSelectedZALVORO
                    ? ReviveSuggestion.STHA
                    : SelectedSuggestion is { } suggestStatus && ModelExtensions.ValidSolutions.Contains( suggestStatus ) && ( this.IsZALVOROAvailable() || AvailableSolutions.Contains( suggestStatus ) )
                        ? suggestStatus
                        : AvailableSolutions.Any( ModelExtensions.ValidSolutions.Contains )
                            ? ModelExtensions.ValidSolutions.First( AvailableSolutions.Contains )
                            : ReviveSuggestion.DebtManagementSolution;



        /// <summary>
        /// True only for Unemployed or HomeDuties; self-employed and all other statuses give false.
        /// </summary>
        public bool HasNoJob
        {
            get
            {
                var employmentStatus = this.EmploymentStatus;
                return employmentStatus is EmploymentStatus.Unemployed or EmploymentStatus.HomeDuties;
            }
        }

        /// <summary>
        /// True when any one of three conditions holds: the current residence is owned or being
        /// bought, a previous property was owned and not sold, or a property asset is still owned.
        /// </summary>
        public bool IsHomeOwner
        {
            get
            {
                var residency = this.Residency;
                // && binds tighter than ||, so this reads as (Own or Buying) ||
                // (OwnedPreviousProperty true && SoldPreviousProperty false) || (a still-owned
                // property asset). The first term is the double negative of "neither Own nor
                // Buying". Example: Residency Rent, OwnedPreviousProperty true,
                // SoldPreviousProperty null gives false for the middle term, so only a property
                // asset could make this true.
                return !(residency != Residency.Own && residency != Residency.Buying) || OwnedPreviousProperty == true && SoldPreviousProperty == false || AssetsOwned.Any( x => x.AssetType == AssetType.Property && x.IsStillOwn.GetValueOrDefault() );
            }
        }


        /// <summary>
        /// Used both by IsJoint and by ForcePersonalMultiplier to decide whether income is split at
        /// all.
        /// </summary>
        public bool IsCouple
        {
            get
            {
                var maritalStatus = this.MaritalStatus;

                return maritalStatus is MaritalStatus.Defacto or MaritalStatus.Married;
            }
        }

        /// <summary>
        /// Joint only when the household expenditure flag is explicitly true and the applicant is a
        /// couple; a single applicant with the flag set is not joint.
        /// </summary>
        public bool IsJoint => ( HouseholdExpenditureType ?? false ) && IsCouple;

        /// <summary>
        /// The applicant's share of household income: AnnualTotalIncomePersonal divided by
        /// AnnualTotalIncome, but only for couples. Example: personal 30000 of a total of 50000
        /// gives 0.6. A total of 0 or below returns 1 and avoids dividing by zero. Non-couples
        /// always get 1, whatever the flag. The Force prefix means this ignores
        /// HouseholdExpenditureType.
        /// </summary>
        public double ForcePersonalMultiplier => IsCouple
            ? this.AnnualTotalIncome() > 0
                ? this.AnnualTotalIncomePersonal() / this.AnnualTotalIncome()
                : 1
            : 1;

        /// <summary>
        /// The partner's share as the remainder, so the two shares always add to 1. In the example
        /// above it is 0.4, and it is 0 for non-couples or a zero total.
        /// </summary>
        public double ForceSpouseMultiplier => 1 - ForcePersonalMultiplier;

        /// <summary>
        /// The same share as ForcePersonalMultiplier, but only when IsJoint; otherwise the
        /// applicant carries everything (1). A couple with HouseholdExpenditureType null or false
        /// therefore gets 1 here even if its Force value is 0.6.
        /// </summary>
        public double PersonalMultiplier => IsJoint
            ? ForcePersonalMultiplier
            : 1;

        /// <summary>
        /// 0 unless the household is joint, so the partner's portion only appears for joint
        /// households.
        /// </summary>
        public double SpouseMultiplier => 1 - PersonalMultiplier;

        /// <summary>
        /// Treats incomes and debtor supports as one sequence of IRepeatingPayment, picks the entry
        /// with the largest AnnualTotal and returns its Frequency. MaxBy keeps the first of equal
        /// maxima, so an income beats a support of the same annual total. If both lists are empty,
        /// MaxBy yields null and the result falls back to Frequency.W.
        /// </summary>
        public Frequency UserFrequency => Incomes.Select( x => x )
            .Concat<IRepeatingPayment>( DebtorSupports.Select( x => x ) )
            .MaxBy( x => x.AnnualTotal() )?.Frequency ?? Frequency.W;

#pragma warning restore CS8618
    }
}

/*
 * Holds the answers to a bankruptcy questionnaire as one protobuf-net contract, so the whole form
 * can be serialized and read back as a single message. Most sections pair a nullable yes/no flag
 * with free-text fields or with a list of BankruptcyGeneralModel, BankAccountModel or
 * BusinessInterestsModel entries. A null flag keeps an unanswered question apart from an explicit
 * false. Address blocks are PropertyModel instances, and every collection starts empty, so code
 * reading a newly constructed form can use them without null checks. Nothing here ties a flag to
 * its details; that pairing rests on whatever fills and reads the model.
 */
using ProtoBuf;

namespace Prilaren.Abstractions.Web;

/// <summary>
/// The ProtoMember numbers, not the property names or their order, identify each value in
/// serialized data. Changing or reusing a number makes previously stored forms read into the wrong
/// property, so new members need unused numbers.
/// </summary>
[ProtoContract]
public class BankruptcyFormModel
{
    /// <summary>
    /// Protobuf encodes tags 1 to 15 with a one-byte key and tags 16 to 2047 with two bytes, so
    /// only this flag and the emergency contact fields get the short form. The gaps between
    /// sections (20, 30, 40 and so on) leave room to add members without renumbering.
    /// </summary>
    [ProtoMember(1)]
    public bool IsSubmit { get; set; }

    // Emergency Contact Details
    [ProtoMember(10)]
    public string? EmergencyContactFirstName { get; set; }

    [ProtoMember(11)]
    public string? EmergencyContactLastName { get; set; }

    [ProtoMember(12)]
    public string? EmergencyContactPhone { get; set; }

    [ProtoMember(13)]
    public string? EmergencyContactEmail { get; set; }

    /// <summary>
    /// Created eagerly so address subfields can be set straight away, though the property type
    /// still allows null to be assigned.
    /// </summary>
    [ProtoMember(14)]
    public PropertyModel EmergencyContactAddress { get; set; } = new PropertyModel();

    [ProtoMember(15)]
    public string? EmergencyContactRelation { get; set; }

    // Accountant & Solicitor Details
    [ProtoMember(20)]
    public bool? HasAccountant { get; set; }
    /// <summary>
    /// These accountant details are independent of HasAccountant; setting the flag to false or null
    /// does not clear them.
    /// </summary>
    [ProtoMember(21)]
    public string? AccountantFirmName { get; set; }
    [ProtoMember(22)]
    public string? AccountantContactPerson { get; set; }
    [ProtoMember(23)]
    public string? AccountantPhone { get; set; }
    [ProtoMember(24)]
    public string? AccountantEmail { get; set; }
    [ProtoMember(25)]
    public PropertyModel AccountantAddress { get; set; } = new PropertyModel();

    [ProtoMember(30)]
    public bool? HasSolicitor { get; set; }
    [ProtoMember(31)]
    public string? SolicitorFirmName { get; set; }
    [ProtoMember(32)]
    public string? SolicitorContactPerson { get; set; }
    [ProtoMember(33)]
    public string? SolicitorPhone { get; set; }
    [ProtoMember(34)]
    public PropertyModel SolicitorAddress { get; set; } = new PropertyModel();

    // Guardians and Family
    [ProtoMember(40)]
    public bool? ReceivingChildSupport { get; set; }
    /// <summary>
    /// ReceivingChildSupport records whether the question applies, and this list holds the entries
    /// behind it. An empty list adds nothing to the serialized output.
    /// </summary>
    [ProtoMember(41)]
    public List<BankruptcyGeneralModel> ChildSupportReceived { get; set; } = [];

    [ProtoMember(42)]
    public bool? PayingChildSupport { get; set; }
    [ProtoMember(43)]
    public List<BankruptcyGeneralModel> ChildSupportToPay { get; set; } = [];

    [ProtoMember(50)]
    public bool? IsFamilyLawProceedings { get; set; }
    [ProtoMember(51)]
    public List<BankruptcyGeneralModel> FamilyLawProceedings { get; set; } = [];

    [ProtoMember(60)]
    public bool? IsLegalActions { get; set; }
    [ProtoMember(61)]
    public List<BankruptcyGeneralModel> LegalActionsCreditors { get; set; } = [];

    [ProtoMember(70)]
    public bool? UnderInvestigation { get; set; }

    [ProtoMember(80)]
    public bool? HasLifeInsurance { get; set; }
    [ProtoMember(81)]
    public string? LifeInsuranceName { get; set; }
    /// <summary>
    /// Nullable so that a missing rate stays distinct from a rate of zero.
    /// </summary>
    [ProtoMember(82)]
    public double? LifeInsuranceRate { get; set; }
    [ProtoMember(83)]
    public bool? HasPrivateInsurance { get; set; }
    
    [ProtoMember(90)]
    public bool? IsSacrificeArrangement { get; set; }
    [ProtoMember(91)]
    public string? SacrificeArrangementDetails { get; set; }
    
    // Super funds, contributions and Benefits
    [ProtoMember(100)]
    public bool? IsSuperFund { get; set; }
    [ProtoMember(101)]
    public List<BankruptcyGeneralModel> SuperFunds { get; set; } = [];
    
    [ProtoMember(102)]
    public bool? HasSuperFundContributors { get; set; }
    [ProtoMember(103)]
    public List<BankruptcyGeneralModel> SuperFundContributors { get; set; } = [];
    
    [ProtoMember(104)]
    public bool? HasLumpSumContribution { get; set; }
    [ProtoMember(105)]
    public List<BankruptcyGeneralModel> LumpSumSuperContributions { get; set; } = [];
    
    [ProtoMember(106)]
    public bool? HasSuperPayout { get; set; }
    [ProtoMember(107)]
    public List<BankruptcyGeneralModel> SuperPayouts { get; set; } = [];
    
    [ProtoMember(108)]
    public bool? ExpectSuperPayout { get; set; }
    
    [ProtoMember(110)]
    public bool? IsOtherBenefit { get; set; }
    [ProtoMember(111)]
    public string? OtherBenefitDetails { get; set; }
    
    // Bank Accounts
    [ProtoMember(120)]
    public List<BankAccountModel> BankAccounts { get; set; } = [];
    
    /// <summary>
    /// BankAccounts above has no companion flag, so an empty list is the only way it records that
    /// there are no accounts.
    /// </summary>
    [ProtoMember(130)]
    public bool? HasReceivedTaxRefund { get; set; }
    [ProtoMember(131)]
    public double? TaxRefundAmount { get; set; }
    
    [ProtoMember(160)]
    public bool? OwedMoney { get; set; }
    [ProtoMember(161)]
    public List<BankruptcyGeneralModel> MoneyOwed { get; set; } = [];
    
    [ProtoMember(170)]
    public bool? IsDeceasedEstate { get; set; }
    [ProtoMember(171)]
    public double? DeceasedEstateAmount { get; set; }
    
    [ProtoMember(180)]
    public bool? HasGiftedAssets { get; set; }
    [ProtoMember(181)]
    public List<BankruptcyGeneralModel> GiftedAssets { get; set; } = [];
    
    [ProtoMember(190)]
    public bool? IsAssetsHeldByOther { get; set; }
    [ProtoMember(191)]
    public List<BankruptcyGeneralModel> AssetsHeldByOther { get; set; } = [];
    
    [ProtoMember(200)]
    public bool? HasContributedAssets { get; set; }
    [ProtoMember(201)]
    public List<BankruptcyGeneralModel> ContributedAssets { get; set; } = [];
    
    [ProtoMember(210)]
    public bool? IsCreditorPayments { get; set; }
    [ProtoMember(211)]
    public List<BankruptcyGeneralModel> CreditorPayments { get; set; } = [];
    
    // Companies, Businesses and Trusts
    [ProtoMember(220)]
    public bool? IsBusiness { get; set; }
    /// <summary>
    /// Businesses, companies and trusts share BusinessInterestsModel, so only the list an entry
    /// sits in tells which kind it is.
    /// </summary>
    [ProtoMember(221)]
    public List<BusinessInterestsModel> Businesses { get; set; } = [];
    
    [ProtoMember(222)]
    public bool? IsCompany { get; set; }
    [ProtoMember(223)]
    public List<BusinessInterestsModel> Companies { get; set; } = [];
    
    [ProtoMember(224)]
    public bool? IsTrust { get; set; }
    [ProtoMember(225)]
    public List<BusinessInterestsModel> Trusts { get; set; } = [];
    
    // Passport, Registered Vehicles and Other Information
    [ProtoMember(230)]
    public bool? HasPassport { get; set; }
    [ProtoMember(231)]
    public string? PassportNumber { get; set; }
    /// <summary>
    /// Nullable so an unknown expiry stays null rather than defaulting to DateTime.MinValue.
    /// </summary>
    [ProtoMember(232)]
    public DateTime? PassportExpiryDate { get; set; }
    [ProtoMember(233)]
    public string? PassportCountryOfIssue { get; set; }
    
    [ProtoMember(234)]
    public bool? HasVehiclesRegistered { get; set; }
    [ProtoMember(235)]
    public string? VehicleRegistrationNumbers { get; set; }
    
    [ProtoMember(236)]
    public bool? HasPreviousName { get; set; }
    [ProtoMember(237)]
    public string? PreviousFirstName { get; set; }
    [ProtoMember(238)]
    public string? PreviousLastName { get; set; }
    
    [ProtoMember(239)]
    public bool? IsDomesticViolence { get; set; }
    
    /// <summary>
    /// Tag 300 sits far past the last section, which ends at 239, so it cannot collide with numbers
    /// later added to those sections.
    /// </summary>
    [ProtoMember(300)]
    public PropertyModel PreviousPropertyTwo { get; set; } = new PropertyModel();
}

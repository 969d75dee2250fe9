/*
 * Wording and image sources for each debt solution offered at the end of the form. Most options
 * pair an image source, a description and a bullet list; the debt agreement has no image constant.
 * BaseImgAddress is a separate prefix that the other image constants do not use.
 */
using System.Collections.Generic;

namespace Prilaren.Abstractions.Content.ApplicationForm;

public static class YourSolutionContent
{
    // general
    public const string SubmitApplicationFormLoadingMessage = "Please wait while your Application Form details are being processed.";
    /// <summary>
    /// The image constants below hold full addresses and are not built from this prefix, so
    /// changing it leaves them unchanged.
    /// </summary>
    public const string BaseImgAddress = "https://media.example/hubfs/img/";

    // DA
    public const string DADescription = "A Debt Agreement is a legally binding arrangement, offering a structured path out of debt. With this option, you can:";
    /// <summary>
    /// A single shared instance. Changes any caller makes through it are seen by all, so treat it
    /// as read-only.
    /// </summary>
    public static readonly List<string> DADescriptionList =
    [
        "Consolidate your debts into a single, budget-friendly repayment.",
        "Enjoy a pause on all future interest and fees.",
        "Experience relief from creditor pressure and legal action."
    ];

    // IA
    public const string IAImageSrc = "https://media.example/hubfs/img/iStock-1325973516.jpg";
    public const string IADescription = "An Informal Agreement is a flexible, non-binding negotiation with creditors for easier debt management. It offers:";
    public static readonly List<string> IADescriptionList =
    [
        "Streamline your obligations into one manageable payment, aligned with your budget.",
        "Benefit from reduced or zero interest and fees, easing your financial burden.",
        "Advantageously, an Informal Agreement isn't recorded on your credit file, preserving your credit score."
    ];

    // Refinance
    public const string RefinanceImageSrc = "https://media.example/hubfs/img/iStock-1325973516.jpg";
    /// <summary>
    /// Unlike the other descriptions, this one names an outside partner and assumes home ownership
    /// with equity.
    /// </summary>
    public const string RefinanceDescription = "Given you currently own a home and have sufficient equity in the property, our partner Pepper Money can help you absorb your unsecured debts into your mortgage. Refinancing your home loan could be a great solution to:";
    public static readonly List<string> RefinanceDescriptionList =
    [
        "Allow you to access equity in your property",
        "Achieve a better interest rate, address fees and reduce repayments",
        "Simplify your repayment commitments and alleviate stress"
    ];

    // ZALVORO
    public const string ZALVOROImageSrc = "https://media.example/hubfs/img/iStock-1325973516.jpg";
    public const string ZALVORODescription = "Our Temporary Hardship Plan is a simple 3-month repayment solution to provide temporary debt relief when you need it most! Say goodbye to financial stress and take back control of your life with our innovative plan that offers tailored guidance and a holistic approach.";
    /// <summary>
    /// ZALVORO has no bullet points; the list is kept empty so callers can iterate it the same way as
    /// the others.
    /// </summary>
    public static readonly List<string> ZALVORODescriptionList = [];

    // Bankruptcy
    public const string BankruptcyImageSrc = "https://media.example/hubfs/img/iStock-1224139129.jpg";
    public const string BankruptcyDescription = "Bankruptcy generally lasts 3 years, can release you from obligations to repay unsecured debts and provide you with a fresh start. Our Bankruptcy experts to review your details and contact you to discuss exactly how Bankruptcy would work for you.";
    public static readonly List<string> BankruptcyDescriptionList =
    [
        "Generally, lasts 3 years and 1 day",
        "Can release you from most debt and stop collection action",
        "Provide instant relief and allow you to make a fresh start"
    ];

    /// <summary>
    /// Ends in a colon and carries no reasons of its own.
    /// </summary>
    public const string UnavailableDescription = "Not available due to:";
}

/*
 * Maps page routes to URL segments, tab labels, icons and badges, and decides which pages a
 * signed-in user may open from their roles and stored application state. HasAccessTo sends each
 * gated route to its own HasAccessTo check, and most of those checks start from HasPermission,
 * where the debtor role is also met by admins. GetSubTabRoutes builds the tab list by passing
 * candidate routes through the same HasAccessTo rules, so tab visibility and page access cannot
 * drift apart. A route with no destination or description throws, while a route with no icon only
 * logs and yields an empty string.
 */
using System.Security.Claims;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Forms;
using Jacko1394.Extensions;


namespace Prilaren.Abstractions.Extensions;

public static class UserRoutingExtensions
{
    /// <summary>
    /// Returns the relative URL segment for a route. A route left out of this switch throws
    /// NotImplementedException when the call is made, so each new PageRoutes value needs a case
    /// here before anything navigates to it.
    /// </summary>
    public static string GetDestination(this PageRoutes page)
    {
        return page switch
        {
            PageRoutes.SetupLogin                => "setup-login",
            PageRoutes.Login                     => "login",
            PageRoutes.Forgot                    => "forgot",
            PageRoutes.ApplicationForm           => "online-application-form",
            PageRoutes.BankruptcyForm            => "additional-questions",
            PageRoutes.Upload                    => "upload",
            PageRoutes.DirectDebitDetails        => "direct-debit-details",
            PageRoutes.Progress                  => "progress",
            PageRoutes.Summary                   => "summary",
            PageRoutes.Creditors                 => "creditors",
            PageRoutes.Payments                  => "payments",
            PageRoutes.Account                   => "account",
            PageRoutes.PreAccount                => "preaccount",
            PageRoutes.Rewards                   => "rewards",
            PageRoutes.Search                    => "admin/search",
            PageRoutes.Analytics                 => "analytics",
            PageRoutes.Calculators               => "calculators",
            PageRoutes.Engagement                => "engagement",
            PageRoutes.DaDebtors                 => "debt-agreements",
            PageRoutes.IaDebtors                 => "informal-agreements",
            PageRoutes.ZalvoroDebtors                => "temporary-hardship-plans",
            PageRoutes.CreditorAccount           => "manageaccount",
            PageRoutes.DebtorSummary             => "debtor-summary",
            PageRoutes.CreditorFaqs              => "tools-tips-faq",
            PageRoutes.Faq                       => "faq",
            PageRoutes.PaymentTermsAndConditions => "payment-terms-and-conditions",
            PageRoutes.Messages                  => "inbox",
            _                                    => throw new NotImplementedException($"{page} does not have an implemented destination.")
        };
    }

    /// <summary>
    /// Asking for "debtor" also passes for users in the "admin" role, so admins clear every debtor
    /// gate below. Any other role string, including "admin" itself, is matched exactly against the
    /// principal's roles.
    /// </summary>
    public static bool HasPermission(this ClaimsPrincipal user, string role)
    {
        if (role == "debtor")
        {
            return user.IsInRole("debtor") || user.IsInRole("admin");
        }

        return user.IsInRole(role);
    }
    /// <summary>
    /// Only routes with a case here are gated. Routes with no case, such as Login, Account, Search
    /// or Messages, fall to the default arm and are always allowed, so a new restricted page must
    /// be added to this switch.
    /// </summary>
    public static bool HasAccessTo(this PageRoutes pageRoute, ClaimsPrincipal user, ReviveDataStoreDto store)
    {
        return pageRoute switch
        {
            PageRoutes.ApplicationForm    => HasAccessToApplicationForm(user, store),
            PageRoutes.BankruptcyForm     => HasAccessToBankruptcyForm(user, store),
            PageRoutes.Upload             => HasAccessToUpload(user, store),
            PageRoutes.Progress           => HasAccessToProgress(user),
            PageRoutes.Summary            => HasAccessToSummary(user, store),
            PageRoutes.Calculators        => HasAccessToCalculators(user, store),
            PageRoutes.Rewards            => HasAccessToRewards(user, store),
            PageRoutes.Creditors          => HasAccessToCreditors(user, store),
            PageRoutes.Payments           => HasAccessToPayments(user, store),
            PageRoutes.Faq                => HasAccessToFaq(user, store),
            PageRoutes.PaymentTermsAndConditions => HasAccessToPaymentTermsAndConditions(user, store),
            PageRoutes.DirectDebitDetails => HasAccessToDirectDebitDetails(user, store),
            _                             => true
        };
    }

    /// <summary>
    /// Superusers pass for any tenant. Debtors and admins pass only when the store's tenant is not
    /// GarraVio.DS, and everyone else is refused.
    /// </summary>
    public static bool HasAccessToApplicationForm(ClaimsPrincipal user, ReviveDataStoreDto store)
    {
        // superuser permission
        if (user.IsInRole("superuser"))
            return true;

        // debtor permission
        if (user.HasPermission("debtor") && store.Tenant != GarraVio.DS)
            return true;

        return false;
    }
    /// <summary>
    /// Needs the debtor permission, a tenant other than GarraVio.DS and Bankruptcy as the selected
    /// solution. Unlike the application form, superusers get no separate pass here.
    /// </summary>
    public static bool HasAccessToBankruptcyForm(ClaimsPrincipal user, ReviveDataStoreDto store)
    {
        // debtor permission
        if (user.HasPermission("debtor") && store.Tenant != GarraVio.DS)
            if (store.FormData.SelectedSolution == ReviveSuggestion.Bankruptcy)
                return true;

        return false;
    }
    public static bool HasAccessToUpload(ClaimsPrincipal user, ReviveDataStoreDto store)
    {
        // debtor permission
        if (user.HasPermission("debtor"))
        {
            // Upload is closed to the GarraVio.DS tenant even for debtors and admins.
            if (store.Tenant != GarraVio.DS)
            {
                // Applicants who did not pick Bankruptcy go straight on. Bankruptcy applicants
                // also need a submitted bankruptcy form, and a null BankruptcyForm counts as not
                // submitted through the null-coalescing false.
                if (store.FormData.SelectedSolution != ReviveSuggestion.Bankruptcy || (store.BankruptcyForm?.IsSubmit ?? false))
                {
                    // The last gate hands the folder status to GetByOrder against
                    // UploadingDocuments with isGreaterThan false and isEqualTo true. The payment
                    // terms check uses the same stage but sets isGreaterThan to true.
                    if (store.CurrentFolderStatus.GetByOrder(Progress.UploadingDocuments, isGreaterThan: false, isEqualTo: true))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }
    /// <summary>
    /// Depends only on the role and never reads the store, so debtors and admins can open Progress
    /// whatever state the application is in.
    /// </summary>
    public static bool HasAccessToProgress(ClaimsPrincipal user)
    {
        // debtor permission
        if (user.HasPermission("debtor"))
            return true;

        return false;
    }
    /// <summary>
    /// Summary, Calculators, Rewards, Creditors, Payments and Faq all use the same rule: the debtor
    /// permission plus IsPreActive being false. A pre-active store therefore hides all six.
    /// </summary>
    public static bool HasAccessToSummary(ClaimsPrincipal user, ReviveDataStoreDto store)
    {
        // debtor permission
        if (user.HasPermission("debtor"))
            if (store.IsPreActive == false)
                return true;

        return false;
    }
    public static bool HasAccessToCalculators(ClaimsPrincipal user, ReviveDataStoreDto store)
    {
        // debtor permission
        if (user.HasPermission("debtor"))
            if (store.IsPreActive == false)
                return true;

        return false;
    }
    public static bool HasAccessToRewards(ClaimsPrincipal user, ReviveDataStoreDto store)
    {
        // debtor permission
        if (user.HasPermission("debtor"))
            if (store.IsPreActive == false)
                return true;

        return false;
    }
    public static bool HasAccessToCreditors(ClaimsPrincipal user, ReviveDataStoreDto store)
    {
        // debtor permission
        if (user.HasPermission("debtor"))
            if (store.IsPreActive == false)
                return true;

        return false;
    }
    public static bool HasAccessToPayments(ClaimsPrincipal user, ReviveDataStoreDto store)
    {
        // debtor permission
        if (user.HasPermission("debtor"))
            if (store.IsPreActive == false)
                return true;

        return false;
    }
    public static bool HasAccessToFaq(ClaimsPrincipal user, ReviveDataStoreDto store)
    {
        // debtor permission
        if (user.HasPermission("debtor"))
            if (store.IsPreActive == false)
                return true;

        return false;
    }
    /// <summary>
    /// Requires the debtor permission, STHA as the default solution rather than the selected one
    /// tested elsewhere, and a GetByOrder check of the folder status against UploadingDocuments
    /// with both flags set to true.
    /// </summary>
    public static bool HasAccessToPaymentTermsAndConditions(ClaimsPrincipal user, ReviveDataStoreDto store)
    {
        // debtor permission
        if (user.HasPermission("debtor") && store.FormData.DefaultSolution == ReviveSuggestion.STHA && store.CurrentFolderStatus.GetByOrder(Progress.UploadingDocuments, isGreaterThan: true, isEqualTo: true))
            return true;

        return false;
    }

    /// <summary>
    /// Requires the debtor permission, the ZALVORORelease2Payments feature flag and a folder status
    /// of exactly AuthorizeConfirm. It also needs no envelopes: a null AnnatureEnvelopes gives a
    /// null Count, which passes the same way as an empty list.
    /// </summary>
    public static bool HasAccessToDirectDebitDetails(ClaimsPrincipal user, ReviveDataStoreDto store)
    {
        // debtor permission
        if (user.HasPermission("debtor") && store.Features.ZALVORORelease2Payments && store.CurrentFolderStatus == Progress.AuthorizeConfirm && store.AnnatureEnvelopes?.Count is null or 0)
            return true;

        return false;
    }

    /// <summary>
    /// Gives each tab its label. It has fewer cases than GetDestination, so routes such as Login,
    /// Search or CreditorAccount throw here. Account and PreAccount share the label "Account".
    /// </summary>
    public static string GetDescription(this PageRoutes tab)
    {
        return tab switch
        {
            PageRoutes.ApplicationForm => "Application",
            PageRoutes.BankruptcyForm => "Bankruptcy",
            PageRoutes.Upload => "Supporting Documents",
            PageRoutes.DirectDebitDetails => "Direct Debit Details",
            PageRoutes.Progress => "Progress Tracker",
            PageRoutes.Calculators => "Calculators",
            PageRoutes.Creditors => "Creditors",
            PageRoutes.Summary => "Details",
            PageRoutes.Payments => "Payments",
            PageRoutes.Rewards => "Rewards",
            PageRoutes.Faq => "Faq",
            PageRoutes.PaymentTermsAndConditions => "Payment T&Cs",
            PageRoutes.Account => "Account",
            PageRoutes.PreAccount => "Account",
            PageRoutes.Messages => "Inbox",
            _ => throw new NotImplementedException($"Main Customer tab has not been gived a description yet.")
        };
    }

    /// <summary>
    /// Only Summary gets a state-dependent heading: a selected STHA solution gives "Your Plan" and
    /// any other solution gives "My Agreement". Every other tab falls back to GetDescription and
    /// throws for the same unlabelled routes.
    /// </summary>
    public static string GetMainDescription(this PageRoutes tab, ReviveDataStoreDto store)
    {
        if (tab == PageRoutes.Summary)
        {
            return store.FormData.SelectedSolution == ReviveSuggestion.STHA ? "Your Plan" : "My Agreement";
        }
        return tab.GetDescription();
    }
    /// <summary>
    /// isComplete only changes the ApplicationForm icon, swapping it for the shield-check icon. A
    /// route with no icon does not throw; it goes through StringNotFound and gets an empty class
    /// string.
    /// </summary>
    public static string GetIcon(this PageRoutes tab, bool isComplete = false)
    {
        return tab switch
        {
            PageRoutes.ApplicationForm => isComplete ? "fa-duotone fa-shield-check" : "fa-solid fa-user",
            PageRoutes.Upload => "fa-duotone fa-file-arrow-up",
            PageRoutes.Calculators => "fa-duotone fa-calculator-simple",
            PageRoutes.Payments => "fa-duotone fa-money-check-dollar",
            PageRoutes.BankruptcyForm => "fa-solid fa-building-columns",
            PageRoutes.Progress => "fa-duotone fa-list-check",
            PageRoutes.Summary => "fa-duotone fa-file-circle-info",
            PageRoutes.Creditors => "fa-duotone fa-credit-card",
            PageRoutes.Rewards => "fa-duotone fa-gift-card",
            PageRoutes.Faq => "fa-duotone fa-message-question",
            PageRoutes.PaymentTermsAndConditions => "fa-duotone fa-file-signature",
            PageRoutes.Account => "fa-duotone fa-user-shield",
            PageRoutes.PreAccount => "fa-duotone fa-user-shield",
            PageRoutes.Messages => "fa-duotone fa-inbox",
            _ => StringNotFound($"Page Route {tab} has not been given an Icon yet.")
        };
    }

    /// <summary>
    /// Logs the message to the console and returns string.Empty, so a switch arm can go on with a
    /// value instead of throwing.
    /// </summary>
    static string StringNotFound(string errorMessage)
    {
        Console.WriteLine(errorMessage);
        return string.Empty;
    }

    /// <summary>
    /// Only Rewards can show a badge: it shows "1" when check is false and nothing when check is
    /// true. Every other route returns null.
    /// </summary>
    public static string? CustomerTabBadge(this PageRoutes pageRoute, bool check)
    {
        return pageRoute switch
        {
            PageRoutes.Rewards => check ? null : "1",
            _ => null
        };
    }

    /// <summary>
    /// Builds the sub-tabs in display order. Candidates are added in a fixed sequence, and each one
    /// is kept only if its HasAccessTo check passes, so the list may come back shorter or empty.
    /// </summary>
    public static List<PageRoutes> GetSubTabRoutes(this ClaimsPrincipal user, ReviveDataStoreDto store)
    {
        List<PageRoutes> tabList = [];

        // The local helper captures user, store and tabList, so every candidate passes the same
        // access rule that guards direct navigation.
        void AddTabIfAccessible(PageRoutes pageRoute)
        {
            if (pageRoute.HasAccessTo(user, store))
            {
                tabList.Add(pageRoute);
            }
        }

        // A pre-active store returns an empty list.
        if (!store.IsPreActive)
        {
            AddTabIfAccessible(PageRoutes.Summary);

            // An STHA plan that is not yet Active is offered Summary, ApplicationForm, Upload and
            // Faq. For example, STHA with status UploadingDocuments gets those four candidates,
            // and each is still filtered by its own check.
            if (store.FormData.SelectedSolution == ReviveSuggestion.STHA && store.CurrentFolderStatus != Progress.Active)
            {
                AddTabIfAccessible(PageRoutes.ApplicationForm);
                AddTabIfAccessible(PageRoutes.Upload);
                AddTabIfAccessible(PageRoutes.Faq);
            }
            else
            {
                // In this branch the application form is offered only to admins. It still goes
                // through HasAccessToApplicationForm, which admins pass unless the tenant is
                // GarraVio.DS.
                if (user.IsInRole("admin"))
                    AddTabIfAccessible(PageRoutes.ApplicationForm);

                AddTabIfAccessible(PageRoutes.Creditors);
                AddTabIfAccessible(PageRoutes.Payments);
            }
        }

        return tabList;
    }
}

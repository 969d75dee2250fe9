/*
 * Sets up dependency injection for a Blazor portal client and supplies display helpers for its
 * pages. ConfigureBlazorServices checks the backend URL, registers analytics, error reporting,
 * authentication, view models, MudBlazor settings and theme, an HttpClient, local storage, logging
 * and Fluxor, and calls AddReviveGrpcServices with the same URL to build a gRPC-Web channel. One
 * RaygunClient and one ReviveDataStoreDto are created up front and shared by their registrations
 * and the logging provider. The remaining extension methods map status, outcome, response and
 * solution enums to icons, colours and text, colour ApexCharts options from one palette, and build
 * the tab list from the store's state.
 */
using ApexCharts;
using Blazor.Analytics;
using Blazored.LocalStorage;
using Prilaren.Abstractions;
using Prilaren.Abstractions.Constants;
using Prilaren.Abstractions.Creditor;
using Prilaren.Abstractions.Creditor.ZALVORO;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Forms;
using Prilaren.Client.Interfaces;
using Prilaren.Client.Portal.FormViewModels;
using Prilaren.Client.Portal.Services;
using Prilaren.Client.Portal.ViewModels;
using Prilaren.Client.Services;
using Prilaren.Client.ViewModels;
using Fluxor;
using Fluxor.Blazor.Web.Middlewares.Routing;
using Grpc.Net.Client;
using Grpc.Net.Client.Web;
using Jacko1394.Csv;
using Jacko1394.Extensions;
using Jacko1394.Json;
using Jacko1394.Protobuf;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Mindscape.Raygun4Net;
using MudBlazor;
using MudBlazor.Services;
using BreadcrumbItem = MudBlazor.BreadcrumbItem;
using Color = MudBlazor.Color;

namespace Prilaren.Client.Portal;

public static class PortalModelExtensions
{
    /// <summary>
    /// Two footer links, each holding display text followed by its target URL.
    /// </summary>
    public static readonly List<BreadcrumbItem> PrivacyTermsLinks =
    [
        new("Privacy Policy", "https://portal-provider.example/privacy-policy/"),
        new("Terms of Use", "https://portal-provider.example/terms-of-use-online-portal-service/")
    ];

    public static IServiceCollection ConfigureBlazorServices(this IServiceCollection services, IConfiguration config,
        ReviveConfig reviveConfig)
    {
        // A missing BackendUrl throws before any service is registered, so a bad configuration
        // fails at startup rather than at the first request.
        var backendUrl = reviveConfig.BackendUrl ?? throw new ArgumentNullException(nameof(ReviveConfig.BackendUrl));

        Console.WriteLine($"ReviveConfig: {reviveConfig.ToJson()}");

        services.AddSingleton(reviveConfig);

        var gaApiKey = config["GoogleAnalytics:ApiKey"];

        services.AddGoogleAnalytics(gaApiKey);

        var apiKey = config["RaygunSettings:ApiKey"];

        var raygunSettings = new RaygunSettings { ApiKey = apiKey };

        // One RaygunClient is built here and reused both by the scoped registration below and by
        // the logging provider.
        var logger = new RaygunClient(raygunSettings);

        // The factory returns the same captured instance, so every scope gets this one client
        // despite the scoped lifetime.
        services.AddScoped(sp => logger);

        services.AddSingleton<ReviveAuthProvider>();
        // Resolves to the ReviveAuthProvider singleton, so the JWT store and the authentication
        // state provider registered later are that same object.
        services.AddSingleton<IJwtStore>(x => x.GetRequiredService<ReviveAuthProvider>());

        services.AddSingleton<EventAggregator>();

        services
            .AddTransient<ICredentialService, CredentialService>()
            .AddTransient<IJavascriptService, JavascriptService>()
            .AddTransient<IApplicationService, ApplicationService>();

        // These view models are transient, so each injection gets a new instance and no state
        // carries over between components.
        services.AddTransient<RepaymentCalculatorViewModel>();
        services.AddTransient<EngagementViewModel>();
        services.AddTransient<AdaisViewModel>();
        services.AddTransient<AdaViewModel>();
        services.AddTransient<IasViewModel>();
        services.AddTransient<SmsViewModel>();
        services.AddTransient<DsViewModel>();
        services.AddTransient<SetupTwoFactorViewModel>();
        services.AddTransient<LoginViewModel>();
        services.AddTransient<ForgotViewModel>();
        services.AddTransient<ResetViewModel>();
        services.AddTransient<MenuViewModel>();

        services.AddOptions();
        services.AddAuthorizationCore();
        services.AddCascadingAuthenticationState();
        // Points Blazor's authorization at ReviveAuthProvider; without this mapping AuthorizeView
        // and cascading auth state would have no provider.
        services.AddSingleton<AuthenticationStateProvider>(x => x.GetRequiredService<ReviveAuthProvider>());

        services.AddMudServices(c =>
        {
            c.SnackbarConfiguration.PositionClass = "mud-snackbar-location-bottom-center";

            c.SnackbarConfiguration.PreventDuplicates = true;

            c.SnackbarConfiguration.NewestOnTop = false;

            c.SnackbarConfiguration.ShowCloseIcon = true;

            // Durations are in milliseconds: a snackbar stays 15 seconds, takes 0.2 seconds to
            // appear and 2 seconds to fade out.
            c.SnackbarConfiguration.VisibleStateDuration = 15000;

            c.SnackbarConfiguration.HideTransitionDuration = 2000;

            c.SnackbarConfiguration.ShowTransitionDuration = 200;

            c.SnackbarConfiguration.SnackbarVariant = Variant.Filled;
        });

        // A single theme instance; Primary and Success share one colour, as do Background and
        // Secondary.
        services.AddSingleton(new MudTheme
        {

            PaletteLight = new PaletteLight()
            {
                Black = "#000000",
                White = "#ffffff",

                Background = "#27387d",
                Primary = "#00ab90",
                PrimaryLighten = "#57ddc0",
                PrimaryDarken = "#007b63",
                Secondary = "#27387d",
                SecondaryLighten = "#5962ad",
                SecondaryDarken = "#001350",
                SecondaryContrastText = "#fcdf7e",
                Tertiary = "#fcdf7e",
                TertiaryLighten = "#ffffaf",
                TertiaryDarken = "#c7ad4f",
                TertiaryContrastText = "#27387d",
                Info = "#109fda",
                InfoLighten = "#64d0ff",
                InfoDarken = "#0071a8",
                Success = "#00ab90",
                Warning = "#f2994b",
                WarningLighten = "#ffca7a",
                WarningDarken = "#bb6a1c",
                Error = "#f25244",
                ActionDefault = "#109fda",
                BackgroundGray = "#cccccc",

                TableHover = "#eaf9ff",
                Divider = "#cccccc",

                AppbarBackground = "#ffffff",
                AppbarText = "#414141",

            },
            LayoutProperties = new LayoutProperties
            {
                DrawerWidthLeft = "260px",
                DefaultBorderRadius = "10px"
            }
        });

        var client = new HttpClient { BaseAddress = new Uri(backendUrl) };
        // As with the Raygun client, the factory hands every scope this one HttpClient, whose base
        // address is the backend URL.
        services.AddScoped(sp => client);

        services.AddBlazoredLocalStorage();

        // One store object is registered as a singleton and also passed to the logger provider, so
        // both read the same data.
        var store = new ReviveDataStoreDto();



        services.AddReviveGrpcServices(backendUrl);

        services.AddSingleton(store);
        services.AddTransient<AllServices>();
        services.AddTransient<UserManager>();


        services.AddTransient<AccountViewModel>();

        services.AddLogging(logging => { logging.AddProvider(new ReviveBlazorLoggerProvider(logger, store)); });

        // Fluxor discovers its features, reducers and effects by scanning the assembly that
        // contains Program.
        services.AddFluxor(options => { options.ScanAssemblies(typeof(Program).Assembly); });

        return services;
    }

    public static void AddReviveGrpcServices(this IServiceCollection services, string backendUrl)
    {
        services.AddTransient<JwtHandler>();

        // Each scope builds its own channel with a new JwtHandler; the handler needs an
        // InnerHandler set before it can send, so the HttpClientHandler is attached before the
        // channel is created.
        services.AddScoped(sp =>
        {
            var handler = sp.GetRequiredService<JwtHandler>();
            handler.InnerHandler = new HttpClientHandler();

            return GrpcChannel.ForAddress(backendUrl, new GrpcChannelOptions
            {
                HttpHandler = new GrpcWebHandler(GrpcWebMode.GrpcWeb, handler),
                MaxReceiveMessageSize = 52428800,
                MaxSendMessageSize = 52428800
            });
        });

        #region Grpc clients

        // Each call registers a client interface; all of them resolve against the scoped channel
        // above.
        services.AddGrpcService<IAccountClient>();

        services.AddGrpcService<ICreditorClient>();
        services.AddGrpcService<IComplianceCient>();
        services.AddGrpcService<IAdminClient>();
        services.AddGrpcService<ISuperClient>();

        services.AddGrpcService<IAppformClient>();

        services.AddGrpcService<ILettersOfAuthorityClient>();

        #endregion
    }

    /// <summary>
    /// Returns the first claim whose type matches key, or null when the user has no such claim.
    /// </summary>
    public static string TryGetClaimValue(this AuthenticationState context, string key)
    {
        return context.User.Claims.FirstOrDefault(x => x.Type == key)?.Value;
    }

    /// <summary>
    /// Returns an empty string for states other than Current and Past, so callers should
    /// expect no icon.
    /// </summary>
    public static string GetIcon(this StatusDto status)
    {
        return status.State switch
        {
            State.Current => "fa-duotone fa-circle-exclamation",
            State.Past => "fa-duotone fa-check",
            _ => string.Empty
        };
    }

    /// <summary>
    /// Only Current gets the Info colour; every other state, Past included, uses Secondary.
    /// </summary>
    public static Color GetTextColour(this StatusDto status)
    {
        return status.State == State.Current ? Color.Info : Color.Secondary;
    }

    /// <summary>
    /// Unlike GetTextColour, Past has its own colour here (Primary), so a finished step's dot
    /// differs from its text colour.
    /// </summary>
    public static Color GetDotColour(this StatusDto status)
    {
        return status.State switch
        {
            State.Current => Color.Info,
            State.Past => Color.Primary,
            _ => Color.Secondary
        };
    }

    /// <summary>
    /// Only Accepted is highlighted with Warning and only the two Incorrect outcomes use Secondary;
    /// every other outcome, including unlisted values, falls back to Primary.
    /// </summary>
    public static Color GetColor(this Outcome outcome) =>
        outcome switch
        {
            Outcome.Accepted => Color.Warning,
            Outcome.Sent => Color.Primary,
            Outcome.Taken => Color.Primary,
            Outcome.NoResponse => Color.Primary,
            Outcome.Pending => Color.Primary,
            Outcome.Rejected => Color.Primary,
            Outcome.Incorrect => Color.Secondary,
            Outcome.IncorrectinBulk => Color.Secondary,
            _ => Color.Primary
        };

    /// <summary>
    /// Colours are applied to series in order, so the first series gets the first colour and later
    /// series take the next ones.
    /// </summary>
    public static readonly List<string> ChartPalette =
        [
            "#00ab90",
            "#27387d",
            "#fcdf7e",
            "#109fda"
        ];

    /// <summary>
    /// Fill, Markers, DataLabels and Tooltip are replaced with new objects, which drops any
    /// settings already on them. Stroke is only replaced when strokeEnabled is false; otherwise it
    /// is left unchanged.
    /// </summary>
    public static void SetColorOptions(this ApexChartOptions<ChartPoint> chartOption, bool strokeEnabled)
    {
        chartOption.Fill = new Fill
        {
            Colors = ChartPalette
        };
        chartOption.Markers = new Markers
        {
            Colors = ChartPalette
        };
        chartOption.DataLabels = new DataLabels
        {
            Style = new DataLabelsStyle
            {
                Colors = ChartPalette
            }
        };
        chartOption.Tooltip = new Tooltip
        {
            Marker = new TooltipMarker
            {
                FillColors = ChartPalette
            }
        };

        chartOption.Colors = ChartPalette;
        if (!strokeEnabled)
        {
            chartOption.Stroke = new Stroke
            {
                Show = false
            };
        }
    }

    /// <summary>
    /// A NoResponse, or a proposal with no response recorded yet (None), counts as Pending only
    /// while the deadline date is still ahead of today's local date; on the deadline day itself it
    /// already reads No Response.
    /// </summary>
    public static (string ResponseText, string Colour, string Icon) DisplayOutcomeStatus(
        this ProposalResponseType response, DateTime? deadline = null) => response switch
        {
            ProposalResponseType.Accepted => ("Accepted", "accepted outcome", "fa-solid fa-circle-check"),
            ProposalResponseType.Rejected => ("Rejected", "rejected outcome", "fa-solid fa-circle-xmark"),
            ProposalResponseType.DidntVote or ProposalResponseType.None when deadline != null && deadline.Value.Date > DateTime.Now.Date =>
                ("Pending", "pending outcome", "fa-solid fa-arrows-rotate"),
            ProposalResponseType.DidntVote or ProposalResponseType.None =>
                ("No Response", "no-response outcome", "fa-solid fa-circle-xmark"),
            ProposalResponseType.NotLegal =>
                ("No Response", "rejected outcome", "fa-solid fa-diamond-exclamation"),
            ProposalResponseType.WrongCreditor =>
                ("Incorrect", "rejected outcome", "fa-solid fa-diamond-exclamation"),

            _ => ("Unknown Status", "rejected outcome", "fa-solid fa-diamond-exclamation")
        };

    /// <summary>
    /// Proposed is the only solution shown in Error colour and ACCLegacy the only one in Warning.
    /// Unlisted values fall back to Default.
    /// </summary>
    public static Color GetSolutionColor(this ReviveSuggestion solution) => solution switch
    {
        ReviveSuggestion.PatientPromise => Color.Primary,
        ReviveSuggestion.ACCLegacy => Color.Warning,
        ReviveSuggestion.WaitingPeriodEnded => Color.Default,
        ReviveSuggestion.ACCFinalAmount => Color.Secondary,
        ReviveSuggestion.Proposable => Color.Secondary,
        ReviveSuggestion.Proposed => Color.Error,
        ReviveSuggestion.Post => Color.Default,
        ReviveSuggestion.SMS => Color.Default,
        _ => Color.Default
    };

    /// <summary>
    /// Tabs appear in the order they are added, and each one is kept only when HasAccessTo allows
    /// it for this user and store. For example, an active user whose selected solution is Proposed
    /// and who can reach every route gets Summary, Upload, Messages, Account.
    /// </summary>
    public static List<PageRoutes> GetTabBarList(this System.Security.Claims.ClaimsPrincipal user, ReviveDataStoreDto store)
    {
        var tabList = new List<PageRoutes>();

        void AddTabIfAccessible(PageRoutes pageRoute)
        {
            if (pageRoute.HasAccessTo(user, store))
            {
                tabList.Add(pageRoute);
            }
        }

        // Pre-active and active users see separate tab sets; Upload is the only route that can
        // appear in both.
        if (store.IsPreActive)
        {
            AddTabIfAccessible(PageRoutes.ApplicationForm);
            AddTabIfAccessible(PageRoutes.PreAccount);
            AddTabIfAccessible(PageRoutes.Calculators);
            // Debits appears only while the ZALVORORelease2Payments feature flag is on.
            if (store.Features.ZALVORORelease2Payments)
            {
                AddTabIfAccessible(PageRoutes.DirectDebitDetails);
            }
            AddTabIfAccessible(PageRoutes.Upload);
        }
        else
        {
            AddTabIfAccessible(PageRoutes.Summary);
            // For active users, Upload is offered only while the selected solution is Proposed.
            if (store.FormData.SelectedSolution == ReviveSuggestion.Proposed)
            {
                AddTabIfAccessible(PageRoutes.Upload);
            }
            AddTabIfAccessible(PageRoutes.Messages);
            AddTabIfAccessible(PageRoutes.Account);
        }

        return tabList;
    }
}

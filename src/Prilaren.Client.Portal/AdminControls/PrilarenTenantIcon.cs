/*
 * Renders a MudBlazor icon for a tenant and builds an Id string from the tenant name and the
 * content and field ids. OnParametersSet rebuilds Id on every parameter update, so it follows the
 * current Tenant, CntId and ClnFldId.
 */
using Prilaren.Abstractions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using MudBlazor;

namespace Prilaren.Client.Portal.AdminControls;

public partial class PrilarenTenantIcon : MudIcon
{
    private const string TenantLogoSvg = "<svg version=\"1.1\" id=\"Layer_1\" xmlns=\"http://www.w3.org/2000/svg\" xmlns:xlink=\"http://www.w3.org/1999/xlink\" x=\"0px\"\n    y=\"0px\" enable-background=\"new 0 0 192 192\" xml:space=\"preserve\" viewBox=\"28.98 29.61 135.34 135.58\">\n    <path fill=\"#05AB91\" opacity=\"1.000000\" stroke=\"none\"\n        d=\" M35.235252,82.681969  &#9;C30.779028,75.376907 28.881859,67.792435 28.998459,59.598984  &#9;C29.135489,49.969845 29.030560,40.337265 29.030560,29.802536  &#9;C31.326244,29.802536 33.390640,29.802538 35.455032,29.802538  &#9;C43.440510,29.802536 51.425983,29.802044 59.411461,29.802628  &#9;C80.555359,29.804174 94.379013,43.384533 94.615814,64.528854  &#9;C94.733025,74.995415 94.636177,85.464378 94.636177,95.998558  &#9;C94.474609,96.180092 94.252686,96.642944 94.038841,96.639244  &#9;C79.224068,96.382576 64.024086,100.022499 49.779621,94.041206  &#9;C44.398701,91.781746 40.179085,86.756630 35.235252,82.681969  z\" />\n    <path fill=\"#27387D\" opacity=\"1.000000\" stroke=\"none\"\n        d=\" M110.081841,39.038494  &#9;C118.249817,32.356964 127.204521,29.232298 137.487442,29.642464  &#9;C145.097260,29.946001 152.727615,29.808723 160.347626,29.738974  &#9;C162.610764,29.718258 164.405380,29.924105 164.315720,32.752808  &#9;C163.916367,45.354069 164.460815,58.079811 162.844940,70.524345  &#9;C160.760605,86.576500 144.429199,98.187683 128.314896,97.285835  &#9;C119.074959,96.768707 109.782379,97.192139 100.603065,97.192139  &#9;C100.603065,83.092995 99.699554,69.469986 101.022446,56.066711  &#9;C101.597458,50.240780 106.749153,44.866566 110.081841,39.038494  z\" />\n    <path fill=\"#05AB91\" opacity=\"1.000000\" stroke=\"none\"\n        d=\" M37.037781,115.068741  &#9;C44.264206,106.850693 53.056519,102.976692 63.664413,103.060364  &#9;C72.829445,103.132675 81.995987,103.066689 91.161400,102.999184  &#9;C93.392265,102.982758 95.084663,103.164940 94.999535,106.116264  &#9;C94.721298,115.762398 95.116501,125.460152 94.265610,135.050461  &#9;C92.783882,151.750824 79.017517,164.409958 62.359772,164.936630  &#9;C52.704891,165.241913 43.034779,165.236160 33.376389,165.076263  &#9;C31.923857,165.052200 29.264112,163.438217 29.249159,162.525528  &#9;C29.085636,152.546371 28.506554,142.452423 29.785673,132.616623  &#9;C30.559994,126.662483 34.388393,121.105515 37.037781,115.068741  z\" />\n</svg>";

    [Inject]
    private IWebAssemblyHostEnvironment env { get; set; }

    [Parameter]
    public GarraVio Tenant { get; set; }

    [Parameter]
    public int? CntId { get; set; }

    /// <summary>
    /// Only a positive value adds the ClnFld suffix to Id.
    /// </summary>
    [Parameter]
    public int? ClnFldId { get; set; }

    /// <summary>
    /// Starts empty and stays empty until OnParametersSet first runs.
    /// </summary>
    private string Id = string.Empty;

    protected override void OnParametersSet()
    {
        // ClnFldId > 0 is a lifted comparison on int?, so a null, zero or negative value takes the
        // short form. For example, if the tenant name is N, CntId is 5 and ClnFldId is 7, Id is
        // "N:5 ClnFld:7". If ClnFldId is null, Id is "N:5". A null CntId interpolates as empty,
        // which gives "N:".
        Id = ClnFldId > 0 
            ? $"{ReviveConstants.GetNewTenantName(Tenant, !env.IsProduction())}:{CntId} ClnFld:{ClnFldId}"
            : $"{ReviveConstants.GetNewTenantName(Tenant, !env.IsProduction())}:{CntId}";
    }
}

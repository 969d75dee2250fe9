/*
 * Reuses the IasViewModel behaviour, with TenantContext fixed to GarraVio.ADAIS.
 */
using Prilaren.Abstractions;
using Prilaren.Client.Services;

namespace Prilaren.Client.Portal.ViewModels;

public class AdaisViewModel(AllServices services) : IasViewModel(services)
{
    public override GarraVio TenantContext => GarraVio.ADAIS;
}

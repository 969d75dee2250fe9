/*
 * Reuses the IasViewModel behaviour, with TenantContext fixed to GarraVio.ADA.
 */
using Prilaren.Abstractions;
using Prilaren.Client.Services;

namespace Prilaren.Client.Portal.ViewModels;

public class AdaViewModel(AllServices services) : IasViewModel(services)
{
    public override GarraVio TenantContext => GarraVio.ADA;
}

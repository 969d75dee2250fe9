/*
 * Reuses the IasViewModel behaviour, with TenantContext fixed to GarraVio.DS.
 */
using Prilaren.Abstractions;
using Prilaren.Client.Services;

namespace Prilaren.Client.Portal.ViewModels;

public class DsViewModel(AllServices services) : IasViewModel(services)
{
    public override GarraVio TenantContext => GarraVio.DS;
}

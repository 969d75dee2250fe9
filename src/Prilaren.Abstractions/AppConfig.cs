using ProtoBuf;

namespace Prilaren.Abstractions
{
	/// <summary>
	/// App configuration. Various properties should be defined for each GarraVio.
	/// </summary>
	[ProtoContract]
	public class AppConfig
	{
		/// <summary>
		/// The revive service's endpoint.
		/// </summary>
		[ProtoMember(1)] public Uri Endpoint { get; init; }

		/// <summary>
		/// Flag to use Azure CLI credentials.
		/// Authentication priority within the reviveservice program:
		/// 1) Azure CLI if UseAzureCliCredential is true; to sign in use `az login --tenant {tenantId}`
		/// 2) DefaultAzureCredential (see https://learn.microsoft.com/en-us/dotnet/api/azure.identity.defaultazurecredential)
		/// </summary>
		[ProtoIgnore] public bool UseAzureCliCredential { get; init; }

		/// <summary>
		/// Application Insights (LogAnalytic) - Azure connection string; Used by Serilog
		/// </summary>
		[ProtoIgnore] public string AzureMonitorConnectionString { get; init; }
	}
}

// Stand-in for the maker's Jacko1394 helper library (no registry serves it): replaces
// Jacko1394.Protobuf's AddGrpcService, which registers a code-first gRPC client made by
// protobuf-net.Grpc on the GrpcChannel that the app registers in DI.

using Grpc.Net.Client;
using Microsoft.Extensions.DependencyInjection;
using ProtoBuf.Grpc.Client;

namespace Jacko1394.Protobuf
{
    public static class GrpcServiceExtensions
    {
        /// <summary>
        /// Registers TService (a code-first service interface) as scoped, created with
        /// CreateGrpcService on the GrpcChannel resolved from the same scope, so the GrpcChannel
        /// must be registered too.
        /// </summary>
        public static IServiceCollection AddGrpcService<TService>(this IServiceCollection services)
            where TService : class
        {
            services.AddScoped(sp => sp.GetRequiredService<GrpcChannel>().CreateGrpcService<TService>());
            return services;
        }
    }
}

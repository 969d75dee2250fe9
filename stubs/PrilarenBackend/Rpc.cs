// Stand-in for the portal's backend server, which is not part of this project: the errors its
// services answer with (the portal shows "StatusCode - message").

using System.Runtime.CompilerServices;
using Grpc.Core;

namespace Prilaren.Backend;

public static class Rpc
{
    public static RpcException Fail(StatusCode code, string message) => new(new Status(code, message));

    /// <summary>For contract members the stand-in does not answer yet.</summary>
    public static RpcException Unimplemented([CallerMemberName] string member = "") =>
        Fail(StatusCode.Unimplemented, $"{member} is not implemented by the stand-in backend yet.");
}

// Stand-in for the portal's backend server, which is not part of this project: a gRPC-web server
// (code-first, protobuf-net.Grpc) answering the portal's contracts from in-memory state loaded
// from seed.json. Run: dotnet run --project stubs/PrilarenBackend (binds to "Urls" in
// appsettings.json). Tests: BackendProgram.Build("--urls", "http://127.0.0.1:0"), StartAsync,
// then read app.Urls for the bound address.

using Prilaren.Abstractions.Dtos;
using Microsoft.AspNetCore.StaticFiles;
using ProtoBuf.Grpc.Server;

namespace Prilaren.Backend;

public static class BackendProgram
{
    public const string CorsPolicy = "portal";

    public static void Main(string[] args) => Build(args).Run();

    /// <summary>
    /// Builds the server, not started. Settings and seed.json are read from the folder of this
    /// assembly; args override settings (for example "--urls", "--SeedFile").
    /// </summary>
    public static WebApplication Build(params string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions
        {
            Args = args,
            ContentRootPath = Path.GetDirectoryName(typeof(BackendProgram).Assembly.Location)
        });
        var config = builder.Configuration;

        var seedFile = Path.Combine(builder.Environment.ContentRootPath, config["SeedFile"] ?? "seed.json");
        var state = BackendState.Load(seedFile);
        var partners = PartnerState.Load(seedFile, state);
        builder.Services.AddSingleton(state);
        builder.Services.AddSingleton(partners);
        builder.Services.AddSingleton<PlanState>();
        builder.Services.AddSingleton<TokenService>();
        builder.Services.AddCodeFirstGrpc();

        var origins = config.GetSection("PortalOrigins").Get<string[]>() ?? ["http://127.0.0.1:5000"];
        builder.Services.AddCors(options => options.AddPolicy(CorsPolicy, policy => policy
            .WithOrigins(origins)
            .AllowAnyHeader()
            .AllowAnyMethod()
            .WithExposedHeaders("grpc-status", "grpc-message", "grpc-encoding", "grpc-accept-encoding")));

        var app = builder.Build();
        app.UseGrpcWeb();
        app.UseCors();
        app.MapGrpcService<AccountService>().EnableGrpcWeb().RequireCors(CorsPolicy);
        app.MapGrpcService<AppformService>().EnableGrpcWeb().RequireCors(CorsPolicy);
        app.MapGrpcService<AdminService>().EnableGrpcWeb().RequireCors(CorsPolicy);
        app.MapGrpcService<SuperService>().EnableGrpcWeb().RequireCors(CorsPolicy);

        // The files the admin pages download (an export's link opens here in a new tab).
        app.MapGet("/exports/{id:guid}", (Guid id) =>
        {
            ExportDto? export;
            lock (state.Sync)
            {
                state.Exports.TryGetValue(id, out export);
            }
            return export is null ? Results.NotFound() : Results.File(export.Data, "text/csv", export.FileName);
        });

        // Stands in for the job dashboard the real server links to: the stand-in's log.
        app.MapGet("/hangfire", () =>
        {
            List<LogDto> logs;
            lock (state.Sync)
            {
                logs = state.Logs.AsEnumerable().Reverse().ToList();
            }
            return Results.Text("Stand-in backend: no scheduled jobs run here. What it recorded, newest first:\n\n"
                + string.Join("\n", logs.Select(l => $"{l.Timestamp:yyyy-MM-dd HH:mm:ss}  {l.Request}: {l.Message}")));
        });
        app.MapGrpcService<CreditorService>().EnableGrpcWeb().RequireCors(CorsPolicy);
        app.MapGrpcService<LettersOfAuthorityService>().EnableGrpcWeb().RequireCors(CorsPolicy);

        // A letter of authority's PDF (the LOA viewer's frame), by its debt.
        app.MapGet("/letters/{id:guid}", (Guid id) =>
        {
            lock (state.Sync)
            {
                return partners.Letters.FirstOrDefault(l => l.DebtGuid == id) is { } letter
                    ? Results.File(LettersOfAuthorityService.Pdf(letter), "application/pdf")
                    : Results.NotFound();
            }
        });
        app.MapGrpcService<ComplianceService>().EnableGrpcWeb().RequireCors(CorsPolicy);

        // The customers' uploaded documents (a file's link on the upload page), shown inline with
        // their content type, as the documents dialogs show them in a frame.
        var contentTypes = new FileExtensionContentTypeProvider();
        app.MapGet("/files/{id:guid}", (Guid id) =>
        {
            lock (state.Sync)
            {
                return state.UploadedFiles.TryGetValue(id, out var file)
                    ? Results.File(file.Data, contentTypes.TryGetContentType(file.FileName, out var type) ? type : "application/octet-stream")
                    : Results.NotFound();
            }
        });

        // The e-signing service's signing page (an envelope's signing token): Sign completes it.
        app.MapGet("/sign/{id:guid}", (Guid id) => Results.Content(
            $"<html><body><h3>Signing documents</h3><p>Envelope {id:N}</p><form method=\"post\"><button id=\"sign\" type=\"submit\">Sign</button></form></body></html>",
            "text/html"));
        app.MapPost("/sign/{id:guid}", (Guid id) => AppformService.Sign(state, id)
            ? Results.Content("<html><body><h3>Signed. You can close this window.</h3></body></html>", "text/html")
            : Results.NotFound());

        // The creditor exports (ExportAll's link opens here in a new tab).
        app.MapGet("/creditor-exports/{id:guid}", (Guid id) =>
        {
            lock (state.Sync)
            {
                return partners.Exports.TryGetValue(id, out var export)
                    ? Results.File(export.Data, "text/csv", export.FileName)
                    : Results.NotFound();
            }
        });

        // The invite links the real server would email, so a person can open one.
        var frontend = (config["FrontendUrl"] ?? "http://127.0.0.1:5000").TrimEnd('/');
        app.Lifetime.ApplicationStarted.Register(() =>
        {
            foreach (var invite in state.Invites)
            {
                Console.WriteLine($"Invite link for {state.FindById(invite.UserId)?.Email}: {frontend}/app-form/{invite.Id}");
            }
        });
        return app;
    }
}

/*
 * Provides the shared fixture for the test collection: a MariaDB server process and an in-process
 * SMTP server, each on a free loopback port, behind a service provider wired like the
 * application's host. InitializeAsync starts both servers, builds the provider, creates the schema
 * and seeds the role and status rows. DisposeAsync tears all of it down again. Tests open scopes
 * with an optional signed-in user and create users, requests and transports through the real
 * services. They read sent mail with TakeMail, which empties the server's inbox on each call.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Security.Claims;
using System.Text;
using Accreditation.Core.Config;
using Accreditation.Core.DAL;
using Accreditation.Core.Dto;
using Accreditation.Core.Enums;
using Accreditation.Core.Extensions;
using Accreditation.Core.Models;
using Accreditation.Core.Services;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Server;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MimeKit;
using MySqlConnector;
using netDumbster.smtp;

namespace Accreditation.Tests;

/// <summary>
/// xUnit creates one TestHost for all classes marked with this collection name and does not run
/// those classes in parallel. They share one database and one mailbox, so tests use unique emails
/// and plates rather than expecting empty tables.
/// </summary>
[CollectionDefinition(Name)]
public class HostCollection : ICollectionFixture<TestHost>
{
    public const string Name = "host";
}

/// <summary>
/// Starts a throwaway MariaDB on a free port of 127.0.0.1 and an in-process SMTP server, creates
/// the schema and joins the services the way a host app does.
/// </summary>
public sealed class TestHost : IAsyncLifetime
{
    /// <summary>
    /// Every file of the run lives under this fresh temporary folder: the database data directory,
    /// the socket, the error log and the file-storage root. DisposeAsync deletes the folder.
    /// </summary>
    private readonly string _root = Directory.CreateTempSubdirectory("accreditation-tests-").FullName;
    private Process? _mariadb;

    public SimpleSmtpServer Smtp { get; private set; } = null!;
    public ServiceProvider Services { get; private set; } = null!;
    public string FilesPath => Path.Combine(_root, "files");

    public async Task InitializeAsync()
    {
        var data = Path.Combine(_root, "db");
        // The data directory must be initialised before the server can start on it. --no-defaults
        // keeps option files on the machine from changing either process.
        var install = Process.Start("mariadb-install-db",
            $"--no-defaults --datadir={data} --user=root --auth-root-authentication-method=normal --skip-test-db");
        await install.WaitForExitAsync();
        var dbPort = FreePort();
        _mariadb = Process.Start("mariadbd",
            $"--no-defaults --datadir={data} --port={dbPort} --bind-address=127.0.0.1 --socket={_root}/mariadb.sock " +
            $"--user=root --skip-name-resolve --log-error={_root}/mariadb.log");
        // The server starts in the background, so connections are retried until one opens.
        await WaitForServer($"Server=127.0.0.1;Port={dbPort};User=root");

        var smtpPort = FreePort();
        Smtp = SimpleSmtpServer.Start(smtpPort);

        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["Database:ConnectionString"] = $"Server=127.0.0.1;Port={dbPort};User=root;Database=accreditation",
            ["Database:VersionMajor"] = "10",
            ["Database:VersionMinor"] = "11",
            ["Email:Host"] = "127.0.0.1",
            ["Email:Port"] = smtpPort.ToString(),
            ["FileStorage:Path"] = FilesPath,
        }).Build();

        var services = new ServiceCollection();
        services.AddLogging();
        // Each options class binds to its section of the in-memory configuration above, so the
        // services see the test ports and the temporary file path.
        services.Configure<DatabaseConfig>(configuration.GetSection(DatabaseConfig.ConfigurationName));
        services.Configure<EmailConfig>(configuration.GetSection(EmailConfig.ConfigurationName));
        services.Configure<FileStorageConfig>(configuration.GetSection(FileStorageConfig.ConfigurationName));
        services.AddDbContextFactory<AccreditationContext>();
        services.AddIdentityCore<User>().AddRoles<Role>().AddEntityFrameworkStores<AccreditationContext>().AddDefaultTokenProviders();
        services.AddDataProtection();
        services.AddScoped<AuthenticationStateProvider, ServerAuthenticationStateProvider>();
        services.AddServices().AddMappers();
        Services = services.BuildServiceProvider();

        // The host app's migrations create these rows; their ids are RoleEnum's and StatusEnum's.
        await using var context = await CreateContext();
        // EnsureCreatedAsync builds the tables straight from the model, without migrations, which
        // is why the rows that migrations would add are seeded by hand below.
        await context.Database.EnsureCreatedAsync();
        // Ids are cast from the enum values, so code comparing RoleId or StatusId with the enums
        // finds matching rows. Each role's name is its enum member's name, e.g. Service.
        context.Roles.AddRange(Enum.GetValues<RoleEnum>().Select(r => new Role { Id = (int)r, Name = r.ToString() }));
        context.Statuses.AddRange(Enum.GetValues<StatusEnum>().Select(s => new Status { Id = (int)s, Name = $"Статус {s}", Index = (int)s }));
        await context.SaveChangesAsync();
    }

    public async Task DisposeAsync()
    {
        // The provider is disposed first so its connections close before the server is killed. The
        // process is awaited before the folder is deleted so that no files are still held open.
        await Services.DisposeAsync();
        Smtp.Stop();
        _mariadb?.Kill(true);
        await _mariadb!.WaitForExitAsync();
        Directory.Delete(_root, true);
    }

    public Task<AccreditationContext> CreateContext()
        => Services.GetRequiredService<IDbContextFactory<AccreditationContext>>().CreateDbContextAsync();

    /// <summary>
    /// A scope as a circuit has one, with the given user signed in.
    /// </summary>
    public AsyncServiceScope Scope(UserDto? signedIn = null)
    {
        var scope = Services.CreateAsyncScope();
        if (signedIn is not null)
        {
            // The claims carry the user's id and display name. ServerAuthenticationStateProvider
            // is registered as scoped, so the state set here is seen only by services resolved
            // from this scope.
            var identity = new ClaimsIdentity(
                [new Claim(ClaimTypes.NameIdentifier, signedIn.Id.ToString()), new Claim(ClaimTypes.Name, signedIn.Name)], "test");
            ((ServerAuthenticationStateProvider)scope.ServiceProvider.GetRequiredService<AuthenticationStateProvider>())
                .SetAuthenticationState(Task.FromResult(new AuthenticationState(new ClaimsPrincipal(identity))));
        }

        return scope;
    }

    /// <summary>
    /// Takes ten hex characters from the 32-digit N form of a new GUID, enough to keep emails,
    /// names and plates apart across tests.
    /// </summary>
    public static string Unique() => Guid.NewGuid().ToString("N")[..10];

    /// <summary>
    /// Gives an 11-digit number: 79 followed by nine digits, because NextInt64 draws from
    /// 100,000,000 up to but not including 999,999,999.
    /// </summary>
    public static string UniquePhone() => "79" + Random.Shared.NextInt64(100_000_000, 999_999_999);

    /// <summary>
    /// Creates a user through UserService, as the users page does.
    /// </summary>
    public async Task<UserDto> AddUser(RoleEnum role)
    {
        await using var scope = Scope();
        var n = Unique();
        var result = await scope.ServiceProvider.GetRequiredService<UserService>().CreateFromGrid(new UserDto
        {
            Email = $"{n}@test.example", Name = $"Пользователь {n}", FullName = $"Полное имя {n}", RoleId = (int)role,
        });
        // LeftOrDefault yields the created DTO. If the service answered with a refusal instead,
        // null is returned.
        return result.LeftOrDefault(null!);
    }

    /// <summary>
    /// Creates a request as its initiator does.
    /// </summary>
    public async Task<RequestDto> AddRequest(UserDto initiator, StatusEnum status = StatusEnum.Draft)
    {
        await using var scope = Scope(initiator);
        var result = await scope.ServiceProvider.GetRequiredService<RequestService>()
            .CreateFromGrid(new RequestDto { InitiatorId = initiator.Id, StatusId = (int)status });
        return result.LeftOrDefault(null!);
    }

    public async Task<TransportDto> AddTransport(int requestId, int? typePassId = null)
    {
        await using var scope = Scope();
        var result = await scope.ServiceProvider.GetRequiredService<TransportService>()
            .CreateFromGrid(new TransportDto { RequestId = requestId, GovNumber = Unique(), TypePassId = typePassId });
        return result.LeftOrDefault(null!);
    }

    /// <summary>
    /// The letters received since the last call, parsed.
    /// </summary>
    public List<MimeMessage> TakeMail()
    {
        // Each raw message is parsed from its UTF-8 text into a MimeMessage, so tests can check
        // recipients, subject, HTML body and attachments.
        var mail = Smtp.ReceivedEmail
            .Select(m => MimeMessage.Load(new MemoryStream(Encoding.UTF8.GetBytes(m.Data))))
            .ToList();
        // Clearing after reading is what makes the next call return only letters sent since this
        // one.
        Smtp.ClearReceivedEmail();
        return mail;
    }

    private static int FreePort()
    {
        // Port 0 lets the OS choose a free port. The listener stops at once so that the server
        // being started can bind that port.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    private static async Task WaitForServer(string connectionString)
    {
        for (var attempt = 0; ; attempt++)
        {
            try
            {
                await using var connection = new MySqlConnection(connectionString);
                await connection.OpenAsync();
                return;
            }
            catch (MySqlException) when (attempt < 240)
            {
                // Up to 240 failures are absorbed, 250 ms apart, which gives the server about a
                // minute (240 × 250 ms) to start. On the next failure the filter no longer matches
                // and the MySqlException reaches the caller.
                await Task.Delay(250);
            }
        }
    }
}

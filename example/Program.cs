/*
 * Wires the core library into a Blazor Server host. It binds the database, email and file-storage
 * settings, then registers the context factory, the Identity stores, the core services, mappers
 * and Radzen, and sign-in plus authorization. It creates the database schema before mapping the
 * request pipeline.
 */
using Accreditation.Core.Config;
using Accreditation.Core.DAL;
using Accreditation.Core.Extensions;
using Accreditation.Core.Models;
using Example;
using Example.Components;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Radzen;

var builder = WebApplication.CreateBuilder(args);
// Serves the wwwroot files of Radzen and IMaskJsWrapper straight from the build output.
builder.WebHost.UseStaticWebAssets();

builder.Services.Configure<DatabaseConfig>(builder.Configuration.GetSection(DatabaseConfig.ConfigurationName));
builder.Services.Configure<EmailConfig>(builder.Configuration.GetSection(EmailConfig.ConfigurationName));
builder.Services.Configure<FileStorageConfig>(builder.Configuration.GetSection(FileStorageConfig.ConfigurationName));
builder.Services.AddDbContextFactory<AccreditationContext>();
builder.Services.AddIdentityCore<User>().AddRoles<Role>().AddEntityFrameworkStores<AccreditationContext>().AddDefaultTokenProviders();
builder.Services.AddServices().AddMappers();
builder.Services.AddRadzenComponents();
// ExampleSignIn is the default scheme and signs every request in, so components behind [Authorize]
// render without a login step.
builder.Services.AddAuthentication(ExampleSignIn.Scheme).AddScheme<AuthenticationSchemeOptions, ExampleSignIn>(ExampleSignIn.Scheme, null);
builder.Services.AddAuthorization();
builder.Services.AddCascadingAuthenticationState();
builder.Services.AddRazorComponents().AddInteractiveServerComponents();

var app = builder.Build();

// The schema is created once at startup, before app.Run, so the first request finds the tables;
// EnsureCreated builds them without migrations.
await using (var context = await app.Services.GetRequiredService<IDbContextFactory<AccreditationContext>>().CreateDbContextAsync())
    await context.Database.EnsureCreatedAsync();

app.UseAuthentication();
app.UseAuthorization();
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>().AddInteractiveServerRenderMode();

app.Run();

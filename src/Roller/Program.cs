/*
 * Builds the web host from RollerModule and its dependencies, initializes those modules, then
 * serves requests.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Zalvotia.Ics.Roller;

var builder = WebApplication.CreateBuilder(args);
await builder.Services.AddApplicationAsync<RollerModule>();
var app = builder.Build();
await app.InitializeApplicationAsync();
await app.RunAsync();

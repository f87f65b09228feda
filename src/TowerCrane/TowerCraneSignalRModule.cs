/*
 * Registers the tower-crane SignalR layer as an ABP module. It exposes this assembly to MVC,
 * layers the ABP UI texts under the tower-crane localization resource, and serves TowerCraneHub
 * once the application has started.
 */
using Zalvotia.Ics.TowerCrane.Localization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.Extensions.DependencyInjection;
using System;
using Volo.Abp;
using Volo.Abp.AspNetCore.Mvc;
using Volo.Abp.AspNetCore.SignalR;
using Volo.Abp.Localization;
using Volo.Abp.Modularity;

namespace Zalvotia.Ics.TowerCrane;

[DependsOn(
    typeof(TowerCraneApplicationContractsModule),
    typeof(AbpAspNetCoreMvcModule)
)]
[DependsOn(
    typeof(AbpAspNetCoreSignalRModule)
)]
public class TowerCraneSignalRModule : AbpModule
{
    /// <summary>
    /// Runs before service configuration so the MVC builder finds this assembly's types as an
    /// application part.
    /// </summary>
    public override void PreConfigureServices(ServiceConfigurationContext context)
    {
        PreConfigure<IMvcBuilder>(mvcBuilder =>
        {
            mvcBuilder.AddApplicationPartIfNotExists(typeof(TowerCraneSignalRModule).Assembly);
        });
    }

    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        // Keys missing from TowerCraneResource fall back to the AbpUiResource texts.
        Configure<AbpLocalizationOptions>(options =>
        {
            options.Resources
                .Get<TowerCraneResource>()
                .AddBaseTypes(typeof(global::Localization.Resources.AbpUi.AbpUiResource));
        });
    }

    /// <summary>
    /// Hub mapping happens post-initialization, after other modules have set up the pipeline that
    /// UseConfiguredEndpoints adds to.
    /// </summary>
    public override void OnPostApplicationInitialization(ApplicationInitializationContext context)
    {
        var app = context.GetApplicationBuilder();

        app.UseConfiguredEndpoints(endpoints =>
        {
            // Clients connect at this path; with long polling, each poll request is held open up
            // to 30 seconds waiting for messages before returning empty.
            endpoints.MapHub<TowerCraneHub>("/ics-hubs/tower-crane", (options) =>
             {
                 // Long Polling 超时时间
                 options.LongPolling.PollTimeout = TimeSpan.FromSeconds(30);
             });
        });
    }
}

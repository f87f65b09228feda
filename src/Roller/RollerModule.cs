/*
 * Defines the root module, which pulls in the tower-crane SignalR and event-bus modules and,
 * during initialization, adds routing middleware to the request pipeline.
 */
using Microsoft.AspNetCore.Builder;
using Volo.Abp;
using Volo.Abp.EventBus.Distributed;
using Volo.Abp.Modularity;
using Zalvotia.Ics.TowerCrane;

namespace Zalvotia.Ics.Roller;

[DependsOn(
    typeof(TowerCraneSignalRModule),
    typeof(AbpEventBusModule)
)]
public class RollerModule : AbpModule
{
    public override void OnApplicationInitialization(ApplicationInitializationContext context)
    {
        context.GetApplicationBuilder().UseRouting();
    }
}

// Stand-in for the ABP packages not served here: only what this project calls, on Volo.Abp.Core and ASP.NET Core.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.ApplicationParts;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Modularity;

namespace Microsoft.AspNetCore.Builder
{
    public static class AbpAspNetCoreExtensions
    {
        public static IApplicationBuilder GetApplicationBuilder(this ApplicationInitializationContext context) =>
            context.ServiceProvider.GetRequiredService<IObjectAccessor<IApplicationBuilder>>().Value!;

        /// <summary>
        /// The stub only passes the given action to UseEndpoints, whereas ABP also applies the
        /// endpoint actions gathered in its endpoint router options.
        /// </summary>
        public static IApplicationBuilder UseConfiguredEndpoints(this IApplicationBuilder app, Action<IEndpointRouteBuilder> configure) =>
            app.UseEndpoints(configure);

        /// <summary>
        /// Unlike ABP's version, this stub only stores the builder and initializes the modules; it
        /// does not hook the host's stopping and stopped events, so module shutdown and disposal
        /// are not triggered when the host stops.
        /// </summary>
        public static Task InitializeApplicationAsync(this IApplicationBuilder app)
        {
            app.ApplicationServices.GetRequiredService<ObjectAccessor<IApplicationBuilder>>().Value = app;
            return app.ApplicationServices.GetRequiredService<IAbpApplicationWithExternalServiceProvider>().InitializeAsync(app.ApplicationServices);
        }

        public static IMvcBuilder AddApplicationPartIfNotExists(this IMvcBuilder builder, Assembly assembly) =>
            builder.PartManager.ApplicationParts.OfType<AssemblyPart>().Any(p => p.Assembly == assembly) ? builder : builder.AddApplicationPart(assembly);
    }
}

namespace Volo.Abp.AspNetCore.Mvc
{
    public class AbpAspNetCoreMvcModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddObjectAccessor<Microsoft.AspNetCore.Builder.IApplicationBuilder>();
            context.Services.ExecutePreConfiguredActions(context.Services.AddMvc());
        }
    }
}

namespace Volo.Abp.AspNetCore.SignalR
{
    public abstract class AbpHub : Hub
    {
    }

    public class AbpAspNetCoreSignalRModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddSignalR();
        }
    }
}

namespace Volo.Abp.Localization
{
    public class AbpLocalizationOptions
    {
        public LocalizationResourceDictionary Resources { get; } = new();
    }

    public class LocalizationResourceDictionary : Dictionary<Type, LocalizationResource>
    {
        /// <summary>
        /// A type not yet added gets a new empty resource in this stub, where ABP throws.
        /// </summary>
        public LocalizationResource Get<TResource>() =>
            TryGetValue(typeof(TResource), out var resource) ? resource : this[typeof(TResource)] = new LocalizationResource();
    }

    public class LocalizationResource
    {
        public List<Type> BaseResourceTypes { get; } = new();

        public LocalizationResource AddBaseTypes(params Type[] types)
        {
            BaseResourceTypes.AddRange(types);
            return this;
        }
    }
}

namespace Localization.Resources.AbpUi
{
    public class AbpUiResource
    {
    }
}

namespace Volo.Abp.EventBus.Distributed
{
    public interface IDistributedEventHandler<in TEvent>
    {
        Task HandleEventAsync(TEvent eventData);
    }

    public interface IDistributedEventBus
    {
        Task PublishAsync<TEvent>(TEvent eventData);
    }

    public class LocalDistributedEventBus : IDistributedEventBus, ISingletonDependency
    {
        private readonly IServiceScopeFactory _scopeFactory;
        public LocalDistributedEventBus(IServiceScopeFactory scopeFactory)
        {
            _scopeFactory = scopeFactory;
        }

        public async Task PublishAsync<TEvent>(TEvent eventData)
        {
            using var scope = _scopeFactory.CreateScope();
            foreach (var handler in scope.ServiceProvider.GetServices<IDistributedEventHandler<TEvent>>())
            {
                await handler.HandleEventAsync(eventData);
            }
        }
    }

    public class AbpEventBusModule : AbpModule
    {
        public override void PreConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.OnExposing(exposing => exposing.ExposedTypes.AddRange(exposing.ImplementationType.GetInterfaces()
                .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDistributedEventHandler<>))
                .Select(i => new ServiceIdentifier(i))));
        }
    }
}

/*
 * Runs the Roller host in memory and connects two SignalR clients to the tower-crane hub. It
 * registers device numbers through three hub methods, publishes five records on the event bus, and
 * checks which client receives which record.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.EventBus.Distributed;
using Xunit;
using Zalvotia.Ics.TowerCrane.Records.Dtos;

namespace Zalvotia.Ics.Roller.Tests;

public class TowerCraneHubTests
{
    [Fact]
    public async Task Registered_Clients_Receive_Fresh_Records_Of_Their_Devices()
    {
        using var factory = new WebApplicationFactory<Program>();
        var server = factory.Server;
        var received = new ConcurrentQueue<string>();

        async Task<HubConnection> ConnectAsync(string name)
        {
            var connection = new HubConnectionBuilder()
                .WithUrl(new Uri(server.BaseAddress, "ics-hubs/tower-crane"), HttpTransportType.LongPolling,
                    options => options.HttpMessageHandlerFactory = _ => server.CreateHandler())
                .Build();
            connection.On<TowerCraneRecordEto>("ReceiveTowerCraneRecord", record => received.Enqueue(name + record.DeviceNo));
            await connection.StartAsync();
            return connection;
        }

        var first = await ConnectAsync("1:");
        var second = await ConnectAsync("2:");
        await first.InvokeAsync("Registers", "");
        await first.InvokeAsync("Register", new[] { "A" });
        await first.InvokeAsync("Heartbeat", "A");
        await second.InvokeAsync("Registers", "B,C");

        var eventBus = factory.Services.GetRequiredService<IDistributedEventBus>();
        // The expected outcome: the empty and X records match no registration, and the
        // 11-second-old A record is dropped as stale. The fresh A record reaches client 1 and the
        // fresh C record reaches client 2.
        foreach (var (deviceNo, age) in new[] { ("", 0), ("X", 0), ("A", 11), ("A", 0), ("C", 0) })
        {
            await eventBus.PublishAsync(new TowerCraneRecordEto { DeviceNo = deviceNo, ServerTime = DateTime.Now.AddSeconds(-age) });
        }

        // Polls for up to about 10 s (100 × 100 ms) because pushes reach clients asynchronously.
        for (var i = 0; i < 100 && received.Count < 2; i++)
        {
            await Task.Delay(100);
        }

        // Sorting makes the check independent of arrival order.
        Assert.Equal(new[] { "1:A", "2:C" }, received.Order());
    }
}

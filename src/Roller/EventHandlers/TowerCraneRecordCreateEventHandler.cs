/*
 * Pushes each distributed tower-crane record event to the SignalR clients registered for that
 * record's device, but only while the record's server time is recent.
 */
using Zalvotia.Ics.TowerCrane;
using Zalvotia.Ics.TowerCrane.Records.Dtos;
using Microsoft.AspNetCore.SignalR;
using System;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;
using Volo.Abp.EventBus.Distributed;

namespace Zalvotia.Ics.Roller.EventHandlers;

public class TowerCraneRecordCreateEventHandler : IDistributedEventHandler<TowerCraneRecordEto>,ITransientDependency
{
    private readonly IHubContext<TowerCraneHub> _hubContext;
    public TowerCraneRecordCreateEventHandler(IHubContext<TowerCraneHub> hubContext)
    {
        _hubContext = hubContext;
    }

    /// <summary>
    /// For example, a record stamped 12:00:00 is pushed if handled at 12:00:08, since 12:00:10 is
    /// later, but not at 12:00:11.
    /// </summary>
    public Task HandleEventAsync(TowerCraneRecordEto eventData)
    {
        // 如果超出设备没有更新超过10秒，认为设备操作完成，不再实时推送消息
        if (eventData.ServerTime.AddSeconds(10) > DateTime.Now)
        {
            // The group name is the device number, matching the groups TowerCraneHub.Register
            // joins connections to.
            _hubContext.Clients.Group(eventData.DeviceNo)
                .SendAsync("ReceiveTowerCraneRecord", eventData);
        }
        
        return Task.CompletedTask;
    }
}

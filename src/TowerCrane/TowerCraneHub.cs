/*
 * Lets clients subscribe to devices by joining one SignalR group per device number. The
 * connection's device list is kept so disconnect can leave those groups. Registers accepts a
 * comma-separated form of the same call.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Volo.Abp.AspNetCore.SignalR;

namespace Zalvotia.Ics.TowerCrane;

public class TowerCraneHub : AbpHub
{
    /// <summary>
    /// Static, because a new hub instance is created per invocation, so instance fields would not
    /// survive from Register to disconnect.
    /// </summary>
    private static ConcurrentDictionary<string, string[]> _cache = new ConcurrentDictionary<string, string[]>();

    public override async Task OnDisconnectedAsync(Exception? exception)
    {
        string[]? deviceNoArr;
        if (_cache.TryRemove(Context.ConnectionId, out deviceNoArr)
            && deviceNoArr != null && deviceNoArr.Length != 0)
        {
            foreach (var deviceNo in deviceNoArr)
            {
                await Groups.RemoveFromGroupAsync(Context.ConnectionId,deviceNo);
            }    
        }            
 
        await base.OnDisconnectedAsync(exception);
    }

    public virtual Task Heartbeat(string deviceNo)
    {
        return Task.CompletedTask;
    }

    public virtual async Task Register(string[] deviceNoArr)
    {
        foreach (var deviceNo in deviceNoArr)
        {
            await Groups.AddToGroupAsync(Context.ConnectionId,deviceNo);
        }
        
        // A second Register from the same connection replaces its stored list rather than merging
        // it.
        _cache.AddOrUpdate(Context.ConnectionId,deviceNoArr,(_,_) => deviceNoArr);
    }

    public virtual Task Registers(string deviceNoArr)
    {
        // "A1,B2" becomes ["A1","B2"]; null or empty registers no groups but still stores an empty
        // list.
        return Register(string.IsNullOrEmpty(deviceNoArr) ? Array.Empty<string>() : deviceNoArr.Split(','));
    }
}

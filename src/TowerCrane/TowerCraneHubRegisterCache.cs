/*
 * Keeps a process-wide map from connection id to registered device numbers and answers the reverse
 * question of which connections registered a device.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Zalvotia.Ics.TowerCrane;

internal class TowerCraneHubRegisterCache
{
    private static ConcurrentDictionary<string, string[]> _cache = new ConcurrentDictionary<string, string[]>();

    public static void Add(string connectionId, string[] deviceNoArr)
    {
        _cache.AddOrUpdate(connectionId,deviceNoArr,(_,_) => deviceNoArr);
    }

    public static void Remove(string connectionId)
    {
        _cache.TryRemove(connectionId, out _);
    }

    /// <summary>
    /// Scans every entry, so cost grows with the number of connections.
    /// </summary>
    public static string[] GetConnectionIds(string deviceNo)
    {
        List<string> result = new List<string>();
        
        foreach (KeyValuePair<string, string[]> item in _cache)
        {
            // Null or empty lists are skipped.
            if (item.Value is not { Length: > 0 }) continue;
            
            // With {c1:["A","B"], c2:["B"]}, asking for "B" yields c1 and c2, each listed once
            // however often "B" repeats.
            var length = item.Value.Count(x=>x==deviceNo);
            if (length <= 0) continue;

            result.Add(item.Key);
        }

        return result.ToArray();
    }
}

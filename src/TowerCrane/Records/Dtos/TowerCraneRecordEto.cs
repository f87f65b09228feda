/*
 * Event payload pairing a device number with a server timestamp; DeviceNo starts empty rather than
 * null.
 */
using System;

namespace Zalvotia.Ics.TowerCrane.Records.Dtos;

public class TowerCraneRecordEto
{
    public string DeviceNo { get; set; } = string.Empty;

    public DateTime ServerTime { get; set; }
}

/*
 * Holds a device batch as detached JsonElement values, built by parsing JSON text or by
 * serializing EmbeddedDeviceInfo records into the snake_case shape. FromJson accepts an object
 * with a "devices" array, a single device object, or a bare array. Blank input or any other root
 * yields Empty. Elements are cloned because the JsonDocument is disposed when parsing ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace DORRONO.Embedded.Services;

/// <summary>
/// A decoded v2 Embedded.device_list batch.
/// </summary>
public sealed record EmbeddedDeviceListV2(IReadOnlyList<JsonElement> Devices)
{
    public static EmbeddedDeviceListV2 Empty { get; } = new([]);

    public static EmbeddedDeviceListV2 FromJson(string? devicesJson)
    {
        if (string.IsNullOrWhiteSpace(devicesJson))
        {
            return Empty;
        }

        // Malformed JSON throws JsonException here; it is not turned into Empty.
        using var document = JsonDocument.Parse(devicesJson);
        var root = document.RootElement;
        if (root.ValueKind == JsonValueKind.Object &&
            TryGetProperty(root, "devices", out var devices) &&
            devices.ValueKind == JsonValueKind.Array)
        {
            root = devices;
        }
        else if (root.ValueKind == JsonValueKind.Object)
        {
            // Any object without a "devices" array, including one whose "devices" is not an array,
            // becomes a one-device list. For example, {"device_id":"d1"} gives one item.
            return new([root.Clone()]);
        }

        // Primitive roots such as a number or a string end up here and yield Empty.
        if (root.ValueKind != JsonValueKind.Array)
        {
            return Empty;
        }

        return new(root.EnumerateArray().Select(device => device.Clone()).ToArray());
    }

    public static EmbeddedDeviceListV2 FromDeviceInfos(IReadOnlyList<EmbeddedDeviceInfo> devices) =>
        new(devices.Select(ToJsonElement).ToArray());

    public static JsonElement ToJsonElement(EmbeddedDeviceInfo device)
    {
        // SourceLink is matched by substring, so "USB+LAN" fills both the usb and lan fields with
        // the same address and port. A link containing neither leaves them as empty strings and 0.
        var usb = device.SourceLink.Contains("USB", StringComparison.OrdinalIgnoreCase);
        var lan = device.SourceLink.Contains("LAN", StringComparison.OrdinalIgnoreCase);
        // device_id and local_device_id both carry DeviceId, and device_name falls back to Model
        // when DeviceName is null. online_links_mask is 1 or 0, taken from Online alone.
        return JsonSerializer.SerializeToElement(new Dictionary<string, object?>
        {
            ["device_id"] = device.DeviceId,
            ["local_device_id"] = device.DeviceId,
            ["device_name"] = device.DeviceName ?? device.Model,
            ["model"] = device.Model,
            ["serial_number"] = device.SerialNumber,
            ["source_link"] = device.SourceLink,
            ["ipv4_addr"] = device.Ipv4Addr,
            ["mqtt_port"] = device.MqttPort,
            ["bootstrap_port"] = device.BootstrapPort,
            ["online"] = device.Online,
            ["usb_ipv4_addr"] = usb ? device.Ipv4Addr : string.Empty,
            ["usb_mqtt_port"] = usb ? device.MqttPort : 0,
            ["lan_ipv4_addr"] = lan ? device.Ipv4Addr : string.Empty,
            ["lan_mqtt_port"] = lan ? device.MqttPort : 0,
            ["online_links_mask"] = device.Online ? 1 : 0,
        });
    }

    /// <summary>
    /// Tries the snake_case, camelCase and PascalCase names in that order and returns null if none
    /// holds a string.
    /// </summary>
    public static string? GetDeviceId(JsonElement device) =>
        ReadString(device, "device_id", "deviceId", "DeviceId");

    private static string? ReadString(JsonElement item, params string[] propertyNames)
    {
        foreach (var propertyName in propertyNames)
        {
            if (TryGetProperty(item, propertyName, out var value) && value.ValueKind == JsonValueKind.String)
            {
                return value.GetString();
            }
        }

        return null;
    }

    /// <summary>
    /// The ValueKind check is needed because JsonElement.TryGetProperty throws on non-objects;
    /// arrays and primitives just report false instead.
    /// </summary>
    private static bool TryGetProperty(JsonElement item, string propertyName, out JsonElement value)
    {
        if (item.ValueKind == JsonValueKind.Object && item.TryGetProperty(propertyName, out value))
        {
            return true;
        }

        value = default;
        return false;
    }
}

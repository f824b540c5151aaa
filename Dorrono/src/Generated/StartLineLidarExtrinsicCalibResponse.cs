/*
 * Defines a response with no fields. It encodes as the JSON text {} in every case, and decoding
 * only checks that the root is a JSON object, ignoring any members.
 */
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Collections.Generic;

namespace Dorrono.Generated;

public sealed class StartLineLidarExtrinsicCalibResponseValidity
{
}

public sealed class StartLineLidarExtrinsicCalibResponse : IDorronoJsonPayload<StartLineLidarExtrinsicCalibResponse>, IDorronoPayload<StartLineLidarExtrinsicCalibResponse>
{
    public Dictionary<string, object?> ToDictionary()
    {
        return new();
    }

    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    public static StartLineLidarExtrinsicCalibResponse? FromJson(string json)
    {
        // Empty or malformed payload text throws JsonException here. A non-object root such as []
        // returns null, which the request side's Call turns into InvalidOperationException.
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        if (root.ValueKind != JsonValueKind.Object) return null;
        return new StartLineLidarExtrinsicCalibResponse();
    }

    public byte[] ToDorronoPayloadBytes()
    {
        return Encoding.UTF8.GetBytes(ToJson());
    }

    public static StartLineLidarExtrinsicCalibResponse? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromJson(Encoding.UTF8.GetString(payload));
    }

    [JsonPropertyName("is_valid")]
    public StartLineLidarExtrinsicCalibResponseValidity IsValid { get; } = new();
}

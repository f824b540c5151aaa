/*
 * Defines the request side of a device-scoped service: an optional unsigned command and identifier
 * text, gated by IsValid flags and encoded as UTF-8 JSON. The static service class turns Call into
 * three steps: encode the request, make the raw session call, and decode the typed response.
 * Register wraps a typed handler in a raw callback that decodes the request, runs the handler and
 * encodes its reply. Both paths throw InvalidOperationException when a payload decodes to null.
 */
using System;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Collections.Generic;

namespace Dorrono.Generated;

public sealed class StartLineLidarExtrinsicCalibRequestValidity
{
    [JsonPropertyName("cmd")] public bool Cmd { get; internal set; } = false;
    [JsonPropertyName("calibration_id")] public bool Calibration_id { get; internal set; } = false;
}

public sealed class StartLineLidarExtrinsicCalibRequest : IDorronoJsonPayload<StartLineLidarExtrinsicCalibRequest>, IDorronoPayload<StartLineLidarExtrinsicCalibRequest>, IDorronoServiceRequest<StartLineLidarExtrinsicCalibRequest, StartLineLidarExtrinsicCalibResponse>
{
    private uint? _Cmd;
    private string? _Calibration_id;

    /// <summary>
    /// Command type.
    /// </summary>
    [JsonPropertyName("cmd")]
    public uint? Cmd
    {
        get { if (!IsValid.Cmd) throw new InvalidOperationException("StartLineLidarExtrinsicCalibRequest.Cmd is not present in this payload"); return _Cmd; }
        set { _Cmd = value; IsValid.Cmd = value != null; }
    }

    /// <summary>
    /// Calibration id.
    /// </summary>
    [JsonPropertyName("calibration_id")]
    public string? Calibration_id
    {
        get { if (!IsValid.Calibration_id) throw new InvalidOperationException("StartLineLidarExtrinsicCalibRequest.Calibration_id is not present in this payload"); return _Calibration_id; }
        set { _Calibration_id = value; IsValid.Calibration_id = value != null; }
    }

    public Dictionary<string, object?> ToDictionary()
    {
        var dict = new Dictionary<string, object?>();
        // Cmd is boxed as a uint, so it serializes as a plain number such as {"cmd":3}.
        if (IsValid.Cmd) dict["cmd"] = Cmd;
        if (IsValid.Calibration_id) dict["calibration_id"] = Calibration_id;
        return dict;
    }

    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    public static StartLineLidarExtrinsicCalibRequest? FromJson(string json)
    {
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        if (root.ValueKind != JsonValueKind.Object) return null;
        var obj = new StartLineLidarExtrinsicCalibRequest();
        if (root.TryGetProperty("cmd", out var _cmdElement))
        {
            // Deserialize<uint> throws JsonException for negative, fractional, oversized or null
            // values, which leaves Cmd absent. For example, "cmd": -1 is dropped, while "cmd": 3
            // sets Cmd to 3.
            try { var _cmd = JsonSerializer.Deserialize<uint>(_cmdElement.GetRawText()); obj.Cmd = _cmd; obj.IsValid.Cmd = true; }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("calibration_id", out var _calibration_idElement))
        {
            try { var _calibration_id = JsonSerializer.Deserialize<string>(_calibration_idElement.GetRawText()); if (_calibration_id != null) { obj.Calibration_id = _calibration_id; obj.IsValid.Calibration_id = true; } }
            catch (JsonException) { }
        }
        return obj;
    }

    public byte[] ToDorronoPayloadBytes()
    {
        return Encoding.UTF8.GetBytes(ToJson());
    }

    public static StartLineLidarExtrinsicCalibRequest? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromJson(Encoding.UTF8.GetString(payload));
    }

    public static string DorronoServiceName => "start_line_lidar_extrinsic_calib";

    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;

    public static string DorronoDirection => "request";

    [JsonPropertyName("is_valid")]
    public StartLineLidarExtrinsicCalibRequestValidity IsValid { get; } = new();
}

public static class StartLineLidarExtrinsicCalibRequestService
{
    /// <summary>
    /// These hold the same name and route scope as the request type's static members, and both Call
    /// and Register use them.
    /// </summary>
    public const string Name = "start_line_lidar_extrinsic_calib";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    /// <summary>
    /// timeoutMs defaults to 1000 and is passed unchanged to CallRawServiceName; anything that call
    /// throws is not caught here.
    /// </summary>
    public static StartLineLidarExtrinsicCalibResponse Call(Session client, StartLineLidarExtrinsicCalibRequest request, uint timeoutMs = 1000)
    {
        var requestPayload = request.ToDorronoPayloadBytes();
        var response = client.CallRawServiceName(Name, RouteScope, requestPayload, StartLineLidarExtrinsicCalibRequest.DorronoEncoding, timeoutMs);
        var typedResponse = StartLineLidarExtrinsicCalibResponse.FromDorronoPayloadBytes(response.Payload);
        // A reply whose JSON root is not an object decodes to null and is reported here. Malformed
        // reply text throws JsonException from the decoder before this point.
        if (typedResponse == null) throw new InvalidOperationException("typed service response must decode from payload bytes");
        return typedResponse;
    }

    public static ServiceRegistration Register(Session client, Func<StartLineLidarExtrinsicCalibRequest, StartLineLidarExtrinsicCalibResponse> handler)
    {
        // The null check runs before anything is registered, so a missing handler fails at once
        // rather than on the first request.
        ArgumentNullException.ThrowIfNull(handler);
        return client.RegisterRawServiceName(Name, RouteScope, (topicName, serviceName, requestPayload, requestPayloadSize, encoding, userData) =>
        {
            // Runs for each incoming request. The raw bytes are decoded as UTF-8 JSON, an
            // undecodable request throws, and the handler's reply is encoded the same way.
            var typedRequest = StartLineLidarExtrinsicCalibRequest.FromDorronoPayloadBytes(requestPayload);
            if (typedRequest == null) throw new InvalidOperationException("typed service request must decode from payload bytes");
            var typedResponse = handler(typedRequest);
            return typedResponse.ToDorronoPayloadBytes();
        }, null);
    }
}

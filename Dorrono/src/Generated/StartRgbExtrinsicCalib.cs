namespace Dorrono.Generated;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.WellKnownTypes;
public sealed class StartRgbExtrinsicCalibRequest
    : IDorronoJsonPayload<StartRgbExtrinsicCalibRequest>, IDorronoServiceRequest<StartRgbExtrinsicCalibRequest, StartRgbExtrinsicCalibResponse>
{
    private uint? _Cmd;
    [JsonPropertyName("cmd")]
    public uint? Cmd
    {
        get
        {
            // Reading throws unless IsValid.Cmd is set, so a new request, or one parsed from JSON
            // without "cmd", throws here; check IsValid.Cmd before reading.
            if (!IsValid.Cmd) throw new InvalidOperationException("StartRgbExtrinsicCalibRequest.Cmd is not present in this payload");
            return _Cmd;
        }
        set
        {
            _Cmd = value;
            // Assigning null clears the presence flag, so the field is left out of ToDictionary
            // and later reads throw.
            IsValid.Cmd = value != null;
        }
    }
    private string? _Calibration_id;
    [JsonPropertyName("calibration_id")]
    public string Calibration_id
    {
        get
        {
            if (!IsValid.Calibration_id) throw new InvalidOperationException("StartRgbExtrinsicCalibRequest.Calibration_id is not present in this payload");
            // The null-forgiving operator relies on the setter only raising the flag for a
            // non-null value.
            return _Calibration_id!;
        }
        set
        {
            _Calibration_id = value;
            IsValid.Calibration_id = value != null;
        }
    }
    [JsonPropertyName("is_valid")]
    public StartRgbExtrinsicCalibRequestValidity IsValid { get; } = new();
    public StartRgbExtrinsicCalibRequest()
    {
    }
    /// <summary>
    /// Only fields whose flag is set become keys, so a request with nothing set serializes to {}.
    /// </summary>
    public Dictionary<string, object> ToDictionary()
    {
        var result = new Dictionary<string, object>();
        if (IsValid.Cmd)
        {
            result["cmd"] = Cmd!;
        }
        if (IsValid.Calibration_id)
        {
            result["calibration_id"] = Calibration_id!;
        }
        return result;
    }
    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }
    public static StartRgbExtrinsicCalibRequest? FromJson(string json)
    {
        // Malformed text makes Parse throw JsonException, which is not caught here; well-formed
        // JSON that is not an object, such as [1], returns null instead.
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }
        var request = new StartRgbExtrinsicCalibRequest();
        if (root.TryGetProperty("cmd", out var cmdElement))
        {
            try
            {
                // Negative, fractional, string, null or out-of-range values such as -1 or
                // 4294967296 throw JsonException here; the catch below leaves Cmd absent and does
                // not fail the whole parse.
                var cmd = JsonSerializer.Deserialize<uint>(cmdElement.GetRawText());
                request.Cmd = cmd;
                request.IsValid.Cmd = true;
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("calibration_id", out var calibration_idElement))
        {
            try
            {
                var calibration_id = JsonSerializer.Deserialize<string>(calibration_idElement.GetRawText());
                // A JSON null deserializes to a null string and leaves the field absent, while a
                // number throws JsonException and is skipped by the catch.
                if (calibration_id != null)
                {
                    request.Calibration_id = calibration_id;
                    request.IsValid.Calibration_id = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        return request;
    }
    public byte[] ToDorronoPayloadBytes()
    {
        return Encoding.UTF8.GetBytes(ToJson());
    }
    public static StartRgbExtrinsicCalibRequest? FromDorronoPayloadBytes(byte[] payload)
    {
        // Decodes the bytes as UTF-8 before parsing, so malformed JSON still throws from FromJson.
        return FromJson(Encoding.UTF8.GetString(payload));
    }
    /// <summary>
    /// These static members satisfy the implemented interfaces, and the name and scope match the
    /// constants that Call and Register pass to the session.
    /// </summary>
    public static string DorronoServiceName => "start_rgb_extrinsic_calib";
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
    public static string DorronoDirection => "request";
}
public static class StartRgbExtrinsicCalibRequestService
{
    public const string Name = "start_rgb_extrinsic_calib";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    /// <summary>
    /// The request's JSON encoding and timeoutMs (default 1000) go to the session unchanged. A
    /// reply that is well-formed JSON but not an object decodes to null and throws below, and
    /// malformed reply JSON throws from FromJson.
    /// </summary>
    public static StartRgbExtrinsicCalibResponse Call(Session client, StartRgbExtrinsicCalibRequest request, uint timeoutMs = 1000)
    {
        var requestPayload = request.ToDorronoPayloadBytes();
        var reply = client.CallRawServiceName(
            Name,
            RouteScope,
            requestPayload,
            StartRgbExtrinsicCalibRequest.DorronoEncoding,
            timeoutMs);
        var response = StartRgbExtrinsicCalibResponse.FromDorronoPayloadBytes(reply.Payload);
        if (response == null)
        {
            throw new InvalidOperationException("typed service response must decode from payload bytes");
        }
        return response;
    }
    public static ServiceRegistration Register(Session client, Func<StartRgbExtrinsicCalibRequest, StartRgbExtrinsicCalibResponse> handler)
    {
        // Checking the handler here makes registration fail at once instead of on the first
        // incoming request.
        ArgumentNullException.ThrowIfNull(handler);
        return client.RegisterRawServiceName(
            Name,
            RouteScope,
            (_, _, requestPayload, _, _, _) =>
            {
                var request = StartRgbExtrinsicCalibRequest.FromDorronoPayloadBytes(requestPayload);
                if (request == null)
                {
                    throw new InvalidOperationException("typed service request must decode from payload bytes");
                }
                var response = handler(request);
                return response.ToDorronoPayloadBytes();
            },
            null);
    }
}
/// <summary>
/// Has no members because the response carries no fields.
/// </summary>
public sealed class StartRgbExtrinsicCalibResponseValidity
{
}
public sealed class StartRgbExtrinsicCalibResponse : IDorronoJsonPayload<StartRgbExtrinsicCalibResponse>, IDorronoPayload<StartRgbExtrinsicCalibResponse>
{
    [JsonPropertyName("is_valid")]
    public StartRgbExtrinsicCalibResponseValidity IsValid { get; } = new();
    public StartRgbExtrinsicCalibResponse()
    {
    }
    public Dictionary<string, object> ToDictionary()
    {
        // Always empty, so ToJson always yields {}.
        return new Dictionary<string, object>();
    }
    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }
    public static StartRgbExtrinsicCalibResponse? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }
        // Any JSON object is accepted and its contents are ignored, since the response has nothing
        // to read.
        return new StartRgbExtrinsicCalibResponse();
    }
    public byte[] ToDorronoPayloadBytes()
    {
        return Encoding.UTF8.GetBytes(ToJson());
    }
    public static StartRgbExtrinsicCalibResponse? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromJson(Encoding.UTF8.GetString(payload));
    }
}

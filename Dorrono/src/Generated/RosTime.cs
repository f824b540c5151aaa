/*
 * Holds a time value made of Sec (int) and Nanosec (uint), each optional, and converts it between
 * JSON, the generated protobuf message and protobuf bytes. Setters raise a field's flag in IsValid
 * for non-null values, and getters throw while the flag is down. ToProtobufMessage copies only
 * flagged fields, and FromProtobufMessage rebuilds the flags by treating a zero value as absent.
 * The Dorrono payload methods go through this protobuf path.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;

#nullable enable

namespace Dorrono.Generated;

public sealed class RosTimeValidity
{
    [JsonPropertyName("sec")]
    public bool Sec { get; internal set; }

    [JsonPropertyName("nanosec")]
    public bool Nanosec { get; internal set; }
}

public sealed class RosTime : IDorronoJsonPayload<RosTime>
{
    private int? _Sec;
    [JsonPropertyName("sec")]
    public int? Sec
    {
        get
        {
            if (!IsValid.Sec) throw new InvalidOperationException("RosTime.Sec is not present in this payload");
            return _Sec;
        }
        set
        {
            _Sec = value;
            IsValid.Sec = value != null;
        }
    }

    private uint? _Nanosec;
    [JsonPropertyName("nanosec")]
    public uint? Nanosec
    {
        get
        {
            if (!IsValid.Nanosec) throw new InvalidOperationException("RosTime.Nanosec is not present in this payload");
            return _Nanosec;
        }
        set
        {
            _Nanosec = value;
            IsValid.Nanosec = value != null;
        }
    }

    [JsonPropertyName("is_valid")]
    public RosTimeValidity IsValid { get; } = new();

    public Dictionary<string, object?> ToDictionary()
    {
        var dict = new Dictionary<string, object?>();
        if (IsValid.Sec) dict["sec"] = Sec;
        if (IsValid.Nanosec) dict["nanosec"] = Nanosec;
        return dict;
    }

    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    public static RosTime? FromJson(string json)
    {
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        if (root.ValueKind != JsonValueKind.Object) return null;
        var msg = new RosTime();
        if (root.TryGetProperty("sec", out var v_Sec))
        {
            try
            {
                // A fractional, out-of-range or quoted number throws JsonException and leaves Sec
                // absent; for example 1.5 or 3000000000 is dropped, while -2 is kept.
                var decoded = JsonSerializer.Deserialize<int>(v_Sec.GetRawText());
                msg.Sec = decoded;
                msg.IsValid.Sec = true;
            }
            catch (JsonException) { }
        }
        if (root.TryGetProperty("nanosec", out var v_Nanosec))
        {
            try
            {
                // Nanosec is unsigned, so -1 fails the same way and leaves it absent.
                var decoded = JsonSerializer.Deserialize<uint>(v_Nanosec.GetRawText());
                msg.Nanosec = decoded;
                msg.IsValid.Nanosec = true;
            }
            catch (JsonException) { }
        }
        return msg;
    }

    public Dorrono.GatewayRos.RosTime ToProtobufMessage()
    {
        var pb = new Dorrono.GatewayRos.RosTime();
        // An absent field stays at the message default of 0.
        if (IsValid.Sec) { if (Sec != null) pb.Sec = Sec.Value; }
        if (IsValid.Nanosec) { if (Nanosec != null) pb.Nanosec = Nanosec.Value; }
        return pb;
    }

    public byte[] ToProtobufBytes() => ToProtobufMessage().ToByteArray();

    public static RosTime? FromProtobufMessage(Dorrono.GatewayRos.RosTime pb)
    {
        var msg = new RosTime();
        msg.Sec = pb.Sec;
        // The setter has just raised the flag for the non-null value, and this line overrides it:
        // a zero is marked absent, so reading Sec of a time at exactly 0 seconds throws.
        msg.IsValid.Sec = pb.Sec != 0;
        msg.Nanosec = pb.Nanosec;
        // For example, sec 5 with nanosec 0 reads back with only Sec present.
        msg.IsValid.Nanosec = pb.Nanosec != 0;
        return msg;
    }

    public static RosTime? FromProtobufBytes(byte[] payload)
    {
        try
        {
            // Empty input parses as a default message whose zeros leave both flags down; only
            // bytes that fail to parse give null.
            return FromProtobufMessage(Dorrono.GatewayRos.RosTime.Parser.ParseFrom(payload));
        }
        catch (Google.Protobuf.InvalidProtocolBufferException)
        {
            return null;
        }
    }

    public byte[] ToDorronoPayloadBytes() => ToProtobufBytes();

    public static RosTime? FromDorronoPayloadBytes(byte[] payload) => FromProtobufBytes(payload);
}

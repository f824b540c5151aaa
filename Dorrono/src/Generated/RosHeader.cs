/*
 * Converts a header between JSON text, the generated protobuf message and protobuf bytes. Each
 * field is guarded by a flag in IsValid, which the setter raises for non-null values and the
 * getter checks before returning. The stamp is delegated to RosTime at every step: ToDictionary
 * nests its dictionary, FromJson hands its raw JSON to RosTime.FromJson, and the protobuf methods
 * call RosTime's converters. The Dorrono payload bytes are the protobuf encoding, not UTF-8 JSON.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;

#nullable enable

namespace Dorrono.Generated;

/// <summary>
/// Internal setters keep these flags read-only outside this assembly; RosHeader's property setters
/// and readers update them.
/// </summary>
public sealed class RosHeaderValidity
{
    [JsonPropertyName("frame_id")]
    public bool Frame_id { get; internal set; }

    [JsonPropertyName("stamp")]
    public bool Stamp { get; internal set; }
}

/// <summary>
/// Header with an optional frame id and a nested RosTime stamp. Its compact form is the protobuf
/// message Dorrono.GatewayRos.RosHeader.
/// </summary>
public sealed class RosHeader : IDorronoJsonPayload<RosHeader>
{
    private string? _Frame_id;
    [JsonPropertyName("frame_id")]
    public string Frame_id
    {
        get
        {
            if (!IsValid.Frame_id) throw new InvalidOperationException("RosHeader.Frame_id is not present in this payload");
            return _Frame_id!;
        }
        set
        {
            _Frame_id = value;
            IsValid.Frame_id = value != null;
        }
    }

    private RosTime? _Stamp;
    [JsonPropertyName("stamp")]
    public RosTime Stamp
    {
        get
        {
            if (!IsValid.Stamp) throw new InvalidOperationException("RosHeader.Stamp is not present in this payload");
            return _Stamp!;
        }
        set
        {
            _Stamp = value;
            IsValid.Stamp = value != null;
        }
    }

    [JsonPropertyName("is_valid")]
    public RosHeaderValidity IsValid { get; } = new();

    public Dictionary<string, object?> ToDictionary()
    {
        var dict = new Dictionary<string, object?>();
        if (IsValid.Frame_id) dict["frame_id"] = Frame_id;
        // The stamp becomes a nested dictionary, so ToJson writes it as an inner object holding
        // only its own present fields.
        if (IsValid.Stamp && Stamp != null) dict["stamp"] = Stamp.ToDictionary();
        return dict;
    }

    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    public static RosHeader? FromJson(string json)
    {
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        if (root.ValueKind != JsonValueKind.Object) return null;
        var msg = new RosHeader();
        if (root.TryGetProperty("frame_id", out var v_Frame_id))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<string>(v_Frame_id.GetRawText());
                if (decoded != null)
                {
                    msg.Frame_id = decoded!;
                    msg.IsValid.Frame_id = true;
                }
            }
            catch (JsonException) { }
        }
        // RosTime.FromJson re-parses the raw text of an element that has already parsed, so it
        // cannot meet malformed JSON; a null or non-object stamp makes it return null, and the
        // stamp stays absent.
        if (root.TryGetProperty("stamp", out var v_Stamp))
        {
            var decoded = RosTime.FromJson(v_Stamp.GetRawText());
            if (decoded != null)
            {
                msg.Stamp = decoded!;
                msg.IsValid.Stamp = true;
            }
        }
        return msg;
    }

    public Dorrono.GatewayRos.RosHeader ToProtobufMessage()
    {
        var pb = new Dorrono.GatewayRos.RosHeader();
        // The flag test short-circuits before the getter can throw; unset fields keep their
        // protobuf defaults, which are not written to the bytes.
        if (IsValid.Frame_id && Frame_id != null) pb.FrameId = Frame_id!;
        if (IsValid.Stamp && Stamp != null) pb.Stamp = Stamp!.ToProtobufMessage();
        return pb;
    }

    public byte[] ToProtobufBytes() => ToProtobufMessage().ToByteArray();

    public static RosHeader? FromProtobufMessage(Dorrono.GatewayRos.RosHeader pb)
    {
        var msg = new RosHeader();
        // An empty frame id cannot be told apart from an unset one in the message, so both leave
        // Frame_id absent; for example, FrameId "" reads back with IsValid.Frame_id false.
        if (!string.IsNullOrEmpty(pb.FrameId))
        {
            msg.Frame_id = pb.FrameId!;
            msg.IsValid.Frame_id = true;
        }
        if (pb.Stamp != null)
        {
            msg.Stamp = RosTime.FromProtobufMessage(pb.Stamp)!;
            msg.IsValid.Stamp = true;
        }
        return msg;
    }

    public static RosHeader? FromProtobufBytes(byte[] payload)
    {
        try
        {
            // Empty input parses as a default message and gives a header with both flags down;
            // only bytes that fail to parse give null.
            return FromProtobufMessage(Dorrono.GatewayRos.RosHeader.Parser.ParseFrom(payload));
        }
        catch (Google.Protobuf.InvalidProtocolBufferException)
        {
            return null;
        }
    }

    public byte[] ToDorronoPayloadBytes() => ToProtobufBytes();

    public static RosHeader? FromDorronoPayloadBytes(byte[] payload) => FromProtobufBytes(payload);
}

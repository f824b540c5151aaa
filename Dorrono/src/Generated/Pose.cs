/*
 * Represents a pose as an optional position and an optional orientation, each a nested payload
 * type. Presence flags in IsValid are derived from nullness by the setters and enforced by the
 * getters. ToDictionary and FromJson hand each part to its own dictionary or JSON routine, and the
 * protobuf methods call the parts' own protobuf conversions. Gateway payload bytes use the
 * protobuf encoding.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;
using Dorrono.GatewayRos;

namespace Dorrono.Generated;

public sealed class PoseValidity
{
    [JsonPropertyName("position")] public bool Position { get; internal set; } = false;
    [JsonPropertyName("orientation")] public bool Orientation { get; internal set; } = false;
}

public sealed class Pose : IDorronoJsonPayload<Pose>, IDorronoPayload<Pose>
{
    private Point? _Position;
    private Quaternion? _Orientation;

    /// <summary>
    /// Pose position.
    /// </summary>
    [JsonPropertyName("position")]
    public Point? Position
    {
        get { if (!IsValid.Position) throw new InvalidOperationException("Pose.Position is not present in this payload"); return _Position; }
        set { _Position = value; IsValid.Position = value != null; }
    }

    /// <summary>
    /// Pose orientation.
    /// </summary>
    [JsonPropertyName("orientation")]
    public Quaternion? Orientation
    {
        get { if (!IsValid.Orientation) throw new InvalidOperationException("Pose.Orientation is not present in this payload"); return _Orientation; }
        set { _Orientation = value; IsValid.Orientation = value != null; }
    }

    public Dictionary<string, object?> ToDictionary()
    {
        var dict = new Dictionary<string, object?>();
        // Parts appear as nested dictionaries, so a pose with only Position yields a "position"
        // object and no orientation key.
        if (IsValid.Position && Position != null) dict["position"] = Position.ToDictionary();
        if (IsValid.Orientation && Orientation != null) dict["orientation"] = Orientation.ToDictionary();
        return dict;
    }

    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    public static Pose? FromJson(string json)
    {
        // Malformed JSON throws JsonException here. A root that is not an object, such as an
        // array, returns null.
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        if (root.ValueKind != JsonValueKind.Object) return null;
        var obj = new Pose();
        if (root.TryGetProperty("position", out var _positionElement))
        {
            // The member's raw text is reparsed by Point.FromJson. A null result leaves Position
            // absent, and Orientation is still decoded.
            var _position = Point.FromJson(_positionElement.GetRawText());
            if (_position != null) { obj.Position = _position; obj.IsValid.Position = true; }
        }
        if (root.TryGetProperty("orientation", out var _orientationElement))
        {
            var _orientation = Quaternion.FromJson(_orientationElement.GetRawText());
            if (_orientation != null) { obj.Orientation = _orientation; obj.IsValid.Orientation = true; }
        }
        return obj;
    }

    public GatewayRos.Pose ToProtobufMessage()
    {
        var pb = new GatewayRos.Pose();
        // Absent parts stay unset on the message, so the encoded bytes carry only what IsValid
        // marks present.
        if (IsValid.Position && Position != null)
            pb.Position = Position.ToProtobufMessage();
        if (IsValid.Orientation && Orientation != null)
            pb.Orientation = Orientation.ToProtobufMessage();
        return pb;
    }

    public byte[] ToProtobufBytes()
    {
        return ToProtobufMessage().ToByteArray();
    }

    public static Pose? FromProtobufMessage(GatewayRos.Pose pb)
    {
        var obj = new Pose();
        // The generated protobuf class reads an unset submessage as null, so only parts carried in
        // the bytes are marked present. This method returns an object in every case, and null
        // comes only from FromProtobufBytes.
        if (pb.Position != null)
        {
            obj.Position = Point.FromProtobufMessage(pb.Position);
            obj.IsValid.Position = true;
        }
        if (pb.Orientation != null)
        {
            obj.Orientation = Quaternion.FromProtobufMessage(pb.Orientation);
            obj.IsValid.Orientation = true;
        }
        return obj;
    }

    public static Pose? FromProtobufBytes(byte[] payload)
    {
        // A parse failure returns null instead of throwing InvalidProtocolBufferException.
        try { return FromProtobufMessage(GatewayRos.Pose.Parser.ParseFrom(payload)); }
        catch (InvalidProtocolBufferException) { return null; }
    }

    public byte[] ToDorronoPayloadBytes()
    {
        return ToProtobufBytes();
    }

    public static Pose? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromProtobufBytes(payload);
    }

    /// <summary>
    /// These flags are not written by ToJson, which serializes ToDictionary instead.
    /// </summary>
    [JsonPropertyName("is_valid")]
    public PoseValidity IsValid { get; } = new();
}

/*
 * Represents a quaternion whose x, y, z and w components each carry a presence flag, and converts
 * it to and from JSON and a protobuf Quaternion message. On the JSON path, ToDictionary keeps only
 * the present components and FromJson marks only those that parse as numbers. The Dorrono payload
 * bytes use the protobuf path instead: ToProtobufMessage copies the present components into a new
 * message, and FromProtobufMessage reads all four back.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;
using global::Dorrono.GatewayRos;

namespace Dorrono.Generated
{
    /// <summary>
    /// One flag per component, all false on a new instance. A false flag makes the matching getter
    /// throw.
    /// </summary>
    public sealed class QuaternionValidity
    {
        [JsonPropertyName("x")]
        public bool X { get; internal set; }

        [JsonPropertyName("y")]
        public bool Y { get; internal set; }

        [JsonPropertyName("z")]
        public bool Z { get; internal set; }

        [JsonPropertyName("w")]
        public bool W { get; internal set; }
    }

    /// <summary>
    /// Implements only the payload interfaces and declares no topic name, scope or encoding of its
    /// own.
    /// </summary>
    public sealed class Quaternion : IDorronoJsonPayload<Quaternion>, IDorronoPayload<Quaternion>
    {
        [JsonPropertyName("is_valid")]
        public QuaternionValidity IsValid { get; } = new QuaternionValidity();

        private double? _X = default!;
        private double? _Y = default!;
        private double? _Z = default!;
        private double? _W = default!;

        [JsonPropertyName("x")]
        public double? X
        {
            get
            {
                if (!IsValid.X)
                    throw new InvalidOperationException($"Quaternion.X is not present in this payload");
                return _X;
            }
            set
            {
                _X = value;
                // Assigning null clears presence, while assigning 0.0 keeps the component present.
                IsValid.X = value != null;
            }
        }

        [JsonPropertyName("y")]
        public double? Y
        {
            get
            {
                if (!IsValid.Y)
                    throw new InvalidOperationException($"Quaternion.Y is not present in this payload");
                return _Y;
            }
            set
            {
                _Y = value;
                IsValid.Y = value != null;
            }
        }

        [JsonPropertyName("z")]
        public double? Z
        {
            get
            {
                if (!IsValid.Z)
                    throw new InvalidOperationException($"Quaternion.Z is not present in this payload");
                return _Z;
            }
            set
            {
                _Z = value;
                IsValid.Z = value != null;
            }
        }

        [JsonPropertyName("w")]
        public double? W
        {
            get
            {
                if (!IsValid.W)
                    throw new InvalidOperationException($"Quaternion.W is not present in this payload");
                return _W;
            }
            set
            {
                _W = value;
                IsValid.W = value != null;
            }
        }

        /// <summary>
        /// A quaternion with only w = 1 produces a single w entry, so ToJson writes just that key.
        /// </summary>
        public Dictionary<string, object> ToDictionary()
        {
            var dict = new Dictionary<string, object>();

            if (IsValid.X)
                dict["x"] = X;
            if (IsValid.Y)
                dict["y"] = Y;
            if (IsValid.Z)
                dict["z"] = Z;
            if (IsValid.W)
                dict["w"] = W;

            return dict;
        }

        public string ToJson()
        {
            return JsonSerializer.Serialize(ToDictionary());
        }

        public static Quaternion? FromJson(string json)
        {
            using var doc = JsonDocument.Parse(json);
            var root = doc.RootElement;

            if (root.ValueKind != JsonValueKind.Object)
                return null;

            var obj = new Quaternion();

            if (root.TryGetProperty("x", out var pX))
            {
                try
                {
                    // Deserialize<double> accepts any JSON number, including integers such as 1. A
                    // null, a string or a boolean throws JsonException and leaves the component
                    // absent.
                    var vX = JsonSerializer.Deserialize<double>(pX.GetRawText());
                    obj.X = vX;
                    obj.IsValid.X = true;
                }
                catch (JsonException)
                {
                    // leave unset if deserialization fails
                }
            }

            if (root.TryGetProperty("y", out var pY))
            {
                try
                {
                    var vY = JsonSerializer.Deserialize<double>(pY.GetRawText());
                    obj.Y = vY;
                    obj.IsValid.Y = true;
                }
                catch (JsonException)
                {
                    // leave unset if deserialization fails
                }
            }

            if (root.TryGetProperty("z", out var pZ))
            {
                try
                {
                    var vZ = JsonSerializer.Deserialize<double>(pZ.GetRawText());
                    obj.Z = vZ;
                    obj.IsValid.Z = true;
                }
                catch (JsonException)
                {
                    // leave unset if deserialization fails
                }
            }

            if (root.TryGetProperty("w", out var pW))
            {
                try
                {
                    var vW = JsonSerializer.Deserialize<double>(pW.GetRawText());
                    obj.W = vW;
                    obj.IsValid.W = true;
                }
                catch (JsonException)
                {
                    // leave unset if deserialization fails
                }
            }

            return obj;
        }

        // Project to protobuf message
        public global::Dorrono.GatewayRos.Quaternion ToProtobufMessage()
        {
            // A fresh message starts with every component at the protobuf default of 0, so an
            // absent component is sent as 0 rather than left out. Example: with only w = 1
            // present, the message is (0, 0, 0, 1).
            var msg = new global::Dorrono.GatewayRos.Quaternion();
            if (IsValid.X)
            {
                if (X.HasValue)
                    msg.X = X.Value;
            }
            if (IsValid.Y)
            {
                if (Y.HasValue)
                    msg.Y = Y.Value;
            }
            if (IsValid.Z)
            {
                if (Z.HasValue)
                    msg.Z = Z.Value;
            }
            if (IsValid.W)
            {
                if (W.HasValue)
                    msg.W = W.Value;
            }
            return msg;
        }

        public byte[] ToProtobufBytes()
        {
            // Serializes the projected message to protobuf wire bytes.
            return this.ToProtobufMessage().ToByteArray();
        }

        /// <summary>
        /// Protobuf scalars carry no presence bit, so every component is read back as present,
        /// including one of exactly 0: an identity quaternion (0, 0, 0, 1) keeps all four.
        /// </summary>
        public static Quaternion? FromProtobufMessage(global::Dorrono.GatewayRos.Quaternion pb)
        {
            var obj = new Quaternion();
            obj.X = pb.X;
            obj.IsValid.X = true;
            obj.Y = pb.Y;
            obj.IsValid.Y = true;
            obj.Z = pb.Z;
            obj.IsValid.Z = true;
            obj.W = pb.W;
            obj.IsValid.W = true;
            return obj;
        }

        public static Quaternion? FromProtobufBytes(byte[] payload)
        {
            try
            {
                // Malformed bytes make ParseFrom throw InvalidProtocolBufferException, which is
                // turned into a null result. An empty array parses as a message with all four
                // components at 0.
                var pb = global::Dorrono.GatewayRos.Quaternion.Parser.ParseFrom(payload);
                return FromProtobufMessage(pb);
            }
            catch (global::Google.Protobuf.InvalidProtocolBufferException)
            {
                return null;
            }
        }

        // IDorronoPayload
        public byte[] ToDorronoPayloadBytes()
        {
            // Unlike ProgramCommand, the payload here is protobuf bytes, not UTF-8 JSON. A round
            // trip through these two methods turns absent components into present zeros: {"w":1}
            // comes back with x, y and z present as 0.
            return this.ToProtobufBytes();
        }

        public static Quaternion? FromDorronoPayloadBytes(byte[] payload)
        {
            return Quaternion.FromProtobufBytes(payload);
        }
    }
}

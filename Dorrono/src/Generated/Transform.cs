using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated
{
    /// <summary>
    /// Field validity markers for Transform
    /// </summary>
    public sealed class TransformValidity
    {
        /// <summary>
        /// Flags for Transform fields; true only after a non-null assignment or successful nested
        /// parse.
        /// </summary>
        [JsonPropertyName("translation")]
        public bool Translation { get; internal set; }

        [JsonPropertyName("rotation")]
        public bool Rotation { get; internal set; }
    }

    /// <summary>
    /// Transform with translation and rotation
    /// </summary>
    public sealed class Transform : IDorronoJsonPayload<Transform>
    {
        /// <summary>
        /// Field validity markers
        /// </summary>
        [JsonPropertyName("is_valid")]
        public TransformValidity IsValid { get; } = new TransformValidity();

        /// <summary>
        /// Nested message types, not System.Numerics structs, so null is a possible value and means
        /// absent.
        /// </summary>
        private Vector3 _Translation;
        private Quaternion _Rotation;

        /// <summary>
        /// 3D translation vector in meters
        /// </summary>
        [JsonPropertyName("translation")]
        public Vector3 Translation
        {
            get
            {
                // Throws when absent; check IsValid.Translation before reading.
                if (!IsValid.Translation)
                    throw new InvalidOperationException("Transform.Translation is not present in this payload");
                return _Translation;
            }
            set
            {
                _Translation = value;
                // A null vector clears the flag, so Translation cannot be present but null.
                IsValid.Translation = value != null;
            }
        }

        /// <summary>
        /// Rotation expressed as quaternion
        /// </summary>
        [JsonPropertyName("rotation")]
        public Quaternion Rotation
        {
            get
            {
                if (!IsValid.Rotation)
                    throw new InvalidOperationException("Transform.Rotation is not present in this payload");
                return _Rotation;
            }
            set
            {
                _Rotation = value;
                IsValid.Rotation = value != null;
            }
        }

        /// <summary>
        /// Converts this message to a dictionary representation
        /// </summary>
        public Dictionary<string, object> ToDictionary()
        {
            var dict = new Dictionary<string, object>();

            // Nested messages are written as their own dictionaries, giving nested JSON objects.
            if (IsValid.Translation && Translation != null)
                dict["translation"] = Translation.ToDictionary();
            if (IsValid.Rotation && Rotation != null)
                dict["rotation"] = Rotation.ToDictionary();

            return dict;
        }

        /// <summary>
        /// Serializes this message to JSON
        /// </summary>
        public string ToJson()
        {
            return JsonSerializer.Serialize(ToDictionary());
        }

        /// <summary>
        /// Deserializes a message from JSON
        /// </summary>
        public static Transform? FromJson(string json)
        {
            // Invalid JSON throws JsonException; a non-object root returns null below.
            using var doc = JsonDocument.Parse(json);
            var root = doc.RootElement;

            if (root.ValueKind != JsonValueKind.Object)
                return null;

            var msg = new Transform();

            if (root.TryGetProperty("translation", out var translationProp))
            {
                // A translation that Vector3.FromJson rejects leaves Translation absent rather
                // than failing the Transform.
                var nestedMsg = Vector3.FromJson(translationProp.GetRawText());
                if (nestedMsg != null)
                {
                    msg.Translation = nestedMsg;
                    msg.IsValid.Translation = true;
                }
            }
            if (root.TryGetProperty("rotation", out var rotationProp))
            {
                // Rotation is loaded independently, so a message may hold only one of the two
                // parts.
                var nestedMsg = Quaternion.FromJson(rotationProp.GetRawText());
                if (nestedMsg != null)
                {
                    msg.Rotation = nestedMsg;
                    msg.IsValid.Rotation = true;
                }
            }

            return msg;
        }

        /// <summary>
        /// Serializes this message to DORRONO registered payload bytes
        /// </summary>
        public byte[] ToDorronoPayloadBytes()
        {
            return Encoding.UTF8.GetBytes(ToJson());
        }

        /// <summary>
        /// Deserializes this message from DORRONO registered payload bytes
        /// </summary>
        public static Transform? FromDorronoPayloadBytes(byte[] payload)
        {
            // Reverses ToDorronoPayloadBytes with UTF-8 decoding of the entire array.
            return FromJson(Encoding.UTF8.GetString(payload));
        }
    }

}

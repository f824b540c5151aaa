/*
 * Models the reply of the list_parameter_nodes service: an optional success flag, a status message
 * and a list of node names. Each of these is paired with a presence flag in
 * ListParameterNodesResponseValidity. Setters store a value and mark it present only when it is
 * non-null, and getters throw InvalidOperationException for any field not present, so callers must
 * check IsValid before reading. ToDictionary and ToJson emit only present fields. FromJson sets
 * only the fields whose JSON value decodes to the expected type and leaves the rest absent.
 */
#nullable disable

using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated
{
    /// <summary>Generated validity flags for ListParameterNodesResponse.</summary>
    public sealed class ListParameterNodesResponseValidity
    {
        /// <summary>Whether success is present in this payload.</summary>
        [JsonPropertyName("success")]
        public bool Success { get; internal set; }

        /// <summary>Whether message is present in this payload.</summary>
        [JsonPropertyName("message")]
        public bool Message { get; internal set; }

        /// <summary>Whether nodes is present in this payload.</summary>
        [JsonPropertyName("nodes")]
        public bool Nodes { get; internal set; }
    }

    /// <summary>Generated ListParameterNodesResponse payload helpers.</summary>
    public sealed class ListParameterNodesResponse : IDorronoJsonPayload<ListParameterNodesResponse>, IDorronoPayload<ListParameterNodesResponse>
    {
        /// <summary>True when node listing succeeded.</summary>
        private bool? _Success;

        /// <summary>Status message.</summary>
        private string _Message;

        /// <summary>Parameter node names.</summary>
        private List<string> _Nodes;

        /// <summary>True when node listing succeeded.</summary>
        [JsonPropertyName("success")]
        public bool? Success
        {
            // Reading an absent field throws instead of returning null, so absence can only be
            // tested through IsValid.Success.
            get
            {
                if (!IsValid.Success)
                {
                    throw new InvalidOperationException("ListParameterNodesResponse.Success is not present in this payload");
                }

                return _Success;
            }
            set
            {
                _Success = value;
                // Assigning null clears presence, so setting Success = null removes the key from
                // ToDictionary output.
                IsValid.Success = value.HasValue;
            }
        }

        /// <summary>Status message.</summary>
        [JsonPropertyName("message")]
        public string Message
        {
            get
            {
                if (!IsValid.Message)
                {
                    throw new InvalidOperationException("ListParameterNodesResponse.Message is not present in this payload");
                }

                return _Message;
            }
            set
            {
                _Message = value;
                IsValid.Message = value != null;
            }
        }

        /// <summary>Parameter node names.</summary>
        [JsonPropertyName("nodes")]
        public List<string> Nodes
        {
            get
            {
                if (!IsValid.Nodes)
                {
                    throw new InvalidOperationException("ListParameterNodesResponse.Nodes is not present in this payload");
                }

                return _Nodes;
            }
            set
            {
                _Nodes = value;
                IsValid.Nodes = value != null;
            }
        }

        /// <summary>
        /// Each key is guarded by its flag, which both omits absent fields and avoids the throwing
        /// getters. For example, with only Nodes set to ["a"], the result holds just the nodes key.
        /// </summary>
        public Dictionary<string, object> ToDictionary()
        {
            var values = new Dictionary<string, object>();
            if (IsValid.Success)
            {
                values["success"] = Success;
            }
            if (IsValid.Message)
            {
                values["message"] = Message;
            }
            if (IsValid.Nodes)
            {
                values["nodes"] = Nodes;
            }
            return values;
        }

        /// <summary>
        /// Serializing the dictionary rather than the object keeps the is_valid flags out of the
        /// JSON. An empty response becomes "{}".
        /// </summary>
        public string ToJson()
        {
            return JsonSerializer.Serialize(ToDictionary());
        }

        public static ListParameterNodesResponse FromJson(string json)
        {
            using var document = JsonDocument.Parse(json);
            if (document.RootElement.ValueKind != JsonValueKind.Object)
            {
                return null;
            }

            var value = new ListParameterNodesResponse();
            // A bad value for one field is swallowed and leaves only that field absent. "success":
            // "yes" or "success": null makes Deserialize<bool> throw JsonException, while message
            // and nodes still decode.
            if (document.RootElement.TryGetProperty("success", out var successProperty))
            {
                try
                {
                    var decoded = JsonSerializer.Deserialize<bool>(successProperty.GetRawText());
                    value.Success = decoded;
                    value.IsValid.Success = true;
                }
                catch (JsonException)
                {
                }
            }
            if (document.RootElement.TryGetProperty("message", out var messageProperty))
            {
                try
                {
                    var decoded = JsonSerializer.Deserialize<string>(messageProperty.GetRawText());
                    // A JSON null deserializes to a null string without throwing, so this check is
                    // what keeps "message": null absent.
                    if (decoded != null)
                    {
                        value.Message = decoded;
                        value.IsValid.Message = true;
                    }
                }
                catch (JsonException)
                {
                }
            }
            if (document.RootElement.TryGetProperty("nodes", out var nodesProperty))
            {
                try
                {
                    // "nodes": ["a","b"] gives a two-item list. A non-array such as "nodes": 5
                    // throws JsonException and leaves Nodes absent.
                    var decoded = JsonSerializer.Deserialize<List<string>>(nodesProperty.GetRawText());
                    if (decoded != null)
                    {
                        value.Nodes = decoded;
                        value.IsValid.Nodes = true;
                    }
                }
                catch (JsonException)
                {
                }
            }
            return value;
        }

        public byte[] ToDorronoPayloadBytes()
        {
            return Encoding.UTF8.GetBytes(ToJson());
        }

        /// <summary>
        /// Decodes the whole array as UTF-8 and then has the same outcomes as FromJson: null for a
        /// non-object root and JsonException for malformed text.
        /// </summary>
        public static ListParameterNodesResponse FromDorronoPayloadBytes(byte[] payload)
        {
            return FromJson(Encoding.UTF8.GetString(payload));
        }

        /// <summary>
        /// One validity object is created per instance. Its setters are internal, so outside the
        /// assembly presence changes only through the property setters or FromJson.
        /// </summary>
        [JsonPropertyName("is_valid")]
        public ListParameterNodesResponseValidity IsValid { get; } = new();
    }
}

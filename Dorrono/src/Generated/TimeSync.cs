using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated
{
    /// <summary>
    /// Field validity markers for TimeSync
    /// </summary>
    public sealed class TimeSyncValidity
    {
        /// <summary>
        /// Anyone can read these flags, but code outside this assembly cannot set them; TimeSync's
        /// property setters and FromJson update them.
        /// </summary>
        [JsonPropertyName("header")]
        public bool Header { get; internal set; }

        [JsonPropertyName("utc_seconds")]
        public bool Utc_seconds { get; internal set; }

        [JsonPropertyName("utc_nanoseconds")]
        public bool Utc_nanoseconds { get; internal set; }

        [JsonPropertyName("synced")]
        public bool Synced { get; internal set; }

        [JsonPropertyName("source")]
        public bool Source { get; internal set; }
    }

    /// <summary>
    /// Realtime clock alignment status
    /// </summary>
    public sealed class TimeSync : IDorronoJsonPayload<TimeSync>, IDorronoTopicMessage<TimeSync>
    {
        /// <summary>
        /// Field validity markers
        /// </summary>
        [JsonPropertyName("is_valid")]
        public TimeSyncValidity IsValid { get; } = new TimeSyncValidity();

        /// <summary>
        /// Each backing field pairs with the same-named flag in IsValid; through the setters, that
        /// flag is false exactly when the field is null.
        /// </summary>
        private RosHeader _Header;
        private long? _Utc_seconds;
        private uint? _Utc_nanoseconds;
        private bool? _Synced;
        private string _Source;

        /// <summary>
        /// ROS 2 header containing timestamp and frame_id
        /// </summary>
        [JsonPropertyName("header")]
        public RosHeader Header
        {
            get
            {
                // Reading an absent field throws InvalidOperationException instead of returning
                // null, so callers test IsValid.Header before reading.
                if (!IsValid.Header)
                    throw new InvalidOperationException("TimeSync.Header is not present in this payload");
                return _Header;
            }
            set
            {
                _Header = value;
                // Assigning null marks the header absent again, so ToDictionary then leaves out
                // the "header" key.
                IsValid.Header = value != null;
            }
        }

        /// <summary>
        /// UTC seconds since Unix epoch
        /// </summary>
        [JsonPropertyName("utc_seconds")]
        public long? Utc_seconds
        {
            get
            {
                if (!IsValid.Utc_seconds)
                    throw new InvalidOperationException("TimeSync.Utc_seconds is not present in this payload");
                return _Utc_seconds;
            }
            set
            {
                _Utc_seconds = value;
                // The flag follows HasValue, not the number, so setting 0 marks the field present
                // and only null clears it.
                IsValid.Utc_seconds = value.HasValue;
            }
        }

        /// <summary>
        /// UTC nanoseconds within the current second
        /// </summary>
        [JsonPropertyName("utc_nanoseconds")]
        public uint? Utc_nanoseconds
        {
            get
            {
                // Like the other getters, this throws for an absent value, so
                // IsValid.Utc_nanoseconds is the non-throwing way to ask.
                if (!IsValid.Utc_nanoseconds)
                    throw new InvalidOperationException("TimeSync.Utc_nanoseconds is not present in this payload");
                return _Utc_nanoseconds;
            }
            set
            {
                _Utc_nanoseconds = value;
                // The setter does no range check; a value of 1000000000 or more is stored and
                // flagged like any other.
                IsValid.Utc_nanoseconds = value.HasValue;
            }
        }

        /// <summary>
        /// True when the backend clock considers itself synced
        /// </summary>
        [JsonPropertyName("synced")]
        public bool? Synced
        {
            get
            {
                if (!IsValid.Synced)
                    throw new InvalidOperationException("TimeSync.Synced is not present in this payload");
                return _Synced;
            }
            set
            {
                _Synced = value;
                // false is a present value: Synced = false sets the flag, and only null clears it.
                IsValid.Synced = value.HasValue;
            }
        }

        /// <summary>
        /// Source of the synchronized UTC clock, for example an NTP host
        /// </summary>
        [JsonPropertyName("source")]
        public string Source
        {
            get
            {
                if (!IsValid.Source)
                    throw new InvalidOperationException("TimeSync.Source is not present in this payload");
                return _Source;
            }
            set
            {
                _Source = value;
                // An empty string counts as present; only null clears the flag.
                IsValid.Source = value != null;
            }
        }

        /// <summary>
        /// Converts this message to a dictionary representation
        /// </summary>
        public Dictionary<string, object> ToDictionary()
        {
            var dict = new Dictionary<string, object>();

            // The flag is tested first, so short-circuit evaluation keeps the throwing getter from
            // running for an absent header. The header is stored as its own nested dictionary, so
            // the JSON holds an object under "header".
            if (IsValid.Header && Header != null)
                dict["header"] = Header.ToDictionary();
            // Nullable values are boxed into the dictionary, so a present Utc_seconds of 42
            // serializes as the number 42. An absent field adds no key at all rather than a null.
            if (IsValid.Utc_seconds)
                dict["utc_seconds"] = Utc_seconds;
            if (IsValid.Utc_nanoseconds)
                dict["utc_nanoseconds"] = Utc_nanoseconds;
            if (IsValid.Synced)
                dict["synced"] = Synced;
            if (IsValid.Source)
                dict["source"] = Source;

            return dict;
        }

        /// <summary>
        /// Serializes this message to JSON
        /// </summary>
        public string ToJson()
        {
            // The output has only the keys that ToDictionary added; the IsValid object itself is
            // not written.
            return JsonSerializer.Serialize(ToDictionary());
        }

        /// <summary>
        /// Deserializes a message from JSON
        /// </summary>
        public static TimeSync? FromJson(string json)
        {
            // Invalid JSON text makes JsonDocument.Parse throw a JsonException before any field is
            // read. A well-formed root that is not an object returns null instead. The using
            // statement disposes the document after all values have been copied out.
            using var doc = JsonDocument.Parse(json);
            var root = doc.RootElement;

            if (root.ValueKind != JsonValueKind.Object)
                return null;

            // A new instance starts with every flag false. Each block below sets one field only if
            // its key exists and converts, so missing or unconvertible keys leave that field
            // absent.
            var msg = new TimeSync();

            if (root.TryGetProperty("header", out var headerProp))
            {
                // The nested object is passed to RosHeader.FromJson as raw text; a null result
                // leaves Header absent.
                var nestedMsg = RosHeader.FromJson(headerProp.GetRawText());
                if (nestedMsg != null)
                {
                    msg.Header = nestedMsg;
                    msg.IsValid.Header = true;
                }
            }
            if (root.TryGetProperty("utc_seconds", out var utc_secondsProp))
            {
                try
                {
                    // A wrong JSON type or an out-of-range number throws JsonException, which the
                    // empty catch swallows. For example, {"utc_seconds":"12"} leaves Utc_seconds
                    // absent while the other keys still load.
                    var value = JsonSerializer.Deserialize<long>(utc_secondsProp.GetRawText());
                    msg.Utc_seconds = value;
                    msg.IsValid.Utc_seconds = true;
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("utc_nanoseconds", out var utc_nanosecondsProp))
            {
                try
                {
                    // Converting to uint rejects negatives and fractions, so "utc_nanoseconds": -1
                    // leaves the field absent.
                    var value = JsonSerializer.Deserialize<uint>(utc_nanosecondsProp.GetRawText());
                    msg.Utc_nanoseconds = value;
                    msg.IsValid.Utc_nanoseconds = true;
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("synced", out var syncedProp))
            {
                try
                {
                    // Only the JSON literals true and false convert; a string such as "true"
                    // throws and is skipped.
                    var value = JsonSerializer.Deserialize<bool>(syncedProp.GetRawText());
                    msg.Synced = value;
                    msg.IsValid.Synced = true;
                }
                catch (JsonException)
                {
                }
            }
            if (root.TryGetProperty("source", out var sourceProp))
            {
                try
                {
                    // A JSON null deserializes to a null string rather than throwing, hence the
                    // explicit check; {"source":null} leaves Source absent.
                    var value = JsonSerializer.Deserialize<string>(sourceProp.GetRawText());
                    if (value != null)
                    {
                        msg.Source = value;
                        msg.IsValid.Source = true;
                    }
                }
                catch (JsonException)
                {
                }
            }

            return msg;
        }

        /// <summary>
        /// Serializes this message to DORRONO registered payload bytes
        /// </summary>
        public byte[] ToDorronoPayloadBytes()
        {
            // UTF-8 bytes of the JSON text; FromDorronoPayloadBytes reverses this with the same
            // encoding.
            return Encoding.UTF8.GetBytes(ToJson());
        }

        /// <summary>
        /// Deserializes this message from DORRONO registered payload bytes
        /// </summary>
        public static TimeSync? FromDorronoPayloadBytes(byte[] payload)
        {
            // Decodes the entire array as UTF-8 and then takes on FromJson's outcomes: null for a
            // non-object root and an exception for invalid JSON. A null array makes GetString
            // throw ArgumentNullException.
            return FromJson(Encoding.UTF8.GetString(payload));
        }
        /// <summary>
        /// These members are descriptive metadata. Publish and Subscribe below repeat the
        /// "time_sync" name and the device scope as literals instead of reading them, so a rename
        /// has to change both places.
        /// </summary>
        public static string DorronoMessageName => "time_sync";
        public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
        public static string DorronoDirection => "publish";
        /// <summary>
        /// Publish uses this as the quality-of-service default when a non-session client is given a
        /// null qos.
        /// </summary>
        public static uint DorronoQos => 0;
        public static bool DorronoRetain => false;
    }

    /// <summary>
    /// Publish/subscribe helpers for TimeSync on DORRONO logical request/response halves
    /// </summary>
    public static class TimeSyncPubSub
    {
        /// <summary>
        /// Publishes a TimeSync message on an DORRONO serve half
        /// </summary>
        public static int Publish(IRawMessageClient client, TimeSync message, int? qos = null)
        {
            var payload = message.ToDorronoPayloadBytes();
            // A Session takes the reliable path, which receives no qos argument, so a caller's qos
            // has no effect there.
            if (client is Session session)
            {
                session.PublishReliableRawName("time_sync", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payload, TimeSync.DorronoEncoding);
                return 0;
            }

            // The encoding is passed as JSON directly rather than through
            // TimeSync.DorronoEncoding; both currently name JSON.
            client.PublishRawName("time_sync", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, payload, dorrono_encoding_t.DORRONO_ENCODING_JSON, qos ?? (int)TimeSync.DorronoQos);
            // The method returns 0 on both paths, whatever the client calls did.
            return 0;
        }

        /// <summary>
        /// Subscribes to TimeSync messages. Registering any callback starts one background receive thread for the session.
        /// </summary>
        public static Subscription Subscribe(IRawMessageClient client, Action<TimeSync> callback)
        {
            // The raw callback ignores its topic-name and user-data arguments, and null is
            // registered as the user data.
            return client.SubscribeRawName("time_sync", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (topicName, payload, payloadSize, userData) =>
            {
                // Only the first payloadSize bytes are copied before decoding, so bytes past the
                // reported size never reach the parser.
                var decoded = TimeSync.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
                // Payloads whose JSON root is not an object are dropped without reaching the
                // callback.
                if (decoded != null)
                    callback(decoded);
            }, null);
        }
    }
}

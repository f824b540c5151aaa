using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace Dorrono.Generated
{
    /// <summary>
    /// Validity tracking for ProcessMonitor
    /// </summary>
    public sealed class ProcessMonitorValidity
    {
        /// <summary>
        /// Each flag is true only when the matching ProcessMonitor field holds a value. Flags are
        /// set through that class's setters or its FromJson, because the setters here are internal.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("header")]
        public bool Header { get; internal set; }

        [System.Text.Json.Serialization.JsonPropertyName("process_name")]
        public bool Process_name { get; internal set; }

        [System.Text.Json.Serialization.JsonPropertyName("pid")]
        public bool Pid { get; internal set; }

        [System.Text.Json.Serialization.JsonPropertyName("state")]
        public bool State { get; internal set; }

        [System.Text.Json.Serialization.JsonPropertyName("is_alive")]
        public bool Is_alive { get; internal set; }

        [System.Text.Json.Serialization.JsonPropertyName("cpu_usage_percent")]
        public bool Cpu_usage_percent { get; internal set; }

        [System.Text.Json.Serialization.JsonPropertyName("memory_usage_kb")]
        public bool Memory_usage_kb { get; internal set; }

        [System.Text.Json.Serialization.JsonPropertyName("memory_usage_mb")]
        public bool Memory_usage_mb { get; internal set; }

        [System.Text.Json.Serialization.JsonPropertyName("cpu_threshold_exceeded")]
        public bool Cpu_threshold_exceeded { get; internal set; }

        [System.Text.Json.Serialization.JsonPropertyName("memory_threshold_exceeded")]
        public bool Memory_threshold_exceeded { get; internal set; }

        [System.Text.Json.Serialization.JsonPropertyName("error_message")]
        public bool Error_message { get; internal set; }
    }

    /// <summary>
    /// Per-process monitoring (CPU, memory, existence).
    /// </summary>
    public sealed class ProcessMonitor : IDorronoJsonPayload<ProcessMonitor>, IDorronoPayload<ProcessMonitor>, IDorronoTopicMessage<ProcessMonitor>
    {
        /// <summary>
        /// The memory usage fields are stored separately in kilobytes and in megabytes, and nothing
        /// here derives one from the other. The two can disagree, or only one may be present.
        /// </summary>
        private RosHeader _Header;
        private string _Process_name;
        private int? _Pid;
        private uint? _State;
        private bool? _Is_alive;
        private double? _Cpu_usage_percent;
        private ulong? _Memory_usage_kb;
        private ulong? _Memory_usage_mb;
        private bool? _Cpu_threshold_exceeded;
        private bool? _Memory_threshold_exceeded;
        private string _Error_message;

        /// <summary>
        /// Reading this property while IsValid.Header is false throws, so consumers should test the
        /// flag first for any field a publisher might omit.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("header")]
        public RosHeader Header { get => IsValid.Header ? _Header : throw new InvalidOperationException("ProcessMonitor.Header is not present in this payload"); set { _Header = value; IsValid.Header = value != null; } }

        [System.Text.Json.Serialization.JsonPropertyName("process_name")]
        public string Process_name { get => IsValid.Process_name ? _Process_name : throw new InvalidOperationException("ProcessMonitor.Process_name is not present in this payload"); set { _Process_name = value; IsValid.Process_name = value != null; } }

        [System.Text.Json.Serialization.JsonPropertyName("pid")]
        public int? Pid { get => IsValid.Pid ? _Pid : throw new InvalidOperationException("ProcessMonitor.Pid is not present in this payload"); set { _Pid = value; IsValid.Pid = value != null; } }

        [System.Text.Json.Serialization.JsonPropertyName("state")]
        public uint? State { get => IsValid.State ? _State : throw new InvalidOperationException("ProcessMonitor.State is not present in this payload"); set { _State = value; IsValid.State = value != null; } }

        /// <summary>
        /// The bool fields are nullable so that "not sent" stays distinct from false. An absent
        /// Is_alive throws on read rather than returning false.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("is_alive")]
        public bool? Is_alive { get => IsValid.Is_alive ? _Is_alive : throw new InvalidOperationException("ProcessMonitor.Is_alive is not present in this payload"); set { _Is_alive = value; IsValid.Is_alive = value != null; } }

        [System.Text.Json.Serialization.JsonPropertyName("cpu_usage_percent")]
        public double? Cpu_usage_percent { get => IsValid.Cpu_usage_percent ? _Cpu_usage_percent : throw new InvalidOperationException("ProcessMonitor.Cpu_usage_percent is not present in this payload"); set { _Cpu_usage_percent = value; IsValid.Cpu_usage_percent = value != null; } }

        [System.Text.Json.Serialization.JsonPropertyName("memory_usage_kb")]
        public ulong? Memory_usage_kb { get => IsValid.Memory_usage_kb ? _Memory_usage_kb : throw new InvalidOperationException("ProcessMonitor.Memory_usage_kb is not present in this payload"); set { _Memory_usage_kb = value; IsValid.Memory_usage_kb = value != null; } }

        [System.Text.Json.Serialization.JsonPropertyName("memory_usage_mb")]
        public ulong? Memory_usage_mb { get => IsValid.Memory_usage_mb ? _Memory_usage_mb : throw new InvalidOperationException("ProcessMonitor.Memory_usage_mb is not present in this payload"); set { _Memory_usage_mb = value; IsValid.Memory_usage_mb = value != null; } }

        [System.Text.Json.Serialization.JsonPropertyName("cpu_threshold_exceeded")]
        public bool? Cpu_threshold_exceeded { get => IsValid.Cpu_threshold_exceeded ? _Cpu_threshold_exceeded : throw new InvalidOperationException("ProcessMonitor.Cpu_threshold_exceeded is not present in this payload"); set { _Cpu_threshold_exceeded = value; IsValid.Cpu_threshold_exceeded = value != null; } }

        [System.Text.Json.Serialization.JsonPropertyName("memory_threshold_exceeded")]
        public bool? Memory_threshold_exceeded { get => IsValid.Memory_threshold_exceeded ? _Memory_threshold_exceeded : throw new InvalidOperationException("ProcessMonitor.Memory_threshold_exceeded is not present in this payload"); set { _Memory_threshold_exceeded = value; IsValid.Memory_threshold_exceeded = value != null; } }

        [System.Text.Json.Serialization.JsonPropertyName("error_message")]
        public string Error_message { get => IsValid.Error_message ? _Error_message : throw new InvalidOperationException("ProcessMonitor.Error_message is not present in this payload"); set { _Error_message = value; IsValid.Error_message = value != null; } }

        /// <summary>
        /// Convert the payload to a dictionary
        /// </summary>
        public Dictionary<string, object> ToDictionary()
        {
            var result = new Dictionary<string, object>();
            // The flag is checked before the getter is called, so building the dictionary never
            // throws for absent fields.
            if (IsValid.Header && Header != null)
            {
                result["header"] = Header.ToDictionary();
            }

            if (IsValid.Process_name)
            {
                result["process_name"] = Process_name;
            }

            if (IsValid.Pid)
            {
                // The value is boxed as int? and written by the serializer as a plain JSON number.
                result["pid"] = Pid;
            }

            if (IsValid.State)
            {
                result["state"] = State;
            }

            if (IsValid.Is_alive)
            {
                result["is_alive"] = Is_alive;
            }

            if (IsValid.Cpu_usage_percent)
            {
                result["cpu_usage_percent"] = Cpu_usage_percent;
            }

            if (IsValid.Memory_usage_kb)
            {
                result["memory_usage_kb"] = Memory_usage_kb;
            }

            if (IsValid.Memory_usage_mb)
            {
                result["memory_usage_mb"] = Memory_usage_mb;
            }

            if (IsValid.Cpu_threshold_exceeded)
            {
                result["cpu_threshold_exceeded"] = Cpu_threshold_exceeded;
            }

            if (IsValid.Memory_threshold_exceeded)
            {
                result["memory_threshold_exceeded"] = Memory_threshold_exceeded;
            }

            if (IsValid.Error_message)
            {
                result["error_message"] = Error_message;
            }

            return result;
        }

        /// <summary>
        /// Convert the payload to JSON
        /// </summary>
        public string ToJson()
        {
            // Serializing the dictionary emits only fields that are present, and leaves out the
            // is_valid object that ordinary serialization of this class would include.
            return System.Text.Json.JsonSerializer.Serialize(this.ToDictionary());
        }

        /// <summary>
        /// Create a ProcessMonitor from JSON
        /// </summary>
        public static ProcessMonitor FromJson(string json)
        {
            using JsonDocument document = JsonDocument.Parse(json);
            var root = document.RootElement;
            // Only a JSON object root is accepted. An array or scalar root returns null, which
            // Subscribe treats as a message to skip.
            if (root.ValueKind != JsonValueKind.Object)
            {
                return null;
            }

            var result = new ProcessMonitor();
            // Parse Header
            if (root.TryGetProperty("header", out var headerElement))
            {
                var headerObj = RosHeader.FromJson(headerElement.GetRawText());
                if (headerObj != null)
                {
                    result.Header = headerObj;
                    result.IsValid.Header = true;
                }
                else
                {
                    // The payload did not contain a valid RosHeader; leave result.Header and result.IsValid.Header unset
                }
            }
            else
            {
                // The payload did not contain a 'header' field; leave result.Header and result.IsValid.Header unset
            }
            // Parse Process_name
            if (root.TryGetProperty("process_name", out var process_nameElement))
            {
                try
                {
                    string process_nameValue = JsonSerializer.Deserialize<string>(process_nameElement.GetRawText());
                    if (process_nameValue != null)
                    {
                        result.Process_name = process_nameValue;
                        result.IsValid.Process_name = true;
                    }
                    else
                    {
                        // The payload's 'process_name' value was null; leave result.Process_name and result.IsValid.Process_name unset
                    }
                }
                catch (JsonException)
                {
                    // The payload did not contain a value of the correct type for the 'process_name' field; leave result.Process_name and result.IsValid.Process_name unset
                }
            }
            else
            {
                // The payload did not contain a 'process_name' field; leave result.Process_name and result.IsValid.Process_name unset
            }
            // Parse Pid
            if (root.TryGetProperty("pid", out var pidElement))
            {
                try
                {
                    // A pid outside int range, or given as a fraction such as 12.5, throws
                    // JsonException and leaves Pid absent.
                    int pidValue = JsonSerializer.Deserialize<int>(pidElement.GetRawText());
                    {
                        result.Pid = pidValue;
                        result.IsValid.Pid = true;
                    }
                }
                catch (JsonException)
                {
                    // The payload did not contain a value of the correct type for the 'pid' field; leave result.Pid and result.IsValid.Pid unset
                }
            }
            else
            {
                // The payload did not contain a 'pid' field; leave result.Pid and result.IsValid.Pid unset
            }
            // Parse State
            if (root.TryGetProperty("state", out var stateElement))
            {
                try
                {
                    uint stateValue = JsonSerializer.Deserialize<uint>(stateElement.GetRawText());
                    {
                        result.State = stateValue;
                        result.IsValid.State = true;
                    }
                }
                catch (JsonException)
                {
                    // The payload did not contain a value of the correct type for the 'state' field; leave result.State and result.IsValid.State unset
                }
            }
            else
            {
                // The payload did not contain a 'state' field; leave result.State and result.IsValid.State unset
            }
            // Parse Is_alive
            if (root.TryGetProperty("is_alive", out var is_aliveElement))
            {
                try
                {
                    // Only JSON true or false are accepted. A string "true", a number 1 or a JSON
                    // null throws, and Is_alive stays absent.
                    bool is_aliveValue = JsonSerializer.Deserialize<bool>(is_aliveElement.GetRawText());
                    {
                        result.Is_alive = is_aliveValue;
                        result.IsValid.Is_alive = true;
                    }
                }
                catch (JsonException)
                {
                    // The payload did not contain a value of the correct type for the 'is_alive' field; leave result.Is_alive and result.IsValid.Is_alive unset
                }
            }
            else
            {
                // The payload did not contain a 'is_alive' field; leave result.Is_alive and result.IsValid.Is_alive unset
            }
            // Parse Cpu_usage_percent
            if (root.TryGetProperty("cpu_usage_percent", out var cpu_usage_percentElement))
            {
                try
                {
                    // Integer JSON values such as 50 also deserialize to double, so 50 and 50.0
                    // both give 50.0.
                    double cpu_usage_percentValue = JsonSerializer.Deserialize<double>(cpu_usage_percentElement.GetRawText());
                    {
                        result.Cpu_usage_percent = cpu_usage_percentValue;
                        result.IsValid.Cpu_usage_percent = true;
                    }
                }
                catch (JsonException)
                {
                    // The payload did not contain a value of the correct type for the 'cpu_usage_percent' field; leave result.Cpu_usage_percent and result.IsValid.Cpu_usage_percent unset
                }
            }
            else
            {
                // The payload did not contain a 'cpu_usage_percent' field; leave result.Cpu_usage_percent and result.IsValid.Cpu_usage_percent unset
            }
            // Parse Memory_usage_kb
            if (root.TryGetProperty("memory_usage_kb", out var memory_usage_kbElement))
            {
                try
                {
                    // Negative numbers and values above ulong.MaxValue throw here, so a negative
                    // reading never becomes a huge unsigned value.
                    ulong memory_usage_kbValue = JsonSerializer.Deserialize<ulong>(memory_usage_kbElement.GetRawText());
                    {
                        result.Memory_usage_kb = memory_usage_kbValue;
                        result.IsValid.Memory_usage_kb = true;
                    }
                }
                catch (JsonException)
                {
                    // The payload did not contain a value of the correct type for the 'memory_usage_kb' field; leave result.Memory_usage_kb and result.IsValid.Memory_usage_kb unset
                }
            }
            else
            {
                // The payload did not contain a 'memory_usage_kb' field; leave result.Memory_usage_kb and result.IsValid.Memory_usage_kb unset
            }
            // Parse Memory_usage_mb
            if (root.TryGetProperty("memory_usage_mb", out var memory_usage_mbElement))
            {
                try
                {
                    ulong memory_usage_mbValue = JsonSerializer.Deserialize<ulong>(memory_usage_mbElement.GetRawText());
                    {
                        result.Memory_usage_mb = memory_usage_mbValue;
                        result.IsValid.Memory_usage_mb = true;
                    }
                }
                catch (JsonException)
                {
                    // The payload did not contain a value of the correct type for the 'memory_usage_mb' field; leave result.Memory_usage_mb and result.IsValid.Memory_usage_mb unset
                }
            }
            else
            {
                // The payload did not contain a 'memory_usage_mb' field; leave result.Memory_usage_mb and result.IsValid.Memory_usage_mb unset
            }
            // Parse Cpu_threshold_exceeded
            if (root.TryGetProperty("cpu_threshold_exceeded", out var cpu_threshold_exceededElement))
            {
                try
                {
                    bool cpu_threshold_exceededValue = JsonSerializer.Deserialize<bool>(cpu_threshold_exceededElement.GetRawText());
                    {
                        result.Cpu_threshold_exceeded = cpu_threshold_exceededValue;
                        result.IsValid.Cpu_threshold_exceeded = true;
                    }
                }
                catch (JsonException)
                {
                    // The payload did not contain a value of the correct type for the 'cpu_threshold_exceeded' field; leave result.Cpu_threshold_exceeded and result.IsValid.Cpu_threshold_exceeded unset
                }
            }
            else
            {
                // The payload did not contain a 'cpu_threshold_exceeded' field; leave result.Cpu_threshold_exceeded and result.IsValid.Cpu_threshold_exceeded unset
            }
            // Parse Memory_threshold_exceeded
            if (root.TryGetProperty("memory_threshold_exceeded", out var memory_threshold_exceededElement))
            {
                try
                {
                    bool memory_threshold_exceededValue = JsonSerializer.Deserialize<bool>(memory_threshold_exceededElement.GetRawText());
                    {
                        result.Memory_threshold_exceeded = memory_threshold_exceededValue;
                        result.IsValid.Memory_threshold_exceeded = true;
                    }
                }
                catch (JsonException)
                {
                    // The payload did not contain a value of the correct type for the 'memory_threshold_exceeded' field; leave result.Memory_threshold_exceeded and result.IsValid.Memory_threshold_exceeded unset
                }
            }
            else
            {
                // The payload did not contain a 'memory_threshold_exceeded' field; leave result.Memory_threshold_exceeded and result.IsValid.Memory_threshold_exceeded unset
            }
            // Parse Error_message
            if (root.TryGetProperty("error_message", out var error_messageElement))
            {
                try
                {
                    string error_messageValue = JsonSerializer.Deserialize<string>(error_messageElement.GetRawText());
                    // A JSON null for error_message leaves the field absent. Because ToDictionary
                    // skips absent fields, the null is not echoed back as an explicit null.
                    if (error_messageValue != null)
                    {
                        result.Error_message = error_messageValue;
                        result.IsValid.Error_message = true;
                    }
                    else
                    {
                        // The payload's 'error_message' value was null; leave result.Error_message and result.IsValid.Error_message unset
                    }
                }
                catch (JsonException)
                {
                    // The payload did not contain a value of the correct type for the 'error_message' field; leave result.Error_message and result.IsValid.Error_message unset
                }
            }
            else
            {
                // The payload did not contain a 'error_message' field; leave result.Error_message and result.IsValid.Error_message unset
            }
            // Each field is parsed on its own, so one bad field never discards the others.
            return result;
        }

        /// <summary>
        /// Convert the payload to bytes
        /// </summary>
        public byte[] ToDorronoPayloadBytes()
        {
            return Encoding.UTF8.GetBytes(this.ToJson());
        }

        /// <summary>
        /// Create a ProcessMonitor from bytes
        /// </summary>
        public static ProcessMonitor FromDorronoPayloadBytes(byte[] payload)
        {
            // This is the inverse of ToDorronoPayloadBytes, expecting UTF-8 JSON text. A
            // non-object root gives null, but bytes that do not form JSON throw.
            return FromJson(Encoding.UTF8.GetString(payload));
        }

        /// <summary>
        /// Validity tracking for ProcessMonitor
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("is_valid")]
        public ProcessMonitorValidity IsValid { get; } = new ProcessMonitorValidity();

        /// <summary>
        /// The topic string passed in ProcessMonitorPubSub repeats this name as a literal, so the
        /// two must be kept in step.
        /// </summary>
        public static string DorronoMessageName => "process_monitor";

        public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

        public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;

        public static string DorronoDirection => "publish";

        public static uint DorronoQos => 0;

        public static bool DorronoRetain => false;
    }

    /// <summary>
    /// Helper methods for publishing and subscribing to ProcessMonitor
    /// </summary>
    public static class ProcessMonitorPubSub
    {
        /// <summary>
        /// A Session client always takes the reliable path, and any qos passed in is ignored there.
        /// </summary>
        public static int Publish(IRawMessageClient client, ProcessMonitor message, int? qos = null)
        {
            byte[] payloadBytes = message.ToDorronoPayloadBytes();
            var session = client as Session;
            if (session != null)
            {
                session.PublishReliableRawName(
                    "process_monitor",
                    dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE,
                    payloadBytes,
                    ProcessMonitor.DorronoEncoding);
            }
            else
            {
                // qos falls back to DorronoQos, which is 0, only when it is null. A negative qos
                // wraps around when cast to uint.
                client.PublishRawName(
                    "process_monitor",
                    dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE,
                    payloadBytes,
                    ProcessMonitor.DorronoEncoding,
                    (int)((uint?)qos ?? ProcessMonitor.DorronoQos));
            }
            // The method returns 0 on both paths, so publish failures are not reported through
            // this value.
            return 0;
        }

        public static Subscription Subscribe(IRawMessageClient client, Action<ProcessMonitor> callback)
        {
            return client.SubscribeRawName(
                "process_monitor",
                dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE,
                (topicName, payload, payloadSize, _) =>
                {
                   // The copy is limited to payloadSize bytes because the buffer may be larger
                   // than the message. Input that parses to a root that is not a JSON object is
                   // skipped without calling the callback, but text that is not JSON at all throws
                   // inside this handler.
                   var incoming = ProcessMonitor.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
                   if (incoming != null)
                   {
                       callback(incoming);
                   }
                },
                null);
        }
    }
}

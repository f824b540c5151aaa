using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;

namespace Dorrono.Generated
{
    /// <summary>
    /// Holds one flag per ProgramCommand field, all false on a new instance. The setters are
    /// internal, and in this file they are changed only by the ProgramCommand property setters and
    /// by FromJson.
    /// </summary>
    public sealed class ProgramCommandValidity
    {
        [JsonPropertyName("header")]
        public bool Header { get; internal set; }

        [JsonPropertyName("command")]
        public bool Command { get; internal set; }

        [JsonPropertyName("program_name")]
        public bool Program_name { get; internal set; }

        [JsonPropertyName("start_line")]
        public bool Start_line { get; internal set; }

        [JsonPropertyName("target_line")]
        public bool Target_line { get; internal set; }

        [JsonPropertyName("command_id")]
        public bool Command_id { get; internal set; }

        [JsonPropertyName("source")]
        public bool Source { get; internal set; }

        [JsonPropertyName("bool_params")]
        public bool Bool_params { get; internal set; }

        [JsonPropertyName("float_params")]
        public bool Float_params { get; internal set; }

        [JsonPropertyName("int_params")]
        public bool Int_params { get; internal set; }

        [JsonPropertyName("string_params")]
        public bool String_params { get; internal set; }

        [JsonPropertyName("execution_context")]
        public bool Execution_context { get; internal set; }

        [JsonPropertyName("priority")]
        public bool Priority { get; internal set; }
    }

    public sealed class ProgramCommand : IDorronoJsonPayload<ProgramCommand>, IDorronoPayload<ProgramCommand>, IDorronoTopicMessage<ProgramCommand>
    {
        /// <summary>
        /// Created once per command and never replaced. Every getter checks its flag here before
        /// returning the stored value. ToJson serializes only the dictionary, so is_valid never
        /// appears in that output.
        /// </summary>
        [JsonPropertyName("is_valid")]
        public ProgramCommandValidity IsValid { get; } = new ProgramCommandValidity();

        /// <summary>
        /// Backing values. The default! initializers only silence nullability warnings, and each
        /// field is meaningful only while its IsValid flag is true.
        /// </summary>
        private RosHeader _Header = default!;
        private uint? _Command = default!;
        private string _Program_name = default!;
        private int? _Start_line = default!;
        private int? _Target_line = default!;
        private string _Command_id = default!;
        private string _Source = default!;
        private List<bool> _Bool_params = default!;
        private List<double> _Float_params = default!;
        private List<int> _Int_params = default!;
        private List<string> _String_params = default!;
        private string _Execution_context = default!;
        private uint? _Priority = default!;

        [JsonPropertyName("header")]
        public RosHeader Header
        {
            get
            {
                // An unset field fails fast with InvalidOperationException instead of returning
                // null, so callers must check IsValid.Header first when presence is uncertain.
                if (!IsValid.Header)
                    throw new InvalidOperationException($"ProgramCommand.Header is not present in this payload");
                return _Header;
            }
            set
            {
                _Header = value;
                // Presence is derived from the value itself, so assigning null is how a field is
                // marked absent again.
                IsValid.Header = value != null;
            }
        }

        [JsonPropertyName("command")]
        public uint? Command
        {
            get
            {
                if (!IsValid.Command)
                    throw new InvalidOperationException($"ProgramCommand.Command is not present in this payload");
                return _Command;
            }
            set
            {
                _Command = value;
                // For the nullable numbers, null also clears presence. Command = null makes later
                // reads throw, while Command = 0 stays present and is written out as 0.
                IsValid.Command = value != null;
            }
        }

        [JsonPropertyName("program_name")]
        public string Program_name
        {
            get
            {
                if (!IsValid.Program_name)
                    throw new InvalidOperationException($"ProgramCommand.Program_name is not present in this payload");
                return _Program_name;
            }
            set
            {
                _Program_name = value;
                // An empty string counts as present, because only null clears the flag.
                IsValid.Program_name = value != null;
            }
        }

        [JsonPropertyName("start_line")]
        public int? Start_line
        {
            get
            {
                if (!IsValid.Start_line)
                    throw new InvalidOperationException($"ProgramCommand.Start_line is not present in this payload");
                return _Start_line;
            }
            set
            {
                _Start_line = value;
                IsValid.Start_line = value != null;
            }
        }

        [JsonPropertyName("target_line")]
        public int? Target_line
        {
            get
            {
                if (!IsValid.Target_line)
                    throw new InvalidOperationException($"ProgramCommand.Target_line is not present in this payload");
                return _Target_line;
            }
            set
            {
                _Target_line = value;
                IsValid.Target_line = value != null;
            }
        }

        [JsonPropertyName("command_id")]
        public string Command_id
        {
            get
            {
                if (!IsValid.Command_id)
                    throw new InvalidOperationException($"ProgramCommand.Command_id is not present in this payload");
                return _Command_id;
            }
            set
            {
                _Command_id = value;
                IsValid.Command_id = value != null;
            }
        }

        [JsonPropertyName("source")]
        public string Source
        {
            get
            {
                if (!IsValid.Source)
                    throw new InvalidOperationException($"ProgramCommand.Source is not present in this payload");
                return _Source;
            }
            set
            {
                _Source = value;
                IsValid.Source = value != null;
            }
        }

        [JsonPropertyName("bool_params")]
        public List<bool> Bool_params
        {
            get
            {
                if (!IsValid.Bool_params)
                    throw new InvalidOperationException($"ProgramCommand.Bool_params is not present in this payload");
                return _Bool_params;
            }
            set
            {
                // The list is stored by reference, so later changes the caller makes to the same
                // list show through this property and through ToDictionary.
                _Bool_params = value;
                IsValid.Bool_params = value != null;
            }
        }

        [JsonPropertyName("float_params")]
        public List<double> Float_params
        {
            get
            {
                if (!IsValid.Float_params)
                    throw new InvalidOperationException($"ProgramCommand.Float_params is not present in this payload");
                return _Float_params;
            }
            set
            {
                _Float_params = value;
                IsValid.Float_params = value != null;
            }
        }

        [JsonPropertyName("int_params")]
        public List<int> Int_params
        {
            get
            {
                if (!IsValid.Int_params)
                    throw new InvalidOperationException($"ProgramCommand.Int_params is not present in this payload");
                return _Int_params;
            }
            set
            {
                _Int_params = value;
                IsValid.Int_params = value != null;
            }
        }

        [JsonPropertyName("string_params")]
        public List<string> String_params
        {
            get
            {
                if (!IsValid.String_params)
                    throw new InvalidOperationException($"ProgramCommand.String_params is not present in this payload");
                return _String_params;
            }
            set
            {
                _String_params = value;
                IsValid.String_params = value != null;
            }
        }

        [JsonPropertyName("execution_context")]
        public string Execution_context
        {
            get
            {
                if (!IsValid.Execution_context)
                    throw new InvalidOperationException($"ProgramCommand.Execution_context is not present in this payload");
                return _Execution_context;
            }
            set
            {
                _Execution_context = value;
                IsValid.Execution_context = value != null;
            }
        }

        [JsonPropertyName("priority")]
        public uint? Priority
        {
            get
            {
                if (!IsValid.Priority)
                    throw new InvalidOperationException($"ProgramCommand.Priority is not present in this payload");
                return _Priority;
            }
            set
            {
                _Priority = value;
                IsValid.Priority = value != null;
            }
        }

        /// <summary>
        /// Builds a snake_case map of only the present fields. Each getter is reached only after
        /// its flag check, so none of them throws here. Example: a command with only Command = 3
        /// and Program_name = "main" yields exactly two entries, command and program_name.
        /// </summary>
        public Dictionary<string, object> ToDictionary()
        {
            var dict = new Dictionary<string, object>();

            // The header becomes a nested dictionary from RosHeader.ToDictionary rather than the
            // RosHeader object itself, so it serializes as a JSON object of its own present
            // fields.
            if (IsValid.Header && Header != null)
                dict["header"] = Header.ToDictionary();
            if (IsValid.Command)
                dict["command"] = Command;
            if (IsValid.Program_name)
                dict["program_name"] = Program_name;
            if (IsValid.Start_line)
                dict["start_line"] = Start_line;
            if (IsValid.Target_line)
                dict["target_line"] = Target_line;
            if (IsValid.Command_id)
                dict["command_id"] = Command_id;
            if (IsValid.Source)
                dict["source"] = Source;
            // The list instances are placed in the map as they are, without copying.
            if (IsValid.Bool_params)
                dict["bool_params"] = Bool_params;
            if (IsValid.Float_params)
                dict["float_params"] = Float_params;
            if (IsValid.Int_params)
                dict["int_params"] = Int_params;
            if (IsValid.String_params)
                dict["string_params"] = String_params;
            if (IsValid.Execution_context)
                dict["execution_context"] = Execution_context;
            if (IsValid.Priority)
                dict["priority"] = Priority;

            return dict;
        }

        /// <summary>
        /// Absent fields are omitted entirely rather than written as null. For the two-field
        /// example above, the text has just the keys command and program_name, with values 3 and
        /// "main".
        /// </summary>
        public string ToJson()
        {
            return JsonSerializer.Serialize(ToDictionary());
        }

        /// <summary>
        /// Returns null when the JSON root is not an object, such as an array or a number.
        /// Malformed text makes JsonDocument.Parse throw, and that exception is not caught here.
        /// Each known key is decoded independently, and keys this method does not look for are
        /// ignored.
        /// </summary>
        public static ProgramCommand? FromJson(string json)
        {
            // The using declaration disposes the document when the method exits, so every value is
            // first copied out through GetRawText and deserialized into its own object.
            using var doc = JsonDocument.Parse(json);
            var root = doc.RootElement;

            if (root.ValueKind != JsonValueKind.Object)
                return null;

            var obj = new ProgramCommand();

            // Header decoding is delegated to RosHeader.FromJson, and only a non-null result marks
            // the header present. This block has no JsonException catch, unlike the ones below.
            if (root.TryGetProperty("header", out var pHeader))
            {
                var vHeader = RosHeader.FromJson(pHeader.GetRawText());
                if (vHeader != null)
                {
                    obj.Header = vHeader;
                    obj.IsValid.Header = true;
                }
            }

            if (root.TryGetProperty("command", out var pCommand))
            {
                try
                {
                    // Deserialize<uint> throws JsonException for a JSON null, a negative number, a
                    // fraction, a value above uint range or a quoted string such as "3". Each of
                    // these leaves Command absent, while 7 becomes Command = 7.
                    var vCommand = JsonSerializer.Deserialize<uint>(pCommand.GetRawText());
                    obj.Command = vCommand;
                    obj.IsValid.Command = true;
                }
                catch (JsonException)
                {
                    // leave unset if deserialization fails
                }
            }

            if (root.TryGetProperty("program_name", out var pProgram_name))
            {
                try
                {
                    // A JSON null deserializes to a null string and is skipped. A number, boolean
                    // or object throws JsonException and is skipped as well, so Program_name stays
                    // absent in both cases.
                    var vProgram_name = JsonSerializer.Deserialize<string>(pProgram_name.GetRawText());
                    if (vProgram_name != null)
                    {
                        obj.Program_name = vProgram_name;
                        obj.IsValid.Program_name = true;
                    }
                }
                catch (JsonException)
                {
                    // leave unset if deserialization fails
                }
            }

            if (root.TryGetProperty("start_line", out var pStart_line))
            {
                try
                {
                    // Same rules as command but signed, so -1 is accepted, while 2.5 or a value
                    // beyond int range leaves Start_line absent.
                    var vStart_line = JsonSerializer.Deserialize<int>(pStart_line.GetRawText());
                    obj.Start_line = vStart_line;
                    obj.IsValid.Start_line = true;
                }
                catch (JsonException)
                {
                    // leave unset if deserialization fails
                }
            }

            if (root.TryGetProperty("target_line", out var pTarget_line))
            {
                try
                {
                    // Decoded like start_line. The two lines are not compared with each other, so
                    // any pair of int values is accepted.
                    var vTarget_line = JsonSerializer.Deserialize<int>(pTarget_line.GetRawText());
                    obj.Target_line = vTarget_line;
                    obj.IsValid.Target_line = true;
                }
                catch (JsonException)
                {
                    // leave unset if deserialization fails
                }
            }

            if (root.TryGetProperty("command_id", out var pCommand_id))
            {
                try
                {
                    var vCommand_id = JsonSerializer.Deserialize<string>(pCommand_id.GetRawText());
                    if (vCommand_id != null)
                    {
                        obj.Command_id = vCommand_id;
                        obj.IsValid.Command_id = true;
                    }
                }
                catch (JsonException)
                {
                    // leave unset if deserialization fails
                }
            }

            if (root.TryGetProperty("source", out var pSource))
            {
                try
                {
                    var vSource = JsonSerializer.Deserialize<string>(pSource.GetRawText());
                    if (vSource != null)
                    {
                        obj.Source = vSource;
                        obj.IsValid.Source = true;
                    }
                }
                catch (JsonException)
                {
                    // leave unset if deserialization fails
                }
            }

            if (root.TryGetProperty("bool_params", out var pBool_params))
            {
                try
                {
                    // The whole array must deserialize: one element of the wrong type, as in
                    // [true, 1], drops the entire list. An empty array [] gives an empty list that
                    // is still present.
                    var vBool_params = JsonSerializer.Deserialize<List<bool>>(pBool_params.GetRawText());
                    if (vBool_params != null)
                    {
                        obj.Bool_params = vBool_params;
                        obj.IsValid.Bool_params = true;
                    }
                }
                catch (JsonException)
                {
                    // leave unset if deserialization fails
                }
            }

            if (root.TryGetProperty("float_params", out var pFloat_params))
            {
                try
                {
                    // JSON integers are accepted as doubles, so [1, 2.5] gives 1.0 and 2.5.
                    var vFloat_params = JsonSerializer.Deserialize<List<double>>(pFloat_params.GetRawText());
                    if (vFloat_params != null)
                    {
                        obj.Float_params = vFloat_params;
                        obj.IsValid.Float_params = true;
                    }
                }
                catch (JsonException)
                {
                    // leave unset if deserialization fails
                }
            }

            if (root.TryGetProperty("int_params", out var pInt_params))
            {
                try
                {
                    // Every element must be a whole number in int range, so [1, 2.5] fails and
                    // Int_params stays absent.
                    var vInt_params = JsonSerializer.Deserialize<List<int>>(pInt_params.GetRawText());
                    if (vInt_params != null)
                    {
                        obj.Int_params = vInt_params;
                        obj.IsValid.Int_params = true;
                    }
                }
                catch (JsonException)
                {
                    // leave unset if deserialization fails
                }
            }

            if (root.TryGetProperty("string_params", out var pString_params))
            {
                try
                {
                    // A null element inside the array is kept as a null entry. Only a null for the
                    // whole array is skipped.
                    var vString_params = JsonSerializer.Deserialize<List<string>>(pString_params.GetRawText());
                    if (vString_params != null)
                    {
                        obj.String_params = vString_params;
                        obj.IsValid.String_params = true;
                    }
                }
                catch (JsonException)
                {
                    // leave unset if deserialization fails
                }
            }

            if (root.TryGetProperty("execution_context", out var pExecution_context))
            {
                try
                {
                    var vExecution_context = JsonSerializer.Deserialize<string>(pExecution_context.GetRawText());
                    if (vExecution_context != null)
                    {
                        obj.Execution_context = vExecution_context;
                        obj.IsValid.Execution_context = true;
                    }
                }
                catch (JsonException)
                {
                    // leave unset if deserialization fails
                }
            }

            if (root.TryGetProperty("priority", out var pPriority))
            {
                try
                {
                    // Same rules as command: only a non-negative whole number in uint range marks
                    // Priority present.
                    var vPriority = JsonSerializer.Deserialize<uint>(pPriority.GetRawText());
                    obj.Priority = vPriority;
                    obj.IsValid.Priority = true;
                }
                catch (JsonException)
                {
                    // leave unset if deserialization fails
                }
            }

            // Keys that are missing or failed to parse leave their flags false, so later getter
            // calls on those fields throw.
            return obj;
        }

        // IDorronoPayload
        public byte[] ToDorronoPayloadBytes()
        {
            // The payload is the UTF-8 bytes of ToJson, which matches the JSON encoding declared
            // below.
            return Encoding.UTF8.GetBytes(ToJson());
        }

        public static ProgramCommand? FromDorronoPayloadBytes(byte[] payload)
        {
            // Decodes the bytes as UTF-8 and defers to FromJson, so a non-object root yields null
            // and malformed text throws.
            return ProgramCommand.FromJson(Encoding.UTF8.GetString(payload));
        }

        // IDorronoTopicMessage
        public static string DorronoMessageName => "program_command";
        /// <summary>
        /// Name, device route scope and JSON encoding are passed as the topic identity to both
        /// ProgramCommandPubSub methods.
        /// </summary>
        public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
        public static string DorronoDirection => "subscribe";
        public static uint DorronoQos => 0;
        public static bool DorronoRetain => false;
    }

    public static class ProgramCommandPubSub
    {
        /// <summary>
        /// Serializes the message once, then sends it by one of two paths. Both paths return 0, so
        /// the result carries no send status.
        /// </summary>
        public static int Publish(IRawMessageClient client, ProgramCommand message, int? qos = null)
        {
            var payload = message.ToDorronoPayloadBytes();
            // A Session gets the reliable publish call, which takes no qos argument. The qos
            // parameter therefore reaches only other clients, where null becomes 0.
            if (client is Session session)
            {
                session.PublishReliableRawName(
                    ProgramCommand.DorronoMessageName,
                    ProgramCommand.DorronoRouteScope,
                    payload,
                    ProgramCommand.DorronoEncoding);
                return 0;
            }

            client.PublishRawName(
                ProgramCommand.DorronoMessageName,
                ProgramCommand.DorronoRouteScope,
                payload,
                ProgramCommand.DorronoEncoding,
                qos ?? 0);
            return 0;
        }

        /// <summary>
        /// Registers a raw handler for the program_command name at device scope, passes null as
        /// user data and returns the client's Subscription.
        /// </summary>
        public static Subscription Subscribe(IRawMessageClient client, Action<ProgramCommand> callback)
        {
            return client.SubscribeRawName(
                ProgramCommand.DorronoMessageName,
                ProgramCommand.DorronoRouteScope,
                (topicName, payloadBytes, payloadSize, userData) =>
                {
                    // Copies only the first payloadSize bytes, so anything in the buffer past that
                    // size is ignored, and a size of zero or less yields an empty array. Example:
                    // a 64-byte buffer with payloadSize 20 gives a 20-byte payload.
                    var payload = payloadSize <= 0 ? Array.Empty<byte>() : payloadBytes.Take((int)payloadSize).ToArray();
                    var message = ProgramCommand.FromDorronoPayloadBytes(payload);
                    // Payloads whose JSON root is not an object decode to null and are dropped
                    // without calling the callback.
                    if (message != null)
                    {
                        callback(message);
                    }
                },
                null);
        }
    }
}

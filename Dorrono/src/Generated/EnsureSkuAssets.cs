/*
 * Defines JSON message types for a device-scoped ensure_sku_assets service and a
 * notify_sku_assets_ready request, a fixture asset listing response, and helpers that send and
 * receive them through a Session or IRawMessageClient. Each payload class keeps its fields behind
 * a companion validity object of boolean flags, so an absent field is told apart from one that was
 * set, and reading an absent field throws. Outbound data goes from property setters to
 * ToDictionary, which keeps only present fields, then to ToJson and UTF-8 bytes. Inbound bytes
 * take the reverse path through FromJson, which marks a field present only when its JSON value
 * converts. The service and pub/sub helpers add the message name, route scope and encoding around
 * these byte conversions.
 */
namespace Dorrono.Generated
{
    /// <summary>
    /// Strongly typed C# payload for Dorrono.Generated.ListFixtureAssetsResponse.
    /// </summary>
    public sealed class ListFixtureAssetsResponse : IDorronoJsonPayload<ListFixtureAssetsResponse>, IDorronoPayload<ListFixtureAssetsResponse>
    {
        /// <summary>
        /// Presence flags, one per field, read by every getter and by ToDictionary. ToDictionary
        /// never writes the flags object, so it does not appear in the JSON that ToJson produces.
        /// </summary>
        [global::System.Text.Json.Serialization.JsonPropertyName("is_valid")]
        public ListFixtureAssetsResponseValidity IsValid { get; } = new();

        /// <summary>
        /// The backing value only counts while IsValid.Success is true. Reads go through the
        /// property, which checks the flag first.
        /// </summary>
        private bool? _Success;
        [global::System.Text.Json.Serialization.JsonPropertyName("success")]
        public bool? Success
        {
            get
            {
                // Absent and present are kept apart by throwing here rather than by returning
                // null. The setter below treats null as absent, so through the setters and
                // FromJson shown here, a read that does not throw yields a value.
                if (!IsValid.Success)
                {
                    throw new global::System.InvalidOperationException("ListFixtureAssetsResponse.Success is not present in this payload");
                }
                return _Success;
            }
            set
            {
                _Success = value;
                // Assigning null also clears presence. For example, Success = null sets
                // IsValid.Success to false, the next read throws, and ToDictionary leaves
                // "success" out.
                IsValid.Success = value.HasValue;
            }
        }

        private string? _Message;
        [global::System.Text.Json.Serialization.JsonPropertyName("message")]
        public string? Message
        {
            get
            {
                if (!IsValid.Message)
                {
                    throw new global::System.InvalidOperationException("ListFixtureAssetsResponse.Message is not present in this payload");
                }
                return _Message;
            }
            set
            {
                _Message = value;
                // Null clears the flag the same way as for Success. An empty string is non-null,
                // so it still counts as present.
                IsValid.Message = value is not null;
            }
        }

        private string? _Library_root;
        [global::System.Text.Json.Serialization.JsonPropertyName("library_root")]
        public string? Library_root
        {
            get
            {
                if (!IsValid.Library_root)
                {
                    throw new global::System.InvalidOperationException("ListFixtureAssetsResponse.Library_root is not present in this payload");
                }
                return _Library_root;
            }
            set
            {
                _Library_root = value;
                IsValid.Library_root = value is not null;
            }
        }

        private string? _Index_path;
        [global::System.Text.Json.Serialization.JsonPropertyName("index_path")]
        public string? Index_path
        {
            get
            {
                if (!IsValid.Index_path)
                {
                    throw new global::System.InvalidOperationException("ListFixtureAssetsResponse.Index_path is not present in this payload");
                }
                return _Index_path;
            }
            set
            {
                _Index_path = value;
                IsValid.Index_path = value is not null;
            }
        }

        private string? _Index_sha256_hex;
        [global::System.Text.Json.Serialization.JsonPropertyName("index_sha256_hex")]
        public string? Index_sha256_hex
        {
            get
            {
                if (!IsValid.Index_sha256_hex)
                {
                    throw new global::System.InvalidOperationException("ListFixtureAssetsResponse.Index_sha256_hex is not present in this payload");
                }
                return _Index_sha256_hex;
            }
            set
            {
                _Index_sha256_hex = value;
                IsValid.Index_sha256_hex = value is not null;
            }
        }

        /// <summary>
        /// The list is held by reference, so changes a caller makes to it after assignment show up
        /// in later ToDictionary and ToJson output.
        /// </summary>
        private global::System.Collections.Generic.List<FixtureSkuAssetStatus>? _Fixtures;
        [global::System.Text.Json.Serialization.JsonPropertyName("fixtures")]
        public global::System.Collections.Generic.List<FixtureSkuAssetStatus>? Fixtures
        {
            get
            {
                if (!IsValid.Fixtures)
                {
                    throw new global::System.InvalidOperationException("ListFixtureAssetsResponse.Fixtures is not present in this payload");
                }
                return _Fixtures;
            }
            set
            {
                _Fixtures = value;
                IsValid.Fixtures = value is not null;
            }
        }

        /// <summary>
        /// Builds the snake_case key map used for serialization and adds a key only when its
        /// presence flag is set. A payload with nothing set yields an empty dictionary, which
        /// serializes as {}.
        /// </summary>
        public global::System.Collections.Generic.Dictionary<string, object?> ToDictionary()
        {
            var dict = new global::System.Collections.Generic.Dictionary<string, object?>();
            // Each read below is guarded by the flag it checks, so none of these getters can throw
            // here.
            if (IsValid.Success)
            {
                dict["success"] = Success;
            }
            if (IsValid.Message)
            {
                dict["message"] = Message;
            }
            if (IsValid.Library_root)
            {
                dict["library_root"] = Library_root;
            }
            if (IsValid.Index_path)
            {
                dict["index_path"] = Index_path;
            }
            if (IsValid.Index_sha256_hex)
            {
                dict["index_sha256_hex"] = Index_sha256_hex;
            }
            // Fixtures become a list of per-item dictionaries so that nested items are also
            // written with only their present keys. Every element must be non-null, because each
            // one is converted through its own ToDictionary.
            if (IsValid.Fixtures && Fixtures is not null)
            {
                var array = new global::System.Collections.Generic.List<object?>();
                foreach (var item in Fixtures)
                {
                    array.Add(item.ToDictionary());
                }
                dict["fixtures"] = array;
            }
            return dict;
        }

        /// <summary>
        /// Goes through ToDictionary rather than serializing this object directly. Absent fields
        /// are therefore left out, instead of their throwing getters being invoked, and the IsValid
        /// object is not emitted.
        /// </summary>
        public string ToJson()
        {
            return global::System.Text.Json.JsonSerializer.Serialize(ToDictionary());
        }

        /// <summary>
        /// Returns null only when the JSON root is not an object. Otherwise it returns an instance
        /// whose flags show which fields converted, and an unknown key is ignored.
        /// </summary>
        public static ListFixtureAssetsResponse? FromJson(string json)
        {
            // Malformed JSON makes Parse throw JsonException, which is not caught here and reaches
            // the caller. The using statement disposes the document once parsing ends.
            using var document = global::System.Text.Json.JsonDocument.Parse(json);
            var root = document.RootElement;
            // For example, "[]", "42" or "null" as the whole input gives null rather than an empty
            // payload.
            if (root.ValueKind != global::System.Text.Json.JsonValueKind.Object)
            {
                return null;
            }

            // A fresh instance starts with every flag false, so any key missing from the input
            // stays absent.
            var output = new ListFixtureAssetsResponse();

            // TryGetProperty matches the key exactly, so "Success" or "SUCCESS" would not be read
            // as success.
            if (root.TryGetProperty("success", out var _element_success))
            {
                try
                {
                    // A JSON null, a quoted "true" or a number makes Deserialize<bool> throw
                    // JsonException. The empty catch below then leaves Success absent rather than
                    // failing the whole parse.
                    var _value_success = global::System.Text.Json.JsonSerializer.Deserialize<bool>(_element_success.GetRawText());
                    output.Success = _value_success;
                    output.IsValid.Success = true;
                }
                catch (global::System.Text.Json.JsonException)
                {
                }
            }
            if (root.TryGetProperty("message", out var _element_message))
            {
                try
                {
                    // An explicit JSON null deserializes to a null string and is skipped, so
                    // {"message": null} gives the same result as omitting the key. A non-string
                    // value such as 5 throws and is also skipped.
                    var _value_message = global::System.Text.Json.JsonSerializer.Deserialize<string>(_element_message.GetRawText());
                    if (_value_message is not null)
                    {
                        output.Message = _value_message;
                        output.IsValid.Message = true;
                    }
                }
                catch (global::System.Text.Json.JsonException)
                {
                }
            }
            if (root.TryGetProperty("library_root", out var _element_library_root))
            {
                try
                {
                    var _value_library_root = global::System.Text.Json.JsonSerializer.Deserialize<string>(_element_library_root.GetRawText());
                    if (_value_library_root is not null)
                    {
                        output.Library_root = _value_library_root;
                        output.IsValid.Library_root = true;
                    }
                }
                catch (global::System.Text.Json.JsonException)
                {
                }
            }
            if (root.TryGetProperty("index_path", out var _element_index_path))
            {
                try
                {
                    var _value_index_path = global::System.Text.Json.JsonSerializer.Deserialize<string>(_element_index_path.GetRawText());
                    if (_value_index_path is not null)
                    {
                        output.Index_path = _value_index_path;
                        output.IsValid.Index_path = true;
                    }
                }
                catch (global::System.Text.Json.JsonException)
                {
                }
            }
            if (root.TryGetProperty("index_sha256_hex", out var _element_index_sha256_hex))
            {
                try
                {
                    var _value_index_sha256_hex = global::System.Text.Json.JsonSerializer.Deserialize<string>(_element_index_sha256_hex.GetRawText());
                    if (_value_index_sha256_hex is not null)
                    {
                        output.Index_sha256_hex = _value_index_sha256_hex;
                        output.IsValid.Index_sha256_hex = true;
                    }
                }
                catch (global::System.Text.Json.JsonException)
                {
                }
            }
            // Only a JSON array is read. A fixtures value that is an object, a string or null
            // leaves Fixtures absent.
            if (root.TryGetProperty("fixtures", out var _array_fixtures)
                && _array_fixtures.ValueKind == global::System.Text.Json.JsonValueKind.Array)
            {
                var _values_fixtures = new global::System.Collections.Generic.List<FixtureSkuAssetStatus>();
                // The list is all-or-nothing. In [{...}, 5, {...}], FixtureSkuAssetStatus.FromJson
                // returns null for 5, the loop stops, and Fixtures stays absent even though the
                // first element parsed.
                var _values_fixtures_valid = true;
                foreach (var _element_fixtures in _array_fixtures.EnumerateArray())
                {
                    // Each element is turned back into text and parsed on its own, so the nested
                    // type applies the same object-root rule and per-field tolerance as this
                    // method.
                    var _value_fixtures = FixtureSkuAssetStatus.FromJson(_element_fixtures.GetRawText());
                    if (_value_fixtures is null)
                    {
                        _values_fixtures_valid = false;
                        break;
                    }
                    _values_fixtures.Add(_value_fixtures);
                }
                // An empty array never clears the flag, so "fixtures": [] yields a present, empty
                // list.
                if (_values_fixtures_valid)
                {
                    output.Fixtures = _values_fixtures;
                    output.IsValid.Fixtures = true;
                }
            }

            return output;
        }

        /// <summary>
        /// Bytes are the UTF-8 encoding of ToJson, so the payload carries only present fields.
        /// </summary>
        public byte[] ToDorronoPayloadBytes()
        {
            return global::System.Text.Encoding.UTF8.GetBytes(ToJson());
        }

        /// <summary>
        /// Decodes the bytes as UTF-8 and defers to FromJson. Malformed JSON still throws, and a
        /// non-object root still gives null.
        /// </summary>
        public static ListFixtureAssetsResponse? FromDorronoPayloadBytes(byte[] payload)
        {
            return FromJson(global::System.Text.Encoding.UTF8.GetString(payload));
        }
    }

    /// <summary>
    /// Presence flags for EnsureSkuAssetsRequest. The internal setters leave changes to code in the
    /// same assembly, which here means the payload's own setter and FromJson.
    /// </summary>
    public sealed class EnsureSkuAssetsRequestValidity
    {
        [global::System.Text.Json.Serialization.JsonPropertyName("skus")]
        public bool Skus { get; internal set; }

    }

    /// <summary>
    /// Strongly typed C# payload for Dorrono.Generated.EnsureSkuAssetsRequest.
    /// </summary>
    public sealed class EnsureSkuAssetsRequest : IDorronoJsonPayload<EnsureSkuAssetsRequest>, IDorronoPayload<EnsureSkuAssetsRequest>, IDorronoServiceRequest<EnsureSkuAssetsRequest, EnsureSkuAssetsResponse>
    {
        /// <summary>
        /// Flags for the single skus field. They follow the same rules as the other payloads: set
        /// by a non-null assignment or a successful FromJson conversion.
        /// </summary>
        [global::System.Text.Json.Serialization.JsonPropertyName("is_valid")]
        public EnsureSkuAssetsRequestValidity IsValid { get; } = new();

        /// <summary>
        /// The SKU list is held by reference, and ToDictionary passes that same list on without
        /// copying it.
        /// </summary>
        private global::System.Collections.Generic.List<string>? _Skus;
        [global::System.Text.Json.Serialization.JsonPropertyName("skus")]
        public global::System.Collections.Generic.List<string>? Skus
        {
            get
            {
                if (!IsValid.Skus)
                {
                    throw new global::System.InvalidOperationException("EnsureSkuAssetsRequest.Skus is not present in this payload");
                }
                return _Skus;
            }
            set
            {
                _Skus = value;
                IsValid.Skus = value is not null;
            }
        }

        /// <summary>
        /// Unlike the object lists elsewhere in this namespace, Skus holds plain strings, so the
        /// list itself goes into the dictionary and is serialized element by element.
        /// </summary>
        public global::System.Collections.Generic.Dictionary<string, object?> ToDictionary()
        {
            var dict = new global::System.Collections.Generic.Dictionary<string, object?>();
            if (IsValid.Skus)
            {
                dict["skus"] = Skus;
            }
            return dict;
        }

        public string ToJson()
        {
            return global::System.Text.Json.JsonSerializer.Serialize(ToDictionary());
        }

        public static EnsureSkuAssetsRequest? FromJson(string json)
        {
            using var document = global::System.Text.Json.JsonDocument.Parse(json);
            var root = document.RootElement;
            if (root.ValueKind != global::System.Text.Json.JsonValueKind.Object)
            {
                return null;
            }

            var output = new EnsureSkuAssetsRequest();

            // The whole value must convert as a list of strings. ["a", "b"] gives two entries,
            // ["a", 1] throws and leaves Skus absent, and ["a", null] keeps a null entry, because
            // string elements may be null.
            if (root.TryGetProperty("skus", out var _element_skus))
            {
                try
                {
                    // An explicit "skus": null deserializes to a null list, which the check below
                    // skips, so the field stays absent.
                    var _value_skus = global::System.Text.Json.JsonSerializer.Deserialize<global::System.Collections.Generic.List<string>>(_element_skus.GetRawText());
                    if (_value_skus is not null)
                    {
                        output.Skus = _value_skus;
                        output.IsValid.Skus = true;
                    }
                }
                catch (global::System.Text.Json.JsonException)
                {
                }
            }

            return output;
        }

        public byte[] ToDorronoPayloadBytes()
        {
            return global::System.Text.Encoding.UTF8.GetBytes(ToJson());
        }

        public static EnsureSkuAssetsRequest? FromDorronoPayloadBytes(byte[] payload)
        {
            return FromJson(global::System.Text.Encoding.UTF8.GetString(payload));
        }

        /// <summary>
        /// Service metadata used by the interface this type implements: the name, a device route
        /// scope, JSON encoding and the "request" direction.
        /// </summary>
        public static string DorronoServiceName => "ensure_sku_assets";
        public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
        public static string DorronoDirection => "request";
    }

    /// <summary>
    /// Message name and topic scope for ensure_sku_assets.
    /// </summary>
    public static class EnsureSkuAssetsRequestService
    {
        /// <summary>
        /// Holds the same service name and scope as EnsureSkuAssetsRequest.DorronoServiceName and
        /// DorronoRouteScope. A rename has to change both so that callers and handlers meet on one
        /// name.
        /// </summary>
        public const string Name = "ensure_sku_assets";
        public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

        /// <summary>
        /// Makes a blocking-style request and reply over the session and returns the decoded
        /// response. timeoutMs, 1000 by default, is passed straight to CallRawServiceName.
        /// </summary>
        public static EnsureSkuAssetsResponse Call(
            Session client,
            EnsureSkuAssetsRequest request,
            uint timeoutMs = 1000)
        {
            // The request is encoded before the call, so fields the caller never set are simply
            // missing from what the handler receives.
            var _requestPayload = request.ToDorronoPayloadBytes();
            var _result = client.CallRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, _requestPayload, EnsureSkuAssetsRequest.DorronoEncoding, timeoutMs);
            // A reply whose JSON root is not an object turns into InvalidOperationException here.
            // Malformed reply text throws JsonException from the parse instead.
            return EnsureSkuAssetsResponse.FromDorronoPayloadBytes(_result.Payload) ?? throw new global::System.InvalidOperationException("typed service response must decode from payload bytes");
        }

        /// <summary>
        /// Wires a typed handler to the raw service name and returns the ServiceRegistration that
        /// CallRawServiceName-side callers reach through Name and the device scope.
        /// </summary>
        public static ServiceRegistration Register(
            Session client,
            global::System.Func<EnsureSkuAssetsRequest, EnsureSkuAssetsResponse> handler)
        {
            // Checked up front so that a null handler fails at registration rather than on the
            // first incoming request.
            global::System.ArgumentNullException.ThrowIfNull(handler);
            // Of the raw callback's arguments, only requestPayload is read; the topic, service
            // name, size, encoding and user data are ignored.
            return client.RegisterRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (topicName, serviceName, requestPayload, requestPayloadSize, encoding, userData) =>
            {
                // A request that is not a JSON object makes the callback throw instead of passing
                // the handler a partial request.
                var _request = EnsureSkuAssetsRequest.FromDorronoPayloadBytes(requestPayload) ?? throw new global::System.InvalidOperationException("typed service request must decode from payload bytes");
                // The handler's response is encoded with only its present fields, and those bytes
                // become the raw reply.
                return handler(_request).ToDorronoPayloadBytes();
            });
        }
    }

    /// <summary>
    /// Presence flags for one per-SKU result, covering sku, state and message.
    /// </summary>
    public sealed class EnsureSkuAssetResultValidity
    {
        [global::System.Text.Json.Serialization.JsonPropertyName("sku")]
        public bool Sku { get; internal set; }

        [global::System.Text.Json.Serialization.JsonPropertyName("state")]
        public bool State { get; internal set; }

        [global::System.Text.Json.Serialization.JsonPropertyName("message")]
        public bool Message { get; internal set; }

    }

    /// <summary>
    /// Strongly typed C# payload for Dorrono.Generated.EnsureSkuAssetResult.
    /// </summary>
    public sealed class EnsureSkuAssetResult : IDorronoJsonPayload<EnsureSkuAssetResult>, IDorronoPayload<EnsureSkuAssetResult>
    {
        /// <summary>
        /// Each result tracks its own presence, so a results list may mix entries that carry a
        /// state with entries that do not.
        /// </summary>
        [global::System.Text.Json.Serialization.JsonPropertyName("is_valid")]
        public EnsureSkuAssetResultValidity IsValid { get; } = new();

        private string? _Sku;
        [global::System.Text.Json.Serialization.JsonPropertyName("sku")]
        public string? Sku
        {
            get
            {
                if (!IsValid.Sku)
                {
                    throw new global::System.InvalidOperationException("EnsureSkuAssetResult.Sku is not present in this payload");
                }
                return _Sku;
            }
            set
            {
                _Sku = value;
                IsValid.Sku = value is not null;
            }
        }

        /// <summary>
        /// A nullable int is used so that assigning null clears presence. Any value that is set, 0
        /// included, counts as present.
        /// </summary>
        private int? _State;
        [global::System.Text.Json.Serialization.JsonPropertyName("state")]
        public int? State
        {
            get
            {
                if (!IsValid.State)
                {
                    throw new global::System.InvalidOperationException("EnsureSkuAssetResult.State is not present in this payload");
                }
                return _State;
            }
            set
            {
                _State = value;
                IsValid.State = value.HasValue;
            }
        }

        private string? _Message;
        [global::System.Text.Json.Serialization.JsonPropertyName("message")]
        public string? Message
        {
            get
            {
                if (!IsValid.Message)
                {
                    throw new global::System.InvalidOperationException("EnsureSkuAssetResult.Message is not present in this payload");
                }
                return _Message;
            }
            set
            {
                _Message = value;
                IsValid.Message = value is not null;
            }
        }

        /// <summary>
        /// Writes only present keys. A result with just sku set serializes as {"sku": "..."} with
        /// no state or message keys.
        /// </summary>
        public global::System.Collections.Generic.Dictionary<string, object?> ToDictionary()
        {
            var dict = new global::System.Collections.Generic.Dictionary<string, object?>();
            if (IsValid.Sku)
            {
                dict["sku"] = Sku;
            }
            if (IsValid.State)
            {
                dict["state"] = State;
            }
            if (IsValid.Message)
            {
                dict["message"] = Message;
            }
            return dict;
        }

        public string ToJson()
        {
            return global::System.Text.Json.JsonSerializer.Serialize(ToDictionary());
        }

        /// <summary>
        /// Parses one result object. The response and notify parsers call it for each array
        /// element, and its null return for a non-object element is what makes those parsers drop
        /// the whole list.
        /// </summary>
        public static EnsureSkuAssetResult? FromJson(string json)
        {
            using var document = global::System.Text.Json.JsonDocument.Parse(json);
            var root = document.RootElement;
            if (root.ValueKind != global::System.Text.Json.JsonValueKind.Object)
            {
                return null;
            }

            var output = new EnsureSkuAssetResult();

            if (root.TryGetProperty("sku", out var _element_sku))
            {
                try
                {
                    var _value_sku = global::System.Text.Json.JsonSerializer.Deserialize<string>(_element_sku.GetRawText());
                    if (_value_sku is not null)
                    {
                        output.Sku = _value_sku;
                        output.IsValid.Sku = true;
                    }
                }
                catch (global::System.Text.Json.JsonException)
                {
                }
            }
            if (root.TryGetProperty("state", out var _element_state))
            {
                try
                {
                    // State must be a JSON integer within Int32 range. For example, "state": 2 is
                    // kept, while 2.5, "2" or null throw JsonException and leave State absent.
                    var _value_state = global::System.Text.Json.JsonSerializer.Deserialize<int>(_element_state.GetRawText());
                    output.State = _value_state;
                    output.IsValid.State = true;
                }
                catch (global::System.Text.Json.JsonException)
                {
                }
            }
            if (root.TryGetProperty("message", out var _element_message))
            {
                try
                {
                    var _value_message = global::System.Text.Json.JsonSerializer.Deserialize<string>(_element_message.GetRawText());
                    if (_value_message is not null)
                    {
                        output.Message = _value_message;
                        output.IsValid.Message = true;
                    }
                }
                catch (global::System.Text.Json.JsonException)
                {
                }
            }

            return output;
        }

        public byte[] ToDorronoPayloadBytes()
        {
            return global::System.Text.Encoding.UTF8.GetBytes(ToJson());
        }

        public static EnsureSkuAssetResult? FromDorronoPayloadBytes(byte[] payload)
        {
            return FromJson(global::System.Text.Encoding.UTF8.GetString(payload));
        }
    }

    /// <summary>
    /// Presence flags for the ensure_sku_assets reply, covering ret, results and message.
    /// </summary>
    public sealed class EnsureSkuAssetsResponseValidity
    {
        [global::System.Text.Json.Serialization.JsonPropertyName("ret")]
        public bool Ret { get; internal set; }

        [global::System.Text.Json.Serialization.JsonPropertyName("results")]
        public bool Results { get; internal set; }

        [global::System.Text.Json.Serialization.JsonPropertyName("message")]
        public bool Message { get; internal set; }

    }

    /// <summary>
    /// Strongly typed C# payload for Dorrono.Generated.EnsureSkuAssetsResponse.
    /// </summary>
    public sealed class EnsureSkuAssetsResponse : IDorronoJsonPayload<EnsureSkuAssetsResponse>, IDorronoPayload<EnsureSkuAssetsResponse>, IDorronoTopicMessage<EnsureSkuAssetsResponse>
    {
        /// <summary>
        /// The reply type is also a topic message, so the same object can be returned from a
        /// service call or published with EnsureSkuAssetsResponsePubSub.
        /// </summary>
        [global::System.Text.Json.Serialization.JsonPropertyName("is_valid")]
        public EnsureSkuAssetsResponseValidity IsValid { get; } = new();

        /// <summary>
        /// Ret follows the same integer rules as EnsureSkuAssetResult.State, and a set value of 0
        /// counts as present.
        /// </summary>
        private int? _Ret;
        [global::System.Text.Json.Serialization.JsonPropertyName("ret")]
        public int? Ret
        {
            get
            {
                if (!IsValid.Ret)
                {
                    throw new global::System.InvalidOperationException("EnsureSkuAssetsResponse.Ret is not present in this payload");
                }
                return _Ret;
            }
            set
            {
                _Ret = value;
                IsValid.Ret = value.HasValue;
            }
        }

        private global::System.Collections.Generic.List<EnsureSkuAssetResult>? _Results;
        [global::System.Text.Json.Serialization.JsonPropertyName("results")]
        public global::System.Collections.Generic.List<EnsureSkuAssetResult>? Results
        {
            get
            {
                if (!IsValid.Results)
                {
                    throw new global::System.InvalidOperationException("EnsureSkuAssetsResponse.Results is not present in this payload");
                }
                return _Results;
            }
            set
            {
                _Results = value;
                IsValid.Results = value is not null;
            }
        }

        private string? _Message;
        [global::System.Text.Json.Serialization.JsonPropertyName("message")]
        public string? Message
        {
            get
            {
                if (!IsValid.Message)
                {
                    throw new global::System.InvalidOperationException("EnsureSkuAssetsResponse.Message is not present in this payload");
                }
                return _Message;
            }
            set
            {
                _Message = value;
                IsValid.Message = value is not null;
            }
        }

        /// <summary>
        /// Writes only present keys, converts results to nested dictionaries, and gives {} when
        /// nothing is set.
        /// </summary>
        public global::System.Collections.Generic.Dictionary<string, object?> ToDictionary()
        {
            var dict = new global::System.Collections.Generic.Dictionary<string, object?>();
            if (IsValid.Ret)
            {
                dict["ret"] = Ret;
            }
            // Each element is converted through its own ToDictionary, so every entry in Results
            // must be non-null.
            if (IsValid.Results && Results is not null)
            {
                var array = new global::System.Collections.Generic.List<object?>();
                foreach (var item in Results)
                {
                    array.Add(item.ToDictionary());
                }
                dict["results"] = array;
            }
            if (IsValid.Message)
            {
                dict["message"] = Message;
            }
            return dict;
        }

        public string ToJson()
        {
            return global::System.Text.Json.JsonSerializer.Serialize(ToDictionary());
        }

        /// <summary>
        /// Used both by EnsureSkuAssetsRequestService.Call and by subscribers. It returns null only
        /// for a non-object root, and a reply missing every field still decodes as an empty
        /// instance.
        /// </summary>
        public static EnsureSkuAssetsResponse? FromJson(string json)
        {
            using var document = global::System.Text.Json.JsonDocument.Parse(json);
            var root = document.RootElement;
            if (root.ValueKind != global::System.Text.Json.JsonValueKind.Object)
            {
                return null;
            }

            var output = new EnsureSkuAssetsResponse();

            if (root.TryGetProperty("ret", out var _element_ret))
            {
                try
                {
                    var _value_ret = global::System.Text.Json.JsonSerializer.Deserialize<int>(_element_ret.GetRawText());
                    output.Ret = _value_ret;
                    output.IsValid.Ret = true;
                }
                catch (global::System.Text.Json.JsonException)
                {
                }
            }
            // Results are parsed all-or-nothing in the same way as fixtures. For example, [{"sku":
            // "a"}, "x"] leaves Results absent because "x" is not an object.
            if (root.TryGetProperty("results", out var _array_results)
                && _array_results.ValueKind == global::System.Text.Json.JsonValueKind.Array)
            {
                var _values_results = new global::System.Collections.Generic.List<EnsureSkuAssetResult>();
                var _values_results_valid = true;
                foreach (var _element_results in _array_results.EnumerateArray())
                {
                    // An element that is an object but has unusable fields still counts. {"state":
                    // "bad"} yields a result whose State is absent rather than failing the list.
                    var _value_results = EnsureSkuAssetResult.FromJson(_element_results.GetRawText());
                    if (_value_results is null)
                    {
                        _values_results_valid = false;
                        break;
                    }
                    _values_results.Add(_value_results);
                }
                // An empty results array marks Results present with no entries.
                if (_values_results_valid)
                {
                    output.Results = _values_results;
                    output.IsValid.Results = true;
                }
            }
            if (root.TryGetProperty("message", out var _element_message))
            {
                try
                {
                    var _value_message = global::System.Text.Json.JsonSerializer.Deserialize<string>(_element_message.GetRawText());
                    if (_value_message is not null)
                    {
                        output.Message = _value_message;
                        output.IsValid.Message = true;
                    }
                }
                catch (global::System.Text.Json.JsonException)
                {
                }
            }

            return output;
        }

        public byte[] ToDorronoPayloadBytes()
        {
            return global::System.Text.Encoding.UTF8.GetBytes(ToJson());
        }

        public static EnsureSkuAssetsResponse? FromDorronoPayloadBytes(byte[] payload)
        {
            return FromJson(global::System.Text.Encoding.UTF8.GetString(payload));
        }

        /// <summary>
        /// Topic metadata: published under a global route scope with JSON encoding and an empty
        /// direction. DorronoQos is 0 and DorronoRetain is false.
        /// </summary>
        public static string DorronoMessageName => "ensure_sku_assets_response";
        public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
        public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
        public static string DorronoDirection => "";
        public static uint DorronoQos => 0;
        public static bool DorronoRetain => false;
    }

    /// <summary>
    /// Publish and subscribe helpers for ensure_sku_assets_response.
    /// </summary>
    public static class EnsureSkuAssetsResponsePubSub
    {
        /// <summary>
        /// Publishes a reply as a topic message and returns 0 in every path shown. When the client
        /// is a Session, the qos argument is not used.
        /// </summary>
        public static int Publish(
            IRawMessageClient client,
            EnsureSkuAssetsResponse message,
            int? qos = null)
        {
            var _payload = message.ToDorronoPayloadBytes();
            // A Session is sent through the reliable publish method instead of the generic one,
            // and the qos setting plays no part in that path.
            if (client is Session session)
            {
                session.PublishReliableRawName("ensure_sku_assets_response", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, _payload, EnsureSkuAssetsResponse.DorronoEncoding);
                return 0;
            }
            // A null qos becomes 0; any other value, negative included, is passed on as it is.
            client.PublishRawName("ensure_sku_assets_response", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, _payload, EnsureSkuAssetsResponse.DorronoEncoding, qos.GetValueOrDefault());
            return 0;
        }

        /// <summary>
        /// Subscribes to reply messages under the global scope and passes each decodable message to
        /// the callback. The returned Subscription comes straight from SubscribeRawName.
        /// </summary>
        public static Subscription Subscribe(
            IRawMessageClient client,
            global::System.Action<EnsureSkuAssetsResponse> callback)
        {
            return client.SubscribeRawName("ensure_sku_assets_response", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, (_, payload, payloadSize, _) =>
            {
                // Only the first payloadSize bytes are copied and decoded, so any bytes past that
                // size in the buffer are never parsed.
                var _message = EnsureSkuAssetsResponse.FromDorronoPayloadBytes(global::System.Linq.Enumerable.ToArray(global::System.Linq.Enumerable.Take(payload, (int)payloadSize)));
                // Messages whose JSON root is not an object are dropped without calling the
                // callback. Malformed JSON still throws from inside this handler.
                if (_message is not null)
                {
                    callback(_message);
                }
            });
        }
    }

    /// <summary>
    /// Presence flags for the notify_sku_assets_ready request, covering results and message.
    /// </summary>
    public sealed class NotifySkuAssetsReadyRequestValidity
    {
        [global::System.Text.Json.Serialization.JsonPropertyName("results")]
        public bool Results { get; internal set; }

        [global::System.Text.Json.Serialization.JsonPropertyName("message")]
        public bool Message { get; internal set; }

    }

    /// <summary>
    /// Strongly typed C# payload for Dorrono.Generated.NotifySkuAssetsReadyRequest.
    /// </summary>
    public sealed class NotifySkuAssetsReadyRequest : IDorronoJsonPayload<NotifySkuAssetsReadyRequest>, IDorronoPayload<NotifySkuAssetsReadyRequest>, IDorronoServiceRequest<NotifySkuAssetsReadyRequest, NotifySkuAssetsReadyResponse>
    {
        /// <summary>
        /// The request carries the same EnsureSkuAssetResult list shape as EnsureSkuAssetsResponse,
        /// minus the ret code.
        /// </summary>
        [global::System.Text.Json.Serialization.JsonPropertyName("is_valid")]
        public NotifySkuAssetsReadyRequestValidity IsValid { get; } = new();

        private global::System.Collections.Generic.List<EnsureSkuAssetResult>? _Results;
        [global::System.Text.Json.Serialization.JsonPropertyName("results")]
        public global::System.Collections.Generic.List<EnsureSkuAssetResult>? Results
        {
            get
            {
                if (!IsValid.Results)
                {
                    throw new global::System.InvalidOperationException("NotifySkuAssetsReadyRequest.Results is not present in this payload");
                }
                return _Results;
            }
            set
            {
                _Results = value;
                IsValid.Results = value is not null;
            }
        }

        private string? _Message;
        [global::System.Text.Json.Serialization.JsonPropertyName("message")]
        public string? Message
        {
            get
            {
                if (!IsValid.Message)
                {
                    throw new global::System.InvalidOperationException("NotifySkuAssetsReadyRequest.Message is not present in this payload");
                }
                return _Message;
            }
            set
            {
                _Message = value;
                IsValid.Message = value is not null;
            }
        }

        /// <summary>
        /// Converts results to nested dictionaries and writes message only when set. Every result
        /// entry must be non-null.
        /// </summary>
        public global::System.Collections.Generic.Dictionary<string, object?> ToDictionary()
        {
            var dict = new global::System.Collections.Generic.Dictionary<string, object?>();
            if (IsValid.Results && Results is not null)
            {
                var array = new global::System.Collections.Generic.List<object?>();
                foreach (var item in Results)
                {
                    array.Add(item.ToDictionary());
                }
                dict["results"] = array;
            }
            if (IsValid.Message)
            {
                dict["message"] = Message;
            }
            return dict;
        }

        public string ToJson()
        {
            return global::System.Text.Json.JsonSerializer.Serialize(ToDictionary());
        }

        /// <summary>
        /// Uses the same object-root check, per-field error swallowing and all-or-nothing results
        /// parsing as EnsureSkuAssetsResponse.FromJson.
        /// </summary>
        public static NotifySkuAssetsReadyRequest? FromJson(string json)
        {
            using var document = global::System.Text.Json.JsonDocument.Parse(json);
            var root = document.RootElement;
            if (root.ValueKind != global::System.Text.Json.JsonValueKind.Object)
            {
                return null;
            }

            var output = new NotifySkuAssetsReadyRequest();

            // A results value that is not an array, or an array holding any non-object, leaves
            // Results absent, while Message can still be read.
            if (root.TryGetProperty("results", out var _array_results)
                && _array_results.ValueKind == global::System.Text.Json.JsonValueKind.Array)
            {
                var _values_results = new global::System.Collections.Generic.List<EnsureSkuAssetResult>();
                var _values_results_valid = true;
                foreach (var _element_results in _array_results.EnumerateArray())
                {
                    var _value_results = EnsureSkuAssetResult.FromJson(_element_results.GetRawText());
                    if (_value_results is null)
                    {
                        _values_results_valid = false;
                        break;
                    }
                    _values_results.Add(_value_results);
                }
                if (_values_results_valid)
                {
                    output.Results = _values_results;
                    output.IsValid.Results = true;
                }
            }
            if (root.TryGetProperty("message", out var _element_message))
            {
                try
                {
                    var _value_message = global::System.Text.Json.JsonSerializer.Deserialize<string>(_element_message.GetRawText());
                    if (_value_message is not null)
                    {
                        output.Message = _value_message;
                        output.IsValid.Message = true;
                    }
                }
                catch (global::System.Text.Json.JsonException)
                {
                }
            }

            return output;
        }

        public byte[] ToDorronoPayloadBytes()
        {
            return global::System.Text.Encoding.UTF8.GetBytes(ToJson());
        }

        public static NotifySkuAssetsReadyRequest? FromDorronoPayloadBytes(byte[] payload)
        {
            return FromJson(global::System.Text.Encoding.UTF8.GetString(payload));
        }

        /// <summary>
        /// Service metadata for notify_sku_assets_ready, routed under the device scope with JSON
        /// encoding like ensure_sku_assets.
        /// </summary>
        public static string DorronoServiceName => "notify_sku_assets_ready";
        public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
        public static string DorronoDirection => "request";
    }
}

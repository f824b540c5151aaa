/*
 * Models a machine status response as three optional fields, each tracked by a presence flag in
 * IsValid. Setters raise or clear a flag depending on whether the value is non-null. Getters throw
 * when the flag is off, so callers must check IsValid before reading. ToDictionary and ToJson emit
 * only the fields that are present, and FromJson reverses this: any field that is missing or has
 * the wrong JSON type stays absent instead of failing the parse. The payload-bytes methods wrap
 * the JSON text as UTF-8.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated;

public sealed class QueryMachineStatusResponse : IDorronoJsonPayload<QueryMachineStatusResponse>, IDorronoPayload<QueryMachineStatusResponse>
{
    [JsonPropertyName("is_valid")]
    public QueryMachineStatusResponseValidity IsValid { get; } = new QueryMachineStatusResponseValidity();

    private string _Device_id = default!;

    [JsonPropertyName("device_id")]
    public string Device_id
    {
        get
        {
            // Throwing rather than returning null tells an absent field apart from a present one.
            if (!IsValid.Device_id)
            {
                throw new InvalidOperationException("QueryMachineStatusResponse.Device_id is not present in this payload");
            }

            return _Device_id;
        }
        set
        {
            _Device_id = value;
            // Assigning null marks the field absent, so a later read throws instead of returning
            // null.
            IsValid.Device_id = value != null;
        }
    }

    private int? _Operational_state = default!;

    [JsonPropertyName("operational_state")]
    public int? Operational_state
    {
        get
        {
            if (!IsValid.Operational_state)
            {
                throw new InvalidOperationException("QueryMachineStatusResponse.Operational_state is not present in this payload");
            }

            return _Operational_state;
        }
        set
        {
            _Operational_state = value;
            IsValid.Operational_state = value != null;
        }
    }

    private string _Program_name = default!;

    [JsonPropertyName("program_name")]
    public string Program_name
    {
        get
        {
            if (!IsValid.Program_name)
            {
                throw new InvalidOperationException("QueryMachineStatusResponse.Program_name is not present in this payload");
            }

            return _Program_name;
        }
        set
        {
            _Program_name = value;
            IsValid.Program_name = value != null;
        }
    }

    /// <summary>
    /// Checks each flag before reading, since reading an absent property would throw. With no
    /// fields present the result is empty, and ToJson then yields "{}".
    /// </summary>
    public Dictionary<string, object?> ToDictionary()
    {
        var result = new Dictionary<string, object?>();
        if (IsValid.Device_id)
        {
            result["device_id"] = Device_id;
        }
        
        if (IsValid.Operational_state)
        {
            result["operational_state"] = Operational_state;
        }
        
        if (IsValid.Program_name)
        {
            result["program_name"] = Program_name;
        }
        
        return result;
    }

    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    public static new QueryMachineStatusResponse? FromJson(string json)
    {
        // Malformed JSON throws JsonException out of Parse. Only type errors inside individual
        // properties are caught below.
        using var doc = JsonDocument.Parse(json);
        // A valid JSON value that is not an object, such as [1], yields null rather than an empty
        // response.
        if (doc.RootElement.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        var converted = new QueryMachineStatusResponse();
        if (doc.RootElement.TryGetProperty("device_id", out var device_idProperty))
        {
            try
            {
                var deviceIdValue = device_idProperty.Deserialize<string>();
                // A JSON null gives a null string and leaves the field absent. A non-string value
                // throws JsonException, which is swallowed.
                if (deviceIdValue != null)
                {
                    converted.Device_id = deviceIdValue;
                    converted.IsValid.Device_id = true;
                }
            }
            catch (JsonException)
            {
            }
        }

        if (doc.RootElement.TryGetProperty("operational_state", out var operational_stateProperty))
        {
            try
            {
                // Deserialize<int> throws JsonException for null, a string such as "3", a fraction
                // such as 1.5, or a number outside the int range. Each of these leaves
                // Operational_state absent.
                var operationalStateValue = operational_stateProperty.Deserialize<int>();
                converted.Operational_state = operationalStateValue;
                converted.IsValid.Operational_state = true;
            }
            catch (JsonException)
            {
            }
        }

        if (doc.RootElement.TryGetProperty("program_name", out var program_nameProperty))
        {
            try
            {
                var programNameValue = program_nameProperty.Deserialize<string>();
                if (programNameValue != null)
                {
                    converted.Program_name = programNameValue;
                    converted.IsValid.Program_name = true;
                }
            }
            catch (JsonException)
            {
            }
        }

        return converted;
    }

    /// <summary>
    /// The wire form is the UTF-8 bytes of ToJson, so FromDorronoPayloadBytes must decode with the
    /// same encoding.
    /// </summary>
    public byte[] ToDorronoPayloadBytes()
    {
        return Encoding.UTF8.GetBytes(ToJson());
    }

    public static new QueryMachineStatusResponse? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromJson(Encoding.UTF8.GetString(payload));
    }
}

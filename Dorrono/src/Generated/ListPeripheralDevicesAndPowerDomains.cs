/*
 * Defines typed JSON wrappers and static call and registration helpers for three device-scoped
 * services: notify_sku_assets_ready, list_peripheral_devices and list_power_domains. Call turns a
 * request into a dictionary, then JSON, then UTF-8 bytes and passes them to
 * Session.CallRawServiceName. It decodes the reply bytes back into a typed response and throws if
 * decoding yields null. Register wraps a typed handler in a raw callback that decodes the request
 * bytes, runs the handler and encodes its response. Each payload class shares a Validity object
 * whose flags record which fields are present: setters raise or clear a flag, getters throw on
 * absent fields, ToDictionary writes only flagged fields, and FromJson flags only fields that
 * parse.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated {
public static class NotifySkuAssetsReadyRequestService {
  /// <summary>
  /// Both Call and Register pass this string, so changing it changes which remote handler a call
  /// reaches and the name a local handler is registered under.
  /// </summary>
  public const string Name = "notify_sku_assets_ready";
  public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

  /// <summary>
  /// This sends the request with JSON encoding on device route scope and blocks for up to
  /// timeoutMs, 1000 ms by default. The request needs no field checks here because the request
  /// type's ToDorronoPayloadBytes writes only present fields.
  /// </summary>
  public static NotifySkuAssetsReadyResponse Call(
      Session client,
      NotifySkuAssetsReadyRequest request,
      uint timeoutMs = 1000) {
    var requestPayload = request.ToDorronoPayloadBytes();
    var response = client.CallRawServiceName(
        Name,
        dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE,
        requestPayload,
        NotifySkuAssetsReadyRequest.DorronoEncoding,
        timeoutMs);
    // The reply bytes are read as UTF-8 JSON. Malformed text makes JsonDocument.Parse throw
    // JsonException. A reply like "[]" decodes to null and reaches the throw below. A reply of
    // "{}" is returned normally, but with no fields present, so its getters throw.
    var decoded = NotifySkuAssetsReadyResponse.FromDorronoPayloadBytes(response.Payload);
    if (decoded == null) {
      throw new InvalidOperationException("typed service response must decode from payload bytes");
    }
    return decoded;
  }

  /// <summary>
  /// The handler is checked for null here, at registration, rather than when the first request
  /// arrives. The callback ignores the topic name, service name, payload size, encoding and user
  /// data it receives, and null is passed as user data.
  /// </summary>
  public static ServiceRegistration Register(
      Session client,
      Func<NotifySkuAssetsReadyRequest, NotifySkuAssetsReadyResponse> handler) {
    ArgumentNullException.ThrowIfNull(handler);
    return client.RegisterRawServiceName(
        Name,
        dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE,
        (_topicName, _serviceName, requestPayload, _requestPayloadSize, encoding, _userData) => {
          // The request bytes are decoded the same way as responses. A non-object JSON root gives
          // null, which becomes an exception inside the callback.
          var request = NotifySkuAssetsReadyRequest.FromDorronoPayloadBytes(requestPayload);
          if (request == null) {
            throw new InvalidOperationException("typed service request must decode from payload bytes");
          }
          // The handler must return a non-null response. Its UTF-8 JSON bytes are what the
          // callback hands back as the reply payload.
          return handler(request).ToDorronoPayloadBytes();
        },
        null);
  }
}

/// <summary>
/// Holds one presence flag per response field. The setters are internal, so only this assembly's
/// payload code can change them. The object serializes under the "is_valid" key through its
/// attribute.
/// </summary>
public sealed class NotifySkuAssetsReadyResponseValidity {
  [JsonPropertyName("success")]
  public bool Success { get; internal set; }

  [JsonPropertyName("message")]
  public bool Message { get; internal set; }
}

public sealed class NotifySkuAssetsReadyResponse : IDorronoJsonPayload<NotifySkuAssetsReadyResponse>, IDorronoPayload<NotifySkuAssetsReadyResponse> {
  [JsonPropertyName("is_valid")]
  public NotifySkuAssetsReadyResponseValidity IsValid { get; } = new();
  private bool? _Success;
  private string _Message;

  [JsonPropertyName("success")]
  public bool? Success {
    // An absent field throws instead of returning null, so callers that are unsure should test
    // IsValid.Success before reading.
    get {
      if (!IsValid.Success) {
        throw new InvalidOperationException("NotifySkuAssetsReadyResponse.Success is not present in this payload");
      }
      return _Success;
    }
    set {
      // Assigning null clears presence. For example, Success = null sets IsValid.Success to false,
      // and the getter then throws.
      _Success = value;
      IsValid.Success = value != null;
    }
  }

  [JsonPropertyName("message")]
  public string Message {
    get {
      if (!IsValid.Message) {
        throw new InvalidOperationException("NotifySkuAssetsReadyResponse.Message is not present in this payload");
      }
      return _Message;
    }
    set {
      _Message = value;
      IsValid.Message = value != null;
    }
  }

  /// <summary>
  /// Only flagged fields are written, so an absent field is left out rather than written as null.
  /// For example, Success = true with Message unset gives {"success":true}.
  /// </summary>
  public Dictionary<string, object> ToDictionary() {
    var dict = new Dictionary<string, object>();
    if (IsValid.Success) {
      dict["success"] = Success;
    }
    if (IsValid.Message) {
      dict["message"] = Message;
    }
    return dict;
  }

  public string ToJson() {
    // The dictionary's values are typed as object, so each value is serialized by its runtime
    // type: bool as true/false, string as a JSON string.
    return JsonSerializer.Serialize(ToDictionary());
  }

  /// <summary>
  /// Each key is parsed on its own. A value of the wrong type throws JsonException, which is
  /// caught, so only that field stays absent. For example, {"success":"yes","message":"ok"} leaves
  /// Success absent and sets Message to "ok". Unknown keys are ignored.
  /// </summary>
  public static NotifySkuAssetsReadyResponse FromJson(string json) {
    // The using declaration disposes the parsed document when the method returns. Property
    // elements are read through GetRawText before then.
    using var doc = JsonDocument.Parse(json);
    var root = doc.RootElement;
    if (root.ValueKind != JsonValueKind.Object) {
      return null;
    }
    var value = new NotifySkuAssetsReadyResponse();
    if (root.TryGetProperty("success", out var successProp)) {
      try {
        // The property's raw JSON text is deserialized again as a bool, so only a JSON true or
        // false succeeds. Numbers or strings throw and are skipped.
        var parsed = JsonSerializer.Deserialize<bool>(successProp.GetRawText());
        value.Success = parsed;
        value.IsValid.Success = true;
      } catch (JsonException) {
    }
    }
    if (root.TryGetProperty("message", out var messageProp)) {
      try {
        var parsed = JsonSerializer.Deserialize<string>(messageProp.GetRawText());
        // A JSON null deserializes to a null string, so "message":null leaves Message absent
        // rather than present with a null value.
        if (parsed != null) {
        value.Message = parsed;
          value.IsValid.Message = true;
        }
      } catch (JsonException) {
    }
    }
    return value;
  }

  public byte[] ToDorronoPayloadBytes() {
    // UTF-8 is used in both directions. FromDorronoPayloadBytes must stay UTF-8 so that the round
    // trip through bytes is lossless.
    return Encoding.UTF8.GetBytes(ToJson());
  }

  public static NotifySkuAssetsReadyResponse FromDorronoPayloadBytes(byte[] payload) {
    return FromJson(Encoding.UTF8.GetString(payload));
  }
}

/// <summary>
/// Has no flags because the request carries no fields.
/// </summary>
public sealed class ListPeripheralDevicesRequestValidity {
}

public sealed class ListPeripheralDevicesRequest : IDorronoJsonPayload<ListPeripheralDevicesRequest>, IDorronoPayload<ListPeripheralDevicesRequest>, IDorronoServiceRequest<ListPeripheralDevicesRequest, ListPeripheralDevicesResponse> {
  [JsonPropertyName("is_valid")]
  public ListPeripheralDevicesRequestValidity IsValid { get; } = new();

  public Dictionary<string, object> ToDictionary() {
    // Always empty, so this request always encodes as "{}".
    return new Dictionary<string, object>();
  }

  public string ToJson() {
    return JsonSerializer.Serialize(ToDictionary());
  }

  /// <summary>
  /// Any JSON object is accepted and its keys are ignored. For example, {"x":1} yields a normal
  /// request, while "[]" yields null.
  /// </summary>
  public static ListPeripheralDevicesRequest FromJson(string json) {
    using var doc = JsonDocument.Parse(json);
    var root = doc.RootElement;
    if (root.ValueKind != JsonValueKind.Object) {
      return null;
    }
    return new ListPeripheralDevicesRequest();
  }

  public byte[] ToDorronoPayloadBytes() {
    return Encoding.UTF8.GetBytes(ToJson());
  }

  public static ListPeripheralDevicesRequest FromDorronoPayloadBytes(byte[] payload) {
    return FromJson(Encoding.UTF8.GetString(payload));
  }

  /// <summary>
  /// These static members are what the IDorronoServiceRequest interface exposes. They forward to the
  /// service class so the name and scope have a single definition.
  /// </summary>
  public static string DorronoServiceName => ListPeripheralDevicesRequestService.Name;
  /// <summary>
  /// Reads the constant from ListPeripheralDevicesRequestService, so the scope is defined in one
  /// place.
  /// </summary>
  public static dorrono_topic_route_scope_t DorronoRouteScope => ListPeripheralDevicesRequestService.RouteScope;
  public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
  public static string DorronoDirection => "request";
}

public static class ListPeripheralDevicesRequestService {
  public const string Name = "list_peripheral_devices";
  public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

  /// <summary>
  /// Works as NotifySkuAssetsReadyRequestService.Call does, with the same 1000 ms default timeout
  /// and the same throw when the reply's JSON root is not an object.
  /// </summary>
  public static ListPeripheralDevicesResponse Call(
      Session client,
      ListPeripheralDevicesRequest request,
      uint timeoutMs = 1000) {
    var requestPayload = request.ToDorronoPayloadBytes();
    var response = client.CallRawServiceName(
        Name,
        dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE,
        requestPayload,
        ListPeripheralDevicesRequest.DorronoEncoding,
        timeoutMs);
    var decoded = ListPeripheralDevicesResponse.FromDorronoPayloadBytes(response.Payload);
    if (decoded == null) {
      throw new InvalidOperationException("typed service response must decode from payload bytes");
    }
    return decoded;
  }

  /// <summary>
  /// Works as the notify_sku_assets_ready registration does: a typed handler is wrapped in a raw
  /// callback that decodes, invokes and re-encodes.
  /// </summary>
  public static ServiceRegistration Register(
      Session client,
      Func<ListPeripheralDevicesRequest, ListPeripheralDevicesResponse> handler) {
    ArgumentNullException.ThrowIfNull(handler);
    return client.RegisterRawServiceName(
        Name,
        dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE,
        (_topicName, _serviceName, requestPayload, _requestPayloadSize, encoding, _userData) => {
          var request = ListPeripheralDevicesRequest.FromDorronoPayloadBytes(requestPayload);
          if (request == null) {
            throw new InvalidOperationException("typed service request must decode from payload bytes");
          }
          return handler(request).ToDorronoPayloadBytes();
        },
        null);
  }
}

public sealed class ListPeripheralDevicesResponseValidity {
  [JsonPropertyName("devices")]
  public bool Devices { get; internal set; }
}

public sealed class ListPeripheralDevicesResponse : IDorronoJsonPayload<ListPeripheralDevicesResponse>, IDorronoPayload<ListPeripheralDevicesResponse> {
  [JsonPropertyName("is_valid")]
  public ListPeripheralDevicesResponseValidity IsValid { get; } = new();
  /// <summary>
  /// Non-null exactly when IsValid.Devices is true, since the setter ties the two together.
  /// </summary>
  private List<PeripheralDeviceDescriptor> _Devices;

  [JsonPropertyName("devices")]
  public List<PeripheralDeviceDescriptor> Devices {
    get {
      if (!IsValid.Devices) {
        throw new InvalidOperationException("ListPeripheralDevicesResponse.Devices is not present in this payload");
      }
      return _Devices;
    }
    set {
      _Devices = value;
      IsValid.Devices = value != null;
    }
  }

  public Dictionary<string, object> ToDictionary() {
    var dict = new Dictionary<string, object>();
    // Each descriptor is turned into its own dictionary, so the JSON holds nested objects. Every
    // list item must be non-null for item.ToDictionary to be called.
    if (IsValid.Devices && Devices != null) {
      var arrayValue = new List<object>();
      foreach (var item in Devices) {
        arrayValue.Add(item.ToDictionary());
      }
      dict["devices"] = arrayValue;
    }
    return dict;
  }

  public string ToJson() {
    return JsonSerializer.Serialize(ToDictionary());
  }

  public static ListPeripheralDevicesResponse FromJson(string json) {
    using var doc = JsonDocument.Parse(json);
    var root = doc.RootElement;
    if (root.ValueKind != JsonValueKind.Object) {
      return null;
    }
    var value = new ListPeripheralDevicesResponse();
    // The key must hold a JSON array. A missing key, or a value such as an object or a string,
    // leaves Devices absent.
    if (root.TryGetProperty("devices", out var devicesProp) && devicesProp.ValueKind == JsonValueKind.Array) {
      var arrayItems = new List<PeripheralDeviceDescriptor>();
      // Decoding is all-or-nothing: if any item's FromJson returns null, the whole list is dropped
      // and Devices stays absent. An empty array gives an empty list that is still marked present.
      var success = true;
      foreach (var arrayItem in devicesProp.EnumerateArray()) {
        var nested = PeripheralDeviceDescriptor.FromJson(arrayItem.GetRawText());
        if (nested == null) {
          success = false;
          break;
        }
        arrayItems.Add(nested);
      }
      if (success) {
        value.Devices = arrayItems;
        value.IsValid.Devices = true;
      }
    }
    return value;
  }

  public byte[] ToDorronoPayloadBytes() {
    return Encoding.UTF8.GetBytes(ToJson());
  }

  public static ListPeripheralDevicesResponse FromDorronoPayloadBytes(byte[] payload) {
    return FromJson(Encoding.UTF8.GetString(payload));
  }
}

/// <summary>
/// Has no flags because the request carries no fields.
/// </summary>
public sealed class ListPowerDomainsRequestValidity {
}

/// <summary>
/// Mirrors ListPeripheralDevicesRequest: it has no fields, always encodes as "{}", and accepts any
/// JSON object when decoding.
/// </summary>
public sealed class ListPowerDomainsRequest : IDorronoJsonPayload<ListPowerDomainsRequest>, IDorronoPayload<ListPowerDomainsRequest>, IDorronoServiceRequest<ListPowerDomainsRequest, ListPowerDomainsResponse> {
  [JsonPropertyName("is_valid")]
  public ListPowerDomainsRequestValidity IsValid { get; } = new();

  public Dictionary<string, object> ToDictionary() {
    return new Dictionary<string, object>();
  }

  public string ToJson() {
    return JsonSerializer.Serialize(ToDictionary());
  }

  public static ListPowerDomainsRequest FromJson(string json) {
    using var doc = JsonDocument.Parse(json);
    var root = doc.RootElement;
    if (root.ValueKind != JsonValueKind.Object) {
      return null;
    }
    return new ListPowerDomainsRequest();
  }

  public byte[] ToDorronoPayloadBytes() {
    return Encoding.UTF8.GetBytes(ToJson());
  }

  public static ListPowerDomainsRequest FromDorronoPayloadBytes(byte[] payload) {
    return FromJson(Encoding.UTF8.GetString(payload));
  }

  public static string DorronoServiceName => ListPowerDomainsRequestService.Name;
  /// <summary>
  /// Forwards to ListPowerDomainsRequestService so that the name and scope have a single
  /// definition.
  /// </summary>
  public static dorrono_topic_route_scope_t DorronoRouteScope => ListPowerDomainsRequestService.RouteScope;
  public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
  public static string DorronoDirection => "request";
}

public static class ListPowerDomainsRequestService {
  public const string Name = "list_power_domains";
  public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

  /// <summary>
  /// Same flow as the other Call helpers, but sent under the list_power_domains name.
  /// </summary>
  public static ListPowerDomainsResponse Call(
      Session client,
      ListPowerDomainsRequest request,
      uint timeoutMs = 1000) {
    var requestPayload = request.ToDorronoPayloadBytes();
    var response = client.CallRawServiceName(
        Name,
        dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE,
        requestPayload,
        ListPowerDomainsRequest.DorronoEncoding,
        timeoutMs);
    var decoded = ListPowerDomainsResponse.FromDorronoPayloadBytes(response.Payload);
    if (decoded == null) {
      throw new InvalidOperationException("typed service response must decode from payload bytes");
    }
    return decoded;
  }

  public static ServiceRegistration Register(
      Session client,
      Func<ListPowerDomainsRequest, ListPowerDomainsResponse> handler) {
    ArgumentNullException.ThrowIfNull(handler);
    return client.RegisterRawServiceName(
        Name,
        dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE,
        (_topicName, _serviceName, requestPayload, _requestPayloadSize, encoding, _userData) => {
          var request = ListPowerDomainsRequest.FromDorronoPayloadBytes(requestPayload);
          if (request == null) {
            throw new InvalidOperationException("typed service request must decode from payload bytes");
          }
          return handler(request).ToDorronoPayloadBytes();
        },
        null);
  }
}

/// <summary>
/// Holds one flag for each of the three response fields. The flag names keep the underscore
/// spelling of their JSON keys.
/// </summary>
public sealed class ListPowerDomainsResponseValidity {
  [JsonPropertyName("success")]
  public bool Success { get; internal set; }

  [JsonPropertyName("message")]
  public bool Message { get; internal set; }

  [JsonPropertyName("power_tree_xml")]
  public bool Power_tree_xml { get; internal set; }
}

/// <summary>
/// Carries a success flag, a message and a power-tree string, each of which may be present or
/// absent on its own.
/// </summary>
public sealed class ListPowerDomainsResponse : IDorronoJsonPayload<ListPowerDomainsResponse>, IDorronoPayload<ListPowerDomainsResponse> {
  [JsonPropertyName("is_valid")]
  public ListPowerDomainsResponseValidity IsValid { get; } = new();
  private bool? _Success;
  private string _Message;
  private string _Power_tree_xml;

  [JsonPropertyName("success")]
  public bool? Success {
    get {
      if (!IsValid.Success) {
        throw new InvalidOperationException("ListPowerDomainsResponse.Success is not present in this payload");
      }
      return _Success;
    }
    set {
      _Success = value;
      // Only null clears presence. A value of false is still marked present and is written as
      // "success":false.
      IsValid.Success = value != null;
    }
  }

  [JsonPropertyName("message")]
  public string Message {
    get {
      if (!IsValid.Message) {
        throw new InvalidOperationException("ListPowerDomainsResponse.Message is not present in this payload");
      }
      return _Message;
    }
    set {
      _Message = value;
      IsValid.Message = value != null;
    }
  }

  [JsonPropertyName("power_tree_xml")]
  public string Power_tree_xml {
    get {
      if (!IsValid.Power_tree_xml) {
        throw new InvalidOperationException("ListPowerDomainsResponse.Power_tree_xml is not present in this payload");
      }
      return _Power_tree_xml;
    }
    set {
      _Power_tree_xml = value;
      // An empty string counts as present, since only null clears the flag.
      IsValid.Power_tree_xml = value != null;
    }
  }

  /// <summary>
  /// Fields are checked in a fixed order, so present keys come out in the order success, message,
  /// power_tree_xml.
  /// </summary>
  public Dictionary<string, object> ToDictionary() {
    var dict = new Dictionary<string, object>();
    if (IsValid.Success) {
      dict["success"] = Success;
    }
    if (IsValid.Message) {
      dict["message"] = Message;
    }
    if (IsValid.Power_tree_xml) {
      dict["power_tree_xml"] = Power_tree_xml;
    }
    return dict;
  }

  public string ToJson() {
    return JsonSerializer.Serialize(ToDictionary());
  }

  /// <summary>
  /// Like the NotifySkuAssetsReady decoding, each key is parsed on its own, and a wrongly typed or
  /// null value leaves only that field absent. For example, {"power_tree_xml":5} yields a response
  /// with no fields present.
  /// </summary>
  public static ListPowerDomainsResponse FromJson(string json) {
    using var doc = JsonDocument.Parse(json);
    var root = doc.RootElement;
    if (root.ValueKind != JsonValueKind.Object) {
      return null;
    }
    var value = new ListPowerDomainsResponse();
    if (root.TryGetProperty("success", out var successProp)) {
      try {
        var parsed = JsonSerializer.Deserialize<bool>(successProp.GetRawText());
        value.Success = parsed;
        value.IsValid.Success = true;
      } catch (JsonException) {
    }
    }
    if (root.TryGetProperty("message", out var messageProp)) {
      try {
        var parsed = JsonSerializer.Deserialize<string>(messageProp.GetRawText());
        if (parsed != null) {
        value.Message = parsed;
          value.IsValid.Message = true;
        }
      } catch (JsonException) {
    }
    }
    if (root.TryGetProperty("power_tree_xml", out var power_tree_xmlProp)) {
      try {
        // The string is taken as JSON text and unescaped by the deserializer. Its content is not
        // checked any further here.
        var parsed = JsonSerializer.Deserialize<string>(power_tree_xmlProp.GetRawText());
        if (parsed != null) {
        value.Power_tree_xml = parsed;
          value.IsValid.Power_tree_xml = true;
        }
      } catch (JsonException) {
    }
    }
    return value;
  }

  public byte[] ToDorronoPayloadBytes() {
    return Encoding.UTF8.GetBytes(ToJson());
  }

  public static ListPowerDomainsResponse FromDorronoPayloadBytes(byte[] payload) {
    return FromJson(Encoding.UTF8.GetString(payload));
  }
}

/// <summary>
/// Holds seven presence flags, one for each task package summary key, and follows the same pattern
/// as the other Validity classes.
/// </summary>
public sealed class TaskPackageSummaryValidity {
  [JsonPropertyName("task_id")]
  public bool Task_id { get; internal set; }

  [JsonPropertyName("task_name")]
  public bool Task_name { get; internal set; }

  [JsonPropertyName("package_root")]
  public bool Package_root { get; internal set; }

  [JsonPropertyName("preview_image_path")]
  public bool Preview_image_path { get; internal set; }

  /// <summary>
  /// Like the others, this flag records only whether est_seconds_total is present, not its value.
  /// </summary>
  [JsonPropertyName("est_seconds_total")]
  public bool Est_seconds_total { get; internal set; }

  [JsonPropertyName("setup_preview_image_paths")]
  public bool Setup_preview_image_paths { get; internal set; }

  [JsonPropertyName("in_use")]
  public bool In_use { get; internal set; }
}
}

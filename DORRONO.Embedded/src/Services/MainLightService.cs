/*
 * Wraps a connected embedded session to list peripheral devices, read one device's capabilities,
 * switch a main light on or off, set its brightness and read its status. Each public call checks
 * cancellation, resolves a device id and a timeout, and gets the connected session from the shared
 * state source. It then sends one generated request through the base class's timeout wrapper.
 * Responses are mapped field by field, keeping a value only when its IsValid flag is set and using
 * null or an empty array otherwise. Action and status calls pass the reply's success flag and
 * message to EnsureSucceeded before building a result, and status values arrive as JSON text that
 * is parsed and range-checked here.
 */
using System.Globalization;
using System.Text.Json;
using DORRONO.Embedded.Configuration;
using Dorrono.Generated;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace DORRONO.Embedded.Services;

public sealed class MainLightService : EmbeddedSessionServiceBase, IMainLightService
{
    /// <summary>
    /// Used when the caller passes no timeout or zero; see ResolveTimeout.
    /// </summary>
    private const int DefaultMainLightRequestTimeoutMs = 2_500;
    /// <summary>
    /// Every call whose device id is null, empty or whitespace targets this id.
    /// </summary>
    public const string DefaultDeviceId = "main_light_0";
    /// <summary>
    /// These are the status ids GetStatusAsync asks for; ApplyMainLightStatusValue has a case for
    /// each of them and ignores any other id in the reply.
    /// </summary>
    private static readonly string[] MainLightStatusIds =
    [
        "online",
        "enabled",
        "percent",
        "percent_x10000",
        "action_state"
    ];

    private readonly IEmbeddedSessionStateSource _stateSource;
    private readonly ILogger<MainLightService> _logger;

    public MainLightService(
        IEmbeddedSessionStateSource stateSource,
        IOptions<EmbeddedSdkOptions> embeddedOptions,
        ILogger<MainLightService> logger)
        : base(embeddedOptions, logger)
    {
        _stateSource = stateSource;
        _logger = logger;
    }

    /// <summary>
    /// Needs no device id, so it skips NormalizeDeviceId and sends an empty request.
    /// </summary>
    public async Task<PeripheralDeviceListResult> ListPeripheralDevicesAsync(
        uint? timeoutMs = null,
        CancellationToken ct = default)
    {
        // Cancellation is checked before a session is fetched, so a token that is already
        // cancelled never reaches the device.
        ct.ThrowIfCancellationRequested();
        var session = GetConnectedSession(_stateSource, _logger, "main-light:list-peripheral-devices");
        var requestTimeoutMs = ResolveTimeout(timeoutMs);

        var response = await ExecuteWithRequestTimeoutAsync(
                "main-light:list-peripheral-devices",
                ct,
                () => session.Call<ListPeripheralDevicesRequest, ListPeripheralDevicesResponse>(
                    new ListPeripheralDevicesRequest(),
                    requestTimeoutMs))
            .ConfigureAwait(false);

        // A reply without a valid, non-null device list yields an empty result rather than an
        // error; this call checks no success flag.
        var devices = response.IsValid.Devices
            ? response.Devices ?? []
            : [];

        return new PeripheralDeviceListResult(
            devices.Select(MapDevice).ToArray());
    }

    /// <summary>
    /// The device id is normalized before the session is fetched, so a bad id throws
    /// ArgumentException without touching the session.
    /// </summary>
    public async Task<PeripheralDeviceCapabilityResult> GetCapabilitiesAsync(
        string? deviceId = null,
        uint? timeoutMs = null,
        CancellationToken ct = default)
    {
        ct.ThrowIfCancellationRequested();
        var normalizedDeviceId = NormalizeDeviceId(deviceId);
        var session = GetConnectedSession(_stateSource, _logger, "main-light:get-capabilities");
        var requestTimeoutMs = ResolveTimeout(timeoutMs);
        var request = new GetPeripheralCapabilitiesRequest
        {
            Device_id = normalizedDeviceId
        };

        var response = await ExecuteWithRequestTimeoutAsync(
                "main-light:get-capabilities",
                ct,
                () => session.Call<GetPeripheralCapabilitiesRequest, GetPeripheralCapabilitiesResponse>(
                    request,
                    requestTimeoutMs))
            .ConfigureAwait(false);

        // Success and message count only when flagged valid; otherwise null is handed to
        // EnsureSucceeded.
        var success = response.IsValid.Success ? response.Success : null;
        var message = response.IsValid.Message ? NormalizeOptional(response.Message) : null;
        EnsureSucceeded(success, message, $"get peripheral capabilities for {normalizedDeviceId}");

        // Success is hard-coded to true because the result is built only after EnsureSucceeded
        // returns; Device stays null when the reply carries no valid descriptor.
        return new PeripheralDeviceCapabilityResult(
            Success: true,
            Message: message,
            Device: response.IsValid.Device && response.Device is not null
                ? MapDevice(response.Device)
                : null);
    }

    /// <summary>
    /// Maps true to action "on" and false to "off", each with an empty JSON object as arguments.
    /// </summary>
    public async Task<MainLightActionResult> SetEnabledAsync(
        bool enabled,
        string? deviceId = null,
        uint? timeoutMs = null,
        CancellationToken ct = default)
    {
        ct.ThrowIfCancellationRequested();
        var actionId = enabled ? "on" : "off";
        return await ExecuteActionAsync(deviceId, actionId, "{}", timeoutMs, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Brightness is sent as a "set_percent" action whose argument is scaled to percent_x10000
    /// rather than given as a plain percent.
    /// </summary>
    public async Task<MainLightActionResult> SetBrightnessPercentAsync(
        int percent,
        string? deviceId = null,
        uint? timeoutMs = null,
        CancellationToken ct = default)
    {
        ct.ThrowIfCancellationRequested();
        // Out-of-range input is clamped, not rejected: 150 becomes 100 and -5 becomes 0.
        var clampedPercent = Math.Clamp(percent, 0, 100);
        // Example: 37 percent becomes 370000, and 100 becomes 1000000, the upper bound
        // ParseMainLightStatus accepts for the percent_x10000 status.
        var percentX10000 = clampedPercent * 10_000;
        // The doubled braces are the literal braces of the JSON object, and the invariant culture
        // keeps the number free of locale-specific separators, giving e.g.
        // {"percent_x10000":370000}.
        return await ExecuteActionAsync(
                deviceId,
                "set_percent",
                $"{{\"percent_x10000\":{percentX10000.ToString(CultureInfo.InvariantCulture)}}}",
                timeoutMs,
                ct)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// The session is fetched under the label "main-light:get-status" while the request runs under
    /// "main-light:get-peripheral-values".
    /// </summary>
    public async Task<MainLightStatusResult> GetStatusAsync(
        string? deviceId = null,
        uint? timeoutMs = null,
        CancellationToken ct = default)
    {
        ct.ThrowIfCancellationRequested();
        var normalizedDeviceId = NormalizeDeviceId(deviceId);
        var session = GetConnectedSession(_stateSource, _logger, "main-light:get-status");
        var requestTimeoutMs = ResolveTimeout(timeoutMs);
        // ToList gives each request its own list, so the shared static array is never handed to
        // the request.
        var request = new GetPeripheralValuesRequest
        {
            Device_id = normalizedDeviceId,
            Status_ids = MainLightStatusIds.ToList()
        };

        var response = await ExecuteWithRequestTimeoutAsync(
                "main-light:get-peripheral-values",
                ct,
                () => session.Call<GetPeripheralValuesRequest, GetPeripheralValuesResponse>(
                    request,
                    requestTimeoutMs))
            .ConfigureAwait(false);

        // All success checks and JSON parsing happen in MapPeripheralValuesResponse, which throws
        // on any malformed status.
        return MapPeripheralValuesResponse(response, normalizedDeviceId);
    }

    /// <summary>
    /// Shared path for SetEnabledAsync and SetBrightnessPercentAsync; the action id also forms the
    /// operation label, e.g. "main-light:on" or "main-light:set_percent", and argsJson is passed
    /// through unchanged.
    /// </summary>
    private async Task<MainLightActionResult> ExecuteActionAsync(
        string? deviceId,
        string actionId,
        string argsJson,
        uint? timeoutMs,
        CancellationToken ct)
    {
        var normalizedDeviceId = NormalizeDeviceId(deviceId);
        var session = GetConnectedSession(_stateSource, _logger, $"main-light:{actionId}");
        var requestTimeoutMs = ResolveTimeout(timeoutMs);
        var request = new ExecutePeripheralActionRequest
        {
            Device_id = normalizedDeviceId,
            Action_id = actionId,
            Args_json = argsJson
        };

        var response = await ExecuteWithRequestTimeoutAsync(
                $"main-light:{actionId}",
                ct,
                () => session.Call<ExecutePeripheralActionRequest, ExecutePeripheralActionResponse>(
                    request,
                    requestTimeoutMs))
            .ConfigureAwait(false);

        var success = response.IsValid.Success ? response.Success : null;
        var message = response.IsValid.Message ? NormalizeOptional(response.Message) : null;
        // The operation text names both action and device, e.g. "execute main light action off for
        // main_light_0".
        EnsureSucceeded(success, message, $"execute main light action {actionId} for {normalizedDeviceId}");

        // ResultJson is null when the reply does not flag it valid.
        return new MainLightActionResult(
            Success: true,
            Message: message,
            ResultJson: response.IsValid.Result_json ? NormalizeOptional(response.Result_json) : null);
    }

    /// <summary>
    /// Any positive caller value wins, while null and 0 both fall back to the default: 0 gives 2500
    /// ms, 800 gives 800 ms.
    /// </summary>
    private static uint ResolveTimeout(uint? timeoutMs)
        => timeoutMs is > 0 ? timeoutMs.Value : DefaultMainLightRequestTimeoutMs;

    /// <summary>
    /// Returns the default id for blank input and the trimmed id otherwise, so "  lamp_a " becomes
    /// "lamp_a".
    /// </summary>
    private static string NormalizeDeviceId(string? value)
    {
        if (string.IsNullOrWhiteSpace(value))
            return DefaultDeviceId;

        var trimmed = value.Trim();
        // Both slashes are tested on top of the platform's invalid file name characters because
        // that set differs by operating system and on Linux omits the backslash; "a/b" or "a\b"
        // throws ArgumentException.
        if (trimmed.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 ||
            trimmed.Contains('/') ||
            trimmed.Contains('\\'))
        {
            throw new ArgumentException("deviceId must be a non-empty device identifier.");
        }

        return trimmed;
    }

    /// <summary>
    /// The status result is built only after EnsureSucceeded, so a failed reply never reaches the
    /// JSON parser.
    /// </summary>
    private static MainLightStatusResult MapPeripheralValuesResponse(
        GetPeripheralValuesResponse response,
        string deviceId)
    {
        var success = response.IsValid.Success ? response.Success : null;
        var message = response.IsValid.Message ? NormalizeOptional(response.Message) : null;
        EnsureSucceeded(success, message, $"get peripheral values for {deviceId}");

        // The raw text is kept as received for RawStatusesJson, without NormalizeOptional, so
        // callers see exactly what was parsed.
        var rawStatusesJson = response.IsValid.Statuses_json ? response.Statuses_json : null;
        var parsed = ParseMainLightStatus(rawStatusesJson);
        return new MainLightStatusResult(
            Success: true,
            Message: message,
            RawStatusesJson: rawStatusesJson,
            Online: parsed.Online,
            Enabled: parsed.Enabled,
            BrightnessPercent: parsed.BrightnessPercent,
            PercentX10000: parsed.PercentX10000,
            ActionState: parsed.ActionState);
    }

    /// <summary>
    /// Missing or blank text, a non-array root and malformed JSON all end in the same business
    /// exception type, each with its own reason.
    /// </summary>
    private static MainLightParsedStatus ParseMainLightStatus(string? rawStatusesJson)
    {
        if (string.IsNullOrWhiteSpace(rawStatusesJson))
            throw InvalidStatusesJson("statuses_json is missing.");

        try
        {
            // The document is disposed on leaving the block; ParseMainLightStatusArray copies
            // every value into plain properties first, so nothing refers to it afterwards.
            using var document = JsonDocument.Parse(rawStatusesJson);
            if (document.RootElement.ValueKind != JsonValueKind.Array)
                throw InvalidStatusesJson("statuses_json must be an array.");

            return ParseMainLightStatusArray(document.RootElement);
        }
        catch (JsonException)
        {
            // Syntax errors from Parse are rethrown as the business exception, so callers see one
            // exception type for bad status data.
            throw InvalidStatusesJson("statuses_json is not valid JSON.");
        }
    }

    /// <summary>
    /// Entries are applied in order to one holder, so an id that appears twice ends with its last
    /// value and a requested id absent from the array leaves its property null.
    /// </summary>
    private static MainLightParsedStatus ParseMainLightStatusArray(JsonElement statuses)
    {
        var parsed = new MainLightParsedStatus();
        foreach (var status in statuses.EnumerateArray())
        {
            // Each entry must be an object with a non-blank string status_id and a value property;
            // one bad entry rejects the whole reply, even when its id would be ignored.
            if (status.ValueKind != JsonValueKind.Object ||
                !status.TryGetProperty("status_id", out var statusIdElement) ||
                statusIdElement.ValueKind != JsonValueKind.String ||
                string.IsNullOrWhiteSpace(statusIdElement.GetString()) ||
                !status.TryGetProperty("value", out var valueElement))
            {
                throw InvalidStatusesJson("each status must contain status_id and value.");
            }

            // The null-forgiving operator holds because the check above rejected null and blank
            // ids.
            ApplyMainLightStatusValue(parsed, statusIdElement.GetString()!, valueElement);
        }

        return parsed;
    }

    /// <summary>
    /// Known ids are validated strictly, while unknown ids fall to the default case and are
    /// dropped.
    /// </summary>
    private static void ApplyMainLightStatusValue(
        MainLightParsedStatus parsed,
        string statusId,
        JsonElement value)
    {
        switch (statusId)
        {
            case "online":
                parsed.Online = ReadBooleanStatus(value, statusId);
                break;
            case "enabled":
                parsed.Enabled = ReadBooleanStatus(value, statusId);
                break;
            case "percent":
                // Example: 55 is accepted, while 101, 55.5 or "55" throw.
                parsed.BrightnessPercent = ReadIntegerStatus(value, statusId, 0, 100);
                break;
            case "percent_x10000":
                // Read as a 32-bit integer within 0 to 1000000, then stored in a long property.
                parsed.PercentX10000 = ReadIntegerStatus(value, statusId, 0, 1_000_000);
                break;
            case "action_state":
                // A JSON null is kept as null, so it cannot be told apart from a missing
                // action_state.
                parsed.ActionState = value.ValueKind switch
                {
                    JsonValueKind.String => value.GetString(),
                    JsonValueKind.Null => null,
                    _ => throw InvalidStatusValue(statusId, "a string or null")
                };
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only JSON true or false pass; 1, "true" or null throw.
    /// </summary>
    private static bool ReadBooleanStatus(JsonElement value, string statusId)
        => value.ValueKind is JsonValueKind.True or JsonValueKind.False
            ? value.GetBoolean()
            : throw InvalidStatusValue(statusId, "a boolean");

    /// <summary>
    /// Bounds are inclusive, and the message names them, e.g. "an integer between 0 and 100".
    /// </summary>
    private static int ReadIntegerStatus(JsonElement value, string statusId, int minimum, int maximum)
    {
        // TryGetInt32 fails for fractions and for numbers beyond the Int32 range, so those throw
        // before the range test.
        if (value.ValueKind != JsonValueKind.Number || !value.TryGetInt32(out var parsed) || parsed < minimum || parsed > maximum)
        {
            throw InvalidStatusValue(statusId, $"an integer between {minimum} and {maximum}");
        }

        return parsed;
    }

    /// <summary>
    /// Every status parsing failure is built here, so all share one message prefix.
    /// </summary>
    private static EmbeddedDeviceBusinessException InvalidStatusesJson(string reason)
        => new($"Embedded SDK get peripheral values returned invalid statuses_json: {reason}");

    private static EmbeddedDeviceBusinessException InvalidStatusValue(string statusId, string expected)
        => InvalidStatusesJson($"status '{statusId}' must be {expected}.");

    /// <summary>
    /// Scalar fields become null and lists become empty when a field is not flagged valid or is
    /// null; nested actions and statuses are mapped the same way.
    /// </summary>
    private static PeripheralDeviceDescriptorResult MapDevice(PeripheralDeviceDescriptor device)
    {
        return new PeripheralDeviceDescriptorResult(
            DeviceId: device.IsValid.Device_id ? NormalizeOptional(device.Device_id) : null,
            DisplayName: device.IsValid.Display_name ? NormalizeOptional(device.Display_name) : null,
            DriverName: device.IsValid.Driver_name ? NormalizeOptional(device.Driver_name) : null,
            PowerDomain: device.IsValid.Power_domain ? NormalizeOptional(device.Power_domain) : null,
            InteractionModel: device.IsValid.Interaction_model ? device.Interaction_model : null,
            Online: device.IsValid.Online ? device.Online : null,
            Actions: device.IsValid.Actions
                ? (device.Actions ?? []).Select(MapAction).ToArray()
                : [],
            Statuses: device.IsValid.Statuses
                ? (device.Statuses ?? []).Select(MapStatus).ToArray()
                : []);
    }

    /// <summary>
    /// Applies the same IsValid rule as MapDevice to one action and its argument list.
    /// </summary>
    private static PeripheralActionDescriptorResult MapAction(PeripheralActionDescriptor action)
    {
        return new PeripheralActionDescriptorResult(
            ActionId: action.IsValid.Action_id ? NormalizeOptional(action.Action_id) : null,
            DisplayName: action.IsValid.Display_name ? NormalizeOptional(action.Display_name) : null,
            Standard: action.IsValid.Standard ? action.Standard : null,
            Interruptible: action.IsValid.Interruptible ? action.Interruptible : null,
            Description: action.IsValid.Description ? NormalizeOptional(action.Description) : null,
            Arguments: action.IsValid.Arguments
                ? (action.Arguments ?? []).Select(MapParameter).ToArray()
                : []);
    }

    private static PeripheralParameterDescriptorResult MapParameter(PeripheralParameterDescriptor parameter)
    {
        // Enum options drop blank entries and trim the rest, so [" low ", "", "high"] becomes
        // ["low", "high"].
        return new PeripheralParameterDescriptorResult(
            ParameterId: parameter.IsValid.Parameter_id ? NormalizeOptional(parameter.Parameter_id) : null,
            DisplayName: parameter.IsValid.Display_name ? NormalizeOptional(parameter.Display_name) : null,
            ValueType: parameter.IsValid.Value_type ? parameter.Value_type : null,
            Required: parameter.IsValid.Required ? parameter.Required : null,
            Readable: parameter.IsValid.Readable ? parameter.Readable : null,
            Writable: parameter.IsValid.Writable ? parameter.Writable : null,
            Unit: parameter.IsValid.Unit ? NormalizeOptional(parameter.Unit) : null,
            DefaultValueJson: parameter.IsValid.Default_value_json ? NormalizeOptional(parameter.Default_value_json) : null,
            MinValueJson: parameter.IsValid.Min_value_json ? NormalizeOptional(parameter.Min_value_json) : null,
            MaxValueJson: parameter.IsValid.Max_value_json ? NormalizeOptional(parameter.Max_value_json) : null,
            EnumOptions: parameter.IsValid.Enum_options
                ? (parameter.Enum_options ?? []).Where(value => !string.IsNullOrWhiteSpace(value)).Select(value => value.Trim()).ToArray()
                : [],
            Description: parameter.IsValid.Description ? NormalizeOptional(parameter.Description) : null);
    }

    /// <summary>
    /// Applies the same IsValid rule to one status descriptor.
    /// </summary>
    private static PeripheralStatusDescriptorResult MapStatus(PeripheralStatusDescriptor status)
    {
        return new PeripheralStatusDescriptorResult(
            StatusId: status.IsValid.Status_id ? NormalizeOptional(status.Status_id) : null,
            DisplayName: status.IsValid.Display_name ? NormalizeOptional(status.Display_name) : null,
            ValueType: status.IsValid.Value_type ? status.Value_type : null,
            Unit: status.IsValid.Unit ? NormalizeOptional(status.Unit) : null,
            EventDriven: status.IsValid.Event_driven ? status.Event_driven : null,
            Description: status.IsValid.Description ? NormalizeOptional(status.Description) : null);
    }

    /// <summary>
    /// Mutable holder filled entry by entry while parsing; every property starts null and stays
    /// null for ids the reply leaves out.
    /// </summary>
    private sealed class MainLightParsedStatus
    {
        public bool? Online { get; set; }
        public bool? Enabled { get; set; }
        public int? BrightnessPercent { get; set; }
        public long? PercentX10000 { get; set; }
        public string? ActionState { get; set; }
    }
}

/*
 * Lets a local agent turn a mock device on or off and connect the session to it, returning a
 * status snapshot after each change. Enable, disable and connect are each submitted as a named job
 * to the shared MachineCommandQueue. Status combines the mock options with the session's current
 * connection snapshot. A connection counts as the mock's when its device id matches the mock
 * device id, ignoring case.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using DORRONO.Embedded.Diagnostics;
using DORRONO.Embedded.Services;

namespace DORRONO.Embedded.LocalAgent.Services;

public sealed class MockRuntimeController
{
    private readonly IRuntimeMockOptionsAccessor _mockOptions;
    private readonly IEmbeddedSessionManager _sessionManager;
    private readonly IEmbeddedSessionStateSource _stateSource;
    private readonly MachineCommandQueue _queue;

    public MockRuntimeController(
        IRuntimeMockOptionsAccessor mockOptions,
        IEmbeddedSessionManager sessionManager,
        IEmbeddedSessionStateSource stateSource,
        MachineCommandQueue queue)
    {
        _mockOptions = mockOptions;
        _sessionManager = sessionManager;
        _stateSource = stateSource;
        _queue = queue;
    }

    /// <summary>
    /// This call is not queued, so it reads whatever state is current, even while a queued job is
    /// running.
    /// </summary>
    public MockRuntimeStatus GetStatus()
        => GetStatusCore();

    public Task<MockRuntimeStatus> EnableAsync(CancellationToken cancellationToken = default)
        => _queue.EnqueueAsync(
            "mock.enable",
            _ =>
            {
                _mockOptions.SetDeviceEnabled(true);
                return Task.FromResult(GetStatusCore());
            },
            cancellationToken);

    public Task<MockRuntimeStatus> DisableAsync(CancellationToken cancellationToken = default)
        => _queue.EnqueueAsync(
            "mock.disable",
            async token =>
            {
                // The session is disconnected only when the live connection is the mock; a real
                // device stays connected and only the flag is cleared.
                if (IsActiveMockConnection(_stateSource.CurrentSnapshot))
                {
                    await _sessionManager.DisconnectAsync(token).ConfigureAwait(false);
                }

                _mockOptions.SetDeviceEnabled(false);
                return GetStatusCore();
            },
            cancellationToken);

    public Task<MockRuntimeStatus> ConnectAsync(bool replaceCurrent, CancellationToken cancellationToken = default)
        => _queue.EnqueueAsync(
            "mock.connect",
            async token =>
            {
                // There are three cases. If the mock is already connected, the flag is re-enabled
                // and no reconnect happens. If another device is connected, the call throws unless
                // replaceCurrent is set, in which case that device is disconnected first. If
                // nothing is connected, the call goes straight to connecting.
                EmbeddedConnectionSnapshot snapshot = _stateSource.CurrentSnapshot;
                if (snapshot.IsConnected)
                {
                    if (IsActiveMockConnection(snapshot))
                    {
                        _mockOptions.SetDeviceEnabled(true);
                        return GetStatusCore();
                    }

                    if (!replaceCurrent)
                    {
                        throw new MockRuntimeConflictException(
                            "Machine is already connected. Pass --replace to disconnect it and connect the mock device.",
                            GetStatusCore());
                    }

                    await _sessionManager.DisconnectAsync(token).ConfigureAwait(false);
                }

                // The flag is set before connecting. On failure the previous value is restored
                // before rethrowing, so the enablement setting is left as it was, but a disconnect
                // done above is not undone.
                bool wasDeviceEnabled = _mockOptions.IsDeviceEnabled;
                _mockOptions.SetDeviceEnabled(true);
                try
                {
                    await _sessionManager.ConnectAsync(_mockOptions.Device.DeviceId, token).ConfigureAwait(false);
                }
                catch
                {
                    _mockOptions.SetDeviceEnabled(wasDeviceEnabled);
                    throw;
                }

                return GetStatusCore();
            },
            cancellationToken);

    private MockRuntimeStatus GetStatusCore()
    {
        EmbeddedDeviceInfo device = _mockOptions.Device;
        EmbeddedConnectionSnapshot snapshot = _stateSource.CurrentSnapshot;
        return new MockRuntimeStatus(
            _mockOptions.IsDeviceEnabled,
            device.DeviceId,
            snapshot.IsConnected,
            IsActiveMockConnection(snapshot),
            snapshot.DeviceId,
            snapshot.LifecycleState.ToString());
    }

    /// <summary>
    /// A disconnected snapshot never counts as the mock, even if its device id matches.
    /// </summary>
    private bool IsActiveMockConnection(EmbeddedConnectionSnapshot snapshot)
        => snapshot.IsConnected &&
           string.Equals(snapshot.DeviceId, _mockOptions.Device.DeviceId, StringComparison.OrdinalIgnoreCase);
}

/// <summary>
/// DeviceId is the configured mock id, while ActiveDeviceId is the session's id, which may be null.
/// LifecycleState holds the enum name as text.
/// </summary>
public sealed record MockRuntimeStatus(
    bool DeviceEnabled,
    string DeviceId,
    bool IsConnected,
    bool ActiveConnectionIsMock,
    string? ActiveDeviceId,
    string LifecycleState);

/// <summary>
/// Carries the status captured at the time of the conflict, so callers can report which device is
/// already connected.
/// </summary>
public sealed class MockRuntimeConflictException : InvalidOperationException
{
    public MockRuntimeConflictException(string message, MockRuntimeStatus status)
        : base(message)
    {
        Status = status;
    }

    public MockRuntimeStatus Status { get; }
}

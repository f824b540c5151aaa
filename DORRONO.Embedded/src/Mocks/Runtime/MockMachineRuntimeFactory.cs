/*
 * Keeps one mock machine runtime per device id, so callers whose options resolve to the same id
 * share one instance; disposing the factory disposes every runtime it created and rejects later
 * requests.
 */
using DORRONO.Embedded.Configuration;
using DORRONO.Embedded.Services;
using Microsoft.Extensions.Logging;

namespace DORRONO.Embedded.Mocks.Runtime;

internal sealed class MockMachineRuntimeFactory(
    TimeProvider timeProvider,
    ILoggerFactory loggerFactory) : IDisposable
{
    private readonly object _gate = new();
    private readonly Dictionary<string, MockMachineRuntime> _runtimes = new(StringComparer.OrdinalIgnoreCase);
    private bool _disposed;

    public MockMachineRuntime GetOrCreate(MockOptions options)
    {
        var deviceId = MockDorronoSdkSession.CreateDeviceInfo(options.Device).DeviceId;
        lock (_gate)
        {
            ObjectDisposedException.ThrowIf(_disposed, this);
            // An existing runtime is returned as is, even when the passed options differ, and the
            // ignore-case comparer makes ids that differ only in letter case match.
            if (_runtimes.TryGetValue(deviceId, out var existing))
                return existing;
            var runtime = new MockMachineRuntime(
                options,
                timeProvider,
                loggerFactory.CreateLogger<MockMachineRuntime>());
            _runtimes[deviceId] = runtime;
            return runtime;
        }
    }

    public void Dispose()
    {
        MockMachineRuntime[] runtimes;
        lock (_gate)
        {
            if (_disposed)
                return;
            runtimes = _runtimes.Values.ToArray();
            _runtimes.Clear();
            _disposed = true;
        }

        // Disposal runs on a snapshot after the lock is released.
        foreach (var runtime in runtimes)
            runtime.Dispose();
    }
}

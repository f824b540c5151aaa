/*
 * Drives SDK Sessions against the native library held in NativeSdkStandIn.Library, and the
 * collection attribute places these tests in a collection run without parallelization. Tests
 * connect either by a device id taken from the ListDevicesV2 JSON or through a pairing code built
 * from a listed device's IPv4 address. ConnectedSession gives the messaging, service-call and
 * file-transfer tests a session that has already connected. The log test starts and shuts down the
 * SDK log on that shared library, inside try/finally.
 */
using System.Text.Json;
using Dorrono;
using Dorrono.Generated;
using Xunit;

namespace DorronoEmbedded.Tests.Native;

/// <summary>
/// Drives the SDK's own Session against the native SDK stand-in (stubs/native), loaded the way DORRONO.Embedded's
/// DorronoSessionFactory loads the native library: the path in DORRONO_SDK_NATIVE_DLL, else the
/// libimos_sdk.so that the build places beside the tests. The stand-in's folder and device list are
/// its defaults: one device on 127.0.0.1, with storage beside the library.
/// </summary>
[Collection(nameof(NativeSdkStandInTests))]
public sealed class NativeSdkStandInTests
{
    [Fact]
    public void ConnectDeviceInfoV2_ListedDevice_ConnectsAndReportsIt()
    {
        using var session = Session.Create(NativeSdkStandIn.Library);
        var states = new List<dorrono_session_state_t>();
        // The callback adds to states under a lock, and the test reads it under the same lock, so
        // the two never touch the list at once.
        session.SetSessionStatusCallback((state, _) => { lock (states) { states.Add(state); } });
        // The device id comes from the first device the session lists, so the test follows
        // whatever the library reports.
        var deviceId = FirstListedDevice(session).GetProperty("device_id").GetString()!;

        session.ConnectDeviceInfoV2(deviceId);
        session.WaitForConnected(1000);

        Assert.Equal(dorrono_session_state_t.DORRONO_SESSION_STATE_CONNECTED, session.GetSessionState());
        Assert.Equal(deviceId, session.GetConnectedDeviceInfoV2().DeviceId);
        lock (states)
        {
            Assert.Contains(dorrono_session_state_t.DORRONO_SESSION_STATE_CONNECTED, states);
        }
    }

    [Fact]
    public void ConnectDeviceInfoV2_UnlistedId_FailsWithNotFound()
    {
        using var session = Session.Create(NativeSdkStandIn.Library);
        // The id includes a fresh GUID, so no listed device can match it.
        var deviceId = $"NOT-LISTED-{Guid.NewGuid():N}";

        // The failure arrives synchronously as a DorronoError, and the session must not be left
        // connected.
        var error = Assert.Throws<DorronoError>(() => session.ConnectDeviceInfoV2(deviceId));

        Assert.Equal(dorrono_status_t.DORRONO_STATUS_NOT_FOUND, error.Status);
        Assert.NotEqual(dorrono_session_state_t.DORRONO_SESSION_STATE_CONNECTED, session.GetSessionState());
        // The last error message has to name the id that was not found.
        Assert.Contains(deviceId, session.GetLastErrorMessage());
    }

    [Fact]
    public void ApplyPairingCode_AddressOfListedDevice_ConnectsToIt()
    {
        using var session = Session.Create(NativeSdkStandIn.Library);
        var device = FirstListedDevice(session);
        var code = NativeSdkStandIn.PairCode(device.GetProperty("ipv4_addr").GetString()!, 4242, NativeSdkStandIn.Library);

        // USB is switched off and LAN on before the code is applied. Then the session is prepared,
        // started, and awaited in that order.
        session.SetLinkEnabled(dorrono_link_type_t.DORRONO_LINK_USB, 0);
        session.SetLinkEnabled(dorrono_link_type_t.DORRONO_LINK_LAN, 1);
        session.ApplyPairingCode(code);
        session.PrepareSession();
        session.StartSession();
        session.WaitForConnected(1000);

        Assert.Equal(device.GetProperty("device_id").GetString(), session.GetConnectedDeviceInfoV2().DeviceId);
    }

    [Fact]
    public void PairingCode_EncodedThenDecoded_GivesBackItsParts()
    {
        var code = DorronoSdk.PairingCodeEncode(DorronoConstants.DORRONO_PAIRING_CODE_VERSION_V1, 0x7F000001, 123456789, NativeSdkStandIn.Library);

        var info = DorronoSdk.PairingCodeDecode(code, NativeSdkStandIn.Library);

        Assert.Equal(DorronoConstants.DORRONO_PAIRING_CODE_CANONICAL_LENGTH, code.Length);
        Assert.Equal((byte)DorronoConstants.DORRONO_PAIRING_CODE_VERSION_V1, info.Version);
        Assert.Equal(0x7F000001u, info.Ipv4AddrBe);
        Assert.Equal(123456789u, info.VerifyCode);
        Assert.Equal("127.0.0.1", info.Ipv4Addr);
    }

    [Fact]
    public async Task Publish_Typed_ReachesTypedSubscriptionOfSameTopic()
    {
        using var session = ConnectedSession();
        // RunContinuationsAsynchronously keeps the awaiting test from continuing on the thread
        // that calls TrySetResult.
        var received = new TaskCompletionSource<TimeSync>(TaskCreationOptions.RunContinuationsAsynchronously);
        // A callback that throws must not end the process, nor keep the message from the others.
        using var failing = session.Subscribe<TimeSync>(_ => throw new InvalidOperationException("callback failed"));
        // Registered after the throwing subscription, so it proves delivery continues past a
        // callback that fails.
        using var subscription = session.Subscribe<TimeSync>(message => received.TrySetResult(message));

        session.Publish(new TimeSync { Synced = true, Source = "native-stand-in-test" });

        // WaitAsync limits the wait to five seconds, so a message that never arrives fails the
        // test instead of hanging it.
        var message = await received.Task.WaitAsync(TimeSpan.FromSeconds(5));
        Assert.Equal("native-stand-in-test", message.Source);
        // The reliability statistics must count at least the one message delivered back.
        Assert.True(session.GetReliabilityStats().IncomingMessagesReceived >= 1);
    }

    [Fact]
    public void Call_Typed_ReachesServiceRegisteredBySession()
    {
        using var session = ConnectedSession();
        // The handler answers from the request's Id, so "tool 7" proves this handler produced the
        // reply.
        using var registration = GetToolInfoRequestService.Register(session, request => new GetToolInfoResponse { Info = $"tool {request.Id}" });

        var response = session.Call<GetToolInfoRequest, GetToolInfoResponse>(new GetToolInfoRequest { Id = 7 }, 1000);

        Assert.Equal("tool 7", response.Info);
    }

    [Fact]
    public void Call_Typed_WithNoHandler_GetsDevicesEmptyReply()
    {
        using var session = ConnectedSession();

        // With no service registered, a reply still comes back. Its Info is not marked valid.
        var response = session.Call<GetToolInfoRequest, GetToolInfoResponse>(new GetToolInfoRequest { Id = 7 }, 1000);

        Assert.False(response.IsValid.Info);
    }

    [Fact]
    public void FileUploadThenDownload_KeepsTheBytes()
    {
        using var session = ConnectedSession();
        var folder = Directory.CreateTempSubdirectory("dorrono-native-test-");
        try
        {
            // 300,000 random bytes, so a matching download can't come from a fixed pattern.
            var bytes = new byte[300_000];
            Random.Shared.NextBytes(bytes);
            var localPath = Path.Combine(folder.FullName, "upload.bin");
            var backPath = Path.Combine(folder.FullName, "download.bin");
            File.WriteAllBytes(localPath, bytes);
            // A fresh remote folder per run keeps files stored by earlier runs from answering the
            // download.
            var remoteDirectory = $"native-tests/{Guid.NewGuid():N}";

            var upload = session.FileUpload(new FileUploadRequest(dorrono_file_type_t.DORRONO_FILE_TYPE_FILE, dorrono_file_packaging_t.DORRONO_FILE_PACKAGING_NONE, remoteDirectory, "payload.bin", 1), localPath);
            var download = session.FileDownload(new FileDownloadRequest(dorrono_file_type_t.DORRONO_FILE_TYPE_FILE, dorrono_file_packaging_t.DORRONO_FILE_PACKAGING_NONE, remoteDirectory, "payload.bin"), backPath);

            Assert.Equal(dorrono_file_transfer_state_t.DORRONO_FILE_TRANSFER_STATE_COMPLETED, upload.State);
            Assert.Equal(dorrono_file_transfer_state_t.DORRONO_FILE_TRANSFER_STATE_COMPLETED, download.State);
            // The downloaded file must equal the uploaded bytes exactly.
            Assert.Equal(bytes, File.ReadAllBytes(backPath));
        }
        finally
        {
            folder.Delete(recursive: true);
        }
    }

    [Fact]
    public void PackageLogs_ReturnsArchiveHoldingWrittenLine()
    {
        var folder = Directory.CreateTempSubdirectory("dorrono-native-log-");
        var line = $"native stand-in log line {Guid.NewGuid():N}";
        try
        {
            // The log file is truncated at start, so the line found can only have come from this
            // run.
            DorronoSdk.InitializeLog(Path.Combine(folder.FullName, "sdk.log"), dorrono_log_level_t.DORRONO_LOG_LEVEL_INFO, truncateFile: true, NativeSdkStandIn.Library);
            DorronoSdk.WriteLog(dorrono_log_level_t.DORRONO_LOG_LEVEL_INFO, line, NativeSdkStandIn.Library);

            // PackageLogs returns the path of a tar archive, which LogPackageHolds scans entry by
            // entry.
            var archive = DorronoSdk.PackageLogs(NativeSdkStandIn.Library);

            Assert.True(NativeSdkStandIn.LogPackageHolds(File.OpenRead(archive), line));
        }
        finally
        {
            // Shutting down in finally ends the log on the shared library even when an assertion
            // fails, before the folder is deleted.
            DorronoSdk.ShutdownLog(NativeSdkStandIn.Library);
            folder.Delete(recursive: true);
        }
    }

    private static JsonElement FirstListedDevice(Session session)
    {
        // ListDevicesV2 returns a JSON array, and First throws if it is empty.
        using var document = JsonDocument.Parse(session.ListDevicesV2());
        // Clone copies the element so it stays usable after the using disposes its JsonDocument.
        return document.RootElement.EnumerateArray().First().Clone();
    }

    private static Session ConnectedSession()
    {
        // The caller owns the returned session and disposes it through its using.
        var session = Session.Create(NativeSdkStandIn.Library);
        session.ConnectDeviceInfoV2(FirstListedDevice(session).GetProperty("device_id").GetString()!);
        session.WaitForConnected(1000);
        return session;
    }
}

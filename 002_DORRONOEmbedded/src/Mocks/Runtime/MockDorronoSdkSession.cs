using System.Collections.Concurrent;
using System.Reactive.Subjects;
using System.Threading.Channels;
using Dorrono;
using Dorrono.Bootstrap;
using Dorrono.Ipc.V2;
using Dorrono.Protos;
using DORRONO.Embedded.Diagnostics;
using DORRONO.Embedded.Native;

namespace DORRONO.Embedded.Mocks.Runtime;

internal enum MockReconstructionState
{
    Pending,
    Running,
    Ready,
    Failed,
    Cancelled
}

/// <summary>
/// None means neither machining nor reconstruction is active.
/// </summary>
internal enum MockActiveOperation
{
    None,
    Machining,
    Reconstruction
}

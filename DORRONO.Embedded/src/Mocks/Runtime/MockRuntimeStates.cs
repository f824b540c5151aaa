/*
 * Enumerations for the mock runtime: the stages of a simulated reconstruction, and which
 * operation, if any, is active.
 */
using System.Collections.Concurrent;
using System.Reactive.Subjects;
using System.Threading.Channels;
using Dorrono;
using DORRONO.Embedded.Diagnostics;

namespace DORRONO.Embedded.Mocks.Runtime;

internal enum MockReconstructionState
{
    Pending,
    Running,
    Ready,
    Failed,
    Cancelled
}

internal enum MockActiveOperation
{
    None,
    Machining,
    Reconstruction
}

using Xunit;

namespace DorronoEmbedded.Tests.Native;

/// <summary>
/// The tests that reach the native SDK stand-in share one library per process, and the fixture
/// inbox clears the shared relay folder whenever an agent starts; so they run alone.
/// </summary>
[CollectionDefinition(nameof(NativeSdkStandInTests), DisableParallelization = true)]
public sealed class NativeSdkStandInCollection;

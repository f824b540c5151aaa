/*
 * The session is non-null only when the method returns true, as NotNullWhen states; the snapshot
 * is always assigned.
 */
using Dorrono;
using DORRONO.Embedded.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace DORRONO.Embedded.Services;

public interface IEmbeddedSessionLeaseSource
{
    bool TryGetConnectedSession(
        [NotNullWhen(true)] out IDorronoSdkSession? session,
        out EmbeddedConnectionSnapshot snapshot);
}

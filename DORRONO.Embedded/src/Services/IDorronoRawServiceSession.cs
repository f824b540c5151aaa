/*
 * Calls a named service synchronously with a raw byte payload, route scope, encoding and a
 * millisecond timeout.
 */
using Dorrono;

namespace DORRONO.Embedded.Services;

public interface IDorronoRawServiceSession
{
    ServiceResponse CallRawServiceName(
        string serviceName,
        dorrono_topic_route_scope_t routeScope,
        byte[] requestPayload,
        dorrono_encoding_t encoding,
        uint timeoutMs);
}

/*
 * dorrono_sdk_stub.c - stand-in for the device maker's native SDK library (libimos_sdk.so).
 *
 * Dorrono (src/DorronoSdkLibrary.cs) loads the native SDK at run time and binds all 69 of its exports
 * at once. The maker's library and the machining device behind it are not part of this
 * repository, so this file replaces the library: it exports every bound name with the signature
 * Dorrono declares (Cdecl, UTF-8 strings, the sequential structs of src/DorronoStructs.cs and
 * src/Common.cs) and does the library's own work in-process. The device is NOT rebuilt: where
 * only the device could answer, the stand-in answers as described below.
 *
 * Built by stubs/native/native.targets (gcc -shared -fPIC -O2 -pthread) into libimos_sdk.so.
 *
 * Environment variables of the stand-in:
 *   DORRONO_STUB_HOME     the stand-in's folder. Default: "dorrono-stub-home" beside this .so,
 *                         or /tmp/dorrono-stub-home when that folder cannot be found.
 *                         It holds:
 *                           storage/                   the device's file storage (uploads land here)
 *                           received-messages.jsonl    every publish and call that reached the
 *                                                      device, one JSON object per line:
 *                                                      {"unix_ms","kind":"publish"|"call","topic",
 *                                                       "service","encoding":"json"|"protobuf",
 *                                                       "payload" (JSON text as a string) or
 *                                                       "payload_base64","answered_by"}
 *                           credentials/               relative credential paths resolve here
 *                           logs/dorrono-sdk.log       log file when log_initialize names none
 *                           log-packages/<name>.tar     archives made by dorrono_log_package_logs
 *   DORRONO_STUB_DEVICES  path of the device settings file. Unset: one stand-in device
 *                         (id STUB-DEVICE-0001, LAN link, 127.0.0.1, port 1883). Format: lines of
 *                         key=value under a "[device]" line per device; '#' starts a comment.
 *                         Keys: device_id, local_device_id, device_name, model, serial_number,
 *                         source_link (LAN|WAN|USB|LAN_RJ45), ipv4_addr, mqtt_port,
 *                         bootstrap_port, online (0|1).
 *
 * Pairing codes (the stand-in's own reversible format, not the maker's): the 72 bits
 * version(8) | IPv4 address a.b.c.d (32, a first) | verify code (32, most significant first),
 * followed by a 3-bit check (sum of those 9 bytes mod 8), written as 15 characters of the
 * Crockford base-32 alphabet "0123456789ABCDEFGHJKMNPQRSTVWXYZ", 5 bits each, most significant
 * first. Decoding ignores case, '-' and spaces. ipv4_addr_be carries the address as
 * (a << 24) | (b << 16) | (c << 8) | d, the way DORRONO.Embedded reads it (DorronoSessionFactory.FormatIpv4Be).
 *
 * Behaviour in short:
 *   - The device list is re-read from the settings file on each use; connecting (by id, by
 *     device info v2, by applied pairing code or saved credentials) works only for a listed,
 *     online device whose link is enabled, else DORRONO_STATUS_NOT_FOUND / INVALID_STATE.
 *   - Topics: a raw topic is used as given; a name with the GLOBAL scope is the name itself, with
 *     the DEVICE scope "device/<device id>/<name>" of the session's device. A publish reaches
 *     every subscription of the same topic in this library instance, through its callback.
 *   - Services: a call reaches the handler registered under the same topic and service name; with
 *     none registered the device answers OK with an empty reply ("{}" for JSON, no bytes for
 *     protobuf).
 *   - Statuses follow dorrono_status_t; the eight exports no path of the program calls
 *     (discover_devices, connect_device, connect_with_pairing_code, disconnect_device,
 *     get_production_status, enter_production_mode, apply_temporary_debug_grant,
 *     disable_temporary_debug) and session_apply_wan_access_token (no WAN here) return
 *     DORRONO_STATUS_UNIMPLEMENTED.
 *   - Output buffers: when too small, DORRONO_STATUS_BUFFER_TOO_SMALL and the required size in
 *     the size argument; on success the size argument carries the bytes written (text without
 *     its terminating zero, which is written too).
 *   - One pthread mutex guards all state; callbacks run without it held.
 */
#define _GNU_SOURCE
#include <dirent.h>
#include <dlfcn.h>
#include <errno.h>
#include <limits.h>
#include <pthread.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <sys/time.h>
#include <time.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))

/* ---- types (layouts as in Dorrono's sequential structs) ---------------------------------------- */

typedef int32_t dorrono_status_t;
enum {
    DORRONO_STATUS_OK = 0,
    DORRONO_STATUS_UNIMPLEMENTED = 1,
    DORRONO_STATUS_INVALID_ARGUMENT = 2,
    DORRONO_STATUS_INTERNAL_ERROR = 3,
    DORRONO_STATUS_BUFFER_TOO_SMALL = 4,
    DORRONO_STATUS_FORMAT_ERROR = 5,
    DORRONO_STATUS_CHECKSUM_MISMATCH = 6,
    DORRONO_STATUS_INVALID_STATE = 7,
    DORRONO_STATUS_NOT_FOUND = 8,
    DORRONO_STATUS_IO_ERROR = 9,
    DORRONO_STATUS_PROTOCOL_ERROR = 10,
    DORRONO_STATUS_TIMEOUT = 11
};

typedef int32_t dorrono_session_state_t;
enum { ST_IDLE = 0, ST_PREPARED = 1, ST_CONNECTING = 2, ST_CONNECTED = 3, ST_STOPPED = 4, ST_FAILED = 5 };

typedef int32_t dorrono_link_type_t;
enum { LINK_NONE = 0, LINK_LAN = 1, LINK_WAN = 2, LINK_USB = 3, LINK_LAN_RJ45 = 4 };
#define LINK_MASK_ALL ((1u << LINK_LAN) | (1u << LINK_WAN) | (1u << LINK_USB) | (1u << LINK_LAN_RJ45))

typedef int32_t dorrono_topic_route_scope_t;
enum { SCOPE_GLOBAL = 0, SCOPE_DEVICE = 1 };

typedef int32_t dorrono_encoding_t;
enum { ENC_JSON = 0, ENC_PROTOBUF = 1 };

typedef int32_t dorrono_log_level_t;
enum { LOG_TRACE = 0, LOG_DEBUG = 1, LOG_INFO = 2, LOG_WARN = 3, LOG_ERROR = 4, LOG_CRITICAL = 5, LOG_OFF = 6 };

typedef int32_t dorrono_file_packaging_t;
typedef int32_t dorrono_file_type_t;
typedef int32_t dorrono_file_transfer_direction_t;
enum { DIR_DOWNLOAD = 0, DIR_UPLOAD = 1 };
typedef int32_t dorrono_file_transfer_state_t;
enum { FT_IDLE = 0, FT_RUNNING = 1, FT_COMPLETED = 2, FT_FAILED = 3, FT_CANCELED = 4 };

typedef struct {
    uint8_t device_id[64];
    uint8_t model[64];
    uint8_t serial_number[64];
    dorrono_link_type_t source_link;
    uint8_t ipv4_addr[64];
    uint16_t mqtt_port;
    uint16_t bootstrap_port;
    uint8_t online;
} dorrono_device_info_t;

typedef struct {
    uint8_t device_id[64];
    uint8_t local_device_id[64];
    uint8_t device_name[64];
    uint8_t model[64];
    uint8_t serial_number[64];
    dorrono_link_type_t source_link;
    uint8_t ipv4_addr[64];
    uint16_t mqtt_port;
    uint8_t usb_ipv4_addr[64];
    uint8_t lan_ipv4_addr[64];
    uint16_t usb_mqtt_port;
    uint16_t lan_mqtt_port;
    uint8_t online;
    uint32_t online_links_mask;
} dorrono_device_info_v2_t;

typedef struct {
    dorrono_file_type_t file_type;
    dorrono_file_packaging_t packaging;
    uint8_t remote_directory[512];
    uint8_t file_name[260];
} dorrono_file_download_request_t;

typedef struct {
    dorrono_status_t status;
    dorrono_file_transfer_state_t state;
    dorrono_file_transfer_direction_t direction;
    uint64_t bytes_transferred;
    uint64_t total_bytes;
    uint32_t progress_permille;
    uint8_t file_id[64];
    uint8_t file_name[260];
    uint8_t local_path[512];
    uint8_t remote_path[512];
    uint8_t protocol[64];
    uint8_t transfer_path[512];
    uint8_t message[256];
} dorrono_file_transfer_result_t;

typedef struct {
    dorrono_file_transfer_direction_t direction;
    dorrono_file_type_t file_type;
    dorrono_file_packaging_t packaging;
    uint8_t file_id[64];
    uint8_t file_name[260];
    uint8_t remote_path[512];
    uint8_t protocol[64];
    uint8_t transfer_path[512];
} dorrono_file_transfer_ticket_t;

typedef struct {
    dorrono_file_type_t file_type;
    dorrono_file_packaging_t packaging;
    uint8_t remote_directory[512];
    uint8_t remote_file_name[260];
    uint8_t overwrite;
    uint8_t reserved[3];
} dorrono_file_upload_request_t;

typedef struct {
    dorrono_log_level_t level;
    uint8_t truncate_file;
    uint8_t reserved0;
    uint8_t reserved1;
    uint8_t file_path[260];
} dorrono_log_config_t;

typedef struct {
    uint8_t version;
    uint32_t ipv4_addr_be;
    uint32_t verify_code;
    uint8_t ipv4_addr[16];
} dorrono_pairing_code_info_t;

typedef struct {
    uint8_t production;
    uint8_t production_efuse_set;
    uint8_t debug_enabled;
    uint8_t reserved0;
    uint32_t boots_remaining;
    uint32_t expires_at;
    uint8_t interfaces[128];
    uint8_t message[256];
} dorrono_production_status_t;

typedef struct {
    uint32_t allowed_links_mask;
    dorrono_link_type_t preferred_link;
    uint32_t connect_timeout_ms;
} dorrono_session_config_t;

typedef struct {
    const char *interfaces;
    uint32_t boots;
    uint32_t ttl_seconds;
} dorrono_temporary_debug_grant_t;

typedef struct {
    uint8_t sdk_config_path[260];
} dorrono_session_create_options_t;

typedef struct {
    uint64_t next_outgoing_msg_id;
    uint64_t last_published_msg_id;
    uint64_t last_incoming_message_unix_ms;
    uint64_t last_connection_lost_unix_ms;
    uint64_t last_connected_unix_ms;
    uint32_t qos0_published;
    uint32_t qos1_published;
    uint32_t qos1_completed;
    uint32_t qos1_failed;
    uint32_t qos1_inflight;
    uint32_t qos1_retry_attempts;
    uint32_t qos1_expired;
    uint32_t qos1_queue_depth;
    uint32_t received_duplicates_dropped;
    uint32_t incoming_messages_received;
    uint32_t incoming_bytes_received;
    uint32_t incoming_callbacks_delivered;
    uint32_t mqtt_connection_lost_count;
    uint32_t mqtt_connected_count;
    uint32_t mqtt_is_connected;
    uint32_t watchdog_reconnect_count;
    uint64_t last_watchdog_trigger_unix_ms;
} dorrono_reliability_stats_t;

typedef void (*dorrono_session_status_callback_t)(dorrono_session_state_t, dorrono_link_type_t, void *);
typedef void (*dorrono_raw_message_callback_t)(const char *topic, const void *payload, size_t size, void *user_data);
typedef dorrono_status_t (*dorrono_raw_service_handler_t)(const char *topic, const char *service, const void *request,
                                                          size_t request_size, dorrono_encoding_t encoding,
                                                          void **out_response, size_t *out_response_size, void *user_data);
typedef void (*dorrono_file_transfer_progress_callback_t)(const dorrono_file_transfer_result_t *, void *);
typedef void (*dorrono_file_transfer_complete_callback_t)(const dorrono_file_transfer_result_t *, void *);

/* ---- state ----------------------------------------------------------------------------------- */

typedef struct {
    char device_id[64], local_device_id[64], device_name[64], model[64], serial_number[64];
    char ipv4_addr[64];
    dorrono_link_type_t link;
    uint16_t mqtt_port, bootstrap_port;
    int online;
} device_t;

#define MAX_DEVICES 32

typedef struct session {
    struct session *next;
    int id;
    dorrono_session_state_t state;
    int have_target;
    device_t target;            /* chosen by id, pairing code or credentials */
    uint32_t verify_code;       /* from the pairing code or credentials; 0 = none */
    int connected;              /* 1 while state is CONNECTED */
    device_t device;            /* the connected device */
    uint32_t enabled_links;     /* bit (1 << link type) */
    dorrono_session_config_t config;
    char sdk_config_path[260];
    dorrono_session_status_callback_t status_cb;
    void *status_ud;
    dorrono_reliability_stats_t stats;
    char last_error[512];
} session_t;

typedef struct sub {
    struct sub *next;
    int session_id;             /* 0 once its session is destroyed */
    int by_name;
    char topic[512];            /* raw topic, or message name */
    dorrono_topic_route_scope_t scope;
    dorrono_raw_message_callback_t cb;
    void *ud;
    int refs;
    int removed;
} sub_t;

typedef struct reg {
    struct reg *next;
    int session_id;
    int by_name;
    char topic[512];            /* raw topic (unused when by_name) */
    char service[256];
    dorrono_topic_route_scope_t scope;
    dorrono_raw_service_handler_t handler;
    void *ud;
    int refs;
    int removed;
} reg_t;

typedef struct transfer {
    struct transfer *next;
    int id;
    int session_id;
    char src[PATH_MAX], dst[PATH_MAX];
    dorrono_file_transfer_result_t result;
    dorrono_file_transfer_progress_callback_t progress_cb;
    dorrono_file_transfer_complete_callback_t complete_cb;
    void *ud;
    int cancel;
    int done;
    int has_thread;
    int detached;               /* destroyed from its own callback: the worker frees it */
    pthread_t thread;
} transfer_t;

static pthread_mutex_t g_lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t g_cond = PTHREAD_COND_INITIALIZER;
static session_t *g_sessions;
static sub_t *g_subs;
static reg_t *g_regs;
static transfer_t *g_transfers;
static int g_next_id = 1;
static char g_last_error[512];

static struct {
    int initialized;
    dorrono_log_level_t level;
    int truncate;
    char path[PATH_MAX];
    FILE *fp;
} g_log = { 0, LOG_INFO, 0, "", NULL };

/* ---- small helpers --------------------------------------------------------------------------- */

static uint64_t now_ms(void)
{
    struct timeval tv;
    gettimeofday(&tv, NULL);
    return (uint64_t)tv.tv_sec * 1000u + (uint64_t)tv.tv_usec / 1000u;
}

/* The instant timeout_ms from now, on the clock pthread_cond_timedwait measures against. */
static struct timespec deadline_after(uint32_t timeout_ms)
{
    struct timespec deadline;
    clock_gettime(CLOCK_REALTIME, &deadline);
    deadline.tv_sec += timeout_ms / 1000;
    deadline.tv_nsec += (long)(timeout_ms % 1000) * 1000000L;
    if (deadline.tv_nsec >= 1000000000L) { deadline.tv_sec++; deadline.tv_nsec -= 1000000000L; }
    return deadline;
}

static void copy_str(void *dst, size_t cap, const char *src)
{
    char *d = dst;
    if (cap == 0) return;
    if (!src) src = "";
    size_t n = strnlen(src, cap - 1);
    memcpy(d, src, n);
    memset(d + n, 0, cap - n);
}

/* Reads a fixed inline text buffer up to its first zero byte. */
static void read_fixed(char *dst, size_t dst_cap, const uint8_t *src, size_t src_cap)
{
    size_t n = strnlen((const char *)src, src_cap);
    if (n >= dst_cap) n = dst_cap - 1;
    memcpy(dst, src, n);
    dst[n] = 0;
}

static const char *link_name(dorrono_link_type_t link)
{
    switch (link) {
    case LINK_LAN: return "DORRONO_LINK_LAN";
    case LINK_WAN: return "DORRONO_LINK_WAN";
    case LINK_USB: return "DORRONO_LINK_USB";
    case LINK_LAN_RJ45: return "DORRONO_LINK_LAN_RJ45";
    default: return "DORRONO_LINK_NONE";
    }
}

static const char *state_name(dorrono_session_state_t st)
{
    static const char *names[] = { "IDLE", "PREPARED", "CONNECTING", "CONNECTED", "STOPPED", "FAILED" };
    return st >= ST_IDLE && st <= ST_FAILED ? names[st] : "UNKNOWN";
}

static int mkdirs(const char *path)
{
    char tmp[PATH_MAX];
    if (snprintf(tmp, sizeof tmp, "%s", path) >= (int)sizeof tmp) return -1;
    for (char *p = tmp + 1; *p; p++) {
        if (*p == '/') {
            *p = 0;
            if (mkdir(tmp, 0755) != 0 && errno != EEXIST) return -1;
            *p = '/';
        }
    }
    if (mkdir(tmp, 0755) != 0 && errno != EEXIST) return -1;
    return 0;
}

static int mkparent(const char *path)
{
    char tmp[PATH_MAX];
    snprintf(tmp, sizeof tmp, "%s", path);
    char *slash = strrchr(tmp, '/');
    if (!slash || slash == tmp) return 0;
    *slash = 0;
    return mkdirs(tmp);
}

/* The stand-in's folder: DORRONO_STUB_HOME, else beside this .so, else under /tmp. */
static void home_dir(char *buf, size_t cap)
{
    const char *env = getenv("DORRONO_STUB_HOME");
    if (env && *env) {
        snprintf(buf, cap, "%s", env);
    } else {
        Dl_info info;
        const char *slash;
        if (dladdr((void *)&home_dir, &info) && info.dli_fname && (slash = strrchr(info.dli_fname, '/')) != NULL) {
            snprintf(buf, cap, "%.*s/dorrono-stub-home", (int)(slash - info.dli_fname), info.dli_fname);
        } else {
            snprintf(buf, cap, "/tmp/dorrono-stub-home");
        }
    }
    if (mkdirs(buf) != 0) snprintf(buf, cap, "/tmp/dorrono-stub-home"), mkdirs(buf);
}

static void home_path(char *buf, size_t cap, const char *rel)
{
    char home[PATH_MAX];
    home_dir(home, sizeof home);
    snprintf(buf, cap, "%.3000s/%.1000s", home, rel);
}

/* Growable byte buffer. */
typedef struct { char *p; size_t n, cap; } sb_t;

static void sb_put(sb_t *b, const char *s, size_t n)
{
    if (b->n + n + 1 > b->cap) {
        size_t cap = b->cap ? b->cap : 256;
        while (cap < b->n + n + 1) cap *= 2;
        char *p = realloc(b->p, cap);
        if (!p) return;
        b->p = p;
        b->cap = cap;
    }
    memcpy(b->p + b->n, s, n);
    b->n += n;
    b->p[b->n] = 0;
}

static void sb_printf(sb_t *b, const char *fmt, ...)
{
    char tmp[1024];
    va_list ap;
    va_start(ap, fmt);
    int n = vsnprintf(tmp, sizeof tmp, fmt, ap);
    va_end(ap);
    if (n < 0) return;
    if ((size_t)n < sizeof tmp) { sb_put(b, tmp, (size_t)n); return; }
    char *big = malloc((size_t)n + 1);
    if (!big) return;
    va_start(ap, fmt);
    vsnprintf(big, (size_t)n + 1, fmt, ap);
    va_end(ap);
    sb_put(b, big, (size_t)n);
    free(big);
}

static void sb_json_str(sb_t *b, const char *s, size_t n)
{
    sb_put(b, "\"", 1);
    for (size_t i = 0; i < n; i++) {
        unsigned char c = (unsigned char)s[i];
        if (c == '"' || c == '\\') { char e[2] = { '\\', (char)c }; sb_put(b, e, 2); }
        else if (c == '\n') sb_put(b, "\\n", 2);
        else if (c == '\r') sb_put(b, "\\r", 2);
        else if (c == '\t') sb_put(b, "\\t", 2);
        else if (c < 0x20) sb_printf(b, "\\u%04x", c);
        else sb_put(b, (const char *)&c, 1);
    }
    sb_put(b, "\"", 1);
}

static void sb_base64(sb_t *b, const uint8_t *p, size_t n)
{
    static const char t[] = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";
    for (size_t i = 0; i < n; i += 3) {
        uint32_t v = (uint32_t)p[i] << 16 | (i + 1 < n ? (uint32_t)p[i + 1] << 8 : 0) | (i + 2 < n ? p[i + 2] : 0);
        char o[4] = { t[v >> 18 & 63], t[v >> 12 & 63], i + 1 < n ? t[v >> 6 & 63] : '=', i + 2 < n ? t[v & 63] : '=' };
        sb_put(b, o, 4);
    }
}

/* Text output under the buffer protocol of Dorrono (see "Output buffers" at the top). */
static dorrono_status_t out_text(const char *text, void *out, size_t *inout)
{
    if (!inout) return DORRONO_STATUS_INVALID_ARGUMENT;
    size_t len = strlen(text);
    if (!out || *inout < len + 1) { *inout = len + 1; return DORRONO_STATUS_BUFFER_TOO_SMALL; }
    memcpy(out, text, len + 1);
    *inout = len;
    return DORRONO_STATUS_OK;
}

/* ---- SDK log (caller holds g_lock) ------------------------------------------------------------ */

static const char *level_name(dorrono_log_level_t l)
{
    static const char *names[] = { "TRACE", "DEBUG", "INFO", "WARN", "ERROR", "CRITICAL", "OFF" };
    return l >= LOG_TRACE && l <= LOG_OFF ? names[l] : "?";
}

static void log_line_locked(dorrono_log_level_t level, const char *fmt, ...)
{
    if (!g_log.initialized || !g_log.fp || level < g_log.level || level >= LOG_OFF) return;
    struct timeval tv;
    gettimeofday(&tv, NULL);
    struct tm tm;
    gmtime_r(&tv.tv_sec, &tm);
    char ts[32];
    strftime(ts, sizeof ts, "%Y-%m-%dT%H:%M:%S", &tm);
    fprintf(g_log.fp, "%s.%03ldZ [%s] ", ts, (long)(tv.tv_usec / 1000), level_name(level));
    va_list ap;
    va_start(ap, fmt);
    vfprintf(g_log.fp, fmt, ap);
    va_end(ap);
    fputc('\n', g_log.fp);
}

/* ---- errors (caller holds g_lock) ------------------------------------------------------------- */

static dorrono_status_t fail(session_t *s, dorrono_status_t st, const char *fmt, ...)
{
    char msg[512];
    va_list ap;
    va_start(ap, fmt);
    vsnprintf(msg, sizeof msg, fmt, ap);
    va_end(ap);
    if (s) snprintf(s->last_error, sizeof s->last_error, "%s", msg);
    snprintf(g_last_error, sizeof g_last_error, "%s", msg);
    log_line_locked(LOG_WARN, "status %d: %s", st, msg);
    return st;
}

static session_t *find_session(const void *handle)
{
    for (session_t *s = g_sessions; s; s = s->next)
        if (s == handle) return s;
    return NULL;
}

static session_t *find_session_id(int id)
{
    for (session_t *s = g_sessions; s; s = s->next)
        if (s->id == id) return s;
    return NULL;
}

/* ---- device list ------------------------------------------------------------------------------ */

static void default_device(device_t *d)
{
    memset(d, 0, sizeof *d);
    snprintf(d->device_id, sizeof d->device_id, "STUB-DEVICE-0001");
    snprintf(d->local_device_id, sizeof d->local_device_id, "STUB-DEVICE-0001");
    snprintf(d->device_name, sizeof d->device_name, "Stand-in device");
    snprintf(d->model, sizeof d->model, "STUB-MODEL");
    snprintf(d->serial_number, sizeof d->serial_number, "STUB-SN-0001");
    snprintf(d->ipv4_addr, sizeof d->ipv4_addr, "127.0.0.1");
    d->link = LINK_LAN;
    d->mqtt_port = 1883;
    d->bootstrap_port = 0;
    d->online = 1;
}

static char *trim(char *s)
{
    while (*s == ' ' || *s == '\t') s++;
    char *e = s + strlen(s);
    while (e > s && (e[-1] == ' ' || e[-1] == '\t' || e[-1] == '\r' || e[-1] == '\n')) *--e = 0;
    return s;
}

static dorrono_link_type_t parse_link(const char *v)
{
    if (strncmp(v, "DORRONO_LINK_", 13) == 0) v += 13;
    if (!strcasecmp(v, "LAN")) return LINK_LAN;
    if (!strcasecmp(v, "WAN")) return LINK_WAN;
    if (!strcasecmp(v, "USB")) return LINK_USB;
    if (!strcasecmp(v, "LAN_RJ45")) return LINK_LAN_RJ45;
    return LINK_NONE;
}

/* Returns the device count, or -1 when the settings file named by DORRONO_STUB_DEVICES cannot be
 * read. */
static int load_devices(device_t *out, int max)
{
    const char *path = getenv("DORRONO_STUB_DEVICES");
    if (!path || !*path) {
        default_device(&out[0]);
        return 1;
    }
    FILE *f = fopen(path, "r");
    if (!f) return -1;
    int n = 0;
    device_t *cur = NULL;
    char line[1024];
    while (fgets(line, sizeof line, f)) {
        char *hash = strchr(line, '#');
        if (hash) *hash = 0;
        char *l = trim(line);
        if (!*l) continue;
        if (!strcasecmp(l, "[device]")) {
            if (n >= max) { cur = NULL; continue; }
            cur = &out[n++];
            memset(cur, 0, sizeof *cur);
            cur->link = LINK_LAN;
            cur->online = 1;
            continue;
        }
        char *eq = strchr(l, '=');
        if (!cur || !eq) continue;
        *eq = 0;
        char *k = trim(l), *v = trim(eq + 1);
        if (!strcmp(k, "device_id")) snprintf(cur->device_id, sizeof cur->device_id, "%s", v);
        else if (!strcmp(k, "local_device_id")) snprintf(cur->local_device_id, sizeof cur->local_device_id, "%s", v);
        else if (!strcmp(k, "device_name")) snprintf(cur->device_name, sizeof cur->device_name, "%s", v);
        else if (!strcmp(k, "model")) snprintf(cur->model, sizeof cur->model, "%s", v);
        else if (!strcmp(k, "serial_number")) snprintf(cur->serial_number, sizeof cur->serial_number, "%s", v);
        else if (!strcmp(k, "ipv4_addr")) snprintf(cur->ipv4_addr, sizeof cur->ipv4_addr, "%s", v);
        else if (!strcmp(k, "source_link")) cur->link = parse_link(v);
        else if (!strcmp(k, "mqtt_port")) cur->mqtt_port = (uint16_t)atoi(v);
        else if (!strcmp(k, "bootstrap_port")) cur->bootstrap_port = (uint16_t)atoi(v);
        else if (!strcmp(k, "online")) cur->online = atoi(v) != 0;
    }
    fclose(f);
    int kept = 0;
    for (int i = 0; i < n; i++) {
        if (!out[i].device_id[0]) continue; /* a device without an id cannot be addressed */
        if (!out[i].local_device_id[0]) snprintf(out[i].local_device_id, sizeof out[i].local_device_id, "%s", out[i].device_id);
        out[kept++] = out[i];
    }
    return kept;
}

static int find_listed(const char *device_id, device_t *found)
{
    device_t list[MAX_DEVICES];
    int n = load_devices(list, MAX_DEVICES);
    for (int i = 0; i < n; i++) {
        if (!strcmp(list[i].device_id, device_id) || !strcmp(list[i].local_device_id, device_id)) {
            *found = list[i];
            return 1;
        }
    }
    return 0;
}

static int find_listed_by_ipv4(const char *ipv4, device_t *found)
{
    device_t list[MAX_DEVICES];
    int n = load_devices(list, MAX_DEVICES);
    for (int i = 0; i < n; i++) {
        if (!strcmp(list[i].ipv4_addr, ipv4)) { *found = list[i]; return 1; }
    }
    return 0;
}

static void device_json(sb_t *b, const device_t *d, int v2)
{
    sb_put(b, "{\"device_id\":", 13);
    sb_json_str(b, d->device_id, strlen(d->device_id));
    sb_put(b, ",\"model\":", 9);
    sb_json_str(b, d->model, strlen(d->model));
    sb_put(b, ",\"serial_number\":", 17);
    sb_json_str(b, d->serial_number, strlen(d->serial_number));
    sb_printf(b, ",\"source_link\":\"%s\",\"ipv4_addr\":", link_name(d->link));
    sb_json_str(b, d->ipv4_addr, strlen(d->ipv4_addr));
    sb_printf(b, ",\"mqtt_port\":%u,\"bootstrap_port\":%u,\"online\":%s", d->mqtt_port, d->bootstrap_port,
              d->online ? "true" : "false");
    if (v2) {
        int usb = d->link == LINK_USB, lan = d->link == LINK_LAN || d->link == LINK_LAN_RJ45;
        sb_put(b, ",\"local_device_id\":", 19);
        sb_json_str(b, d->local_device_id, strlen(d->local_device_id));
        sb_put(b, ",\"device_name\":", 15);
        sb_json_str(b, d->device_name, strlen(d->device_name));
        sb_put(b, ",\"usb_ipv4_addr\":", 17);
        sb_json_str(b, usb ? d->ipv4_addr : "", usb ? strlen(d->ipv4_addr) : 0);
        sb_printf(b, ",\"usb_mqtt_port\":%u,\"lan_ipv4_addr\":", usb ? d->mqtt_port : 0);
        sb_json_str(b, lan ? d->ipv4_addr : "", lan ? strlen(d->ipv4_addr) : 0);
        sb_printf(b, ",\"lan_mqtt_port\":%u,\"online_links_mask\":%u", lan ? d->mqtt_port : 0,
                  d->online && d->link != LINK_NONE ? 1u << d->link : 0u);
    }
    sb_put(b, "}", 1);
}

static dorrono_status_t list_devices_common(void *session, char *out, size_t *inout, int v2)
{
    pthread_mutex_lock(&g_lock);
    session_t *s = find_session(session);
    dorrono_status_t st;
    if (!s) { st = fail(NULL, DORRONO_STATUS_INVALID_ARGUMENT, "invalid session handle"); goto done; }
    device_t list[MAX_DEVICES];
    int n = load_devices(list, MAX_DEVICES);
    if (n < 0) { st = fail(s, DORRONO_STATUS_IO_ERROR, "cannot read device settings file %s", getenv("DORRONO_STUB_DEVICES")); goto done; }
    sb_t b = { 0 };
    sb_put(&b, "[", 1);
    for (int i = 0; i < n; i++) {
        if (i) sb_put(&b, ",", 1);
        device_json(&b, &list[i], v2);
    }
    sb_put(&b, "]", 1);
    st = b.p ? out_text(b.p, out, inout) : DORRONO_STATUS_INTERNAL_ERROR;
    free(b.p);
done:
    pthread_mutex_unlock(&g_lock);
    return st;
}

/* ---- session state changes -------------------------------------------------------------------- */

typedef struct {
    int n;
    struct { dorrono_session_status_callback_t cb; void *ud; dorrono_session_state_t st; dorrono_link_type_t link; } e[8];
} events_t;

static void set_state(session_t *s, dorrono_session_state_t st, events_t *ev)
{
    if (s->state == st) return;
    s->state = st;
    s->connected = st == ST_CONNECTED;
    log_line_locked(LOG_INFO, "session %d state %s", s->id, state_name(st));
    pthread_cond_broadcast(&g_cond);
    if (s->status_cb && ev->n < 8) {
        ev->e[ev->n].cb = s->status_cb;
        ev->e[ev->n].ud = s->status_ud;
        ev->e[ev->n].st = st;
        ev->e[ev->n].link = s->connected ? s->device.link : LINK_NONE;
        ev->n++;
    }
}

/* Called after g_lock is released, so a callback may call back into the library. */
static void fire(events_t *ev)
{
    for (int i = 0; i < ev->n; i++) ev->e[i].cb(ev->e[i].st, ev->e[i].link, ev->e[i].ud);
}

/* Connects s to d through CONNECTING; the device must be online and reachable over an enabled link. */
static dorrono_status_t connect_locked(session_t *s, const device_t *d, events_t *ev)
{
    if (s->state == ST_CONNECTED || s->state == ST_CONNECTING)
        return fail(s, DORRONO_STATUS_INVALID_STATE, "session is already %s", state_name(s->state));
    if (s->state != ST_PREPARED) set_state(s, ST_PREPARED, ev);
    set_state(s, ST_CONNECTING, ev);
    uint32_t bit = d->link != LINK_NONE ? 1u << d->link : 0u;
    if (!d->online || !bit) {
        set_state(s, ST_FAILED, ev);
        return fail(s, DORRONO_STATUS_NOT_FOUND, "device %s is not online", d->device_id);
    }
    if (!(s->enabled_links & s->config.allowed_links_mask & bit)) {
        set_state(s, ST_FAILED, ev);
        return fail(s, DORRONO_STATUS_INVALID_STATE, "link %s to device %s is not enabled", link_name(d->link), d->device_id);
    }
    s->device = *d;
    s->stats.mqtt_connected_count++;
    s->stats.mqtt_is_connected = 1;
    s->stats.last_connected_unix_ms = now_ms();
    set_state(s, ST_CONNECTED, ev);
    log_line_locked(LOG_INFO, "session %d connected to %s at %s over %s", s->id, d->device_id, d->ipv4_addr, link_name(d->link));
    return DORRONO_STATUS_OK;
}

/* ---- sessions --------------------------------------------------------------------------------- */

static dorrono_status_t create_session(void **out_session, const dorrono_session_create_options_t *options)
{
    if (!out_session) return DORRONO_STATUS_INVALID_ARGUMENT;
    session_t *s = calloc(1, sizeof *s);
    if (!s) return DORRONO_STATUS_INTERNAL_ERROR;
    pthread_mutex_lock(&g_lock);
    s->id = g_next_id++;
    s->state = ST_IDLE;
    s->enabled_links = LINK_MASK_ALL;
    s->config.allowed_links_mask = LINK_MASK_ALL;
    s->config.preferred_link = LINK_LAN;
    s->config.connect_timeout_ms = 10000;
    s->stats.next_outgoing_msg_id = 1;
    if (options) read_fixed(s->sdk_config_path, sizeof s->sdk_config_path, options->sdk_config_path, sizeof options->sdk_config_path);
    s->next = g_sessions;
    g_sessions = s;
    log_line_locked(LOG_INFO, "session %d created%s%s", s->id, s->sdk_config_path[0] ? " with config " : "", s->sdk_config_path);
    pthread_mutex_unlock(&g_lock);
    *out_session = s;
    return DORRONO_STATUS_OK;
}

EXPORT dorrono_status_t dorrono_session_create(void **out_session)
{
    return create_session(out_session, NULL);
}

EXPORT dorrono_status_t dorrono_session_create_with_options(void **out_session, const dorrono_session_create_options_t *options)
{
    if (!options) return DORRONO_STATUS_INVALID_ARGUMENT;
    return create_session(out_session, options);
}

EXPORT void dorrono_session_destroy(void *session)
{
    pthread_mutex_lock(&g_lock);
    session_t *s = find_session(session);
    if (s) {
        for (session_t **pp = &g_sessions; *pp; pp = &(*pp)->next)
            if (*pp == s) { *pp = s->next; break; }
        /* Subscriptions and registrations outlive their session only as handles to destroy. */
        for (sub_t *u = g_subs; u; u = u->next) if (u->session_id == s->id) u->session_id = 0;
        for (reg_t *r = g_regs; r; r = r->next) if (r->session_id == s->id) r->session_id = 0;
        log_line_locked(LOG_INFO, "session %d destroyed", s->id);
        pthread_cond_broadcast(&g_cond);
        free(s);
    }
    pthread_mutex_unlock(&g_lock);
}

#define LOCK_SESSION(s, handle)                                                                 \
    pthread_mutex_lock(&g_lock);                                                                \
    session_t *s = find_session(handle);                                                        \
    if (!s) {                                                                                   \
        dorrono_status_t bad_ = fail(NULL, DORRONO_STATUS_INVALID_ARGUMENT, "invalid session handle"); \
        pthread_mutex_unlock(&g_lock);                                                          \
        return bad_;                                                                            \
    }

EXPORT dorrono_status_t dorrono_prepare_session(void *session)
{
    events_t ev = { 0 };
    LOCK_SESSION(s, session);
    dorrono_status_t st = DORRONO_STATUS_OK;
    if (s->state == ST_IDLE || s->state == ST_STOPPED || s->state == ST_FAILED) set_state(s, ST_PREPARED, &ev);
    else if (s->state != ST_PREPARED) st = fail(s, DORRONO_STATUS_INVALID_STATE, "cannot prepare a %s session", state_name(s->state));
    pthread_mutex_unlock(&g_lock);
    fire(&ev);
    return st;
}

EXPORT dorrono_status_t dorrono_start_session(void *session)
{
    events_t ev = { 0 };
    LOCK_SESSION(s, session);
    dorrono_status_t st;
    if (s->state != ST_PREPARED) {
        st = fail(s, DORRONO_STATUS_INVALID_STATE, "cannot start a %s session; prepare it first", state_name(s->state));
    } else if (s->have_target) {
        device_t d;
        /* The target must still be listed when the session starts. */
        if (find_listed(s->target.device_id, &d)) st = connect_locked(s, &d, &ev);
        else {
            set_state(s, ST_CONNECTING, &ev);
            set_state(s, ST_FAILED, &ev);
            st = fail(s, DORRONO_STATUS_NOT_FOUND, "device %s is not in the device list", s->target.device_id);
        }
    } else {
        /* Without a target the session takes the first listed device it can reach. */
        device_t list[MAX_DEVICES];
        int n = load_devices(list, MAX_DEVICES), chosen = -1;
        for (int i = 0; i < n && chosen < 0; i++) {
            uint32_t bit = list[i].link != LINK_NONE ? 1u << list[i].link : 0u;
            if (list[i].online && (s->enabled_links & s->config.allowed_links_mask & bit)) chosen = i;
        }
        if (chosen >= 0) st = connect_locked(s, &list[chosen], &ev);
        else {
            set_state(s, ST_CONNECTING, &ev);
            set_state(s, ST_FAILED, &ev);
            st = fail(s, DORRONO_STATUS_NOT_FOUND, "no listed device is reachable");
        }
    }
    pthread_mutex_unlock(&g_lock);
    fire(&ev);
    return st;
}

EXPORT dorrono_status_t dorrono_stop_session(void *session)
{
    events_t ev = { 0 };
    LOCK_SESSION(s, session);
    if (s->state == ST_PREPARED || s->state == ST_CONNECTING || s->state == ST_CONNECTED) {
        s->stats.mqtt_is_connected = 0;
        set_state(s, ST_STOPPED, &ev);
    }
    pthread_mutex_unlock(&g_lock);
    fire(&ev);
    return DORRONO_STATUS_OK;
}

EXPORT dorrono_status_t dorrono_wait_for_session_connected(void *session, uint32_t timeout_ms)
{
    struct timespec deadline = deadline_after(timeout_ms);
    LOCK_SESSION(s, session);
    int id = s->id;
    dorrono_status_t st;
    for (;;) {
        s = find_session_id(id);
        if (!s) { st = fail(NULL, DORRONO_STATUS_INVALID_STATE, "session was destroyed while waiting"); break; }
        if (s->state == ST_CONNECTED) { st = DORRONO_STATUS_OK; break; }
        if (s->state == ST_FAILED || s->state == ST_STOPPED || s->state == ST_IDLE) {
            st = fail(s, DORRONO_STATUS_INVALID_STATE, "session is %s, not connecting", state_name(s->state));
            break;
        }
        if (pthread_cond_timedwait(&g_cond, &g_lock, &deadline) == ETIMEDOUT) {
            s = find_session_id(id);
            st = s && s->state == ST_CONNECTED ? DORRONO_STATUS_OK
                                               : fail(s, DORRONO_STATUS_TIMEOUT, "not connected within %u ms", timeout_ms);
            break;
        }
    }
    pthread_mutex_unlock(&g_lock);
    return st;
}

EXPORT dorrono_status_t dorrono_set_session_status_callback(void *session, dorrono_session_status_callback_t cb, void *user_data)
{
    LOCK_SESSION(s, session);
    s->status_cb = cb;
    s->status_ud = user_data;
    pthread_mutex_unlock(&g_lock);
    return DORRONO_STATUS_OK;
}

EXPORT dorrono_session_state_t dorrono_get_session_state(void *session)
{
    pthread_mutex_lock(&g_lock);
    session_t *s = find_session(session);
    dorrono_session_state_t st = s ? s->state : ST_IDLE;
    pthread_mutex_unlock(&g_lock);
    return st;
}

EXPORT dorrono_link_type_t dorrono_get_active_link(void *session)
{
    pthread_mutex_lock(&g_lock);
    session_t *s = find_session(session);
    dorrono_link_type_t link = s && s->connected ? s->device.link : LINK_NONE;
    pthread_mutex_unlock(&g_lock);
    return link;
}

/* Points the session at the listed device device_id names (caller holds g_lock). */
static dorrono_status_t target_listed(session_t *s, const char *device_id)
{
    device_t d;
    if (!find_listed(device_id, &d)) return fail(s, DORRONO_STATUS_NOT_FOUND, "device %s is not in the device list", device_id);
    s->target = d;
    s->have_target = 1;
    return DORRONO_STATUS_OK;
}

static dorrono_status_t set_target_by_id(void *session, const char *device_id)
{
    LOCK_SESSION(s, session);
    dorrono_status_t st;
    if (!device_id || !*device_id) st = fail(s, DORRONO_STATUS_INVALID_ARGUMENT, "device id is required");
    else st = target_listed(s, device_id);
    pthread_mutex_unlock(&g_lock);
    return st;
}

EXPORT dorrono_status_t dorrono_set_session_device_id(void *session, const char *device_id)
{
    return set_target_by_id(session, device_id);
}

EXPORT dorrono_status_t dorrono_set_session_device_info_v2(void *session, const char *device_id)
{
    return set_target_by_id(session, device_id);
}

EXPORT dorrono_status_t dorrono_connect_device_info_v2(void *session, const char *device_id)
{
    events_t ev = { 0 };
    LOCK_SESSION(s, session);
    dorrono_status_t st;
    if (!device_id || !*device_id) st = fail(s, DORRONO_STATUS_INVALID_ARGUMENT, "device id is required");
    else if ((st = target_listed(s, device_id)) == DORRONO_STATUS_OK) st = connect_locked(s, &s->target, &ev);
    pthread_mutex_unlock(&g_lock);
    fire(&ev);
    return st;
}

EXPORT dorrono_status_t dorrono_session_set_link_enabled(void *session, dorrono_link_type_t link, int enabled)
{
    LOCK_SESSION(s, session);
    dorrono_status_t st = DORRONO_STATUS_OK;
    if (link <= LINK_NONE || link > LINK_LAN_RJ45) st = fail(s, DORRONO_STATUS_INVALID_ARGUMENT, "unknown link type %d", link);
    else if (enabled) s->enabled_links |= 1u << link;
    else s->enabled_links &= ~(1u << link);
    pthread_mutex_unlock(&g_lock);
    return st;
}

EXPORT dorrono_status_t dorrono_set_session_config(void *session, const dorrono_session_config_t *config)
{
    LOCK_SESSION(s, session);
    dorrono_status_t st = DORRONO_STATUS_OK;
    if (!config || config->preferred_link < LINK_NONE || config->preferred_link > LINK_LAN_RJ45)
        st = fail(s, DORRONO_STATUS_INVALID_ARGUMENT, "invalid session config");
    else s->config = *config;
    pthread_mutex_unlock(&g_lock);
    return st;
}

EXPORT dorrono_status_t dorrono_get_session_config(void *session, dorrono_session_config_t *out_config)
{
    LOCK_SESSION(s, session);
    dorrono_status_t st = DORRONO_STATUS_OK;
    if (!out_config) st = DORRONO_STATUS_INVALID_ARGUMENT;
    else *out_config = s->config;
    pthread_mutex_unlock(&g_lock);
    return st;
}

static void fill_info(dorrono_device_info_t *o, const device_t *d)
{
    memset(o, 0, sizeof *o);
    copy_str(o->device_id, sizeof o->device_id, d->device_id);
    copy_str(o->model, sizeof o->model, d->model);
    copy_str(o->serial_number, sizeof o->serial_number, d->serial_number);
    o->source_link = d->link;
    copy_str(o->ipv4_addr, sizeof o->ipv4_addr, d->ipv4_addr);
    o->mqtt_port = d->mqtt_port;
    o->bootstrap_port = d->bootstrap_port;
    o->online = (uint8_t)d->online;
}

EXPORT dorrono_status_t dorrono_get_connected_device_info(void *session, dorrono_device_info_t *out_device)
{
    LOCK_SESSION(s, session);
    dorrono_status_t st = DORRONO_STATUS_OK;
    if (!out_device) st = DORRONO_STATUS_INVALID_ARGUMENT;
    else if (!s->connected) st = fail(s, DORRONO_STATUS_INVALID_STATE, "session is not connected");
    else fill_info(out_device, &s->device);
    pthread_mutex_unlock(&g_lock);
    return st;
}

EXPORT dorrono_status_t dorrono_get_connected_device_info_v2(void *session, dorrono_device_info_v2_t *o)
{
    LOCK_SESSION(s, session);
    dorrono_status_t st = DORRONO_STATUS_OK;
    if (!o) st = DORRONO_STATUS_INVALID_ARGUMENT;
    else if (!s->connected) st = fail(s, DORRONO_STATUS_INVALID_STATE, "session is not connected");
    else {
        const device_t *d = &s->device;
        int usb = d->link == LINK_USB, lan = d->link == LINK_LAN || d->link == LINK_LAN_RJ45;
        memset(o, 0, sizeof *o);
        copy_str(o->device_id, sizeof o->device_id, d->device_id);
        copy_str(o->local_device_id, sizeof o->local_device_id, d->local_device_id);
        copy_str(o->device_name, sizeof o->device_name, d->device_name);
        copy_str(o->model, sizeof o->model, d->model);
        copy_str(o->serial_number, sizeof o->serial_number, d->serial_number);
        o->source_link = d->link;
        copy_str(o->ipv4_addr, sizeof o->ipv4_addr, d->ipv4_addr);
        o->mqtt_port = d->mqtt_port;
        copy_str(o->usb_ipv4_addr, sizeof o->usb_ipv4_addr, usb ? d->ipv4_addr : "");
        copy_str(o->lan_ipv4_addr, sizeof o->lan_ipv4_addr, lan ? d->ipv4_addr : "");
        o->usb_mqtt_port = usb ? d->mqtt_port : 0;
        o->lan_mqtt_port = lan ? d->mqtt_port : 0;
        o->online = (uint8_t)d->online;
        o->online_links_mask = d->online && d->link != LINK_NONE ? 1u << d->link : 0u;
    }
    pthread_mutex_unlock(&g_lock);
    return st;
}

EXPORT dorrono_status_t dorrono_list_devices(void *session, char *out_json, size_t *inout_size)
{
    return list_devices_common(session, out_json, inout_size, 0);
}

EXPORT dorrono_status_t dorrono_list_devices_v2(void *session, char *out_json, size_t *inout_size)
{
    return list_devices_common(session, out_json, inout_size, 1);
}

EXPORT dorrono_status_t dorrono_get_reliability_stats(void *session, dorrono_reliability_stats_t *out_stats)
{
    LOCK_SESSION(s, session);
    dorrono_status_t st = DORRONO_STATUS_OK;
    if (!out_stats) st = DORRONO_STATUS_INVALID_ARGUMENT;
    else *out_stats = s->stats;
    pthread_mutex_unlock(&g_lock);
    return st;
}

EXPORT dorrono_status_t dorrono_get_last_error_message(void *session, char *out_message, size_t *inout_size)
{
    pthread_mutex_lock(&g_lock);
    session_t *s = session ? find_session(session) : NULL;
    char msg[512];
    snprintf(msg, sizeof msg, "%s", s ? s->last_error : g_last_error);
    pthread_mutex_unlock(&g_lock);
    return out_text(msg, out_message, inout_size);
}

EXPORT dorrono_status_t dorrono_get_diagnostics_snapshot_json(void *session, char *out_json, size_t *inout_size)
{
    LOCK_SESSION(s, session);
    char home[PATH_MAX];
    home_dir(home, sizeof home);
    sb_t b = { 0 };
    sb_printf(&b, "{\"session_id\":%d,\"state\":\"%s\",\"active_link\":\"%s\",\"device_id\":", s->id, state_name(s->state),
              link_name(s->connected ? s->device.link : LINK_NONE));
    sb_json_str(&b, s->connected ? s->device.device_id : "", s->connected ? strlen(s->device.device_id) : 0);
    sb_put(&b, ",\"sdk_config_path\":", 19);
    sb_json_str(&b, s->sdk_config_path, strlen(s->sdk_config_path));
    sb_put(&b, ",\"stub_home\":", 13);
    sb_json_str(&b, home, strlen(home));
    sb_printf(&b, ",\"enabled_links_mask\":%u,\"qos0_published\":%u,\"qos1_published\":%u,\"qos1_completed\":%u,"
                  "\"qos1_failed\":%u,\"incoming_messages_received\":%u,\"mqtt_connected_count\":%u,\"last_error\":",
              s->enabled_links, s->stats.qos0_published, s->stats.qos1_published, s->stats.qos1_completed,
              s->stats.qos1_failed, s->stats.incoming_messages_received, s->stats.mqtt_connected_count);
    sb_json_str(&b, s->last_error, strlen(s->last_error));
    sb_put(&b, "}", 1);
    pthread_mutex_unlock(&g_lock);
    dorrono_status_t st = b.p ? out_text(b.p, out_json, inout_size) : DORRONO_STATUS_INTERNAL_ERROR;
    free(b.p);
    return st;
}

/* ---- pairing codes ---------------------------------------------------------------------------- */

static const char B32[] = "0123456789ABCDEFGHJKMNPQRSTVWXYZ";

static void format_ipv4(char *buf, size_t cap, uint32_t be)
{
    snprintf(buf, cap, "%u.%u.%u.%u", be >> 24 & 255, be >> 16 & 255, be >> 8 & 255, be & 255);
}

static dorrono_status_t decode_pairing(const char *code, dorrono_pairing_code_info_t *info)
{
    if (!code) return DORRONO_STATUS_INVALID_ARGUMENT;
    uint8_t vals[15];
    int n = 0;
    for (const char *p = code; *p; p++) {
        if (*p == '-' || *p == ' ') continue;
        char c = (char)(*p >= 'a' && *p <= 'z' ? *p - 32 : *p);
        const char *at = c ? strchr(B32, c) : NULL;
        if (!at || n >= 15) return DORRONO_STATUS_FORMAT_ERROR;
        vals[n++] = (uint8_t)(at - B32);
    }
    if (n != 15) return DORRONO_STATUS_FORMAT_ERROR;
    uint8_t bytes[10] = { 0 };
    for (int i = 0; i < 75; i++) {
        int bit = vals[i / 5] >> (4 - i % 5) & 1;
        bytes[i / 8] |= (uint8_t)(bit << (7 - i % 8));
    }
    unsigned sum = 0;
    for (int i = 0; i < 9; i++) sum += bytes[i];
    if ((unsigned)(bytes[9] >> 5) != (sum & 7)) return DORRONO_STATUS_CHECKSUM_MISMATCH;
    memset(info, 0, sizeof *info);
    info->version = bytes[0];
    info->ipv4_addr_be = (uint32_t)bytes[1] << 24 | (uint32_t)bytes[2] << 16 | (uint32_t)bytes[3] << 8 | bytes[4];
    info->verify_code = (uint32_t)bytes[5] << 24 | (uint32_t)bytes[6] << 16 | (uint32_t)bytes[7] << 8 | bytes[8];
    format_ipv4((char *)info->ipv4_addr, sizeof info->ipv4_addr, info->ipv4_addr_be);
    return DORRONO_STATUS_OK;
}

EXPORT dorrono_status_t dorrono_pairing_code_encode(uint8_t version, uint32_t ipv4_addr_be, uint32_t verify_code,
                                                    char *out_code, size_t *inout_code_size)
{
    uint8_t bytes[10] = { version, (uint8_t)(ipv4_addr_be >> 24), (uint8_t)(ipv4_addr_be >> 16), (uint8_t)(ipv4_addr_be >> 8),
                          (uint8_t)ipv4_addr_be, (uint8_t)(verify_code >> 24), (uint8_t)(verify_code >> 16),
                          (uint8_t)(verify_code >> 8), (uint8_t)verify_code, 0 };
    unsigned sum = 0;
    for (int i = 0; i < 9; i++) sum += bytes[i];
    bytes[9] = (uint8_t)((sum & 7) << 5);
    char code[16];
    for (int c = 0; c < 15; c++) {
        int v = 0;
        for (int k = 0; k < 5; k++) {
            int i = c * 5 + k;
            v = v << 1 | (bytes[i / 8] >> (7 - i % 8) & 1);
        }
        code[c] = B32[v];
    }
    code[15] = 0;
    return out_text(code, out_code, inout_code_size);
}

EXPORT dorrono_status_t dorrono_pairing_code_decode(const char *pairing_code, dorrono_pairing_code_info_t *out_info)
{
    if (!out_info) return DORRONO_STATUS_INVALID_ARGUMENT;
    return decode_pairing(pairing_code, out_info);
}

/* Points the session at the listed device whose address the code carries. */
static dorrono_status_t target_by_code(session_t *s, const char *code, dorrono_pairing_code_info_t *info)
{
    dorrono_status_t st = decode_pairing(code, info);
    if (st != DORRONO_STATUS_OK) return fail(s, st, "pairing code cannot be decoded");
    device_t d;
    if (!find_listed_by_ipv4((const char *)info->ipv4_addr, &d))
        return fail(s, DORRONO_STATUS_NOT_FOUND, "no listed device has the address %s", (const char *)info->ipv4_addr);
    s->target = d;
    s->have_target = 1;
    s->verify_code = info->verify_code;
    return DORRONO_STATUS_OK;
}

EXPORT dorrono_status_t dorrono_apply_pairing_code_to_session(void *session, const char *pairing_code,
                                                              dorrono_pairing_code_info_t *out_target)
{
    dorrono_pairing_code_info_t info;
    LOCK_SESSION(s, session);
    dorrono_status_t st = target_by_code(s, pairing_code, &info);
    if (st == DORRONO_STATUS_OK && out_target) *out_target = info;
    pthread_mutex_unlock(&g_lock);
    return st;
}

EXPORT dorrono_status_t dorrono_session_set_credential_input(void *session, const char *pairing_code)
{
    dorrono_pairing_code_info_t info;
    LOCK_SESSION(s, session);
    dorrono_status_t st = target_by_code(s, pairing_code, &info);
    pthread_mutex_unlock(&g_lock);
    return st;
}

/* ---- LAN credentials -------------------------------------------------------------------------- */

static void credential_path(char *buf, size_t cap, const char *file_path)
{
    if (file_path[0] == '/') snprintf(buf, cap, "%s", file_path);
    else {
        char rel[PATH_MAX];
        snprintf(rel, sizeof rel, "credentials/%s", file_path);
        home_path(buf, cap, rel);
    }
}

EXPORT dorrono_status_t dorrono_session_save_credentials(void *session, const char *file_path)
{
    LOCK_SESSION(s, session);
    dorrono_status_t st = DORRONO_STATUS_OK;
    char path[PATH_MAX];
    const device_t *d = s->connected ? &s->device : s->have_target ? &s->target : NULL;
    if (!file_path || !*file_path) st = fail(s, DORRONO_STATUS_INVALID_ARGUMENT, "credentials path is required");
    else if (!d) st = fail(s, DORRONO_STATUS_INVALID_STATE, "session has no device to save credentials for");
    else {
        credential_path(path, sizeof path, file_path);
        FILE *f = mkparent(path) == 0 ? fopen(path, "w") : NULL;
        if (!f) st = fail(s, DORRONO_STATUS_IO_ERROR, "cannot write %s: %s", path, strerror(errno));
        else {
            fprintf(f, "dorrono-stub-credentials 1\ndevice_id=%s\nipv4_addr=%s\nverify_code=%u\n", d->device_id, d->ipv4_addr,
                    s->verify_code);
            if (fclose(f) != 0) st = fail(s, DORRONO_STATUS_IO_ERROR, "cannot write %s", path);
            else log_line_locked(LOG_INFO, "session %d saved credentials for %s", s->id, d->device_id);
        }
    }
    pthread_mutex_unlock(&g_lock);
    return st;
}

EXPORT dorrono_status_t dorrono_session_load_credentials(void *session, const char *file_path)
{
    LOCK_SESSION(s, session);
    dorrono_status_t st = DORRONO_STATUS_OK;
    char path[PATH_MAX], line[512], device_id[64] = "";
    unsigned verify = 0;
    int header = 0;
    if (!file_path || !*file_path) { st = fail(s, DORRONO_STATUS_INVALID_ARGUMENT, "credentials path is required"); goto done; }
    credential_path(path, sizeof path, file_path);
    FILE *f = fopen(path, "r");
    if (!f) { st = fail(s, DORRONO_STATUS_NOT_FOUND, "cannot read %s: %s", path, strerror(errno)); goto done; }
    while (fgets(line, sizeof line, f)) {
        char *l = trim(line);
        if (!strcmp(l, "dorrono-stub-credentials 1")) header = 1;
        else if (!strncmp(l, "device_id=", 10)) snprintf(device_id, sizeof device_id, "%s", l + 10);
        else if (!strncmp(l, "verify_code=", 12)) verify = (unsigned)strtoul(l + 12, NULL, 10);
    }
    fclose(f);
    if (!header || !device_id[0]) st = fail(s, DORRONO_STATUS_FORMAT_ERROR, "%s is not a credentials file", path);
    else if ((st = target_listed(s, device_id)) == DORRONO_STATUS_OK) s->verify_code = verify;
done:
    pthread_mutex_unlock(&g_lock);
    return st;
}

/* ---- messages --------------------------------------------------------------------------------- */

static void effective_topic(char *buf, size_t cap, const session_t *s, const char *name, dorrono_topic_route_scope_t scope)
{
    if (scope == SCOPE_DEVICE) {
        const char *dev = s ? (s->connected ? s->device.device_id : s->have_target ? s->target.device_id : "") : "";
        snprintf(buf, cap, "device/%s/%s", dev, name);
    } else {
        snprintf(buf, cap, "%s", name);
    }
}

/* One JSON line per message that reached the device. Caller holds g_lock. */
static void record_received(const char *kind, const char *topic, const char *service, const void *payload, size_t size,
                            dorrono_encoding_t enc, const char *answered_by)
{
    char path[PATH_MAX];
    home_path(path, sizeof path, "received-messages.jsonl");
    sb_t b = { 0 };
    sb_printf(&b, "{\"unix_ms\":%llu,\"kind\":\"%s\",\"topic\":", (unsigned long long)now_ms(), kind);
    sb_json_str(&b, topic, strlen(topic));
    if (service) { sb_put(&b, ",\"service\":", 11); sb_json_str(&b, service, strlen(service)); }
    sb_printf(&b, ",\"encoding\":\"%s\",", enc == ENC_JSON ? "json" : "protobuf");
    if (enc == ENC_JSON) { sb_put(&b, "\"payload\":", 10); sb_json_str(&b, payload ? payload : "", payload ? size : 0); }
    else { sb_put(&b, "\"payload_base64\":\"", 18); if (payload) sb_base64(&b, payload, size); sb_put(&b, "\"", 1); }
    if (answered_by) sb_printf(&b, ",\"answered_by\":\"%s\"", answered_by);
    sb_put(&b, "}\n", 2);
    FILE *f = fopen(path, "a");
    if (f && b.p) { fwrite(b.p, 1, b.n, f); }
    if (f) fclose(f);
    free(b.p);
}

static void release_sub_locked(sub_t *u)
{
    if (--u->refs > 0 || !u->removed) return;
    for (sub_t **pp = &g_subs; *pp; pp = &(*pp)->next)
        if (*pp == u) { *pp = u->next; break; }
    free(u);
}

static void release_reg_locked(reg_t *r)
{
    if (--r->refs > 0 || !r->removed) return;
    for (reg_t **pp = &g_regs; *pp; pp = &(*pp)->next)
        if (*pp == r) { *pp = r->next; break; }
    free(r);
}

static dorrono_status_t publish_common(void *session, const char *name, int by_name, dorrono_topic_route_scope_t scope,
                                       const void *payload, size_t size, dorrono_encoding_t enc, int qos, int reliable,
                                       uint64_t *out_msg_id)
{
    LOCK_SESSION(s, session);
    if (!name || !*name || (size && !payload)) {
        dorrono_status_t bad = fail(s, DORRONO_STATUS_INVALID_ARGUMENT, "topic and payload are required");
        pthread_mutex_unlock(&g_lock);
        return bad;
    }
    if (!s->connected) {
        dorrono_status_t bad = fail(s, DORRONO_STATUS_INVALID_STATE, "session is not connected");
        pthread_mutex_unlock(&g_lock);
        return bad;
    }
    char topic[600];
    if (by_name) effective_topic(topic, sizeof topic, s, name, scope);
    else snprintf(topic, sizeof topic, "%s", name);
    uint64_t msg_id = s->stats.next_outgoing_msg_id++;
    s->stats.last_published_msg_id = msg_id;
    if (!reliable && qos <= 0) s->stats.qos0_published++;
    else { s->stats.qos1_published++; s->stats.qos1_completed++; }
    record_received("publish", topic, NULL, payload, size, enc, NULL);

    /* Matching subscriptions are pinned by a reference so that their callbacks run unlocked. */
    int cap = 0, n = 0;
    sub_t **hits = NULL;
    for (sub_t *u = g_subs; u; u = u->next) {
        if (u->removed || !u->session_id) continue;
        char sub_topic[600];
        if (u->by_name) effective_topic(sub_topic, sizeof sub_topic, find_session_id(u->session_id), u->topic, u->scope);
        else snprintf(sub_topic, sizeof sub_topic, "%s", u->topic);
        if (strcmp(sub_topic, topic)) continue;
        if (n == cap) {
            cap = cap ? cap * 2 : 8;
            sub_t **h = realloc(hits, (size_t)cap * sizeof *h);
            if (!h) break;
            hits = h;
        }
        u->refs++;
        hits[n++] = u;
    }
    pthread_mutex_unlock(&g_lock);

    for (int i = 0; i < n; i++) {
        hits[i]->cb(topic, payload, size, hits[i]->ud);
        pthread_mutex_lock(&g_lock);
        session_t *rs = find_session_id(hits[i]->session_id);
        if (rs) {
            rs->stats.incoming_messages_received++;
            rs->stats.incoming_bytes_received += (uint32_t)size;
            rs->stats.incoming_callbacks_delivered++;
            rs->stats.last_incoming_message_unix_ms = now_ms();
        }
        release_sub_locked(hits[i]);
        pthread_mutex_unlock(&g_lock);
    }
    free(hits);
    if (out_msg_id) *out_msg_id = msg_id;
    return DORRONO_STATUS_OK;
}

EXPORT dorrono_status_t dorrono_publish_raw(void *session, const char *topic, const void *payload, size_t size,
                                            dorrono_encoding_t enc, int qos)
{
    return publish_common(session, topic, 0, SCOPE_GLOBAL, payload, size, enc, qos, 0, NULL);
}

EXPORT dorrono_status_t dorrono_publish_raw_name(void *session, const char *name, dorrono_topic_route_scope_t scope,
                                                 const void *payload, size_t size, dorrono_encoding_t enc, int qos)
{
    return publish_common(session, name, 1, scope, payload, size, enc, qos, 0, NULL);
}

EXPORT dorrono_status_t dorrono_publish_reliable_raw(void *session, const char *topic, const void *payload, size_t size,
                                                     dorrono_encoding_t enc, uint64_t *out_msg_id)
{
    return publish_common(session, topic, 0, SCOPE_GLOBAL, payload, size, enc, 1, 1, out_msg_id);
}

EXPORT dorrono_status_t dorrono_publish_reliable_raw_name(void *session, const char *name, dorrono_topic_route_scope_t scope,
                                                          const void *payload, size_t size, dorrono_encoding_t enc,
                                                          uint64_t *out_msg_id)
{
    return publish_common(session, name, 1, scope, payload, size, enc, 1, 1, out_msg_id);
}

static dorrono_status_t subscribe_common(void *session, const char *topic, int by_name, dorrono_topic_route_scope_t scope,
                                         dorrono_raw_message_callback_t cb, void *ud, void **out_sub)
{
    LOCK_SESSION(s, session);
    dorrono_status_t st = DORRONO_STATUS_OK;
    sub_t *u;
    if (!topic || !*topic || !cb || !out_sub) st = fail(s, DORRONO_STATUS_INVALID_ARGUMENT, "topic, callback and out handle are required");
    else if (!(u = calloc(1, sizeof *u))) st = DORRONO_STATUS_INTERNAL_ERROR;
    else {
        u->session_id = s->id;
        u->by_name = by_name;
        snprintf(u->topic, sizeof u->topic, "%s", topic);
        u->scope = scope;
        u->cb = cb;
        u->ud = ud;
        u->refs = 1;
        u->next = g_subs;
        g_subs = u;
        *out_sub = u;
        log_line_locked(LOG_DEBUG, "session %d subscribed to %s", s->id, topic);
    }
    pthread_mutex_unlock(&g_lock);
    return st;
}

EXPORT dorrono_status_t dorrono_subscribe_raw(void *session, const char *topic, dorrono_raw_message_callback_t cb, void *ud,
                                              void **out_subscription)
{
    return subscribe_common(session, topic, 0, SCOPE_GLOBAL, cb, ud, out_subscription);
}

EXPORT dorrono_status_t dorrono_subscribe_raw_name(void *session, const char *name, dorrono_topic_route_scope_t scope,
                                                   dorrono_raw_message_callback_t cb, void *ud, void **out_subscription)
{
    return subscribe_common(session, name, 1, scope, cb, ud, out_subscription);
}

EXPORT void dorrono_subscription_destroy(void *subscription)
{
    pthread_mutex_lock(&g_lock);
    for (sub_t *u = g_subs; u; u = u->next) {
        if (u == subscription && !u->removed) {
            u->removed = 1;
            release_sub_locked(u);
            break;
        }
    }
    pthread_mutex_unlock(&g_lock);
}

static dorrono_status_t register_common(void *session, const char *topic, const char *service, int by_name,
                                        dorrono_topic_route_scope_t scope, dorrono_raw_service_handler_t handler, void *ud,
                                        void **out_reg)
{
    LOCK_SESSION(s, session);
    dorrono_status_t st = DORRONO_STATUS_OK;
    reg_t *r;
    if (!service || !*service || (!by_name && (!topic || !*topic)) || !handler || !out_reg) {
        st = fail(s, DORRONO_STATUS_INVALID_ARGUMENT, "service name, handler and out handle are required");
        goto done;
    }
    for (r = g_regs; r; r = r->next) {
        if (!r->removed && r->session_id == s->id && r->by_name == by_name && !strcmp(r->service, service) &&
            (by_name ? r->scope == scope : !strcmp(r->topic, topic))) {
            st = fail(s, DORRONO_STATUS_INVALID_STATE, "service %s is already registered on this session", service);
            goto done;
        }
    }
    if (!(r = calloc(1, sizeof *r))) { st = DORRONO_STATUS_INTERNAL_ERROR; goto done; }
    r->session_id = s->id;
    r->by_name = by_name;
    snprintf(r->topic, sizeof r->topic, "%s", by_name ? "" : topic);
    snprintf(r->service, sizeof r->service, "%s", service);
    r->scope = scope;
    r->handler = handler;
    r->ud = ud;
    r->refs = 1;
    r->next = g_regs;
    g_regs = r;
    *out_reg = r;
    log_line_locked(LOG_DEBUG, "session %d registered service %s", s->id, service);
done:
    pthread_mutex_unlock(&g_lock);
    return st;
}

EXPORT dorrono_status_t dorrono_register_raw_service(void *session, const char *topic, const char *service,
                                                     dorrono_raw_service_handler_t handler, void *ud, void **out_registration)
{
    return register_common(session, topic, service, 0, SCOPE_GLOBAL, handler, ud, out_registration);
}

EXPORT dorrono_status_t dorrono_register_raw_service_name(void *session, const char *service, dorrono_topic_route_scope_t scope,
                                                          dorrono_raw_service_handler_t handler, void *ud, void **out_registration)
{
    return register_common(session, NULL, service, 1, scope, handler, ud, out_registration);
}

EXPORT void dorrono_service_registration_destroy(void *registration)
{
    pthread_mutex_lock(&g_lock);
    for (reg_t *r = g_regs; r; r = r->next) {
        if (r == registration && !r->removed) {
            r->removed = 1;
            release_reg_locked(r);
            break;
        }
    }
    pthread_mutex_unlock(&g_lock);
}

static dorrono_status_t call_common(void *session, const char *topic_in, const char *service, int by_name,
                                    dorrono_topic_route_scope_t scope, const void *request, size_t request_size,
                                    dorrono_encoding_t enc, uint8_t *out, size_t *inout, uint64_t *out_msg_id)
{
    LOCK_SESSION(s, session);
    if (!service || !*service || (!by_name && (!topic_in || !*topic_in)) || !inout || (request_size && !request)) {
        dorrono_status_t bad = fail(s, DORRONO_STATUS_INVALID_ARGUMENT, "service name, request and size are required");
        pthread_mutex_unlock(&g_lock);
        return bad;
    }
    if (!s->connected) {
        dorrono_status_t bad = fail(s, DORRONO_STATUS_INVALID_STATE, "session is not connected");
        pthread_mutex_unlock(&g_lock);
        return bad;
    }
    char topic[600];
    if (by_name) effective_topic(topic, sizeof topic, s, service, scope);
    else snprintf(topic, sizeof topic, "%s", topic_in);
    int session_id = s->id;
    uint64_t msg_id = s->stats.next_outgoing_msg_id++;
    s->stats.last_published_msg_id = msg_id;
    s->stats.qos1_published++;
    reg_t *hit = NULL;
    for (reg_t *r = g_regs; r && !hit; r = r->next) {
        if (r->removed || !r->session_id || strcmp(r->service, service)) continue;
        char reg_topic[600];
        if (r->by_name) effective_topic(reg_topic, sizeof reg_topic, find_session_id(r->session_id), r->service, r->scope);
        else snprintf(reg_topic, sizeof reg_topic, "%s", r->topic);
        if (!strcmp(reg_topic, topic)) hit = r;
    }
    if (hit) hit->refs++;
    record_received("call", topic, service, request, request_size, enc, hit ? "session" : "device");
    pthread_mutex_unlock(&g_lock);

    dorrono_status_t st = DORRONO_STATUS_OK;
    uint8_t *reply = NULL;
    size_t reply_size = 0;
    if (hit) {
        void *rp = NULL;
        size_t rs = 0;
        st = hit->handler(topic, service, request, request_size, enc, &rp, &rs, hit->ud);
        if (st == DORRONO_STATUS_OK && rs) {
            if (!rp || !(reply = malloc(rs))) st = DORRONO_STATUS_INTERNAL_ERROR;
            else { memcpy(reply, rp, rs); reply_size = rs; }
        }
    } else if (enc == ENC_JSON) {
        /* The device is not rebuilt: it answers every unhandled call with an empty reply. */
        reply = (uint8_t *)strdup("{}");
        reply_size = reply ? 2 : 0;
    }

    pthread_mutex_lock(&g_lock);
    if (hit) release_reg_locked(hit);
    s = find_session_id(session_id);
    if (st != DORRONO_STATUS_OK) {
        if (s) s->stats.qos1_failed++;
        st = fail(s, st, "service %s answered with status %d", service, st);
    } else {
        if (s) {
            s->stats.qos1_completed++;
            s->stats.incoming_messages_received++;
            s->stats.incoming_bytes_received += (uint32_t)reply_size;
            s->stats.last_incoming_message_unix_ms = now_ms();
        }
        if (*inout < reply_size || (reply_size && !out)) { *inout = reply_size; st = DORRONO_STATUS_BUFFER_TOO_SMALL; }
        else {
            if (reply_size) memcpy(out, reply, reply_size);
            *inout = reply_size;
            if (out_msg_id) *out_msg_id = msg_id;
        }
    }
    pthread_mutex_unlock(&g_lock);
    free(reply);
    return st;
}

EXPORT dorrono_status_t dorrono_call_raw_service(void *session, const char *topic, const char *service, const void *request,
                                                 size_t request_size, dorrono_encoding_t enc, uint32_t timeout_ms,
                                                 uint8_t *out_response, size_t *inout_response_size, uint64_t *out_msg_id)
{
    (void)timeout_ms; /* calls are answered synchronously */
    return call_common(session, topic, service, 0, SCOPE_GLOBAL, request, request_size, enc, out_response,
                       inout_response_size, out_msg_id);
}

EXPORT dorrono_status_t dorrono_call_raw_service_name(void *session, const char *service, dorrono_topic_route_scope_t scope,
                                                      const void *request, size_t request_size, dorrono_encoding_t enc,
                                                      uint32_t timeout_ms, uint8_t *out_response, size_t *inout_response_size,
                                                      uint64_t *out_msg_id)
{
    (void)timeout_ms;
    return call_common(session, NULL, service, 1, scope, request, request_size, enc, out_response, inout_response_size,
                       out_msg_id);
}

/* ---- file transfer ---------------------------------------------------------------------------- */

/* Maps a remote directory and name onto the storage folder; ".." is refused. */
static dorrono_status_t storage_path(char *abs, size_t abs_cap, char *remote, size_t remote_cap, const char *dir,
                                     const char *name)
{
    char rel[PATH_MAX];
    while (*dir == '/') dir++;
    while (*name == '/') name++;
    if (*dir && *name) snprintf(rel, sizeof rel, "%s%s%s", dir, dir[strlen(dir) - 1] == '/' ? "" : "/", name);
    else snprintf(rel, sizeof rel, "%s%s", dir, name);
    if (!*rel || rel[strlen(rel) - 1] == '/') return DORRONO_STATUS_INVALID_ARGUMENT;
    for (const char *p = rel; (p = strstr(p, "..")) != NULL; p += 2)
        if ((p == rel || p[-1] == '/') && (p[2] == 0 || p[2] == '/')) return DORRONO_STATUS_INVALID_ARGUMENT;
    char sub[PATH_MAX];
    snprintf(sub, sizeof sub, "storage/%.1000s", rel);
    home_path(abs, abs_cap, sub);
    snprintf(remote, remote_cap, "/%s", rel);
    return DORRONO_STATUS_OK;
}

/* Copies t->src to t->dst in chunks, reporting progress; runs without g_lock except to publish
 * the result. */
static void run_transfer(transfer_t *t, int with_callbacks)
{
    dorrono_status_t st = DORRONO_STATUS_OK;
    char msg[256] = "completed";
    char tmp[PATH_MAX + 16];
    FILE *in = NULL, *out = NULL;
    struct stat sb;
    if (stat(t->src, &sb) != 0) { st = DORRONO_STATUS_NOT_FOUND; snprintf(msg, sizeof msg, "%.200s not found", t->src); goto end; }
    if (!S_ISREG(sb.st_mode)) { st = DORRONO_STATUS_IO_ERROR; snprintf(msg, sizeof msg, "%.200s is not a regular file", t->src); goto end; }
    if (mkparent(t->dst) != 0) { st = DORRONO_STATUS_IO_ERROR; snprintf(msg, sizeof msg, "cannot create the folder of %.200s", t->dst); goto end; }
    snprintf(tmp, sizeof tmp, "%.4000s.part%d", t->dst, t->id);
    in = fopen(t->src, "rb");
    out = in ? fopen(tmp, "wb") : NULL;
    if (!in || !out) { st = DORRONO_STATUS_IO_ERROR; snprintf(msg, sizeof msg, "cannot open: %s", strerror(errno)); goto end; }
    pthread_mutex_lock(&g_lock);
    t->result.total_bytes = (uint64_t)sb.st_size;
    t->result.state = FT_RUNNING;
    pthread_mutex_unlock(&g_lock);
    char buf[65536];
    size_t n;
    while ((n = fread(buf, 1, sizeof buf, in)) > 0) {
        if (fwrite(buf, 1, n, out) != n) { st = DORRONO_STATUS_IO_ERROR; snprintf(msg, sizeof msg, "write failed: %s", strerror(errno)); break; }
        dorrono_file_transfer_result_t snap;
        pthread_mutex_lock(&g_lock);
        t->result.bytes_transferred += n;
        t->result.progress_permille = t->result.total_bytes ? (uint32_t)(t->result.bytes_transferred * 1000 / t->result.total_bytes) : 1000;
        snap = t->result;
        int cancel = t->cancel;
        pthread_mutex_unlock(&g_lock);
        if (cancel) { st = DORRONO_STATUS_INVALID_STATE; snprintf(msg, sizeof msg, "canceled"); break; }
        if (with_callbacks && t->progress_cb) t->progress_cb(&snap, t->ud);
    }
    if (st == DORRONO_STATUS_OK && ferror(in)) { st = DORRONO_STATUS_IO_ERROR; snprintf(msg, sizeof msg, "read failed"); }
end:
    if (in) fclose(in);
    if (out && fclose(out) != 0 && st == DORRONO_STATUS_OK) { st = DORRONO_STATUS_IO_ERROR; snprintf(msg, sizeof msg, "write failed"); }
    if (out) {
        if (st == DORRONO_STATUS_OK && rename(tmp, t->dst) != 0) { st = DORRONO_STATUS_IO_ERROR; snprintf(msg, sizeof msg, "rename failed: %s", strerror(errno)); }
        if (st != DORRONO_STATUS_OK) unlink(tmp);
    }
    pthread_mutex_lock(&g_lock);
    t->result.status = st;
    t->result.state = st == DORRONO_STATUS_OK ? FT_COMPLETED : t->cancel ? FT_CANCELED : FT_FAILED;
    if (st == DORRONO_STATUS_OK) t->result.progress_permille = 1000;
    copy_str(t->result.message, sizeof t->result.message, msg);
    log_line_locked(st == DORRONO_STATUS_OK ? LOG_INFO : LOG_WARN, "transfer %d %s %s -> %s: %s", t->id,
                    t->result.direction == DIR_UPLOAD ? "upload" : "download", t->src, t->dst, msg);
    session_t *s = find_session_id(t->session_id);
    if (s && st != DORRONO_STATUS_OK) snprintf(s->last_error, sizeof s->last_error, "file transfer failed: %s", msg);
    pthread_mutex_unlock(&g_lock);
}

/* Prepares a transfer for a connected session. dir/name address the storage folder. */
static dorrono_status_t new_transfer(void *session, int direction, const char *local_path, const char *dir, const char *name,
                                     const char *file_id, const char *protocol, int overwrite, transfer_t **out)
{
    LOCK_SESSION(s, session);
    dorrono_status_t st = DORRONO_STATUS_OK;
    transfer_t *t = NULL;
    char abs[PATH_MAX], remote[PATH_MAX];
    if (!local_path || !*local_path) { st = fail(s, DORRONO_STATUS_INVALID_ARGUMENT, "local path is required"); goto done; }
    if (!s->connected) { st = fail(s, DORRONO_STATUS_INVALID_STATE, "session is not connected"); goto done; }
    if (!*name && direction == DIR_UPLOAD) {
        const char *slash = strrchr(local_path, '/');
        name = slash ? slash + 1 : local_path;
    }
    if ((st = storage_path(abs, sizeof abs, remote, sizeof remote, dir, name)) != DORRONO_STATUS_OK) {
        st = fail(s, st, "invalid remote path %s/%s", dir, name);
        goto done;
    }
    if (direction == DIR_UPLOAD && !overwrite && access(abs, F_OK) == 0) {
        st = fail(s, DORRONO_STATUS_IO_ERROR, "remote file %s exists and overwrite is off", remote);
        goto done;
    }
    if (!(t = calloc(1, sizeof *t))) { st = DORRONO_STATUS_INTERNAL_ERROR; goto done; }
    t->id = g_next_id++;
    t->session_id = s->id;
    snprintf(t->src, sizeof t->src, "%s", direction == DIR_UPLOAD ? local_path : abs);
    snprintf(t->dst, sizeof t->dst, "%s", direction == DIR_UPLOAD ? abs : local_path);
    t->result.status = DORRONO_STATUS_OK;
    t->result.state = FT_IDLE;
    t->result.direction = direction;
    char id[64];
    snprintf(id, sizeof id, "stub-file-%d", t->id);
    copy_str(t->result.file_id, sizeof t->result.file_id, file_id && *file_id ? file_id : id);
    const char *slash = strrchr(remote, '/');
    copy_str(t->result.file_name, sizeof t->result.file_name, slash ? slash + 1 : remote);
    copy_str(t->result.local_path, sizeof t->result.local_path, local_path);
    copy_str(t->result.remote_path, sizeof t->result.remote_path, remote);
    copy_str(t->result.protocol, sizeof t->result.protocol, protocol && *protocol ? protocol : "file");
    copy_str(t->result.transfer_path, sizeof t->result.transfer_path, abs);
    *out = t;
done:
    pthread_mutex_unlock(&g_lock);
    return st;
}

/* A transfer refused before it starts still reports why through out_result. */
static dorrono_status_t refused(void *session, dorrono_status_t st, int direction, const char *local_path,
                                dorrono_file_transfer_result_t *out_result)
{
    if (!out_result) return st;
    memset(out_result, 0, sizeof *out_result);
    out_result->status = st;
    out_result->state = FT_FAILED;
    out_result->direction = direction;
    copy_str(out_result->local_path, sizeof out_result->local_path, local_path);
    pthread_mutex_lock(&g_lock);
    session_t *s = find_session(session);
    copy_str(out_result->message, sizeof out_result->message, s ? s->last_error : g_last_error);
    pthread_mutex_unlock(&g_lock);
    return st;
}

static dorrono_status_t sync_transfer(transfer_t *t, dorrono_file_transfer_result_t *out_result)
{
    run_transfer(t, 0);
    dorrono_status_t st = t->result.status;
    if (out_result) *out_result = t->result;
    free(t);
    return st;
}

static void *transfer_thread(void *arg)
{
    transfer_t *t = arg;
    run_transfer(t, 1);
    pthread_mutex_lock(&g_lock);
    dorrono_file_transfer_result_t snap = t->result;
    pthread_mutex_unlock(&g_lock);
    if (t->complete_cb) t->complete_cb(&snap, t->ud);
    pthread_mutex_lock(&g_lock);
    t->done = 1;
    pthread_cond_broadcast(&g_cond);
    int detached = t->detached;
    pthread_mutex_unlock(&g_lock);
    if (detached) free(t);
    return NULL;
}

static dorrono_status_t start_async(transfer_t *t, dorrono_file_transfer_progress_callback_t progress,
                                    dorrono_file_transfer_complete_callback_t complete, void *ud, void **out_transfer)
{
    if (!out_transfer) { free(t); return DORRONO_STATUS_INVALID_ARGUMENT; }
    t->progress_cb = progress;
    t->complete_cb = complete;
    t->ud = ud;
    t->result.state = FT_RUNNING;
    pthread_mutex_lock(&g_lock);
    t->next = g_transfers;
    g_transfers = t;
    t->has_thread = 1;
    if (pthread_create(&t->thread, NULL, transfer_thread, t) != 0) {
        g_transfers = t->next;
        pthread_mutex_unlock(&g_lock);
        free(t);
        return DORRONO_STATUS_INTERNAL_ERROR;
    }
    *out_transfer = t;
    pthread_mutex_unlock(&g_lock);
    return DORRONO_STATUS_OK;
}

static void ticket_parts(const dorrono_file_transfer_ticket_t *tk, char *path, char *name, char *id, char *proto)
{
    read_fixed(path, 512, tk->remote_path, sizeof tk->remote_path);
    read_fixed(name, 260, tk->file_name, sizeof tk->file_name);
    read_fixed(id, 64, tk->file_id, sizeof tk->file_id);
    read_fixed(proto, 64, tk->protocol, sizeof tk->protocol);
}

EXPORT dorrono_status_t dorrono_file_upload(void *session, const dorrono_file_upload_request_t *request, const char *local_path,
                                            dorrono_file_transfer_result_t *out_result)
{
    if (!request) return DORRONO_STATUS_INVALID_ARGUMENT;
    char dir[512], name[260];
    read_fixed(dir, sizeof dir, request->remote_directory, sizeof request->remote_directory);
    read_fixed(name, sizeof name, request->remote_file_name, sizeof request->remote_file_name);
    transfer_t *t;
    dorrono_status_t st = new_transfer(session, DIR_UPLOAD, local_path, dir, name, NULL, NULL, request->overwrite, &t);
    return st == DORRONO_STATUS_OK ? sync_transfer(t, out_result) : refused(session, st, DIR_UPLOAD, local_path, out_result);
}

EXPORT dorrono_status_t dorrono_file_download(void *session, const dorrono_file_download_request_t *request,
                                              const char *local_path, dorrono_file_transfer_result_t *out_result)
{
    if (!request) return DORRONO_STATUS_INVALID_ARGUMENT;
    char dir[512], name[260];
    read_fixed(dir, sizeof dir, request->remote_directory, sizeof request->remote_directory);
    read_fixed(name, sizeof name, request->file_name, sizeof request->file_name);
    transfer_t *t;
    dorrono_status_t st = new_transfer(session, DIR_DOWNLOAD, local_path, dir, name, NULL, NULL, 1, &t);
    return st == DORRONO_STATUS_OK ? sync_transfer(t, out_result) : refused(session, st, DIR_DOWNLOAD, local_path, out_result);
}

EXPORT dorrono_status_t dorrono_file_upload_by_ticket(void *session, const dorrono_file_transfer_ticket_t *ticket,
                                                      const char *local_path, dorrono_file_transfer_result_t *out_result)
{
    if (!ticket) return DORRONO_STATUS_INVALID_ARGUMENT;
    char path[512], name[260], id[64], proto[64];
    ticket_parts(ticket, path, name, id, proto);
    transfer_t *t;
    dorrono_status_t st = new_transfer(session, DIR_UPLOAD, local_path, path, name, id, proto, 1, &t);
    return st == DORRONO_STATUS_OK ? sync_transfer(t, out_result) : refused(session, st, DIR_UPLOAD, local_path, out_result);
}

EXPORT dorrono_status_t dorrono_file_download_by_ticket(void *session, const dorrono_file_transfer_ticket_t *ticket,
                                                        const char *local_path, dorrono_file_transfer_result_t *out_result)
{
    if (!ticket) return DORRONO_STATUS_INVALID_ARGUMENT;
    char path[512], name[260], id[64], proto[64];
    ticket_parts(ticket, path, name, id, proto);
    transfer_t *t;
    dorrono_status_t st = new_transfer(session, DIR_DOWNLOAD, local_path, path, name, id, proto, 1, &t);
    return st == DORRONO_STATUS_OK ? sync_transfer(t, out_result) : refused(session, st, DIR_DOWNLOAD, local_path, out_result);
}

EXPORT dorrono_status_t dorrono_file_upload_async(void *session, const dorrono_file_upload_request_t *request,
                                                  const char *local_path, dorrono_file_transfer_progress_callback_t progress,
                                                  dorrono_file_transfer_complete_callback_t complete, void *ud, void **out_transfer)
{
    if (!request) return DORRONO_STATUS_INVALID_ARGUMENT;
    char dir[512], name[260];
    read_fixed(dir, sizeof dir, request->remote_directory, sizeof request->remote_directory);
    read_fixed(name, sizeof name, request->remote_file_name, sizeof request->remote_file_name);
    transfer_t *t;
    dorrono_status_t st = new_transfer(session, DIR_UPLOAD, local_path, dir, name, NULL, NULL, request->overwrite, &t);
    return st == DORRONO_STATUS_OK ? start_async(t, progress, complete, ud, out_transfer) : st;
}

EXPORT dorrono_status_t dorrono_file_download_async(void *session, const dorrono_file_download_request_t *request,
                                                    const char *local_path, dorrono_file_transfer_progress_callback_t progress,
                                                    dorrono_file_transfer_complete_callback_t complete, void *ud,
                                                    void **out_transfer)
{
    if (!request) return DORRONO_STATUS_INVALID_ARGUMENT;
    char dir[512], name[260];
    read_fixed(dir, sizeof dir, request->remote_directory, sizeof request->remote_directory);
    read_fixed(name, sizeof name, request->file_name, sizeof request->file_name);
    transfer_t *t;
    dorrono_status_t st = new_transfer(session, DIR_DOWNLOAD, local_path, dir, name, NULL, NULL, 1, &t);
    return st == DORRONO_STATUS_OK ? start_async(t, progress, complete, ud, out_transfer) : st;
}

EXPORT dorrono_status_t dorrono_file_upload_by_ticket_async(void *session, const dorrono_file_transfer_ticket_t *ticket,
                                                            const char *local_path,
                                                            dorrono_file_transfer_progress_callback_t progress,
                                                            dorrono_file_transfer_complete_callback_t complete, void *ud,
                                                            void **out_transfer)
{
    if (!ticket) return DORRONO_STATUS_INVALID_ARGUMENT;
    char path[512], name[260], id[64], proto[64];
    ticket_parts(ticket, path, name, id, proto);
    transfer_t *t;
    dorrono_status_t st = new_transfer(session, DIR_UPLOAD, local_path, path, name, id, proto, 1, &t);
    return st == DORRONO_STATUS_OK ? start_async(t, progress, complete, ud, out_transfer) : st;
}

EXPORT dorrono_status_t dorrono_file_download_by_ticket_async(void *session, const dorrono_file_transfer_ticket_t *ticket,
                                                              const char *local_path,
                                                              dorrono_file_transfer_progress_callback_t progress,
                                                              dorrono_file_transfer_complete_callback_t complete, void *ud,
                                                              void **out_transfer)
{
    if (!ticket) return DORRONO_STATUS_INVALID_ARGUMENT;
    char path[512], name[260], id[64], proto[64];
    ticket_parts(ticket, path, name, id, proto);
    transfer_t *t;
    dorrono_status_t st = new_transfer(session, DIR_DOWNLOAD, local_path, path, name, id, proto, 1, &t);
    return st == DORRONO_STATUS_OK ? start_async(t, progress, complete, ud, out_transfer) : st;
}

static transfer_t *find_transfer(const void *handle)
{
    for (transfer_t *t = g_transfers; t; t = t->next)
        if (t == handle) return t;
    return NULL;
}

EXPORT dorrono_status_t dorrono_file_transfer_get_result(void *transfer, dorrono_file_transfer_result_t *out_result)
{
    pthread_mutex_lock(&g_lock);
    transfer_t *t = find_transfer(transfer);
    dorrono_status_t st = DORRONO_STATUS_OK;
    if (!t || !out_result) st = DORRONO_STATUS_INVALID_ARGUMENT;
    else *out_result = t->result;
    pthread_mutex_unlock(&g_lock);
    return st;
}

/* OK once the transfer has finished and succeeded; its failure status once it has failed;
 * DORRONO_STATUS_TIMEOUT while it is still running after timeout_ms. */
EXPORT dorrono_status_t dorrono_file_transfer_wait(void *transfer, uint32_t timeout_ms)
{
    struct timespec deadline = deadline_after(timeout_ms);
    pthread_mutex_lock(&g_lock);
    transfer_t *t = find_transfer(transfer);
    dorrono_status_t st;
    if (!t) st = DORRONO_STATUS_INVALID_ARGUMENT;
    else {
        int timed_out = 0;
        while (find_transfer(transfer) == t && !t->done && !timed_out)
            timed_out = pthread_cond_timedwait(&g_cond, &g_lock, &deadline) == ETIMEDOUT;
        if (find_transfer(transfer) != t) st = DORRONO_STATUS_INVALID_STATE;
        else st = t->done ? t->result.status : DORRONO_STATUS_TIMEOUT;
    }
    pthread_mutex_unlock(&g_lock);
    return st;
}

EXPORT dorrono_status_t dorrono_file_transfer_cancel(void *transfer)
{
    pthread_mutex_lock(&g_lock);
    transfer_t *t = find_transfer(transfer);
    dorrono_status_t st = DORRONO_STATUS_OK;
    if (!t) st = DORRONO_STATUS_INVALID_ARGUMENT;
    else if (t->done || t->result.state == FT_COMPLETED || t->result.state == FT_FAILED || t->result.state == FT_CANCELED)
        st = DORRONO_STATUS_INVALID_STATE;
    else t->cancel = 1;
    pthread_mutex_unlock(&g_lock);
    return st;
}

EXPORT void dorrono_file_transfer_destroy(void *transfer)
{
    pthread_mutex_lock(&g_lock);
    transfer_t *t = find_transfer(transfer);
    if (!t) { pthread_mutex_unlock(&g_lock); return; }
    for (transfer_t **pp = &g_transfers; *pp; pp = &(*pp)->next)
        if (*pp == t) { *pp = t->next; break; }
    t->cancel = 1; /* a transfer still running is canceled, then released */
    if (t->has_thread && pthread_equal(t->thread, pthread_self())) {
        /* Destroyed from its own callback: the worker frees it when it ends. */
        t->detached = 1;
        pthread_detach(t->thread);
        pthread_mutex_unlock(&g_lock);
        return;
    }
    pthread_mutex_unlock(&g_lock);
    if (t->has_thread) pthread_join(t->thread, NULL);
    free(t);
}

/* ---- SDK log ---------------------------------------------------------------------------------- */

EXPORT dorrono_status_t dorrono_log_initialize(const dorrono_log_config_t *config)
{
    if (!config || config->level < LOG_TRACE || config->level > LOG_OFF) return DORRONO_STATUS_INVALID_ARGUMENT;
    char path[PATH_MAX];
    read_fixed(path, sizeof path, config->file_path, sizeof config->file_path);
    if (!path[0]) home_path(path, sizeof path, "logs/dorrono-sdk.log");
    pthread_mutex_lock(&g_lock);
    dorrono_status_t st = DORRONO_STATUS_OK;
    if (g_log.fp) fclose(g_log.fp);
    g_log.fp = NULL;
    g_log.initialized = 0;
    FILE *f = mkparent(path) == 0 ? fopen(path, config->truncate_file ? "w" : "a") : NULL;
    if (!f) st = fail(NULL, DORRONO_STATUS_IO_ERROR, "cannot open log file %s: %s", path, strerror(errno));
    else {
        g_log.fp = f;
        g_log.initialized = 1;
        g_log.level = config->level;
        g_log.truncate = config->truncate_file != 0;
        snprintf(g_log.path, sizeof g_log.path, "%s", path);
        log_line_locked(LOG_INFO, "log initialized (stand-in SDK library)");
    }
    pthread_mutex_unlock(&g_lock);
    return st;
}

EXPORT void dorrono_log_shutdown(void)
{
    pthread_mutex_lock(&g_lock);
    if (g_log.fp) {
        log_line_locked(LOG_INFO, "log shut down");
        fclose(g_log.fp);
    }
    g_log.fp = NULL;
    g_log.initialized = 0;
    pthread_mutex_unlock(&g_lock);
}

EXPORT dorrono_status_t dorrono_log_set_level(dorrono_log_level_t level)
{
    if (level < LOG_TRACE || level > LOG_OFF) return DORRONO_STATUS_INVALID_ARGUMENT;
    pthread_mutex_lock(&g_lock);
    g_log.level = level;
    pthread_mutex_unlock(&g_lock);
    return DORRONO_STATUS_OK;
}

EXPORT dorrono_status_t dorrono_log_get_config(dorrono_log_config_t *out_config)
{
    if (!out_config) return DORRONO_STATUS_INVALID_ARGUMENT;
    pthread_mutex_lock(&g_lock);
    memset(out_config, 0, sizeof *out_config);
    out_config->level = g_log.level;
    out_config->truncate_file = (uint8_t)g_log.truncate;
    copy_str(out_config->file_path, sizeof out_config->file_path, g_log.path);
    pthread_mutex_unlock(&g_lock);
    return DORRONO_STATUS_OK;
}

EXPORT dorrono_status_t dorrono_log_write(dorrono_log_level_t level, const char *message)
{
    if (level < LOG_TRACE || level >= LOG_OFF || !message) return DORRONO_STATUS_INVALID_ARGUMENT;
    pthread_mutex_lock(&g_lock);
    dorrono_status_t st = DORRONO_STATUS_OK;
    if (!g_log.initialized) st = DORRONO_STATUS_INVALID_STATE;
    else log_line_locked(level, "%s", message);
    pthread_mutex_unlock(&g_lock);
    return st;
}

EXPORT dorrono_status_t dorrono_log_flush(void)
{
    pthread_mutex_lock(&g_lock);
    dorrono_status_t st = DORRONO_STATUS_OK;
    if (!g_log.initialized) st = DORRONO_STATUS_INVALID_STATE;
    else if (fflush(g_log.fp) != 0) st = DORRONO_STATUS_IO_ERROR;
    pthread_mutex_unlock(&g_lock);
    return st;
}

/* Appends one ustar member. */
static int tar_add(FILE *out, const char *member, const char *path)
{
    struct stat sb;
    if (stat(path, &sb) != 0 || !S_ISREG(sb.st_mode) || strlen(member) >= 100) return 0;
    FILE *in = fopen(path, "rb");
    if (!in) return -1;
    unsigned char h[512];
    memset(h, 0, sizeof h);
    memcpy(h, member, strlen(member));
    snprintf((char *)h + 100, 8, "%07o", 0644);
    snprintf((char *)h + 108, 8, "%07o", 0);
    snprintf((char *)h + 116, 8, "%07o", 0);
    snprintf((char *)h + 124, 12, "%011llo", (unsigned long long)sb.st_size);
    snprintf((char *)h + 136, 12, "%011llo", (unsigned long long)sb.st_mtime);
    memset(h + 148, ' ', 8);
    h[156] = '0';
    memcpy(h + 257, "ustar", 6);
    memcpy(h + 263, "00", 2);
    unsigned sum = 0;
    for (int i = 0; i < 512; i++) sum += h[i];
    snprintf((char *)h + 148, 8, "%06o", sum);
    h[155] = ' ';
    fwrite(h, 1, 512, out);
    char buf[65536];
    size_t n;
    unsigned long long total = 0;
    /* The header already states the size: copy exactly that many bytes. */
    while (total < (unsigned long long)sb.st_size && (n = fread(buf, 1, sizeof buf, in)) > 0) {
        if (total + n > (unsigned long long)sb.st_size) n = (size_t)((unsigned long long)sb.st_size - total);
        fwrite(buf, 1, n, out);
        total += n;
    }
    fclose(in);
    memset(buf, 0, 512);
    while (total < (unsigned long long)sb.st_size) { size_t k = (size_t)((unsigned long long)sb.st_size - total); if (k > 512) k = 512; fwrite(buf, 1, k, out); total += k; }
    if (total % 512) fwrite(buf, 1, 512 - total % 512, out);
    return 0;
}

EXPORT dorrono_status_t dorrono_log_package_logs(char *out_archive_path, size_t *inout_size)
{
    if (!inout_size) return DORRONO_STATUS_INVALID_ARGUMENT;
    pthread_mutex_lock(&g_lock);
    dorrono_status_t st = DORRONO_STATUS_OK;
    char dir[PATH_MAX], archive[PATH_MAX], name[64];
    if (!g_log.path[0]) { st = fail(NULL, DORRONO_STATUS_INVALID_STATE, "log was never initialized"); goto done; }
    snprintf(dir, sizeof dir, "%s", g_log.path);
    char *slash = strrchr(dir, '/');
    if (slash && slash != dir) *slash = 0;
    else snprintf(dir, sizeof dir, "%s", slash ? "/" : ".");
    snprintf(name, sizeof name, "log-packages/dorrono-logs-%llu-%d.tar", (unsigned long long)now_ms(), g_next_id);
    home_path(archive, sizeof archive, name);
    size_t len = strlen(archive);
    if (!out_archive_path || *inout_size < len + 1) { *inout_size = len + 1; st = DORRONO_STATUS_BUFFER_TOO_SMALL; goto done; }
    g_next_id++;
    if (g_log.fp) fflush(g_log.fp);
    FILE *out = mkparent(archive) == 0 ? fopen(archive, "wb") : NULL;
    DIR *d = out ? opendir(dir) : NULL;
    if (!out || !d) {
        if (out) fclose(out);
        st = fail(NULL, DORRONO_STATUS_IO_ERROR, "cannot package logs of %s: %s", dir, strerror(errno));
        goto done;
    }
    const char *base = strrchr(dir, '/');
    base = base && base[1] ? base + 1 : "logs";
    struct dirent *e;
    while ((e = readdir(d)) != NULL) {
        if (e->d_name[0] == '.') continue;
        char path[PATH_MAX + 256], member[PATH_MAX + 256];
        snprintf(path, sizeof path, "%s/%s", dir, e->d_name);
        snprintf(member, sizeof member, "%s/%s", base, e->d_name);
        tar_add(out, member, path);
    }
    closedir(d);
    char zero[1024] = { 0 };
    fwrite(zero, 1, sizeof zero, out);
    if (fclose(out) != 0) { st = fail(NULL, DORRONO_STATUS_IO_ERROR, "cannot write %s", archive); goto done; }
    log_line_locked(LOG_INFO, "logs packaged into %s", archive);
    memcpy(out_archive_path, archive, len + 1);
    *inout_size = len;
done:
    pthread_mutex_unlock(&g_lock);
    return st;
}

/* ---- exports no path of the program calls ----------------------------------------------------- */

static dorrono_status_t unsupported(void *session, const char *what)
{
    pthread_mutex_lock(&g_lock);
    dorrono_status_t st = fail(find_session(session), DORRONO_STATUS_UNIMPLEMENTED, "%s is not supported by the stand-in", what);
    pthread_mutex_unlock(&g_lock);
    return st;
}

EXPORT dorrono_status_t dorrono_discover_devices(void *session) { return unsupported(session, "discover_devices"); }
EXPORT dorrono_status_t dorrono_connect_device(void *session, const char *device_id)
{
    (void)device_id;
    return unsupported(session, "connect_device");
}
EXPORT dorrono_status_t dorrono_connect_with_pairing_code(void *session, const char *code, dorrono_pairing_code_info_t *out)
{
    (void)code, (void)out;
    return unsupported(session, "connect_with_pairing_code");
}
EXPORT dorrono_status_t dorrono_disconnect_device(void *session) { return unsupported(session, "disconnect_device"); }
EXPORT dorrono_status_t dorrono_get_production_status(void *session, dorrono_production_status_t *out)
{
    (void)out;
    return unsupported(session, "get_production_status");
}
EXPORT dorrono_status_t dorrono_enter_production_mode(void *session) { return unsupported(session, "enter_production_mode"); }
EXPORT dorrono_status_t dorrono_apply_temporary_debug_grant(void *session, const dorrono_temporary_debug_grant_t *grant,
                                                            dorrono_production_status_t *out)
{
    (void)grant, (void)out;
    return unsupported(session, "apply_temporary_debug_grant");
}
EXPORT dorrono_status_t dorrono_disable_temporary_debug(void *session, dorrono_production_status_t *out)
{
    (void)out;
    return unsupported(session, "disable_temporary_debug");
}
EXPORT dorrono_status_t dorrono_session_apply_wan_access_token(void *session, const char *api_base_url, const char *access_token)
{
    (void)api_base_url, (void)access_token;
    return unsupported(session, "WAN access (session_apply_wan_access_token)");
}

/*
 * Stand-in for ts3client_win32.dll, the TeamSpeak 3 client library that
 * 009_NetVoiceClient (TeamSpeak/TS3Client.cs) calls through DllImport.
 * Built by gcc from NetVoiceClient.csproj as libts3client_win32.so beside the
 * assembly, where Mono finds it for "ts3client_win32.dll".
 *
 * It keeps the library's state (initialised, connection handler, open devices,
 * pre-processor values) but this machine has no sound devices and no voice
 * server answers: the device and mode lists are empty, a connection attempt
 * fails and the status stays "disconnected".
 */
#include <stdlib.h>
#include <string.h>
#include <stdio.h>
#include <stdint.h>

#define ERROR_ok                       0x0000
#define ERROR_undefined                0x0001
#define ERROR_not_connected            0x0704
#define ERROR_could_not_connect        0x0705
#define ERROR_invalid_handler          0x0300
#define ERROR_no_library               0x0800
#define ERROR_file_not_found           0x0900

static int lib_initialised = 0;
static uint64_t handler_id = 0;
static int capture_open = 0;
static int playback_open = 0;
static int test_mode = 0;

struct pp_value { const char *name; char value[64]; };
static struct pp_value pp_values[] = {
    { "name", "" },
    { "denoise", "true" },
    { "vad", "false" },
    { "voiceactivation_level", "-50" },
    { "vad_extrabuffersize", "0" },
    { "agc", "true" },
    { "agc_level", "16000" },
    { "agc_max_gain", "30" },
};
#define PP_COUNT (sizeof(pp_values) / sizeof(pp_values[0]))

static char *dup_str(const char *s)
{
    size_t n = strlen(s) + 1;
    char *r = malloc(n);
    if (r) memcpy(r, s, n);
    return r;
}

/* An empty, NULL-terminated list of pointers, as the SDK returns when it has
 * nothing to list. */
static void **empty_list(void)
{
    void **l = malloc(sizeof(void *));
    if (l) l[0] = NULL;
    return l;
}

static int valid_handler(uint64_t id)
{
    return lib_initialised && handler_id != 0 && id == handler_id;
}

unsigned int ts3client_initClientLib(void *callbacks, void *rare, int logTypes,
                                     const char *logFileFolder, const char *resourcesFolder)
{
    (void)callbacks; (void)rare; (void)logTypes; (void)logFileFolder; (void)resourcesFolder;
    lib_initialised = 1;
    return ERROR_ok;
}

unsigned int ts3client_freeMemory(void *p)
{
    free(p);
    return ERROR_ok;
}

unsigned int ts3client_spawnNewServerConnectionHandler(int port, uint64_t *result)
{
    (void)port;
    if (!lib_initialised) return ERROR_no_library;
    handler_id++;
    *result = handler_id;
    return ERROR_ok;
}

unsigned int ts3client_destroyServerConnectionHandler(uint64_t id)
{
    if (!valid_handler(id)) return ERROR_invalid_handler;
    capture_open = playback_open = 0;
    handler_id = 0;
    return ERROR_ok;
}

unsigned int ts3client_destroyClientLib(void)
{
    lib_initialised = 0;
    return ERROR_ok;
}

unsigned int ts3client_getPlaybackModeList(void ***result)
{
    if (!lib_initialised) return ERROR_no_library;
    *result = empty_list();
    return ERROR_ok;
}

unsigned int ts3client_getCaptureModeList(void ***result)
{
    if (!lib_initialised) return ERROR_no_library;
    *result = empty_list();
    return ERROR_ok;
}

unsigned int ts3client_getPlaybackDeviceList(const char *mode, void ***result)
{
    (void)mode;
    if (!lib_initialised) return ERROR_no_library;
    *result = empty_list();
    return ERROR_ok;
}

unsigned int ts3client_getCaptureDeviceList(const char *mode, void ***result)
{
    (void)mode;
    if (!lib_initialised) return ERROR_no_library;
    *result = empty_list();
    return ERROR_ok;
}

unsigned int ts3client_openCaptureDevice(uint64_t id, const char *mode, const char *dev)
{
    (void)mode; (void)dev;
    if (!valid_handler(id)) return ERROR_invalid_handler;
    capture_open = 1;
    return ERROR_ok;
}

unsigned int ts3client_openPlaybackDevice(uint64_t id, const char *mode, const char *dev)
{
    (void)mode; (void)dev;
    if (!valid_handler(id)) return ERROR_invalid_handler;
    playback_open = 1;
    return ERROR_ok;
}

unsigned int ts3client_closeCaptureDevice(uint64_t id)
{
    if (!valid_handler(id)) return ERROR_invalid_handler;
    capture_open = 0;
    return ERROR_ok;
}

unsigned int ts3client_closePlaybackDevice(uint64_t id)
{
    if (!valid_handler(id)) return ERROR_invalid_handler;
    playback_open = 0;
    return ERROR_ok;
}

unsigned int ts3client_setLocalTestMode(uint64_t id, int status)
{
    if (!valid_handler(id)) return ERROR_invalid_handler;
    test_mode = status;
    return ERROR_ok;
}

unsigned int ts3client_setPreProcessorConfigValue(uint64_t id, const char *ident, const char *value)
{
    size_t i;
    if (!valid_handler(id)) return ERROR_invalid_handler;
    if (ident == NULL || value == NULL) return ERROR_undefined;
    for (i = 0; i < PP_COUNT; i++) {
        if (strcmp(pp_values[i].name, ident) == 0) {
            snprintf(pp_values[i].value, sizeof(pp_values[i].value), "%s", value);
            return ERROR_ok;
        }
    }
    return ERROR_undefined;
}

unsigned int ts3client_getPreProcessorConfigValue(uint64_t id, const char *ident, char **result)
{
    size_t i;
    if (!valid_handler(id)) return ERROR_invalid_handler;
    if (ident == NULL) return ERROR_undefined;
    for (i = 0; i < PP_COUNT; i++) {
        if (strcmp(pp_values[i].name, ident) == 0) {
            *result = dup_str(pp_values[i].value);
            return ERROR_ok;
        }
    }
    return ERROR_undefined;
}

/* No capture device delivers sound here: the level of the last period is
 * silence. */
unsigned int ts3client_getPreProcessorInfoValueFloat(uint64_t id, const char *ident, float *result)
{
    if (!valid_handler(id)) return ERROR_invalid_handler;
    if (ident == NULL || strcmp(ident, "decibel_last_period") != 0) return ERROR_undefined;
    *result = -100.0f;
    return ERROR_ok;
}

unsigned int ts3client_createIdentity(char **result)
{
    static const char hex[] = "0123456789abcdef";
    unsigned char raw[32];
    char *id;
    size_t i, got = 0;
    FILE *f;
    if (!lib_initialised) return ERROR_no_library;
    f = fopen("/dev/urandom", "rb");
    if (f) {
        got = fread(raw, 1, sizeof(raw), f);
        fclose(f);
    }
    for (i = got; i < sizeof(raw); i++) raw[i] = (unsigned char)rand();
    id = malloc(sizeof(raw) * 2 + 1);
    if (!id) return ERROR_undefined;
    for (i = 0; i < sizeof(raw); i++) {
        id[2 * i] = hex[raw[i] >> 4];
        id[2 * i + 1] = hex[raw[i] & 15];
    }
    id[sizeof(raw) * 2] = 0;
    *result = id;
    return ERROR_ok;
}

/* No voice server answers: the attempt fails at once. */
unsigned int ts3client_startConnection(uint64_t id, const char *identity, const char *ip,
                                       unsigned int port, const char *nick,
                                       const char **defaultChannelArray,
                                       const char *defaultChannelPassword,
                                       const char *serverPassword)
{
    (void)identity; (void)ip; (void)port; (void)nick; (void)defaultChannelArray;
    (void)defaultChannelPassword; (void)serverPassword;
    if (!valid_handler(id)) return ERROR_invalid_handler;
    return ERROR_could_not_connect;
}

unsigned int ts3client_stopConnection(uint64_t id, const char *quitMessage)
{
    (void)quitMessage;
    if (!valid_handler(id)) return ERROR_invalid_handler;
    return ERROR_not_connected;
}

/* Status 0: STATUS_DISCONNECTED. */
unsigned int ts3client_getConnectionStatus(uint64_t id, int *status)
{
    if (!valid_handler(id)) return ERROR_invalid_handler;
    *status = 0;
    return ERROR_ok;
}

unsigned int ts3client_requestClientMove(uint64_t id, unsigned short clientID, uint64_t channelID,
                                         const char *password, const char *returnCode)
{
    (void)clientID; (void)channelID; (void)password; (void)returnCode;
    if (!valid_handler(id)) return ERROR_invalid_handler;
    return ERROR_not_connected;
}

unsigned int ts3client_getClientSelfVariableAsString(uint64_t id, int flag, char **result)
{
    (void)flag; (void)result;
    if (!valid_handler(id)) return ERROR_invalid_handler;
    return ERROR_not_connected;
}

unsigned int ts3client_playWaveFile(uint64_t id, const char *path)
{
    FILE *f;
    if (!valid_handler(id)) return ERROR_invalid_handler;
    if (path == NULL) return ERROR_file_not_found;
    f = fopen(path, "rb");
    if (!f) return ERROR_file_not_found;
    fclose(f);
    return ERROR_ok;
}

/*
 * Stand-in for winmm.dll mciSendString, the Windows multimedia (MCI) command strings, as a
 * shared library libwinmm.so that Mono finds for [DllImport("winmm.dll")].
 * It opens sound and video files under an alias, "plays" them without sound on the clock, and
 * answers status mode / length / position. The length is read from a WAV file's header; for
 * other files it is unknown (0) and playing goes on until stopped or closed.
 * Commands: open, close, play, pause, resume, stop, status, set (time format ms); the reply
 * codes are those of MCI (0 success, 261 unknown command, 263 unknown alias, 275 file not
 * found, 289 duplicate alias).
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>
#include <pthread.h>

#define MCIERR_UNRECOGNIZED_COMMAND 261
#define MCIERR_INVALID_DEVICE_NAME 263
#define MCIERR_FILE_NOT_FOUND 275
#define MCIERR_DUPLICATE_ALIAS 289
#define MCIERR_MISSING_PARAMETER 273

#define MAX_MEDIA 64
#define MAX_TOKENS 16

enum { STOPPED, PLAYING, PAUSED };

typedef struct {
    int used;
    char alias[128];
    long long length_ms;
    long long pos_ms;
    long long started_ms;
    int mode;
} media_t;

static media_t table[MAX_MEDIA];
static pthread_mutex_t table_lock = PTHREAD_MUTEX_INITIALIZER;

static long long now_ms(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return (long long)ts.tv_sec * 1000 + ts.tv_nsec / 1000000;
}

static unsigned int le32(const unsigned char *b)
{
    return b[0] | (b[1] << 8) | (b[2] << 16) | ((unsigned int)b[3] << 24);
}

/* Length in ms of a RIFF/WAVE file, 0 when it is not one; -1 when the file cannot be read. */
static long long file_length_ms(const char *path)
{
    FILE *f = fopen(path, "rb");
    unsigned char head[12], chunk[8], fmt[16];
    unsigned int byte_rate = 0;
    long long len = 0;
    if (!f)
        return -1;
    if (fread(head, 1, 12, f) == 12 && !memcmp(head, "RIFF", 4) && !memcmp(head + 8, "WAVE", 4)) {
        while (fread(chunk, 1, 8, f) == 8) {
            unsigned int size = le32(chunk + 4);
            if (!memcmp(chunk, "fmt ", 4) && size >= 16) {
                if (fread(fmt, 1, 16, f) != 16)
                    break;
                byte_rate = le32(fmt + 8);
                fseek(f, size - 16 + (size & 1), SEEK_CUR);
            } else if (!memcmp(chunk, "data", 4)) {
                if (byte_rate > 0)
                    len = (long long)size * 1000 / byte_rate;
                break;
            } else {
                fseek(f, size + (size & 1), SEEK_CUR);
            }
        }
    }
    fclose(f);
    return len;
}

/* Splits the command into words; a word in double quotes may hold spaces. */
static int tokenize(char *s, char **tok)
{
    int n = 0;
    while (*s && n < MAX_TOKENS) {
        while (*s == ' ' || *s == '\t')
            s++;
        if (!*s)
            break;
        if (*s == '"') {
            tok[n++] = ++s;
            while (*s && *s != '"')
                s++;
        } else {
            tok[n++] = s;
            while (*s && *s != ' ' && *s != '\t')
                s++;
        }
        if (*s)
            *s++ = 0;
    }
    return n;
}

static media_t *find(const char *alias)
{
    int i;
    for (i = 0; i < MAX_MEDIA; i++)
        if (table[i].used && !strcasecmp(table[i].alias, alias))
            return &table[i];
    return NULL;
}

/* Brings the position of a playing file up to the clock; at its end it stops. */
static void update(media_t *m)
{
    if (m->mode != PLAYING)
        return;
    long long t = now_ms();
    m->pos_ms += t - m->started_ms;
    m->started_ms = t;
    if (m->length_ms > 0 && m->pos_ms >= m->length_ms) {
        m->pos_ms = m->length_ms;
        m->mode = STOPPED;
    }
}

static void reply(char *ret, unsigned int ret_len, const char *text)
{
    /* only the text and its NUL are written (strncpy would pad up to ret_len, past a smaller
       buffer than the caller claims) */
    if (ret && ret_len > 0) {
        size_t len = strlen(text);
        if (len > ret_len - 1)
            len = ret_len - 1;
        memcpy(ret, text, len);
        ret[len] = 0;
    }
}

static unsigned int do_open(char **tok, int n)
{
    const char *file = NULL, *alias = NULL;
    int i;
    for (i = 1; i < n; i++) {
        if (!strcasecmp(tok[i], "alias") && i + 1 < n)
            alias = tok[++i];
        else if (!strcasecmp(tok[i], "type") && i + 1 < n)
            i++;
        else if (!strcasecmp(tok[i], "wait") || !strcasecmp(tok[i], "shareable") || !strcasecmp(tok[i], "wavefile"))
            continue;
        else if (!file)
            file = tok[i];
    }
    if (!file)
        return MCIERR_MISSING_PARAMETER;
    if (!alias)
        alias = file;
    if (find(alias))
        return MCIERR_DUPLICATE_ALIAS;
    long long len = file_length_ms(file);
    if (len < 0)
        return MCIERR_FILE_NOT_FOUND;
    for (i = 0; i < MAX_MEDIA; i++) {
        if (!table[i].used) {
            memset(&table[i], 0, sizeof(table[i]));
            table[i].used = 1;
            strncpy(table[i].alias, alias, sizeof(table[i].alias) - 1);
            table[i].length_ms = len;
            table[i].mode = STOPPED;
            return 0;
        }
    }
    return MCIERR_FILE_NOT_FOUND;
}

static unsigned int command(char **tok, int n, char *ret, unsigned int ret_len)
{
    char text[64];
    media_t *m;
    const char *verb = tok[0];

    if (!strcasecmp(verb, "open"))
        return do_open(tok, n);
    if (n < 2)
        return MCIERR_MISSING_PARAMETER;
    if (!strcasecmp(verb, "close") && !strcasecmp(tok[1], "all")) {
        memset(table, 0, sizeof(table));
        return 0;
    }
    m = find(tok[1]);
    if (!m)
        return MCIERR_INVALID_DEVICE_NAME;
    update(m);

    if (!strcasecmp(verb, "close")) {
        m->used = 0;
    } else if (!strcasecmp(verb, "play")) {
        if (m->length_ms > 0 && m->pos_ms >= m->length_ms)
            m->pos_ms = 0;
        m->mode = PLAYING;
        m->started_ms = now_ms();
    } else if (!strcasecmp(verb, "pause")) {
        if (m->mode == PLAYING)
            m->mode = PAUSED;
    } else if (!strcasecmp(verb, "resume")) {
        if (m->mode == PAUSED) {
            m->mode = PLAYING;
            m->started_ms = now_ms();
        }
    } else if (!strcasecmp(verb, "stop")) {
        m->mode = STOPPED;
    } else if (!strcasecmp(verb, "set")) {
        /* only the millisecond time format is kept */
    } else if (!strcasecmp(verb, "status")) {
        if (n < 3)
            return MCIERR_MISSING_PARAMETER;
        if (!strcasecmp(tok[2], "mode"))
            snprintf(text, sizeof(text), "%s", m->mode == PLAYING ? "playing" : m->mode == PAUSED ? "paused" : "stopped");
        else if (!strcasecmp(tok[2], "length"))
            snprintf(text, sizeof(text), "%lld", m->length_ms);
        else if (!strcasecmp(tok[2], "position"))
            snprintf(text, sizeof(text), "%lld", m->pos_ms);
        else
            return MCIERR_UNRECOGNIZED_COMMAND;
        reply(ret, ret_len, text);
    } else {
        return MCIERR_UNRECOGNIZED_COMMAND;
    }
    return 0;
}

unsigned int mciSendString(const char *cmd, char *ret, unsigned int ret_len, void *callback)
{
    char buf[1024];
    char *tok[MAX_TOKENS];
    unsigned int rc;
    int n;
    (void)callback;
    reply(ret, ret_len, "");
    if (!cmd)
        return MCIERR_MISSING_PARAMETER;
    strncpy(buf, cmd, sizeof(buf) - 1);
    buf[sizeof(buf) - 1] = 0;
    n = tokenize(buf, tok);
    if (n == 0)
        return MCIERR_UNRECOGNIZED_COMMAND;
    pthread_mutex_lock(&table_lock);
    rc = command(tok, n, ret, ret_len);
    pthread_mutex_unlock(&table_lock);
    return rc;
}

unsigned int mciSendStringA(const char *cmd, char *ret, unsigned int ret_len, void *callback)
{
    return mciSendString(cmd, ret, ret_len, callback);
}

/* Stand-in for the camera network SDK (RayNetSdk.dll, imported by P2PSdkWrapper.RayNetSdk). A camera is
   a device, so this is a plain stand-in: an open by server URL and UID succeeds, the session answers
   event 5 (normal reply), real play gives a synthetic H.264 stream (320x240, 25 frames a second, an
   SPS+PPS+IDR chunk each second), listening gives silence at 8000 Hz 16-bit mono, talk and PTZ calls
   succeed, and the SD card holds one recording for every 10 minutes of any time range searched. */
#define _GNU_SOURCE
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define MAX_SESSIONS 64
#define FRAME_MS 40
#define GOP 25
#define RECORD_SECONDS 600
#define RECORD_BYTES_PER_SECOND 1024

typedef struct {
    int open, playing, listening, talking, status_asked, frame, play_seconds, play_length;
    long long last_frame_ms, last_audio_ms, play_started_ms;
    char *search_result;
    long long download_size, download_pos;
} session_t;

static session_t sessions[MAX_SESSIONS];
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int initialised;

static const unsigned char sps_pps[] = {
    0, 0, 0, 1, 0x67, 0x42, 0xC0, 0x1E, 0xDA, 0x05, 0x07, 0xE4,   /* baseline, 20x15 macroblocks */
    0, 0, 0, 1, 0x68, 0xCE, 0x3C, 0x80
};

static long long now_ms(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return ts.tv_sec * 1000LL + ts.tv_nsec / 1000000;
}

static session_t *get(int handle)
{
    return handle > 0 && handle < MAX_SESSIONS && sessions[handle].open ? &sessions[handle] : NULL;
}

/* One chunk of the synthetic stream: SPS+PPS+IDR slice for a key frame, else a P slice. */
static int make_frame(unsigned char *out, int key)
{
    int n = 0, size = key ? 600 : 120;
    if (key) {
        memcpy(out, sps_pps, sizeof sps_pps);
        n = sizeof sps_pps;
    }
    out[n++] = 0; out[n++] = 0; out[n++] = 0; out[n++] = 1;
    out[n++] = key ? 0x65 : 0x41;
    for (int i = 0; i < size; i++) out[n++] = (unsigned char)(0x80 | (i & 0x7f));
    return n;
}

/* yyyyMMddHHmmss <-> seconds, read as UTC so no day has a gap. */
static int parse_time(const char *s, time_t *t)
{
    struct tm tm = { 0 };
    if (!s || strlen(s) < 14 || sscanf(s, "%4d%2d%2d%2d%2d%2d", &tm.tm_year, &tm.tm_mon, &tm.tm_mday,
                                      &tm.tm_hour, &tm.tm_min, &tm.tm_sec) != 6) return 0;
    tm.tm_year -= 1900;
    tm.tm_mon -= 1;
    *t = timegm(&tm);
    return 1;
}

static void format_time(time_t t, char *out)
{
    struct tm tm;
    gmtime_r(&t, &tm);
    strftime(out, 15, "%Y%m%d%H%M%S", &tm);
}

/* A recording's path is <start>_<end>; its length in seconds, or -1. */
static long long record_seconds(const char *path)
{
    time_t start, end;
    const char *sep = path ? strrchr(path, '_') : NULL;
    if (!sep || sep - path < 14 || !parse_time(sep - 14, &start) || !parse_time(sep + 1, &end) || end < start) return -1;
    return end - start;
}

int COM_AVD_DEV_Get_Timestamp(int handle);

int COM_AVD_DEV_Init(void) { initialised = 1; return 1; }
int COM_AVD_DEV_DeInit(void) { initialised = 0; return 1; }

static int open_camera(int *handle, const char *url, const char *uid)
{
    if (!initialised || !handle || !url || !*url || !uid || !*uid) return 0;
    pthread_mutex_lock(&lock);
    for (int i = 1; i < MAX_SESSIONS; i++) {
        if (!sessions[i].open) {
            memset(&sessions[i], 0, sizeof sessions[i]);
            sessions[i].open = 1;
            *handle = i;
            pthread_mutex_unlock(&lock);
            return 1;
        }
    }
    pthread_mutex_unlock(&lock);
    return 0;
}

int COM_AVD_DEV_OpenCameraByDDNS(int *handle, const char *url, const char *uid, int type, unsigned channel)
{
    return open_camera(handle, url, uid);
}

int COM_AVD_DEV_OpenCameraByDDNSV2(int *handle, const char *url, const char *uid, const char *user, const char *pwd, int type, unsigned channel)
{
    return open_camera(handle, url, uid);
}

int COM_AVD_DEV_OpenCameraByDistribute(int *handle, const char *url, const char *uid, const char *user, const char *pwd, int channel, int type)
{
    return open_camera(handle, url, uid);
}

int COM_AVD_DEV_CloseCamera(int handle)
{
    pthread_mutex_lock(&lock);
    session_t *s = get(handle);
    if (s) {
        free(s->search_result);
        memset(s, 0, sizeof *s);
    }
    pthread_mutex_unlock(&lock);
    return s ? 1 : 0;
}

int COM_AVD_DEV_EventNotify(int handle)
{
    session_t *s = get(handle);
    if (!s) return 0;
    return s->play_length > 0 ? 23 : 5;
}

int COM_AVD_DEV_Start_Real_Play(int handle, unsigned stream)
{
    session_t *s = get(handle);
    if (!s) return 0;
    s->playing = 1;
    s->frame = 0;
    return 1;
}

int COM_AVD_DEV_Stop_Real_Play(int handle)
{
    session_t *s = get(handle);
    if (!s) return 0;
    s->playing = 0;
    return 1;
}

int COM_AVD_DEV_GetVideoData(int handle, unsigned char *data)
{
    session_t *s = get(handle);
    if (!s || !data || !(s->playing || s->play_length > 0)) return 0;
    long long t = now_ms();
    if (t - s->last_frame_ms < FRAME_MS) return 0;
    if (!s->playing && COM_AVD_DEV_Get_Timestamp(handle) >= s->play_length) return 0;   /* recording played out */
    s->last_frame_ms = t;
    return make_frame(data, s->frame++ % GOP == 0);
}

int COM_AVD_DEV_GetAudioData(int handle, int length, unsigned char *data)
{
    session_t *s = get(handle);
    if (!s || !s->listening || !data || length <= 0) return 0;
    long long t = now_ms();
    if (t - s->last_audio_ms < length / 16) return 0;   /* 16 bytes a millisecond */
    s->last_audio_ms = t;
    memset(data, 0, length);
    return length;
}

int COM_AVD_DEV_StartListen(int handle) { session_t *s = get(handle); return s ? (s->listening = 1) : 0; }
int COM_AVD_DEV_StopListen(int handle) { session_t *s = get(handle); return s ? (s->listening = 0, 1) : 0; }
int COM_AVD_DEV_StartVoice(int handle) { session_t *s = get(handle); return s ? (s->talking = 1) : 0; }
int COM_AVD_DEV_StopVoice(int handle) { session_t *s = get(handle); return s ? (s->talking = 0, 1) : 0; }

int COM_AVD_DEV_SendVoiceData(int handle, const unsigned char *data, unsigned length)
{
    session_t *s = get(handle);
    return s && s->talking && data ? 1 : 0;
}

int COM_AVD_DEV_PTZ_Ctrl_Standard(int handle, unsigned command, unsigned speed) { return get(handle) ? 1 : 0; }
int COM_AVD_DEV_PTZ_Ctrl_Preset(int handle, int index, int set) { return get(handle) ? 1 : 0; }
int COM_AVD_DEV_PTZ_Ctrl_Zoom(int handle, int zoom_out) { return get(handle) ? 1 : 0; }
int COM_AVD_DEV_SetImgFlip(int handle, int flip) { return get(handle) ? 1 : 0; }

int COM_AVD_DEV_Search(int handle, int type, const char *start_time, const char *end_time, unsigned short index, unsigned short count)
{
    time_t start, end;
    session_t *s = get(handle);
    if (!s || !parse_time(start_time, &start) || !parse_time(end_time, &end) || end < start) return 0;
    size_t cap = 64 + (size_t)count * 96;
    char *json = malloc(cap);
    int n = 0, skipped = 0;
    size_t used = 0;
    for (time_t t = start; t < end && n < count; t += RECORD_SECONDS) {
        if (skipped++ < index) continue;
        time_t stop = t + RECORD_SECONDS < end ? t + RECORD_SECONDS : end;
        char a[15], b[15];
        format_time(t, a);
        format_time(stop, b);
        used += snprintf(json + 64 + used, cap - 64 - used, "%s{\"Path\":\"%s_%s\",\"Size\":\"%lld\",\"Time\":\"%s\"}",
                         n ? "," : "", a, b, (long long)(stop - t) * RECORD_BYTES_PER_SECOND, a);
        n++;
    }
    int head = snprintf(json, 64, "{\"Size\":%d,\"Array\":[", n);
    memmove(json + head, json + 64, used);
    strcpy(json + head + used, "]}");
    pthread_mutex_lock(&lock);
    free(s->search_result);
    s->search_result = json;
    pthread_mutex_unlock(&lock);
    return 1;
}

/* The list of the last search, once; the marshaller frees the copy it is given. */
char *COM_AVD_DEV_Get_Search_Data(int handle, int *length)
{
    char *result = NULL;
    pthread_mutex_lock(&lock);
    session_t *s = get(handle);
    if (s) {
        result = s->search_result;
        s->search_result = NULL;
    }
    pthread_mutex_unlock(&lock);
    if (length) *length = result ? (int)strlen(result) : 0;
    return result;
}

int COM_AVD_DEV_Start_Play_Record(int handle, const char *path)
{
    session_t *s = get(handle);
    long long seconds = record_seconds(path);
    if (!s || seconds <= 0) return 0;
    s->play_length = (int)seconds;
    s->play_seconds = 0;
    s->play_started_ms = now_ms();
    s->frame = 0;
    return 1;
}

int COM_AVD_DEV_Stop_Play_Record(int handle)
{
    session_t *s = get(handle);
    if (!s) return 0;
    s->play_length = 0;
    return 1;
}

int COM_AVD_DEV_Seek_Play_Record(int handle, unsigned percent)
{
    session_t *s = get(handle);
    if (!s || s->play_length <= 0 || percent > 100) return 0;
    s->play_seconds = s->play_length * (int)percent / 100;
    s->play_started_ms = now_ms();
    return 1;
}

/* Seconds played into the recording. */
int COM_AVD_DEV_Get_Timestamp(int handle)
{
    session_t *s = get(handle);
    if (!s || s->play_length <= 0) return 0;
    int t = s->play_seconds + (int)((now_ms() - s->play_started_ms) / 1000);
    return t < s->play_length ? t : s->play_length;
}

unsigned COM_AVD_DEV_Get_Record_Len(int handle)
{
    session_t *s = get(handle);
    return s ? (unsigned)s->play_length : 0;
}

/* One download a session: the recording's bytes are its synthetic stream, Size long. */
int COM_AVD_DEV_Start_Download(int handle, const char *path, int type, unsigned *download)
{
    session_t *s = get(handle);
    long long seconds = record_seconds(path);
    if (!s || seconds < 0 || !download) return 0;
    s->download_size = seconds * RECORD_BYTES_PER_SECOND;
    s->download_pos = 0;
    *download = (unsigned)handle;
    return 1;
}

int COM_AVD_DEV_Get_Download_Data(int handle, unsigned download, unsigned char *data)
{
    static unsigned char gop[GOP * 700];
    static int gop_len;
    session_t *s = get(handle);
    if (!s || download != (unsigned)handle || !data) return 0;
    if (s->download_pos >= s->download_size) return -1;
    if (!gop_len)
        for (int i = 0; i < GOP; i++) gop_len += make_frame(gop + gop_len, i == 0);
    int n = 0;
    while (n < 1400 && s->download_pos < s->download_size) {
        data[n++] = gop[s->download_pos % gop_len];
        s->download_pos++;
    }
    return n;
}

int COM_AVD_DEV_Stop_Download(int handle, unsigned download)
{
    session_t *s = get(handle);
    if (!s) return 0;
    s->download_size = s->download_pos = 0;
    return 1;
}

int COM_AVD_DEV_RecordStatus_Query(int handle)
{
    session_t *s = get(handle);
    return s ? (s->status_asked = 1) : 0;
}

/* SD card present and recording normally. */
char *COM_AVD_DEV_Get_RecordStatus(int handle)
{
    session_t *s = get(handle);
    if (!s || !s->status_asked) return NULL;
    return strdup("{\"record_flag\":0,\"storage_flag\":1,\"result\":1}");
}

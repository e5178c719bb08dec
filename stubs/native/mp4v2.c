/* Stand-in for libmp4v2 (libmp4v2.dll, imported by P2PSdkWrapper.MP4V2), which no registry serves here.
   It writes what it is given as an MP4 file: ftyp, an mdat holding the samples in the order they are
   written, and at close a moov whose sample tables (sizes, durations, sync samples, offsets) and
   sample descriptions (avc1 with avcC from the first SPS and PPS, jpeg, mp4v, mp4a) index them. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "stub_common.h"

#define MAX_TRACKS 4
#define MP4_JPEG_VIDEO_TYPE 0x6C

typedef struct {
    int audio, h264;
    uint8_t type, profile, compat, level;
    uint32_t time_scale, width, height, count, cap;
    uint64_t default_duration, total;
    uint8_t sps[256], pps[256];
    uint16_t sps_len, pps_len;
    uint32_t *sizes, *offsets, *durations;
    uint8_t *sync;
} track_t;

typedef struct {
    FILE *f;
    uint32_t time_scale, ntracks;
    uint64_t mdat_start, pos;
    track_t tracks[MAX_TRACKS];
} mp4_t;

typedef struct { uint8_t *p; size_t len, cap; } buf_t;

static void put(buf_t *b, const void *d, size_t n)
{
    if (b->len + n > b->cap) {
        b->cap = (b->len + n) * 2;
        b->p = realloc(b->p, b->cap);
    }
    memcpy(b->p + b->len, d, n);
    b->len += n;
}
static void u8(buf_t *b, unsigned v) { uint8_t c = v; put(b, &c, 1); }
static void u16(buf_t *b, unsigned v) { u8(b, v >> 8); u8(b, v); }
static void u32(buf_t *b, uint32_t v) { u16(b, v >> 16); u16(b, v); }
static void zeros(buf_t *b, int n) { while (n-- > 0) u8(b, 0); }
static size_t box(buf_t *b, const char *type) { size_t at = b->len; u32(b, 0); put(b, type, 4); return at; }
static size_t fullbox(buf_t *b, const char *type, uint32_t flags) { size_t at = box(b, type); u32(b, flags); return at; }
static void end(buf_t *b, size_t at)
{
    uint32_t n = (uint32_t)(b->len - at);
    b->p[at] = n >> 24; b->p[at + 1] = n >> 16; b->p[at + 2] = n >> 8; b->p[at + 3] = n;
}
static void matrix(buf_t *b)
{
    u32(b, 0x10000); zeros(b, 12); u32(b, 0x10000); zeros(b, 12); u32(b, 0x40000000);
}

void *MP4Create(const char *file_name, uint32_t flags)
{
    FILE *f = fopen(file_name, "wb");
    if (!f) return NULL;
    mp4_t *m = calloc(1, sizeof *m);
    m->f = f;
    m->time_scale = 1000;
    buf_t b = { 0 };
    size_t at = box(&b, "ftyp");
    put(&b, "isom", 4); u32(&b, 512); put(&b, "isomiso2avc1mp41", 16);
    end(&b, at);
    box(&b, "mdat");                         /* size filled in at close */
    fwrite(b.p, 1, b.len, f);
    m->mdat_start = b.len - 8;
    m->pos = b.len;
    free(b.p);
    return m;
}

void *MP4CreateEx(const char *file_name, uint32_t flags, int add_ftyp, int add_iods, char *major_brand,
                  uint32_t minor_version, char **compatible_brands, uint32_t brand_count)
{
    return MP4Create(file_name, flags);
}

int8_t MP4SetTimeScale(void *h, uint32_t value)
{
    mp4_t *m = h;
    if (!m || !value) return 0;
    m->time_scale = value;
    return 1;
}

static uint32_t add_track(mp4_t *m, int audio, uint32_t time_scale, uint64_t duration, uint32_t w, uint32_t h, uint8_t type)
{
    if (!m || m->ntracks >= MAX_TRACKS || !time_scale) return 0;
    track_t *t = &m->tracks[m->ntracks];
    memset(t, 0, sizeof *t);
    t->audio = audio;
    t->type = type;
    t->time_scale = time_scale;
    t->default_duration = duration;
    t->width = w;
    t->height = h;
    return ++m->ntracks;
}

uint32_t MP4AddH264VideoTrack(void *h, uint32_t time_scale, uint64_t duration, uint16_t width, uint16_t height,
                              uint8_t profile, uint8_t compat, uint8_t level, uint8_t length_size_minus_one)
{
    uint32_t id = add_track(h, 0, time_scale, duration, width, height, 0);
    if (id) {
        track_t *t = &((mp4_t *)h)->tracks[id - 1];
        t->h264 = 1;
        t->profile = profile;
        t->compat = compat;
        t->level = level;
    }
    return id;
}

uint32_t MP4AddVideoTrack(void *h, uint32_t time_scale, uint64_t duration, uint16_t width, uint16_t height, uint8_t type)
{
    return add_track(h, 0, time_scale, duration, width, height, type);
}

uint32_t MP4AddAudioTrack(void *h, uint32_t time_scale, uint64_t duration, uint8_t type)
{
    return add_track(h, 1, time_scale, duration, 0, 0, type);
}

void MP4SetVideoProfileLevel(void *h, uint8_t value) {}
void MP4SetAudioProfileLevel(void *h, uint8_t value) {}

static track_t *track(void *h, uint32_t id)
{
    mp4_t *m = h;
    return m && id >= 1 && id <= m->ntracks ? &m->tracks[id - 1] : NULL;
}

/* The first parameter set of each kind goes into avcC. */
void MP4AddH264SequenceParameterSet(void *h, uint32_t id, const uint8_t *data, uint16_t len)
{
    track_t *t = track(h, id);
    if (t && data && !t->sps_len && len <= sizeof t->sps) memcpy(t->sps, data, t->sps_len = len);
}

void MP4AddH264PictureParameterSet(void *h, uint32_t id, const uint8_t *data, uint16_t len)
{
    track_t *t = track(h, id);
    if (t && data && !t->pps_len && len <= sizeof t->pps) memcpy(t->pps, data, t->pps_len = len);
}

int8_t MP4WriteSample(void *h, uint32_t id, const uint8_t *data, uint32_t size, uint64_t duration,
                      uint64_t rendering_offset, int8_t sync)
{
    mp4_t *m = h;
    track_t *t = track(h, id);
    if (!t || !data || fwrite(data, 1, size, m->f) != size) return 0;
    if (t->count == t->cap) {
        t->cap = t->cap ? t->cap * 2 : 256;
        t->sizes = realloc(t->sizes, t->cap * 4);
        t->offsets = realloc(t->offsets, t->cap * 4);
        t->durations = realloc(t->durations, t->cap * 4);
        t->sync = realloc(t->sync, t->cap);
    }
    t->sizes[t->count] = size;
    t->offsets[t->count] = (uint32_t)m->pos;
    t->durations[t->count] = (uint32_t)duration;
    t->sync[t->count] = sync != 0;
    t->count++;
    t->total += duration;
    m->pos += size;
    return 1;
}

static void sample_entry(buf_t *b, track_t *t)
{
    const char *name = t->audio ? "mp4a" : t->h264 ? "avc1" : t->type == MP4_JPEG_VIDEO_TYPE ? "jpeg" : "mp4v";
    size_t at = box(b, name);
    zeros(b, 6); u16(b, 1);
    if (t->audio) {
        zeros(b, 8); u16(b, 1); u16(b, 16); zeros(b, 4); u32(b, (t->time_scale & 0xffff) << 16);
    } else {
        zeros(b, 16); u16(b, t->width); u16(b, t->height); u32(b, 0x480000); u32(b, 0x480000);
        zeros(b, 4); u16(b, 1); zeros(b, 32); u16(b, 0x18); u16(b, 0xffff);
        if (t->h264) {
            size_t c = box(b, "avcC");
            u8(b, 1); u8(b, t->profile); u8(b, t->compat); u8(b, t->level); u8(b, 0xff);
            u8(b, 0xe0 | (t->sps_len ? 1 : 0));
            if (t->sps_len) { u16(b, t->sps_len); put(b, t->sps, t->sps_len); }
            u8(b, t->pps_len ? 1 : 0);
            if (t->pps_len) { u16(b, t->pps_len); put(b, t->pps, t->pps_len); }
            end(b, c);
        }
    }
    end(b, at);
}

static void write_track(buf_t *b, mp4_t *m, track_t *t, uint32_t id)
{
    uint32_t movie_duration = (uint32_t)(t->total * m->time_scale / t->time_scale);
    size_t trak = box(b, "trak"), at;
    at = fullbox(b, "tkhd", 3);
    zeros(b, 8); u32(b, id); zeros(b, 4); u32(b, movie_duration); zeros(b, 12);
    u16(b, t->audio ? 0x100 : 0); zeros(b, 2); matrix(b);
    u32(b, t->width << 16); u32(b, t->height << 16);
    end(b, at);
    size_t mdia = box(b, "mdia");
    at = fullbox(b, "mdhd", 0);
    zeros(b, 8); u32(b, t->time_scale); u32(b, (uint32_t)t->total); u16(b, 0x55c4); u16(b, 0);
    end(b, at);
    at = fullbox(b, "hdlr", 0);
    zeros(b, 4); put(b, t->audio ? "soun" : "vide", 4); zeros(b, 12);
    put(b, t->audio ? "SoundHandler" : "VideoHandler", 13);
    end(b, at);
    size_t minf = box(b, "minf");
    if (t->audio) { at = fullbox(b, "smhd", 0); zeros(b, 4); }
    else { at = fullbox(b, "vmhd", 1); zeros(b, 8); }
    end(b, at);
    size_t dinf = box(b, "dinf");
    at = fullbox(b, "dref", 0); u32(b, 1); u32(b, 12); put(b, "url ", 4); u32(b, 1);
    end(b, at);
    end(b, dinf);
    size_t stbl = box(b, "stbl");
    at = fullbox(b, "stsd", 0); u32(b, 1); sample_entry(b, t); end(b, at);
    at = fullbox(b, "stts", 0); u32(b, t->count);
    for (uint32_t i = 0; i < t->count; i++) { u32(b, 1); u32(b, t->durations[i]); }
    end(b, at);
    uint32_t syncs = 0;
    for (uint32_t i = 0; i < t->count; i++) syncs += t->sync[i];
    if (syncs < t->count) {
        at = fullbox(b, "stss", 0); u32(b, syncs);
        for (uint32_t i = 0; i < t->count; i++) if (t->sync[i]) u32(b, i + 1);
        end(b, at);
    }
    at = fullbox(b, "stsc", 0); u32(b, 1); u32(b, 1); u32(b, 1); u32(b, 1); end(b, at);
    at = fullbox(b, "stsz", 0); u32(b, 0); u32(b, t->count);
    for (uint32_t i = 0; i < t->count; i++) u32(b, t->sizes[i]);
    end(b, at);
    at = fullbox(b, "stco", 0); u32(b, t->count);
    for (uint32_t i = 0; i < t->count; i++) u32(b, t->offsets[i]);
    end(b, at);
    end(b, stbl);
    end(b, minf);
    end(b, mdia);
    end(b, trak);
}

void MP4Close(void *h, uint32_t flags)
{
    mp4_t *m = h;
    if (!m) return;
    uint8_t size[4] = { (m->pos - m->mdat_start) >> 24, (m->pos - m->mdat_start) >> 16, (m->pos - m->mdat_start) >> 8, m->pos - m->mdat_start };
    fseek(m->f, (long)m->mdat_start, SEEK_SET);
    fwrite(size, 1, 4, m->f);
    fseek(m->f, 0, SEEK_END);
    buf_t b = { 0 };
    uint32_t duration = 0;
    for (uint32_t i = 0; i < m->ntracks; i++) {
        uint32_t d = (uint32_t)(m->tracks[i].total * m->time_scale / m->tracks[i].time_scale);
        if (d > duration) duration = d;
    }
    size_t moov = box(&b, "moov"), at;
    at = fullbox(&b, "mvhd", 0);
    zeros(&b, 8); u32(&b, m->time_scale); u32(&b, duration); u32(&b, 0x10000); u16(&b, 0x100);
    zeros(&b, 10); matrix(&b); zeros(&b, 24); u32(&b, m->ntracks + 1);
    end(&b, at);
    for (uint32_t i = 0; i < m->ntracks; i++) write_track(&b, m, &m->tracks[i], i + 1);
    end(&b, moov);
    fwrite(b.p, 1, b.len, m->f);
    fclose(m->f);
    for (uint32_t i = 0; i < m->ntracks; i++) {
        free(m->tracks[i].sizes); free(m->tracks[i].offsets); free(m->tracks[i].durations); free(m->tracks[i].sync);
    }
    free(b.p);
    free(m);
}

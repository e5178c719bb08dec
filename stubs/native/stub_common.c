/* Shared helpers of the native stand-ins in this folder; see stub_common.h. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "stub_common.h"

typedef struct { const unsigned char *p; int len, bit; } bits_t;

static unsigned read_bit(bits_t *b)
{
    if (b->bit >= b->len * 8) return 0;
    unsigned v = (b->p[b->bit >> 3] >> (7 - (b->bit & 7))) & 1;
    b->bit++;
    return v;
}

static unsigned read_bits(bits_t *b, int n)
{
    unsigned v = 0;
    while (n-- > 0) v = (v << 1) | read_bit(b);
    return v;
}

static unsigned read_ue(bits_t *b)
{
    int zeros = 0;
    while (read_bit(b) == 0 && zeros < 32) zeros++;
    return ((1u << zeros) - 1) + read_bits(b, zeros);
}

/* Calls back for each NAL unit (start code 00 00 01 or 00 00 00 01) until it returns non-zero. */
static int each_nal(const unsigned char *d, int len, int (*fn)(const unsigned char *, int, void *), void *arg)
{
    int i = 0, start = -1;
    while (i + 3 <= len) {
        if (d[i] == 0 && d[i + 1] == 0 && d[i + 2] == 1) {
            if (start >= 0) {
                int end = i;
                while (end > start && d[end - 1] == 0) end--;
                if (fn(d + start, end - start, arg)) return 1;
            }
            i += 3;
            start = i;
        } else {
            i++;
        }
    }
    return start >= 0 && start < len ? fn(d + start, len - start, arg) : 0;
}

static int sps_size(const unsigned char *nal, int len, void *arg)
{
    int *size = arg;
    if (len < 4 || (nal[0] & 0x1f) != 7) return 0;
    bits_t b = { nal + 1, len - 1, 0 };
    unsigned profile = read_bits(&b, 8);
    read_bits(&b, 16);                 /* constraint flags, level */
    read_ue(&b);                       /* seq_parameter_set_id */
    if (profile == 100 || profile == 110 || profile == 122 || profile == 244 || profile == 44 ||
        profile == 83 || profile == 86 || profile == 118 || profile == 128) {
        if (read_ue(&b) == 3) read_bit(&b);
        read_ue(&b);
        read_ue(&b);
        read_bit(&b);
        if (read_bit(&b)) return 0;     /* scaling matrices are not read */
    }
    read_ue(&b);                       /* log2_max_frame_num_minus4 */
    unsigned poc_type = read_ue(&b);
    if (poc_type == 0) {
        read_ue(&b);
    } else if (poc_type == 1) {
        read_bit(&b);
        read_ue(&b);
        read_ue(&b);
        for (unsigned n = read_ue(&b); n > 0; n--) read_ue(&b);
    }
    read_ue(&b);                       /* max_num_ref_frames */
    read_bit(&b);
    unsigned mbs_w = read_ue(&b) + 1, map_h = read_ue(&b) + 1;
    unsigned frame_mbs_only = read_bit(&b);
    size[0] = mbs_w * 16;
    size[1] = map_h * 16 * (2 - frame_mbs_only);
    return 1;
}

int h264_picture_size(const unsigned char *data, int len, int *width, int *height)
{
    int size[2];
    if (!data || !each_nal(data, len, sps_size, size)) return 0;
    *width = size[0];
    *height = size[1];
    return 1;
}

static int is_picture(const unsigned char *nal, int len, void *arg)
{
    int type = len > 0 ? nal[0] & 0x1f : 0;
    return type == 1 || type == 5;
}

int h264_has_picture(const unsigned char *data, int len)
{
    return data && each_nal(data, len, is_picture, NULL);
}

void fill_picture(unsigned char *y, unsigned char *u, unsigned char *v, int width, int height, int frame)
{
    for (int r = 0; r < height; r++)
        for (int c = 0; c < width; c++)
            y[r * width + c] = (unsigned char)(16 + ((c + frame * 4) % width) * 219 / width);
    memset(u, 128, (size_t)(width / 2) * (height / 2));
    memset(v, 128, (size_t)(width / 2) * (height / 2));
}

static void put32(unsigned char *p, unsigned v) { p[0] = v; p[1] = v >> 8; p[2] = v >> 16; p[3] = v >> 24; }

int write_blank_image(const char *path, int width, int height)
{
    if (!path || width <= 0 || height <= 0) return 0;
    FILE *f = fopen(path, "wb");
    if (!f) return 0;
    int row = (width * 3 + 3) & ~3;
    unsigned char h[54] = { 'B', 'M' };
    put32(h + 2, 54 + row * height);
    put32(h + 10, 54);
    put32(h + 14, 40);
    put32(h + 18, width);
    put32(h + 22, height);
    h[26] = 1;
    h[28] = 24;
    put32(h + 34, row * height);
    fwrite(h, 1, 54, f);
    unsigned char *line = calloc(1, row);
    for (int r = 0; r < height; r++) fwrite(line, 1, row, f);
    free(line);
    return fclose(f) == 0;
}

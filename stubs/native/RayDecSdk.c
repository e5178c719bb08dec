/* Stand-in for the FFmpeg-based decoder (FFMpeg\RayDecSdk.dll, imported by P2PSdkWrapper.RayDecSdk),
   which decodes into a window. A renderer is not rebuilt, so this is a plain stand-in: each coded
   picture it is given goes to the YUV callback as a synthetic I420 picture of the stream's size, the
   data is written to the record file while recording, and a capture is a blank image. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "stub_common.h"

#define MAX_DECODERS 64

typedef void (*yuv_callback)(unsigned handle, unsigned char *data, unsigned size, unsigned width, unsigned height, void *context);
typedef struct { int used, width, height, frame; yuv_callback callback; void *context; FILE *record; } decoder_t;

static decoder_t decoders[MAX_DECODERS];

static decoder_t *get(unsigned h) { return h > 0 && h < MAX_DECODERS && decoders[h].used ? &decoders[h] : NULL; }

unsigned DV264_DEC_Init(void *hwnd, const char *camera_name)
{
    for (unsigned i = 1; i < MAX_DECODERS; i++) {
        if (!decoders[i].used) {
            memset(&decoders[i], 0, sizeof decoders[i]);
            decoders[i].used = 1;
            decoders[i].width = 352;
            decoders[i].height = 288;
            return i;
        }
    }
    return 0;
}

unsigned DV264_DEC_StopRecord(unsigned handle)
{
    decoder_t *d = get(handle);
    if (!d || !d->record) return 1;
    fclose(d->record);
    d->record = NULL;
    return 0;
}

unsigned DV264_DEC_Release(unsigned handle)
{
    decoder_t *d = get(handle);
    if (!d) return 2;
    DV264_DEC_StopRecord(handle);
    d->used = 0;
    return 0;
}

unsigned DV264_DEC_SetYUVCallBack(unsigned handle, yuv_callback callback, void *context)
{
    decoder_t *d = get(handle);
    if (!d) return 2;
    d->callback = callback;
    d->context = context;
    return 0;
}

unsigned DV264_DEC_InputData(unsigned handle, const unsigned char *data, unsigned size, unsigned char type)
{
    decoder_t *d = get(handle);
    if (!d) return 2;
    if (!data || size == 0) return 3;
    h264_picture_size(data, (int)size, &d->width, &d->height);
    if (d->record) fwrite(data, 1, size, d->record);
    if (d->callback && h264_has_picture(data, (int)size)) {
        unsigned luma = (unsigned)(d->width * d->height);
        unsigned char *yuv = malloc(luma * 3 / 2);
        fill_picture(yuv, yuv + luma, yuv + luma + luma / 4, d->width, d->height, d->frame++);
        d->callback(handle, yuv, luma * 3 / 2, d->width, d->height, d->context);
        free(yuv);
    }
    return 0;
}

const char *DV264_DEC_GetVersion(unsigned handle) { return "stand-in 1.0"; }

unsigned DV264_DEC_Capture(unsigned handle, const char *file_name)
{
    decoder_t *d = get(handle);
    if (!d) return 2;
    return write_blank_image(file_name, d->width, d->height) ? 0 : 1;
}

unsigned DV264_DEC_StartRecord(unsigned handle, const char *file_name, int type)
{
    decoder_t *d = get(handle);
    if (!d) return 2;
    if (d->record || !file_name || !(d->record = fopen(file_name, "wb"))) return 1;
    return 0;
}

/* Stand-in for the HiSilicon H.264 decoder library (hi_h264api.dll, imported by P2PSdkWrapper.hi_h264api).
   A decoder is a codec no served package gives here, so this is a plain stand-in: it reads the picture
   size from the stream's sequence parameter set and, for each coded picture it is given, outputs a
   synthetic I420 picture of that size. */
#include <stdlib.h>
#include "stub_common.h"

typedef struct { unsigned picture_format, stream_in_type, width_in_mb, height_in_mb, buf_num, work_mode; } dec_attr_t;
typedef struct { unsigned char *y, *u, *v; unsigned width, height, y_stride, uv_stride, error; } dec_frame_t;
typedef struct { int width, height, frame; unsigned char *planes; } decoder_t;

void *Hi264DecCreate(const dec_attr_t *attr)
{
    return attr ? calloc(1, sizeof(decoder_t)) : NULL;
}

/* 0 with a picture in frame; -1 when the input holds none (or only a flush is asked for). */
int Hi264DecFrame(void *handle, const unsigned char *stream, unsigned length, unsigned long long pts, dec_frame_t *frame, unsigned flags)
{
    decoder_t *d = handle;
    int w, h;
    if (!d || !frame || !stream || length == 0) return -1;
    if (h264_picture_size(stream, (int)length, &w, &h) && (w != d->width || h != d->height)) {
        free(d->planes);
        d->planes = malloc((size_t)w * h * 3 / 2);
        d->width = w;
        d->height = h;
    }
    if (!d->planes || !h264_has_picture(stream, (int)length)) return -1;
    frame->y = d->planes;
    frame->u = d->planes + d->width * d->height;
    frame->v = frame->u + d->width * d->height / 4;
    frame->width = frame->y_stride = d->width;
    frame->height = d->height;
    frame->uv_stride = d->width / 2;
    frame->error = 0;
    fill_picture(frame->y, frame->u, frame->v, d->width, d->height, d->frame++);
    return 0;
}

void Hi264DecDestroy(void *handle)
{
    decoder_t *d = handle;
    if (d) free(d->planes);
    free(d);
}

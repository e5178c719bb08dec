/* Stand-in for the H.264 play library (H264Play.dll, imported by P2PSdkWrapper.H264Play), which decodes
   into a window. A renderer is not rebuilt, so this is a plain stand-in: ports open and close, the
   packets it is given are taken (and written to the record file while recording), and a snapshot is
   a blank image of the stream's picture size. */
#include <stdio.h>
#include <string.h>
#include "stub_common.h"

#define MAX_PORTS 64

typedef struct { int packet_type; const unsigned char *buffer; unsigned size, frame_rate; } packet_t;
typedef struct { int used, open, playing, width, height; FILE *record; } port_t;

static port_t ports[MAX_PORTS];

static port_t *get(int port) { return port > 0 && port < MAX_PORTS && ports[port].used ? &ports[port] : NULL; }

int H264_PLAY_GetPort(int *port)
{
    for (int i = 1; i < MAX_PORTS; i++) {
        if (!ports[i].used) {
            memset(&ports[i], 0, sizeof ports[i]);
            ports[i].used = 1;
            ports[i].width = 352;
            ports[i].height = 288;
            *port = i;
            return 1;
        }
    }
    return 0;
}

int H264_PLAY_StopDataRecord(int port)
{
    port_t *p = get(port);
    if (!p || !p->record) return 0;
    fclose(p->record);
    p->record = NULL;
    return 1;
}

int H264_PLAY_FreePort(int port)
{
    port_t *p = get(port);
    if (!p) return 0;
    H264_PLAY_StopDataRecord(port);
    p->used = 0;
    return 1;
}

int H264_PLAY_SetStreamOpenMode(int port, int mode) { return get(port) != NULL; }

int H264_PLAY_OpenStream(int port, unsigned char head, int head_size, int pool_size)
{
    port_t *p = get(port);
    return p ? (p->open = 1) : 0;
}

int H264_PLAY_CloseStream(int port)
{
    port_t *p = get(port);
    return p ? (p->open = 0, 1) : 0;
}

int H264_PLAY_Play(int port, void *hwnd)
{
    port_t *p = get(port);
    return p && p->open ? (p->playing = 1) : 0;
}

int H264_PLAY_Stop(int port)
{
    port_t *p = get(port);
    return p ? (p->playing = 0, 1) : 0;
}

int H264_PLAY_InputStdH264Data(int port, const packet_t *packet)
{
    port_t *p = get(port);
    if (!p || !p->open || !packet || !packet->buffer) return 0;
    h264_picture_size(packet->buffer, (int)packet->size, &p->width, &p->height);
    if (p->record) fwrite(packet->buffer, 1, packet->size, p->record);
    return 1;
}

int H264_PLAY_CatchPic(int port, const char *file_name, int type)
{
    port_t *p = get(port);
    return p && write_blank_image(file_name, p->width, p->height);
}

int H264_PLAY_StartDataRecord(int port, const char *file_name, int type)
{
    port_t *p = get(port);
    if (!p || p->record || !file_name) return 0;
    p->record = fopen(file_name, "wb");
    return p->record != NULL;
}

/* Shared helpers of the native stand-ins in this folder (not a stand-in itself): reading the picture
   size from an H.264 sequence parameter set, the plain picture the decoder stand-ins show, the
   blank image they save for a snapshot. */
#ifndef STUB_COMMON_H
#define STUB_COMMON_H

#include <stdio.h>

/* Finds the sequence parameter set in an Annex-B buffer and reads the picture size from it; 1 if found. */
int h264_picture_size(const unsigned char *data, int len, int *width, int *height);
/* 1 if the buffer holds a coded picture (NAL unit type 1 or 5). */
int h264_has_picture(const unsigned char *data, int len);
/* Fills I420 planes (V and U of width/2 x height/2) with a grey ramp that moves with the frame number. */
void fill_picture(unsigned char *y, unsigned char *u, unsigned char *v, int width, int height, int frame);
/* Writes a blank 24-bit BMP of the given size; 1 on success. */
int write_blank_image(const char *path, int width, int height);

#endif

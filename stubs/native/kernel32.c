/* Stand-in for the two Windows kernel32.dll calls VideoPlayer and VideoPlayerEx make (_lopen and
   CloseHandle, to see whether a download's target file can be opened before it is replaced), over
   the C library: the file handle is a file descriptor, HFILE_ERROR (-1) when it cannot be opened. */
#include <fcntl.h>
#include <stdint.h>
#include <unistd.h>

intptr_t _lopen(const char *path, int mode)
{
    return open(path, (mode & 3) == 2 ? O_RDWR : (mode & 3) == 1 ? O_WRONLY : O_RDONLY);
}

int CloseHandle(intptr_t handle)
{
    return close((int)handle) == 0;
}

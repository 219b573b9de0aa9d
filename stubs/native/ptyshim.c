/*
 * LD_PRELOAD shim that lets Mono's SerialPort open a pseudo-terminal, the stand-in for a serial
 * GPS or AIS receiver (see stubs/serial/feed-serial.sh). Mono asks for the modem-control lines
 * (TIOCMGET and friends) right after opening the port; a pty has none and answers ENOTTY, so the
 * open fails. For a terminal that answers ENOTTY, this shim keeps the lines itself: the ones set
 * by TIOCMSET/TIOCMBIS/TIOCMBIC are remembered, and DSR, CTS and CD always read as on, as from a
 * receiver that is connected. Every other ioctl, and every other device, goes to the C library.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <unistd.h>

#define ALWAYS_ON (TIOCM_DSR | TIOCM_CTS | TIOCM_CD)
#define MAX_FD 1024

static int lines[MAX_FD];

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    int result;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (real_ioctl == NULL)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

    result = real_ioctl(fd, request, arg);
    if (result != -1 || errno != ENOTTY || fd < 0 || fd >= MAX_FD || !isatty(fd))
        return result;

    switch (request) {
    case TIOCMGET:
        *(int *)arg = lines[fd] | ALWAYS_ON;
        return 0;
    case TIOCMSET:
        lines[fd] = *(const int *)arg;
        return 0;
    case TIOCMBIS:
        lines[fd] |= *(const int *)arg;
        return 0;
    case TIOCMBIC:
        lines[fd] &= ~*(const int *)arg;
        return 0;
    default:
        errno = ENOTTY;
        return result;
    }
}

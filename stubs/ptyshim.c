/* Stand-in shim for tests and tries with the sensor stand-in, loaded with LD_PRELOAD:
 * Mono's SerialPort sets and reads the modem lines when it opens a port, which a
 * pseudo-terminal refuses ("Inappropriate ioctl for device"). Here TIOCMGET, TIOCMSET,
 * TIOCMBIS and TIOCMBIC succeed where the descriptor refuses them (TIOCMGET reads no line
 * set); every other call goes to the real ioctl.
 * Build: gcc -shared -fPIC -o ptyshim.so ptyshim.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    va_start(args, request);
    void *arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, arg);
    if (result == -1 && (errno == ENOTTY || errno == EINVAL) &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
        if (request == TIOCMGET)
            *(int *)arg = 0;
        return 0;
    }
    return result;
}

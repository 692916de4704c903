/* Stands in for the modem-control lines (RTS, DTR, CTS, DSR, CD) of the USB serial adapters of the
 * balance and the rotary unit, which a pseudo-terminal lacks. Mono's SerialPort.Open (through
 * libMonoPosixHelper.so) sets RTS/DTR with ioctl and fails on a pty with ENOTTY. Loaded with
 * LD_PRELOAD, this ioctl passes every call to the real one and, when TIOCMGET/TIOCMSET/TIOCMBIS/
 * TIOCMBIC fail on a pty slave, keeps the lines per file descriptor and reports success instead.
 * Built by start.sh: gcc -shared -fPIC -o ptyioctl.so ptyioctl.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <sys/sysmacros.h>

static int lines[1024];

/* UNIX98 pty slaves (/dev/pts/N) have majors 136 to 143. */
static int is_pty(int fd)
{
    struct stat st;
    return fstat(fd, &st) == 0 && S_ISCHR(st.st_mode)
        && major(st.st_rdev) >= 136 && major(st.st_rdev) <= 143;
}

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, request);
    int *arg = va_arg(ap, int *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

    int result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY && fd >= 0 && fd < 1024 && arg && is_pty(fd)) {
        switch (request) {
        case TIOCMGET: *arg = lines[fd] | TIOCM_CTS | TIOCM_DSR | TIOCM_CD; return 0;
        case TIOCMSET: lines[fd] = *arg; return 0;
        case TIOCMBIS: lines[fd] |= *arg; return 0;
        case TIOCMBIC: lines[fd] &= ~*arg; return 0;
        }
    }
    return result;
}

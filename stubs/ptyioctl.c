/*
 * Stand-in for the modem-control lines of a real serial port. Mono's SerialPort reads and sets
 * them with TIOCMGET/TIOCMSET, which a pseudo-terminal refuses with ENOTTY, so opening the TV
 * stand-in's pty fails. Preloaded with LD_PRELOAD, this wrapper lets those calls succeed on a
 * pty (TIOCMGET reporting no lines) and passes every other ioctl on unchanged.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <sys/sysmacros.h>

int ioctl(int fd, unsigned long req, ...)
{
	static int (*real_ioctl)(int, unsigned long, ...);
	struct stat st;
	va_list ap;
	void *arg;

	va_start(ap, req);
	arg = va_arg(ap, void *);
	va_end(ap);
	if (!real_ioctl)
		real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
	int r = real_ioctl(fd, req, arg);
	if (r == -1 && errno == ENOTTY
	    && (req == TIOCMGET || req == TIOCMSET || req == TIOCMBIS || req == TIOCMBIC)
	    && fstat(fd, &st) == 0 && S_ISCHR(st.st_mode)
	    && major(st.st_rdev) >= 136 && major(st.st_rdev) <= 143) {	/* Unix98 pty slaves */
		if (req == TIOCMGET)
			*(int *)arg = 0;
		return 0;
	}
	return r;
}

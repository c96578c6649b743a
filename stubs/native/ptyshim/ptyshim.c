/* Serial line stand-in: LD_PRELOAD shim for a socat pty pair in place of a COM port. A pty has no
   modem lines, so the ioctls that get and set them (DTR, RTS, ...) fail with "Inappropriate ioctl
   for device" and Mono's SerialPort cannot open it; nor does a pty keep the character size,
   parity and stop bits set, so Mono's change of the data bits fails. On a pty this shim keeps the
   line bits and those settings itself and reports success; everything else goes to the real calls. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <stdlib.h>
#include <string.h>
#include <sys/ioctl.h>
#include <termios.h>
#include <unistd.h>

#define MAX_FD 1024
static int lines[MAX_FD];
#define FRAME (CSIZE | PARENB | PARODD | CSTOPB)
static tcflag_t frame[MAX_FD];
static char frame_set[MAX_FD];
static int (*real_ioctl)(int, unsigned long, ...);
static int (*real_tcsetattr)(int, int, const struct termios *);
static int (*real_tcgetattr)(int, struct termios *);

static int is_pty(int aFd)
{
	char *name = aFd >= 0 && aFd < MAX_FD ? ttyname(aFd) : NULL;
	return name != NULL && strncmp(name, "/dev/pts/", 9) == 0;
}

int tcsetattr(int aFd, int aAction, const struct termios *aTermios)
{
	int r;
	if (real_tcsetattr == NULL)
		real_tcsetattr = (int (*)(int, int, const struct termios *))dlsym(RTLD_NEXT, "tcsetattr");
	r = real_tcsetattr(aFd, aAction, aTermios);
	/* glibc reports EINVAL when the pty dropped the character size it was given */
	if ((r == 0 || errno == EINVAL) && is_pty(aFd)) {
		frame[aFd] = aTermios->c_cflag & FRAME;
		frame_set[aFd] = 1;
		r = 0;
	}
	return r;
}

int tcgetattr(int aFd, struct termios *aTermios)
{
	int r;
	if (real_tcgetattr == NULL)
		real_tcgetattr = (int (*)(int, struct termios *))dlsym(RTLD_NEXT, "tcgetattr");
	r = real_tcgetattr(aFd, aTermios);
	if (r == 0 && aFd >= 0 && aFd < MAX_FD && frame_set[aFd] && is_pty(aFd))
		aTermios->c_cflag = (aTermios->c_cflag & ~FRAME) | frame[aFd];
	return r;
}

int ioctl(int aFd, unsigned long aRequest, ...)
{
	va_list ap;
	void *arg;
	int r;
	va_start(ap, aRequest);
	arg = va_arg(ap, void *);
	va_end(ap);
	if (real_ioctl == NULL)
		real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
	r = real_ioctl(aFd, aRequest, arg);
	if (r == 0 || aFd < 0 || aFd >= MAX_FD || (errno != ENOTTY && errno != EINVAL) || !isatty(aFd))
		return r;
	switch (aRequest) {
	case TIOCMGET:
		*(int *)arg = lines[aFd] | TIOCM_CTS | TIOCM_DSR | TIOCM_CAR;
		return 0;
	case TIOCMSET: lines[aFd] = *(int *)arg; return 0;
	case TIOCMBIS: lines[aFd] |= *(int *)arg; return 0;
	case TIOCMBIC: lines[aFd] &= ~*(int *)arg; return 0;
	case TIOCSBRK: case TIOCCBRK: return 0;
	}
	return r;
}

/* Stand-in for coredll.dll (Windows CE system calls), the calls of the melroza program:
   CreateMutex (a named mutex that detects a second instance across processes: an flock'ed lock
   file named after the mutex in $XDG_RUNTIME_DIR or /tmp), CloseHandle of those mutexes,
   FindWindow/SetForegroundWindow (no windows to find: NULL/FALSE), SetLocalTime (writes the time
   asked for to coredll-localtime.txt in the same folder; never sets the clock). */
#include <errno.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/file.h>
#include <unistd.h>
#include "lasterror.h"

/* the setter lives in coredll.c; weak so that this file alone still loads */
#pragma weak coredll_set_last_error
static void set_last_error(int aError)
{
	if (coredll_set_last_error)
		coredll_set_last_error(aError);
}

#define ERROR_ALREADY_EXISTS 183
#define ERROR_INVALID_PARAMETER 87
#define MUTEX_BASE 0x4D000
#define MUTEX_MAX 64

static int mutex_fd[MUTEX_MAX];

static const char *state_dir(void)
{
	const char *d = getenv("XDG_RUNTIME_DIR");
	return (d && *d) ? d : "/tmp";
}

/* HANDLE CreateMutex(LPSECURITY_ATTRIBUTES, BOOL bInitialOwner, LPCWSTR lpName); the name comes
   marshalled as a (UTF-8) char string by Mono */
void *CreateMutex(void *aSecurity, int aInitialOwner, const char *aName)
{
	char path[4096], name[256];
	int i, n = 0, slot = -1, fd;
	for (i = 0; i < MUTEX_MAX; i++)
		if (mutex_fd[i] == 0) { slot = i; break; }
	if (slot < 0) { set_last_error(ERROR_INVALID_PARAMETER); return NULL; }
	for (i = 0; aName && aName[i] && n < (int)sizeof(name) - 1; i++)
		name[n++] = (aName[i] == '/' ) ? '_' : aName[i];
	name[n] = 0;
	snprintf(path, sizeof(path), "%s/coredll-mutex-%s.lock", state_dir(), name);
	fd = open(path, O_RDWR | O_CREAT | O_CLOEXEC, 0600);
	if (fd < 0) { set_last_error(ERROR_INVALID_PARAMETER); return NULL; }
	mutex_fd[slot] = fd + 1;
	if (flock(fd, LOCK_EX | LOCK_NB) != 0)
		set_last_error(ERROR_ALREADY_EXISTS);
	else
		set_last_error(0);
	return (void *)(intptr_t)(MUTEX_BASE + slot);
}
void *CreateMutexW(void *aSecurity, int aInitialOwner, const char *aName)
{
	return CreateMutex(aSecurity, aInitialOwner, aName);
}

/* closes the mutexes made above; other handles have nothing to free here */
int CloseHandle(void *aHandle)
{
	intptr_t h = (intptr_t)aHandle - MUTEX_BASE;
	if (h >= 0 && h < MUTEX_MAX && mutex_fd[h] != 0) {
		close(mutex_fd[h] - 1);
		mutex_fd[h] = 0;
	}
	return 1;
}

void *FindWindow(const void *aClassName, const void *aWindowName) { return NULL; }
void *FindWindowW(const void *aClassName, const void *aWindowName) { return NULL; }
int SetForegroundWindow(void *aWnd) { return 0; }

typedef struct { unsigned short wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds; } SYSTEMTIME;

/* BOOL SetLocalTime(const SYSTEMTIME *): records the time asked for, never sets the clock */
int SetLocalTime(const SYSTEMTIME *aTime)
{
	char path[4096];
	FILE *f;
	if (aTime == NULL) { set_last_error(ERROR_INVALID_PARAMETER); return 0; }
	snprintf(path, sizeof(path), "%s/coredll-localtime.txt", state_dir());
	f = fopen(path, "a");
	if (f == NULL) return 0;
	fprintf(f, "%04u-%02u-%02u %02u:%02u:%02u.%03u\n", aTime->wYear, aTime->wMonth, aTime->wDay,
		aTime->wHour, aTime->wMinute, aTime->wSecond, aTime->wMilliseconds);
	fclose(f);
	return 1;
}

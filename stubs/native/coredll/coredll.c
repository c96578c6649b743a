/* Stand-in for coredll.dll, the Windows CE system library, for Mono on Linux (see README:
   Native stand-ins). This file: the calls of d4iutil and melrozaStarter and the last error.
   - GetFileVersionInfoSizeW/GetFileVersionInfoW read the RT_VERSION resource of a PE file
     (a .NET exe carries one), VerQueryValue("\") gives its VS_FIXEDFILEINFO.
   - CreateProcessW starts the image for real: a .NET exe under mono, anything else directly;
     a device path (\Windows\x.exe) is looked up through the link "\" of the working folder
     that stands for the device root. WaitForSingleObject waits for that process.
   - GetLastError/FormatMessage report the errors these calls set. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>
#include <unistd.h>
#include <fcntl.h>
#include <errno.h>
#include <time.h>
#include <sys/types.h>
#include <sys/wait.h>
#include "lasterror.h"

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_PATH_NOT_FOUND 3
#define ERROR_ACCESS_DENIED 5
#define ERROR_INVALID_HANDLE 6
#define ERROR_NOT_ENOUGH_MEMORY 8
#define ERROR_BAD_FORMAT 11
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_ALREADY_EXISTS 183
#define ERROR_MR_MID_NOT_FOUND 317
#define ERROR_RESOURCE_DATA_NOT_FOUND 1812
#define ERROR_RESOURCE_TYPE_NOT_FOUND 1813
#define WAIT_OBJECT_0 0
#define WAIT_TIMEOUT 0x102
#define WAIT_FAILED 0xFFFFFFFF

static __thread int _LastError;

/* errno too: for a DllImport with SetLastError = true, Mono keeps errno as the last Win32 error */
void coredll_set_last_error(int aError) { _LastError = aError; errno = aError; }
int GetLastError(void) { return _LastError; }

static int error_from_errno(int aErrno)
{
	switch (aErrno)
	{
	case ENOENT: return ERROR_FILE_NOT_FOUND;
	case ENOTDIR: return ERROR_PATH_NOT_FOUND;
	case EACCES: case EPERM: return ERROR_ACCESS_DENIED;
	case ENOMEM: return ERROR_NOT_ENOUGH_MEMORY;
	case ENOEXEC: return ERROR_BAD_FORMAT;
	default: return ERROR_INVALID_PARAMETER;
	}
}

/* UTF-16 (what CharSet.Unicode hands over) to UTF-8 */
static char *utf16_to_utf8(const uint16_t *aText)
{
	size_t n = 0, i;
	char *s, *p;
	if (aText == NULL) return NULL;
	while (aText[n]) n++;
	s = p = malloc(n * 3 + 1);
	for (i = 0; i < n; i++)
	{
		unsigned c = aText[i];
		if (c < 0x80) *p++ = (char)c;
		else if (c < 0x800) { *p++ = 0xC0 | (c >> 6); *p++ = 0x80 | (c & 0x3F); }
		else { *p++ = 0xE0 | (c >> 12); *p++ = 0x80 | ((c >> 6) & 0x3F); *p++ = 0x80 | (c & 0x3F); }
	}
	*p = 0;
	return s;
}

/* A device path "\dir\file" names "dir/file" below the working folder's link "\" (the device
   root); any other path is used as it is. */
static char *device_path(const char *aPath)
{
	char *s = malloc(strlen(aPath) + 3), *p;
	if (aPath[0] != '\\') { strcpy(s, aPath); return s; }
	strcpy(s, "\\/");
	strcat(s, aPath + 1);
	for (p = s + 2; *p; p++) if (*p == '\\') *p = '/';
	return s;
}

/* ---- version resource of a PE file ---- */

static uint32_t rd32(const unsigned char *p) { return p[0] | p[1] << 8 | p[2] << 16 | (uint32_t)p[3] << 24; }
static uint16_t rd16(const unsigned char *p) { return p[0] | p[1] << 8; }

/* Reads the whole file, finds the RT_VERSION (16) resource and returns a copy of its data. */
static unsigned char *read_version_resource(const char *aFile, int *aSize)
{
	FILE *f = fopen(aFile, "rb");
	unsigned char *img, *res = NULL;
	long len;
	uint32_t pe, nsec, optsize, opt, rsrcRva, secs, i, rawRsrc = 0, rsrcVa = 0, rawEnd = 0;
	if (f == NULL) { coredll_set_last_error(error_from_errno(errno)); return NULL; }
	fseek(f, 0, SEEK_END); len = ftell(f); fseek(f, 0, SEEK_SET);
	img = malloc(len > 0 ? len : 1);
	if (len < 64 || fread(img, 1, len, f) != (size_t)len) { fclose(f); free(img); coredll_set_last_error(ERROR_BAD_FORMAT); return NULL; }
	fclose(f);
	coredll_set_last_error(ERROR_BAD_FORMAT);
	if (img[0] != 'M' || img[1] != 'Z') goto done;
	pe = rd32(img + 0x3C);
	if (pe + 24 > (uint32_t)len || memcmp(img + pe, "PE\0\0", 4) != 0) goto done;
	nsec = rd16(img + pe + 6);
	optsize = rd16(img + pe + 20);
	opt = pe + 24;
	/* data directory 2 (resources): PE32 at 96+16, PE32+ at 112+16 */
	rsrcRva = rd32(img + opt + (rd16(img + opt) == 0x20B ? 112 : 96) + 16);
	secs = opt + optsize;
	coredll_set_last_error(ERROR_RESOURCE_TYPE_NOT_FOUND);
	if (rsrcRva == 0) goto done;
	for (i = 0; i < nsec; i++)
	{
		const unsigned char *s = img + secs + i * 40;
		uint32_t va = rd32(s + 12), vsize = rd32(s + 8), raw = rd32(s + 20), rawSize = rd32(s + 16);
		if (rsrcRva >= va && rsrcRva < va + (vsize > rawSize ? vsize : rawSize))
		{ rawRsrc = raw + (rsrcRva - va); rsrcVa = rsrcRva; rawEnd = raw + rawSize; break; }
	}
	if (rawRsrc == 0 || rawEnd > (uint32_t)len) goto done;
	{
		/* three levels: type -> name -> language; take the first entry below RT_VERSION */
		const unsigned char *root = img + rawRsrc;
		uint32_t n = rd16(root + 12) + rd16(root + 14), off = 0, j, lvl;
		for (j = 0; j < n; j++)
			if (rd32(root + 16 + j * 8) == 16) { off = rd32(root + 20 + j * 8); break; }
		if (off == 0) goto done;
		for (lvl = 0; lvl < 2; lvl++)
		{
			if (!(off & 0x80000000)) goto done;
			off = rd32(root + (off & 0x7FFFFFFF) + 16 + 4);
		}
		{
			const unsigned char *entry = root + off;
			uint32_t dataRva = rd32(entry), size = rd32(entry + 4);
			uint32_t at = rawRsrc + (dataRva - rsrcVa);
			if (at + size > rawEnd) { coredll_set_last_error(ERROR_RESOURCE_DATA_NOT_FOUND); goto done; }
			res = malloc(size);
			memcpy(res, img + at, size);
			*aSize = (int)size;
			coredll_set_last_error(0);
		}
	}
done:
	free(img);
	return res;
}

int GetFileVersionInfoSizeW(const uint16_t *aFileName, int *aHandle)
{
	char *name = utf16_to_utf8(aFileName), *path;
	int size = 0;
	unsigned char *data;
	if (name == NULL) { coredll_set_last_error(ERROR_INVALID_PARAMETER); return 0; }
	path = device_path(name);
	data = read_version_resource(path, &size);
	free(name); free(path);
	if (data == NULL) return 0;
	free(data);
	return size;
}

int GetFileVersionInfoW(const uint16_t *aFileName, int aHandle, int aLen, unsigned char *aData)
{
	char *name = utf16_to_utf8(aFileName), *path;
	int size = 0;
	unsigned char *data;
	if (name == NULL || aData == NULL) { free(name); coredll_set_last_error(ERROR_INVALID_PARAMETER); return 0; }
	path = device_path(name);
	data = read_version_resource(path, &size);
	free(name); free(path);
	if (data == NULL) return 0;
	memcpy(aData, data, size < aLen ? size : aLen);
	free(data);
	return 1;
}

/* VS_VERSIONINFO: WORD wLength, wValueLength, wType; WCHAR "VS_VERSION_INFO\0"; padding to 4;
   VS_FIXEDFILEINFO (52 bytes). Only the root block "\" is asked for. The answer points into
   a copy kept here, so it stays valid after the caller's buffer is unpinned. */
static unsigned char _FixedFileInfo[52];

static int query_value(const unsigned char *aBlock, int aRoot, void **aBuffer, int *aLen)
{
	uint32_t valueLen, off;
	if (aBlock == NULL || !aRoot) { coredll_set_last_error(ERROR_RESOURCE_TYPE_NOT_FOUND); return 0; }
	valueLen = rd16(aBlock + 2);
	off = 6 + 16 * 2;
	off = (off + 3) & ~3u;
	if (valueLen < 52 || rd32(aBlock + off) != 0xFEEF04BD) { coredll_set_last_error(ERROR_RESOURCE_DATA_NOT_FOUND); return 0; }
	memcpy(_FixedFileInfo, aBlock + off, 52);
	*aBuffer = _FixedFileInfo;
	*aLen = 52;
	return 1;
}

/* CharSet.Auto: Mono hands over UTF-8 on Linux; the W form takes UTF-16 */
int VerQueryValue(const unsigned char *aBlock, const char *aSubBlock, void **aBuffer, int *aLen)
{
	return query_value(aBlock, aSubBlock != NULL && strcmp(aSubBlock, "\\") == 0, aBuffer, aLen);
}

int VerQueryValueW(const unsigned char *aBlock, const uint16_t *aSubBlock, void **aBuffer, int *aLen)
{
	return query_value(aBlock, aSubBlock != NULL && aSubBlock[0] == '\\' && aSubBlock[1] == 0, aBuffer, aLen);
}

/* ---- processes ---- */

typedef struct { uint32_t hProcess, hThread, dwProcessId, dwThreadId; } PROCESS_INFORMATION;

static int is_pe(const char *aPath)
{
	char mz[2] = {0, 0};
	FILE *f = fopen(aPath, "rb");
	if (f == NULL) return 0;
	if (fread(mz, 1, 2, f) != 2) mz[0] = 0;
	fclose(f);
	return mz[0] == 'M' && mz[1] == 'Z';
}

/* Splits a command line into arguments: blanks separate, "..." groups. */
static int split_args(char *aLine, char **aArgs, int aMax)
{
	int n = 0;
	char *p = aLine, *w;
	while (p && *p && n < aMax)
	{
		while (*p == ' ' || *p == '\t') p++;
		if (!*p) break;
		aArgs[n++] = w = p;
		while (*p && *p != ' ' && *p != '\t')
		{
			if (*p == '"') { p++; while (*p && *p != '"') *w++ = *p++; if (*p) p++; }
			else *w++ = *p++;
		}
		if (*p) p++;
		*w = 0;
	}
	return n;
}

int CreateProcessW(const uint16_t *aImageName, const uint16_t *aCmdLine, void *aProcessAttr,
	void *aThreadAttr, int aInherit, uint32_t aFlags, void *aEnv, void *aCurDir, void *aStartInfo,
	PROCESS_INFORMATION *aProcInfo)
{
	char *name = utf16_to_utf8(aImageName), *cmd = utf16_to_utf8(aCmdLine), *path, *argv[66];
	int errPipe[2], n = 0, err = 0;
	pid_t pid;
	if (name == NULL) { free(cmd); coredll_set_last_error(ERROR_INVALID_PARAMETER); return 0; }
	path = device_path(name);
	free(name);
	if (access(path, F_OK) != 0) { coredll_set_last_error(error_from_errno(errno)); free(path); free(cmd); return 0; }
	if (is_pe(path)) argv[n++] = "mono";
	argv[n++] = path;
	n += split_args(cmd, argv + n, 64 - n);
	argv[n] = NULL;
	if (pipe(errPipe) != 0) { coredll_set_last_error(ERROR_NOT_ENOUGH_MEMORY); free(path); free(cmd); return 0; }
	pid = fork();
	if (pid == 0)
	{
		close(errPipe[0]);
		/* the pipe closes on a successful exec; a failed one writes errno */
		fcntl(errPipe[1], F_SETFD, FD_CLOEXEC);
		execvp(argv[0], argv);
		err = errno;
		if (write(errPipe[1], &err, sizeof err) < 0) {}
		_exit(127);
	}
	close(errPipe[1]);
	if (pid < 0) err = errno;
	else if (read(errPipe[0], &err, sizeof err) != sizeof err) err = 0;
	close(errPipe[0]);
	free(path); free(cmd);
	if (err != 0)
	{
		if (pid > 0) waitpid(pid, NULL, 0);
		coredll_set_last_error(error_from_errno(err));
		return 0;
	}
	if (aProcInfo != NULL)
	{
		aProcInfo->hProcess = (uint32_t)pid;
		aProcInfo->hThread = (uint32_t)pid;
		aProcInfo->dwProcessId = (uint32_t)pid;
		aProcInfo->dwThreadId = (uint32_t)pid;
	}
	coredll_set_last_error(0);
	return 1;
}

uint32_t WaitForSingleObject(uint32_t aHandle, int aMilliseconds)
{
	struct timespec step = { 0, 10 * 1000 * 1000 };
	long waited = 0;
	for (;;)
	{
		int status;
		pid_t r = waitpid((pid_t)aHandle, &status, WNOHANG);
		if (r == (pid_t)aHandle) return WAIT_OBJECT_0;
		if (r < 0) { coredll_set_last_error(ERROR_INVALID_HANDLE); return WAIT_FAILED; }
		if (aMilliseconds >= 0 && waited >= aMilliseconds) return WAIT_TIMEOUT;
		nanosleep(&step, NULL);
		waited += 10;
	}
}

/* ---- messages of the errors above ---- */

static const char *message_of(int aCode)
{
	switch (aCode)
	{
	case 0: return "The operation completed successfully.";
	case ERROR_FILE_NOT_FOUND: return "The system cannot find the file specified.";
	case ERROR_PATH_NOT_FOUND: return "The system cannot find the path specified.";
	case ERROR_ACCESS_DENIED: return "Access is denied.";
	case ERROR_INVALID_HANDLE: return "The handle is invalid.";
	case ERROR_NOT_ENOUGH_MEMORY: return "Not enough storage is available to process this command.";
	case ERROR_BAD_FORMAT: return "An attempt was made to load a program with an incorrect format.";
	case ERROR_INVALID_PARAMETER: return "The parameter is incorrect.";
	case ERROR_INSUFFICIENT_BUFFER: return "The data area passed to a system call is too small.";
	case ERROR_ALREADY_EXISTS: return "Cannot create a file when that file already exists.";
	case ERROR_RESOURCE_DATA_NOT_FOUND: return "The specified image file did not contain a resource section.";
	case ERROR_RESOURCE_TYPE_NOT_FOUND: return "The specified resource type cannot be found in the image file.";
	default: return NULL;
	}
}

/* FORMAT_MESSAGE_FROM_SYSTEM only; the buffer is the caller's StringBuilder */
int FormatMessage(uint32_t aFlags, void *aSource, int aMessageId, int aLanguageId, char *aBuffer, int aSize, void *aArgs)
{
	const char *m = message_of(aMessageId);
	int n;
	if (m == NULL) { coredll_set_last_error(ERROR_MR_MID_NOT_FOUND); return 0; }
	n = (int)strlen(m);
	if (aBuffer == NULL || aSize <= n) { coredll_set_last_error(ERROR_INSUFFICIENT_BUFFER); return 0; }
	strcpy(aBuffer, m);
	return n;
}

int FormatMessageW(uint32_t aFlags, void *aSource, int aMessageId, int aLanguageId, uint16_t *aBuffer, int aSize, void *aArgs)
{
	const char *m = message_of(aMessageId);
	int n, i;
	if (m == NULL) { coredll_set_last_error(ERROR_MR_MID_NOT_FOUND); return 0; }
	n = (int)strlen(m);
	if (aBuffer == NULL || aSize <= n) { coredll_set_last_error(ERROR_INSUFFICIENT_BUFFER); return 0; }
	for (i = 0; i <= n; i++) aBuffer[i] = (unsigned char)m[i];
	return n;
}

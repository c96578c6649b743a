/* Stand-in for User32.dll, the calls of MessageBoxWithCheck: a device context handle for its text
   measuring (see gdi32), and window styles kept per window handle. */
#include <stddef.h>

#define MAX_WND 32
static void *wnd[MAX_WND];
static int style[MAX_WND];

void *GetDC(void *aWnd) { return (void *)0x1DC; }
int ReleaseDC(void *aWnd, void *aDC) { return 1; }

static int slot(void *aWnd)
{
	int i, free = -1;
	for (i = 0; i < MAX_WND; i++) {
		if (wnd[i] == aWnd) return i;
		if (wnd[i] == NULL && free < 0) free = i;
	}
	if (free < 0) free = 0;
	wnd[free] = aWnd; style[free] = 0;
	return free;
}

/* only GWL_STYLE (-16) is asked for */
int GetWindowLong(void *aWnd, int aIndex) { return style[slot(aWnd)]; }
int SetWindowLong(void *aWnd, int aIndex, int aNewLong)
{
	int i = slot(aWnd), old = style[i];
	style[i] = aNewLong;
	return old;
}

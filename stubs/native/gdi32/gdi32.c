/* Stand-in for Gdi32.dll, the text measuring of MessageBoxWithCheck: a fixed-pitch font of
   CHAR_W x CHAR_H pixels (about the 8 pt dialog font at 96 dpi); SelectObject keeps the object,
   DeleteObject frees nothing (the objects it gets are not made here). */
#include <stddef.h>

#define CHAR_W 7
#define CHAR_H 13

typedef struct { int cx, cy; } SIZE;
static void *selected;

void *SelectObject(void *aDC, void *aObject)
{
	void *old = selected;
	selected = aObject;
	return old;
}

int DeleteObject(void *aObject)
{
	return aObject != NULL;
}

/* BOOL GetTextExtentExPoint(HDC, LPCSTR, int cch, int nMaxExtent, LPINT lpnFit, LPINT alpDx, LPSIZE):
   the string comes as UTF-8; cch counts characters */
int GetTextExtentExPoint(void *aDC, const char *aText, int aCount, int aMaxExtent, int *aFit, int *aDx, SIZE *aSize)
{
	int fit = aMaxExtent / CHAR_W, i;
	if (fit > aCount) fit = aCount;
	if (aFit) *aFit = fit;
	if (aDx) for (i = 0; i < fit; i++) aDx[i] = (i + 1) * CHAR_W;
	if (aSize) { aSize->cx = aCount * CHAR_W; aSize->cy = CHAR_H; }
	return 1;
}

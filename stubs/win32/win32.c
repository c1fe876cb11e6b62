/*
 * A stand-in for the Windows libraries gdi32, user32 and dwmapi on Linux (Mono, X11).
 * It has only the functions that Magjector calls (Tool.cs) and does their work on the
 * X display: CreateDC, BitBlt and DeleteDC capture the screen; EnumWindows, EnumChildWindows,
 * GetWindowRect, IsWindowVisible, GetWindowTextLength, GetWindowInfo and WindowFromPoint
 * walk the X window tree; FindWindow finds the system tray; DwmIsCompositionEnabled and
 * DwmGetWindowAttribute answer from the same data. A window handle is the X window id.
 * The Mono config beside the program maps gdi32.dll, user32.dll and dwmapi.dll to this
 * library.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>

typedef struct { int left, top, right, bottom; } RECT;
typedef struct { int x, y; } POINT;
typedef struct {
	uint32_t cbSize;
	RECT rcWindow, rcClient;
	uint32_t dwStyle, dwExStyle, dwWindowStatus, cxWindowBorders, cyWindowBorders;
	uint16_t atomWindowType, wCreatorVersion;
} WINDOWINFO;
typedef int (*WNDENUMPROC)(intptr_t hwnd, intptr_t lParam);

/* libgdiplus (no header is installed); the HDC of a Graphics is its GpGraphics pointer */
int GdipGetDC(void *graphics, void **hdc);
int GdipReleaseDC(void *graphics, void *hdc);
int GdipCreateBitmapFromScan0(int w, int h, int stride, int format, void *scan0, void **bitmap);
int GdipDrawImageRectRectI(void *graphics, void *image, int dx, int dy, int dw, int dh,
	int sx, int sy, int sw, int sh, int unit, void *attributes, void *abort, void *data);
int GdipDisposeImage(void *image);
#define PixelFormat32bppARGB 0x26200A
#define UnitPixel 2

/* X errors (a window that is gone, say) are ignored while a call runs, then the caller's
   handler (Mono's, or Xlib's which exits) is put back. */
static XErrorHandler saved_handler;
static int ignore_error(Display *d, XErrorEvent *e) { (void)d; (void)e; return 0; }
static void quiet(void) { saved_handler = XSetErrorHandler(ignore_error); }
static void loud(void) { XSetErrorHandler(saved_handler); }

/* user32 and dwmapi share one connection, opened on first use */
static Display *shared;
static Display *display(void)
{
	if (!shared)
		shared = XOpenDisplay(NULL);
	return shared;
}

/* ---- gdi32 ---- */

/* The device (Screen.DeviceName, "Display 0" under Mono) is the X screen of $DISPLAY. */
void *CreateDC(const char *driver, const char *device, const char *output, const char *printer)
{
	(void)driver; (void)device; (void)output; (void)printer;
	return XOpenDisplay(NULL);
}

int DeleteDC(void *dc)
{
	if (!dc)
		return 0;
	XCloseDisplay(dc);
	return 1;
}

/* scales the bits of mask in pixel p to 0..255 */
static uint32_t channel(unsigned long p, unsigned long mask)
{
	unsigned long v = p & mask;
	while (mask && !(mask & 1)) {
		mask >>= 1;
		v >>= 1;
	}
	return mask ? (uint32_t)(v * 255 / mask) : 0;
}

/* Copies the screen area (sx, sy, w, h) of srcDC to (dx, dy) in the Graphics destDC. */
uint64_t BitBlt(void *destDC, int dx, int dy, int w, int h, void *srcDC, int sx, int sy, int rop)
{
	Display *dpy = srcDC;
	void *hdc = NULL;
	void *bitmap = NULL;
	(void)rop;
	if (!destDC || !dpy)
		return 0;
	/* clip to the root window, which XGetImage requires */
	int sw = DisplayWidth(dpy, DefaultScreen(dpy)), sh = DisplayHeight(dpy, DefaultScreen(dpy));
	if (sx < 0) { dx -= sx; w += sx; sx = 0; }
	if (sy < 0) { dy -= sy; h += sy; sy = 0; }
	if (sx + w > sw) w = sw - sx;
	if (sy + h > sh) h = sh - sy;
	if (w <= 0 || h <= 0)
		return 0;

	quiet();
	XImage *img = XGetImage(dpy, DefaultRootWindow(dpy), sx, sy, w, h, AllPlanes, ZPixmap);
	loud();
	if (!img)
		return 0;
	uint32_t *pixels = malloc((size_t)w * h * 4);
	if (!pixels) {
		XDestroyImage(img);
		return 0;
	}
	for (int y = 0; y < h; y++)
		for (int x = 0; x < w; x++) {
			unsigned long p = XGetPixel(img, x, y);
			pixels[y * w + x] = 0xFF000000u | channel(p, img->red_mask) << 16
				| channel(p, img->green_mask) << 8 | channel(p, img->blue_mask);
		}
	XDestroyImage(img);

	/* the Graphics is locked by GetHdc: unlock it to draw, then lock it again for ReleaseHdc */
	int ok = GdipCreateBitmapFromScan0(w, h, w * 4, PixelFormat32bppARGB, pixels, &bitmap) == 0
		&& GdipReleaseDC(destDC, destDC) == 0;
	if (ok) {
		ok = GdipDrawImageRectRectI(destDC, bitmap, dx, dy, w, h, 0, 0, w, h, UnitPixel,
			NULL, NULL, NULL) == 0;
		GdipGetDC(destDC, &hdc);
	}
	if (bitmap)
		GdipDisposeImage(bitmap);
	free(pixels);
	return ok;
}

/* ---- user32 ---- */

/* Calls back with each child of w, topmost first, and with their descendants if deep.
   Returns 0 once the callback returns 0. */
static int walk(Display *dpy, Window w, int deep, WNDENUMPROC callback, intptr_t lParam)
{
	Window root, parent, *children = NULL;
	unsigned int n = 0;
	int go = 1;
	quiet();
	Status ok = XQueryTree(dpy, w, &root, &parent, &children, &n);
	loud();
	if (!ok)
		return 1;
	/* XQueryTree lists bottom first */
	for (unsigned int i = n; go && i-- > 0;)
		go = callback((intptr_t)children[i], lParam)
			&& (!deep || walk(dpy, children[i], 1, callback, lParam));
	if (children)
		XFree(children);
	return go;
}

int EnumWindows(WNDENUMPROC callback, intptr_t lParam)
{
	Display *dpy = display();
	return dpy && walk(dpy, DefaultRootWindow(dpy), 0, callback, lParam);
}

int EnumChildWindows(intptr_t parent, WNDENUMPROC callback, intptr_t lParam)
{
	Display *dpy = display();
	return dpy && walk(dpy, (Window)parent, 1, callback, lParam);
}

/* The window's outer rectangle (border included) and inner one, in screen coordinates. */
static int window_rects(Display *dpy, Window w, RECT *outer, RECT *inner, int *viewable)
{
	XWindowAttributes a;
	Window child;
	int x, y, ok;
	quiet();
	ok = XGetWindowAttributes(dpy, w, &a)
		&& XTranslateCoordinates(dpy, w, a.root, 0, 0, &x, &y, &child);
	loud();
	if (!ok)
		return 0;
	int b = a.border_width;
	if (outer)
		*outer = (RECT){ x - b, y - b, x + a.width + b, y + a.height + b };
	if (inner)
		*inner = (RECT){ x, y, x + a.width, y + a.height };
	if (viewable)
		*viewable = a.map_state == IsViewable;
	return 1;
}

int GetWindowRect(intptr_t hwnd, RECT *rect)
{
	Display *dpy = display();
	return dpy && rect && window_rects(dpy, (Window)hwnd, rect, NULL, NULL);
}

int IsWindowVisible(intptr_t hwnd)
{
	Display *dpy = display();
	int viewable = 0;
	return dpy && window_rects(dpy, (Window)hwnd, NULL, NULL, &viewable) && viewable;
}

int GetWindowTextLength(intptr_t hwnd)
{
	Display *dpy = display();
	char *name = NULL;
	int length = 0;
	if (!dpy)
		return 0;
	quiet();
	if (XFetchName(dpy, (Window)hwnd, &name) && name) {
		length = (int)strlen(name);
		XFree(name);
	}
	loud();
	return length;
}

/* Only the rectangles; the styles stay 0. */
int GetWindowInfo(intptr_t hwnd, WINDOWINFO *info)
{
	Display *dpy = display();
	return dpy && info && window_rects(dpy, (Window)hwnd, &info->rcWindow, &info->rcClient, NULL);
}

static int contains(RECT r, POINT p)
{
	return r.left <= p.x && p.x < r.right && r.top <= p.y && p.y < r.bottom;
}

/* The topmost viewable child of w that holds p, or 0. */
static Window child_at(Display *dpy, Window w, POINT p, RECT *rect)
{
	Window root, parent, *children = NULL, found = 0;
	unsigned int n = 0;
	int viewable;
	quiet();
	Status ok = XQueryTree(dpy, w, &root, &parent, &children, &n);
	loud();
	for (unsigned int i = n; ok && !found && i-- > 0;)
		if (window_rects(dpy, children[i], rect, NULL, &viewable) && viewable && contains(*rect, p))
			found = children[i];
	if (children)
		XFree(children);
	return found;
}

/* The topmost viewable top-level window at the point, or the deepest child there that is
   smaller than its parent: a child that fills its parent (Mono's client window inside a
   form's window) stands for the same window, as on Windows. */
intptr_t WindowFromPoint(POINT p)
{
	Display *dpy = display();
	RECT r, cr;
	if (!dpy)
		return 0;
	Window w = child_at(dpy, DefaultRootWindow(dpy), p, &r), c = w;
	while (w && (c = child_at(dpy, c, p, &cr)))
		if (memcmp(&cr, &r, sizeof r) != 0) {
			w = c;
			r = cr;
		}
	return (intptr_t)w;
}

/* Only the taskbar ("Shell_TrayWnd"): the system tray, when a tray manager holds the
   _NET_SYSTEM_TRAY_S0 selection. */
intptr_t FindWindowA(const char *className, const char *windowName)
{
	Display *dpy = display();
	(void)windowName;
	if (!dpy || !className || strcmp(className, "Shell_TrayWnd") != 0)
		return 0;
	return (intptr_t)XGetSelectionOwner(dpy, XInternAtom(dpy, "_NET_SYSTEM_TRAY_S0", False));
}

/* ---- dwmapi ---- */

/* Composition is on when a compositing manager holds the _NET_WM_CM_S0 selection. */
int DwmIsCompositionEnabled(int *enabled)
{
	Display *dpy = display();
	if (!enabled)
		return (int)0x80070057; /* E_INVALIDARG */
	*enabled = dpy && XGetSelectionOwner(dpy, XInternAtom(dpy, "_NET_WM_CM_S0", False)) != None;
	return 0;
}

/* Only DWMWA_EXTENDED_FRAME_BOUNDS (9): the window's frame rectangle. */
int DwmGetWindowAttribute(intptr_t hwnd, uint32_t attribute, RECT *rect, int size)
{
	Display *dpy = display();
	if (attribute != 9 || !rect || size < (int)sizeof(RECT))
		return (int)0x80070057; /* E_INVALIDARG */
	return dpy && window_rects(dpy, (Window)hwnd, rect, NULL, NULL) ? 0 : (int)0x80004005; /* E_FAIL */
}

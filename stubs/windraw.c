/*
 * Stand-in for the two Windows drawing calls that src/Mavis.cs imports from User32.dll and
 * gdi32.dll, GetDC and SetDIBitsToDevice, which Mono does not have. It draws with Xlib: under
 * Mono's Windows Forms on X11 a control's Handle is its X window. Mono loads it for "User32.dll"
 * and "gdi32.dll" through the <dllmap> entries in src/App.config.
 */
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#pragma pack(push, 1)
typedef struct {
	uint32_t biSize;
	int32_t biWidth;
	int32_t biHeight;
	int16_t biPlanes;
	int16_t biBitCount;
	uint32_t biCompression;
	uint32_t biSizeImage;
	int32_t biXPelsPerMeter;
	int32_t biYPelsPerMeter;
	uint32_t biClrUsed;
	uint32_t biClrImportant;
} BITMAPINFOHEADER;
#pragma pack(pop)

/* Our own connection, opened once from DISPLAY; the live frames come from the camera's thread. */
static Display *display;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

/* The window itself stands for its device context. */
void *GetDC(void *hWnd)
{
	return hWnd;
}

/*
 * What was drawn into a window is shown by a child window of the drawn size and place whose
 * background is the drawing, so that the server itself repaints it whenever it is uncovered, as
 * a menu closes over it.
 */
typedef struct {
	Window parent, window;
	Pixmap pixmap;
	int x, y, width, height;
} canvas;

#define CANVASES 8
static canvas canvases[CANVASES];
static int next_canvas;

static canvas *canvas_for(Window parent, int depth, int x, int y, int width, int height)
{
	canvas *c = NULL;
	int i;

	for (i = 0; i < CANVASES; i++)
		if (canvases[i].parent == parent)
			c = &canvases[i];
	if (!c) {
		c = &canvases[next_canvas];
		next_canvas = (next_canvas + 1) % CANVASES;
		if (c->pixmap)
			XFreePixmap(display, c->pixmap);
		memset(c, 0, sizeof *c);
		c->parent = parent;
		c->window = XCreateSimpleWindow(display, parent, x, y, width, height, 0, 0, 0);
		XMapWindow(display, c->window);
	}
	if (c->width != width || c->height != height) {
		if (c->pixmap)
			XFreePixmap(display, c->pixmap);
		c->pixmap = XCreatePixmap(display, parent, width, height, depth);
		XSetWindowBackgroundPixmap(display, c->window, c->pixmap);
	}
	if (c->x != x || c->y != y || c->width != width || c->height != height)
		XMoveResizeWindow(display, c->window, x, y, width, height);
	c->x = x;
	c->y = y;
	c->width = width;
	c->height = height;
	return c;
}

/* An 8-bit colour value scaled into the bits of a TrueColor mask. */
static unsigned long channel(unsigned char value, unsigned long mask)
{
	int shift = 0;
	if (!mask)
		return 0;
	while (!((mask >> shift) & 1))
		shift++;
	return ((unsigned long)value * (mask >> shift) / 255) << shift;
}

/*
 * Draws dwWidth x cScanLines pixels of an 8-bit DIB, rows padded to 4 bytes (top-down when
 * biHeight is negative), at (XDest, YDest) of the window, each pixel mapped through the palette
 * that follows the header. Returns the number of lines drawn, 0 when it draws nothing.
 */
int SetDIBitsToDevice(void *hdc, int XDest, int YDest, int dwWidth, int dwHeight, int XSrc, int YSrc,
	int uStartScan, int cScanLines, const unsigned char *lpvBits, const unsigned char *lpbmi, int fuColorUse)
{
	const BITMAPINFOHEADER *header = (const BITMAPINFOHEADER *)lpbmi;
	const unsigned char *palette;
	int height, stride, width, lines, x, y;
	unsigned long pixels[256];
	XWindowAttributes attributes;
	XImage *image;
	canvas *target;
	GC gc;

	(void)dwHeight;
	(void)uStartScan;
	(void)fuColorUse;
	if (!hdc || !lpvBits || !header || header->biBitCount != 8)
		return 0;
	height = header->biHeight < 0 ? -header->biHeight : header->biHeight;
	stride = (header->biWidth + 3) & ~3;
	width = dwWidth < header->biWidth - XSrc ? dwWidth : header->biWidth - XSrc;
	lines = cScanLines < height - YSrc ? cScanLines : height - YSrc;
	if (width <= 0 || lines <= 0)
		return 0;

	pthread_mutex_lock(&lock);
	if (!display)
		display = XOpenDisplay(NULL);
	if (!display || !XGetWindowAttributes(display, (Window)hdc, &attributes)
		|| attributes.visual->class != TrueColor) {
		pthread_mutex_unlock(&lock);
		return 0;
	}
	palette = lpbmi + header->biSize;
	for (x = 0; x < 256; x++)
		pixels[x] = channel(palette[4 * x + 2], attributes.visual->red_mask)
			| channel(palette[4 * x + 1], attributes.visual->green_mask)
			| channel(palette[4 * x], attributes.visual->blue_mask);

	image = XCreateImage(display, attributes.visual, attributes.depth, ZPixmap, 0, NULL, width, lines, 32, 0);
	image->data = malloc((size_t)image->bytes_per_line * lines);
	for (y = 0; y < lines; y++) {
		int row = header->biHeight < 0 ? YSrc + y : height - 1 - YSrc - y;
		const unsigned char *source = lpvBits + (size_t)row * stride + XSrc;
		if (image->bits_per_pixel == 32 && image->byte_order == LSBFirst) {
			uint32_t *pixel_row = (uint32_t *)(image->data + (size_t)y * image->bytes_per_line);
			for (x = 0; x < width; x++)
				pixel_row[x] = pixels[source[x]];
		} else {
			for (x = 0; x < width; x++)
				XPutPixel(image, x, y, pixels[source[x]]);
		}
	}
	target = canvas_for((Window)hdc, attributes.depth, XDest, YDest, width, lines);
	gc = XCreateGC(display, target->pixmap, 0, NULL);
	XPutImage(display, target->pixmap, gc, image, 0, 0, 0, 0, width, lines);
	XFreeGC(display, gc);
	XDestroyImage(image);
	XClearWindow(display, target->window);
	XFlush(display);
	pthread_mutex_unlock(&lock);
	return lines;
}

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

static int open_display(void)
{
	if (!display)
		display = XOpenDisplay(NULL);
	return display != NULL;
}

/*
 * The window itself stands for its device context. Its backing store is asked for, so that what
 * is drawn stays when a menu over it closes, as it does on Windows.
 */
void *GetDC(void *hWnd)
{
	XSetWindowAttributes attributes;

	attributes.backing_store = Always;
	pthread_mutex_lock(&lock);
	if (hWnd && open_display()) {
		XChangeWindowAttributes(display, (Window)hWnd, CWBackingStore, &attributes);
		XFlush(display);
	}
	pthread_mutex_unlock(&lock);
	return hWnd;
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
 * that follows the header. Returns the number of lines drawn.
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
	if (!open_display() || !XGetWindowAttributes(display, (Window)hdc, &attributes)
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
			uint32_t *target = (uint32_t *)(image->data + (size_t)y * image->bytes_per_line);
			for (x = 0; x < width; x++)
				target[x] = pixels[source[x]];
		} else {
			for (x = 0; x < width; x++)
				XPutPixel(image, x, y, pixels[source[x]]);
		}
	}
	gc = XCreateGC(display, (Window)hdc, 0, NULL);
	XPutImage(display, (Window)hdc, gc, image, 0, 0, XDest, YDest, width, lines);
	XFreeGC(display, gc);
	XDestroyImage(image);
	XFlush(display);
	pthread_mutex_unlock(&lock);
	return lines;
}

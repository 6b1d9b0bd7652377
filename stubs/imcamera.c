/*
 * Stand-in for the camera driver library IMCAMERA.DLL that src/Mavis.cs imports. No camera can be
 * had here, so this library plays one: it keeps the settings the program sends and computes the
 * frames, moving with a frame counter, or a fixed test pattern. Written from the callers in src/
 * and the comments in src/Mavis.cs, with only the IMC_ functions that src/ calls. Mono loads it for
 * "IMCAMERA.DLL" through the <dllmap> in src/App.config.
 *
 * IMCAMERA_CAMERAS sets how many cameras there are (1 when unset).
 */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define MAX_CAMERAS 10
#define FULL_WIDTH 640
#define FULL_HEIGHT 480

/* The codes of src/Mavis.cs that this library returns. */
#define ERROR_SUCCESSFUL 0
#define ERROR_NO_CAMERA -1
#define ERROR_INVALID_IDX -2
#define ERROR_CAMERA_CREATE -5
#define ERROR_INVALID_FRAMERATE -7
#define ERROR_SIZE_AOISET -11
#define ERROR_POSITION_AOISET -12
#define ERROR_INVALID_CAMERA -21
#define ERROR_ACQUISITION_BUSY -22
#define ERROR_THREAD_CREATE -23
#define ERROR_BITMAPFILE_CREATE -26
#define ERROR_BITMAPFILE_WRITE -27
#define ERROR_INVALID_FILENAME -28
#define ERROR_INVALID_VALUE -29
#define ERROR_INVALID_PORT -33
#define ERROR_INVALID_SOURCE_SIGNAL -34
#define ERROR_NOT_USERSET_MODE -36

#define USER_SET_SIGNAL 3

/* The ranges that the Shutter / Gain / Brightness dialog (src/dlgAdjust.cs) offers. */
#define SHUTTER_MIN 1
#define SHUTTER_MAX 1000
#define GAIN_MAX 1023
#define BRIGHTNESS_MAX 255

#pragma pack(push, 1)
typedef struct {
	int64_t LastErrorCode;
	char DeviceName[255];
	int8_t bReserved;
	int64_t m_UniqueID;
	void *pCamera;
} IMC_DEVICE_LIST;

typedef struct {
	int64_t numDevices;
	IMC_DEVICE_LIST deviceList[3];
} IMC_DEVICE_DATA;

typedef struct {
	int32_t start_x, start_y, width, height;
} IMC_AOI_RECT_AREA;
#pragma pack(pop)

typedef void (*frame_callback)(unsigned char *frame);

/* A camera's settings: they last as long as the process, not a handle. */
typedef struct {
	uint64_t frame_rate;
	int mirror, test_image;
	IMC_AOI_RECT_AREA area;
	unsigned frame_count;
	int32_t shutter, gain, brightness;
	int32_t lut_on, lut[256];
	int32_t trigger_on, trigger_source, trigger_mode;
	int32_t output_signal[4], output_level[4];
	struct { int32_t on, polarity, delay, duration; } strobe[4];
	int32_t duration_time_base, delay_time_base;
} camera;

/* One open handle to a camera: its last frame and its live thread. */
typedef struct handle {
	camera *cam;
	unsigned char frame[FULL_WIDTH * FULL_HEIGHT];
	pthread_t live_thread;
	int live;
	volatile int stop;
	frame_callback callback;
	struct handle *next;
} handle;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static camera cameras[MAX_CAMERAS];
static int cameras_ready;
static handle *handles;

static int camera_count(void)
{
	const char *setting = getenv("IMCAMERA_CAMERAS");
	int count = setting ? atoi(setting) : 1;
	return count < 0 ? 0 : count > MAX_CAMERAS ? MAX_CAMERAS : count;
}

static void set_up_cameras(void)
{
	int i, j;
	for (i = 0; i < MAX_CAMERAS; i++) {
		camera *c = &cameras[i];
		memset(c, 0, sizeof *c);
		c->frame_rate = 4;
		c->area.width = FULL_WIDTH;
		c->area.height = FULL_HEIGHT;
		c->shutter = 100;
		c->gain = 256;
		c->brightness = 128;
		for (j = 0; j < 256; j++)
			c->lut[j] = j;
		c->output_signal[0] = 0;
		c->output_signal[1] = 1;
		c->output_signal[2] = 3;
		c->output_signal[3] = 4;
		for (j = 0; j < 4; j++)
			c->strobe[j].duration = 100;
		c->duration_time_base = 1;
		c->delay_time_base = 1;
	}
	cameras_ready = 1;
}

/* The open handle h, or NULL for zero or an unknown handle. */
static handle *find(void *h)
{
	handle *found;
	pthread_mutex_lock(&lock);
	for (found = handles; found && found != h; found = found->next)
		;
	pthread_mutex_unlock(&lock);
	return found;
}

#define CAMERA(h) \
	handle *hd = find(h); \
	camera *c; \
	if (!hd) \
		return ERROR_INVALID_CAMERA; \
	c = hd->cam; \
	(void)c;

static int row_bytes(int width)
{
	return (width + 3) & ~3;
}

/* Computes the next frame of the camera's area into the handle, rows padded to 4 bytes. */
static void take_frame(handle *hd)
{
	camera *c = hd->cam;
	IMC_AOI_RECT_AREA a = c->area;
	unsigned n = c->frame_count++;
	int stride = row_bytes(a.width), x, y;

	for (y = 0; y < a.height; y++) {
		unsigned char *row = hd->frame + y * stride;
		int py = a.start_y + y;
		for (x = 0; x < a.width; x++) {
			int px = a.start_x + x;
			if (c->mirror)
				px = FULL_WIDTH - 1 - px;
			if (c->test_image)
				row[x] = ((px / 80 + py / 60) & 1) ? 255 - px * 255 / (FULL_WIDTH - 1) : py * 255 / (FULL_HEIGHT - 1);
			else if (px < 64 && py < 48)
				row[x] = 255;
			else
				row[x] = (unsigned char)(px + py + 4 * n);
		}
		memset(row + a.width, 0, stride - a.width);
	}
}

static void *live_loop(void *arg)
{
	handle *hd = arg;
	uint64_t rate = hd->cam->frame_rate;
	long fps = rate == 10 ? 100 : rate == 5 ? 60 : 30;
	struct timespec pause = { 0, 1000000000L / fps };

	while (!hd->stop) {
		take_frame(hd);
		hd->callback(hd->frame);
		nanosleep(&pause, NULL);
	}
	return NULL;
}

static void stop_live(handle *hd)
{
	if (hd->live) {
		hd->stop = 1;
		pthread_join(hd->live_thread, NULL);
		hd->live = 0;
	}
}

short IMC_Camera_Scan(IMC_DEVICE_DATA *list)
{
	int count = camera_count(), i;

	memset(list, 0, sizeof *list);
	list->numDevices = count;
	if (count == 0)
		return ERROR_NO_CAMERA;
	for (i = 0; i < count && i < 3; i++) {
		snprintf(list->deviceList[i].DeviceName, sizeof list->deviceList[i].DeviceName, "Camera #%d", i);
		list->deviceList[i].m_UniqueID = 0x1000 + i;
		list->deviceList[i].pCamera = &cameras[i];
	}
	return ERROR_SUCCESSFUL;
}

short IMC_Camera_Init(int32_t camera_idx, void **pHandle)
{
	handle *hd;

	if (camera_idx < 0 || camera_idx >= camera_count())
		return ERROR_INVALID_IDX;
	hd = calloc(1, sizeof *hd);
	if (!hd)
		return ERROR_CAMERA_CREATE;
	pthread_mutex_lock(&lock);
	if (!cameras_ready)
		set_up_cameras();
	hd->cam = &cameras[camera_idx];
	hd->next = handles;
	handles = hd;
	pthread_mutex_unlock(&lock);
	*pHandle = hd;
	return ERROR_SUCCESSFUL;
}

short IMC_Camera_Close(void *h)
{
	handle **link;
	handle *hd = NULL;

	pthread_mutex_lock(&lock);
	for (link = &handles; *link; link = &(*link)->next)
		if (*link == h) {
			hd = *link;
			*link = hd->next;
			break;
		}
	pthread_mutex_unlock(&lock);
	if (!hd)
		return ERROR_INVALID_CAMERA;
	stop_live(hd);
	free(hd);
	return ERROR_SUCCESSFUL;
}

/* Takes the driver codes 4, 5 and 10 (30, 60 and 100 frames a second) and the whole frame. */
short IMC_FrameRate_Set(void *h, uint64_t FrameRate, int32_t bMirror)
{
	CAMERA(h)
	if (FrameRate != 4 && FrameRate != 5 && FrameRate != 10)
		return ERROR_INVALID_FRAMERATE;
	c->frame_rate = FrameRate;
	c->mirror = bMirror != 0;
	c->area.start_x = 0;
	c->area.start_y = 0;
	c->area.width = FULL_WIDTH;
	c->area.height = FULL_HEIGHT;
	return ERROR_SUCCESSFUL;
}

short IMC_AOI_Configure(void *h, IMC_AOI_RECT_AREA *area)
{
	CAMERA(h)
	if (area->width <= 0 || area->height <= 0 || area->width > FULL_WIDTH || area->height > FULL_HEIGHT)
		return ERROR_SIZE_AOISET;
	if (area->start_x < 0 || area->start_y < 0
		|| area->start_x + area->width > FULL_WIDTH || area->start_y + area->height > FULL_HEIGHT)
		return ERROR_POSITION_AOISET;
	c->area = *area;
	return ERROR_SUCCESSFUL;
}

short IMC_ImageAcquisition_Start(void *h)
{
	CAMERA(h)
	return ERROR_SUCCESSFUL;
}

short IMC_ImageAcquisition_Stop(void *h)
{
	CAMERA(h)
	return ERROR_SUCCESSFUL;
}

short IMC_Image_Acquire(void *h, unsigned char **ppData)
{
	CAMERA(h)
	take_frame(hd);
	*ppData = hd->frame;
	return ERROR_SUCCESSFUL;
}

short IMC_AcquisitionFrame_Copy(void *h, unsigned char *pData)
{
	CAMERA(h)
	if (!pData)
		return ERROR_INVALID_VALUE;
	memcpy(pData, hd->frame, row_bytes(c->area.width) * c->area.height);
	return ERROR_SUCCESSFUL;
}

static void put16(unsigned char *p, unsigned v)
{
	p[0] = v & 0xff;
	p[1] = (v >> 8) & 0xff;
}

static void put32(unsigned char *p, uint32_t v)
{
	put16(p, v & 0xffff);
	put16(p + 2, v >> 16);
}

/* Takes a frame and writes it as an 8-bit bitmap, bottom-up, with a 256-entry grey palette. */
short IMC_AcquisitionFrame_Save(void *h, const char *strFileName)
{
	unsigned char head[14 + 40 + 1024] = { 0 };
	int stride, y, ok, i;
	FILE *file;
	CAMERA(h)

	if (!strFileName || !*strFileName)
		return ERROR_INVALID_FILENAME;
	take_frame(hd);
	stride = row_bytes(c->area.width);
	head[0] = 'B';
	head[1] = 'M';
	put32(head + 2, sizeof head + stride * c->area.height);
	put32(head + 10, sizeof head);
	put32(head + 14, 40);
	put32(head + 18, c->area.width);
	put32(head + 22, c->area.height);
	put16(head + 26, 1);
	put16(head + 28, 8);
	put32(head + 34, stride * c->area.height);
	put32(head + 46, 256);
	for (i = 0; i < 256; i++)
		head[54 + 4 * i] = head[55 + 4 * i] = head[56 + 4 * i] = i;

	file = fopen(strFileName, "wb");
	if (!file)
		return ERROR_BITMAPFILE_CREATE;
	ok = fwrite(head, sizeof head, 1, file) == 1;
	for (y = c->area.height - 1; ok && y >= 0; y--)
		ok = fwrite(hd->frame + y * stride, stride, 1, file) == 1;
	if (fclose(file) != 0)
		ok = 0;
	return ok ? ERROR_SUCCESSFUL : ERROR_BITMAPFILE_WRITE;
}

/* Calls cbf with each new frame, at the rate set last, until IMC_LiveAcquisition_Stop. */
short IMC_Live_Acquire(void *h, frame_callback cbf)
{
	CAMERA(h)
	if (hd->live)
		return ERROR_ACQUISITION_BUSY;
	hd->callback = cbf;
	hd->stop = 0;
	if (pthread_create(&hd->live_thread, NULL, live_loop, hd) != 0)
		return ERROR_THREAD_CREATE;
	hd->live = 1;
	return ERROR_SUCCESSFUL;
}

short IMC_LiveAcquisition_Stop(void *h)
{
	CAMERA(h)
	stop_live(hd);
	return ERROR_SUCCESSFUL;
}

short IMC_TestImage_Enable(void *h)
{
	CAMERA(h)
	c->test_image = 1;
	return ERROR_SUCCESSFUL;
}

short IMC_TestImage_Disable(void *h)
{
	CAMERA(h)
	c->test_image = 0;
	return ERROR_SUCCESSFUL;
}

short IMC_Shutter_Get(void *h, int32_t *pShutterValue)
{
	CAMERA(h)
	*pShutterValue = c->shutter;
	return ERROR_SUCCESSFUL;
}

short IMC_Shutter_Set(void *h, int32_t ShutterValue)
{
	CAMERA(h)
	if (ShutterValue < SHUTTER_MIN || ShutterValue > SHUTTER_MAX)
		return ERROR_INVALID_VALUE;
	c->shutter = ShutterValue;
	return ERROR_SUCCESSFUL;
}

short IMC_Gain_Get(void *h, int32_t *pGainValue)
{
	CAMERA(h)
	*pGainValue = c->gain;
	return ERROR_SUCCESSFUL;
}

short IMC_Gain_Set(void *h, int32_t GainValue)
{
	CAMERA(h)
	if (GainValue < 0 || GainValue > GAIN_MAX)
		return ERROR_INVALID_VALUE;
	c->gain = GainValue;
	return ERROR_SUCCESSFUL;
}

short IMC_Brightness_Get(void *h, int32_t *pBrightnessValue)
{
	CAMERA(h)
	*pBrightnessValue = c->brightness;
	return ERROR_SUCCESSFUL;
}

short IMC_Brightness_Set(void *h, int32_t BrightnessValue)
{
	CAMERA(h)
	if (BrightnessValue < 0 || BrightnessValue > BRIGHTNESS_MAX)
		return ERROR_INVALID_VALUE;
	c->brightness = BrightnessValue;
	return ERROR_SUCCESSFUL;
}

/* Byte n holds the signal of output port n. */
short IMC_OutputPort_Status(void *h, uint64_t *pOutputStatus)
{
	int port;
	CAMERA(h)
	*pOutputStatus = 0;
	for (port = 0; port < 4; port++)
		*pOutputStatus |= (uint64_t)(c->output_signal[port] & 0xff) << (8 * port);
	return ERROR_SUCCESSFUL;
}

short IMC_OutputPort_Configure(void *h, int32_t Output_Port, int32_t Source_Signal)
{
	CAMERA(h)
	if (Output_Port < 0 || Output_Port > 3)
		return ERROR_INVALID_PORT;
	if (Source_Signal != 0 && Source_Signal != 1 && Source_Signal != USER_SET_SIGNAL && Source_Signal != 4)
		return ERROR_INVALID_SOURCE_SIGNAL;
	c->output_signal[Output_Port] = Source_Signal;
	return ERROR_SUCCESSFUL;
}

short IMC_OutputPort_Write(void *h, int32_t Output_Port, int32_t bValue)
{
	CAMERA(h)
	if (Output_Port < 0 || Output_Port > 3)
		return ERROR_INVALID_PORT;
	if (c->output_signal[Output_Port] != USER_SET_SIGNAL)
		return ERROR_NOT_USERSET_MODE;
	c->output_level[Output_Port] = bValue != 0;
	return ERROR_SUCCESSFUL;
}

/* Input port n reads the level last written to output port n, as if wired back. */
short IMC_InputPort_Read(void *h, int32_t Input_Port, int32_t *pValue)
{
	CAMERA(h)
	if (Input_Port < 0 || Input_Port > 1)
		return ERROR_INVALID_PORT;
	*pValue = c->output_level[Input_Port];
	return ERROR_SUCCESSFUL;
}

short IMC_InputPort_ReadAll(void *h, uint64_t *pValue)
{
	CAMERA(h)
	*pValue = (uint64_t)c->output_level[0] | (uint64_t)c->output_level[1] << 1;
	return ERROR_SUCCESSFUL;
}

short IMC_LUT_Read(void *h, int32_t *pStartAddr)
{
	CAMERA(h)
	memcpy(pStartAddr, c->lut, sizeof c->lut);
	return ERROR_SUCCESSFUL;
}

short IMC_LUT_Write(void *h, const int32_t *pStartAddr)
{
	CAMERA(h)
	memcpy(c->lut, pStartAddr, sizeof c->lut);
	return ERROR_SUCCESSFUL;
}

short IMC_LUT_ReadStatus(void *h, int32_t *pStatus)
{
	CAMERA(h)
	*pStatus = c->lut_on;
	return ERROR_SUCCESSFUL;
}

short IMC_LUT_SetStatus(void *h, int32_t status)
{
	CAMERA(h)
	c->lut_on = status != 0;
	return ERROR_SUCCESSFUL;
}

short IMC_Trigger_Enable(void *h, int32_t iTrigSource, int32_t iExpMode)
{
	CAMERA(h)
	c->trigger_source = iTrigSource;
	c->trigger_mode = iExpMode;
	c->trigger_on = 1;
	return ERROR_SUCCESSFUL;
}

short IMC_Trigger_Disable(void *h)
{
	CAMERA(h)
	c->trigger_on = 0;
	return ERROR_SUCCESSFUL;
}

short IMC_Trigger_ReadConfiguration(void *h, int32_t *pStatus, int32_t *iTrigSource, int32_t *iExpMode)
{
	CAMERA(h)
	*pStatus = c->trigger_on;
	*iTrigSource = c->trigger_source;
	*iExpMode = c->trigger_mode;
	return ERROR_SUCCESSFUL;
}

short IMC_StrobeTimeBase_ReadConfiguration(void *h, int32_t *pDurationTime, int32_t *pDelayTime)
{
	CAMERA(h)
	*pDurationTime = c->duration_time_base;
	*pDelayTime = c->delay_time_base;
	return ERROR_SUCCESSFUL;
}

short IMC_StrobeTimeBase_SetDurationTime(void *h, int32_t Value)
{
	CAMERA(h)
	c->duration_time_base = Value;
	return ERROR_SUCCESSFUL;
}

short IMC_StrobeControl_ReadConfiguration(void *h, int32_t sStrobeIndex, int32_t *pOnOff, int32_t *pPolarity,
	int32_t *pDelay, int32_t *pDuration)
{
	CAMERA(h)
	if (sStrobeIndex < 0 || sStrobeIndex > 3)
		return ERROR_INVALID_VALUE;
	*pOnOff = c->strobe[sStrobeIndex].on;
	*pPolarity = c->strobe[sStrobeIndex].polarity;
	*pDelay = c->strobe[sStrobeIndex].delay;
	*pDuration = c->strobe[sStrobeIndex].duration;
	return ERROR_SUCCESSFUL;
}

short IMC_StrobeControl_SetConfiguration(void *h, int32_t sStrobeIndex, int32_t bOnOff, int32_t bPolarity,
	int32_t lDelay, int32_t lDuration)
{
	CAMERA(h)
	if (sStrobeIndex < 0 || sStrobeIndex > 3)
		return ERROR_INVALID_VALUE;
	c->strobe[sStrobeIndex].on = bOnOff != 0;
	c->strobe[sStrobeIndex].polarity = bPolarity != 0;
	c->strobe[sStrobeIndex].delay = lDelay;
	c->strobe[sStrobeIndex].duration = lDuration;
	return ERROR_SUCCESSFUL;
}

/*
 * Stand-in for the signature pad and its native STUTabletCore.dll, built as libSTUTabletCore.so.
 * It simulates one attached pad with the functions that STUTabletControl calls, cdecl. The pen
 * input is read from the text file named by STU_PEN_SAMPLES, one sample a line:
 * raw x, raw y, pressure, time.
 */
#include <stdio.h>
#include <stdlib.h>

typedef struct { int got_capabilities, max_x, max_y, max_press, lcd_width, lcd_height; } CAPS;
typedef struct { int x, y, press, sw, time; } PEN;
typedef struct { int width, colour; } PENPROPS;
typedef struct { int vendorid, productid, uid; } WACOMTABLET;
typedef int (*PenCallback)(PEN);

#define VENDOR_ID 0x0F11
#define PRODUCT_ID 0x00A5
#define MAX_TABLETS 10

static const CAPS pad_caps = { 1, 10000, 6000, 1023, 800, 480 };
static unsigned long long pad_uid = 0x5A5A000012345678ULL;
static int connected, capturing, zero_pressure, timecount, area_set, inking_mode;
static unsigned int area[4];
static PENPROPS pen_props = { 1, 0x0000 };
static unsigned int backlight = 2, clear_colour = 0xFFFF;
static WACOMTABLET tablets[MAX_TABLETS];

const char *GetModelNumber(void) { return "STUB-PAD-100"; }

int ConnectByUid(void *h, int port, int device_id, unsigned long long uid)
{
    if ((device_id != 0 && device_id != PRODUCT_ID) || (uid != 0 && uid != pad_uid))
        return 0;
    connected = 1;
    return 1;
}

int isConnected(void) { return connected; }

int Disconnect(void)
{
    capturing = 0;
    connected = 0;
    return 0;
}

CAPS GetCapabilities(void)
{
    CAPS none = { 0 };
    return connected ? pad_caps : none;
}

WACOMTABLET *listDevices(void *h, int port, int device_id)
{
    int i;
    for (i = 0; i < MAX_TABLETS; i++)
        tablets[i].vendorid = tablets[i].productid = tablets[i].uid = 0;
    if (device_id == 0 || device_id == PRODUCT_ID) {
        tablets[0].vendorid = VENDOR_ID;
        tablets[0].productid = PRODUCT_ID;
        tablets[0].uid = (int)(pad_uid & 0xFFFFFFFF);
    }
    return tablets;
}

unsigned long long GetUID(void) { return pad_uid; }

void SetUID(const unsigned char *uid)
{
    pad_uid = (pad_uid & 0xFFFFFFFF00000000ULL) | ((unsigned long long)uid[0] << 24)
        | ((unsigned long long)uid[1] << 16) | ((unsigned long long)uid[2] << 8) | uid[3];
}

int ClearScreen(void) { return connected; }

int SetClearScreenColour(unsigned int colour)
{
    clear_colour = colour;
    return connected;
}

unsigned int GetClearScreenColour(void) { return clear_colour; }

int SetPenProperties(unsigned int width, unsigned int colour)
{
    pen_props.width = (int)width;
    pen_props.colour = (int)colour;
    return connected;
}

PENPROPS GetPenProperties(void) { return pen_props; }

int SetBacklightBrightness(unsigned int brightness)
{
    backlight = brightness;
    return connected;
}

unsigned int GetBacklightBrightness(void) { return backlight; }

int setImage(const char *path)
{
    FILE *f = fopen(path, "rb");
    int ok = 0;
    if (f != NULL) {
        ok = fgetc(f) != EOF;
        fclose(f);
    }
    return ok;
}

int setnoZImage(int len, const unsigned char *data) { return len > 0; }

int setInkingMode(int mode)
{
    inking_mode = mode;
    return connected;
}

int enableTimecount(int *error)
{
    timecount = 1;
    return connected;
}

int disableTimecount(int *error)
{
    timecount = 0;
    return connected;
}

int setHandwritingArea(unsigned int leftx, unsigned int lefty, unsigned int rightx, unsigned int righty)
{
    area[0] = leftx;
    area[1] = lefty;
    area[2] = rightx;
    area[3] = righty;
    area_set = 1;
    return connected;
}

int BeginCapture(int zeroPressure, unsigned int sessionid, int *error)
{
    if (!connected)
        return 0;
    capturing = 1;
    zero_pressure = zeroPressure;
    return 1;
}

int EndCapture(int *error)
{
    capturing = 0;
    return 1;
}

int IsEncrypted(void) { return 0; }

/* Replays the pad's pen input through cb, as the pad reports it, before returning. */
void onCDllCallback(PenCallback cb)
{
    const char *name = getenv("STU_PEN_SAMPLES");
    FILE *f;
    PEN pen;
    if (cb == NULL || !capturing || name == NULL || (f = fopen(name, "r")) == NULL)
        return;
    while (fscanf(f, "%d %d %d %d", &pen.x, &pen.y, &pen.press, &pen.time) == 4) {
        if (pen.press == 0 && !zero_pressure)
            continue;
        if (area_set && ((unsigned int)pen.x < area[0] || (unsigned int)pen.x > area[2]
                || (unsigned int)pen.y < area[1] || (unsigned int)pen.y > area[3]))
            continue;
        pen.sw = pen.press > 0;
        if (!timecount)
            pen.time = 0;
        cb(pen);
    }
    fclose(f);
}

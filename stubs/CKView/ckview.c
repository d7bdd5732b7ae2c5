/* Stand-in for the native renderer CKView.dll (and for user32's MessageBeep, which the viewer
 * also imports): it keeps the viewer's scale, offsets and rectangles, and draws a test page
 * as the current image into the viewer's X11 window, scaled by M/N and shifted by the offsets.
 * Only the exports that the viewer calls are written. Built as libCKView.so by VRSUI.csproj. */
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <stdio.h>
#include <stdlib.h>

#define PAGE_W 1700 /* a letter page at 200 dpi */
#define PAGE_H 2200

static Display *dpy;
static Window win;
static void *hdc;
static long offX, offY, horzN = 1, horzM = 1, vertN = 1, vertM = 1;
static int fitWidth, fitHeight;
static long destT, destL, destB, destR, srcT, srcL, srcB, srcR;
static int imgW, imgH;

long InitializeCKView(void) { if (!dpy) dpy = XOpenDisplay(NULL); return dpy != NULL; }
long TerminateCKView(void) { if (dpy) XCloseDisplay(dpy); dpy = NULL; return 1; }
long Set_hDC(void *h) { hdc = h; return 1; }
long Set_hWnd(void *h) { win = (Window)h; return 1; }
long Set_OffsetX(int v) { offX = v; return 1; }
long Set_OffsetY(int v) { offY = v; return 1; }
long Set_FitWidth(int v) { fitWidth = v; return 1; }
long Set_FitHeight(int v) { fitHeight = v; return 1; }
long Set_HorzScaleN(int v) { if (v > 0) horzN = v; return 1; }
long Set_HorzScaleM(int v) { if (v > 0) horzM = v; return 1; }
long Set_VertScaleN(int v) { if (v > 0) vertN = v; return 1; }
long Set_VertScaleM(int v) { if (v > 0) vertM = v; return 1; }
long Get_ImageWidth(void) { return imgW; }
long Get_ImageHeight(void) { return imgH; }
long Get_HorzScaleN_Actual(void) { return horzN; }
long Get_HorzScaleM_Actual(void) { return horzM; }
long Set_Rect_Dest(int t, int l, int b, int r) { destT = t; destL = l; destB = b; destR = r; return 1; }
long Set_Rect_Source(int t, int l, int b, int r) { srcT = t; srcL = l; srcB = b; srcR = r; return 1; }

/* The engine's image handles all name its one test page; 0 means no image. */
long SynchronizeImage(int hID)
{
    imgW = hID ? PAGE_W : 0;
    imgH = hID ? PAGE_H : 0;
    return hID != 0;
}

/* A readable file is shown as the same test page. */
long SynchronizeFileImage(const char *name)
{
    FILE *f = name ? fopen(name, "rb") : NULL;
    if (f) fclose(f);
    return SynchronizeImage(f != NULL);
}

static unsigned hash(unsigned a) { a ^= a >> 13; a *= 0x5bd1e995u; return a ^ (a >> 15); }

/* The test page: margins, a title bar, lines of words, a grey ramp, colour patches, a circle. */
static unsigned long page_pixel(int x, int y)
{
    unsigned g;
    if (x < 100 || x >= PAGE_W - 100 || y < 100 || y >= PAGE_H - 100)
        return 0xFAFAF5;
    if (y < 104 || y >= PAGE_H - 104 || x < 104 || x >= PAGE_W - 104)
        return 0x202020;
    if (y >= 180 && y < 300 && x >= 200 && x < 1100)
        return 0x303030;
    if (y >= 400 && y < 1500 && x >= 200 && x < PAGE_W - 200) {
        int line = (y - 400) / 60, inLine = (y - 400) % 60;
        int word = (x - 200) / 90;
        unsigned h = hash(line * 131 + word);
        if (inLine < 30 && (x - 200) % 90 < 40 + (int)(h % 45) && (h & 7) != 0 && !(line % 6 == 5))
            return 0x282828;
        return 0xFAFAF5;
    }
    if (y >= 1600 && y < 1700 && x >= 200 && x < PAGE_W - 200) {
        g = (unsigned)(255 * (x - 200) / (PAGE_W - 400));
        return (g << 16) | (g << 8) | g;
    }
    if (y >= 1780 && y < 1880 && x >= 200 && x < 1100) {
        static const unsigned long patch[] = { 0xD02020, 0x20A020, 0x2040D0, 0xE0C020, 0x20B0C0, 0xB020B0 };
        return patch[(x - 200) / 150];
    }
    {
        long dx = x - 1350, dy = y - 1850, d = dx * dx + dy * dy;
        if (d >= 140 * 140 && d < 150 * 150)
            return 0x202020;
    }
    return 0xFAFAF5;
}

/* Draws the visible part of the scaled page into the destination rectangle of the window. */
long ImageRefresh(void)
{
    XWindowAttributes wa;
    int w, h, x, y;
    char *data;
    XImage *img;
    if (!dpy || !win || !imgW || !imgH || !XGetWindowAttributes(dpy, win, &wa))
        return 0;
    w = (int)((long)imgW * horzM / horzN - offX);
    h = (int)((long)imgH * vertM / vertN - offY);
    if (w > destR - destL) w = (int)(destR - destL);
    if (h > destB - destT) h = (int)(destB - destT);
    if (w > wa.width) w = wa.width;
    if (h > wa.height) h = wa.height;
    if (w <= 0 || h <= 0 || wa.depth < 24)
        return 0;
    data = malloc((size_t)w * h * 4);
    img = XCreateImage(dpy, wa.visual, wa.depth, ZPixmap, 0, data, w, h, 32, 0);
    for (y = 0; y < h; y++) {
        int py = (int)((y + offY) * vertN / vertM);
        for (x = 0; x < w; x++)
            XPutPixel(img, x, y, page_pixel((int)((x + offX) * horzN / horzM), py));
    }
    XPutImage(dpy, win, DefaultGC(dpy, DefaultScreen(dpy)), img, 0, 0, (int)destL, (int)destT, w, h);
    XDestroyImage(img);
    XFlush(dpy);
    return 1;
}

/* user32 MessageBeep: the display's bell. */
int MessageBeep(unsigned type)
{
    if (dpy) { XBell(dpy, 0); XFlush(dpy); }
    return 1;
}

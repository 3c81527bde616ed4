/* Stand-in for the native etBayerToRGB library, which can't be had here: demosaics a Bayer image
   (8 or 16 bit, one plane) into RGB, applies white-balance factors and gamma, measures white
   balance from the colour means in an area, and turns RGB back into Bayer or Bayer into mono. */
#include <math.h>
#include "cvc.h"

#define B2RGB_ERR_IMAGE -1   /* no image, or not a one-plane 8/16-bit image (three planes for RGB) */
#define B2RGB_ERR_MODE -2    /* pixel, RGB, gamma or white-balance mode out of range */
#define B2RGB_ERR_SIZE -3    /* too small, or (RGB to Bayer) not even in both directions */
#define B2RGB_ERR_PARAM -4   /* a null pointer where a value is needed */

#define WB_ONE 4096          /* scale factor 1.0: the factors are fixed point with 12 bits */

typedef struct WB { int r, g, b; } WB;

enum { PM_GREENBLUE, PM_BLUEGREEN, PM_REDGREEN, PM_GREENRED };
enum { RGB_INTERPOLATE = 1, RGB_NEIGHBOUR, RGB_HALF };
enum { GAMMA_G100 = 1, GAMMA_G045, GAMMA_G060 };

/* Colour (0 R, 1 G, 2 B) of the 2x2 cell positions [y & 1][x & 1] for each pixel mode. */
static const int cfa[4][2][2] = {
  {{1, 2}, {0, 1}},
  {{2, 1}, {1, 0}},
  {{0, 1}, {1, 2}},
  {{1, 0}, {2, 1}},
};

static int colourAt(int pm, int x, int y)
{
  return cfa[pm][y & 1][x & 1];
}

static int isIntegerType(int dt)
{
  return !(dt & (CVC_DT_FLOAT | CVC_DT_SIGNED)) && ((dt & 0xff) == 8 || (dt & 0xff) == 16);
}

static double maxValue(int dt)
{
  return ldexp(1, dt & 0xff) - 1;
}

static int bayerIn(const void *obj, CVCImage **img)
{
  *img = cvcImage(obj);
  if (!*img || (*img)->planes != 1 || !isIntegerType((*img)->dataType))
    return B2RGB_ERR_IMAGE;
  if ((*img)->width < 2 || (*img)->height < 2)
    return B2RGB_ERR_SIZE;
  return 0;
}

static void outputSize(const CVCImage *in, int rgbMode, int *w, int *h)
{
  if (rgbMode == RGB_HALF) {
    *w = in->width / 2;
    *h = in->height / 2;
  } else {
    *w = in->width & ~1;
    *h = in->height & ~1;
  }
}

/* Mean of colour c in the 2x2 cell whose top left pixel is (cx, cy). */
static double cellMean(const CVCImage *in, int pm, int cx, int cy, int c)
{
  double sum = 0;
  int n = 0, dx, dy;
  for (dy = 0; dy < 2; dy++)
    for (dx = 0; dx < 2; dx++)
      if (colourAt(pm, cx + dx, cy + dy) == c) {
        sum += cvcGetPixel(in, 0, cx + dx, cy + dy);
        n++;
      }
  return sum / n;
}

/* Colour c at output pixel (x, y): the pixel's own value, else the mean of the neighbours of
   that colour (INTERPOLATE), the mean in the pixel's 2x2 cell (NEIGHBOUR) or in cell (x, y) of
   the half-size output (HALF). */
static double demosaic(const CVCImage *in, int pm, int rgbMode, int x, int y, int c)
{
  double sum = 0;
  int n = 0, dx, dy;
  if (rgbMode == RGB_HALF)
    return cellMean(in, pm, 2 * x, 2 * y, c);
  if (rgbMode == RGB_NEIGHBOUR)
    return cellMean(in, pm, x & ~1, y & ~1, c);
  if (colourAt(pm, x, y) == c)
    return cvcGetPixel(in, 0, x, y);
  for (dy = -1; dy <= 1; dy++)
    for (dx = -1; dx <= 1; dx++) {
      int nx = x + dx, ny = y + dy;
      if (nx < 0 || ny < 0 || nx >= in->width || ny >= in->height || colourAt(pm, nx, ny) != c)
        continue;
      sum += cvcGetPixel(in, 0, nx, ny);
      n++;
    }
  return sum / n;
}

static double gammaOf(int gammaMode)
{
  return gammaMode == GAMMA_G045 ? 0.45 : gammaMode == GAMMA_G060 ? 0.60 : 1.0;
}

/* The white-balanced, gamma-corrected value of colour c at output pixel (x, y). */
static double rgbValue(const CVCImage *in, int pm, int rgbMode, double gamma, const WB *wb, int x, int y, int c)
{
  double max = maxValue(in->dataType);
  int f = c == 0 ? wb->r : c == 1 ? wb->g : wb->b;
  double v = demosaic(in, pm, rgbMode, x, y, c) * f / WB_ONE;
  v = v < 0 ? 0 : v > max ? max : v;
  return max * pow(v / max, gamma);
}

static int checkModes(int pm, int rgbMode, int gammaMode)
{
  if (pm < PM_GREENBLUE || pm > PM_GREENRED || rgbMode < RGB_INTERPOLATE || rgbMode > RGB_HALF ||
      gammaMode < GAMMA_G100 || gammaMode > GAMMA_G060)
    return B2RGB_ERR_MODE;
  return 0;
}

CVC_API int etWhiteBalance(void *imgIn, int pixelMode, int wbMode, TArea *area, WB *wb)
{
  CVCImage *in;
  double sum[3] = {0, 0, 0}, mean[3];
  int n[3] = {0, 0, 0}, err = bayerIn(imgIn, &in), x, y, c, f[3];
  if (err < 0)
    return err;
  if (!area || !wb)
    return B2RGB_ERR_PARAM;
  if (pixelMode < PM_GREENBLUE || pixelMode > PM_GREENRED || wbMode < 0 || wbMode > 1)
    return B2RGB_ERR_MODE;
  if (wbMode == 1)          /* SET: the caller's factors are the result, taken over as given */
    return 0;
  for (y = 0; y < in->height; y++)
    for (x = 0; x < in->width; x++)
      if (cvcInArea(area, x, y)) {
        c = colourAt(pixelMode, x, y);
        sum[c] += cvcGetPixel(in, 0, x, y);
        n[c]++;
      }
  for (c = 0; c < 3; c++)
    mean[c] = n[c] ? sum[c] / n[c] : 0;
  /* Each channel is scaled to the green mean; a zero mean gives 1.0 (4096). */
  for (c = 0; c < 3; c++)
    f[c] = mean[c] > 0 ? (int)floor(WB_ONE * mean[1] / mean[c] + 0.5) : WB_ONE;
  wb->r = f[0];
  wb->g = f[1];
  wb->b = f[2];
  return 0;
}

CVC_API int etCreateOutputImage(void *imgIn, void **imgOut, int rgbMode)
{
  CVCImage *in;
  int err, w, h;
  if (!imgOut)
    return B2RGB_ERR_PARAM;
  *imgOut = NULL;
  if ((err = bayerIn(imgIn, &in)) < 0)
    return err;
  if (rgbMode < RGB_INTERPOLATE || rgbMode > RGB_HALF)
    return B2RGB_ERR_MODE;
  outputSize(in, rgbMode, &w, &h);
  *imgOut = cvcCreateImage(w, h, 3, in->dataType);
  return *imgOut ? 0 : B2RGB_ERR_SIZE;
}

/* Writes into *imgOut when it is an RGB image of the output's size and type, else puts a new
   image there (the caller keeps its reference to the one it passed). */
CVC_API int etBayerToRGB(void *imgIn, void **imgOut, int pixelMode, int rgbMode, int gammaMode, WB *wb)
{
  CVCImage *in, *out;
  int err, w, h, x, y, c;
  double gamma = gammaOf(gammaMode);
  if ((err = bayerIn(imgIn, &in)) < 0)
    return err;
  if (!imgOut || !wb)
    return B2RGB_ERR_PARAM;
  if ((err = checkModes(pixelMode, rgbMode, gammaMode)) < 0)
    return err;
  outputSize(in, rgbMode, &w, &h);
  out = cvcImage(*imgOut);
  if (!out || out->planes != 3 || out->width != w || out->height != h || out->dataType != in->dataType)
    out = cvcCreateImage(w, h, 3, in->dataType);
  for (y = 0; y < h; y++)
    for (x = 0; x < w; x++)
      for (c = 0; c < 3; c++)
        cvcSetPixel(out, c, x, y, rgbValue(in, pixelMode, rgbMode, gamma, wb, x, y, c));
  *imgOut = out;
  return 0;
}

/* Keeps of each pixel the colour the pixel mode gives its position, as an 8-bit mono image. */
CVC_API int etRGBToBayer(void *imgIn, void **imgOut, int pixelMode)
{
  CVCImage *in = cvcImage(imgIn), *out;
  int x, y;
  if (!imgOut)
    return B2RGB_ERR_PARAM;
  *imgOut = NULL;
  if (!in || in->planes < 3 || !isIntegerType(in->dataType))
    return B2RGB_ERR_IMAGE;
  if (pixelMode < PM_GREENBLUE || pixelMode > PM_GREENRED)
    return B2RGB_ERR_MODE;
  if (in->width % 2 || in->height % 2)
    return B2RGB_ERR_SIZE;
  out = cvcCreateImage(in->width, in->height, 1, CVC_DT_8U);
  for (y = 0; y < in->height; y++)
    for (x = 0; x < in->width; x++)
      cvcSetPixel(out, 0, x, y, cvcGetPixel(in, colourAt(pixelMode, x, y), x, y) * 255 / maxValue(in->dataType));
  *imgOut = out;
  return 0;
}

/* Demosaics as etBayerToRGB and keeps the luminance 0.299 R + 0.587 G + 0.114 B in 8 bits. */
CVC_API int etBayerToMono(void *imgIn, void **imgOut, int pixelMode, int rgbMode, int gammaMode, WB *wb)
{
  CVCImage *in, *out;
  int err, w, h, x, y;
  double gamma = gammaOf(gammaMode), scale;
  if (!imgOut)
    return B2RGB_ERR_PARAM;
  *imgOut = NULL;
  if ((err = bayerIn(imgIn, &in)) < 0)
    return err;
  if (!wb)
    return B2RGB_ERR_PARAM;
  if ((err = checkModes(pixelMode, rgbMode, gammaMode)) < 0)
    return err;
  outputSize(in, rgbMode, &w, &h);
  out = cvcCreateImage(w, h, 1, CVC_DT_8U);
  scale = 255 / maxValue(in->dataType);
  for (y = 0; y < h; y++)
    for (x = 0; x < w; x++)
      cvcSetPixel(out, 0, x, y, scale * (0.299 * rgbValue(in, pixelMode, rgbMode, gamma, wb, x, y, 0) +
                                         0.587 * rgbValue(in, pixelMode, rgbMode, gamma, wb, x, y, 1) +
                                         0.114 * rgbValue(in, pixelMode, rgbMode, gamma, wb, x, y, 2)));
  *imgOut = out;
  return 0;
}

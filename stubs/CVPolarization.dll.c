/* Stand-in for the native CVPolarization.dll library, which can't be had here: splits a polarizer
   pattern image into planes of the 0/45/90/135 degree intensities, computes the Stokes values
   S0, S1, S2 and the minimum reflection from them, and colours degree and angle of polarization. */
#include <math.h>
#include "cvc.h"

#define CVPOL_ERR_IMAGE -1   /* no image, or not the planes the call needs */
#define CVPOL_ERR_MODE -2    /* pattern, resolution or colour mode out of range */
#define CVPOL_ERR_SIZE -3    /* smaller than one pattern cell */
#define CVPOL_ERR_PARAM -4   /* no place for the output */

#define PATTERN_90_45_135_0 0x0
#define PATTERN_LINE_0_90_135 0x1
#define PATTERN_BAYER_MASK 0xf0000   /* the 2x2 cells sit under one colour filter each */
#define RESOLUTION_HALF 0
#define RESOLUTION_FULL 1

enum { PCM_HSV_1, PCM_HSV_2, PCM_DEGREE_POL, PCM_ANGLE_POL_MONO, PCM_ANGLE_POL_COL };

/* Plane of each angle in the polarization image: 0, 45, 90, 135 degrees. */
enum { I0, I45, I90, I135 };
static const int cell2x2[2][2] = {{I90, I45}, {I135, I0}};
static const int line3[3] = {I0, I90, I135};

/* The planes of the pattern cell at (cx, cy): a 2x2 cell of four polarizer angles, or three lines
   (0, 90 and 135 degrees) with 45 degrees following from I0 + I90 = I45 + I135. */
static void cellIntensities(const CVCImage *raw, int line, int cx, int cy, double i[4])
{
  int dx, dy;
  if (line) {
    for (dy = 0; dy < 3; dy++)
      i[line3[(cy + dy) % 3]] = cvcGetPixel(raw, 0, cx, cy + dy);
    i[I45] = i[I0] + i[I90] - i[I135];
    return;
  }
  for (dy = 0; dy < 2; dy++)
    for (dx = 0; dx < 2; dx++)
      i[cell2x2[(cy + dy) & 1][(cx + dx) & 1]] = cvcGetPixel(raw, 0, cx + dx, cy + dy);
}

/* Half resolution: one output pixel per pattern cell. Full resolution: every pixel, from the cell
   that starts at it (moved back inside the image at the border); under colour filters the cell
   is the pixel's own 2x2 cell, as neighbouring cells see other colours. */
CVC_API int CVPolConvertPatternImageToPlanes(void *rawImage, int pattern, int resolution, void **outImage)
{
  CVCImage *raw = cvcImage(rawImage), *out;
  int line = pattern & PATTERN_LINE_0_90_135, bayer = pattern & PATTERN_BAYER_MASK;
  int cw = line ? 1 : 2, ch = line ? 3 : 2, w, h, x, y, p;
  double i[4];
  if (!outImage)
    return CVPOL_ERR_PARAM;
  *outImage = NULL;
  if (!raw || raw->planes != 1)
    return CVPOL_ERR_IMAGE;
  if ((pattern & ~(PATTERN_LINE_0_90_135 | PATTERN_BAYER_MASK)) || (line && bayer) ||
      (bayer & (bayer - 1)) || (resolution != RESOLUTION_HALF && resolution != RESOLUTION_FULL))
    return CVPOL_ERR_MODE;
  if (raw->width < cw || raw->height < ch)
    return CVPOL_ERR_SIZE;
  w = resolution == RESOLUTION_FULL ? raw->width : raw->width / cw;
  h = resolution == RESOLUTION_FULL ? raw->height : raw->height / ch;
  out = cvcCreateImage(w, h, 4, raw->dataType);
  for (y = 0; y < h; y++)
    for (x = 0; x < w; x++) {
      int cx = x * cw, cy = y * ch;
      if (resolution == RESOLUTION_FULL) {
        cx = bayer ? x & ~1 : x;
        cy = bayer ? y & ~1 : y;
        cx = cx > raw->width - cw ? raw->width - cw : cx;
        cy = cy > raw->height - ch ? raw->height - ch : cy;
      }
      cellIntensities(raw, line, cx, cy, i);
      for (p = 0; p < 4; p++)
        cvcSetPixel(out, p, x, y, i[p]);
    }
  *outImage = out;
  return 0;
}

static int polarizationIn(const void *obj, CVCImage **img, void **outImage)
{
  if (!outImage)
    return CVPOL_ERR_PARAM;
  *outImage = NULL;
  *img = cvcImage(obj);
  return *img && (*img)->planes == 4 ? 0 : CVPOL_ERR_IMAGE;
}

static void stokes(const CVCImage *pol, int x, int y, double s[3])
{
  double i0 = cvcGetPixel(pol, I0, x, y), i45 = cvcGetPixel(pol, I45, x, y);
  double i90 = cvcGetPixel(pol, I90, x, y), i135 = cvcGetPixel(pol, I135, x, y);
  s[0] = (i0 + i45 + i90 + i135) / 2;
  s[1] = i0 - i90;
  s[2] = i45 - i135;
}

/* The Stokes planes first .. first + count - 1 as a 32-bit float image. */
static int stokesPlanes(void *polarizationImage, int first, int count, void **outImage)
{
  CVCImage *pol, *out;
  int err = polarizationIn(polarizationImage, &pol, outImage), x, y, p;
  double s[3];
  if (err < 0)
    return err;
  out = cvcCreateImage(pol->width, pol->height, count, CVC_DT_32F);
  for (y = 0; y < pol->height; y++)
    for (x = 0; x < pol->width; x++) {
      stokes(pol, x, y, s);
      for (p = 0; p < count; p++)
        cvcSetPixel(out, p, x, y, s[first + p]);
    }
  *outImage = out;
  return 0;
}

CVC_API int CVPolCalculateStokesImage(void *polarizationImage, void **outImage)
{
  return stokesPlanes(polarizationImage, 0, 3, outImage);
}

CVC_API int CVPolCalculateStokes0(void *polarizationImage, void **outImage)
{
  return stokesPlanes(polarizationImage, 0, 1, outImage);
}

CVC_API int CVPolCalculateStokes1(void *polarizationImage, void **outImage)
{
  return stokesPlanes(polarizationImage, 1, 1, outImage);
}

CVC_API int CVPolCalculateStokes2(void *polarizationImage, void **outImage)
{
  return stokesPlanes(polarizationImage, 2, 1, outImage);
}

/* The least intensity any polarizer angle lets through, (S0 - sqrt(S1^2 + S2^2)) / 2, in the data
   type of the input. */
CVC_API int CVPolCalculateMinReflectionImage(void *polarizationImage, void **outImage)
{
  CVCImage *pol, *out;
  int err = polarizationIn(polarizationImage, &pol, outImage), x, y;
  double s[3];
  if (err < 0)
    return err;
  out = cvcCreateImage(pol->width, pol->height, 1, pol->dataType);
  for (y = 0; y < pol->height; y++)
    for (x = 0; x < pol->width; x++) {
      stokes(pol, x, y, s);
      cvcSetPixel(out, 0, x, y, (s[0] - sqrt(s[1] * s[1] + s[2] * s[2])) / 2);
    }
  *outImage = out;
  return 0;
}

/* RGB (0..255) of hue h in [0, 1), saturation s and value v. */
static void hsvToRgb(double h, double s, double v, double rgb[3])
{
  double f = h * 6 - floor(h * 6), p = v * (1 - s), q = v * (1 - s * f), t = v * (1 - s * (1 - f));
  double r, g, b;
  switch ((int)floor(h * 6) % 6) {
  case 0: r = v; g = t; b = p; break;
  case 1: r = q; g = v; b = p; break;
  case 2: r = p; g = v; b = t; break;
  case 3: r = p; g = q; b = v; break;
  case 4: r = t; g = p; b = v; break;
  default: r = v; g = p; b = q; break;
  }
  rgb[0] = 255 * r;
  rgb[1] = 255 * g;
  rgb[2] = 255 * b;
}

/* From a Stokes image (S0, S1, S2): degree of polarization sqrt(S1^2 + S2^2) / S0 and angle
   atan2(S2, S1) / 2 in [0, 180) degrees. HSV_1: hue angle, saturation degree, value S0 over the
   largest S0; HSV_2: hue angle, value degree; DEGREE_POL and ANGLE_POL_MONO: one 8-bit plane of
   degree or angle; ANGLE_POL_COL: hue angle at full saturation and value. */
CVC_API int CVPolColorizePolarization(void *stokesImage, int colorMode, void **outImage)
{
  CVCImage *st = cvcImage(stokesImage), *out;
  int x, y, p, planes;
  double maxS0 = 0, rgb[3];
  if (!outImage)
    return CVPOL_ERR_PARAM;
  *outImage = NULL;
  if (!st || st->planes != 3)
    return CVPOL_ERR_IMAGE;
  if (colorMode < PCM_HSV_1 || colorMode > PCM_ANGLE_POL_COL)
    return CVPOL_ERR_MODE;
  for (y = 0; y < st->height; y++)
    for (x = 0; x < st->width; x++)
      if (cvcGetPixel(st, 0, x, y) > maxS0)
        maxS0 = cvcGetPixel(st, 0, x, y);
  planes = colorMode == PCM_DEGREE_POL || colorMode == PCM_ANGLE_POL_MONO ? 1 : 3;
  out = cvcCreateImage(st->width, st->height, planes, CVC_DT_8U);
  for (y = 0; y < st->height; y++)
    for (x = 0; x < st->width; x++) {
      double s0 = cvcGetPixel(st, 0, x, y), s1 = cvcGetPixel(st, 1, x, y), s2 = cvcGetPixel(st, 2, x, y);
      double dop = s0 > 0 ? sqrt(s1 * s1 + s2 * s2) / s0 : 0;
      double angle = atan2(s2, s1) / 2;        /* -90 .. 90 degrees, in radians */
      double hue = (angle < 0 ? angle + M_PI : angle) / M_PI;
      dop = dop > 1 ? 1 : dop;
      switch (colorMode) {
      case PCM_HSV_1: hsvToRgb(hue, dop, maxS0 > 0 ? s0 / maxS0 : 0, rgb); break;
      case PCM_HSV_2: hsvToRgb(hue, 1, dop, rgb); break;
      case PCM_DEGREE_POL: rgb[0] = 255 * dop; break;
      case PCM_ANGLE_POL_MONO: rgb[0] = 255 * hue; break;
      default: hsvToRgb(hue, 1, 1, rgb); break;
      }
      for (p = 0; p < planes; p++)
        cvcSetPixel(out, p, x, y, rgb[p]);
    }
  *outImage = out;
  return 0;
}

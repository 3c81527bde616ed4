/* Stand-in for the native LightMeter library, which can't be had here: light meter instances that
   hold an image, per-plane areas and flags, and compute the brightness statistics and histogram of
   each plane inside its area (optionally accumulated over executes, the "current state"). */
#include <math.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include "cvc.h"

#define LM_OK 0
#define LM_WARNING 1          /* done, but with a remark: area clamped, no pixel measured */
#define LM_ERR_HANDLE -1      /* not a light meter instance */
#define LM_ERR_PARAM -2       /* null pointer or value out of range */
#define LM_ERR_NO_IMAGE -3    /* no image set yet */
#define LM_ERR_PLANE -4       /* plane index outside the image */
#define LM_ERR_INDEX -5       /* stop watch or histogram index out of range */

#define LM_MAX_STOPWATCH 2    /* 0: seconds of the last execute, 1: seconds of all executes */
#define LM_TAG CVC_TAG('L', 'M', 'T', 'R')

typedef struct LMPlane {
  TArea area;
  int entireImage, process, useCS, density;
  /* The current state: what the executes since the last reset have seen. */
  double *histogram;          /* 1 << density pixel counts */
  double count, total, sumSq, min, max;
} LMPlane;

typedef struct LMInst {
  CVCObj h;
  CVCImage *image;            /* held by a reference */
  int planes, resetCS;
  LMPlane *plane;
  double stopWatch[LM_MAX_STOPWATCH];
  char message[256];
} LMInst;

static void say(LMInst *lm, const char *text)
{
  snprintf(lm->message, sizeof lm->message, "%s", text);
}

static void freePlanes(LMInst *lm)
{
  int p;
  for (p = 0; p < lm->planes; p++)
    free(lm->plane[p].histogram);
  free(lm->plane);
  lm->plane = NULL;
  lm->planes = 0;
}

static void destroyLM(void *self)
{
  LMInst *lm = (LMInst *)self;
  void *img = lm->image;
  freePlanes(lm);
  if (img)
    ReleaseObject(&img);
}

static LMInst *lmOf(void *lmh)
{
  return (LMInst *)cvcCast(lmh, LM_TAG);
}

/* The instance and, when planeIndex >= 0, its plane; else a negative code. */
static int lmPlane(void *lmh, int planeIndex, LMInst **lm, LMPlane **plane)
{
  *lm = lmOf(lmh);
  if (!*lm)
    return LM_ERR_HANDLE;
  if (!(*lm)->image)
    return LM_ERR_NO_IMAGE;
  if (planeIndex < 0 || planeIndex >= (*lm)->planes)
    return LM_ERR_PLANE;
  if (plane)
    *plane = &(*lm)->plane[planeIndex];
  return LM_OK;
}

static void resetState(LMPlane *pl)
{
  memset(pl->histogram, 0, sizeof(double) << pl->density);
  pl->count = pl->total = pl->sumSq = pl->min = pl->max = 0;
}

static void fullArea(const CVCImage *img, TArea *a)
{
  a->x0 = a->y0 = a->y1 = a->x2 = 0;
  a->x1 = img->width;
  a->y2 = img->height;
}

CVC_API int LMCreate(void **lmh)
{
  LMInst *lm;
  if (!lmh)
    return LM_ERR_PARAM;
  *lmh = lm = (LMInst *)cvcNew(sizeof(LMInst), LM_TAG, destroyLM);
  if (!lm)
    return LM_ERR_PARAM;
  say(lm, "created");
  return LM_OK;
}

CVC_API int LMDestroy(void *lmh)
{
  if (!lmOf(lmh))
    return LM_ERR_HANDLE;
  ReleaseObject(&lmh);
  return LM_OK;
}

/* Copies at most maxLength - 1 characters and the terminating null. */
CVC_API int LMGetLastMessageString(void *lmh, char *message, intptr_t maxLength)
{
  LMInst *lm = lmOf(lmh);
  const char *text = lm ? lm->message : "invalid light meter handle";
  if (message && maxLength > 0)
    snprintf(message, (size_t)maxLength, "%s", text);
  return LM_OK;
}

CVC_API int LMGetStopWatch(void *lmh, int index, double *stopWatch)
{
  LMInst *lm = lmOf(lmh);
  if (!lm)
    return LM_ERR_HANDLE;
  if (index < 0 || index >= LM_MAX_STOPWATCH || !stopWatch)
    return LM_ERR_INDEX;
  *stopWatch = lm->stopWatch[index];
  return LM_OK;
}

/* Takes a reference to the image. Every plane's area becomes the whole image; the plane
   settings and current state are kept while planes and data type stay the same. */
CVC_API int LMSetImage(void *lmh, void *image)
{
  LMInst *lm = lmOf(lmh);
  CVCImage *img = cvcImage(image);
  void *old;
  int p, bits;
  if (!lm)
    return LM_ERR_HANDLE;
  if (!img) {
    say(lm, "SetImage: not an image");
    return LM_ERR_PARAM;
  }
  bits = img->dataType & 0xff;
  if (!lm->image || lm->planes != img->planes || lm->image->dataType != img->dataType) {
    freePlanes(lm);
    lm->plane = (LMPlane *)calloc((size_t)img->planes, sizeof(LMPlane));
    lm->planes = img->planes;
    for (p = 0; p < lm->planes; p++) {
      LMPlane *pl = &lm->plane[p];
      pl->process = 1;
      pl->density = bits > 16 ? 16 : bits;
      pl->histogram = (double *)calloc((size_t)1 << pl->density, sizeof(double));
    }
  }
  ShareObject(img);
  old = lm->image;
  lm->image = img;
  if (old)
    ReleaseObject(&old);
  for (p = 0; p < lm->planes; p++)
    fullArea(img, &lm->plane[p].area);
  say(lm, "SetImage: image set");
  return LM_OK;
}

/* The image held, without a new reference. */
CVC_API int LMGetImage(void *lmh, void **image)
{
  LMInst *lm = lmOf(lmh);
  if (!image)
    return LM_ERR_PARAM;
  *image = NULL;
  if (!lm)
    return LM_ERR_HANDLE;
  if (!lm->image)
    return LM_ERR_NO_IMAGE;
  *image = lm->image;
  return LM_OK;
}

CVC_API int LMGetArea(void *lmh, int planeIndex, TArea *area)
{
  LMInst *lm;
  LMPlane *pl;
  int err = lmPlane(lmh, planeIndex, &lm, &pl);
  if (err < 0)
    return err;
  if (!area)
    return LM_ERR_PARAM;
  *area = pl->area;
  return LM_OK;
}

static double clamp(double v, double hi, int *changed)
{
  double c = v < 0 ? 0 : v > hi ? hi : v;
  *changed |= c != v;
  return c;
}

/* Corners outside the image are moved onto its border; then the area is stored and 1 returned. */
CVC_API int LMSetArea(void *lmh, int planeIndex, TArea area)
{
  LMInst *lm;
  LMPlane *pl;
  int err = lmPlane(lmh, planeIndex, &lm, &pl), changed = 0;
  double w, h;
  if (err < 0)
    return err;
  w = lm->image->width;
  h = lm->image->height;
  area.x0 = clamp(area.x0, w, &changed);
  area.y0 = clamp(area.y0, h, &changed);
  area.x1 = clamp(area.x1, w, &changed);
  area.y1 = clamp(area.y1, h, &changed);
  area.x2 = clamp(area.x2, w, &changed);
  area.y2 = clamp(area.y2, h, &changed);
  pl->area = area;
  say(lm, changed ? "SetArea: area clamped to the image" : "SetArea: area set");
  return changed ? LM_WARNING : LM_OK;
}

/* The per-plane flags: one getter and one setter each, over the field at offset. */
static int getFlag(void *lmh, int planeIndex, size_t offset, int *flag)
{
  LMInst *lm;
  LMPlane *pl;
  int err = lmPlane(lmh, planeIndex, &lm, &pl);
  if (err < 0)
    return err;
  if (!flag)
    return LM_ERR_PARAM;
  *flag = *(int *)((char *)pl + offset);
  return LM_OK;
}

static int setFlag(void *lmh, int planeIndex, size_t offset, int flag)
{
  LMInst *lm;
  LMPlane *pl;
  int err = lmPlane(lmh, planeIndex, &lm, &pl);
  if (err < 0)
    return err;
  *(int *)((char *)pl + offset) = flag != 0;
  return LM_OK;
}

CVC_API int LMGetUseCSFlag(void *lmh, int planeIndex, int *flag) { return getFlag(lmh, planeIndex, offsetof(LMPlane, useCS), flag); }
CVC_API int LMSetUseCSFlag(void *lmh, int planeIndex, int flag) { return setFlag(lmh, planeIndex, offsetof(LMPlane, useCS), flag); }
CVC_API int LMGetEntireImageFlag(void *lmh, int planeIndex, int *flag) { return getFlag(lmh, planeIndex, offsetof(LMPlane, entireImage), flag); }
CVC_API int LMSetEntireImageFlag(void *lmh, int planeIndex, int flag) { return setFlag(lmh, planeIndex, offsetof(LMPlane, entireImage), flag); }
CVC_API int LMGetProcessFlag(void *lmh, int planeIndex, int *flag) { return getFlag(lmh, planeIndex, offsetof(LMPlane, process), flag); }
CVC_API int LMSetProcessFlag(void *lmh, int planeIndex, int flag) { return setFlag(lmh, planeIndex, offsetof(LMPlane, process), flag); }

CVC_API int LMGetResetCSFlag(void *lmh, int *flag)
{
  LMInst *lm = lmOf(lmh);
  if (!lm)
    return LM_ERR_HANDLE;
  if (!flag)
    return LM_ERR_PARAM;
  *flag = lm->resetCS;
  return LM_OK;
}

CVC_API int LMSetResetCSFlag(void *lmh, int flag)
{
  LMInst *lm = lmOf(lmh);
  if (!lm)
    return LM_ERR_HANDLE;
  lm->resetCS = flag != 0;
  return LM_OK;
}

CVC_API int LMGetDimension(void *lmh, int *dimension)
{
  LMInst *lm = lmOf(lmh);
  if (!lm)
    return LM_ERR_HANDLE;
  if (!lm->image)
    return LM_ERR_NO_IMAGE;
  if (!dimension)
    return LM_ERR_PARAM;
  *dimension = lm->image->planes;
  return LM_OK;
}

CVC_API int LMGetDataType(void *lmh, int planeIndex, int *dataType)
{
  LMInst *lm;
  int err = lmPlane(lmh, planeIndex, &lm, NULL);
  if (err < 0)
    return err;
  if (!dataType)
    return LM_ERR_PARAM;
  *dataType = lm->image->dataType;
  return LM_OK;
}

CVC_API int LMGetDensity(void *lmh, int planeIndex, int *density)
{
  return getFlag(lmh, planeIndex, offsetof(LMPlane, density), density);
}

/* Bits of the plane's values that the histogram resolves (1 .. 16, at most the data type's);
   a new density starts a new current state. */
CVC_API int LMSetDensity(void *lmh, int planeIndex, int density)
{
  LMInst *lm;
  LMPlane *pl;
  int err = lmPlane(lmh, planeIndex, &lm, &pl);
  if (err < 0)
    return err;
  if (density < 1 || density > 16 || density > (lm->image->dataType & 0xff)) {
    say(lm, "SetDensity: density out of range");
    return LM_ERR_PARAM;
  }
  free(pl->histogram);
  pl->density = density;
  pl->histogram = (double *)calloc((size_t)1 << density, sizeof(double));
  resetState(pl);
  return LM_OK;
}

/* The histogram of the plane: 1 << density entries of sizeof(double) bytes, pixel counts. */
CVC_API int LMGetDataBuffer(void *lmh, int planeIndex, void **dataBuffer)
{
  LMInst *lm;
  LMPlane *pl;
  int err = lmPlane(lmh, planeIndex, &lm, &pl);
  if (err < 0)
    return err;
  if (!dataBuffer)
    return LM_ERR_PARAM;
  *dataBuffer = pl->histogram;
  return LM_OK;
}

CVC_API int LMGetDataBufferEntrySize(void *lmh, int planeIndex, intptr_t *entrySize)
{
  LMInst *lm;
  int err = lmPlane(lmh, planeIndex, &lm, NULL);
  if (err < 0)
    return err;
  if (!entrySize)
    return LM_ERR_PARAM;
  *entrySize = sizeof(double);
  return LM_OK;
}

CVC_API int LMGetDataBufferEntries(void *lmh, int planeIndex, intptr_t *entries)
{
  LMInst *lm;
  LMPlane *pl;
  int err = lmPlane(lmh, planeIndex, &lm, &pl);
  if (err < 0)
    return err;
  if (!entries)
    return LM_ERR_PARAM;
  *entries = (intptr_t)1 << pl->density;
  return LM_OK;
}

static int histogramBin(const LMInst *lm, const LMPlane *pl, double value)
{
  int shift = (lm->image->dataType & 0xff) - pl->density, top = (1 << pl->density) - 1;
  long bin = value < 0 ? 0 : (long)value >> (shift > 0 ? shift : 0);
  return bin > top ? top : (int)bin;
}

/* Adds every processed plane's pixels inside its area (or the whole image) to its current state;
   the state starts anew unless the plane uses it and the instance does not reset it. Returns 1
   when a processed plane had no pixel to measure. */
CVC_API int LMExecute(void *lmh)
{
  LMInst *lm = lmOf(lmh);
  CVCImage *img;
  struct timespec t0, t1;
  int p, x, y, empty = 0;
  if (!lm)
    return LM_ERR_HANDLE;
  if (!lm->image) {
    say(lm, "Execute: no image set");
    return LM_ERR_NO_IMAGE;
  }
  clock_gettime(CLOCK_MONOTONIC, &t0);
  img = lm->image;
  for (p = 0; p < lm->planes; p++) {
    LMPlane *pl = &lm->plane[p];
    double before;
    if (!pl->process)
      continue;
    if (lm->resetCS || !pl->useCS)
      resetState(pl);
    before = pl->count;
    for (y = 0; y < img->height; y++)
      for (x = 0; x < img->width; x++) {
        double v;
        if (!pl->entireImage && !cvcInArea(&pl->area, x, y))
          continue;
        v = cvcGetPixel(img, p, x, y);
        if (pl->count == 0 || v < pl->min)
          pl->min = v;
        if (pl->count == 0 || v > pl->max)
          pl->max = v;
        pl->count++;
        pl->total += v;
        pl->sumSq += v * v;
        pl->histogram[histogramBin(lm, pl, v)]++;
      }
    empty |= pl->count == before;
  }
  clock_gettime(CLOCK_MONOTONIC, &t1);
  lm->stopWatch[0] = (double)(t1.tv_sec - t0.tv_sec) + (t1.tv_nsec - t0.tv_nsec) * 1e-9;
  lm->stopWatch[1] += lm->stopWatch[0];
  say(lm, empty ? "Execute: no pixel in the area of a processed plane" : "Execute: done");
  return empty ? LM_WARNING : LM_OK;
}

/* The statistic of a plane's current state (0 while it has no pixel). */
enum { ST_TOTAL, ST_MEAN, ST_MODE, ST_MIN, ST_MAX, ST_VARIANCE, ST_STDDEV };

static int statistic(void *lmh, int planeIndex, int which, double *value)
{
  LMInst *lm;
  LMPlane *pl;
  int err = lmPlane(lmh, planeIndex, &lm, &pl), shift, i, best = 0;
  double n, mean, var;
  if (err < 0)
    return err;
  if (!value)
    return LM_ERR_PARAM;
  n = pl->count;
  mean = n > 0 ? pl->total / n : 0;
  var = n > 0 ? pl->sumSq / n - mean * mean : 0;
  var = var < 0 ? 0 : var;
  switch (which) {
  case ST_TOTAL: *value = pl->total; break;
  case ST_MEAN: *value = mean; break;
  case ST_MIN: *value = pl->min; break;
  case ST_MAX: *value = pl->max; break;
  case ST_VARIANCE: *value = var; break;
  case ST_STDDEV: *value = sqrt(var); break;
  default:
    /* The lowest value of the fullest histogram entry. */
    for (i = 1; i < 1 << pl->density; i++)
      if (pl->histogram[i] > pl->histogram[best])
        best = i;
    shift = (lm->image->dataType & 0xff) - pl->density;
    *value = n > 0 ? (double)((long)best << (shift > 0 ? shift : 0)) : 0;
  }
  return LM_OK;
}

CVC_API int LMGetStatisticTotal(void *lmh, int planeIndex, double *v) { return statistic(lmh, planeIndex, ST_TOTAL, v); }
CVC_API int LMGetStatisticMean(void *lmh, int planeIndex, double *v) { return statistic(lmh, planeIndex, ST_MEAN, v); }
CVC_API int LMGetStatisticMode(void *lmh, int planeIndex, double *v) { return statistic(lmh, planeIndex, ST_MODE, v); }
CVC_API int LMGetStatisticMin(void *lmh, int planeIndex, double *v) { return statistic(lmh, planeIndex, ST_MIN, v); }
CVC_API int LMGetStatisticMax(void *lmh, int planeIndex, double *v) { return statistic(lmh, planeIndex, ST_MAX, v); }
CVC_API int LMGetStatisticVariance(void *lmh, int planeIndex, double *v) { return statistic(lmh, planeIndex, ST_VARIANCE, v); }
CVC_API int LMGetStatisticStdDev(void *lmh, int planeIndex, double *v) { return statistic(lmh, planeIndex, ST_STDDEV, v); }

/* Pixels of the current state whose histogram entry lies from that of lowerLimit to that of
   upperLimit. */
CVC_API int LMGetStatisticPixelInLimits(void *lmh, int planeIndex, int lowerLimit, int upperLimit, double *pixelInLimits)
{
  LMInst *lm;
  LMPlane *pl;
  int err = lmPlane(lmh, planeIndex, &lm, &pl), i;
  if (err < 0)
    return err;
  if (!pixelInLimits)
    return LM_ERR_PARAM;
  *pixelInLimits = 0;
  if (lowerLimit > upperLimit)
    return LM_OK;
  for (i = histogramBin(lm, pl, lowerLimit); i <= histogramBin(lm, pl, upperLimit); i++)
    *pixelInLimits += pl->histogram[i];
  return LM_OK;
}

CVC_API int LMGetSingleHistogramEntry(void *lmh, int planeIndex, intptr_t entryIndex, double *numPixels)
{
  LMInst *lm;
  LMPlane *pl;
  int err = lmPlane(lmh, planeIndex, &lm, &pl);
  if (err < 0)
    return err;
  if (!numPixels)
    return LM_ERR_PARAM;
  if (entryIndex < 0 || entryIndex >= (intptr_t)1 << pl->density)
    return LM_ERR_INDEX;
  *numPixels = pl->histogram[entryIndex];
  return LM_OK;
}

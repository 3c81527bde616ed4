/* Stand-in for the native CVCBlob library, which can't be had here: binarises one plane inside an
   area by the object feature range, labels 8-connected objects (holes 4-connected), filters them
   by the limits and the touch-border mask, measures them from their pixels and sorts them. */
#include <limits.h>
#include <math.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include "cvc.h"

/* Status codes: 0 is success, every failure is negative. */
enum { BLOB_OK = 0, BLOB_ERR_HANDLE = -1, BLOB_ERR_ARG = -2, BLOB_ERR_INDEX = -3,
       BLOB_ERR_MEMORY = -4, BLOB_ERR_IMAGE = -5, BLOB_ERR_STATE = -6 };

#define TAG_BLOB CVC_TAG('B', 'L', 'O', 'B')
#define DEG (180.0 / 3.14159265358979323846)

/* Border bits, sort modes and orders as the wrappers' enums give them. */
enum { B_RIGHT = 1, B_TOP = 2, B_LEFT = 4, B_BOTTOM = 8 };
enum { SORT_UNSORTED, SORT_SIZE, SORT_POSX, SORT_POSY, SORT_DISTANCE };
enum { ORDER_FALLING, ORDER_RISING };

typedef struct { int lo, hi; } Limit;   /* lo <= value <= hi; hi < 0: no upper bound */

typedef struct {
  int n;                                /* pixels */
  int *xs, *ys;                         /* their coordinates in the result's frame */
  int x0, y0, x1, y1;                   /* bounding box, inclusive */
  double cx, cy;                        /* centre of mass */
  double mMin, mMax, mAngle;            /* principal second moments (per pixel), angle of the minimum-moment axis */
  double t0, t1;                        /* extent of the pixels along that axis, from the centre */
  long numX, numY, numXY;               /* steps of the outer contour's chain code */
  double perimeter;
  int holes, measHoles;                 /* all holes, holes within the hole limits */
} Obj;

typedef struct {
  CVCObj h;
  CVCImage *img;                        /* held by a reference */
  int plane;
  int areaPlane, areaL, areaT, areaR, areaB; /* area (inclusive) for one plane, areaPlane < 0: none */
  Limit area, height, width, holeArea, holeHeight, holeWidth, noHoles, noMeasHoles;
  int featMin, featMax, border, extraction;
  int sortMode, sortX, sortY, lastEntry, sortOrder; /* lastEntry <= 0: keep every result */
  int numFeret;
  int maxBlobs, maxHoles, maxSwObjects, maxSwHoles; /* memory pools, 0: no limit */
  double execTime;
  Obj *objs;                            /* results that passed the filters, in labelling order */
  int nObjs;
  int *res;                             /* indices into objs, sorted and cut to lastEntry */
  int nRes;
  unsigned char *mask;                  /* the binarised area of the last run, 1 = object */
  int mw, mh, ox, oy;                   /* its size and origin in the result's frame */
  int streaming, lsRows, lsPrev, lsStart;
  long lsOpen;
} Blob;

static Blob *blob(void *h)
{
  return (Blob *)cvcCast(h, TAG_BLOB);
}

static int maxValue(const CVCImage *img)
{
  int bits = img ? img->dataType & 0xff : 8;
  if (!img || (img->dataType & CVC_DT_FLOAT))
    return 255;
  return bits >= 31 ? INT_MAX : (1 << bits) - 1;
}

static void freeResults(Blob *b)
{
  int i;
  for (i = 0; i < b->nObjs; i++) {
    free(b->objs[i].xs);
    free(b->objs[i].ys);
  }
  free(b->objs);
  free(b->res);
  b->objs = NULL;
  b->res = NULL;
  b->nObjs = b->nRes = 0;
}

static void defaults(Blob *b)
{
  Limit none = { 0, -1 };
  b->areaPlane = -1;
  b->area = b->height = b->width = none;
  b->holeArea = b->holeHeight = b->holeWidth = none;
  b->noHoles = b->noMeasHoles = none;
  b->featMin = 128;
  b->featMax = maxValue(b->img);
  b->border = 0;
  b->extraction = 0;
  b->sortMode = SORT_UNSORTED;
  b->sortX = b->sortY = 0;
  b->lastEntry = 0;
  b->sortOrder = ORDER_FALLING;
  b->numFeret = 16;
  b->maxBlobs = b->maxHoles = b->maxSwObjects = b->maxSwHoles = 0;
  b->execTime = 0;
}

static void stopStream(Blob *b)
{
  if (b->streaming) {
    free(b->mask);
    b->mask = NULL;
    b->mw = b->mh = 0;
  }
  b->streaming = 0;
  b->lsRows = b->lsPrev = b->lsStart = 0;
  b->lsOpen = 0;
}

static void destroyBlob(void *self)
{
  Blob *b = (Blob *)self;
  void *img = b->img;
  freeResults(b);
  free(b->mask);
  if (img)
    ReleaseObject(&img);
}

static int setImage(Blob *b, void *image, int plane)
{
  CVCImage *img = cvcImage(image);
  void *old = b->img;
  if (!img || plane < 0 || plane >= img->planes)
    return BLOB_ERR_IMAGE;
  ShareObject(img);
  b->img = img;
  b->plane = plane;
  if (old)
    ReleaseObject(&old);
  return BLOB_OK;
}

CVC_API void *BlobCreate(void *image, int plane)
{
  Blob *b = (Blob *)cvcNew(sizeof(Blob), TAG_BLOB, destroyBlob);
  if (!b)
    return NULL;
  if (setImage(b, image, plane) != BLOB_OK) {
    void *p = b;
    ReleaseObject(&p);
    return NULL;
  }
  defaults(b);
  return b;
}

CVC_API int BlobSetImage(void *h, void *image, int plane)
{
  Blob *b = blob(h);
  return b ? setImage(b, image, plane) : BLOB_ERR_HANDLE;
}

CVC_API void BlobDestroy(void *h)
{
  if (blob(h))
    ReleaseObject(&h);
}

CVC_API int BlobReset(void *h)
{
  Blob *b = blob(h);
  if (!b)
    return BLOB_ERR_HANDLE;
  freeResults(b);
  stopStream(b);
  free(b->mask);
  b->mask = NULL;
  b->mw = b->mh = 0;
  defaults(b);
  return BLOB_OK;
}

CVC_API int BlobIsBlob(void *h)
{
  return blob(h) != NULL;
}

/* Limits: a setter stores the pair, the getter gives it back. */

static int setLimit(void *h, size_t off, int lo, int hi)
{
  Blob *b = blob(h);
  if (!b)
    return BLOB_ERR_HANDLE;
  if (lo < 0 || (hi >= 0 && hi < lo))
    return BLOB_ERR_ARG;
  ((Limit *)((char *)b + off))->lo = lo;
  ((Limit *)((char *)b + off))->hi = hi;
  return BLOB_OK;
}

static int getLimit(void *h, size_t off, int *lo, int *hi)
{
  Blob *b = blob(h);
  *lo = *hi = 0;
  if (!b)
    return BLOB_ERR_HANDLE;
  *lo = ((Limit *)((char *)b + off))->lo;
  *hi = ((Limit *)((char *)b + off))->hi;
  return BLOB_OK;
}

#define LIMIT(Name, field) \
  CVC_API int BlobSet##Name(void *h, int lo, int hi) { return setLimit(h, offsetof(Blob, field), lo, hi); } \
  CVC_API int BlobGet##Name(void *h, int *lo, int *hi) { return getLimit(h, offsetof(Blob, field), lo, hi); }
LIMIT(LimitArea, area)
LIMIT(LimitHeight, height)
LIMIT(LimitWidth, width)
LIMIT(HoleLimitArea, holeArea)
LIMIT(HoleLimitHeight, holeHeight)
LIMIT(HoleLimitWidth, holeWidth)
LIMIT(LimitNoHoles, noHoles)
LIMIT(LimitNoMeasHoles, noMeasHoles)

static int within(Limit l, long v)
{
  return v >= l.lo && (l.hi < 0 || v <= l.hi);
}

CVC_API int BlobSetArea(void *h, int plane, int left, int top, int right, int bottom)
{
  Blob *b = blob(h);
  if (!b)
    return BLOB_ERR_HANDLE;
  if (plane < 0 || right < left || bottom < top)
    return BLOB_ERR_ARG;
  b->areaPlane = plane;
  b->areaL = left;
  b->areaT = top;
  b->areaR = right;
  b->areaB = bottom;
  return BLOB_OK;
}

CVC_API int BlobSetObjectFeatureRange(void *h, int featureMin, int featureMax)
{
  Blob *b = blob(h);
  if (!b)
    return BLOB_ERR_HANDLE;
  if (featureMax < featureMin)
    return BLOB_ERR_ARG;
  b->featMin = featureMin;
  b->featMax = featureMax;
  return BLOB_OK;
}

CVC_API int BlobGetObjectFeatureRange(void *h, int *featureMin, int *featureMax)
{
  Blob *b = blob(h);
  *featureMin = *featureMax = 0;
  if (!b)
    return BLOB_ERR_HANDLE;
  *featureMin = b->featMin;
  *featureMax = b->featMax;
  return BLOB_OK;
}

/* feature 0: pixels below the threshold are objects (black to feature); 1: the threshold and above. */
CVC_API int BlobSetObjectFeature(void *h, int threshold, int feature)
{
  Blob *b = blob(h);
  if (!b)
    return BLOB_ERR_HANDLE;
  if (feature == 0)
    return BlobSetObjectFeatureRange(h, 0, threshold - 1);
  if (feature == 1)
    return BlobSetObjectFeatureRange(h, threshold, maxValue(b->img));
  return BLOB_ERR_ARG;
}

CVC_API int BlobSetObjectTouchBorder(void *h, int mask)
{
  Blob *b = blob(h);
  if (!b)
    return BLOB_ERR_HANDLE;
  b->border = mask;
  return BLOB_OK;
}

CVC_API int BlobGetObjectTouchBorder(void *h, int *mask)
{
  Blob *b = blob(h);
  *mask = b ? b->border : 0;
  return b ? BLOB_OK : BLOB_ERR_HANDLE;
}

/* The stand-in measures everything whatever the mode; the mode is kept for the getter. */
CVC_API int BlobSetExtractionMode(void *h, int mode)
{
  Blob *b = blob(h);
  if (!b)
    return BLOB_ERR_HANDLE;
  b->extraction = mode;
  return BLOB_OK;
}

CVC_API int BlobGetExtractionMode(void *h, int *mode)
{
  Blob *b = blob(h);
  *mode = b ? b->extraction : 0;
  return b ? BLOB_OK : BLOB_ERR_HANDLE;
}

CVC_API int BlobSetNumFeret(void *h, int val)
{
  Blob *b = blob(h);
  if (!b)
    return BLOB_ERR_HANDLE;
  if (val < 1)
    return BLOB_ERR_ARG;
  b->numFeret = val;
  return BLOB_OK;
}

CVC_API int BlobGetNumFeret(void *h, int *numFeret)
{
  Blob *b = blob(h);
  *numFeret = b ? b->numFeret : 0;
  return b ? BLOB_OK : BLOB_ERR_HANDLE;
}

CVC_API int BlobGetNumFeretEx(void *h, int *numFeret)
{
  return BlobGetNumFeret(h, numFeret);
}

/* Memory: four pools (objects, holes and the streaks of each); Ex reaches objects and streaks. */
CVC_API int BlobSetMaxMemory(void *h, int numBlobs, int numHoles, int swObjects, int swHoles)
{
  Blob *b = blob(h);
  if (!b)
    return BLOB_ERR_HANDLE;
  if (numBlobs < 0 || numHoles < 0 || swObjects < 0 || swHoles < 0)
    return BLOB_ERR_ARG;
  b->maxBlobs = numBlobs;
  b->maxHoles = numHoles;
  b->maxSwObjects = swObjects;
  b->maxSwHoles = swHoles;
  return BLOB_OK;
}

CVC_API int BlobGetMaxNumBlobs(void *h, int *numBlobs, int *numHoles, int *swObjects, int *swHoles)
{
  Blob *b = blob(h);
  *numBlobs = *numHoles = *swObjects = *swHoles = 0;
  if (!b)
    return BLOB_ERR_HANDLE;
  *numBlobs = b->maxBlobs;
  *numHoles = b->maxHoles;
  *swObjects = b->maxSwObjects;
  *swHoles = b->maxSwHoles;
  return BLOB_OK;
}

CVC_API int BlobSetMaxMemoryEx(void *h, int numObjects, int numStreaks)
{
  Blob *b = blob(h);
  if (!b)
    return BLOB_ERR_HANDLE;
  if (numObjects < 0 || numStreaks < 0)
    return BLOB_ERR_ARG;
  b->maxBlobs = numObjects;
  b->maxSwObjects = numStreaks;
  return BLOB_OK;
}

CVC_API int BlobGetMaxMemoryEx(void *h, int *numObjects, int *numStreaks)
{
  Blob *b = blob(h);
  *numObjects = b ? b->maxBlobs : 0;
  *numStreaks = b ? b->maxSwObjects : 0;
  return b ? BLOB_OK : BLOB_ERR_HANDLE;
}

/* Sorting */

static __thread const Blob *sortBlob;

static double sortKey(const Blob *b, int i)
{
  const Obj *o = &b->objs[i];
  switch (b->sortMode) {
  case SORT_SIZE: return o->n;
  case SORT_POSX: return o->cx;
  case SORT_POSY: return o->cy;
  case SORT_DISTANCE: return hypot(o->cx - b->sortX, o->cy - b->sortY);
  }
  return i;
}

static int compareResults(const void *pa, const void *pb)
{
  int a = *(const int *)pa, c = *(const int *)pb;
  double ka = sortKey(sortBlob, a), kc = sortKey(sortBlob, c);
  int sign = (sortBlob->sortMode != SORT_UNSORTED && sortBlob->sortOrder == ORDER_FALLING) ? -1 : 1;
  if (ka != kc)
    return ka < kc ? -sign : sign;
  return a < c ? -1 : a > c;            /* equal keys keep the labelling order */
}

static int sortResults(Blob *b)
{
  int i;
  free(b->res);
  b->res = (int *)malloc(sizeof(int) * (size_t)(b->nObjs ? b->nObjs : 1));
  if (!b->res) {
    b->nRes = 0;
    return BLOB_ERR_MEMORY;
  }
  for (i = 0; i < b->nObjs; i++)
    b->res[i] = i;
  sortBlob = b;
  qsort(b->res, (size_t)b->nObjs, sizeof(int), compareResults);
  b->nRes = (b->lastEntry > 0 && b->lastEntry < b->nObjs) ? b->lastEntry : b->nObjs;
  return BLOB_OK;
}

static int checkSort(int mode, int order)
{
  return mode >= SORT_UNSORTED && mode <= SORT_DISTANCE && (order == ORDER_FALLING || order == ORDER_RISING);
}

CVC_API int BlobSetSortParameter(void *h, int mode, int x, int y, int sortOrder)
{
  Blob *b = blob(h);
  if (!b)
    return BLOB_ERR_HANDLE;
  if (!checkSort(mode, sortOrder))
    return BLOB_ERR_ARG;
  b->sortMode = mode;
  b->sortX = x;
  b->sortY = y;
  b->sortOrder = sortOrder;
  return BLOB_OK;
}

CVC_API int BlobSetNumBlobs(void *h, int lastEntry)
{
  Blob *b = blob(h);
  if (!b)
    return BLOB_ERR_HANDLE;
  b->lastEntry = lastEntry;
  return BLOB_OK;
}

CVC_API int BlobSetSortMode(void *h, int mode, int x, int y, int lastEntry, int sortOrder)
{
  int r = BlobSetSortParameter(h, mode, x, y, sortOrder);
  return r == BLOB_OK ? BlobSetNumBlobs(h, lastEntry) : r;
}

CVC_API int BlobSort(void *h)
{
  Blob *b = blob(h);
  return b ? sortResults(b) : BLOB_ERR_HANDLE;
}

/* Labelling and measuring */

static const int dx8[8] = { 1, 1, 0, -1, -1, -1, 0, 1 };   /* clockwise on screen: E SE S SW W NW N NE */
static const int dy8[8] = { 0, 1, 1, 1, 0, -1, -1, -1 };

/* Labels the 8-connected objects of mask (w x h) from 1 in raster order; returns their count. */
static int label(const unsigned char *mask, int w, int h, int *lab, int *stack)
{
  int n = 0, i, k;
  memset(lab, 0, sizeof(int) * (size_t)w * (size_t)h);
  for (i = 0; i < w * h; i++) {
    int top = 0;
    if (!mask[i] || lab[i])
      continue;
    lab[i] = ++n;
    stack[top++] = i;
    while (top) {
      int p = stack[--top], x = p % w, y = p / w;
      for (k = 0; k < 8; k++) {
        int nx = x + dx8[k], ny = y + dy8[k], q = ny * w + nx;
        if (nx >= 0 && ny >= 0 && nx < w && ny < h && mask[q] && !lab[q]) {
          lab[q] = n;
          stack[top++] = q;
        }
      }
    }
  }
  return n;
}

/* Holes: background regions (4-connected) inside the object's box that the outside can't reach. */
static int countHoles(const Blob *b, Obj *o)
{
  int w = o->x1 - o->x0 + 3, h = o->y1 - o->y0 + 3, i, k, total = 0;
  unsigned char *g = (unsigned char *)calloc((size_t)w * (size_t)h, 1);
  int *stack = (int *)malloc(sizeof(int) * (size_t)w * (size_t)h);
  if (!g || !stack) {
    free(g);
    free(stack);
    return BLOB_ERR_MEMORY;
  }
  for (i = 0; i < o->n; i++)
    g[(o->ys[i] - o->y0 + 1) * w + (o->xs[i] - o->x0 + 1)] = 1;
  o->holes = o->measHoles = 0;
  for (i = 0; i < w * h; i++) {
    int top = 0, area = 0, hx0 = w, hx1 = -1, hy0 = h, hy1 = -1;
    if (g[i])
      continue;
    g[i] = 2;
    stack[top++] = i;
    while (top) {
      int p = stack[--top], x = p % w, y = p / w;
      area++;
      if (x < hx0) hx0 = x;
      if (x > hx1) hx1 = x;
      if (y < hy0) hy0 = y;
      if (y > hy1) hy1 = y;
      for (k = 0; k < 8; k += 2) {
        int nx = x + dx8[k], ny = y + dy8[k];
        if (nx >= 0 && ny >= 0 && nx < w && ny < h && !g[ny * w + nx]) {
          g[ny * w + nx] = 2;
          stack[top++] = ny * w + nx;
        }
      }
    }
    if (i == 0)                         /* the region around the object */
      continue;
    o->holes++;
    total++;
    if (within(b->holeArea, area) && within(b->holeWidth, hx1 - hx0 + 1) && within(b->holeHeight, hy1 - hy0 + 1))
      o->measHoles++;
  }
  free(g);
  free(stack);
  return total;
}

/* Chain code of the outer contour (Moore tracing), counted by step kind. */
static void tracePerimeter(Obj *o)
{
  int w = o->x1 - o->x0 + 3, h = o->y1 - o->y0 + 3, i;
  unsigned char *g = (unsigned char *)calloc((size_t)w * (size_t)h, 1);
  int sx, sy, cx, cy, back = 4, first = -1, steps = 0;
  o->numX = o->numY = o->numXY = 0;
  if (!g)
    return;
  for (i = 0; i < o->n; i++)
    g[(o->ys[i] - o->y0 + 1) * w + (o->xs[i] - o->x0 + 1)] = 1;
  for (i = 0; !g[i]; i++)
    ;
  sx = cx = i % w;
  sy = cy = i / w;
  for (;;) {
    int k, found = -1;
    for (k = 1; k <= 8; k++) {
      int d = (back + k) % 8;
      if (g[(cy + dy8[d]) * w + cx + dx8[d]]) {
        found = d;
        break;
      }
    }
    if (found < 0)                      /* a single pixel */
      break;
    if (cx == sx && cy == sy) {
      if (first == found)
        break;
      if (first < 0)
        first = found;
    }
    if (dx8[found] == 0) o->numY++;
    else if (dy8[found] == 0) o->numX++;
    else o->numXY++;
    /* the neighbour checked just before the one found is background; look back from there */
    {
      int bx = cx + dx8[(found + 7) % 8], by = cy + dy8[(found + 7) % 8], d;
      cx += dx8[found];
      cy += dy8[found];
      for (d = 0; d < 8; d++)
        if (cx + dx8[d] == bx && cy + dy8[d] == by)
          back = d;
    }
    if (++steps > 4 * o->n + 8)
      break;
  }
  o->perimeter = o->numX + o->numY + sqrt(2.0) * o->numXY;
  free(g);
}

static void measure(Obj *o)
{
  double sx = 0, sy = 0, m20 = 0, m02 = 0, m11 = 0, c, s, d;
  int i;
  for (i = 0; i < o->n; i++) {
    sx += o->xs[i];
    sy += o->ys[i];
  }
  o->cx = sx / o->n;
  o->cy = sy / o->n;
  for (i = 0; i < o->n; i++) {
    double x = o->xs[i] - o->cx, y = o->ys[i] - o->cy;
    m20 += x * x;
    m02 += y * y;
    m11 += x * y;
  }
  m20 /= o->n;
  m02 /= o->n;
  m11 /= o->n;
  d = sqrt((m20 - m02) * (m20 - m02) / 4 + m11 * m11);
  o->mMax = (m20 + m02) / 2 + d;
  o->mMin = (m20 + m02) / 2 - d;
  /* the moment about a line is least along the direction of largest spread */
  o->mAngle = 0.5 * atan2(2 * m11, m20 - m02) * DEG;
  c = cos(o->mAngle / DEG);
  s = sin(o->mAngle / DEG);
  o->t0 = o->t1 = 0;
  for (i = 0; i < o->n; i++) {
    double t = (o->xs[i] - o->cx) * c + (o->ys[i] - o->cy) * s;
    if (t < o->t0) o->t0 = t;
    if (t > o->t1) o->t1 = t;
  }
  tracePerimeter(o);
}

/* Labels mask (w x h, origin ox/oy in the result's frame), keeps the objects whose last line lies
   in [fromLine, toLine], filters and measures them, and sorts the results. */
static int analyse(Blob *b, int fromLine, int toLine)
{
  const unsigned char *mask = b->mask;
  int w = b->mw, h = b->mh, n = 0, i, totalHoles = 0, r = BLOB_OK;
  long streaks = 0;
  int *lab = (int *)malloc(sizeof(int) * (size_t)w * (size_t)h);
  int *stack = (int *)malloc(sizeof(int) * ((size_t)w * (size_t)h + 1));
  Obj *all = NULL;
  freeResults(b);
  if (!lab || !stack) {
    r = BLOB_ERR_MEMORY;
    goto done;
  }
  for (i = 0; i < w * h; i++)
    if (mask[i] && (i % w == 0 || !mask[i - 1]))
      streaks++;
  if (b->maxSwObjects && streaks > b->maxSwObjects) {
    r = BLOB_ERR_MEMORY;
    goto done;
  }
  n = label(mask, w, h, lab, stack);
  if (b->maxBlobs && n > b->maxBlobs) {
    r = BLOB_ERR_MEMORY;
    goto done;
  }
  all = (Obj *)calloc((size_t)(n ? n : 1), sizeof(Obj));
  b->objs = (Obj *)calloc((size_t)(n ? n : 1), sizeof(Obj));
  if (!all || !b->objs) {
    r = BLOB_ERR_MEMORY;
    goto done;
  }
  for (i = 0; i < n; i++) {
    all[i].x0 = all[i].y0 = INT_MAX;
    all[i].x1 = all[i].y1 = -1;
  }
  for (i = 0; i < w * h; i++) {
    Obj *o;
    int x = i % w, y = i / w;
    if (!lab[i])
      continue;
    o = &all[lab[i] - 1];
    o->n++;
    if (x < o->x0) o->x0 = x;
    if (x > o->x1) o->x1 = x;
    if (y < o->y0) o->y0 = y;
    if (y > o->y1) o->y1 = y;
  }
  for (i = 0; i < n; i++) {
    all[i].xs = (int *)malloc(sizeof(int) * (size_t)all[i].n);
    all[i].ys = (int *)malloc(sizeof(int) * (size_t)all[i].n);
    if (!all[i].xs || !all[i].ys) {
      r = BLOB_ERR_MEMORY;
      goto done;
    }
    all[i].n = 0;
  }
  for (i = 0; i < w * h; i++)
    if (lab[i]) {
      Obj *o = &all[lab[i] - 1];
      o->xs[o->n] = i % w;
      o->ys[o->n++] = i / w;
    }
  for (i = 0; i < n; i++) {
    Obj *o = &all[i];
    int holes, j, keep, touches = 0;
    if (o->y1 < fromLine || o->y1 > toLine)
      continue;
    holes = countHoles(b, o);
    if (holes < 0) {
      r = holes;
      goto done;
    }
    totalHoles += holes;
    if (b->maxHoles && totalHoles > b->maxHoles) {
      r = BLOB_ERR_MEMORY;
      goto done;
    }
    if (o->x1 == w - 1) touches |= B_RIGHT;
    if (o->y0 == 0) touches |= B_TOP;
    if (o->x0 == 0) touches |= B_LEFT;
    if (o->y1 == h - 1) touches |= B_BOTTOM;
    keep = !(touches & b->border) && within(b->area, o->n) && within(b->width, o->x1 - o->x0 + 1)
        && within(b->height, o->y1 - o->y0 + 1) && within(b->noHoles, o->holes)
        && within(b->noMeasHoles, o->measHoles);
    if (!keep)
      continue;
    for (j = 0; j < o->n; j++) {
      o->xs[j] += b->ox;
      o->ys[j] += b->oy;
    }
    o->x0 += b->ox;
    o->x1 += b->ox;
    o->y0 += b->oy;
    o->y1 += b->oy;
    measure(o);
    b->objs[b->nObjs++] = *o;
    o->xs = o->ys = NULL;
  }
  r = sortResults(b);
done:
  if (all)
    for (i = 0; i < n; i++) {
      free(all[i].xs);
      free(all[i].ys);
    }
  free(all);
  free(lab);
  free(stack);
  if (r != BLOB_OK)
    freeResults(b);
  return r;
}

/* The binarised area of the current image: 1 where the value lies in the feature range. */
static unsigned char *binarise(Blob *b, int *w, int *h, int *ox, int *oy)
{
  CVCImage *img = b->img;
  int l = 0, t = 0, r = img->width - 1, bt = img->height - 1, x, y;
  unsigned char *m;
  if (b->areaPlane == b->plane) {
    l = b->areaL > 0 ? b->areaL : 0;
    t = b->areaT > 0 ? b->areaT : 0;
    r = b->areaR < r ? b->areaR : r;
    bt = b->areaB < bt ? b->areaB : bt;
  }
  if (r < l || bt < t)
    return NULL;
  *w = r - l + 1;
  *h = bt - t + 1;
  *ox = l;
  *oy = t;
  m = (unsigned char *)malloc((size_t)*w * (size_t)*h);
  if (m)
    for (y = 0; y < *h; y++)
      for (x = 0; x < *w; x++) {
        double v = cvcGetPixel(img, b->plane, l + x, t + y);
        m[y * *w + x] = v >= b->featMin && v <= b->featMax;
      }
  return m;
}

CVC_API int BlobExec(void *h)
{
  Blob *b = blob(h);
  struct timespec t0, t1;
  int r;
  if (!b)
    return BLOB_ERR_HANDLE;
  if (!b->img)
    return BLOB_ERR_IMAGE;
  clock_gettime(CLOCK_MONOTONIC, &t0);
  stopStream(b);
  free(b->mask);
  b->mask = binarise(b, &b->mw, &b->mh, &b->ox, &b->oy);
  if (!b->mask) {
    freeResults(b);
    b->mw = b->mh = 0;
    return BLOB_ERR_ARG;
  }
  r = analyse(b, 0, b->mh - 1);
  clock_gettime(CLOCK_MONOTONIC, &t1);
  b->execTime = (t1.tv_sec - t0.tv_sec) * 1e3 + (t1.tv_nsec - t0.tv_nsec) / 1e6;
  return r;
}

CVC_API int BlobGetExecTime(void *h, double *val)
{
  Blob *b = blob(h);
  *val = b ? b->execTime : 0;
  return b ? BLOB_OK : BLOB_ERR_HANDLE;
}

/* Line streaming: each LSNext appends the area of the current image below the lines streamed so
   far; objects that end above the last line are complete and become the results, the others stay
   open. LSEnd closes them. y counts the streamed lines from 0. */

CVC_API int BlobLSStart(void *h)
{
  Blob *b = blob(h);
  if (!b)
    return BLOB_ERR_HANDLE;
  freeResults(b);
  stopStream(b);
  free(b->mask);
  b->mask = NULL;
  b->mw = b->mh = 0;
  b->streaming = 1;
  return BLOB_OK;
}

static int countOpen(Blob *b)
{
  int x, i, n = 0, *lab, *stack, w = b->mw, h = b->mh;
  lab = (int *)malloc(sizeof(int) * (size_t)w * (size_t)h);
  stack = (int *)malloc(sizeof(int) * ((size_t)w * (size_t)h + 1));
  if (lab && stack) {
    int *seen;
    n = label(b->mask, w, h, lab, stack);
    seen = (int *)calloc((size_t)n + 1, sizeof(int));
    for (x = 0, i = 0; seen && x < w; x++)
      if (lab[(h - 1) * w + x] && !seen[lab[(h - 1) * w + x]]) {
        seen[lab[(h - 1) * w + x]] = 1;
        i++;
      }
    n = i;
    free(seen);
  }
  free(lab);
  free(stack);
  return n;
}

CVC_API int BlobLSNext(void *h)
{
  Blob *b = blob(h);
  int w, ch, ox, oy, r;
  unsigned char *chunk, *all;
  if (!b)
    return BLOB_ERR_HANDLE;
  if (!b->streaming)
    return BLOB_ERR_STATE;
  if (!b->img)
    return BLOB_ERR_IMAGE;
  chunk = binarise(b, &w, &ch, &ox, &oy);
  if (!chunk)
    return BLOB_ERR_ARG;
  if (b->mask && w != b->mw) {
    free(chunk);
    return BLOB_ERR_ARG;
  }
  all = (unsigned char *)realloc(b->mask, (size_t)w * (size_t)(b->mh + ch));
  if (!all) {
    free(chunk);
    return BLOB_ERR_MEMORY;
  }
  memcpy(all + (size_t)w * (size_t)b->mh, chunk, (size_t)w * (size_t)ch);
  free(chunk);
  b->mask = all;
  b->lsStart = b->mh;
  b->lsPrev = b->lsRows;
  b->mh += ch;
  b->mw = w;
  b->ox = ox;
  b->oy = 0;
  b->lsRows = b->mh;
  r = analyse(b, b->lsPrev - 1, b->lsRows - 2);
  b->lsOpen = countOpen(b);
  return r;
}

CVC_API int BlobLSEnd(void *h)
{
  Blob *b = blob(h);
  int r;
  if (!b)
    return BLOB_ERR_HANDLE;
  if (!b->streaming)
    return BLOB_ERR_STATE;
  r = b->mask ? analyse(b, b->lsRows - 1, b->lsRows - 1) : BLOB_OK;
  b->streaming = 0;
  b->lsOpen = 0;
  return r;
}

CVC_API int BlobLSGetOpenObjects(void *h, intptr_t *openObjects)
{
  Blob *b = blob(h);
  *openObjects = b ? b->lsOpen : 0;
  return b ? BLOB_OK : BLOB_ERR_HANDLE;
}

CVC_API int BlobLSGetStartLine(void *h, intptr_t *startLine)
{
  Blob *b = blob(h);
  *startLine = b ? b->lsStart : 0;
  return b ? BLOB_OK : BLOB_ERR_HANDLE;
}

/* Results */

static Obj *result(void *h, int blobNum, int *status)
{
  Blob *b = blob(h);
  *status = !b ? BLOB_ERR_HANDLE : (blobNum < 0 || blobNum >= b->nRes) ? BLOB_ERR_INDEX : BLOB_OK;
  return *status == BLOB_OK ? &b->objs[b->res[blobNum]] : NULL;
}

CVC_API int BlobGetNumBlobs(void *h, int *num)
{
  Blob *b = blob(h);
  *num = b ? b->nRes : 0;
  return b ? BLOB_OK : BLOB_ERR_HANDLE;
}

CVC_API int BlobGetNumOfHoles(void *h, int *number)
{
  Blob *b = blob(h);
  int i;
  *number = 0;
  if (!b)
    return BLOB_ERR_HANDLE;
  for (i = 0; i < b->nRes; i++)
    *number += b->objs[b->res[i]].measHoles;
  return BLOB_OK;
}

CVC_API int BlobGetNumOfMeasHoles(void *h, int blobNum, int *number)
{
  int r;
  Obj *o = result(h, blobNum, &r);
  *number = o ? o->measHoles : 0;
  return r;
}

CVC_API int BlobGetEuler(void *h, int blobNum, int *euler)
{
  int r;
  Obj *o = result(h, blobNum, &r);
  *euler = o ? 1 - o->holes : 0;
  return r;
}

CVC_API int BlobGetSize(void *h, int blobNum, intptr_t *size)
{
  int r;
  Obj *o = result(h, blobNum, &r);
  *size = o ? o->n : 0;
  return r;
}

CVC_API int BlobGetCenter(void *h, int blobNum, intptr_t *x, intptr_t *y)
{
  int r;
  Obj *o = result(h, blobNum, &r);
  *x = o ? lround(o->cx) : 0;
  *y = o ? lround(o->cy) : 0;
  return r;
}

CVC_API int BlobGetCenterEx(void *h, int blobNum, double *x, double *y)
{
  int r;
  Obj *o = result(h, blobNum, &r);
  *x = o ? o->cx : 0;
  *y = o ? o->cy : 0;
  return r;
}

/* Box origin and its width and height in pixels. */
CVC_API int BlobGetBoundingBox(void *h, int blobNum, intptr_t *x, intptr_t *y, intptr_t *dx, intptr_t *dy)
{
  int r;
  Obj *o = result(h, blobNum, &r);
  *x = *y = *dx = *dy = 0;
  if (o) {
    *x = o->x0;
    *y = o->y0;
    *dx = o->x1 - o->x0 + 1;
    *dy = o->y1 - o->y0 + 1;
  }
  return r;
}

/* Principal second moments per pixel, their ratio, and the angle (degrees) of the axis about
   which the moment is least. */
CVC_API int BlobGetMoments(void *h, int blobNum, double *min, double *max, double *ratio, double *minAngle)
{
  int r;
  Obj *o = result(h, blobNum, &r);
  *min = *max = *ratio = *minAngle = 0;
  if (o) {
    *min = o->mMin;
    *max = o->mMax;
    *ratio = o->mMax > 0 ? o->mMin / o->mMax : 1;
    *minAngle = o->mAngle;
  }
  return r;
}

/* The ends of the minimum-moment axis through the centre, at the object's outer pixels. */
CVC_API int BlobGetMinMomentPoints(void *h, int blobNum, intptr_t *x0, intptr_t *y0, intptr_t *x1, intptr_t *y1)
{
  int r;
  Obj *o = result(h, blobNum, &r);
  *x0 = *y0 = *x1 = *y1 = 0;
  if (o) {
    double c = cos(o->mAngle / DEG), s = sin(o->mAngle / DEG);
    *x0 = lround(o->cx + o->t0 * c);
    *y0 = lround(o->cy + o->t0 * s);
    *x1 = lround(o->cx + o->t1 * c);
    *y1 = lround(o->cy + o->t1 * s);
  }
  return r;
}

/* Horizontal, vertical and diagonal steps of the contour; perimeter; perimeter^2 / (4 pi area). */
CVC_API int BlobGetPerimeter(void *h, int blobNum, intptr_t *numX, intptr_t *numY, intptr_t *numXY, double *perimeter, double *ratio)
{
  int r;
  Obj *o = result(h, blobNum, &r);
  *numX = o ? o->numX : 0;
  *numY = o ? o->numY : 0;
  *numXY = o ? o->numXY : 0;
  *perimeter = o ? o->perimeter : 0;
  *ratio = o ? o->perimeter * o->perimeter / (4 * 3.14159265358979323846 * o->n) : 0;
  return r;
}

/* Feret measurements: the object's extent along a direction (degrees, y down), pixels counted
   whole; lo/hi are the outer pixel centres along it. */
static double extent(const Obj *o, double angle, double *lo, double *hi)
{
  double c = cos(angle / DEG), s = sin(angle / DEG);
  int i;
  *lo = INFINITY;
  *hi = -INFINITY;
  for (i = 0; i < o->n; i++) {
    double t = o->xs[i] * c + o->ys[i] * s;
    if (t < *lo) *lo = t;
    if (t > *hi) *hi = t;
  }
  return *hi - *lo + fabs(c) + fabs(s);
}

static void feretMinMax(const Blob *b, const Obj *o, double *min, double *max, double *amin, double *amax)
{
  int k;
  double lo, hi;
  *min = INFINITY;
  *max = -INFINITY;
  for (k = 0; k < b->numFeret; k++) {
    double a = 180.0 * k / b->numFeret, d = extent(o, a, &lo, &hi);
    if (d < *min - 1e-9) { *min = d; *amin = a; }
    if (d > *max + 1e-9) { *max = d; *amax = a; }
  }
}

CVC_API int BlobGetFeretDiameter(void *h, int blobNum, double *diameter, intptr_t arrlen)
{
  int r, k;
  Obj *o = result(h, blobNum, &r);
  double lo, hi;
  for (k = 0; o && k < arrlen && k < blob(h)->numFeret; k++)
    diameter[k] = extent(o, 180.0 * k / blob(h)->numFeret, &lo, &hi);
  return r;
}

CVC_API int BlobGetFeretDiameterAngle(void *h, int blobNum, double *diameter, double *angle, intptr_t arrlen)
{
  int r, k;
  Obj *o = result(h, blobNum, &r);
  double lo, hi;
  for (k = 0; o && k < arrlen && k < blob(h)->numFeret; k++) {
    angle[k] = 180.0 * k / blob(h)->numFeret;
    diameter[k] = extent(o, angle[k], &lo, &hi);
  }
  return r;
}

/* which: 0 min and max diameter, 1 the min diameter and the one across it, 2 the max and the one
   across it. */
static int feret(void *h, int blobNum, int which, double *min, double *max, double *amin, double *amax)
{
  int r;
  Obj *o = result(h, blobNum, &r);
  double lo, hi;
  *min = *max = *amin = *amax = 0;
  if (!o)
    return r;
  feretMinMax(blob(h), o, min, max, amin, amax);
  if (which == 1) {
    *amax = fmod(*amin + 90, 180);
    *max = extent(o, *amax, &lo, &hi);
  } else if (which == 2) {
    *amin = fmod(*amax + 90, 180);
    *min = extent(o, *amin, &lo, &hi);
  }
  return r;
}

/* Corners of the box between the outer pixel centres along the two directions of feret(which). */
static int feretBox(void *h, int blobNum, int which, intptr_t *cx, intptr_t *cy, int arrlen)
{
  double min, max, a, c, alo, ahi, clo, chi, ua[2], uc[2], det;
  double s[4], t[4];
  int r = feret(h, blobNum, which, &min, &max, &a, &c), k;
  Obj *o;
  if (r != BLOB_OK)
    return r;
  o = result(h, blobNum, &r);
  ua[0] = cos(a / DEG); ua[1] = sin(a / DEG);
  uc[0] = cos(c / DEG); uc[1] = sin(c / DEG);
  det = ua[0] * uc[1] - ua[1] * uc[0];
  if (fabs(det) < 1e-9) {              /* one direction: take the box across it */
    c = a + 90;
    uc[0] = cos(c / DEG); uc[1] = sin(c / DEG);
    det = ua[0] * uc[1] - ua[1] * uc[0];
  }
  extent(o, a, &alo, &ahi);
  extent(o, c, &clo, &chi);
  s[0] = alo; t[0] = clo;
  s[1] = ahi; t[1] = clo;
  s[2] = ahi; t[2] = chi;
  s[3] = alo; t[3] = chi;
  for (k = 0; k < 4 && k < arrlen; k++) {
    cx[k] = lround((s[k] * uc[1] - t[k] * ua[1]) / det);
    cy[k] = lround((t[k] * ua[0] - s[k] * uc[0]) / det);
  }
  return r;
}

CVC_API int BlobGetFeretDiamMinMax(void *h, int n, double *min, double *max)
{
  double a, c;
  return feret(h, n, 0, min, max, &a, &c);
}

CVC_API int BlobGetFeretDiamMinMaxAngle(void *h, int n, double *min, double *max, double *amin, double *amax)
{
  return feret(h, n, 0, min, max, amin, amax);
}

CVC_API int BlobGetFeretDiamMinMaxBBox(void *h, int n, intptr_t *cx, intptr_t *cy, int arrlen)
{
  return feretBox(h, n, 0, cx, cy, arrlen);
}

CVC_API int BlobGetFeretDiamMin(void *h, int n, double *min, double *max)
{
  double a, c;
  return feret(h, n, 1, min, max, &a, &c);
}

CVC_API int BlobGetFeretDiamMinAngle(void *h, int n, double *min, double *max, double *amin, double *amax)
{
  return feret(h, n, 1, min, max, amin, amax);
}

CVC_API int BlobGetFeretDiamMinBBox(void *h, int n, intptr_t *cx, intptr_t *cy, int arrlen)
{
  return feretBox(h, n, 1, cx, cy, arrlen);
}

CVC_API int BlobGetFeretDiamMax(void *h, int n, double *min, double *max)
{
  double a, c;
  return feret(h, n, 2, min, max, &a, &c);
}

CVC_API int BlobGetFeretDiamMaxAngle(void *h, int n, double *min, double *max, double *amin, double *amax)
{
  return feret(h, n, 2, min, max, amin, amax);
}

CVC_API int BlobGetFeretDiamMaxBBox(void *h, int n, intptr_t *cx, intptr_t *cy, int arrlen)
{
  return feretBox(h, n, 2, cx, cy, arrlen);
}

/* Convex hull from the outer pixel in each of numFeret directions around the circle: the points
   (one a direction), the hull's perimeter, the pixels inside it, and the ratios
   size / convex area and convex perimeter / perimeter. */
static int hullPoints(void *h, int blobNum, double *px, double *py, const Obj **obj)
{
  int r, k, i, n;
  const Obj *o = result(h, blobNum, &r);
  *obj = o;
  if (!o)
    return 0;
  n = blob(h)->numFeret;
  for (k = 0; k < n; k++) {
    double a = 2 * 3.14159265358979323846 * k / n, c = cos(a), s = sin(a), best = -INFINITY, side = -INFINITY;
    for (i = 0; i < o->n; i++) {
      double t = o->xs[i] * c + o->ys[i] * s, u = -o->xs[i] * s + o->ys[i] * c;
      if (t > best + 1e-9 || (t > best - 1e-9 && u > side)) {
        best = t;
        side = u;
        px[k] = o->xs[i];
        py[k] = o->ys[i];
      }
    }
  }
  return n;
}

CVC_API int BlobGetConvexPoints(void *h, int blobNum, intptr_t *kx, intptr_t *ky)
{
  const Obj *o;
  int r, k, n;
  double *px, *py;
  result(h, blobNum, &r);
  if (r != BLOB_OK)
    return r;
  n = blob(h)->numFeret;
  px = (double *)malloc(sizeof(double) * (size_t)n * 2);
  if (!px)
    return BLOB_ERR_MEMORY;
  py = px + n;
  hullPoints(h, blobNum, px, py, &o);
  for (k = 0; k < n; k++) {
    kx[k] = (intptr_t)px[k];
    ky[k] = (intptr_t)py[k];
  }
  free(px);
  return BLOB_OK;
}

CVC_API int BlobGetConvex(void *h, int blobNum, double *convexPerimeter, double *convexArea,
                          double *convexAreaRatio, double *convexPerimeterRatio)
{
  const Obj *o;
  int r, k, n, x, y, area = 0;
  double *px, *py, per = 0;
  *convexPerimeter = *convexArea = *convexAreaRatio = *convexPerimeterRatio = 0;
  result(h, blobNum, &r);
  if (r != BLOB_OK)
    return r;
  n = blob(h)->numFeret;
  px = (double *)malloc(sizeof(double) * (size_t)n * 2);
  if (!px)
    return BLOB_ERR_MEMORY;
  py = px + n;
  hullPoints(h, blobNum, px, py, &o);
  for (k = 0; k < n; k++)
    per += hypot(px[(k + 1) % n] - px[k], py[(k + 1) % n] - py[k]);
  /* the points go clockwise on screen (y down): inside lies right of every edge */
  for (y = o->y0; y <= o->y1; y++)
    for (x = o->x0; x <= o->x1; x++) {
      int in = 1;
      for (k = 0; k < n && in; k++) {
        double ex = px[(k + 1) % n] - px[k], ey = py[(k + 1) % n] - py[k];
        in = ex * (y - py[k]) - ey * (x - px[k]) >= -1e-9;
      }
      area += in;
    }
  free(px);
  *convexPerimeter = per;
  *convexArea = area;
  *convexAreaRatio = area ? (double)o->n / area : 0;
  *convexPerimeterRatio = o->perimeter > 0 ? per / o->perimeter : 1;
  return BLOB_OK;
}

/* index 0: the binarised area of the last run (255 object, 0 background); index 1: each result's
   pixels set to its result number + 1 (numbers beyond the value range saturate). The image must
   cover the run's frame. */
CVC_API int BlobGetResultImage(void *h, void *image, int index)
{
  Blob *b = blob(h);
  CVCImage *img = cvcImage(image);
  int x, y, i, j;
  if (!b)
    return BLOB_ERR_HANDLE;
  if (!img || img->width < b->ox + b->mw || img->height < b->oy + b->mh || !b->mask)
    return BLOB_ERR_IMAGE;
  if (index != 0 && index != 1)
    return BLOB_ERR_ARG;
  for (y = 0; y < img->height; y++)
    for (x = 0; x < img->width; x++)
      cvcSetPixel(img, 0, x, y, 0);
  if (index == 0) {
    for (y = 0; y < b->mh; y++)
      for (x = 0; x < b->mw; x++)
        cvcSetPixel(img, 0, b->ox + x, b->oy + y, b->mask[y * b->mw + x] ? 255 : 0);
  } else {
    for (i = 0; i < b->nRes; i++) {
      const Obj *o = &b->objs[b->res[i]];
      for (j = 0; j < o->n; j++)
        cvcSetPixel(img, 0, o->xs[j], o->ys[j], i + 1);
    }
  }
  return BLOB_OK;
}

/* dst (plane 0) = 255 where low <= src <= high inside rect (Left, Top, Right, Bottom, inclusive),
   else 0. dst has src's size; it may be src itself. */
typedef struct { double left, top, right, bottom; } TDRect;

CVC_API int BlobBinariseImage(void *src, TDRect *rect, int plane, int low, int high, void *dst)
{
  CVCImage *s = cvcImage(src), *d = cvcImage(dst);
  int x, y;
  if (!s || !d || plane < 0 || plane >= s->planes || d->width != s->width || d->height != s->height)
    return BLOB_ERR_IMAGE;
  if (!rect || rect->right < rect->left || rect->bottom < rect->top)
    return BLOB_ERR_ARG;
  for (y = 0; y < s->height; y++)
    for (x = 0; x < s->width; x++) {
      double v = cvcGetPixel(s, plane, x, y);
      int in = x >= rect->left && x <= rect->right && y >= rect->top && y <= rect->bottom;
      cvcSetPixel(d, 0, x, y, in && v >= low && v <= high ? 255 : 0);
    }
  return BLOB_OK;
}

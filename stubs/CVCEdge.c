/* Stand-in for the native CVCEdge library, which can't be had here: projects a parallelogram area
   of a plane onto its x side (mean across it), filters, derives and normalises projections, and
   finds threshold (T), contrast (C, OS) and zero-crossing edges on them; S variants work on the
   normalised projection. */
#include <math.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include "cvc.h"

#define TAG_PROJ CVC_TAG('P', 'R', 'O', 'J')
#define TAG_EDGR CVC_TAG('E', 'D', 'G', 'R')
#define COLORMAX 255.0

/* Areas (cvc.h's TArea): the search runs along the x side, from the origin to (x1, y1). */
/* Position in the image and quality: the signed slope at the edge; in grey values / 255 for the
   finders, relative to the signal's range for zero crossings. */
typedef struct { double x, y, quality; } TEdgeResult;
typedef struct { int x, y, val; } TLongProjection;
typedef struct { double x, y, val; } TDoubleProjection;

typedef struct {
  CVCObj h;
  intptr_t n;
  TDoubleProjection *p;                 /* one sample a step along the x side: where it lies, its value */
} Projection;

typedef struct {
  CVCObj h;
  int n;
  TEdgeResult *r;
} Results;

enum { POL_ANY = 0, POL_POSITIVE = 1, POL_NEGATIVE = 2 };

static void destroyProjection(void *self)
{
  free(((Projection *)self)->p);
}

static void destroyResults(void *self)
{
  free(((Results *)self)->r);
}

static Projection *newProjection(intptr_t n)
{
  Projection *p = (Projection *)cvcNew(sizeof(Projection), TAG_PROJ, destroyProjection);
  if (!p)
    return NULL;
  p->n = n;
  p->p = (TDoubleProjection *)calloc((size_t)(n ? n : 1), sizeof(TDoubleProjection));
  if (!p->p) {
    void *o = p;
    ReleaseObject(&o);
    return NULL;
  }
  return p;
}

static Results *newResults(int n)
{
  Results *r = (Results *)cvcNew(sizeof(Results), TAG_EDGR, destroyResults);
  if (!r)
    return NULL;
  r->r = (TEdgeResult *)calloc((size_t)(n ? n : 1), sizeof(TEdgeResult));
  if (!r->r) {
    void *o = r;
    ReleaseObject(&o);
    return NULL;
  }
  return r;
}

/* The sampling grid of an area: n samples along x, m across, one each 1/density pixel. */
typedef struct {
  const CVCImage *img;
  int plane, n, m;
  double ox, oy, ux, uy, vx, vy;
} Grid;

static int grid(Grid *g, void *image, int index, int density, TArea a)
{
  double lu = hypot(a.x1 - a.x0, a.y1 - a.y0), lv = hypot(a.x2 - a.x0, a.y2 - a.y0);
  int c;
  g->img = cvcImage(image);
  if (!g->img || index < 0 || index >= g->img->planes || density < 1)
    return 0;
  g->plane = index;
  g->n = (int)floor(lu * density + 0.5);
  g->m = (int)floor(lv * density + 0.5);
  if (g->n < 1) g->n = 1;
  if (g->m < 1) g->m = 1;
  g->ox = a.x0;
  g->oy = a.y0;
  g->ux = lu > 0 ? (a.x1 - a.x0) / lu / density : 0;
  g->uy = lu > 0 ? (a.y1 - a.y0) / lu / density : 0;
  g->vx = lv > 0 ? (a.x2 - a.x0) / lv / density : 0;
  g->vy = lv > 0 ? (a.y2 - a.y0) / lv / density : 0;
  for (c = 0; c < 4; c++) {             /* every sample must lie on a pixel of the image */
    double x = g->ox + (c & 1) * (g->n - 1) * g->ux + (c >> 1) * (g->m - 1) * g->vx;
    double y = g->oy + (c & 1) * (g->n - 1) * g->uy + (c >> 1) * (g->m - 1) * g->vy;
    if (x < -0.5 - 1e-9 || y < -0.5 - 1e-9 || x > g->img->width - 0.5 + 1e-9 || y > g->img->height - 0.5 + 1e-9)
      return 0;
  }
  return 1;
}

static double sample(const Grid *g, double x, double y)
{
  int ix, iy, jx, jy;
  double fx, fy;
  if (x < 0) x = 0;
  if (y < 0) y = 0;
  ix = (int)floor(x);
  iy = (int)floor(y);
  if (ix > g->img->width - 1) ix = g->img->width - 1;
  if (iy > g->img->height - 1) iy = g->img->height - 1;
  fx = x - ix;
  fy = y - iy;
  jx = ix + 1 < g->img->width ? ix + 1 : ix;
  jy = iy + 1 < g->img->height ? iy + 1 : iy;
  return (1 - fy) * ((1 - fx) * cvcGetPixel(g->img, g->plane, ix, iy) + fx * cvcGetPixel(g->img, g->plane, jx, iy))
       + fy * ((1 - fx) * cvcGetPixel(g->img, g->plane, ix, jy) + fx * cvcGetPixel(g->img, g->plane, jx, jy));
}

static void normalise(Projection *p)
{
  double lo = INFINITY, hi = -INFINITY;
  intptr_t i;
  for (i = 0; i < p->n; i++) {
    if (p->p[i].val < lo) lo = p->p[i].val;
    if (p->p[i].val > hi) hi = p->p[i].val;
  }
  for (i = 0; i < p->n; i++)
    p->p[i].val = hi > lo ? (p->p[i].val - lo) * COLORMAX / (hi - lo) : 0;
}

/* The mean across the area at each sample along x; it lies on the area's middle line. */
static Projection *project(void *image, int index, int density, TArea a, int norm)
{
  Grid g;
  Projection *p;
  int i, j;
  if (!grid(&g, image, index, density, a) || !(p = newProjection(g.n)))
    return NULL;
  for (i = 0; i < g.n; i++) {
    double sum = 0;
    for (j = 0; j < g.m; j++)
      sum += sample(&g, g.ox + i * g.ux + j * g.vx, g.oy + i * g.uy + j * g.vy);
    p->p[i].x = g.ox + i * g.ux + (g.m - 1) / 2.0 * g.vx;
    p->p[i].y = g.oy + i * g.uy + (g.m - 1) / 2.0 * g.vy;
    p->p[i].val = sum / g.m;
  }
  if (norm)
    normalise(p);
  return p;
}

CVC_API int GetProjectionEx(void *image, int index, int density, TArea area, void **projection)
{
  *projection = project(image, index, density, area, 0);
  return *projection != NULL;
}

CVC_API int GetNormProjectionEx(void *image, int index, int density, TArea area, void **projection)
{
  *projection = project(image, index, density, area, 1);
  return *projection != NULL;
}

/* Writes the projection back into the area: each sampled pixel gets the value of its column. */
CVC_API int WriteProjection(void *image, int index, int density, TArea area)
{
  Projection *p = project(image, index, density, area, 0);
  Grid g;
  int i, j;
  if (!p)
    return 0;
  grid(&g, image, index, density, area);
  for (i = 0; i < g.n; i++)
    for (j = 0; j < g.m; j++)
      cvcSetPixel((CVCImage *)g.img, index, (int)lround(g.ox + i * g.ux + j * g.vx),
                  (int)lround(g.oy + i * g.uy + j * g.vy), p->p[i].val);
  void *o = p;
  ReleaseObject(&o);
  return 1;
}

CVC_API int GetAreaSize(void *image, TArea area, int density, int *width, int *height)
{
  Grid g;
  *width = *height = 0;
  if (!grid(&g, image, 0, density, area))
    return 0;
  *width = g.n;
  *height = g.m;
  return 1;
}

CVC_API int IsProjection(void *projection)
{
  return cvcCast(projection, TAG_PROJ) != NULL;
}

/* Share and Release give the new reference count, -1 for what is no projection. */
static int share(void *obj, unsigned tag)
{
  CVCObj *o = (CVCObj *)cvcCast(obj, tag);
  return o && ShareObject(o) ? o->refs : -1;
}

static int release(void *obj, unsigned tag)
{
  CVCObj *o = (CVCObj *)cvcCast(obj, tag);
  int left;
  if (!o)
    return -1;
  left = o->refs - 1;
  ReleaseObject(&obj);
  return left;
}

CVC_API int ShareProjection(void *projection)
{
  return share(projection, TAG_PROJ);
}

CVC_API int ReleaseProjection(void *projection)
{
  return release(projection, TAG_PROJ);
}

CVC_API int GetLength(void *projection, intptr_t *length)
{
  Projection *p = (Projection *)cvcCast(projection, TAG_PROJ);
  *length = p ? p->n : 0;
  return p != NULL;
}

CVC_API int CopyLongBuffer(void *projection, TLongProjection *buffer)
{
  Projection *p = (Projection *)cvcCast(projection, TAG_PROJ);
  intptr_t i;
  if (!p || !buffer)
    return 0;
  for (i = 0; i < p->n; i++) {
    buffer[i].x = (int)lround(p->p[i].x);
    buffer[i].y = (int)lround(p->p[i].y);
    buffer[i].val = (int)lround(p->p[i].val);
  }
  return 1;
}

CVC_API int CopyDoubleBuffer(void *projection, TDoubleProjection *buffer)
{
  Projection *p = (Projection *)cvcCast(projection, TAG_PROJ);
  if (!p || !buffer)
    return 0;
  memcpy(buffer, p->p, sizeof(TDoubleProjection) * (size_t)p->n);
  return 1;
}

static Projection *copyProjection(void *projection)
{
  Projection *in = (Projection *)cvcCast(projection, TAG_PROJ), *out;
  if (!in || !(out = newProjection(in->n)))
    return NULL;
  memcpy(out->p, in->p, sizeof(TDoubleProjection) * (size_t)in->n);
  return out;
}

/* Convolution with size kernel elements centred on each sample (edges repeat the end values),
   divided by the kernel's sum when that is not 0. */
CVC_API int Filter(void *projectionIn, const int *kernel, intptr_t size, void **projectionOut)
{
  Projection *in = (Projection *)cvcCast(projectionIn, TAG_PROJ), *out;
  intptr_t i, k, sum = 0;
  *projectionOut = NULL;
  if (!in || !kernel || size < 1 || !(out = copyProjection(projectionIn)))
    return 0;
  for (k = 0; k < size; k++)
    sum += kernel[k];
  for (i = 0; i < in->n; i++) {
    double v = 0;
    for (k = 0; k < size; k++) {
      intptr_t j = i + k - size / 2;
      j = j < 0 ? 0 : j >= in->n ? in->n - 1 : j;
      v += kernel[k] * in->p[j].val;
    }
    out->p[i].val = sum ? v / sum : v;
  }
  *projectionOut = out;
  return 1;
}

/* Central differences, one-sided at the ends. */
CVC_API int Derivation(void *projectionIn, void **projectionOut)
{
  Projection *in = (Projection *)cvcCast(projectionIn, TAG_PROJ), *out;
  intptr_t i;
  *projectionOut = NULL;
  if (!in || !(out = copyProjection(projectionIn)))
    return 0;
  for (i = 0; i < in->n; i++) {
    intptr_t a = i > 0 ? i - 1 : 0, b = i + 1 < in->n ? i + 1 : in->n - 1;
    out->p[i].val = b > a ? (in->p[b].val - in->p[a].val) / (double)(b - a) : 0;
  }
  *projectionOut = out;
  return 1;
}

/* Minimum to 0, maximum to 255. */
CVC_API int Normalize(void *projectionIn, void **projectionOut)
{
  Projection *out = copyProjection(projectionIn);
  *projectionOut = out;
  if (!out)
    return 0;
  normalise(out);
  return 1;
}

/* The image position of a place (in samples) along the projection. */
static TEdgeResult at(const Projection *p, double pos, double quality)
{
  TEdgeResult r;
  intptr_t i = (intptr_t)floor(pos);
  double f;
  if (i < 0) i = 0;
  if (i > p->n - 2) i = p->n > 1 ? p->n - 2 : 0;
  f = pos - i;
  r.x = p->n > 1 ? p->p[i].x + f * (p->p[i + 1].x - p->p[i].x) : p->p[0].x;
  r.y = p->n > 1 ? p->p[i].y + f * (p->p[i + 1].y - p->p[i].y) : p->p[0].y;
  r.quality = quality;
  return r;
}

/* Sign changes of the values; a run of zeros between opposite signs crosses at its middle. */
CVC_API int ZeroCrossings(void *projection, intptr_t maxCount, void **results)
{
  Projection *p = (Projection *)cvcCast(projection, TAG_PROJ);
  Results *r;
  double lo = INFINITY, hi = -INFINITY;
  intptr_t i, j;
  *results = NULL;
  if (!p || maxCount < 0 || !(r = newResults((int)(p->n < maxCount ? p->n : maxCount))))
    return 0;
  for (i = 0; i < p->n; i++) {
    if (p->p[i].val < lo) lo = p->p[i].val;
    if (p->p[i].val > hi) hi = p->p[i].val;
  }
  for (i = 0; i < p->n && r->n < maxCount; i = j) {
    double a = p->p[i].val, b;
    for (j = i + 1; j < p->n && p->p[j].val == 0; j++)
      ;
    if (j >= p->n)
      break;
    b = p->p[j].val;
    if (a == 0 || (a < 0) == (b < 0))
      continue;
    r->r[r->n++] = at(p, j == i + 1 ? i + a / (a - b) : (i + j) / 2.0,
                      (b - a) / (j - i) / (hi > lo ? hi - lo : 1));
  }
  *results = r;
  return 1;
}

/* Edges of one polarity on the values: contrast 0 where they cross the threshold, contrast 1
   where the step to the next sample reaches it (at the steepest step of each run). */
static int edges(const Projection *p, int contrast, double threshold, int polarity, TEdgeResult *out, int max)
{
  int n = 0, s, k;
  intptr_t i;
  for (s = 1; s >= -1; s -= 2) {
    if ((s > 0 && polarity == POL_NEGATIVE) || (s < 0 && polarity == POL_POSITIVE))
      continue;
    for (i = 0; i + 1 < p->n && n < max; i++) {
      double a = p->p[i].val, b = p->p[i + 1].val, g = s * (b - a);
      if (!contrast) {
        if (s > 0 ? (a < threshold && b >= threshold) : (a >= threshold && b < threshold))
          out[n++] = at(p, i + (threshold - a) / (b - a), (b - a) / COLORMAX);
      } else if (g >= threshold && g > 0) {
        intptr_t best = i;
        double l, c, r, d;
        while (i + 2 < p->n && s * (p->p[i + 2].val - p->p[i + 1].val) >= threshold && s * (p->p[i + 2].val - p->p[i + 1].val) > 0) {
          i++;
          if (s * (p->p[i + 1].val - p->p[i].val) > s * (p->p[best + 1].val - p->p[best].val))
            best = i;
        }
        c = s * (p->p[best + 1].val - p->p[best].val);
        l = best > 0 ? s * (p->p[best].val - p->p[best - 1].val) : c;
        r = best + 2 < p->n ? s * (p->p[best + 2].val - p->p[best + 1].val) : c;
        d = l - 2 * c + r;
        out[n++] = at(p, best + 0.5 + (d < 0 ? 0.5 * (l - r) / d : 0), s * c / COLORMAX);
      }
    }
  }
  /* both polarities: in the order along the line */
  for (i = 1; i < n; i++)
    for (k = (int)i; k > 0 && hypot(out[k].x - p->p[0].x, out[k].y - p->p[0].y) < hypot(out[k - 1].x - p->p[0].x, out[k - 1].y - p->p[0].y); k--) {
      TEdgeResult t = out[k];
      out[k] = out[k - 1];
      out[k - 1] = t;
    }
  return n;
}

/* All edges of a projection, at most max (0: as many as there are samples). */
static TEdgeResult *find(void *image, int index, int density, TArea area, int norm, int contrast,
                         double threshold, int polarity, int *count)
{
  Projection *p = project(image, index, density, area, norm);
  TEdgeResult *r;
  void *o = p;
  *count = -1;
  if (!p)
    return NULL;
  r = (TEdgeResult *)malloc(sizeof(TEdgeResult) * (size_t)(2 * p->n + 1));
  if (r)
    *count = edges(p, contrast, threshold, polarity, r, (int)(2 * p->n));
  ReleaseObject(&o);
  return r;
}

static int first(void *image, int index, int density, TArea area, int norm, int contrast,
                 double threshold, int polarity, TEdgeResult *result)
{
  int n;
  TEdgeResult *r = find(image, index, density, area, norm, contrast, threshold, polarity, &n);
  memset(result, 0, sizeof(*result));
  if (n > 0)
    *result = r[0];
  free(r);
  return n > 0;
}

/* The first edge of the first kind, then the first edge of the second kind beyond it. */
static int pair(void *image, int index, int density, TArea area, int norm, int contrast,
                double threshold1, int polarity1, TEdgeResult *result1,
                double threshold2, int polarity2, TEdgeResult *result2)
{
  int n1, n2, k, found = 0;
  TEdgeResult *r1 = find(image, index, density, area, norm, contrast, threshold1, polarity1, &n1);
  TEdgeResult *r2 = find(image, index, density, area, norm, contrast, threshold2, polarity2, &n2);
  memset(result1, 0, sizeof(*result1));
  memset(result2, 0, sizeof(*result2));
  if (n1 > 0) {
    *result1 = r1[0];
    for (k = 0; k < n2 && !found; k++) {
      double dx = area.x1 - area.x0, dy = area.y1 - area.y0;
      if ((r2[k].x - r1[0].x) * dx + (r2[k].y - r1[0].y) * dy > 1e-9) {
        *result2 = r2[k];
        found = 1;
      }
    }
  }
  free(r1);
  free(r2);
  return found;
}

static int all(void *image, int index, int density, TArea area, int norm, int contrast, double threshold,
               int polarity, intptr_t maxEdges, TEdgeResult *results, intptr_t *edgeCount)
{
  int n, k;
  TEdgeResult *r;
  *edgeCount = 0;
  if (maxEdges < 1 || !results)
    return 0;
  r = find(image, index, density, area, norm, contrast, threshold, polarity, &n);
  for (k = 0; k < n && k < maxEdges; k++)
    results[k] = r[k];
  free(r);
  if (n < 0)
    return 0;
  *edgeCount = k;
  return 1;
}

#define POL(positive) ((positive) ? POL_POSITIVE : POL_NEGATIVE)

/* T: threshold on grey values; C: contrast between neighbours; S: on the normalised projection. */
#define FINDERS(P, norm, contrast) \
  CVC_API int P##FindFirstEdge(void *image, int index, int density, TArea area, double threshold, int positiveEdge, TEdgeResult *result) \
  { return first(image, index, density, area, norm, contrast, threshold, POL(positiveEdge), result); } \
  CVC_API int P##FindEdgePair(void *image, int index, int density, TArea area, double threshold1, int positiveEdge1, TEdgeResult *result1, \
                              double threshold2, int positiveEdge2, TEdgeResult *result2) \
  { return pair(image, index, density, area, norm, contrast, threshold1, POL(positiveEdge1), result1, threshold2, POL(positiveEdge2), result2); } \
  CVC_API int P##FindAllEdges(void *image, int index, int density, TArea area, double threshold, int positiveEdge, intptr_t maxEdges, \
                              TEdgeResult *results, intptr_t *edgeCount) \
  { return all(image, index, density, area, norm, contrast, threshold, POL(positiveEdge), maxEdges, results, edgeCount); }
FINDERS(T, 0, 0)
FINDERS(C, 0, 1)
FINDERS(TS, 1, 0)
FINDERS(CS, 1, 1)

/* OS: contrast edges of a polarity (0 either, 1 rising, 2 falling). */
static int polarity(int p)
{
  return p == POL_ANY || p == POL_POSITIVE || p == POL_NEGATIVE;
}

CVC_API int OSFindFirstEdge(void *image, int index, int density, TArea area, double threshold, int pol, TEdgeResult *result)
{
  memset(result, 0, sizeof(*result));
  return polarity(pol) && first(image, index, density, area, 0, 1, threshold, pol, result);
}

CVC_API int OSFindEdgePair(void *image, int index, int density, TArea area, double threshold1, int polarity1, TEdgeResult *result1,
                           double threshold2, int polarity2, TEdgeResult *result2)
{
  memset(result1, 0, sizeof(*result1));
  memset(result2, 0, sizeof(*result2));
  return polarity(polarity1) && polarity(polarity2)
      && pair(image, index, density, area, 0, 1, threshold1, polarity1, result1, threshold2, polarity2, result2);
}

CVC_API int OSFindAllEdges(void *image, int index, int density, TArea area, double threshold, int pol, void **results)
{
  int n;
  TEdgeResult *r;
  Results *out;
  *results = NULL;
  if (!polarity(pol))
    return 0;
  r = find(image, index, density, area, 0, 1, threshold, pol, &n);
  if (n < 0 || !(out = newResults(n))) {
    free(r);
    return 0;
  }
  memcpy(out->r, r, sizeof(TEdgeResult) * (size_t)n);
  out->n = n;
  free(r);
  *results = out;
  return 1;
}

/* The steepest edge of the polarity. */
CVC_API int OSFindBestEdge(void *image, int index, int density, TArea area, int pol, TEdgeResult *result)
{
  int n, k, best = 0;
  TEdgeResult *r;
  memset(result, 0, sizeof(*result));
  if (!polarity(pol))
    return 0;
  r = find(image, index, density, area, 0, 1, 0, pol, &n);
  for (k = 1; k < n; k++)
    if (fabs(r[k].quality) > fabs(r[best].quality))
      best = k;
  if (n > 0)
    *result = r[best];
  free(r);
  return n > 0;
}

/* Edge result lists */

CVC_API int IsEdgeResults(void *results)
{
  return cvcCast(results, TAG_EDGR) != NULL;
}

CVC_API int ShareEdgeResults(void *results)
{
  return share(results, TAG_EDGR);
}

CVC_API int ReleaseEdgeResults(void *results)
{
  return release(results, TAG_EDGR);
}

/* The number of results, -1 for what is no result list. */
CVC_API int EdgeResultsCount(void *results)
{
  Results *r = (Results *)cvcCast(results, TAG_EDGR);
  return r ? r->n : -1;
}

CVC_API int EdgeResult(void *results, int index, double *x, double *y, double *q)
{
  Results *r = (Results *)cvcCast(results, TAG_EDGR);
  *x = *y = *q = 0;
  if (!r || index < 0 || index >= r->n)
    return 0;
  *x = r->r[index].x;
  *y = r->r[index].y;
  *q = r->r[index].quality;
  return 1;
}

/* A new list of the results whose quality lies in [min, max]. */
CVC_API int ThresholdResults(void *resultsIn, double min, double max, void **resultsOut)
{
  Results *in = (Results *)cvcCast(resultsIn, TAG_EDGR), *out;
  int k;
  *resultsOut = NULL;
  if (!in || !(out = newResults(in->n)))
    return 0;
  for (k = 0; k < in->n; k++)
    if (in->r[k].quality >= min && in->r[k].quality <= max)
      out->r[out->n++] = in->r[k];
  *resultsOut = out;
  return 1;
}

CVC_API int AppendResults(void *resultsIn1, void *resultsIn2, void **resultsOut)
{
  Results *a = (Results *)cvcCast(resultsIn1, TAG_EDGR), *b = (Results *)cvcCast(resultsIn2, TAG_EDGR), *out;
  *resultsOut = NULL;
  if (!a || !b || !(out = newResults(a->n + b->n)))
    return 0;
  memcpy(out->r, a->r, sizeof(TEdgeResult) * (size_t)a->n);
  memcpy(out->r + a->n, b->r, sizeof(TEdgeResult) * (size_t)b->n);
  out->n = a->n + b->n;
  *resultsOut = out;
  return 1;
}

/* In place, stable: quality falling, |quality| falling, distance from (px, py) rising. */
static double key(const TEdgeResult *r, int mode, double px, double py)
{
  return mode == 0 ? -r->quality : mode == 1 ? -fabs(r->quality) : hypot(r->x - px, r->y - py);
}

static int sortResults(void *results, int mode, double px, double py)
{
  Results *r = (Results *)cvcCast(results, TAG_EDGR);
  int i, k;
  if (!r)
    return 0;
  for (i = 1; i < r->n; i++)
    for (k = i; k > 0 && key(&r->r[k], mode, px, py) < key(&r->r[k - 1], mode, px, py); k--) {
      TEdgeResult t = r->r[k];
      r->r[k] = r->r[k - 1];
      r->r[k - 1] = t;
    }
  return 1;
}

CVC_API int SortResultsByQuality(void *results)
{
  return sortResults(results, 0, 0, 0);
}

CVC_API int SortResultsByAbsQuality(void *results)
{
  return sortResults(results, 1, 0, 0);
}

CVC_API int SortResultsByPosition(void *results, double px, double py)
{
  return sortResults(results, 2, px, py);
}

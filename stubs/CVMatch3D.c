/* Stand-in for the native CVMatch3D library, which can't be had here: point clouds are CVSpectral
   cubes of three bands (x, y, z a point); RMS of nearest-point distances and a translation-only
   iterative closest point matching. */
#include <math.h>
#include <stdlib.h>
#include <string.h>
#include "cvc.h"
#include "cvspectral.h"

enum { CVM3DERR_ARG = -1, CVM3DERR_HANDLE = -2, CVM3DERR_EMPTY = -3, CVM3DERR_MEMORY = -4 };

#pragma pack(push, 4)
typedef struct MatchParameters {
  int maxIterations;
  double deltaRmsThreshold;
  double maxStdDevDistance;    /* pairs farther than mean + this many standard deviations are dropped */
} MatchParameters;
#pragma pack(pop)

typedef struct Transformation {
  double matrix[9];            /* row by row */
  double translation[3];
} Transformation;

/* The finite points of a cloud, every step-th one so that at most maxPoints remain (0: all). */
static double *points(void *obj, long long maxPoints, size_t *n)
{
  CVSCube *c = (CVSCube *)cvcCast(obj, CVS_TAG_CUBE);
  size_t total, step, k = 0, i = 0;
  double *p;
  int s, l, b;
  *n = 0;
  if (!c || c->dims[2] != 3)
    return NULL;
  total = (size_t)c->dims[0] * (size_t)c->dims[1];
  step = maxPoints > 0 && total > (size_t)maxPoints ? (total + (size_t)maxPoints - 1) / (size_t)maxPoints : 1;
  if (!(p = (double *)malloc(total * 3 * sizeof(double))))
    return NULL;
  for (l = 0; l < c->dims[1]; l++)
    for (s = 0; s < c->dims[0]; s++, i++) {
      double v[3];
      for (b = 0; b < 3; b++)
        v[b] = cvsGet(c, s, l, b);
      if (i % step || !isfinite(v[0]) || !isfinite(v[1]) || !isfinite(v[2]))
        continue;
      memcpy(p + 3 * k++, v, sizeof v);
    }
  *n = k;
  return p;
}

/* Pairs each model point, shifted by t, with its nearest scene point; drops pairs beyond mean +
   maxStd standard deviations when maxStd > 0. Gives the RMS distance of the pairs kept and their
   mean offset (scene - shifted model). */
static double pass(const double *m, size_t nm, const double *s, size_t ns, const double t[3], double maxStd, double offset[3])
{
  double *d = (double *)malloc(nm * sizeof(double)), sum = 0, sq = 0, limit = HUGE_VAL, rms = 0;
  size_t *near = (size_t *)malloc(nm * sizeof(size_t)), i, j, kept = 0;
  int a;
  offset[0] = offset[1] = offset[2] = 0;
  if (!d || !near) {
    free(d);
    free(near);
    return -1;
  }
  for (i = 0; i < nm; i++) {
    double best = HUGE_VAL;
    for (j = 0; j < ns; j++) {
      double q = 0;
      for (a = 0; a < 3; a++)
        q += (s[3 * j + a] - m[3 * i + a] - t[a]) * (s[3 * j + a] - m[3 * i + a] - t[a]);
      if (q < best) {
        best = q;
        near[i] = j;
      }
    }
    d[i] = sqrt(best);
    sum += d[i];
    sq += best;
  }
  if (maxStd > 0 && nm > 1) {
    double mean = sum / nm, var = sq / nm - mean * mean;
    limit = mean + maxStd * sqrt(var > 0 ? var : 0);
  }
  for (i = 0, sq = 0; i < nm; i++)
    if (d[i] <= limit) {
      kept++;
      sq += d[i] * d[i];
      for (a = 0; a < 3; a++)
        offset[a] += s[3 * near[i] + a] - m[3 * i + a] - t[a];
    }
  for (a = 0; kept && a < 3; a++)
    offset[a] /= kept;
  rms = kept ? sqrt(sq / kept) : 0;
  free(d);
  free(near);
  return rms;
}

/* The translation that moves the model onto the scene: iterates until the RMS changes by less
   than the threshold or the iterations run out. The matrix is the identity (no rotation). */
CVC_API int CVM3DMatchDownsampledPointClouds(void *model, long long maxModelPoints, void *scene, long long maxScenePoints,
                                             const MatchParameters *param, double *finalRms, int *iterations, Transformation *out)
{
  size_t nm, ns;
  double *m, *s, t[3] = { 0, 0, 0 }, off[3], rms, next;
  int it = 0, a;
  if (!param || !finalRms || !iterations || !out)
    return CVM3DERR_ARG;
  memset(out, 0, sizeof *out);
  *finalRms = 0;
  *iterations = 0;
  if (maxModelPoints < 0 || maxScenePoints < 0)
    return CVM3DERR_ARG;
  m = points(model, maxModelPoints, &nm);
  s = points(scene, maxScenePoints, &ns);
  if (!m || !s || !nm || !ns) {
    int err = m && s ? CVM3DERR_EMPTY : CVM3DERR_HANDLE;
    free(m);
    free(s);
    return err;
  }
  rms = pass(m, nm, s, ns, t, param->maxStdDevDistance, off);
  while (rms >= 0 && it < param->maxIterations) {
    for (a = 0; a < 3; a++)
      t[a] += off[a];
    next = pass(m, nm, s, ns, t, param->maxStdDevDistance, off);
    it++;
    if (fabs(rms - next) < param->deltaRmsThreshold) {
      rms = next;
      break;
    }
    rms = next;
  }
  free(m);
  free(s);
  if (rms < 0)
    return CVM3DERR_MEMORY;
  out->matrix[0] = out->matrix[4] = out->matrix[8] = 1;
  memcpy(out->translation, t, sizeof t);
  *finalRms = rms;
  *iterations = it;
  return 0;
}

/* RMS over the model's points of the distance to the nearest scene point. */
CVC_API int CVM3DRmsDistanceOfPointClouds(void *model, void *scene, double *rms)
{
  size_t nm, ns;
  double *m, *s, t[3] = { 0, 0, 0 }, off[3];
  int err = 0;
  if (!rms)
    return CVM3DERR_ARG;
  *rms = 0;
  m = points(model, 0, &nm);
  s = points(scene, 0, &ns);
  if (!m || !s)
    err = CVM3DERR_HANDLE;
  else if (!nm || !ns)
    err = CVM3DERR_EMPTY;
  else if ((*rms = pass(m, nm, s, ns, t, 0, off)) < 0)
    err = CVM3DERR_MEMORY;
  free(m);
  free(s);
  if (err)
    *rms = 0;
  return err;
}

/* Stand-in for the native CVMatch3D library, which can't be had here: point clouds are CVSpectral
   cubes of three bands (x, y, z a point); RMS of nearest-point distances and an iterative closest
   point matching that finds a rigid motion (rotation and translation). */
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

/* The eigenvector of the largest eigenvalue of a symmetric 4x4 matrix, by cyclic Jacobi rotations. */
static void largestEigenvector(double a[4][4], double q[4])
{
  double v[4][4] = { { 1, 0, 0, 0 }, { 0, 1, 0, 0 }, { 0, 0, 1, 0 }, { 0, 0, 0, 1 } };
  int sweep, p, r, k, best = 0;
  for (sweep = 0; sweep < 50; sweep++) {
    double off = 0;
    for (p = 0; p < 4; p++)
      for (r = p + 1; r < 4; r++)
        off += a[p][r] * a[p][r];
    if (off < 1e-300)
      break;
    for (p = 0; p < 4; p++)
      for (r = p + 1; r < 4; r++) {
        double theta, t, c, sn;
        if (a[p][r] == 0)
          continue;
        theta = (a[r][r] - a[p][p]) / (2 * a[p][r]);
        t = (theta < 0 ? -1 : 1) / (fabs(theta) + sqrt(theta * theta + 1));
        c = 1 / sqrt(t * t + 1);
        sn = t * c;
        for (k = 0; k < 4; k++) {
          double kp = a[k][p], kr = a[k][r];
          a[k][p] = c * kp - sn * kr;
          a[k][r] = sn * kp + c * kr;
        }
        for (k = 0; k < 4; k++) {
          double pk = a[p][k], rk = a[r][k];
          a[p][k] = c * pk - sn * rk;
          a[r][k] = sn * pk + c * rk;
          pk = v[k][p];
          v[k][p] = c * pk - sn * v[k][r];
          v[k][r] = sn * pk + c * v[k][r];
        }
      }
  }
  for (k = 1; k < 4; k++)
    if (a[k][k] > a[best][best])
      best = k;
  for (k = 0; k < 4; k++)
    q[k] = v[k][best];
}

/* The rigid motion (r row by row, t) that best moves the points a onto the points b, in the least
   squares sense: the rotation between their centred sets by Horn's unit quaternion method. */
static void rigidMotion(const double *a, const double *b, size_t n, double r[9], double t[3])
{
  double ca[3] = { 0, 0, 0 }, cb[3] = { 0, 0, 0 }, m[3][3] = { { 0 } }, q[4];
  size_t i;
  int x, y;
  for (i = 0; i < n; i++)
    for (x = 0; x < 3; x++) {
      ca[x] += a[3 * i + x] / n;
      cb[x] += b[3 * i + x] / n;
    }
  for (i = 0; i < n; i++)
    for (x = 0; x < 3; x++)
      for (y = 0; y < 3; y++)
        m[x][y] += (a[3 * i + x] - ca[x]) * (b[3 * i + y] - cb[y]);
  {
    double h[4][4] = {
      { m[0][0] + m[1][1] + m[2][2], m[1][2] - m[2][1], m[2][0] - m[0][2], m[0][1] - m[1][0] },
      { m[1][2] - m[2][1], m[0][0] - m[1][1] - m[2][2], m[0][1] + m[1][0], m[2][0] + m[0][2] },
      { m[2][0] - m[0][2], m[0][1] + m[1][0], m[1][1] - m[0][0] - m[2][2], m[1][2] + m[2][1] },
      { m[0][1] - m[1][0], m[2][0] + m[0][2], m[1][2] + m[2][1], m[2][2] - m[0][0] - m[1][1] } };
    largestEigenvector(h, q);
  }
  r[0] = q[0] * q[0] + q[1] * q[1] - q[2] * q[2] - q[3] * q[3];
  r[1] = 2 * (q[1] * q[2] - q[0] * q[3]);
  r[2] = 2 * (q[1] * q[3] + q[0] * q[2]);
  r[3] = 2 * (q[2] * q[1] + q[0] * q[3]);
  r[4] = q[0] * q[0] - q[1] * q[1] + q[2] * q[2] - q[3] * q[3];
  r[5] = 2 * (q[2] * q[3] - q[0] * q[1]);
  r[6] = 2 * (q[3] * q[1] - q[0] * q[2]);
  r[7] = 2 * (q[3] * q[2] + q[0] * q[1]);
  r[8] = q[0] * q[0] - q[1] * q[1] - q[2] * q[2] + q[3] * q[3];
  for (x = 0; x < 3; x++)
    t[x] = cb[x] - r[3 * x] * ca[0] - r[3 * x + 1] * ca[1] - r[3 * x + 2] * ca[2];
}

/* Pairs each model point, moved by (r, t), with its nearest scene point; drops pairs beyond mean +
   maxStd standard deviations when maxStd > 0. Gives the RMS distance of the pairs kept and, in
   (nr, nt), the rigid motion that best moves their model points onto their scene points. */
static double pass(const double *m, size_t nm, const double *s, size_t ns, const double r[9], const double t[3], double maxStd,
                   double nr[9], double nt[3])
{
  double *d = (double *)malloc(nm * sizeof(double)), *from = (double *)malloc(nm * 6 * sizeof(double)), *to = from + 3 * nm;
  double sum = 0, sq = 0, limit = HUGE_VAL, rms = 0;
  size_t *near = (size_t *)malloc(nm * sizeof(size_t)), i, j, kept = 0;
  int a;
  if (!d || !near || !from) {
    free(d);
    free(near);
    free(from);
    return -1;
  }
  for (i = 0; i < nm; i++) {
    double best = HUGE_VAL, p[3];
    for (a = 0; a < 3; a++)
      p[a] = r[3 * a] * m[3 * i] + r[3 * a + 1] * m[3 * i + 1] + r[3 * a + 2] * m[3 * i + 2] + t[a];
    for (j = 0; j < ns; j++) {
      double q = 0;
      for (a = 0; a < 3; a++)
        q += (s[3 * j + a] - p[a]) * (s[3 * j + a] - p[a]);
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
      sq += d[i] * d[i];
      memcpy(from + 3 * kept, m + 3 * i, 3 * sizeof(double));
      memcpy(to + 3 * kept++, s + 3 * near[i], 3 * sizeof(double));
    }
  memcpy(nr, r, 9 * sizeof(double));
  memcpy(nt, t, 3 * sizeof(double));
  if (kept)
    rigidMotion(from, to, kept, nr, nt);
  rms = kept ? sqrt(sq / kept) : 0;
  free(d);
  free(near);
  free(from);
  return rms;
}

/* The rigid motion (scene point = matrix * model point + translation) that moves the model onto
   the scene: iterates until the RMS changes by less than the threshold or the iterations run out. */
CVC_API int CVM3DMatchDownsampledPointClouds(void *model, long long maxModelPoints, void *scene, long long maxScenePoints,
                                             const MatchParameters *param, double *finalRms, int *iterations, Transformation *out)
{
  size_t nm, ns;
  double *m, *s, r[9] = { 1, 0, 0, 0, 1, 0, 0, 0, 1 }, t[3] = { 0, 0, 0 }, nr[9], nt[3], rms, next;
  int it = 0;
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
  rms = pass(m, nm, s, ns, r, t, param->maxStdDevDistance, nr, nt);
  while (rms >= 0 && it < param->maxIterations) {
    memcpy(r, nr, sizeof r);
    memcpy(t, nt, sizeof t);
    next = pass(m, nm, s, ns, r, t, param->maxStdDevDistance, nr, nt);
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
  memcpy(out->matrix, r, sizeof r);
  memcpy(out->translation, t, sizeof t);
  *finalRms = rms;
  *iterations = it;
  return 0;
}

/* RMS over the model's points of the distance to the nearest scene point. */
CVC_API int CVM3DRmsDistanceOfPointClouds(void *model, void *scene, double *rms)
{
  size_t nm, ns;
  double *m, *s, r[9] = { 1, 0, 0, 0, 1, 0, 0, 0, 1 }, t[3] = { 0, 0, 0 }, nr[9], nt[3];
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
  else if ((*rms = pass(m, nm, s, ns, r, t, 0, nr, nt)) < 0)
    err = CVM3DERR_MEMORY;
  free(m);
  free(s);
  if (err)
    *rms = 0;
  return err;
}

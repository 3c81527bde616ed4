/* Stand-in for the native Polimago library (classifiers and search), which can't be had here:
   classifiers, search classifiers and test results read from and written to plain text formats of
   its own; classify, predict and search are linear models over the pixels around each position. */
#include <math.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "cvc.h"

#define TAG_CLF CVC_TAG('P', 'C', 'L', 'F')
#define TAG_SCLF CVC_TAG('P', 'S', 'C', 'F')
#define TAG_TEST CVC_TAG('P', 'T', 'S', 'T')

#define USE_REGRESSION 0x55550002
#define MAX_LABEL 1024   /* characters of a label buffer, terminator included */
#define MAX_PLANES 3
#define MAX_STEPS 10     /* search stages; diagnostics have room for MAX_STEPS + 1 */
#define ERR_PARAM (-2)

#pragma pack(push, 1)
typedef struct FeatureMap {        /* TFeatureMapInternal, 204 bytes */
  int32_t mode, interpolate, numImgPlanes, fwl, fwt, fwr, fwb;
  char code[16];
  int32_t normalization, featureResolution, retinaW, retinaH;
  double correctX, correctY;
  double reserved[16];
} FeatureMap;

typedef struct TrainParams {       /* TTrainParamsInternal, 224 bytes */
  int32_t usage;
  FeatureMap fm;
  double lambda, offset;
} TrainParams;

typedef struct InvarianceParams {  /* TInvarianceParams, 300 bytes */
  int32_t type;
  double xyRadius, minScale, maxScale, minAngle, maxAngle;
  uint8_t pad[4], reserved[252];
} InvarianceParams;

typedef struct TrainSearchParams { /* TTrainSearchParams, 576 bytes */
  InvarianceParams inv;
  int32_t sampleSize, numClfs, resolution12, resolutionRest, negaSense;
  uint8_t reserved[256];
} TrainSearchParams;
#pragma pack(pop)

_Static_assert(sizeof(TrainParams) == 224, "TTrainParamsInternal");
_Static_assert(sizeof(TrainSearchParams) == 576, "TTrainSearchParams");

/* A transformation: position, then the 2 x 2 matrix row by row, then zeros. */
typedef struct Transformation { double v[16]; } Transformation;
typedef struct SearchResult { double quality; Transformation g; } SearchResult;
typedef struct Matrix { double a11, a12, a21, a22; } Matrix;

typedef struct GeometrySpec {      /* TGeometrySpec: the union at 24 */
  double x, y;
  int32_t spec;
  union {
    double scale;
    double angle;
    struct { double scale, angle; } sa;
    Matrix m;
  } u;
} GeometrySpec;

/* Linear outputs over the feature vector: weights then bias, one row per output. */
typedef struct Model {
  TrainParams tp;
  int planes, n, outputs;
  double *w;
} Model;

typedef struct Clf {
  CVCObj h;
  Model m;
  uint16_t **labels;               /* one per output for classification, none for regression */
} Clf;

typedef struct SearchClf {
  CVCObj h;
  Model m;                         /* one output: the quality */
  TrainSearchParams sp;
} SearchClf;

typedef struct TestResult {
  CVCObj h;
  TrainParams tp;
  int outputs, examples;           /* outputs: classes, or the regression dimension */
  uint16_t **labels;
  int *trueClass;
  double *values;                  /* per example: the class confidences, or targets then predictions */
} TestResult;

/* ---- strings ---- */

/* At most max characters, terminator included. */
static void copyLabel(uint16_t *target, size_t max, const uint16_t *label)
{
  size_t n = cvcWlen(label);
  if (!target || !max)
    return;
  if (n > max - 1)
    n = max - 1;
  memcpy(target, label, n * sizeof(uint16_t));
  target[n] = 0;
}

static FILE *openW(const uint16_t *file, const char *mode)
{
  char *path;
  FILE *f;
  if (!file)
    return NULL;
  path = cvcToUtf8(file);
  f = fopen(path, mode);
  free(path);
  return f;
}

/* ---- features ---- */

/* Each 'p' of a preprocessing code doubles the step at which pixels are taken; 'a', 's' and '+'
   are valid but change nothing here. An invalid code gives -1. */
CVC_API int PMGetGranularity(const char *code)
{
  int g = 1;
  if (!code || strlen(code) > 15)
    return -1;
  for (; *code; code++) {
    if (!strchr("pas+", *code))
      return -1;
    if (*code == 'p')
      g *= 2;
  }
  return g;
}

static int columns(const FeatureMap *m) { return (m->fwl + m->fwr) / PMGetGranularity(m->code) + 1; }
static int rows(const FeatureMap *m) { return (m->fwt + m->fwb) / PMGetGranularity(m->code) + 1; }

/* The pixels of the feature window around (X, Y), from X - FWL to X + FWR and Y - FWT to Y + FWB at
   the code's step, plane by plane, line by line; 0 when the window is not inside the image. */
static int features(const Model *m, const CVCImage *img, int X, int Y, double *f)
{
  const FeatureMap *fm = &m->tp.fm;
  int g = PMGetGranularity(fm->code), nx = columns(fm), ny = rows(fm), p, i, j, k = 0;
  int x0 = X - fm->fwl, y0 = Y - fm->fwt;
  if (!img || img->planes < m->planes || x0 < 0 || y0 < 0 || x0 + (nx - 1) * g >= img->width ||
      y0 + (ny - 1) * g >= img->height)
    return 0;
  for (p = 0; p < m->planes; p++)
    for (j = 0; j < ny; j++)
      for (i = 0; i < nx; i++)
        f[k++] = cvcGetPixel(img, p, x0 + i * g, y0 + j * g);
  return 1;
}

/* The model's outputs at (X, Y) into out; 0 when the window is not inside the image. */
static int evaluate(const Model *m, const CVCImage *img, int X, int Y, double *out)
{
  double *f = (double *)malloc((size_t)m->n * sizeof(double));
  int ok = features(m, img, X, Y, f), k, i;
  for (k = 0; ok && k < m->outputs; k++) {
    const double *w = m->w + (size_t)k * (m->n + 1);
    double s = w[m->n];
    for (i = 0; i < m->n; i++)
      s += w[i] * f[i];
    out[k] = s;
  }
  free(f);
  return ok;
}

/* ---- files ---- */

static void writeParams(FILE *f, const TrainParams *p)
{
  const FeatureMap *m = &p->fm;
  fprintf(f, "usage 0x%X\nfeaturemap %d %d %d %d %d %d %d %s %d %d %d %d %.17g %.17g\nlambda %.17g\noffset %.17g\n",
          (unsigned)p->usage, m->mode, m->interpolate, m->numImgPlanes, m->fwl, m->fwt, m->fwr, m->fwb,
          m->code[0] ? m->code : "-", m->normalization, m->featureResolution, m->retinaW, m->retinaH,
          m->correctX, m->correctY, p->lambda, p->offset);
}

static int readParams(FILE *f, TrainParams *p)
{
  FeatureMap *m = &p->fm;
  char code[32];
  memset(p, 0, sizeof *p);
  if (fscanf(f, " usage %i featuremap %d %d %d %d %d %d %d %31s %d %d %d %d %lg %lg lambda %lg offset %lg", &p->usage,
             &m->mode, &m->interpolate, &m->numImgPlanes, &m->fwl, &m->fwt, &m->fwr, &m->fwb, code, &m->normalization,
             &m->featureResolution, &m->retinaW, &m->retinaH, &m->correctX, &m->correctY, &p->lambda, &p->offset) != 17)
    return 0;
  if (!strcmp(code, "-"))
    code[0] = 0;
  if (PMGetGranularity(code) < 1 || m->fwl < 0 || m->fwt < 0 || m->fwr < 0 || m->fwb < 0)
    return 0;
  strcpy(m->code, code);
  return 1;
}

static int readDoubles(FILE *f, double *v, int n)
{
  int i;
  for (i = 0; i < n; i++)
    if (fscanf(f, "%lg", v + i) != 1)
      return 0;
  return 1;
}

static void writeDoubles(FILE *f, const double *v, int n)
{
  int i;
  for (i = 0; i < n; i++)
    fprintf(f, i ? " %.17g" : "%.17g", v[i]);
  fputc('\n', f);
}

/* "label " and the rest of the line, UTF-8. */
static uint16_t *readLabel(FILE *f)
{
  char buf[4 * MAX_LABEL];
  size_t n;
  if (fscanf(f, " label") != 0 || fgetc(f) != ' ' || !fgets(buf, sizeof buf, f))
    return NULL;
  n = strlen(buf);
  while (n && (buf[n - 1] == '\n' || buf[n - 1] == '\r'))
    buf[--n] = 0;
  return cvcFromUtf8(buf, strlen(buf));
}

static void writeLabel(FILE *f, const uint16_t *label)
{
  char *s = cvcToUtf8(label);
  fprintf(f, "label %s\n", s);
  free(s);
}

/* Reads "outputs k n" and k rows of n weights and a bias (each after a label line when labels is
   given); n is planes x feature window columns x rows. */
static int readModel(FILE *f, Model *m, uint16_t ***labels)
{
  int k, cells = columns(&m->tp.fm) * rows(&m->tp.fm);
  if (fscanf(f, " outputs %d %d", &m->outputs, &m->n) != 2 || m->outputs <= 0 || m->n <= 0 || m->n % cells)
    return 0;
  m->planes = m->n / cells;
  if (m->planes > MAX_PLANES || (m->tp.fm.numImgPlanes && m->planes != m->tp.fm.numImgPlanes))
    return 0;
  m->w = (double *)calloc((size_t)m->outputs * (m->n + 1), sizeof(double));
  if (labels)
    *labels = (uint16_t **)calloc((size_t)m->outputs, sizeof(uint16_t *));
  for (k = 0; k < m->outputs; k++)
    if ((labels && !((*labels)[k] = readLabel(f))) || !readDoubles(f, m->w + (size_t)k * (m->n + 1), m->n + 1))
      return 0;
  return 1;
}

static void writeModel(FILE *f, const Model *m, uint16_t **labels)
{
  int k;
  fprintf(f, "outputs %d %d\n", m->outputs, m->n);
  for (k = 0; k < m->outputs; k++) {
    if (labels)
      writeLabel(f, labels[k]);
    writeDoubles(f, m->w + (size_t)k * (m->n + 1), m->n + 1);
  }
}

static void freeLabels(uint16_t **labels, int n)
{
  int i;
  for (i = 0; labels && i < n; i++)
    free(labels[i]);
  free(labels);
}

/* ---- classifiers ---- */

static void destroyClf(void *self)
{
  Clf *c = (Clf *)self;
  free(c->m.w);
  freeLabels(c->labels, c->m.outputs);
}

static int isRegression(const TrainParams *p)
{
  return p->usage == USE_REGRESSION;
}

/* Format, text: "PMCLF 1", "usage" u, "featuremap" mode interpolate planes fwl fwt fwr fwb code|- normalization resolution retinaW retinaH correctX correctY, "lambda" l, "offset" o, "outputs" k n, then k rows of n weights and a bias, each after a line "label <text>" unless usage is regression. */
static void *readClf(FILE *f)
{
  Clf *c;
  if (!f)
    return NULL;
  c = (Clf *)cvcNew(sizeof(Clf), TAG_CLF, destroyClf);
  if (fscanf(f, "PMCLF 1") != 0 || !readParams(f, &c->m.tp) || !readModel(f, &c->m, isRegression(&c->m.tp) ? NULL : &c->labels)) {
    void *o = c;
    ReleaseObject(&o);
    c = NULL;
  }
  fclose(f);
  return c;
}

CVC_API int PMOpenClfW(const uint16_t *file, void **clf)
{
  *clf = readClf(openW(file, "r"));
  return *clf != NULL;
}

CVC_API int PMSaveClfW(const uint16_t *file, void *clf)
{
  Clf *c = (Clf *)cvcCast(clf, TAG_CLF);
  FILE *f = c ? openW(file, "w") : NULL;
  if (!f)
    return 0;
  fprintf(f, "PMCLF 1\n");
  writeParams(f, &c->m.tp);
  writeModel(f, &c->m, c->labels);
  return fclose(f) == 0;
}

CVC_API int PMGetNumClasses(void *clf)
{
  Clf *c = (Clf *)cvcCast(clf, TAG_CLF);
  return c ? (c->labels ? c->m.outputs : 0) : ERR_PARAM;
}

CVC_API int PMGetOutputDimension(void *clf)
{
  Clf *c = (Clf *)cvcCast(clf, TAG_CLF);
  return c ? (c->labels ? 0 : c->m.outputs) : ERR_PARAM;
}

CVC_API void PMGetClfTrainParams(void *clf, TrainParams *p)
{
  Clf *c = (Clf *)cvcCast(clf, TAG_CLF);
  if (c)
    *p = c->m.tp;
  else
    memset(p, 0, sizeof *p);
}

CVC_API int PMGetClfClassLabelW(void *clf, int index, uint16_t *label)
{
  Clf *c = (Clf *)cvcCast(clf, TAG_CLF);
  if (!c || !c->labels || index < 0 || index >= c->m.outputs)
    return 0;
  copyLabel(label, MAX_LABEL, c->labels[index]);
  return 1;
}

/* The class of the highest output; confidence is that output, confidences all of them. len is
   the label buffer's size in characters. */
CVC_API int PMClassifyW(void *clf, void *img, int X, int Y, uint16_t *label, size_t len, double *confidence, double *confidences)
{
  Clf *c = (Clf *)cvcCast(clf, TAG_CLF);
  double *out;
  int k, best = 0, ok;
  *confidence = 0;
  if (!c || !c->labels)
    return 0;
  out = (double *)malloc((size_t)c->m.outputs * sizeof(double));
  ok = evaluate(&c->m, cvcImage(img), X, Y, out);
  for (k = 1; ok && k < c->m.outputs; k++)
    if (out[k] > out[best])
      best = k;
  if (ok) {
    copyLabel(label, len, c->labels[best]);
    *confidence = out[best];
    if (confidences)
      memcpy(confidences, out, (size_t)c->m.outputs * sizeof(double));
  }
  free(out);
  return ok;
}

/* The regression outputs: OutputDimension values into result. */
CVC_API int PMPredictVector(void *clf, void *img, int X, int Y, double *result)
{
  Clf *c = (Clf *)cvcCast(clf, TAG_CLF);
  return c && !c->labels && result && evaluate(&c->m, cvcImage(img), X, Y, result);
}

/* ---- search classifiers ---- */

static void destroySearchClf(void *self)
{
  free(((SearchClf *)self)->m.w);
}

/* Format, text: "PMSEARCH 1", the classifier's usage, featuremap, lambda and offset lines, "invariance" type xyRadius minScale maxScale minAngle maxAngle, "search" sampleSize numClfs resolution12 resolutionRest negaSense, "outputs 1" n, then n weights and a bias: the quality. */
CVC_API int PMOpenSearchClfW(const uint16_t *file, void **sclf)
{
  FILE *f = openW(file, "r");
  SearchClf *s;
  InvarianceParams *v;
  TrainSearchParams *p;
  *sclf = NULL;
  if (!f)
    return 0;
  s = (SearchClf *)cvcNew(sizeof(SearchClf), TAG_SCLF, destroySearchClf);
  v = &s->sp.inv;
  p = &s->sp;
  if (fscanf(f, "PMSEARCH 1") != 0 || !readParams(f, &s->m.tp) ||
      fscanf(f, " invariance %d %lg %lg %lg %lg %lg search %d %d %d %d %d", &v->type, &v->xyRadius, &v->minScale,
             &v->maxScale, &v->minAngle, &v->maxAngle, &p->sampleSize, &p->numClfs, &p->resolution12,
             &p->resolutionRest, &p->negaSense) != 11 ||
      !readModel(f, &s->m, NULL) || s->m.outputs != 1) {
    void *o = s;
    ReleaseObject(&o);
    s = NULL;
  }
  fclose(f);
  *sclf = s;
  return s != NULL;
}

CVC_API int PMSaveSearchClfW(const uint16_t *file, void *sclf)
{
  SearchClf *s = (SearchClf *)cvcCast(sclf, TAG_SCLF);
  const InvarianceParams *v;
  FILE *f = s ? openW(file, "w") : NULL;
  if (!f)
    return 0;
  v = &s->sp.inv;
  fprintf(f, "PMSEARCH 1\n");
  writeParams(f, &s->m.tp);
  fprintf(f, "invariance %d %.17g %.17g %.17g %.17g %.17g\nsearch %d %d %d %d %d\n", v->type, v->xyRadius, v->minScale,
          v->maxScale, v->minAngle, v->maxAngle, s->sp.sampleSize, s->sp.numClfs, s->sp.resolution12,
          s->sp.resolutionRest, s->sp.negaSense);
  writeModel(f, &s->m, NULL);
  return fclose(f) == 0;
}

CVC_API void PMGetSearchClfTrainParams(void *sclf, TrainParams *p, TrainSearchParams *sp)
{
  SearchClf *s = (SearchClf *)cvcCast(sclf, TAG_SCLF);
  memset(p, 0, sizeof *p);
  memset(sp, 0, sizeof *sp);
  if (s) {
    *p = s->m.tp;
    *sp = s->sp;
  }
}

static void setResult(SearchResult *r, double quality, double x, double y)
{
  memset(r, 0, sizeof *r);
  r->quality = quality;
  r->g.v[0] = x, r->g.v[1] = y, r->g.v[2] = 1, r->g.v[5] = 1;
}

static int byQuality(const void *a, const void *b)
{
  double qa = ((const SearchResult *)a)->quality, qb = ((const SearchResult *)b)->quality;
  return qa < qb ? 1 : qa > qb ? -1 : 0;
}

/* The quality at every step-th position of [left, right] x [top, bottom]; the best ones of at
   least threshold, none nearer than locality to a better one, at most maxResults. numCalls counts
   the positions evaluated. */
CVC_API int PMGridSearch(void *sclf, void *img, int left, int top, int right, int bottom, double step,
                         double threshold, double locality, int maxResults, SearchResult *results, int *numCalls)
{
  SearchClf *s = (SearchClf *)cvcCast(sclf, TAG_SCLF);
  CVCImage *im = cvcImage(img);
  SearchResult *cand = NULL;
  int n = 0, cap = 0, found = 0, i, j;
  double x, y;
  *numCalls = 0;
  if (!s || !im || step <= 0 || maxResults < 0 || (maxResults > 0 && !results))
    return ERR_PARAM;
  for (y = top; y <= bottom; y += step)
    for (x = left; x <= right; x += step) {
      double q;
      int X = (int)floor(x + 0.5), Y = (int)floor(y + 0.5);
      if (!evaluate(&s->m, im, X, Y, &q))
        continue;
      ++*numCalls;
      if (q < threshold)
        continue;
      if (n == cap)
        cand = (SearchResult *)realloc(cand, (size_t)(cap = cap ? 2 * cap : 64) * sizeof(SearchResult));
      setResult(&cand[n++], q, X, Y);
    }
  qsort(cand, (size_t)n, sizeof(SearchResult), byQuality);
  for (i = 0; i < n && found < maxResults; i++) {
    for (j = 0; j < found; j++)
      if (hypot(cand[i].g.v[0] - results[j].g.v[0], cand[i].g.v[1] - results[j].g.v[1]) < locality)
        break;
    if (j == found)
      results[found++] = cand[i];
  }
  free(cand);
  return found;
}

/* From the result's position, each stage moves to the best of the 3 x 3 positions around it at a
   spacing that halves from the invariance radius down to 1 pixel; NumClfs stages (at most 10).
   Each stage's result goes to diagnostics when given. */
static int inspect(SearchClf *s, CVCImage *img, SearchResult *r, int *depth, SearchResult *diagnostics)
{
  int X = (int)floor(r->g.v[0] + 0.5), Y = (int)floor(r->g.v[1] + 0.5), k, stages = s->sp.numClfs;
  double q;
  *depth = 0;
  if (!evaluate(&s->m, img, X, Y, &q))
    return 0;
  if (stages < 1)
    stages = 1;
  if (stages > MAX_STEPS)
    stages = MAX_STEPS;
  for (k = 0; k < stages; k++) {
    int d = (int)ldexp(s->sp.inv.xyRadius, -(k + 1)), bx = X, by = Y, dx, dy;
    if (d < 1)
      d = 1;
    for (dy = -d; dy <= d; dy += d)
      for (dx = -d; dx <= d; dx += d) {
        double v;
        if (evaluate(&s->m, img, X + dx, Y + dy, &v) && v > q)
          q = v, bx = X + dx, by = Y + dy;
      }
    X = bx, Y = by;
    setResult(r, q, X, Y);
    if (diagnostics)
      diagnostics[k] = *r;
    ++*depth;
  }
  return 1;
}

CVC_API int PMInspect(void *sclf, void *img, SearchResult *r, int *depth)
{
  SearchClf *s = (SearchClf *)cvcCast(sclf, TAG_SCLF);
  *depth = 0;
  return s && r && inspect(s, cvcImage(img), r, depth, NULL);
}

CVC_API int PMInspectD(void *sclf, void *img, SearchResult *r, int *depth, SearchResult *diagnostics)
{
  SearchClf *s = (SearchClf *)cvcCast(sclf, TAG_SCLF);
  *depth = 0;
  return s && r && inspect(s, cvcImage(img), r, depth, diagnostics);
}

CVC_API void PMGetXY(void *sclf, SearchResult r, double *x, double *y)
{
  (void)sclf;
  *x = r.g.v[0];
  *y = r.g.v[1];
}

/* Scale: square root of the matrix's determinant; angle: of its first column, in radians. */
CVC_API void PMGetScaleAngle(void *sclf, SearchResult r, double *scale, double *angle)
{
  (void)sclf;
  *scale = sqrt(fabs(r.g.v[2] * r.g.v[5] - r.g.v[3] * r.g.v[4]));
  *angle = atan2(r.g.v[4], r.g.v[2]);
}

CVC_API void PMGetMatrix(void *sclf, SearchResult r, Matrix *m)
{
  (void)sclf;
  m->a11 = r.g.v[2], m->a12 = r.g.v[3], m->a21 = r.g.v[4], m->a22 = r.g.v[5];
}

/* The 16 transformation values of a geometry: position, then the matrix the spec gives. */
CVC_API int PMInterpretSpecification(void *sclf, const GeometrySpec *g, double *t)
{
  double s = 1, a = 0;
  if (!cvcCast(sclf, TAG_SCLF) || !g || !t)
    return ERR_PARAM;
  memset(t, 0, 16 * sizeof(double));
  t[0] = g->x, t[1] = g->y;
  switch (g->spec) {
  case 0: break;
  case 1: s = g->u.scale; break;
  case 2: a = g->u.angle; break;
  case 3: s = g->u.sa.scale, a = g->u.sa.angle; break;
  case 4: t[2] = g->u.m.a11, t[3] = g->u.m.a12, t[4] = g->u.m.a21, t[5] = g->u.m.a22; return 0;
  default: return ERR_PARAM;
  }
  t[2] = s * cos(a), t[3] = -s * sin(a), t[4] = s * sin(a), t[5] = s * cos(a);
  return 0;
}

/* The feature window around the transformation's position, mapped through its matrix (bilinear
   when the feature map interpolates), as a new image of the source's planes and data type. */
CVC_API int PMSearchResultToImage(void *sclf, void *src, Transformation t, void **target)
{
  SearchClf *s = (SearchClf *)cvcCast(sclf, TAG_SCLF);
  CVCImage *in = cvcImage(src), *out;
  const FeatureMap *m;
  int u, v, p;
  *target = NULL;
  if (!s || !in)
    return 0;
  m = &s->m.tp.fm;
  out = cvcCreateImage(m->fwl + m->fwr + 1, m->fwt + m->fwb + 1, in->planes, in->dataType);
  for (v = 0; v < out->height; v++)
    for (u = 0; u < out->width; u++) {
      double du = u - m->fwl, dv = v - m->fwt;
      double sx = t.v[0] + t.v[2] * du + t.v[3] * dv, sy = t.v[1] + t.v[4] * du + t.v[5] * dv;
      int x0 = (int)floor(m->interpolate ? sx : sx + 0.5), y0 = (int)floor(m->interpolate ? sy : sy + 0.5);
      double fx = m->interpolate ? sx - x0 : 0, fy = m->interpolate ? sy - y0 : 0;
      for (p = 0; p < in->planes; p++) {
        double sum = 0;
        int i, j;
        for (j = 0; j < 2; j++)
          for (i = 0; i < 2; i++) {
            double wgt = (i ? fx : 1 - fx) * (j ? fy : 1 - fy);
            int x = x0 + i, y = y0 + j;
            if (wgt > 0 && x >= 0 && y >= 0 && x < in->width && y < in->height)
              sum += wgt * cvcGetPixel(in, p, x, y);
          }
        cvcSetPixel(out, p, u, v, sum);
      }
    }
  *target = out;
  return 1;
}

/* ---- test results ---- */

static void destroyTest(void *self)
{
  TestResult *t = (TestResult *)self;
  freeLabels(t->labels, t->outputs);
  free(t->trueClass);
  free(t->values);
}

static int perExample(const TestResult *t)
{
  return t->labels ? t->outputs : 2 * t->outputs;
}

/* Format, text: "PMTEST 1", usage, featuremap, lambda and offset lines as for a classifier, "outputs" k n (k classes, or the regression dimension; n examples), then for classification k lines "label <text>" and n lines: true class index and k confidences; for regression n lines: k targets and k predictions. */
CVC_API int PMOpenTestResultW(const uint16_t *file, void **result)
{
  FILE *f = openW(file, "r");
  TestResult *t;
  int i, ok;
  *result = NULL;
  if (!f)
    return 0;
  t = (TestResult *)cvcNew(sizeof(TestResult), TAG_TEST, destroyTest);
  ok = fscanf(f, "PMTEST 1") == 0 && readParams(f, &t->tp) &&
       fscanf(f, " outputs %d %d", &t->outputs, &t->examples) == 2 && t->outputs > 0 && t->examples >= 0;
  if (ok && !isRegression(&t->tp)) {
    t->labels = (uint16_t **)calloc((size_t)t->outputs, sizeof(uint16_t *));
    for (i = 0; ok && i < t->outputs; i++)
      ok = (t->labels[i] = readLabel(f)) != NULL;
  }
  if (ok) {
    t->trueClass = (int *)calloc((size_t)t->examples + 1, sizeof(int));
    t->values = (double *)calloc((size_t)t->examples * perExample(t) + 1, sizeof(double));
  }
  for (i = 0; ok && i < t->examples; i++) {
    if (t->labels)
      ok = fscanf(f, "%d", &t->trueClass[i]) == 1 && t->trueClass[i] >= 0 && t->trueClass[i] < t->outputs;
    ok = ok && readDoubles(f, t->values + (size_t)i * perExample(t), perExample(t));
  }
  fclose(f);
  if (!ok) {
    void *o = t;
    ReleaseObject(&o);
    return 0;
  }
  *result = t;
  return 1;
}

CVC_API int PMSaveTestResultW(const uint16_t *file, void *result)
{
  TestResult *t = (TestResult *)cvcCast(result, TAG_TEST);
  FILE *f = t ? openW(file, "w") : NULL;
  int i;
  if (!f)
    return 0;
  fprintf(f, "PMTEST 1\n");
  writeParams(f, &t->tp);
  fprintf(f, "outputs %d %d\n", t->outputs, t->examples);
  for (i = 0; t->labels && i < t->outputs; i++)
    writeLabel(f, t->labels[i]);
  for (i = 0; i < t->examples; i++) {
    if (t->labels)
      fprintf(f, "%d ", t->trueClass[i]);
    writeDoubles(f, t->values + (size_t)i * perExample(t), perExample(t));
  }
  return fclose(f) == 0;
}

static TestResult *testResult(void *h)
{
  return (TestResult *)cvcCast(h, TAG_TEST);
}

/* The example's values, or NULL for a bad handle or index. */
static const double *example(TestResult *t, int e)
{
  return t && e >= 0 && e < t->examples ? t->values + (size_t)e * perExample(t) : NULL;
}

CVC_API int PMGetTestResultNumExamples(void *h)
{
  TestResult *t = testResult(h);
  return t ? t->examples : ERR_PARAM;
}

CVC_API void PMGetTestResultTrainParams(void *h, TrainParams *p)
{
  TestResult *t = testResult(h);
  if (t)
    *p = t->tp;
  else
    memset(p, 0, sizeof *p);
}

CVC_API int PMGetTestResultOutputDimension(void *h)
{
  TestResult *t = testResult(h);
  return t ? (t->labels ? 0 : t->outputs) : ERR_PARAM;
}

CVC_API int PMGetTestResultNumClasses(void *h)
{
  TestResult *t = testResult(h);
  return t ? (t->labels ? t->outputs : 0) : ERR_PARAM;
}

CVC_API int PMGetTestResultClassLabelW(void *h, int index, uint16_t *label)
{
  TestResult *t = testResult(h);
  if (!t || !t->labels || index < 0 || index >= t->outputs)
    return 0;
  copyLabel(label, MAX_LABEL, t->labels[index]);
  return 1;
}

/* Regression values; NaN for a bad index, 0 for a classification result. */
static double regressionValue(void *h, int e, int c, int prediction)
{
  TestResult *t = testResult(h);
  const double *v = example(t, e);
  if (!v || c < 0 || c >= t->outputs)
    return NAN;
  return t->labels ? 0 : v[c + (prediction ? t->outputs : 0)];
}

CVC_API double PMGetTestResultTargetValue(void *h, int e, int c)
{
  return regressionValue(h, e, c, 0);
}

CVC_API double PMGetTestResultNumericalPrediction(void *h, int e, int c)
{
  return regressionValue(h, e, c, 1);
}

/* Mean over the coordinates of the squared difference of target and prediction. */
CVC_API double PMGetTestResultExampleMeanSquareError(void *h, int e)
{
  TestResult *t = testResult(h);
  const double *v = example(t, e);
  double s = 0;
  int c;
  if (!v)
    return NAN;
  for (c = 0; !t->labels && c < t->outputs; c++)
    s += (v[c] - v[c + t->outputs]) * (v[c] - v[c + t->outputs]);
  return s / t->outputs;
}

CVC_API double PMGetTestResultTotalMeanSquareError(void *h)
{
  TestResult *t = testResult(h);
  double s = 0;
  int e;
  if (!t)
    return NAN;
  for (e = 0; e < t->examples; e++)
    s += PMGetTestResultExampleMeanSquareError(h, e);
  return t->examples ? s / t->examples : 0;
}

CVC_API int PMGetTestResultTrueClassIndex(void *h, int e)
{
  TestResult *t = testResult(h);
  return example(t, e) && t->labels ? t->trueClass[e] : -1;
}

/* The class of the highest confidence. */
CVC_API int PMGetTestResultPredictedClass(void *h, int e)
{
  TestResult *t = testResult(h);
  const double *v = example(t, e);
  int c, best = 0;
  if (!v || !t->labels)
    return -1;
  for (c = 1; c < t->outputs; c++)
    if (v[c] > v[best])
      best = c;
  return best;
}

CVC_API double PMGetTestResultConfidence(void *h, int e)
{
  TestResult *t = testResult(h);
  int c = PMGetTestResultPredictedClass(h, e);
  return !example(t, e) ? NAN : c < 0 ? 0 : example(t, e)[c];
}

CVC_API double PMGetTestResultConfidenceDistribution(void *h, int e, int c)
{
  TestResult *t = testResult(h);
  const double *v = example(t, e);
  if (!v || c < 0 || c >= t->outputs)
    return NAN;
  return t->labels ? v[c] : 0;
}

CVC_API int PMGetTestResultNumErrors(void *h)
{
  TestResult *t = testResult(h);
  int e, n = 0;
  if (!t)
    return ERR_PARAM;
  for (e = 0; t->labels && e < t->examples; e++)
    n += PMGetTestResultPredictedClass(h, e) != t->trueClass[e];
  return n;
}

CVC_API double PMGetTestResultErrorRate(void *h)
{
  TestResult *t = testResult(h);
  if (!t)
    return NAN;
  return t->examples ? (double)PMGetTestResultNumErrors(h) / t->examples : 0;
}

/* ---- error messages ---- */

static const struct { int code; const char *text; } messages[] = {
  { 0, "No error: the training terminated successfully." },
  { -1, "Bad learning data access object for training a search classifier." },
  { -2, "The image is smaller than the feature window minus the resolution." },
  { -4, "The feature map does not match the feature map of the classifier." },
  { -5, "The invariance type is not valid." },
  { -6, "The usage of the learning data does not agree with the training parameters." },
  { -7, "A numerical problem arose in regression." },
  { -8, "The classifier could not be created as requested." },
  { -9, "The holdout ratio is too small." },
  { -10, "The price factor threshold is too high." },
  { -11, "The preprocessing of the feature map does not match the one expected." },
  { -12, "The class label does not belong to the classifier." },
  { -13, "The learning data gives output vectors of inconsistent dimension." },
  { -50, "General error." },
};

/* Without a buffer len receives the message's length in characters; with one, len is its size
   and receives the characters written. False for an unknown code, whose message says so. */
CVC_API int PMGetErrormessage(int code, char *buffer, size_t *len)
{
  const char *text = "Unknown error code.";
  size_t i, n;
  int known = 0;
  for (i = 0; i < sizeof messages / sizeof messages[0]; i++)
    if (messages[i].code == code)
      text = messages[i].text, known = 1;
  n = strlen(text);
  if (!buffer) {
    *len = n;
    return known;
  }
  if (!*len)
    return 0;
  if (n > *len - 1)
    n = *len - 1;
  memcpy(buffer, text, n);
  buffer[n] = 0;
  *len = n;
  return known;
}

/* Stand-in for the native CVSpectral library, which can't be had here: metadata objects, spectral
   cubes (continuous, stacked, from a pointer, mapped views), ENVI text header + raw data files,
   cube arithmetic, and colour from a plain approximation of the standard observer curves. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>
#include <math.h>
#include "cvc.h"
#include "cvspectral.h"

enum { CVSERR_ARG = -1, CVSERR_HANDLE = -2, CVSERR_INDEX = -3, CVSERR_TYPEMISMATCH = -4,
       CVSERR_UNDEFINED = -5, CVSERR_SIZE = -6, CVSERR_FILE = -7, CVSERR_FORMAT = -8,
       CVSERR_MEMORY = -9, CVSERR_UNSUPPORTED = -10 };

/* ---- UTF-16 strings (the W entry points take 16-bit characters) ---- */

typedef uint16_t wch;

/* Copies text of length len into buf, which holds *size characters plus the terminator, and
   reports the length without the terminator; a NULL buf only asks for the length. */
static int giveString(const wch *text, wch *buf, size_t *size)
{
  size_t len = cvcWlen(text), n;
  if (!size)
    return CVSERR_ARG;
  if (buf) {
    n = len < *size ? len : *size;
    if (n)
      memcpy(buf, text, n * sizeof(wch));
    buf[n] = 0;
  }
  *size = len;
  return 0;
}

/* ---- metadata ---- */

#define CVS_TAG_META CVC_TAG('C', 'V', 'S', 'M')
#define CVS_TAG_INTERP CVC_TAG('C', 'V', 'S', 'I')

enum { FI_INTERLEAVE, FI_SAMPLES, FI_LINES, FI_BANDS, FI_DATATYPE, FI_BYTEORDER, FI_FILETYPE,
       FI_HEADEROFFSET, FI_WAVELENGTH, FI_WAVELENGTHUNIT, FI_FWHM, NFIELDS };
enum { FT_WSTRING = 1, FT_FLOAT = 2, FT_INTEGER = 3, FT_WSTRINGARRAY = 5, FT_FLOATARRAY = 6,
       FT_INTEGERARRAY = 7 };

/* ENVI header keys and the type a loaded value gets. */
static const char *const fieldName[NFIELDS] = { "interleave", "samples", "lines", "bands",
  "data type", "byte order", "file type", "header offset", "wavelength", "wavelength units", "fwhm" };
static const int fieldType[NFIELDS] = { FT_WSTRING, FT_INTEGER, FT_INTEGER, FT_INTEGER, FT_INTEGER,
  FT_INTEGER, FT_WSTRING, FT_INTEGER, FT_FLOATARRAY, FT_WSTRING, FT_FLOATARRAY };

typedef struct Field {
  int defined, type;
  size_t n;                    /* values held: 1 for a scalar, 0 for a cleared number */
  double *f;
  int64_t *i;
  wch **s;
} Field;

typedef struct CVSMeta {
  CVCObj h;
  Field field[NFIELDS];
} CVSMeta;

static void clearValues(Field *f)
{
  size_t k;
  for (k = 0; f->s && k < f->n; k++)
    free(f->s[k]);
  free(f->s);
  free(f->f);
  free(f->i);
  f->s = NULL;
  f->f = NULL;
  f->i = NULL;
  f->n = 0;
}

static void destroyMeta(void *self)
{
  int k;
  for (k = 0; k < NFIELDS; k++)
    clearValues(&((CVSMeta *)self)->field[k]);
}

static Field *fieldOf(void *md, int index)
{
  CVSMeta *m = (CVSMeta *)cvcCast(md, CVS_TAG_META);
  return m && index >= 0 && index < NFIELDS ? &m->field[index] : NULL;
}

static int isArray(int type) { return type >= FT_WSTRINGARRAY; }
static int baseType(int type) { return isArray(type) ? type - 4 : type; }

/* Makes room for one more value of the field's type; the new value is at index n - 1. */
static int grow(Field *f)
{
  size_t n = f->n + 1;
  int t = baseType(f->type);
  if (t == FT_WSTRING) { wch **p = (wch **)realloc(f->s, n * sizeof(wch *)); if (!p) return CVSERR_MEMORY; f->s = p; p[n - 1] = NULL; }
  if (t == FT_FLOAT) { double *p = (double *)realloc(f->f, n * sizeof(double)); if (!p) return CVSERR_MEMORY; f->f = p; }
  if (t == FT_INTEGER) { int64_t *p = (int64_t *)realloc(f->i, n * sizeof(int64_t)); if (!p) return CVSERR_MEMORY; f->i = p; }
  f->n = n;
  return 0;
}

/* Sets the field to a single value of type (replacing what it held) or, for an array type,
   appends one; the value is written by the caller at index n - 1. */
static int place(void *md, int index, int type, Field **out)
{
  Field *f = fieldOf(md, index);
  if (!f)
    return CVSERR_HANDLE;
  if (isArray(type)) {
    if (f->defined && f->type != type)
      return CVSERR_TYPEMISMATCH;
  } else
    clearValues(f);
  f->defined = 1;
  f->type = type;
  *out = f;
  return grow(f);
}

/* The field's value at element (a scalar has element 0 only) as number; strings don't convert. */
static int number(void *md, int index, int array, int element, double *d, int64_t *i)
{
  Field *f = fieldOf(md, index);
  if (!f)
    return CVSERR_HANDLE;
  if (!f->defined)
    return CVSERR_UNDEFINED;
  if (isArray(f->type) != array || baseType(f->type) == FT_WSTRING)
    return CVSERR_TYPEMISMATCH;
  if (element < 0 || (size_t)element >= f->n)
    return CVSERR_INDEX;
  if (baseType(f->type) == FT_FLOAT) { *d = f->f[element]; *i = (int64_t)llround(f->f[element]); }
  else { *i = f->i[element]; *d = (double)f->i[element]; }
  return 0;
}

static int text(void *md, int index, int array, int element, wch *buf, size_t *size)
{
  Field *f = fieldOf(md, index);
  int err = !f ? CVSERR_HANDLE : !f->defined ? CVSERR_UNDEFINED
          : isArray(f->type) != array || baseType(f->type) != FT_WSTRING ? CVSERR_TYPEMISMATCH
          : element < 0 || (size_t)element >= f->n ? CVSERR_INDEX : 0;
  if (err) {
    if (size)
      *size = 0;
    return err;
  }
  return giveString(f->s[element], buf, size);
}

static CVSMeta *newMeta(void)
{
  return (CVSMeta *)cvcNew(sizeof(CVSMeta), CVS_TAG_META, destroyMeta);
}

CVC_API int CVSCreateMetaData(void **metaData)
{
  if (!metaData)
    return CVSERR_ARG;
  *metaData = newMeta();
  return *metaData ? 0 : CVSERR_MEMORY;
}

CVC_API int CVSMetaDataGetNumberOfFields(void *metaData, size_t *count)
{
  if (!cvcCast(metaData, CVS_TAG_META) || !count)
    return CVSERR_HANDLE;
  *count = NFIELDS;
  return 0;
}

CVC_API int CVSMetaDataGetFieldnameAsStringW(void *metaData, int index, wch *buf, size_t *size)
{
  wch name[32];
  size_t k;
  if (!fieldOf(metaData, index)) {
    if (size)
      *size = 0;
    return CVSERR_HANDLE;
  }
  for (k = 0; (name[k] = (wch)fieldName[index][k]) != 0; k++)
    ;
  return giveString(name, buf, size);
}

CVC_API int CVSMetaDataIsFieldDefined(void *metaData, int index, signed char *isDefined)
{
  Field *f = fieldOf(metaData, index);
  if (!f || !isDefined)
    return CVSERR_HANDLE;
  *isDefined = f->defined;
  return 0;
}

CVC_API int CVSMetaDataGetFieldType(void *metaData, int index, int *type)
{
  Field *f = fieldOf(metaData, index);
  if (!f || !type)
    return CVSERR_HANDLE;
  if (!f->defined)
    return CVSERR_UNDEFINED;
  *type = f->type;
  return 0;
}

CVC_API int CVSMetaDataSetAsStringW(void *metaData, int index, const wch *value)
{
  Field *f;
  int err = value ? place(metaData, index, FT_WSTRING, &f) : CVSERR_ARG;
  if (!err && !(f->s[0] = cvcWdup(value)))
    err = CVSERR_MEMORY;
  return err;
}

CVC_API int CVSMetaDataAddToStringArrayW(void *metaData, int index, const wch *element)
{
  Field *f;
  int err = element ? place(metaData, index, FT_WSTRINGARRAY, &f) : CVSERR_ARG;
  if (!err && !(f->s[f->n - 1] = cvcWdup(element)))
    err = CVSERR_MEMORY;
  return err;
}

CVC_API int CVSMetaDataSetAsInteger(void *metaData, int index, int64_t value)
{
  Field *f;
  int err = place(metaData, index, FT_INTEGER, &f);
  if (!err)
    f->i[0] = value;
  return err;
}

CVC_API int CVSMetaDataAddToIntegerArray(void *metaData, int index, int64_t element)
{
  Field *f;
  int err = place(metaData, index, FT_INTEGERARRAY, &f);
  if (!err)
    f->i[f->n - 1] = element;
  return err;
}

CVC_API int CVSMetaDataSetAsFloat(void *metaData, int index, double value)
{
  Field *f;
  int err = place(metaData, index, FT_FLOAT, &f);
  if (!err)
    f->f[0] = value;
  return err;
}

CVC_API int CVSMetaDataAddToFloatArray(void *metaData, int index, double element)
{
  Field *f;
  int err = place(metaData, index, FT_FLOATARRAY, &f);
  if (!err)
    f->f[f->n - 1] = element;
  return err;
}

/* Afterwards the field is defined but empty: no elements, or an empty string. */
CVC_API int CVSMetaDataClearField(void *metaData, int index)
{
  static const wch empty[1] = { 0 };
  Field *f = fieldOf(metaData, index);
  if (!f)
    return CVSERR_HANDLE;
  if (!f->defined)
    return 0;
  clearValues(f);
  if (f->type == FT_WSTRING && (grow(f) || !(f->s[0] = cvcWdup(empty))))
    return CVSERR_MEMORY;
  return 0;
}

CVC_API int CVSMetaDataGetAsStringW(void *metaData, int index, wch *value, size_t *size)
{
  return text(metaData, index, 0, 0, value, size);
}

CVC_API int CVSMetaDataGetAsStringArrayW(void *metaData, int index, int element, wch *value, size_t *size)
{
  return text(metaData, index, 1, element, value, size);
}

CVC_API int CVSMetaDataGetAsInteger(void *metaData, int index, int64_t *value)
{
  double d;
  return value ? number(metaData, index, 0, 0, &d, value) : CVSERR_ARG;
}

CVC_API int CVSMetaDataGetAsFloat(void *metaData, int index, double *value)
{
  int64_t i;
  return value ? number(metaData, index, 0, 0, value, &i) : CVSERR_ARG;
}

CVC_API int CVSMetaDataGetAsIntegerArray(void *metaData, int index, int element, int64_t *value)
{
  double d;
  return value ? number(metaData, index, 1, element, &d, value) : CVSERR_ARG;
}

CVC_API int CVSMetaDataGetAsFloatArray(void *metaData, int index, int element, double *value)
{
  int64_t i;
  return value ? number(metaData, index, 1, element, value, &i) : CVSERR_ARG;
}

CVC_API int CVSMetaDataGetArraySize(void *metaData, int index, size_t *count)
{
  Field *f = fieldOf(metaData, index);
  if (!f || !count)
    return CVSERR_HANDLE;
  if (!f->defined)
    return CVSERR_UNDEFINED;
  if (!isArray(f->type))
    return CVSERR_TYPEMISMATCH;
  *count = f->n;
  return 0;
}

/* ---- cubes ---- */

enum { CT_CONTINUOUS, CT_LINEAR_NONOWNING, CT_MAPPED, CT_STACKED };
enum { VP_BIL, VP_BSQ, VP_BIP };

/* Per view perspective: the axis along an image line (x), down the image (y), and the axis that
   counts the slices (z); continuous memory runs x fastest, z slowest. */
static const int AX[3][3] = { { 0, 2, 1 }, { 0, 1, 2 }, { 2, 0, 1 } };

static CVSCube *cube(const void *obj)
{
  return (CVSCube *)cvcCast(obj, CVS_TAG_CUBE);
}

static void release(CVCObj *obj)
{
  void *o = obj;
  if (o)
    ReleaseObject(&o);
}

static void destroyCube(void *self)
{
  CVSCube *c = (CVSCube *)self;
  int k;
  for (k = 0; k < c->nImages; k++)
    release(c->images[k]);
  free(c->images);
  release(c->parent);
  release(c->meta);
  if (c->release)
    c->release(c->userBase, c->priv);
  free(c->memory);
  free(c->base);
}

static int validType(int dataType)
{
  int bits = dataType & 0xff;
  if ((dataType & ~0x3ff) || (bits != 8 && bits != 16 && bits != 32 && bits != 64))
    return 0;
  return !(dataType & CVC_DT_FLOAT) || bits >= 32;
}

static CVSCube *newCube(const int dims[3], int dataType, int type, int layout, int nBase)
{
  CVSCube *c;
  if (dims[0] <= 0 || dims[1] <= 0 || dims[2] <= 0 || !validType(dataType) || layout < 0 || layout > 2)
    return NULL;
  c = (CVSCube *)cvcNew(sizeof(CVSCube), CVS_TAG_CUBE, destroyCube);
  if (!c)
    return NULL;
  memcpy(c->dims, dims, sizeof c->dims);
  c->dataType = dataType;
  c->type = type;
  c->layout = layout;
  c->stackDim = -1;
  c->base = (unsigned char **)calloc((size_t)nBase, sizeof(unsigned char *));
  return c;
}

static CVSCube *newContinuous(const int dims[3], int dataType, int layout)
{
  CVSCube *c = newCube(dims, dataType, CT_CONTINUOUS, layout, 1);
  const int *ax;
  size_t bpv;
  if (!c)
    return NULL;
  ax = AX[layout];
  bpv = (size_t)cvcBytesPerValue(dataType);
  c->inc[ax[0]] = (ptrdiff_t)bpv;
  c->inc[ax[1]] = (ptrdiff_t)(bpv * (size_t)dims[ax[0]]);
  c->inc[ax[2]] = (ptrdiff_t)(bpv * (size_t)dims[ax[0]] * (size_t)dims[ax[1]]);
  c->memory = calloc((size_t)dims[0] * (size_t)dims[1] * (size_t)dims[2], bpv);
  c->base[0] = (unsigned char *)c->memory;
  return c;
}

static void put(CVSCube *c, int s, int l, int b, double v)
{
  CVCPlane p = { cvsAt(c, s, l, b), 0, 0 };
  CVCImage img;
  img.plane = &p;
  img.dataType = c->dataType;
  cvcSetPixel(&img, 0, 0, 0, v);
}

/* Integers that overflow their type keep their low bits instead of being clipped. */
static void putWrapped(CVSCube *c, int s, int l, int b, double v)
{
  int64_t i;
  if (c->dataType & CVC_DT_FLOAT) {
    put(c, s, l, b, v);
    return;
  }
  i = (int64_t)floor(v + 0.5);
  memcpy(cvsAt(c, s, l, b), &i, (size_t)cvcBytesPerValue(c->dataType));
}

/* Index of the output axis a in the source: off[perm[a]] + i[a]. */
static CVSCube *copyOf(const CVSCube *src, const int perm[3], const int off[3], const int dims[3], int layout)
{
  CVSCube *c = newContinuous(dims, src->dataType, layout);
  int i[3], j[3], a;
  if (!c)
    return NULL;
  for (i[2] = 0; i[2] < dims[2]; i[2]++)
    for (i[1] = 0; i[1] < dims[1]; i[1]++)
      for (i[0] = 0; i[0] < dims[0]; i[0]++) {
        for (a = 0; a < 3; a++)
          j[perm[a]] = off[perm[a]] + i[a];
        put(c, i[0], i[1], i[2], cvsGet(src, j[0], j[1], j[2]));
      }
  return c;
}

/* A mapped cube over src's memory, same index mapping as copyOf. */
static CVSCube *viewOf(CVSCube *src, const int perm[3], const int off[3], const int dims[3], int layout)
{
  int a, k, sd = src->stackDim, nb = 1;
  ptrdiff_t shift = 0;
  CVSCube *c;
  for (a = 0; a < 3; a++)
    if (sd >= 0 && perm[a] == sd)
      nb = dims[a];
  if (!(c = newCube(dims, src->dataType, CT_MAPPED, layout, nb)))
    return NULL;
  for (a = 0; a < 3; a++) {
    c->inc[a] = src->inc[perm[a]];
    shift += off[a] * src->inc[a];
    if (sd >= 0 && perm[a] == sd)
      c->stackDim = a;
  }
  for (k = 0; k < nb; k++)
    c->base[k] = src->base[sd < 0 ? 0 : off[sd] + k] + shift;
  ShareObject(src);
  c->parent = &src->h;
  return c;
}

static const int IDENTITY[3] = { 0, 1, 2 }, ZERO[3] = { 0, 0, 0 };

CVC_API int CVSCreateContinuousCube(int samples, int lines, int bands, int dataType, int layout, void **cubeOut)
{
  int dims[3] = { samples, lines, bands };
  if (!cubeOut)
    return CVSERR_ARG;
  *cubeOut = newContinuous(dims, dataType, layout);
  return *cubeOut ? 0 : CVSERR_ARG;
}

/* Image k (its first plane) is slice k of the cube in the given view perspective. */
CVC_API int CVSCreateStackedCube(void **images, size_t count, int layout, void **cubeOut)
{
  CVCImage *first = images && count ? cvcImage(images[0]) : NULL;
  CVSCube *c;
  int dims[3];
  size_t k;
  if (!cubeOut)
    return CVSERR_ARG;
  *cubeOut = NULL;
  if (!first || layout < 0 || layout > 2 || count > 0x7fffffff)
    return CVSERR_ARG;
  for (k = 0; k < count; k++) {
    CVCImage *img = cvcImage(images[k]);
    if (!img)
      return CVSERR_HANDLE;
    if (img->width != first->width || img->height != first->height || img->dataType != first->dataType
        || img->plane[0].xInc != first->plane[0].xInc || img->plane[0].yInc != first->plane[0].yInc)
      return CVSERR_SIZE;
  }
  dims[AX[layout][0]] = first->width;
  dims[AX[layout][1]] = first->height;
  dims[AX[layout][2]] = (int)count;
  if (!(c = newCube(dims, first->dataType, CT_STACKED, layout, (int)count)))
    return CVSERR_ARG;
  c->inc[AX[layout][0]] = first->plane[0].xInc;
  c->inc[AX[layout][1]] = first->plane[0].yInc;
  c->stackDim = AX[layout][2];
  c->images = (CVCObj **)calloc(count, sizeof(CVCObj *));
  for (k = 0; k < count; k++) {
    c->base[k] = cvcImage(images[k])->plane[0].base;
    ShareObject(images[k]);
    c->images[k] = (CVCObj *)images[k];
    c->nImages++;
  }
  *cubeOut = c;
  return 0;
}

static CVSMeta *copyMeta(const CVSMeta *m)
{
  CVSMeta *d = newMeta();
  int k;
  size_t e;
  for (k = 0; d && k < NFIELDS; k++) {
    const Field *f = &m->field[k];
    Field *g = &d->field[k];
    g->defined = f->defined;
    g->type = f->type;
    for (e = 0; e < f->n && !grow(g); e++) {
      if (f->s) g->s[e] = cvcWdup(f->s[e]);
      if (f->f) g->f[e] = f->f[e];
      if (f->i) g->i[e] = f->i[e];
    }
  }
  return d;
}

/* A continuous copy in the same perspective, with a copy of the metadata. */
CVC_API int CVSCreateDuplicatedContinuousCube(void *cubeIn, void **cubeOut)
{
  CVSCube *src = cube(cubeIn), *c;
  if (!cubeOut)
    return CVSERR_ARG;
  *cubeOut = NULL;
  if (!src)
    return CVSERR_HANDLE;
  if (!(c = copyOf(src, IDENTITY, ZERO, src->dims, src->layout)))
    return CVSERR_MEMORY;
  if (src->meta)
    c->meta = &copyMeta((CVSMeta *)src->meta)->h;
  *cubeOut = c;
  return 0;
}

/* dims: samples, lines, bands; increments in bytes along each. The perspective is read from the
   order of the increments. */
CVC_API int CVSCreateCubeFromPointer(void *memory, const int *dims, int dataType, const int *incs,
                                     void (*releaseCallback)(void *, void *), void *priv, void **cubeOut)
{
  CVSCube *c;
  int a, lo = 0, hi = 0, layout = VP_BSQ;
  if (!cubeOut)
    return CVSERR_ARG;
  *cubeOut = NULL;
  if (!memory || !dims || !incs || !(c = newCube(dims, dataType, CT_LINEAR_NONOWNING, VP_BSQ, 1)))
    return CVSERR_ARG;
  for (a = 0; a < 3; a++) {
    c->inc[a] = incs[a];
    if (abs(incs[a]) < abs(incs[lo])) lo = a;
    if (abs(incs[a]) > abs(incs[hi])) hi = a;
  }
  for (a = 0; a < 3; a++)
    if (AX[a][2] == hi && (AX[a][0] == lo || hi != 1))
      layout = a;
  c->layout = layout;
  c->base[0] = (unsigned char *)memory;
  c->release = releaseCallback;
  c->userBase = memory;
  c->priv = priv;
  *cubeOut = c;
  return 0;
}

CVC_API int CVSCubeGetType(void *cubeIn, int *type)
{
  CVSCube *c = cube(cubeIn);
  if (!c || !type)
    return CVSERR_HANDLE;
  *type = c->type;
  return 0;
}

CVC_API int CVSCubeGetDatatype(void *cubeIn, int *dataType)
{
  CVSCube *c = cube(cubeIn);
  if (!c || !dataType)
    return CVSERR_HANDLE;
  *dataType = c->dataType;
  return 0;
}

/* The plane of slice k in the cube's perspective when it is linear memory, else 0. */
static int slicePlane(const CVSCube *c, int k, CVCPlane *p)
{
  const int *ax = AX[c->layout];
  int i[3] = { 0, 0, 0 };
  if (c->stackDim >= 0 && c->stackDim != ax[2])
    return 0;
  i[ax[2]] = k;
  p->base = cvsAt(c, i[0], i[1], i[2]);
  p->xInc = c->inc[ax[0]];
  p->yInc = c->inc[ax[1]];
  return 1;
}

/* Slice k of the perspective: BSQ a band (samples x lines), BIL a line (samples x bands), BIP a
   line (bands x samples). Mapped: a view over the cube's memory; else a copy. */
CVC_API int CVSCubeGetSlice(void *cubeIn, int k, int mapped, void **imageOut)
{
  CVSCube *c = cube(cubeIn);
  const int *ax;
  CVCPlane p;
  CVCImage *img;
  int x, y, i[3];
  if (!imageOut)
    return CVSERR_ARG;
  *imageOut = NULL;
  if (!c)
    return CVSERR_HANDLE;
  ax = AX[c->layout];
  if (k < 0 || k >= c->dims[ax[2]])
    return CVSERR_INDEX;
  if (mapped) {
    if (!slicePlane(c, k, &p))
      return CVSERR_UNSUPPORTED;
    img = cvcCreateView(&c->h, c->dims[ax[0]], c->dims[ax[1]], 1, c->dataType, &p);
  } else if ((img = cvcCreateImage(c->dims[ax[0]], c->dims[ax[1]], 1, c->dataType)) != NULL) {
    i[ax[2]] = k;
    for (y = 0; y < img->height; y++)
      for (x = 0; x < img->width; x++) {
        i[ax[0]] = x;
        i[ax[1]] = y;
        cvcSetPixel(img, 0, x, y, cvsGet(c, i[0], i[1], i[2]));
      }
  }
  *imageOut = img;
  return img ? 0 : CVSERR_MEMORY;
}

/* The whole cube as one image over its memory: a plane for each slice of the perspective. */
CVC_API int CVSCubeGetBufferView(void *cubeIn, void **viewOut)
{
  CVSCube *c = cube(cubeIn);
  const int *ax;
  CVCPlane *p;
  int k;
  if (!viewOut)
    return CVSERR_ARG;
  *viewOut = NULL;
  if (!c)
    return CVSERR_HANDLE;
  ax = AX[c->layout];
  p = (CVCPlane *)calloc((size_t)c->dims[ax[2]], sizeof(CVCPlane));
  for (k = 0; p && k < c->dims[ax[2]]; k++)
    if (!slicePlane(c, k, &p[k])) {
      free(p);
      return CVSERR_UNSUPPORTED;
    }
  if (p)
    *viewOut = cvcCreateView(&c->h, c->dims[ax[0]], c->dims[ax[1]], c->dims[ax[2]], c->dataType, p);
  free(p);
  return *viewOut ? 0 : CVSERR_MEMORY;
}

/* The same values seen in another perspective: mapped, the same memory; else a continuous copy
   laid out for that perspective. */
CVC_API int CVSCreateTransposedCube(void *cubeIn, int layout, int mapped, void **cubeOut)
{
  CVSCube *c = cube(cubeIn);
  if (!cubeOut)
    return CVSERR_ARG;
  *cubeOut = NULL;
  if (!c)
    return CVSERR_HANDLE;
  if (layout < 0 || layout > 2)
    return CVSERR_ARG;
  *cubeOut = mapped ? viewOf(c, IDENTITY, ZERO, c->dims, layout) : copyOf(c, IDENTITY, ZERO, c->dims, layout);
  return *cubeOut ? 0 : CVSERR_MEMORY;
}

typedef struct { int min, max; } CVSRange;

/* Each range is inclusive of its Max. */
CVC_API int CVSCreateCroppedCube(void *cubeIn, const CVSRange *box, int mapped, void **cubeOut)
{
  CVSCube *c = cube(cubeIn);
  int off[3], dims[3], a;
  if (!cubeOut || !box)
    return CVSERR_ARG;
  *cubeOut = NULL;
  if (!c)
    return CVSERR_HANDLE;
  for (a = 0; a < 3; a++) {
    if (box[a].min < 0 || box[a].max < box[a].min || box[a].max >= c->dims[a])
      return CVSERR_INDEX;
    off[a] = box[a].min;
    dims[a] = box[a].max - box[a].min + 1;
  }
  *cubeOut = mapped ? viewOf(c, IDENTITY, off, dims, c->layout) : copyOf(c, IDENTITY, off, dims, c->layout);
  return *cubeOut ? 0 : CVSERR_MEMORY;
}

CVC_API int CVSCubeSwapSamplesAndLines(void *cubeIn, void **cubeOut)
{
  static const int swap[3] = { 1, 0, 2 };
  CVSCube *c = cube(cubeIn);
  int dims[3];
  if (!cubeOut)
    return CVSERR_ARG;
  *cubeOut = NULL;
  if (!c)
    return CVSERR_HANDLE;
  dims[0] = c->dims[1];
  dims[1] = c->dims[0];
  dims[2] = c->dims[2];
  *cubeOut = copyOf(c, swap, ZERO, dims, c->layout);
  return *cubeOut ? 0 : CVSERR_MEMORY;
}

/* The spectrum at (s, l): values (when given) must hold every band; count gets the band count. */
static int spectrum(void *cubeIn, int s, int l, int64_t *ints, double *dbls, size_t *count)
{
  CVSCube *c = cube(cubeIn);
  int b;
  if (!count)
    return CVSERR_ARG;
  *count = 0;
  if (!c)
    return CVSERR_HANDLE;
  if (s < 0 || l < 0 || s >= c->dims[0] || l >= c->dims[1])
    return CVSERR_INDEX;
  for (b = 0; b < c->dims[2]; b++) {
    double v = cvsGet(c, s, l, b);
    if (ints) ints[b] = (int64_t)llround(v);
    if (dbls) dbls[b] = v;
  }
  *count = (size_t)c->dims[2];
  return 0;
}

CVC_API int CVSCubeGetSpectrumAsInteger(void *cubeIn, int s, int l, int64_t *values, size_t *count)
{
  return spectrum(cubeIn, s, l, values, NULL, count);
}

CVC_API int CVSCubeGetSpectrumAsDouble(void *cubeIn, int s, int l, double *values, size_t *count)
{
  return spectrum(cubeIn, s, l, NULL, values, count);
}

enum { OP_ADD, OP_SUB, OP_MUL, OP_DIV };

/* Band-wise arithmetic of two cubes of equal size. Sums, differences and products keep the first
   cube's data type (clipped to its range, or wrapped when not clipping); quotients are doubles. */
static int arithmetic(void *a, void *b, int op, int clip, void **cubeOut)
{
  CVSCube *x = cube(a), *y = cube(b), *c;
  int i[3];
  if (!cubeOut)
    return CVSERR_ARG;
  *cubeOut = NULL;
  if (!x || !y)
    return CVSERR_HANDLE;
  if (memcmp(x->dims, y->dims, sizeof x->dims))
    return CVSERR_SIZE;
  if (!(c = newContinuous(x->dims, op == OP_DIV ? CVC_DT_64F : x->dataType, x->layout)))
    return CVSERR_MEMORY;
  for (i[2] = 0; i[2] < c->dims[2]; i[2]++)
    for (i[1] = 0; i[1] < c->dims[1]; i[1]++)
      for (i[0] = 0; i[0] < c->dims[0]; i[0]++) {
        double u = cvsGet(x, i[0], i[1], i[2]), v = cvsGet(y, i[0], i[1], i[2]);
        double r = op == OP_ADD ? u + v : op == OP_SUB ? u - v : op == OP_MUL ? u * v : u / v;
        (clip ? put : putWrapped)(c, i[0], i[1], i[2], r);
      }
  *cubeOut = c;
  return 0;
}

CVC_API int CVSCubeAddition(void *a, void *b, int clip, void **cubeOut) { return arithmetic(a, b, OP_ADD, clip, cubeOut); }
CVC_API int CVSCubeSubtraction(void *a, void *b, int clip, void **cubeOut) { return arithmetic(a, b, OP_SUB, clip, cubeOut); }
CVC_API int CVSCubeMultiplication(void *a, void *b, int clip, void **cubeOut) { return arithmetic(a, b, OP_MUL, clip, cubeOut); }
CVC_API int CVSCubeDivision(void *a, void *b, void **cubeOut) { return arithmetic(a, b, OP_DIV, 1, cubeOut); }

/* The mean over the lines of a reference cube at (s, b). */
static double lineMean(const CVSCube *r, int s, int b)
{
  double sum = 0;
  int l;
  for (l = 0; l < r->dims[1]; l++)
    sum += cvsGet(r, s, l, b);
  return sum / r->dims[1];
}

/* Method 0: each reference is averaged over its lines; out = (in - black) / (white - black), as
   doubles. The references have the input's samples and bands and any number of lines. */
CVC_API int CVSCubeNormalize(void *cubeIn, void *white, void *black, int method, void **cubeOut)
{
  CVSCube *x = cube(cubeIn), *w = cube(white), *k = cube(black), *c;
  int s, l, b;
  if (!cubeOut)
    return CVSERR_ARG;
  *cubeOut = NULL;
  if (!x || !w || !k)
    return CVSERR_HANDLE;
  if (method != 0)
    return CVSERR_ARG;
  if (w->dims[0] != x->dims[0] || k->dims[0] != x->dims[0] || w->dims[2] != x->dims[2] || k->dims[2] != x->dims[2])
    return CVSERR_SIZE;
  if (!(c = newContinuous(x->dims, CVC_DT_64F, x->layout)))
    return CVSERR_MEMORY;
  for (b = 0; b < x->dims[2]; b++)
    for (s = 0; s < x->dims[0]; s++) {
      double wm = lineMean(w, s, b), km = lineMean(k, s, b);
      for (l = 0; l < x->dims[1]; l++)
        put(c, s, l, b, (cvsGet(x, s, l, b) - km) / (wm - km));
    }
  *cubeOut = c;
  return 0;
}

/* Adds a reference to the metadata object; the cube drops the one it held before. */
CVC_API int CVSCubeSetMetaData(void *cubeIn, void *metaData)
{
  CVSCube *c = cube(cubeIn);
  if (!c || !cvcCast(metaData, CVS_TAG_META))
    return CVSERR_HANDLE;
  ShareObject(metaData);
  release(c->meta);
  c->meta = (CVCObj *)metaData;
  return 0;
}

/* Borrowed: the cube keeps its reference; an empty object is attached when there is none. */
CVC_API int CVSCubeGetMetaData(void *cubeIn, void **metaData)
{
  CVSCube *c = cube(cubeIn);
  if (!metaData)
    return CVSERR_ARG;
  *metaData = NULL;
  if (!c)
    return CVSERR_HANDLE;
  if (!c->meta && !(c->meta = &newMeta()->h))
    return CVSERR_MEMORY;
  *metaData = c->meta;
  return 0;
}

/* ---- ENVI files: a text header and the raw values in the cube's perspective, little-endian ---- */

static const int enviType[][2] = { { 1, 8 }, { 2, 16 | CVC_DT_SIGNED }, { 3, 32 | CVC_DT_SIGNED },
  { 4, CVC_DT_32F }, { 5, CVC_DT_64F }, { 12, 16 }, { 13, 32 }, { 14, 64 | CVC_DT_SIGNED }, { 15, 64 } };
static const char *const interleaveName[3] = { "bil", "bsq", "bip" };

static int envi(int dataType, int toEnvi)
{
  size_t k;
  for (k = 0; k < sizeof enviType / sizeof enviType[0]; k++)
    if (enviType[k][toEnvi ? 1 : 0] == dataType)
      return enviType[k][toEnvi ? 0 : 1];
  return 0;
}

static void writeField(FILE *f, const Field *fd, const char *name)
{
  size_t e;
  int arr = isArray(fd->type), t = baseType(fd->type);
  if (!fd->defined)
    return;
  fprintf(f, "%s = %s", name, arr ? "{" : "");
  for (e = 0; e < fd->n; e++) {
    if (e)
      fputs(", ", f);
    if (t == FT_FLOAT) fprintf(f, "%.17g", fd->f[e]);
    else if (t == FT_INTEGER) fprintf(f, "%lld", (long long)fd->i[e]);
    else { char *u = cvcToUtf8(fd->s[e]); fputs(u ? u : "", f); free(u); }
  }
  fprintf(f, "%s\n", arr ? "}" : "");
}

static FILE *openW(const wch *name, const char *mode)
{
  char *u = cvcToUtf8(name);
  FILE *f = u ? fopen(u, mode) : NULL;
  free(u);
  return f;
}

/* Dimensions, data type, interleave, byte order and offset come from the cube; the other fields
   from its metadata. A NULL file name skips that file. */
CVC_API int CVSWriteEnviFileW(void *cubeIn, const wch *headerName, const wch *binaryName)
{
  CVSCube *c = cube(cubeIn);
  CVSMeta *m;
  FILE *f;
  int k, i[3], bpv, ok = 1;
  const int *ax;
  if (!c)
    return CVSERR_HANDLE;
  m = (CVSMeta *)c->meta;
  if (headerName) {
    if (!(f = openW(headerName, "w")))
      return CVSERR_FILE;
    fprintf(f, "ENVI\nsamples = %d\nlines = %d\nbands = %d\nheader offset = 0\n", c->dims[0], c->dims[1], c->dims[2]);
    fprintf(f, "data type = %d\ninterleave = %s\nbyte order = 0\n", envi(c->dataType, 1), interleaveName[c->layout]);
    if (!m || !m->field[FI_FILETYPE].defined)
      fputs("file type = ENVI Standard\n", f);
    for (k = 0; m && k < NFIELDS; k++)
      if (k == FI_FILETYPE || k >= FI_WAVELENGTH)
        writeField(f, &m->field[k], fieldName[k]);
    ok = !ferror(f);
    ok &= fclose(f) == 0;
  }
  if (binaryName && ok) {
    if (!(f = openW(binaryName, "wb")))
      return CVSERR_FILE;
    ax = AX[c->layout];
    bpv = cvcBytesPerValue(c->dataType);
    for (i[ax[2]] = 0; i[ax[2]] < c->dims[ax[2]]; i[ax[2]]++)
      for (i[ax[1]] = 0; i[ax[1]] < c->dims[ax[1]]; i[ax[1]]++)
        for (i[ax[0]] = 0; i[ax[0]] < c->dims[ax[0]]; i[ax[0]]++)
          fwrite(cvsAt(c, i[0], i[1], i[2]), (size_t)bpv, 1, f);
    ok = !ferror(f);
    ok &= fclose(f) == 0;
  }
  return ok ? 0 : CVSERR_FILE;
}

static char *readAll(const wch *name, size_t *n)
{
  FILE *f = openW(name, "rb");
  char *buf = NULL;
  long size;
  if (!f)
    return NULL;
  if (fseek(f, 0, SEEK_END) == 0 && (size = ftell(f)) >= 0 && fseek(f, 0, SEEK_SET) == 0
      && (buf = (char *)malloc((size_t)size + 1)) != NULL) {
    *n = fread(buf, 1, (size_t)size, f);
    buf[*n] = 0;
  }
  fclose(f);
  return buf;
}

static char *trim(char *s, char *e)
{
  while (s < e && isspace((unsigned char)*s)) s++;
  while (e > s && isspace((unsigned char)e[-1])) e--;
  *e = 0;
  return s;
}

/* Stores a header value under its field, typed as the field's table entry. */
static void storeField(CVSMeta *m, int k, char *value)
{
  Field *f;
  char *p = value, *e;
  int t = fieldType[k];
  if (!isArray(t)) {
    if (place(m, k, t, &f))
      return;
    if (t == FT_INTEGER) f->i[0] = strtoll(value, NULL, 10);
    else if (t == FT_FLOAT) f->f[0] = strtod(value, NULL);
    else f->s[0] = cvcFromUtf8(value, strlen(value));
    return;
  }
  if (*p == '{') p++;
  if ((e = strchr(p, '}')) != NULL) *e = 0;
  clearValues(&m->field[k]);
  m->field[k].defined = 1;
  m->field[k].type = t;
  while (*p) {
    char *next = strchr(p, ',');
    char *item = trim(p, next ? next : p + strlen(p));
    if (*item && !place(m, k, t, &f)) {
      if (t == FT_INTEGERARRAY) f->i[f->n - 1] = strtoll(item, NULL, 10);
      else if (t == FT_FLOATARRAY) f->f[f->n - 1] = strtod(item, NULL);
      else f->s[f->n - 1] = cvcFromUtf8(item, strlen(item));
    }
    if (!next) break;
    p = next + 1;
  }
}

/* Reads "key = value" lines (a value in braces may span lines) into a new metadata object. */
static CVSMeta *parseHeader(char *text)
{
  CVSMeta *m;
  char *p = text, *eq, *end, *key;
  int k;
  if (strncmp(p, "ENVI", 4) || !(m = newMeta()))
    return NULL;
  while ((p = strchr(p, '\n')) != NULL) {
    p++;
    if (!(eq = strchr(p, '=')) || memchr(p, '\n', (size_t)(eq - p)))
      continue;
    end = eq + 1 + strspn(eq + 1, " \t");
    end = *end == '{' ? strchr(end, '}') : strchr(end, '\n');
    if (!end)
      end = eq + strlen(eq);
    else if (*end == '}')
      end++;
    key = trim(p, eq);
    for (k = 0; key[k]; k++)
      key[k] = (char)tolower((unsigned char)key[k]);
    for (k = 0; k < NFIELDS; k++)
      if (!strcmp(key, fieldName[k])) {
        char save = *end;
        *end = 0;
        storeField(m, k, trim(eq + 1, end));
        *end = save;
      }
    p = end;
  }
  return m;
}

static int64_t metaInt(CVSMeta *m, int k, int64_t fallback)
{
  int64_t i;
  double d;
  return number(m, k, 0, 0, &d, &i) ? fallback : i;
}

/* A NULL binary name means the header name without its ".hdr". */
CVC_API int CVSLoadEnviFileW(const wch *headerName, const wch *binaryName, void **cubeOut)
{
  size_t n, bytes, e;
  char *text;
  CVSMeta *m;
  CVSCube *c = NULL;
  wch *dataName;
  FILE *f;
  int dims[3], layout = 0, k, err = 0;
  long long offset;
  if (!cubeOut)
    return CVSERR_ARG;
  *cubeOut = NULL;
  if (!headerName || !(text = readAll(headerName, &n)))
    return CVSERR_FILE;
  m = parseHeader(text);
  free(text);
  if (!m)
    return CVSERR_FORMAT;
  for (k = 0; k < 3; k++)
    dims[k] = (int)metaInt(m, FI_SAMPLES + k, 0);
  if (m->field[FI_INTERLEAVE].defined && m->field[FI_INTERLEAVE].n) {
    char *u = cvcToUtf8(m->field[FI_INTERLEAVE].s[0]);
    for (layout = 2; layout > 0 && u && strcasecmp(u, interleaveName[layout]); layout--)
      ;
    free(u);
  }
  offset = metaInt(m, FI_HEADEROFFSET, 0);
  if (!(c = newContinuous(dims, envi((int)metaInt(m, FI_DATATYPE, 0), 0), layout)) || offset < 0)
    err = CVSERR_FORMAT;
  dataName = binaryName ? cvcWdup(binaryName) : cvcWdup(headerName);
  n = cvcWlen(dataName);
  if (!binaryName && n > 4 && dataName[n - 4] == '.' && tolower(dataName[n - 3]) == 'h' && tolower(dataName[n - 2]) == 'd' && tolower(dataName[n - 1]) == 'r')
    dataName[n - 4] = 0;
  if (!err) {
    bytes = (size_t)dims[0] * dims[1] * dims[2];
    k = cvcBytesPerValue(c->dataType);
    if (!(f = openW(dataName, "rb")))
      err = CVSERR_FILE;
    else {
      if (fseek(f, (long)offset, SEEK_SET) || fread(c->memory, (size_t)k, bytes, f) != bytes)
        err = CVSERR_FORMAT;
      fclose(f);
    }
    if (metaInt(m, FI_BYTEORDER, 0) == 1)
      for (e = 0; e < bytes; e++) {
        unsigned char *v = (unsigned char *)c->memory + e * (size_t)k, t;
        int a;
        for (a = 0; a < k / 2; a++) { t = v[a]; v[a] = v[k - 1 - a]; v[k - 1 - a] = t; }
      }
  }
  free(dataName);
  if (err) {
    void *o = c;
    release(&m->h);
    if (o)
      ReleaseObject(&o);
    return err;
  }
  c->meta = &m->h;
  *cubeOut = c;
  return 0;
}

/* ---- colour: an interpolator weighs the cube's bands with observer curves and an illuminant ---- */

typedef struct CVSInterp {
  CVCObj h;
  int observer, illuminant, bands;
  size_t nWl;
  double *wl;                  /* wavelengths the curves were evaluated at (1 nm steps) */
  double *w[3];                /* per band: weight of its value in X, Y, Z */
  double white[3];             /* X, Y, Z of a reflectance of 1 in every band (Y = 100) */
} CVSInterp;

static void destroyInterp(void *self)
{
  CVSInterp *t = (CVSInterp *)self;
  free(t->wl);
  free(t->w[0]);
  free(t->w[1]);
  free(t->w[2]);
}

static double lobe(double l, double mu, double s1, double s2)
{
  double t = (l - mu) / (l < mu ? s1 : s2);
  return exp(-0.5 * t * t);
}

/* A plain approximation of the standard observer curves: the 2 degree observers (CIE 2006 2 and
   CIE 1931, 1 and 4) by sums of piecewise Gaussian lobes, the 10 degree observers (CIE 2006 10 and
   CIE 1964, 2 and 3) by the published single-lobe fit of the CIE 1964 curves (l in 360..830 nm). */
static void observerAt(int observer, double l, double xyz[3])
{
  if (observer == 2 || observer == 3) {
    double a = log((l + 570.1) / 1014), b = log((1338 - l) / 743.5), c = log((l - 265.8) / 180.4);
    xyz[0] = 0.398 * exp(-1250 * a * a) + 1.132 * exp(-234 * b * b);
    xyz[1] = 1.011 * lobe(l, 556.1, 46.14, 46.14);
    xyz[2] = 2.060 * exp(-32 * c * c);
    return;
  }
  xyz[0] = 1.056 * lobe(l, 599.8, 37.9, 31.0) + 0.362 * lobe(l, 442.0, 16.0, 26.7) - 0.065 * lobe(l, 501.1, 20.4, 26.2);
  xyz[1] = 0.821 * lobe(l, 568.8, 46.9, 40.5) + 0.286 * lobe(l, 530.9, 16.3, 31.1);
  xyz[2] = 1.217 * lobe(l, 437.0, 11.8, 36.0) + 0.681 * lobe(l, 459.0, 26.0, 13.8);
}

/* Relative power: E flat; A a black body at 2856 K; D50 and D65 approximated by black bodies at
   5003 K and 6504 K. */
static double illuminantAt(int illuminant, double l)
{
  static const double cct[5] = { 0, 0, 2856, 5003, 6504 };
  double m = l * 1e-9, m0 = 560e-9;
  if (illuminant < 2 || illuminant > 4)
    return 1;
  return pow(m0 / m, 5) * (exp(1.4388e-2 / (m0 * cct[illuminant])) - 1) / (exp(1.4388e-2 / (m * cct[illuminant])) - 1);
}

/* The cube's wavelengths in nm from its metadata, 0 when it has none. */
static size_t cubeWavelengths(CVSCube *c, double **wl)
{
  CVSMeta *m = (CVSMeta *)c->meta;
  double scale = 1;
  size_t k, n;
  if (!m || !m->field[FI_WAVELENGTH].defined || (n = m->field[FI_WAVELENGTH].n) != (size_t)c->dims[2])
    return 0;
  if (m->field[FI_WAVELENGTHUNIT].defined && m->field[FI_WAVELENGTHUNIT].n) {
    char *u = cvcToUtf8(m->field[FI_WAVELENGTHUNIT].s[0]);
    if (u && (tolower((unsigned char)u[0]) == 'm' && tolower((unsigned char)u[1]) == 'i'))
      scale = 1000;
    free(u);
  }
  *wl = (double *)malloc(n * sizeof(double));
  for (k = 0; *wl && k < n; k++) {
    double d;
    int64_t i;
    number(m, FI_WAVELENGTH, 1, (int)k, &d, &i);
    (*wl)[k] = d * scale;
  }
  return *wl ? n : 0;
}

/* Observer 0 (none) keeps the cube's wavelengths and converts nothing. Otherwise the spectrum is
   interpolated linearly between the bands at 1 nm steps over 360..830 nm and weighed. */
CVC_API int CVSCreateInterpolator(void *cubeIn, int observer, int illuminant, int method, void **out)
{
  CVSCube *c = cube(cubeIn);
  CVSInterp *t;
  double *wl = NULL, lo, hi, l, xyz[3], sum = 0;
  size_t n, i, g;
  int a;
  if (!out)
    return CVSERR_ARG;
  *out = NULL;
  if (!c)
    return CVSERR_HANDLE;
  if (observer < 0 || observer > 4 || illuminant < 0 || illuminant > 4 || method != 0)
    return CVSERR_ARG;
  if (!(n = cubeWavelengths(c, &wl)))
    return CVSERR_UNDEFINED;
  for (i = 1; i < n; i++)
    if (wl[i] <= wl[i - 1]) {
      free(wl);
      return CVSERR_FORMAT;
    }
  if (!(t = (CVSInterp *)cvcNew(sizeof(CVSInterp), CVS_TAG_INTERP, destroyInterp))) {
    free(wl);
    return CVSERR_MEMORY;
  }
  t->observer = observer;
  t->illuminant = illuminant;
  t->bands = (int)n;
  if (observer == 0) {
    t->wl = wl;
    t->nWl = n;
    *out = t;
    return 0;
  }
  lo = ceil(wl[0] < 360 ? 360 : wl[0]);
  hi = floor(wl[n - 1] > 830 ? 830 : wl[n - 1]);
  t->nWl = hi >= lo ? (size_t)(hi - lo) + 1 : 0;
  t->wl = (double *)calloc(t->nWl + 1, sizeof(double));
  for (a = 0; a < 3; a++)
    t->w[a] = (double *)calloc(n, sizeof(double));
  for (g = 0, i = 0; g < t->nWl; g++) {
    double tt, s;
    l = t->wl[g] = lo + (double)g;
    while (i + 1 < n - 1 && wl[i + 1] < l)
      i++;
    tt = n > 1 ? (l - wl[i]) / (wl[i + 1] - wl[i]) : 0;
    s = illuminantAt(illuminant, l);
    observerAt(observer, l, xyz);
    for (a = 0; a < 3; a++) {
      t->w[a][i] += (1 - tt) * s * xyz[a];
      if (n > 1)
        t->w[a][i + 1] += tt * s * xyz[a];
    }
    sum += s * xyz[1];
  }
  free(wl);
  if (sum <= 0) {
    void *o = t;
    ReleaseObject(&o);
    return CVSERR_UNSUPPORTED;
  }
  for (a = 0; a < 3; a++) {
    t->white[a] = 0;
    for (i = 0; i < n; i++) {
      t->w[a][i] *= sum > 0 ? 100 / sum : 0;
      t->white[a] += t->w[a][i];
    }
  }
  *out = t;
  return 0;
}

static CVSInterp *interp(const void *obj)
{
  return (CVSInterp *)cvcCast(obj, CVS_TAG_INTERP);
}

CVC_API int CVSInterpolatorGetObserver(void *in, int *observer)
{
  CVSInterp *t = interp(in);
  if (!t || !observer)
    return CVSERR_HANDLE;
  *observer = t->observer;
  return 0;
}

CVC_API int CVSInterpolatorGetIlluminant(void *in, int *illuminant)
{
  CVSInterp *t = interp(in);
  if (!t || !illuminant)
    return CVSERR_HANDLE;
  *illuminant = t->illuminant;
  return 0;
}

/* With a buffer, it must hold every wavelength; count gets their number. */
CVC_API int CVSInterpolatorGetWavelengths(void *in, double *wavelengths, size_t *count)
{
  CVSInterp *t = interp(in);
  if (!count)
    return CVSERR_ARG;
  if (!t) {
    *count = 0;
    return CVSERR_HANDLE;
  }
  if (wavelengths && t->nWl)
    memcpy(wavelengths, t->wl, t->nWl * sizeof(double));
  *count = t->nWl;
  return 0;
}

static double labF(double t)
{
  return t > 216.0 / 24389 ? cbrt(t) : (24389.0 / 27 * t + 16) / 116;
}

static double labFInv(double f)
{
  return f * f * f > 216.0 / 24389 ? f * f * f : (116 * f - 16) * 27 / 24389;
}

static void xyzToLab(const double xyz[3], const double white[3], double lab[3])
{
  double fx = labF(xyz[0] / white[0]), fy = labF(xyz[1] / white[1]), fz = labF(xyz[2] / white[2]);
  lab[0] = 116 * fy - 16;
  lab[1] = 500 * (fx - fy);
  lab[2] = 200 * (fy - fz);
}

/* XYZ (lab = 0) or Lab of every pixel of the cube as a 3-plane double image. */
static int cubeToColour(void *cubeIn, void *in, int lab, void **imageOut)
{
  CVSCube *c = cube(cubeIn);
  CVSInterp *t = interp(in);
  CVCImage *img;
  int s, l, b, a;
  if (!imageOut)
    return CVSERR_ARG;
  *imageOut = NULL;
  if (!c || !t)
    return CVSERR_HANDLE;
  if (t->observer == 0)
    return CVSERR_UNSUPPORTED;
  if (c->dims[2] != t->bands)
    return CVSERR_SIZE;
  if (!(img = cvcCreateImage(c->dims[0], c->dims[1], 3, CVC_DT_64F)))
    return CVSERR_MEMORY;
  for (l = 0; l < c->dims[1]; l++)
    for (s = 0; s < c->dims[0]; s++) {
      double xyz[3] = { 0, 0, 0 }, out[3];
      for (b = 0; b < c->dims[2]; b++) {
        double v = cvsGet(c, s, l, b);
        for (a = 0; a < 3; a++)
          xyz[a] += v * t->w[a][b];
      }
      if (lab)
        xyzToLab(xyz, t->white, out);
      for (a = 0; a < 3; a++)
        cvcSetPixel(img, a, s, l, lab ? out[a] : xyz[a]);
    }
  *imageOut = img;
  return 0;
}

CVC_API int CVSConvertCubeToXYZ(void *cubeIn, void *in, void **imageOut) { return cubeToColour(cubeIn, in, 0, imageOut); }
CVC_API int CVSConvertCubeToLab(void *cubeIn, void *in, void **imageOut) { return cubeToColour(cubeIn, in, 1, imageOut); }

/* Pixel by pixel over a 3-plane image: XYZ to Lab (rgb = 0) or Lab to 8-bit sRGB (rgb = 1), both
   relative to the interpolator's white. */
static int convertImage(void *imageIn, void *in, int rgb, void **imageOut)
{
  static const double M[3][3] = { { 3.2406, -1.5372, -0.4986 }, { -0.9689, 1.8758, 0.0415 }, { 0.0557, -0.2040, 1.0570 } };
  static const double D65[3] = { 0.95047, 1.0, 1.08883 };
  CVCImage *src = cvcImage(imageIn), *img;
  CVSInterp *t = interp(in);
  int x, y, a;
  if (!imageOut)
    return CVSERR_ARG;
  *imageOut = NULL;
  if (!src || !t)
    return CVSERR_HANDLE;
  if (t->observer == 0)
    return CVSERR_UNSUPPORTED;
  if (src->planes < 3)
    return CVSERR_SIZE;
  if (!(img = cvcCreateImage(src->width, src->height, 3, rgb ? CVC_DT_8U : CVC_DT_64F)))
    return CVSERR_MEMORY;
  for (y = 0; y < src->height; y++)
    for (x = 0; x < src->width; x++) {
      double v[3], out[3];
      for (a = 0; a < 3; a++)
        v[a] = cvcGetPixel(src, a, x, y);
      if (!rgb)
        xyzToLab(v, t->white, out);
      else {
        double fy = (v[0] + 16) / 116, f[3] = { fy + v[1] / 500, fy, fy - v[2] / 200 }, xyz[3];
        for (a = 0; a < 3; a++)
          xyz[a] = labFInv(f[a]) * D65[a];
        for (a = 0; a < 3; a++) {
          double lin = M[a][0] * xyz[0] + M[a][1] * xyz[1] + M[a][2] * xyz[2];
          lin = lin < 0 ? 0 : lin > 1 ? 1 : lin;
          out[a] = 255 * (lin <= 0.0031308 ? 12.92 * lin : 1.055 * pow(lin, 1 / 2.4) - 0.055);
        }
      }
      for (a = 0; a < 3; a++)
        cvcSetPixel(img, a, x, y, out[a]);
    }
  *imageOut = img;
  return 0;
}

CVC_API int CVSConvertXYZToLab(void *imageIn, void *in, void **imageOut) { return convertImage(imageIn, in, 0, imageOut); }
CVC_API int CVSConvertLabToRGB8(void *imageIn, void *in, void **imageOut) { return convertImage(imageIn, in, 1, imageOut); }

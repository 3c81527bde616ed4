/* Stand-in for the native Sil library (sample image lists), which can't be had here: data and
   label types, items and lists held in memory, references between them, statistics, and a plain
   text file format of its own for storing and loading a list. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include "cvc.h"

#define TAG_DTYPE CVC_TAG('S', 'D', 'T', 'Y')
#define TAG_LTYPE CVC_TAG('S', 'L', 'T', 'Y')
#define TAG_DATA CVC_TAG('S', 'D', 'A', 'T')
#define TAG_LABEL CVC_TAG('S', 'L', 'A', 'B')
#define TAG_SIL CVC_TAG('S', 'I', 'L', ' ')

/* Error codes, negative as the wrappers' Error.CVC_ERROR(n) gives them. */
#define ERR_PARAM (-2)       /* bad or null argument */
#define ERR_INDEX (-3)       /* index out of range */
#define ERR_TYPE (-4)        /* item does not fit the list's type */
#define ERR_FILE (-5)        /* file cannot be read or written */
#define ERR_SIZE (-6)        /* target buffer too small */
#define ERR_CALLBACK (-7)    /* a transform callback reported failure */
#define ERR_UNSUPPORTED (-8) /* format not supported */

enum { KIND_IMAGE = 0, KIND_FLOAT = 1 };  /* data kinds, SDT_* */
enum { KIND_STRING = 0 };                 /* label kinds, SLT_*; KIND_FLOAT = 1 */

typedef struct { uint16_t wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds; } SystemTime;

typedef struct Refs { void **item; int n, cap; } Refs;

typedef struct DataType {
  CVCObj h;
  int kind, dim;                          /* dim: vector length */
  int width, height, planes, dataType;    /* image samples */
  int fwl, fwt, fww, fwh, orgX, orgY;     /* feature window and origin inside a sample */
} DataType;

typedef struct LabelType { CVCObj h; int kind, dim; } LabelType;

typedef struct Label {
  CVCObj h;
  int kind, dim, excluded;
  uint16_t *str;
  float *vec;
  Refs data;                              /* data items linked to this label (not owned) */
} Label;

typedef struct Data {
  CVCObj h;
  int kind, dim;
  float *vec;
  CVCImage *img;
  Refs labels;                            /* labels linked to this item (not owned) */
} Data;

typedef struct Entry { Data *d; Label *l; } Entry;

typedef struct Sil {
  CVCObj h;
  DataType *dtype;
  LabelType *ltype;
  Refs labels;                            /* owned: one reference each */
  Entry *entry;                           /* owned data, one reference each */
  int nEntries, capEntries;
  Data *mask;
  uint16_t *comment;
  SystemTime created, modified;
} Sil;

typedef int (*TransformFn)(void *pPrivate, void *in, void **out);

/* ---- helpers ---- */

static void release(void *obj)
{
  if (obj)
    ReleaseObject(&obj);
}

static void refsAdd(Refs *r, void *p)
{
  if (r->n == r->cap) {
    r->cap = r->cap ? 2 * r->cap : 4;
    r->item = (void **)realloc(r->item, (size_t)r->cap * sizeof(void *));
  }
  r->item[r->n++] = p;
}

static int refsIndex(const Refs *r, const void *p)
{
  int i;
  for (i = 0; i < r->n; i++)
    if (r->item[i] == p)
      return i;
  return -1;
}

static void refsRemoveAt(Refs *r, int i)
{
  memmove(r->item + i, r->item + i + 1, (size_t)(r->n - i - 1) * sizeof(void *));
  r->n--;
}

static void refsRemove(Refs *r, const void *p)
{
  int i = refsIndex(r, p);
  if (i >= 0)
    refsRemoveAt(r, i);
}

static int wcmp(const uint16_t *a, const uint16_t *b)
{
  while (*a && *a == *b)
    a++, b++;
  return *a < *b ? -1 : *a > *b;
}

/* Size-then-fill: no target reports the size; a target of too small a size is an error. */
static int copyOut(void *target, size_t *size, const void *src, size_t count, size_t elemSize)
{
  if (!size)
    return ERR_PARAM;
  if (target) {
    if (*size < count)
      return ERR_SIZE;
    memcpy(target, src, count * elemSize);
  }
  *size = count;
  return 0;
}

static void nowUtc(SystemTime *t)
{
  struct timespec ts;
  struct tm tm;
  clock_gettime(CLOCK_REALTIME, &ts);
  gmtime_r(&ts.tv_sec, &tm);
  t->wYear = (uint16_t)(tm.tm_year + 1900);
  t->wMonth = (uint16_t)(tm.tm_mon + 1);
  t->wDayOfWeek = (uint16_t)tm.tm_wday;
  t->wDay = (uint16_t)tm.tm_mday;
  t->wHour = (uint16_t)tm.tm_hour;
  t->wMinute = (uint16_t)tm.tm_min;
  t->wSecond = (uint16_t)tm.tm_sec;
  t->wMilliseconds = (uint16_t)(ts.tv_nsec / 1000000);
}

/* The image data type code: 1 stands for 8 bit, anything else is the image's own data type. */
static int imageDataType(int code)
{
  return code == 1 ? CVC_DT_8U : code;
}

/* ---- objects ---- */

static void destroyLabel(void *self)
{
  Label *l = (Label *)self;
  free(l->str);
  free(l->vec);
  free(l->data.item);
}

static void destroyData(void *self)
{
  Data *d = (Data *)self;
  free(d->vec);
  release(d->img);
  free(d->labels.item);
}

static DataType *newDataType(void)
{
  return (DataType *)cvcNew(sizeof(DataType), TAG_DTYPE, NULL);
}

static LabelType *newLabelType(int kind, int dim)
{
  LabelType *t = (LabelType *)cvcNew(sizeof(LabelType), TAG_LTYPE, NULL);
  t->kind = kind;
  t->dim = dim;
  return t;
}

static Label *newStringLabel(const uint16_t *s)
{
  Label *l = (Label *)cvcNew(sizeof(Label), TAG_LABEL, destroyLabel);
  l->kind = KIND_STRING;
  l->str = cvcWdup(s);
  return l;
}

static Label *newVectorLabel(const float *v, int n)
{
  Label *l = (Label *)cvcNew(sizeof(Label), TAG_LABEL, destroyLabel);
  l->kind = KIND_FLOAT;
  l->dim = n;
  l->vec = (float *)malloc((size_t)n * sizeof(float));
  memcpy(l->vec, v, (size_t)n * sizeof(float));
  return l;
}

static Data *newVectorData(const float *v, int n)
{
  Data *d = (Data *)cvcNew(sizeof(Data), TAG_DATA, destroyData);
  d->kind = KIND_FLOAT;
  d->dim = n;
  d->vec = (float *)malloc((size_t)n * sizeof(float));
  memcpy(d->vec, v, (size_t)n * sizeof(float));
  return d;
}

/* Takes over the image's reference. */
static Data *newImageData(CVCImage *img)
{
  Data *d = (Data *)cvcNew(sizeof(Data), TAG_DATA, destroyData);
  d->kind = KIND_IMAGE;
  d->img = img;
  return d;
}

/* A copy of width x height pixels of the first planes of src from (x0, y0) on, or NULL when the
   region or the planes are not all inside src. */
static CVCImage *cutImage(const CVCImage *src, int x0, int y0, int width, int height, int planes, int dataType)
{
  CVCImage *img;
  int p, x, y;
  if (!src || x0 < 0 || y0 < 0 || width <= 0 || height <= 0 || x0 + width > src->width ||
      y0 + height > src->height || planes <= 0 || planes > src->planes)
    return NULL;
  img = cvcCreateImage(width, height, planes, dataType);
  if (!img)
    return NULL;
  for (p = 0; p < planes; p++)
    for (y = 0; y < height; y++)
      for (x = 0; x < width; x++)
        cvcSetPixel(img, p, x, y, cvcGetPixel(src, p, x0 + x, y0 + y));
  return img;
}

static Label *copyLabel(const Label *l)
{
  Label *c = l->kind == KIND_STRING ? newStringLabel(l->str) : newVectorLabel(l->vec, l->dim);
  c->excluded = l->excluded;
  return c;
}

static Data *copyData(const Data *d)
{
  if (d->kind == KIND_FLOAT)
    return newVectorData(d->vec, d->dim);
  return newImageData(cutImage(d->img, 0, 0, d->img->width, d->img->height, d->img->planes, d->img->dataType));
}

static int dataFits(const Data *d, const DataType *t)
{
  if (!d || !t || d->kind != t->kind)
    return 0;
  if (d->kind == KIND_FLOAT)
    return d->dim == t->dim;
  return d->img->width == t->width && d->img->height == t->height && d->img->planes == t->planes &&
         d->img->dataType == imageDataType(t->dataType);
}

static int labelFits(const Label *l, const LabelType *t)
{
  return l && t && l->kind == t->kind && (l->kind == KIND_STRING || l->dim == t->dim);
}

static int cmpInt(long a, long b)
{
  return a < b ? -1 : a > b;
}

static int cmpFloats(const float *a, int na, const float *b, int nb)
{
  int i;
  for (i = 0; i < na && i < nb; i++)
    if (a[i] != b[i])
      return a[i] < b[i] ? -1 : 1;
  return cmpInt(na, nb);
}

static int cmpData(const Data *a, const Data *b)
{
  int c, p, x, y;
  if ((c = cmpInt(a->kind, b->kind)))
    return c;
  if (a->kind == KIND_FLOAT)
    return cmpFloats(a->vec, a->dim, b->vec, b->dim);
  if ((c = cmpInt(a->img->width, b->img->width)) || (c = cmpInt(a->img->height, b->img->height)) ||
      (c = cmpInt(a->img->planes, b->img->planes)))
    return c;
  for (p = 0; p < a->img->planes; p++)
    for (y = 0; y < a->img->height; y++)
      for (x = 0; x < a->img->width; x++) {
        double va = cvcGetPixel(a->img, p, x, y), vb = cvcGetPixel(b->img, p, x, y);
        if (va != vb)
          return va < vb ? -1 : 1;
      }
  return 0;
}

static int cmpLabel(const Label *a, const Label *b)
{
  int c = cmpInt(a->kind, b->kind);
  if (c)
    return c;
  return a->kind == KIND_STRING ? wcmp(a->str, b->str) : cmpFloats(a->vec, a->dim, b->vec, b->dim);
}

/* ---- list internals ---- */

static void linkItems(Data *d, Label *l)
{
  refsAdd(&d->labels, l);
  refsAdd(&l->data, d);
}

static void unlinkItems(Data *d, Label *l)
{
  refsRemove(&d->labels, l);
  refsRemove(&l->data, d);
}

static int entriesOf(const Sil *s, const Label *l)
{
  int i, n = 0;
  for (i = 0; i < s->nEntries; i++)
    n += s->entry[i].l == l;
  return n;
}

/* Adds an entry; d gets a reference of the list's own, l must be in the list. */
static void addEntry(Sil *s, Data *d, Label *l)
{
  if (s->nEntries == s->capEntries) {
    s->capEntries = s->capEntries ? 2 * s->capEntries : 8;
    s->entry = (Entry *)realloc(s->entry, (size_t)s->capEntries * sizeof(Entry));
  }
  ShareObject(d);
  s->entry[s->nEntries].d = d;
  s->entry[s->nEntries++].l = l;
  linkItems(d, l);
}

static void removeLabelAt(Sil *s, int li)
{
  Label *l = (Label *)s->labels.item[li];
  refsRemoveAt(&s->labels, li);
  release(l);
}

/* Removes entry i; its label goes too when removeEmptyLabel and no other entry has it. */
static void removeEntry(Sil *s, int i, int removeEmptyLabel)
{
  Entry e = s->entry[i];
  unlinkItems(e.d, e.l);
  memmove(s->entry + i, s->entry + i + 1, (size_t)(s->nEntries - i - 1) * sizeof(Entry));
  s->nEntries--;
  release(e.d);
  if (removeEmptyLabel && entriesOf(s, e.l) == 0)
    removeLabelAt(s, refsIndex(&s->labels, e.l));
}

/* The label the list uses for l: in a string list an equal string label already there, else l
   itself, added to the label list with a reference of the list's own. */
static Label *putLabel(Sil *s, Label *l)
{
  int i;
  if (refsIndex(&s->labels, l) >= 0)
    return l;
  if (l->kind == KIND_STRING)
    for (i = 0; i < s->labels.n; i++)
      if (cmpLabel((Label *)s->labels.item[i], l) == 0)
        return (Label *)s->labels.item[i];
  ShareObject(l);
  refsAdd(&s->labels, l);
  return l;
}

/* Types change to the incoming item's while the list is empty; later items must fit them. */
static int addItem(Sil *s, Data *d, Label *l)
{
  if (!d || !l)
    return ERR_PARAM;
  if (s->nEntries == 0 && s->labels.n == 0) {
    if (d->kind == s->dtype->kind && d->kind == KIND_FLOAT)
      s->dtype->dim = d->dim;
    if (d->kind == s->dtype->kind && d->kind == KIND_IMAGE) {
      s->dtype->planes = d->img->planes;
      s->dtype->dataType = d->img->dataType;
    }
    if (l->kind == s->ltype->kind)
      s->ltype->dim = l->dim;
  }
  if (!dataFits(d, s->dtype) || !labelFits(l, s->ltype))
    return ERR_TYPE;
  addEntry(s, d, putLabel(s, l));
  return 0;
}

static void destroySil(void *self)
{
  Sil *s = (Sil *)self;
  while (s->nEntries)
    removeEntry(s, s->nEntries - 1, 0);
  while (s->labels.n)
    removeLabelAt(s, s->labels.n - 1);
  free(s->entry);
  free(s->labels.item);
  free(s->comment);
  release(s->mask);
  release(s->dtype);
  release(s->ltype);
}

static DataType *copyDataType(const DataType *t)
{
  DataType *c = newDataType();
  memcpy((char *)c + sizeof(CVCObj), (const char *)t + sizeof(CVCObj), sizeof(DataType) - sizeof(CVCObj));
  return c;
}

static Sil *newSil(const LabelType *lt, const DataType *dt)
{
  Sil *s = (Sil *)cvcNew(sizeof(Sil), TAG_SIL, destroySil);
  s->ltype = newLabelType(lt->kind, lt->dim);
  s->dtype = copyDataType(dt);
  nowUtc(&s->created);
  return s;
}

#define SIL(h) ((Sil *)cvcCast(h, TAG_SIL))
#define DATA(h) ((Data *)cvcCast(h, TAG_DATA))
#define LABEL(h) ((Label *)cvcCast(h, TAG_LABEL))
#define DTYPE(h) ((DataType *)cvcCast(h, TAG_DTYPE))
#define LTYPE(h) ((LabelType *)cvcCast(h, TAG_LTYPE))

/* ---- types ---- */

CVC_API void *SilCreateDataTypeImage(int w, int h, int dim, int dt, int fwl, int fwt, int fww, int fwh, int orgX, int orgY)
{
  DataType *t;
  if (w <= 0 || h <= 0 || dim <= 0 || cvcBytesPerValue(imageDataType(dt)) <= 0 || fwl < 0 || fwt < 0 ||
      fww <= 0 || fwh <= 0 || fwl + fww > w || fwt + fwh > h)
    return NULL;
  t = newDataType();
  t->kind = KIND_IMAGE;
  t->width = w, t->height = h, t->planes = dim, t->dataType = dt;
  t->fwl = fwl, t->fwt = fwt, t->fww = fww, t->fwh = fwh, t->orgX = orgX, t->orgY = orgY;
  return t;
}

CVC_API void *SilCreateDataTypeImageEx(int w, int h, int dim, int dt, int orgX, int orgY)
{
  return SilCreateDataTypeImage(w, h, dim, dt, 0, 0, w, h, orgX, orgY);
}

CVC_API void *SilCreateDataTypeFloatVector(int dim)
{
  DataType *t;
  if (dim <= 0)
    return NULL;
  t = newDataType();
  t->kind = KIND_FLOAT;
  t->dim = dim;
  return t;
}

CVC_API void *SilCreateLabelTypeFloatVector(int dim)
{
  return dim > 0 ? newLabelType(KIND_FLOAT, dim) : NULL;
}

CVC_API void *SilCreateLabelTypeString(void)
{
  return newLabelType(KIND_STRING, 0);
}

CVC_API int SilGetFloatVectorDataDim(void *h, size_t *dim)
{
  DataType *t = DTYPE(h);
  if (!t || t->kind != KIND_FLOAT || !dim)
    return ERR_PARAM;
  *dim = (size_t)t->dim;
  return 0;
}

CVC_API int SilGetFloatVectorLabelDim(void *h, size_t *dim)
{
  LabelType *t = LTYPE(h);
  if (!t || t->kind != KIND_FLOAT || !dim)
    return ERR_PARAM;
  *dim = (size_t)t->dim;
  return 0;
}

CVC_API int SilGetFeatureWindow(void *h, int *l, int *t, int *w, int *hh, int *ox, int *oy)
{
  DataType *d = DTYPE(h);
  if (!d || d->kind != KIND_IMAGE)
    return ERR_PARAM;
  *l = d->fwl, *t = d->fwt, *w = d->fww, *hh = d->fwh, *ox = d->orgX, *oy = d->orgY;
  return 0;
}

/* The window must lie inside the sample. */
CVC_API int SilSetFeatureWindow(void *h, int l, int t, int w, int hh, int ox, int oy)
{
  DataType *d = DTYPE(h);
  if (!d || d->kind != KIND_IMAGE)
    return ERR_PARAM;
  if (l < 0 || t < 0 || w <= 0 || hh <= 0 || l + w > d->width || t + hh > d->height)
    return ERR_PARAM;
  d->fwl = l, d->fwt = t, d->fww = w, d->fwh = hh, d->orgX = ox, d->orgY = oy;
  return 0;
}

/* Distances from the feature window to the sample's edges. */
CVC_API int SilGetFringes(void *h, int *l, int *t, int *r, int *b)
{
  DataType *d = DTYPE(h);
  if (!d || d->kind != KIND_IMAGE)
    return ERR_PARAM;
  *l = d->fwl, *t = d->fwt, *r = d->width - d->fwl - d->fww, *b = d->height - d->fwt - d->fwh;
  return 0;
}

CVC_API int SilGetImageDataGeometry(void *h, int *w, int *hh, int *dim, int *dt)
{
  DataType *d = DTYPE(h);
  if (!d || d->kind != KIND_IMAGE)
    return ERR_PARAM;
  *w = d->width, *hh = d->height, *dim = d->planes, *dt = d->dataType;
  return 0;
}

CVC_API int SilCompareDataTypes(void *a, void *b)
{
  DataType *x = DTYPE(a), *y = DTYPE(b);
  int c, i;
  if (!x || !y)
    return ERR_PARAM;
  if ((c = cmpInt(x->kind, y->kind)))
    return c;
  if (x->kind == KIND_FLOAT)
    return cmpInt(x->dim, y->dim);
  for (i = 0; i < 10; i++)  /* width, height, planes, data type, feature window, origin */
    if ((c = cmpInt((&x->width)[i], (&y->width)[i])))
      return c;
  return 0;
}

CVC_API int SilCompareLabelTypes(void *a, void *b)
{
  LabelType *x = LTYPE(a), *y = LTYPE(b);
  int c;
  if (!x || !y)
    return ERR_PARAM;
  return (c = cmpInt(x->kind, y->kind)) ? c : cmpInt(x->dim, y->dim);
}

/* ---- items ---- */

CVC_API void *SilCreateVectorLabel(const float *v, size_t n)
{
  return v && n ? newVectorLabel(v, (int)n) : NULL;
}

CVC_API void *SilCreateStringLabelW(const uint16_t *s)
{
  return s ? newStringLabel(s) : NULL;
}

CVC_API void *SilCreateVectorData(const float *v, size_t n)
{
  return v && n ? newVectorData(v, (int)n) : NULL;
}

/* A copy of all planes of width x height pixels from (x, y) on. */
CVC_API void *SilCreateImageData(void *src, int x, int y, int w, int h)
{
  CVCImage *s = cvcImage(src), *img;
  if (!s || !(img = cutImage(s, x, y, w, h, s->planes, s->dataType)))
    return NULL;
  return newImageData(img);
}

CVC_API int SilGetFloatVectorLabel(void *h, float *target, size_t *size)
{
  Label *l = LABEL(h);
  if (!l || l->kind != KIND_FLOAT)
    return ERR_PARAM;
  return copyOut(target, size, l->vec, (size_t)l->dim, sizeof(float));
}

/* size counts characters with the terminator. */
CVC_API int SilGetStringLabelW(void *h, uint16_t *target, size_t *size)
{
  Label *l = LABEL(h);
  if (!l || l->kind != KIND_STRING)
    return ERR_PARAM;
  return copyOut(target, size, l->str, cvcWlen(l->str) + 1, sizeof(uint16_t));
}

CVC_API int SilGetFloatVectorData(void *h, float *target, size_t *size)
{
  Data *d = DATA(h);
  if (!d || d->kind != KIND_FLOAT)
    return ERR_PARAM;
  return copyOut(target, size, d->vec, (size_t)d->dim, sizeof(float));
}

/* The item's own image: borrowed, no reference added. */
CVC_API int SilGetImageData(void *h, void **image)
{
  Data *d = DATA(h);
  *image = d && d->kind == KIND_IMAGE ? d->img : NULL;
  return *image ? 0 : ERR_PARAM;
}

CVC_API int SilCompareData(void *a, void *b)
{
  Data *x = DATA(a), *y = DATA(b);
  return x && y ? cmpData(x, y) : ERR_PARAM;
}

CVC_API int SilCompareLabels(void *a, void *b)
{
  Label *x = LABEL(a), *y = LABEL(b);
  return x && y ? cmpLabel(x, y) : ERR_PARAM;
}

CVC_API int SilVerifyDataCompatibility(void *data, void *type)
{
  return dataFits(DATA(data), DTYPE(type));
}

CVC_API int SilVerifyLabelCompatibility(void *label, void *type)
{
  return labelFits(LABEL(label), LTYPE(type));
}

CVC_API int SilGetNumDataReferences(void *h)
{
  Label *l = LABEL(h);
  return l ? l->data.n : ERR_PARAM;
}

CVC_API int SilGetNumLabelReferences(void *h)
{
  Data *d = DATA(h);
  return d ? d->labels.n : ERR_PARAM;
}

/* Borrowed handles, as the list getters give them. */
CVC_API void *SilGetDataReference(void *h, int i)
{
  Label *l = LABEL(h);
  return l && i >= 0 && i < l->data.n ? l->data.item[i] : NULL;
}

CVC_API void *SilGetLabelReference(void *h, int i)
{
  Data *d = DATA(h);
  return d && i >= 0 && i < d->labels.n ? d->labels.item[i] : NULL;
}

CVC_API int SilGetExcludedFlag(void *h, int *excluded)
{
  Label *l = LABEL(h);
  if (!l || !excluded)
    return ERR_PARAM;
  *excluded = l->excluded;
  return 0;
}

CVC_API int SilSetExcludedFlag(void *h, int excluded)
{
  Label *l = LABEL(h);
  if (!l)
    return ERR_PARAM;
  l->excluded = excluded != 0;
  return 0;
}

/* ---- lists ---- */

CVC_API void *SilCreate(void *labelType, void *dataType)
{
  LabelType *lt = LTYPE(labelType);
  DataType *dt = DTYPE(dataType);
  return lt && dt ? newSil(lt, dt) : NULL;
}

/* Borrowed: the list's own types. */
CVC_API void *SilGetDataType(void *h)
{
  Sil *s = SIL(h);
  return s ? s->dtype : NULL;
}

CVC_API void *SilGetLabelType(void *h)
{
  Sil *s = SIL(h);
  return s ? s->ltype : NULL;
}

CVC_API int SilGetDataTypeEnum(void *h)
{
  Sil *s = SIL(h);
  return s ? s->dtype->kind : -1;
}

CVC_API int SilGetLabelTypeEnum(void *h)
{
  Sil *s = SIL(h);
  return s ? s->ltype->kind : -1;
}

CVC_API int SilGetNumDataEntries(void *h)
{
  Sil *s = SIL(h);
  return s ? s->nEntries : ERR_PARAM;
}

CVC_API int SilGetNumLabelEntries(void *h)
{
  Sil *s = SIL(h);
  return s ? s->labels.n : ERR_PARAM;
}

CVC_API void *SilGetData(void *h, int i)
{
  Sil *s = SIL(h);
  return s && i >= 0 && i < s->nEntries ? s->entry[i].d : NULL;
}

CVC_API void *SilGetLabel(void *h, int i)
{
  Sil *s = SIL(h);
  return s && i >= 0 && i < s->labels.n ? s->labels.item[i] : NULL;
}

/* The dataIndex-th item of the list that has the label at labelIndex. */
CVC_API void *SilGetDataByLabel(void *h, int labelIndex, int dataIndex)
{
  Sil *s = SIL(h);
  int i;
  if (!s || labelIndex < 0 || labelIndex >= s->labels.n)
    return NULL;
  for (i = 0; i < s->nEntries; i++)
    if (s->entry[i].l == s->labels.item[labelIndex] && dataIndex-- == 0)
      return s->entry[i].d;
  return NULL;
}

CVC_API int SilGetNumDataReferencesByLabel(void *h, int labelIndex)
{
  Sil *s = SIL(h);
  if (!s)
    return ERR_PARAM;
  if (labelIndex < 0 || labelIndex >= s->labels.n)
    return ERR_INDEX;
  return entriesOf(s, (Label *)s->labels.item[labelIndex]);
}

CVC_API int SilGetDataIndex(void *h, void *data)
{
  Sil *s = SIL(h);
  int i;
  for (i = 0; s && i < s->nEntries; i++)
    if (s->entry[i].d == data)
      return i;
  return -1;
}

CVC_API int SilGetLabelIndex(void *h, void *label)
{
  Sil *s = SIL(h);
  return s ? refsIndex(&s->labels, label) : -1;
}

CVC_API int SilAddItem(void *h, void *data, void *label)
{
  Sil *s = SIL(h);
  return s ? addItem(s, DATA(data), LABEL(label)) : ERR_PARAM;
}

/* Adds a new item and drops the creator's references to it. */
static int addNew(Sil *s, Data *d, Label *l)
{
  int r = addItem(s, d, l);
  release(d);
  release(l);
  return r;
}

/* The sample is the list's width x height; the type's origin lands on (x, y) of the source.
   Without ex it takes the type's number of planes, with ex all planes of the source. */
static int addImage(void *h, Label *l, void *src, int x, int y, int ex)
{
  Sil *s = SIL(h);
  CVCImage *img = cvcImage(src), *cut;
  DataType *t;
  if (!s || !img || s->dtype->kind != KIND_IMAGE) {
    release(l);
    return ERR_PARAM;
  }
  t = s->dtype;
  cut = cutImage(img, x - t->orgX, y - t->orgY, t->width, t->height, ex ? img->planes : t->planes,
                 ex ? img->dataType : imageDataType(t->dataType));
  if (!cut) {
    release(l);
    return ERR_PARAM;
  }
  return addNew(s, newImageData(cut), l);
}

CVC_API int SilAddNamedImageItemW(void *h, const uint16_t *name, void *src, int x, int y)
{
  return name ? addImage(h, newStringLabel(name), src, x, y, 0) : ERR_PARAM;
}

CVC_API int SilAddNamedImageItemExW(void *h, const uint16_t *name, void *src, int x, int y)
{
  return name ? addImage(h, newStringLabel(name), src, x, y, 1) : ERR_PARAM;
}

CVC_API int SilAddRegressionImageItem(void *h, const float *label, size_t n, void *src, int x, int y)
{
  return label && n ? addImage(h, newVectorLabel(label, (int)n), src, x, y, 0) : ERR_PARAM;
}

CVC_API int SilAddRegressionImageItemEx(void *h, const float *label, size_t n, void *src, int x, int y)
{
  return label && n ? addImage(h, newVectorLabel(label, (int)n), src, x, y, 1) : ERR_PARAM;
}

CVC_API int SilAddNamedVectorItemW(void *h, const uint16_t *name, const float *v, size_t n)
{
  Sil *s = SIL(h);
  if (!s || !name || !v || !n)
    return ERR_PARAM;
  return addNew(s, newVectorData(v, (int)n), newStringLabel(name));
}

CVC_API int SilAddRegressionVectorItem(void *h, const float *label, size_t nl, const float *v, size_t n)
{
  Sil *s = SIL(h);
  if (!s || !label || !nl || !v || !n)
    return ERR_PARAM;
  return addNew(s, newVectorData(v, (int)n), newVectorLabel(label, (int)nl));
}

CVC_API int SilChangeVectorLabel(void *h, int labelIndex, const float *v, size_t n)
{
  Sil *s = SIL(h);
  Label *l;
  if (!s || !v)
    return ERR_PARAM;
  if (labelIndex < 0 || labelIndex >= s->labels.n)
    return ERR_INDEX;
  l = (Label *)s->labels.item[labelIndex];
  if (l->kind != KIND_FLOAT || (int)n != l->dim)
    return ERR_TYPE;
  memcpy(l->vec, v, n * sizeof(float));
  return 0;
}

CVC_API int SilChangeStringLabelW(void *h, int labelIndex, const uint16_t *str)
{
  Sil *s = SIL(h);
  Label *l;
  if (!s || !str)
    return ERR_PARAM;
  if (labelIndex < 0 || labelIndex >= s->labels.n)
    return ERR_INDEX;
  l = (Label *)s->labels.item[labelIndex];
  if (l->kind != KIND_STRING)
    return ERR_TYPE;
  free(l->str);
  l->str = cvcWdup(str);
  return 0;
}

CVC_API int SilDeleteData(void *h, int index)
{
  Sil *s = SIL(h);
  if (!s)
    return ERR_PARAM;
  if (index < 0 || index >= s->nEntries)
    return ERR_INDEX;
  removeEntry(s, index, 1);
  return 0;
}

/* The data index is the one in the data list; the label index must be that item's label. */
CVC_API int SilDeleteDataByLabel(void *h, int labelIndex, int dataIndex)
{
  Sil *s = SIL(h);
  if (!s)
    return ERR_PARAM;
  if (labelIndex < 0 || labelIndex >= s->labels.n || dataIndex < 0 || dataIndex >= s->nEntries)
    return ERR_INDEX;
  if (s->entry[dataIndex].l != s->labels.item[labelIndex])
    return ERR_PARAM;
  removeEntry(s, dataIndex, 1);
  return 0;
}

CVC_API int SilDeleteLabel(void *h, int index)
{
  Sil *s = SIL(h);
  int i;
  if (!s)
    return ERR_PARAM;
  if (index < 0 || index >= s->labels.n)
    return ERR_INDEX;
  for (i = s->nEntries - 1; i >= 0; i--)
    if (s->entry[i].l == s->labels.item[index])
      removeEntry(s, i, 0);
  removeLabelAt(s, index);
  return 0;
}

CVC_API void *SilGetMaskData(void *h)
{
  Sil *s = SIL(h);
  return s ? s->mask : NULL;
}

CVC_API int SilSetMaskData(void *h, void *data)
{
  Sil *s = SIL(h);
  Data *d = DATA(data);
  if (!s || (data && !d))
    return ERR_PARAM;
  if (d)
    ShareObject(d);
  release(s->mask);
  s->mask = d;
  return 0;
}

/* size counts characters with the terminator. */
CVC_API int SilGetCommentW(void *h, uint16_t *target, size_t *size)
{
  static const uint16_t empty[1] = { 0 };
  Sil *s = SIL(h);
  const uint16_t *c;
  if (!s)
    return ERR_PARAM;
  c = s->comment ? s->comment : empty;
  return copyOut(target, size, c, cvcWlen(c) + 1, sizeof(uint16_t));
}

CVC_API int SilSetCommentW(void *h, const uint16_t *comment)
{
  Sil *s = SIL(h);
  if (!s || !comment)
    return ERR_PARAM;
  free(s->comment);
  s->comment = cvcWdup(comment);
  return 0;
}

CVC_API int SilGetCreationDate(void *h, SystemTime *date)
{
  Sil *s = SIL(h);
  if (!s || !date)
    return ERR_PARAM;
  *date = s->created;
  return 0;
}

/* The time the list was last stored to a file; all zero until then. */
CVC_API int SilGetModificationDate(void *h, SystemTime *date)
{
  Sil *s = SIL(h);
  if (!s || !date)
    return ERR_PARAM;
  *date = s->modified;
  return 0;
}

/* Number of labels and the minimum, maximum and mean number of items per label. */
CVC_API int SilGetStatistics(void *h, size_t *classes, size_t *minCount, size_t *maxCount, double *avg)
{
  Sil *s = SIL(h);
  int i;
  size_t lo = 0, hi = 0;
  if (!s)
    return ERR_PARAM;
  for (i = 0; i < s->labels.n; i++) {
    size_t n = (size_t)entriesOf(s, (Label *)s->labels.item[i]);
    if (i == 0 || n < lo)
      lo = n;
    if (n > hi)
      hi = n;
  }
  *classes = (size_t)s->labels.n;
  *minCount = lo;
  *maxCount = hi;
  *avg = s->labels.n ? (double)s->nEntries / s->labels.n : 0;
  return 0;
}

/* ---- transforms ---- */

static int typeFrom(Sil *out, Data *d)
{
  if (d->kind == KIND_FLOAT) {
    out->dtype->kind = KIND_FLOAT;
    out->dtype->dim = d->dim;
  } else {
    DataType *t = (DataType *)SilCreateDataTypeImageEx(d->img->width, d->img->height, d->img->planes, d->img->dataType, 0, 0);
    if (!t)
      return ERR_TYPE;
    release(out->dtype);
    out->dtype = t;
  }
  return 0;
}

/* A new list whose labels are the callback's outputs for each label, each with copies of the
   label's items; a null output leaves the label and its items out, false fails the whole. */
CVC_API int SilTransformLabelList(void *h, TransformFn fn, void *pPrivate, void **out)
{
  Sil *s = SIL(h), *o;
  int i, j, r = 0;
  if (!out)
    return ERR_PARAM;
  *out = NULL;
  if (!s || !fn)
    return ERR_PARAM;
  o = newSil(s->ltype, s->dtype);
  for (i = 0; i < s->labels.n && r == 0; i++) {
    void *res = NULL;
    Label *l;
    if (!fn(pPrivate, s->labels.item[i], &res)) {
      release(res);
      r = ERR_CALLBACK;
      break;
    }
    if (!res)
      continue;
    if (!(l = LABEL(res))) {
      release(res);
      r = ERR_TYPE;
      break;
    }
    if (o->labels.n == 0 && !labelFits(l, o->ltype))
      o->ltype->kind = l->kind, o->ltype->dim = l->dim;
    if (!labelFits(l, o->ltype))
      r = ERR_TYPE;
    else {
      Label *used = putLabel(o, l);
      for (j = 0; j < s->nEntries; j++)
        if (s->entry[j].l == s->labels.item[i]) {
          Data *c = copyData(s->entry[j].d);
          addEntry(o, c, used);
          release(c);
        }
    }
    release(res);
  }
  if (r == 0 && s->mask)
    SilSetMaskData(o, s->mask);
  if (r == 0)
    *out = o;
  else
    release(o);
  return r;
}

/* A new list whose items are the callback's outputs for each item, under copies of the labels;
   a null output leaves the item out (and a label left without items), false fails the whole. */
CVC_API int SilTransformDataList(void *h, TransformFn fn, void *pPrivate, void **out)
{
  Sil *s = SIL(h), *o;
  int i, r = 0;
  if (!out)
    return ERR_PARAM;
  *out = NULL;
  if (!s || !fn)
    return ERR_PARAM;
  o = newSil(s->ltype, s->dtype);
  for (i = 0; i < s->labels.n; i++) {
    Label *c = copyLabel((Label *)s->labels.item[i]);
    putLabel(o, c);
    release(c);
  }
  for (i = 0; i < s->nEntries && r == 0; i++) {
    void *res = NULL;
    Data *d;
    if (!fn(pPrivate, s->entry[i].d, &res)) {
      release(res);
      r = ERR_CALLBACK;
      break;
    }
    if (!res)
      continue;
    if (!(d = DATA(res)))
      r = ERR_TYPE;
    else if (o->nEntries == 0 && !dataFits(d, o->dtype))
      r = typeFrom(o, d);
    if (r == 0 && !dataFits(d, o->dtype))
      r = ERR_TYPE;
    if (r == 0)
      addEntry(o, d, (Label *)o->labels.item[refsIndex(&s->labels, s->entry[i].l)]);
    release(res);
  }
  for (i = o->labels.n - 1; r == 0 && i >= 0; i--)
    if (entriesOf(o, (Label *)o->labels.item[i]) == 0)
      removeLabelAt(o, i);
  if (r == 0 && s->mask)
    SilSetMaskData(o, s->mask);
  if (r == 0)
    *out = o;
  else
    release(o);
  return r;
}

/* ---- files ---- */

static void writeDate(FILE *f, const SystemTime *t)
{
  fprintf(f, " %u %u %u %u %u %u %u %u", t->wYear, t->wMonth, t->wDayOfWeek, t->wDay, t->wHour,
          t->wMinute, t->wSecond, t->wMilliseconds);
}

static void writeString(FILE *f, const uint16_t *s)
{
  size_t i, n = s ? cvcWlen(s) : 0;
  fprintf(f, " %zu", n);
  for (i = 0; i < n; i++)
    fprintf(f, " %u", s[i]);
}

static void writeFloats(FILE *f, const float *v, int n)
{
  int i;
  fprintf(f, " %d", n);
  for (i = 0; i < n; i++)
    fprintf(f, " %.9g", v[i]);
}

static void writeData(FILE *f, const Data *d, int labelIndex)
{
  int p, x, y;
  fprintf(f, "D %d %d", labelIndex, d->kind);
  if (d->kind == KIND_FLOAT)
    writeFloats(f, d->vec, d->dim);
  else {
    fprintf(f, " %d %d %d %d", d->img->width, d->img->height, d->img->planes, d->img->dataType);
    for (p = 0; p < d->img->planes; p++)
      for (y = 0; y < d->img->height; y++)
        for (x = 0; x < d->img->width; x++)
          fprintf(f, " %.17g", cvcGetPixel(d->img, p, x, y));
  }
  fputc('\n', f);
}

/* Sets the modification date to now and writes the list in the format SilLoadW reads. */
CVC_API int SilStoreW(void *h, const uint16_t *file)
{
  Sil *s = SIL(h);
  DataType *t;
  FILE *f;
  char *path;
  int i, bad;
  if (!s || !file)
    return ERR_PARAM;
  path = cvcToUtf8(file);
  f = fopen(path, "w");
  free(path);
  if (!f)
    return ERR_FILE;
  nowUtc(&s->modified);
  t = s->dtype;
  fprintf(f, "SIL 1\ntypes %d %d %d %d %d %d %d %d %d %d %d %d %d %d\ndates", s->ltype->kind, s->ltype->dim,
          t->kind, t->dim, t->width, t->height, t->planes, t->dataType, t->fwl, t->fwt, t->fww, t->fwh, t->orgX, t->orgY);
  writeDate(f, &s->created);
  writeDate(f, &s->modified);
  fprintf(f, "\ncomment");
  writeString(f, s->comment);
  fprintf(f, "\nlabels %d\n", s->labels.n);
  for (i = 0; i < s->labels.n; i++) {
    Label *l = (Label *)s->labels.item[i];
    fprintf(f, "L %d %d", l->kind, l->excluded);
    if (l->kind == KIND_STRING)
      writeString(f, l->str);
    else
      writeFloats(f, l->vec, l->dim);
    fputc('\n', f);
  }
  fprintf(f, "data %d\n", s->nEntries);
  for (i = 0; i < s->nEntries; i++)
    writeData(f, s->entry[i].d, refsIndex(&s->labels, s->entry[i].l));
  fprintf(f, "mask %d\n", s->mask != NULL);
  if (s->mask)
    writeData(f, s->mask, -1);
  bad = ferror(f);
  return fclose(f) || bad ? ERR_FILE : 0;
}

static int readDate(FILE *f, SystemTime *t)
{
  unsigned v[8];
  if (fscanf(f, "%u %u %u %u %u %u %u %u", v, v + 1, v + 2, v + 3, v + 4, v + 5, v + 6, v + 7) != 8)
    return 0;
  t->wYear = (uint16_t)v[0], t->wMonth = (uint16_t)v[1], t->wDayOfWeek = (uint16_t)v[2], t->wDay = (uint16_t)v[3];
  t->wHour = (uint16_t)v[4], t->wMinute = (uint16_t)v[5], t->wSecond = (uint16_t)v[6], t->wMilliseconds = (uint16_t)v[7];
  return 1;
}

static uint16_t *readString(FILE *f)
{
  size_t n, i;
  unsigned c;
  uint16_t *s;
  if (fscanf(f, "%zu", &n) != 1 || n > 1000000)
    return NULL;
  s = (uint16_t *)calloc(n + 1, sizeof(uint16_t));
  for (i = 0; i < n; i++) {
    if (fscanf(f, "%u", &c) != 1) {
      free(s);
      return NULL;
    }
    s[i] = (uint16_t)c;
  }
  return s;
}

static float *readFloats(FILE *f, int *n)
{
  int i;
  float *v;
  if (fscanf(f, "%d", n) != 1 || *n <= 0 || *n > 100000000)
    return NULL;
  v = (float *)malloc((size_t)*n * sizeof(float));
  for (i = 0; i < *n; i++)
    if (fscanf(f, "%g", v + i) != 1) {
      free(v);
      return NULL;
    }
  return v;
}

static Data *readData(FILE *f, int *labelIndex)
{
  int kind, n, w, h, planes, dt, p, x, y;
  double v;
  Data *d;
  if (fscanf(f, " D %d %d", labelIndex, &kind) != 2)
    return NULL;
  if (kind == KIND_FLOAT) {
    float *vec = readFloats(f, &n);
    if (!vec)
      return NULL;
    d = newVectorData(vec, n);
    free(vec);
    return d;
  }
  if (fscanf(f, "%d %d %d %d", &w, &h, &planes, &dt) != 4)
    return NULL;
  d = newImageData(cvcCreateImage(w, h, planes, dt));
  if (!d->img) {
    release(d);
    return NULL;
  }
  for (p = 0; p < planes; p++)
    for (y = 0; y < h; y++)
      for (x = 0; x < w; x++) {
        if (fscanf(f, "%lg", &v) != 1) {
          release(d);
          return NULL;
        }
        cvcSetPixel(d->img, p, x, y, v);
      }
  return d;
}

/* Format, text: "SIL 1" "types" lkind ldim dkind ddim w h planes dt fwl fwt fww fwh orgx orgy "dates" 8+8 words "comment" n units "labels" n {"L" kind excluded n units|floats} "data" n {"D" label kind n floats | w h planes dt pixels} "mask" 0|1 [D line]. */
CVC_API int SilLoadW(const uint16_t *file, void **out)
{
  Sil *s;
  LabelType lt;
  DataType dt;
  FILE *f;
  char *path;
  int i, n, ok = 1;
  if (!out)
    return ERR_PARAM;
  *out = NULL;
  if (!file)
    return ERR_PARAM;
  path = cvcToUtf8(file);
  f = fopen(path, "r");
  free(path);
  if (!f)
    return ERR_FILE;
  memset(&dt, 0, sizeof dt);
  if (fscanf(f, "SIL 1 types %d %d %d %d %d %d %d %d %d %d %d %d %d %d dates", &lt.kind, &lt.dim, &dt.kind,
             &dt.dim, &dt.width, &dt.height, &dt.planes, &dt.dataType, &dt.fwl, &dt.fwt, &dt.fww, &dt.fwh,
             &dt.orgX, &dt.orgY) != 14) {
    fclose(f);
    return ERR_FILE;
  }
  s = newSil(&lt, &dt);
  ok = readDate(f, &s->created) && readDate(f, &s->modified) && fscanf(f, " comment") == 0 &&
       (s->comment = readString(f)) != NULL && fscanf(f, " labels %d", &n) == 1;
  for (i = 0; ok && i < n; i++) {
    int kind, excluded, dim;
    Label *l = NULL;
    if (fscanf(f, " L %d %d", &kind, &excluded) != 2)
      ok = 0;
    else if (kind == KIND_STRING) {
      uint16_t *str = readString(f);
      if (str)
        l = newStringLabel(str);
      free(str);
    } else {
      float *vec = readFloats(f, &dim);
      if (vec)
        l = newVectorLabel(vec, dim);
      free(vec);
    }
    if (!l)
      ok = 0;
    else {
      l->excluded = excluded;
      ShareObject(l);
      refsAdd(&s->labels, l);
      release(l);
    }
  }
  ok = ok && fscanf(f, " data %d", &n) == 1;
  for (i = 0; ok && i < n; i++) {
    int li;
    Data *d = readData(f, &li);
    if (!d || li < 0 || li >= s->labels.n)
      ok = 0;
    else
      addEntry(s, d, (Label *)s->labels.item[li]);
    release(d);
  }
  if (ok && fscanf(f, " mask %d", &n) == 1 && n == 1) {
    int li;
    Data *d = readData(f, &li);
    ok = d != NULL;
    s->mask = d;
  }
  fclose(f);
  if (!ok) {
    release(s);
    return ERR_FILE;
  }
  *out = s;
  return 0;
}

/* Another product's file format, which this stand-in cannot read. */
CVC_API int SilImportFromMantoW(const uint16_t *file, void **out)
{
  (void)file;
  if (out)
    *out = NULL;
  return ERR_UNSUPPORTED;
}

/* Stand-in for the native CVCImg runtime library, which can't be had here: the object model
   (reference counted handles) and images held in memory, plus the image source a camera or
   loader of the runtime would be (make an image, reach its pixels, width, height, references). */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <math.h>
#include "cvc.h"

void *cvcNew(size_t size, unsigned int tag, void (*destroy)(void *self))
{
  CVCObj *obj = (CVCObj *)calloc(1, size < sizeof(CVCObj) ? sizeof(CVCObj) : size);
  if (!obj)
    return NULL;
  obj->tag = tag;
  obj->refs = 1;
  obj->destroy = destroy;
  return obj;
}

void *cvcCast(const void *obj, unsigned int tag)
{
  const CVCObj *o = (const CVCObj *)obj;
  return (o && o->refs > 0 && o->tag == tag) ? (void *)o : NULL;
}

CVC_API int ShareObject(void *obj)
{
  CVCObj *o = (CVCObj *)obj;
  if (!o || o->refs <= 0)
    return 0;
  o->refs++;
  return 1;
}

CVC_API int ReleaseObject(void **obj)
{
  CVCObj *o = obj ? (CVCObj *)*obj : NULL;
  if (!o || o->refs <= 0)
    return 0;
  *obj = NULL;
  if (--o->refs == 0) {
    if (o->destroy)
      o->destroy(o);
    o->tag = 0;
    free(o);
  }
  return 1;
}

CVC_API int RefCount(void *obj)
{
  CVCObj *o = (CVCObj *)obj;
  return o ? o->refs : 0;
}

int cvcBytesPerValue(int dataType)
{
  return ((dataType & 0xff) + 7) / 8;
}

static void destroyImage(void *self)
{
  CVCImage *img = (CVCImage *)self;
  free(img->memory);
  free(img->plane);
  if (img->parent) {
    void *parent = img->parent;
    ReleaseObject(&parent);
  }
}

CVCImage *cvcImage(const void *obj)
{
  return (CVCImage *)cvcCast(obj, CVC_TAG_IMAGE);
}

static CVCImage *newImage(int width, int height, int planes, int dataType)
{
  CVCImage *img;
  if (width <= 0 || height <= 0 || planes <= 0 || cvcBytesPerValue(dataType) <= 0)
    return NULL;
  img = (CVCImage *)cvcNew(sizeof(CVCImage), CVC_TAG_IMAGE, destroyImage);
  if (!img)
    return NULL;
  img->width = width;
  img->height = height;
  img->planes = planes;
  img->dataType = dataType;
  img->plane = (CVCPlane *)calloc((size_t)planes, sizeof(CVCPlane));
  return img;
}

CVCImage *cvcCreateImage(int width, int height, int planes, int dataType)
{
  CVCImage *img = newImage(width, height, planes, dataType);
  size_t bpv, planeSize;
  int p;
  if (!img)
    return NULL;
  bpv = (size_t)cvcBytesPerValue(dataType);
  planeSize = (size_t)width * (size_t)height * bpv;
  img->memory = calloc((size_t)planes, planeSize);
  for (p = 0; p < planes; p++) {
    img->plane[p].base = (unsigned char *)img->memory + p * planeSize;
    img->plane[p].xInc = (ptrdiff_t)bpv;
    img->plane[p].yInc = (ptrdiff_t)(bpv * (size_t)width);
  }
  return img;
}

CVCImage *cvcCreateView(CVCObj *parent, int width, int height, int planes, int dataType, const CVCPlane *plane)
{
  CVCImage *img = newImage(width, height, planes, dataType);
  if (!img)
    return NULL;
  memcpy(img->plane, plane, (size_t)planes * sizeof(CVCPlane));
  if (parent && ShareObject(parent))
    img->parent = parent;
  return img;
}

static unsigned char *pixel(const CVCImage *img, int plane, int x, int y)
{
  return img->plane[plane].base + x * img->plane[plane].xInc + y * img->plane[plane].yInc;
}

double cvcGetPixel(const CVCImage *img, int plane, int x, int y)
{
  const unsigned char *p = pixel(img, plane, x, y);
  int dt = img->dataType;
  switch (dt & 0xff) {
  case 8: return (dt & CVC_DT_SIGNED) ? *(const int8_t *)p : *(const uint8_t *)p;
  case 16: return (dt & CVC_DT_SIGNED) ? *(const int16_t *)p : *(const uint16_t *)p;
  case 32:
    if (dt & CVC_DT_FLOAT) return *(const float *)p;
    return (dt & CVC_DT_SIGNED) ? *(const int32_t *)p : *(const uint32_t *)p;
  case 64: return (dt & CVC_DT_FLOAT) ? *(const double *)p : (double)*(const int64_t *)p;
  }
  return 0;
}

void cvcSetPixel(CVCImage *img, int plane, int x, int y, double value)
{
  unsigned char *p = pixel(img, plane, x, y);
  int dt = img->dataType;
  int bits = dt & 0xff;
  if (!(dt & CVC_DT_FLOAT)) {
    double lo = (dt & CVC_DT_SIGNED) ? -ldexp(1, bits - 1) : 0;
    double hi = (dt & CVC_DT_SIGNED) ? ldexp(1, bits - 1) - 1 : ldexp(1, bits) - 1;
    value = floor(value + 0.5);
    value = value < lo ? lo : value > hi ? hi : value;
  }
  switch (bits) {
  case 8: if (dt & CVC_DT_SIGNED) *(int8_t *)p = (int8_t)value; else *(uint8_t *)p = (uint8_t)value; break;
  case 16: if (dt & CVC_DT_SIGNED) *(int16_t *)p = (int16_t)value; else *(uint16_t *)p = (uint16_t)value; break;
  case 32:
    if (dt & CVC_DT_FLOAT) *(float *)p = (float)value;
    else if (dt & CVC_DT_SIGNED) *(int32_t *)p = (int32_t)value;
    else *(uint32_t *)p = (uint32_t)value;
    break;
  case 64: if (dt & CVC_DT_FLOAT) *(double *)p = value; else *(int64_t *)p = (int64_t)value; break;
  }
}

int cvcInArea(const TArea *a, double x, double y)
{
  double ux = a->x1 - a->x0, uy = a->y1 - a->y0, vx = a->x2 - a->x0, vy = a->y2 - a->y0;
  double det = ux * vy - uy * vx, px = x - a->x0, py = y - a->y0, u, v;
  if (det == 0)
    return 0;
  u = (px * vy - py * vx) / det;
  v = (ux * py - uy * px) / det;
  return u >= 0 && u < 1 && v >= 0 && v < 1;
}

size_t cvcWlen(const uint16_t *s)
{
  size_t n = 0;
  while (s && s[n])
    n++;
  return n;
}

uint16_t *cvcWdup(const uint16_t *s)
{
  size_t n = cvcWlen(s);
  uint16_t *d = (uint16_t *)malloc((n + 1) * sizeof(uint16_t));
  if (d) {
    if (n)
      memcpy(d, s, n * sizeof(uint16_t));
    d[n] = 0;
  }
  return d;
}

char *cvcToUtf8(const uint16_t *s)
{
  size_t n = cvcWlen(s), o = 0, i;
  char *d = (char *)malloc(4 * n + 1);
  if (!d)
    return NULL;
  for (i = 0; i < n; i++) {
    uint32_t c = s[i];
    if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
      c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
    if (c < 0x80) d[o++] = (char)c;
    else if (c < 0x800) { d[o++] = (char)(0xC0 | c >> 6); d[o++] = (char)(0x80 | (c & 0x3F)); }
    else if (c < 0x10000) { d[o++] = (char)(0xE0 | c >> 12); d[o++] = (char)(0x80 | ((c >> 6) & 0x3F)); d[o++] = (char)(0x80 | (c & 0x3F)); }
    else { d[o++] = (char)(0xF0 | c >> 18); d[o++] = (char)(0x80 | ((c >> 12) & 0x3F)); d[o++] = (char)(0x80 | ((c >> 6) & 0x3F)); d[o++] = (char)(0x80 | (c & 0x3F)); }
  }
  d[o] = 0;
  return d;
}

uint16_t *cvcFromUtf8(const char *s, size_t n)
{
  const unsigned char *p = (const unsigned char *)s, *end = p + n;
  uint16_t *d = (uint16_t *)malloc((n + 1) * sizeof(uint16_t));
  size_t o = 0;
  if (!d)
    return NULL;
  while (p < end) {
    uint32_t c = *p++;
    int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
    c &= more == 3 ? 0x07 : more == 2 ? 0x0F : more == 1 ? 0x1F : 0x7F;
    while (more-- > 0 && p < end && (*p & 0xC0) == 0x80)
      c = (c << 6) | (*p++ & 0x3F);
    if (c >= 0x10000) {
      d[o++] = (uint16_t)(0xD800 + ((c - 0x10000) >> 10));
      d[o++] = (uint16_t)(0xDC00 + ((c - 0x10000) & 0x3FF));
    } else
      d[o++] = (uint16_t)c;
  }
  d[o] = 0;
  return d;
}

/* The image source: what a camera or file loader of the runtime hands a caller. */

CVC_API void *CreateImage(int width, int height, int planes, int dataType)
{
  return cvcCreateImage(width, height, planes, dataType);
}

CVC_API void *GetImagePlaneBase(void *image, int plane)
{
  CVCImage *img = cvcImage(image);
  return (img && plane >= 0 && plane < img->planes) ? img->plane[plane].base : NULL;
}

CVC_API int ImageWidth(void *image)
{
  CVCImage *img = cvcImage(image);
  return img ? img->width : 0;
}

CVC_API int ImageHeight(void *image)
{
  CVCImage *img = cvcImage(image);
  return img ? img->height : 0;
}

CVC_API int ImageDimension(void *image)
{
  CVCImage *img = cvcImage(image);
  return img ? img->planes : 0;
}

CVC_API int ImageDatatype(void *image)
{
  CVCImage *img = cvcImage(image);
  return img ? img->dataType : 0;
}

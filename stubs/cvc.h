/* Common object model of the native stand-ins (see CVCImg.c): every handle that a stand-in
   returns starts with a CVCObj header, so ShareObject/ReleaseObject work on any of them. */
#ifndef CVC_H
#define CVC_H
#include <stddef.h>
#include <stdint.h>
#ifdef __cplusplus
extern "C" {
#endif

#define CVC_API __attribute__((visibility("default")))

typedef struct CVCObj {
  unsigned int tag;                 /* what kind of object, CVC_TAG(...) */
  int refs;                         /* reference count, 1 at creation */
  void (*destroy)(void *self);      /* frees what the object holds, not the object itself */
} CVCObj;

#define CVC_TAG(a, b, c, d) ((unsigned)(a) | ((unsigned)(b) << 8) | ((unsigned)(c) << 16) | ((unsigned)(d) << 24))
#define CVC_TAG_IMAGE CVC_TAG('I', 'M', 'G', ' ')

/* Data types: bits per value in the low byte, flags for signed and floating point values. */
#define CVC_DT_SIGNED 0x100
#define CVC_DT_FLOAT 0x200
#define CVC_DT_8U 8
#define CVC_DT_16U 16
#define CVC_DT_32F (32 | CVC_DT_FLOAT)
#define CVC_DT_64F (64 | CVC_DT_FLOAT)

/* A new zeroed object of size bytes with its header filled and one reference. */
CVC_API void *cvcNew(size_t size, unsigned int tag, void (*destroy)(void *self));
/* obj when it is a live object with that tag, else NULL. */
CVC_API void *cvcCast(const void *obj, unsigned int tag);

typedef struct CVCPlane {
  unsigned char *base;              /* pixel (0, 0) */
  ptrdiff_t xInc, yInc;             /* bytes to the next pixel and the next line */
} CVCPlane;

typedef struct CVCImage {
  CVCObj h;
  int width, height, planes;
  int dataType;
  CVCPlane *plane;
  void *memory;                     /* pixel memory owned by the image, or NULL */
  CVCObj *parent;                   /* object whose memory the planes view, held by a reference */
} CVCImage;

CVC_API CVCImage *cvcImage(const void *obj);
/* Planes of width * height values each, contiguous, zeroed. */
CVC_API CVCImage *cvcCreateImage(int width, int height, int planes, int dataType);
/* An image over memory held by parent (a reference is added); plane[] is copied. */
CVC_API CVCImage *cvcCreateView(CVCObj *parent, int width, int height, int planes, int dataType, const CVCPlane *plane);
CVC_API int cvcBytesPerValue(int dataType);
CVC_API double cvcGetPixel(const CVCImage *img, int plane, int x, int y);
CVC_API void cvcSetPixel(CVCImage *img, int plane, int x, int y, double value);

/* The runtime's area: origin (x0, y0) and the corners beside it along x (x1, y1) and y (x2, y2). */
typedef struct TArea { double x0, y0, x1, y1, x2, y2; } TArea;
/* Whether (x, y) lies in the parallelogram origin + u (corner1 - origin) + v (corner2 - origin)
   for u, v in [0, 1). */
CVC_API int cvcInArea(const TArea *a, double x, double y);

/* UTF-16 text (the wide entry points) to and from new UTF-8 strings; the caller frees them. */
CVC_API size_t cvcWlen(const uint16_t *s);
/* A new copy of s; NULL gives an empty string. */
CVC_API uint16_t *cvcWdup(const uint16_t *s);
CVC_API char *cvcToUtf8(const uint16_t *s);
/* n bytes of UTF-8 to a new terminated UTF-16 string. */
CVC_API uint16_t *cvcFromUtf8(const char *s, size_t n);

/* The runtime's own entry points. */
CVC_API int ShareObject(void *obj);
CVC_API int ReleaseObject(void **obj);

#ifdef __cplusplus
}
#endif
#endif

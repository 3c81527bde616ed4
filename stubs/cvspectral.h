/* The cube object of the CVSpectral stand-in, also read by the CVMatch3D stand-in (a point cloud
   is a cube of three bands: x, y, z of one point at each sample and line). */
#ifndef CVSPECTRAL_H
#define CVSPECTRAL_H
#include "cvc.h"

#define CVS_TAG_CUBE CVC_TAG('C', 'V', 'S', 'C')

typedef struct CVSCube {
  CVCObj h;
  int dims[3];                 /* samples, lines, bands */
  ptrdiff_t inc[3];            /* bytes to the next sample, line, band */
  unsigned char **base;        /* value (0, 0, 0); for stacked memory one base per index of stackDim */
  int stackDim;                /* -1, or the axis whose index picks the base (its inc is 0) */
  int dataType;                /* as cvc.h */
  int type;                    /* 0 continuous, 1 linear non-owning, 2 mapped, 3 stacked */
  int layout;                  /* view perspective: 0 BIL, 1 BSQ, 2 BIP */
  void *memory;                /* owned memory or NULL */
  CVCObj *parent;              /* cube whose memory a mapped cube views, held by a reference */
  CVCObj **images;             /* images a stacked cube views, held by references */
  int nImages;
  void (*release)(void *base, void *priv);   /* from-pointer cubes: runs when the cube goes */
  void *userBase, *priv;
  CVCObj *meta;                /* metadata object, held by a reference, or NULL */
} CVSCube;

static inline unsigned char *cvsAt(const CVSCube *c, int s, int l, int b)
{
  int i[3] = { s, l, b };
  return c->base[c->stackDim < 0 ? 0 : i[c->stackDim]] + s * c->inc[0] + l * c->inc[1] + b * c->inc[2];
}

/* The value at (s, l, b) as a double, read through the image model's typed access. */
static inline double cvsGet(const CVSCube *c, int s, int l, int b)
{
  CVCPlane p = { cvsAt(c, s, l, b), 0, 0 };
  CVCImage img;
  img.plane = &p;
  img.dataType = c->dataType;
  return cvcGetPixel(&img, 0, 0, 0);
}

#endif

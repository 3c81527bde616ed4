/* Stand-in for the native barcode library "CVCBarcode", which can't be had here: keeps and saves settings,
   decodes through zxing-cpp and grades the found code from its pixels. */
#include "cvc.h"
#include <ZXing/ReadBarcode.h>
#include <algorithm>
#include <chrono>
#include <cmath>
#include <cstdio>
#include <cstddef>
#include <cstring>
#include <initializer_list>
#include <string>
#include <vector>

using namespace ZXing;

typedef int BOOL; /* the wrappers marshal every bool as a 4-byte BOOL */

enum {
  NoError = 0, ParameterError = -2, FileNotFound = -7, FileNotWritable = -8, NotInitialized = -9,
  TimelimitReached = -10, FormatError = -11, NoImage = -101, Not8Bit = -102, InvalidPlane = -103,
  InvalidRect = -104, NoFreeConfiguration = -105
};
static const int MaxConfigs = 200;

/* ---- configuration: every group of settings is a row of ints, in the order of its entry point ---- */
enum Group {
  G_TIME, G_DM, G_PDF, G_C128, G_C39, G_C93, G_CODABAR, G_EAN13, G_EAN8, G_UPCA, G_UPCE, G_I25, G_D25,
  G_SONY, G_PHARMA, G_GRADE2D, G_RSS, G_READOUT, G_POSTNET, G_PLANET, G_QR, G_MPDF, G_MSI, G_C32,
  G_C11, G_POSCHECK, G_KIX, G_ROYAL, G_USPS, G_AUS, G_GRADE1D, G_QRGRADE, G_COUNT
};
static const int MaxValues = 24;

struct GroupSpec {
  const char *name;
  int count;
  int activeIndex; /* index of the value that switches the group on, -1 for none */
  int defaults[MaxValues];
};

/* Defaults of a configuration made with all symbologies on; the active values are 0 otherwise. */
static const GroupSpec groups[G_COUNT] = {
  {"TimeLimit", 1, -1, {0}},
  /* types, formats, minSize, maxSize, rectangular, mirror, inverse, distorted, exTypes, bar1..8,
     threshold, expanded, contrastMin, modulwidth, quietzone */
  {"DataMatrix", 22, 0, {0x7FFF, 0x7FFF, 7, 144, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 50, 0, 30, 100, 3}},
  {"PDF417", 7, 0, {0x7FFF, 3, 90, 1, 30, 0, 0}},
  {"Code128", 7, 0, {1, 1, 50, 1, 1, 0, 0}},
  {"Code39", 9, 0, {1, 1, 50, 1, 0, 0, 0, 0, 0}},
  {"Code93", 8, 0, {1, 1, 50, 1, 1, 0, 0, 0}},
  {"Codabar", 8, 0, {1, 1, 50, 1, 0, 0, 0, 0}},
  {"EAN13", 5, 0, {1, 1, 0, 0, 0}},
  {"EAN8", 5, 0, {1, 1, 0, 0, 0}},
  {"UPCA", 5, 0, {1, 1, 0, 0, 0}},
  {"UPCE", 5, 0, {1, 1, 0, 0, 0}},
  {"2of5Interleaved", 7, 0, {1, 2, 50, 1, 0, 0, 0}},
  {"2of5Discrete", 7, 0, {1, 1, 50, 1, 0, 0, 0}},
  {"SonyCode", 9, 0, {1, 4, 32, 1, 1, 0, 0, 0, 0}},
  /* active, runDirection, minDigits, maxDigits, scaleFactor, quietzone, pixelReference, threshold,
     inverse, tolerance, skew */
  {"Pharmacode", 11, 0, {1, 0, 2, 16, 100, 10, 0, 50, 0, 0, 0}},
  /* active, symbolContrast, axial, grid, unusedEcc, printGrowth, angleOfDistortion, modulation,
     reflectanceMargin, fixedPatternDamage, rMinRef, rMaxRef */
  {"CodeGrading", 12, 0, {0, 1, 1, 1, 1, 1, 1, 1, 1, 1, 0, 255}},
  {"RSS", 6, 0, {1, 0, 0, 0x7FFF, 0x7FFF, 0}},
  {"Readout", 3, -1, {8, 10, 10}},
  {"Postnet", 9, 0, {1, 0x7FFF, 0, 50, 0, 0, 1, 0, 5}},
  {"Planet", 9, 0, {1, 0x7FFF, 0, 50, 0, 0, 1, 0, 5}},
  {"QRCode", 10, 0, {1, 0, 0, 1, 1, 1, 4, 1, 1, 40}},
  {"MicroPDF417", 5, 0, {1, 0, 0, 0, 1}},
  {"MSIPlessey", 7, 0, {1, 1, 50, 1, 1, 0, 0}},
  {"Code32", 5, 0, {1, 1, 0, 0, 0}},
  {"Code11", 7, 0, {1, 1, 50, 1, 1, 0, 0}},
  {"CodePositionCheck", 1, -1, {1}},
  {"FourStateKix", 8, 0, {1, 6, 18, 0, 50, 0, 0, 5}},
  {"FourStateRoyalMail", 11, 0, {1, 7, 13, 0, 50, 0, 0, 5, 1, 0, 0}},
  {"FourStateUSPS", 6, 0, {1, 0, 50, 0, 0, 5}},
  {"FourStateAustralian", 7, 0, {1, 0x7FFF, 0, 50, 0, 0, 5}},
  /* active, rMinRef, rMaxRef, decode, reflectanceMin, symbolContrast, edgeContrastMin, modulation,
     defects, decodability */
  {"CodeGrading1D", 10, 0, {0, 0, 255, 1, 1, 1, 1, 1, 1, 1}},
  /* active, symbolContrast, axial, grid, unusedEcc, angleOfDistortion, modulation,
     reflectanceMargin, fixedPatternDamage, formatInfo, versionInfo, reducedQuietZone, rMinRef, rMaxRef */
  {"QRCodeGrading", 14, 0, {0, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 0, 255}},
};

/* Allowed values: {group, index, low, high}; pairs {group, minIndex, maxIndex} need min <= max. */
struct Range { int g, i, lo, hi; };
static const Range ranges[] = {
  {G_TIME, 0, 0, 32767},
  {G_DM, 2, 7, 144}, {G_DM, 3, 7, 144}, {G_DM, 8, 0, 2}, {G_DM, 17, 0, 100}, {G_DM, 19, 10, 100},
  {G_DM, 20, 30, 150}, {G_DM, 21, 3, 5},
  {G_PDF, 1, 3, 90}, {G_PDF, 2, 3, 90}, {G_PDF, 3, 1, 30}, {G_PDF, 4, 1, 30},
  {G_C128, 1, 1, 50}, {G_C128, 2, 1, 50}, {G_C39, 1, 1, 50}, {G_C39, 2, 1, 50},
  {G_C93, 1, 1, 50}, {G_C93, 2, 1, 50}, {G_CODABAR, 1, 1, 50}, {G_CODABAR, 2, 1, 50},
  {G_I25, 1, 1, 50}, {G_I25, 2, 1, 50}, {G_D25, 1, 1, 50}, {G_D25, 2, 1, 50},
  {G_SONY, 1, 4, 32}, {G_SONY, 2, 4, 32},
  {G_PHARMA, 1, 0, 3}, {G_PHARMA, 2, 2, 16}, {G_PHARMA, 3, 2, 16}, {G_PHARMA, 4, 50, 200},
  {G_PHARMA, 5, 10, 200}, {G_PHARMA, 6, 0, 1000}, {G_PHARMA, 7, 0, 100}, {G_PHARMA, 9, 0, 1},
  {G_PHARMA, 10, -2, 2},
  {G_GRADE2D, 10, 0, 255}, {G_GRADE2D, 11, 0, 255},
  {G_READOUT, 0, 1, 32767}, {G_READOUT, 1, 1, 32767}, {G_READOUT, 2, 1, 32767},
  {G_POSTNET, 2, 0, 4}, {G_POSTNET, 3, 0, 100}, {G_POSTNET, 8, 2, 10},
  {G_PLANET, 2, 0, 4}, {G_PLANET, 3, 0, 100}, {G_PLANET, 8, 2, 10},
  {G_QR, 5, 1, 4}, {G_QR, 6, 1, 4}, {G_QR, 8, 1, 40}, {G_QR, 9, 1, 40},
  {G_MPDF, 1, 0, 4}, {G_RSS, 5, 0, 4},
  {G_MSI, 1, 1, 50}, {G_MSI, 2, 1, 50}, {G_MSI, 4, 0, 4},
  {G_C11, 1, 1, 50}, {G_C11, 2, 1, 50}, {G_C11, 4, 0, 2},
  {G_KIX, 1, 6, 18}, {G_KIX, 2, 6, 18}, {G_KIX, 3, 0, 3}, {G_KIX, 4, 0, 100}, {G_KIX, 7, 2, 10},
  {G_ROYAL, 1, 7, 13}, {G_ROYAL, 2, 7, 13}, {G_ROYAL, 3, 0, 4}, {G_ROYAL, 4, 0, 100}, {G_ROYAL, 7, 2, 10},
  {G_USPS, 1, 0, 3}, {G_USPS, 2, 0, 100}, {G_USPS, 5, 2, 10},
  {G_AUS, 2, 0, 4}, {G_AUS, 3, 0, 100}, {G_AUS, 6, 2, 10},
  {G_GRADE1D, 1, 0, 255}, {G_GRADE1D, 2, 0, 255},
  {G_QRGRADE, 12, 0, 255}, {G_QRGRADE, 13, 0, 255},
};
static const int pairs[][3] = {
  {G_DM, 2, 3}, {G_PDF, 1, 2}, {G_PDF, 3, 4}, {G_C128, 1, 2}, {G_C39, 1, 2}, {G_C93, 1, 2},
  {G_CODABAR, 1, 2}, {G_I25, 1, 2}, {G_D25, 1, 2}, {G_SONY, 1, 2}, {G_PHARMA, 2, 3},
  {G_GRADE2D, 10, 11}, {G_QR, 5, 6}, {G_QR, 8, 9}, {G_MSI, 1, 2}, {G_C11, 1, 2}, {G_KIX, 1, 2},
  {G_ROYAL, 1, 2}, {G_GRADE1D, 1, 2}, {G_QRGRADE, 12, 13},
};

#define TAG_CONFIG CVC_TAG('B', 'C', 'F', 'G')
struct Config {
  CVCObj h;
  int v[G_COUNT][MaxValues];
};
static int liveConfigs = 0;

static void destroyConfig(void *) { liveConfigs--; }
static Config *cfg(void *c) { return (Config *)cvcCast(c, TAG_CONFIG); }

static bool valid(int g, const int *v)
{
  for (const Range &r : ranges)
    if (r.g == g && (v[r.i] < r.lo || v[r.i] > r.hi))
      return false;
  for (auto &p : pairs)
    if (p[0] == g && v[p[1]] > v[p[2]])
      return false;
  return true;
}

/* Stores the values given into group g starting at index first, when the whole group stays valid. */
static short set(void *c, int g, int first, std::initializer_list<int> values)
{
  Config *cf = cfg(c);
  if (!cf)
    return NotInitialized;
  int v[MaxValues];
  memcpy(v, cf->v[g], sizeof v);
  int i = first;
  for (int x : values)
    v[i++] = x;
  if (!valid(g, v))
    return ParameterError;
  memcpy(cf->v[g], v, sizeof v);
  return NoError;
}

/* A pointer to one out value of a getter: BOOL and int take 4 bytes, the others 2. */
struct Out {
  void *p;
  int size;
  Out(int *q) : p(q), size(4) {}
  Out(short *q) : p(q), size(2) {}
  Out(unsigned short *q) : p(q), size(2) {}
};

static void get(void *c, int g, int first, std::initializer_list<Out> outs)
{
  Config *cf = cfg(c);
  int i = first;
  for (const Out &o : outs) {
    int x = cf ? cf->v[g][i] : 0;
    i++;
    if (!o.p)
      continue;
    if (o.size == 4)
      *(int *)o.p = x;
    else
      *(short *)o.p = (short)x;
  }
}

static bool active(const Config *cf, int g) { return groups[g].activeIndex >= 0 && cf->v[g][groups[g].activeIndex] != 0; }

extern "C" {

CVC_API void *CvcBcCreateConfiguration(BOOL allBarcodes)
{
  if (liveConfigs >= MaxConfigs)
    return (void *)(intptr_t)NoFreeConfiguration;
  Config *cf = (Config *)cvcNew(sizeof(Config), TAG_CONFIG, destroyConfig);
  if (!cf)
    return (void *)(intptr_t)-1;
  liveConfigs++;
  for (int g = 0; g < G_COUNT; g++) {
    memcpy(cf->v[g], groups[g].defaults, sizeof cf->v[g]);
    bool grading = g == G_GRADE2D || g == G_GRADE1D || g == G_QRGRADE;
    if (groups[g].activeIndex >= 0 && (!allBarcodes || grading))
      cf->v[g][groups[g].activeIndex] = 0;
  }
  return cf;
}

CVC_API void CvcBcDeleteConfiguration(void *config)
{
  if (cfg(config))
    ReleaseObject(&config);
}

CVC_API short CvcBcSaveConfiguration(void *config, const char *filename)
{
  Config *cf = cfg(config);
  if (!cf)
    return NotInitialized;
  FILE *f = filename ? fopen(filename, "w") : NULL;
  if (!f)
    return FileNotWritable;
  for (int g = 0; g < G_COUNT; g++) {
    fprintf(f, "%s", groups[g].name);
    for (int i = 0; i < groups[g].count; i++)
      fprintf(f, " %d", cf->v[g][i]);
    fputc('\n', f);
  }
  return fclose(f) == 0 ? NoError : FileNotWritable;
}

/* Reads lines "<group> <values...>"; the configuration changes only when the whole file is valid. */
CVC_API short CvcBcLoadConfiguration(void *config, const char *filename)
{
  Config *cf = cfg(config);
  if (!cf)
    return NotInitialized;
  FILE *f = filename ? fopen(filename, "r") : NULL;
  if (!f)
    return FileNotFound;
  int v[G_COUNT][MaxValues];
  memcpy(v, cf->v, sizeof v);
  char line[512];
  short ret = NoError;
  while (ret == NoError && fgets(line, sizeof line, f)) {
    char name[64];
    int used;
    if (sscanf(line, "%63s%n", name, &used) != 1)
      continue;
    int g = 0;
    while (g < G_COUNT && strcmp(groups[g].name, name) != 0)
      g++;
    if (g == G_COUNT) {
      ret = FormatError;
      break;
    }
    const char *p = line + used;
    for (int i = 0; i < groups[g].count && ret == NoError; i++) {
      int n;
      if (sscanf(p, "%d%n", &v[g][i], &n) != 1)
        ret = FormatError;
      else
        p += n;
    }
    if (ret == NoError && !valid(g, v[g]))
      ret = FormatError;
  }
  fclose(f);
  if (ret == NoError)
    memcpy(cf->v, v, sizeof v);
  return ret;
}

/* ---- setters and getters, one pair a group; the order of the values is that of the entry point ---- */
CVC_API void CvcBcSetTimeLimit(void *c, short t) { set(c, G_TIME, 0, {t}); }
CVC_API void CvcBcGetTimeLimit(void *c, short *t) { get(c, G_TIME, 0, {t}); }

CVC_API short CvcBcSetDataMatrix(void *c, unsigned short types, unsigned short formats, short minSize, short maxSize, BOOL rect, BOOL mirror, BOOL inverse)
{ return set(c, G_DM, 0, {types, formats, minSize, maxSize, rect, mirror, inverse}); }
CVC_API void CvcBcGetDataMatrix(void *c, unsigned short *types, unsigned short *formats, short *minSize, short *maxSize, BOOL *rect, BOOL *mirror, BOOL *inverse)
{ get(c, G_DM, 0, {types, formats, minSize, maxSize, rect, mirror, inverse}); }
CVC_API short CvcBcSetDataMatrixEx(void *c, unsigned short types, unsigned short formats, short minSize, short maxSize, BOOL rect, BOOL mirror, BOOL inverse, BOOL distorted,
                                   short exTypes, short b1, short b2, short b3, short b4, short b5, short b6, short b7, short b8, short threshold, BOOL expanded,
                                   short contrastMin, short modulwidth, short quietzone)
{ return set(c, G_DM, 0, {types, formats, minSize, maxSize, rect, mirror, inverse, distorted, exTypes, b1, b2, b3, b4, b5, b6, b7, b8, threshold, expanded, contrastMin, modulwidth, quietzone}); }
CVC_API void CvcBcGetDataMatrixEx(void *c, unsigned short *types, unsigned short *formats, short *minSize, short *maxSize, BOOL *rect, BOOL *mirror, BOOL *inverse, BOOL *distorted,
                                  short *exTypes, short *b1, short *b2, short *b3, short *b4, short *b5, short *b6, short *b7, short *b8, short *threshold, BOOL *expanded,
                                  short *contrastMin, short *modulwidth, short *quietzone)
{ get(c, G_DM, 0, {types, formats, minSize, maxSize, rect, mirror, inverse, distorted, exTypes, b1, b2, b3, b4, b5, b6, b7, b8, threshold, expanded, contrastMin, modulwidth, quietzone}); }

CVC_API short CvcBcSetPDF417(void *c, unsigned short levels, short minRows, short maxRows, short minCols, short maxCols, BOOL mirror, BOOL inverse)
{ return set(c, G_PDF, 0, {levels, minRows, maxRows, minCols, maxCols, mirror, inverse}); }
CVC_API void CvcBcGetPDF417(void *c, unsigned short *levels, short *minRows, short *maxRows, short *minCols, short *maxCols, BOOL *mirror, BOOL *inverse)
{ get(c, G_PDF, 0, {levels, minRows, maxRows, minCols, maxCols, mirror, inverse}); }

#define LINEAR7(Name, G)                                                                                                     \
  CVC_API short CvcBcSet##Name(void *c, BOOL a, short mn, short mx, BOOL qz, BOOL cd, BOOL tcd, BOOL inv)                    \
  { return set(c, G, 0, {a, mn, mx, qz, cd, tcd, inv}); }                                                                    \
  CVC_API void CvcBcGet##Name(void *c, BOOL *a, short *mn, short *mx, BOOL *qz, BOOL *cd, BOOL *tcd, BOOL *inv)              \
  { get(c, G, 0, {a, mn, mx, qz, cd, tcd, inv}); }
LINEAR7(Code128, G_C128)
LINEAR7(2of5Interleaved, G_I25)
LINEAR7(2of5Discrete, G_D25)

#define LINEAR8(Name, G)                                                                                                     \
  CVC_API short CvcBcSet##Name(void *c, BOOL a, short mn, short mx, BOOL qz, BOOL cd, BOOL tcd, BOOL tss, BOOL inv)          \
  { return set(c, G, 0, {a, mn, mx, qz, cd, tcd, tss, inv}); }                                                               \
  CVC_API void CvcBcGet##Name(void *c, BOOL *a, short *mn, short *mx, BOOL *qz, BOOL *cd, BOOL *tcd, BOOL *tss, BOOL *inv)   \
  { get(c, G, 0, {a, mn, mx, qz, cd, tcd, tss, inv}); }
LINEAR8(Code93, G_C93)
LINEAR8(Codabar, G_CODABAR)

CVC_API short CvcBcSetCode39(void *c, BOOL a, short mn, short mx, BOOL qz, BOOL cd, BOOL tcd, BOOL tss, BOOL fullAscii, BOOL inv)
{ return set(c, G_C39, 0, {a, mn, mx, qz, cd, tcd, tss, fullAscii, inv}); }
CVC_API void CvcBcGetCode39(void *c, BOOL *a, short *mn, short *mx, BOOL *qz, BOOL *cd, BOOL *tcd, BOOL *tss, BOOL *fullAscii, BOOL *inv)
{ get(c, G_C39, 0, {a, mn, mx, qz, cd, tcd, tss, fullAscii, inv}); }

#define EANUPC(Name, G)                                                                                    \
  CVC_API void CvcBcSet##Name(void *c, BOOL a, BOOL qz, BOOL app2, BOOL app5, BOOL inv)                    \
  { set(c, G, 0, {a, qz, app2, app5, inv}); }                                                              \
  CVC_API void CvcBcGet##Name(void *c, BOOL *a, BOOL *qz, BOOL *app2, BOOL *app5, BOOL *inv)               \
  { get(c, G, 0, {a, qz, app2, app5, inv}); }
EANUPC(EAN13, G_EAN13)
EANUPC(EAN8, G_EAN8)
EANUPC(UPCA, G_UPCA)
EANUPC(UPCE, G_UPCE)

CVC_API short CvcBcSetSonyCode(void *c, BOOL a, short mn, short mx, BOOL qz, BOOL cs, BOOL tcs, BOOL tss, BOOL interp, BOOL inv)
{ return set(c, G_SONY, 0, {a, mn, mx, qz, cs, tcs, tss, interp, inv}); }
CVC_API void CvcBcGetSonyCode(void *c, BOOL *a, short *mn, short *mx, BOOL *qz, BOOL *cs, BOOL *tcs, BOOL *tss, BOOL *interp, BOOL *inv)
{ get(c, G_SONY, 0, {a, mn, mx, qz, cs, tcs, tss, interp, inv}); }

CVC_API short CvcBcSetPharmacode(void *c, BOOL a, short dir, short mn, short mx, short scale, short qz, short pixRef, short threshold, BOOL inv)
{ return set(c, G_PHARMA, 0, {a, dir, mn, mx, scale, qz, pixRef, threshold, inv}); }
CVC_API void CvcBcGetPharmacode(void *c, BOOL *a, short *dir, short *mn, short *mx, short *scale, short *qz, short *pixRef, short *threshold, BOOL *inv)
{ get(c, G_PHARMA, 0, {a, dir, mn, mx, scale, qz, pixRef, threshold, inv}); }
CVC_API short CvcBcSetPharmacodeEx(void *c, BOOL a, short dir, short mn, short mx, short scale, short qz, short pixRef, short threshold, BOOL inv, short tolerance, short skew)
{ return set(c, G_PHARMA, 0, {a, dir, mn, mx, scale, qz, pixRef, threshold, inv, tolerance, skew}); }
CVC_API void CvcBcGetPharmacodeEx(void *c, BOOL *a, short *dir, short *mn, short *mx, short *scale, short *qz, short *pixRef, short *threshold, BOOL *inv, short *tolerance, short *skew)
{ get(c, G_PHARMA, 0, {a, dir, mn, mx, scale, qz, pixRef, threshold, inv, tolerance, skew}); }

CVC_API short CvcBcSetCodeGrading(void *c, BOOL a, BOOL sc, BOOL an, BOOL gn, BOOL uec, BOOL pg, BOOL aod, short rMin, short rMax)
{
  short r = set(c, G_GRADE2D, 10, {rMin, rMax});
  return r ? r : set(c, G_GRADE2D, 0, {a, sc, an, gn, uec, pg, aod});
}
CVC_API void CvcBcGetCodeGrading(void *c, BOOL *a, BOOL *sc, BOOL *an, BOOL *gn, BOOL *uec, BOOL *pg, BOOL *aod, short *rMin, short *rMax)
{
  get(c, G_GRADE2D, 0, {a, sc, an, gn, uec, pg, aod});
  get(c, G_GRADE2D, 10, {rMin, rMax});
}
CVC_API short CvcBcSetCodeGradingEx(void *c, BOOL a, BOOL sc, BOOL an, BOOL gn, BOOL uec, BOOL pg, BOOL aod, BOOL mod, BOOL rm, BOOL fpd, short rMin, short rMax)
{ return set(c, G_GRADE2D, 0, {a, sc, an, gn, uec, pg, aod, mod, rm, fpd, rMin, rMax}); }
CVC_API void CvcBcGetCodeGradingEx(void *c, BOOL *a, BOOL *sc, BOOL *an, BOOL *gn, BOOL *uec, BOOL *pg, BOOL *aod, BOOL *mod, BOOL *rm, BOOL *fpd, short *rMin, short *rMax)
{ get(c, G_GRADE2D, 0, {a, sc, an, gn, uec, pg, aod, mod, rm, fpd, rMin, rMax}); }

CVC_API short CvcBcSetRSS(void *c, BOOL a, BOOL inv, BOOL mirror, short types, short composite, int dir)
{ return set(c, G_RSS, 0, {a, inv, mirror, types, composite, dir}); }
CVC_API void CvcBcGetRSS(void *c, BOOL *a, BOOL *inv, BOOL *mirror, short *types, short *composite, int *dir)
{ get(c, G_RSS, 0, {a, inv, mirror, types, composite, dir}); }

CVC_API short CvcBcSetReadout(void *c, short numAngle, short numStripe, short range)
{ return set(c, G_READOUT, 0, {numAngle, numStripe, range}); }
CVC_API void CvcBcGetReadout(void *c, short *numAngle, short *numStripe, short *range)
{ get(c, G_READOUT, 0, {numAngle, numStripe, range}); }

#define POSTAL(Name, G)                                                                                                              \
  CVC_API short CvcBcSet##Name(void *c, BOOL a, unsigned short levels, int dir, short th, BOOL inv, BOOL mirror, BOOL cd, BOOL tcd, short qz) \
  { return set(c, G, 0, {a, levels, dir, th, inv, mirror, cd, tcd, qz}); }                                                           \
  CVC_API void CvcBcGet##Name(void *c, BOOL *a, unsigned short *levels, int *dir, short *th, BOOL *inv, BOOL *mirror, BOOL *cd, BOOL *tcd, short *qz) \
  { get(c, G, 0, {a, levels, dir, th, inv, mirror, cd, tcd, qz}); }
POSTAL(Postnet, G_POSTNET)
POSTAL(Planet, G_PLANET)

CVC_API short CvcBcSetQRCode(void *c, BOOL a, BOOL mirror, BOOL inv, BOOL qz, BOOL activeM, short minM, short maxM, BOOL active40, short min40, short max40)
{ return set(c, G_QR, 0, {a, mirror, inv, qz, activeM, minM, maxM, active40, min40, max40}); }
CVC_API void CvcBcGetQRCode(void *c, BOOL *a, BOOL *mirror, BOOL *inv, BOOL *qz, BOOL *activeM, short *minM, short *maxM, BOOL *active40, short *min40, short *max40)
{ get(c, G_QR, 0, {a, mirror, inv, qz, activeM, minM, maxM, active40, min40, max40}); }

CVC_API short CvcBcSetMicroPDF417(void *c, BOOL a, int dir, BOOL mirror, BOOL inv, BOOL qz)
{ return set(c, G_MPDF, 0, {a, dir, mirror, inv, qz}); }
CVC_API void CvcBcGetMicroPDF417(void *c, BOOL *a, int *dir, BOOL *mirror, BOOL *inv, BOOL *qz)
{ get(c, G_MPDF, 0, {a, dir, mirror, inv, qz}); }

#define CHECKMODE(Name, G)                                                                                         \
  CVC_API short CvcBcSet##Name(void *c, BOOL a, short mn, short mx, BOOL qz, short cd, BOOL tcd, BOOL inv)         \
  { return set(c, G, 0, {a, mn, mx, qz, cd, tcd, inv}); }                                                          \
  CVC_API void CvcBcGet##Name(void *c, BOOL *a, short *mn, short *mx, BOOL *qz, short *cd, BOOL *tcd, BOOL *inv)   \
  { get(c, G, 0, {a, mn, mx, qz, cd, tcd, inv}); }
CHECKMODE(MSIPlessey, G_MSI)
CHECKMODE(Code11, G_C11)

CVC_API short CvcBcSetCode32(void *c, BOOL a, BOOL qz, BOOL tcd, BOOL tss, BOOL inv)
{ return set(c, G_C32, 0, {a, qz, tcd, tss, inv}); }
CVC_API void CvcBcGetCode32(void *c, BOOL *a, BOOL *qz, BOOL *tcd, BOOL *tss, BOOL *inv)
{ get(c, G_C32, 0, {a, qz, tcd, tss, inv}); }

CVC_API short CvcBcSetCodePositionCheck(void *c, BOOL a) { return set(c, G_POSCHECK, 0, {a}); }
CVC_API void CvcBcGetCodePositionCheck(void *c, BOOL *a) { get(c, G_POSCHECK, 0, {a}); }

CVC_API short CvcBcSetFourStateKix(void *c, BOOL a, short mn, short mx, short lsb, short th, BOOL inv, BOOL mirror, short qz)
{ return set(c, G_KIX, 0, {a, mn, mx, lsb, th, inv, mirror, qz}); }
CVC_API void CvcBcGetFourStateKix(void *c, BOOL *a, short *mn, short *mx, short *lsb, short *th, BOOL *inv, BOOL *mirror, short *qz)
{ get(c, G_KIX, 0, {a, mn, mx, lsb, th, inv, mirror, qz}); }

CVC_API short CvcBcSetFourStateRoyalMail(void *c, BOOL a, short mn, short mx, int dir, short th, BOOL inv, BOOL mirror, short qz, BOOL cd, BOOL tcd, BOOL tss)
{ return set(c, G_ROYAL, 0, {a, mn, mx, dir, th, inv, mirror, qz, cd, tcd, tss}); }
CVC_API void CvcBcGetFourStateRoyalMail(void *c, BOOL *a, short *mn, short *mx, int *dir, short *th, BOOL *inv, BOOL *mirror, short *qz, BOOL *cd, BOOL *tcd, BOOL *tss)
{ get(c, G_ROYAL, 0, {a, mn, mx, dir, th, inv, mirror, qz, cd, tcd, tss}); }

CVC_API short CvcBcSetFourStateUSPS(void *c, BOOL a, short lsb, short th, BOOL inv, BOOL mirror, short qz)
{ return set(c, G_USPS, 0, {a, lsb, th, inv, mirror, qz}); }
CVC_API void CvcBcGetFourStateUSPS(void *c, BOOL *a, short *lsb, short *th, BOOL *inv, BOOL *mirror, short *qz)
{ get(c, G_USPS, 0, {a, lsb, th, inv, mirror, qz}); }

CVC_API short CvcBcSetFourStateAustralian(void *c, BOOL a, unsigned short fcc, int dir, short th, BOOL inv, BOOL mirror, short qz)
{ return set(c, G_AUS, 0, {a, fcc, dir, th, inv, mirror, qz}); }
CVC_API void CvcBcGetFourStateAustralian(void *c, BOOL *a, unsigned short *fcc, int *dir, short *th, BOOL *inv, BOOL *mirror, short *qz)
{ get(c, G_AUS, 0, {a, fcc, dir, th, inv, mirror, qz}); }

CVC_API short CvcBcSetCodeGrading1D(void *c, BOOL a, short rMin, short rMax) { return set(c, G_GRADE1D, 0, {a, rMin, rMax}); }
CVC_API void CvcBcGetCodeGrading1D(void *c, BOOL *a, short *rMin, short *rMax) { get(c, G_GRADE1D, 0, {a, rMin, rMax}); }
CVC_API short CvcBcSetCodeGrading1DEx(void *c, BOOL a, short rMin, short rMax, BOOL dec, BOOL rmin, BOOL sc, BOOL ec, BOOL mod, BOOL def, BOOL dcd)
{ return set(c, G_GRADE1D, 0, {a, rMin, rMax, dec, rmin, sc, ec, mod, def, dcd}); }
CVC_API void CvcBcGetCodeGrading1DEx(void *c, BOOL *a, short *rMin, short *rMax, BOOL *dec, BOOL *rmin, BOOL *sc, BOOL *ec, BOOL *mod, BOOL *def, BOOL *dcd)
{ get(c, G_GRADE1D, 0, {a, rMin, rMax, dec, rmin, sc, ec, mod, def, dcd}); }

CVC_API short CvcBcSetQRCodeGrading(void *c, BOOL a, BOOL sc, BOOL an, BOOL gn, BOOL uec, BOOL aod, BOOL mod, BOOL fpd, BOOL fi, BOOL vi, BOOL rqz, short rMin, short rMax)
{
  short r = set(c, G_QRGRADE, 8, {fpd, fi, vi, rqz, rMin, rMax});
  return r ? r : set(c, G_QRGRADE, 0, {a, sc, an, gn, uec, aod, mod});
}
CVC_API void CvcBcGetQRCodeGrading(void *c, BOOL *a, BOOL *sc, BOOL *an, BOOL *gn, BOOL *uec, BOOL *aod, BOOL *mod, BOOL *fpd, BOOL *fi, BOOL *vi, BOOL *rqz, short *rMin, short *rMax)
{
  get(c, G_QRGRADE, 0, {a, sc, an, gn, uec, aod, mod});
  get(c, G_QRGRADE, 8, {fpd, fi, vi, rqz, rMin, rMax});
}
CVC_API short CvcBcSetQRCodeGradingEx(void *c, BOOL a, BOOL sc, BOOL an, BOOL gn, BOOL uec, BOOL aod, BOOL mod, BOOL rm, BOOL fpd, BOOL fi, BOOL vi, BOOL rqz, short rMin, short rMax)
{ return set(c, G_QRGRADE, 0, {a, sc, an, gn, uec, aod, mod, rm, fpd, fi, vi, rqz, rMin, rMax}); }
CVC_API void CvcBcGetQRCodeGradingEx(void *c, BOOL *a, BOOL *sc, BOOL *an, BOOL *gn, BOOL *uec, BOOL *aod, BOOL *mod, BOOL *rm, BOOL *fpd, BOOL *fi, BOOL *vi, BOOL *rqz, short *rMin, short *rMax)
{ get(c, G_QRGRADE, 0, {a, sc, an, gn, uec, aod, mod, rm, fpd, fi, vi, rqz, rMin, rMax}); }


/* ---- decoding ---- */
struct QualityInfo {
  int grade_result_1d;
  double grade_overall, grade_reflectance_min, grade_symbol_contrast, grade_edge_contrast, grade_modulation,
      grade_defects, grade_decodability, grade_decode, value_decode, value_reflectance_min,
      value_reflectance_max, value_gt, value_symbol_contrast, value_edge_contrast_min, value_modulation,
      value_defects, value_decodability, value_pcs;
  int scan_lines_used;
};
struct Info {
  short type, char_read, char_truncated, ecc_level, format, num_rows, num_columns, num_digits;
  short p[8];
  short resolution, used_ecc, contrast, fnc1, fnc2, fnc3, fnc4, full_ascii, number_system, decoding_time,
      start_x, start_y, search_radius, search_direction, decoding_result;
  short bar1_4[4], contrast1_4[4], error_reason, bar5_8[4], contrast5_8[4];
  short grade_reference_decode, grade_symbol_contrast, grade_axial_nonuniformity, grade_grid_nonuniformity,
      grade_unused_error_correction, grade_print_growth, scan_grade, symbol_contrast, axial_nonuniformity,
      grid_nonuniformity, unused_error_correction, print_growth, angle_of_distortion;
  short high_level[10];
  short code_position_status, code_position[8], code_position_xm, code_position_ym, code_rotation;
  QualityInfo code_quality_1d;
  short grade_modulation, grade_fixed_pattern_damage, grade_format_information, grade_version_information,
      code_out_of_aoi, code_quiet_zone_out_of_aoi, subgrade[6], r_min, r_max, global_threshold,
      grade_reflectance_margin;
  short byte_count, barcodes_found, read_complete_percent; /* only in the newer wrapper's Info */
};
static_assert(sizeof(QualityInfo) == 160 && offsetof(Info, byte_count) == 360 && sizeof(Info) == 368, "layout of the wrappers' Info");

struct Rect { int left, top, right, bottom; };

/* Symbology numbers of the wrappers (Info.type) and the zxing-cpp formats that read them. */
enum { T_CODE128 = 1, T_CODABAR, T_EAN13, T_EAN8, T_UPCA, T_UPCE, T_PDF417, T_DATAMATRIX, T_CODE39, T_CODE93,
       T_I25 = 12, T_RSS = 17, T_QR = 23 };
static const struct { BarcodeFormat format; int type, group; } formats[] = {
  {BarcodeFormat::Code128, T_CODE128, G_C128}, {BarcodeFormat::Codabar, T_CODABAR, G_CODABAR},
  {BarcodeFormat::EAN13, T_EAN13, G_EAN13}, {BarcodeFormat::EAN8, T_EAN8, G_EAN8},
  {BarcodeFormat::UPCA, T_UPCA, G_UPCA}, {BarcodeFormat::UPCE, T_UPCE, G_UPCE},
  {BarcodeFormat::PDF417, T_PDF417, G_PDF}, {BarcodeFormat::DataMatrix, T_DATAMATRIX, G_DM},
  {BarcodeFormat::Code39, T_CODE39, G_C39}, {BarcodeFormat::Code93, T_CODE93, G_C93},
  {BarcodeFormat::ITF, T_I25, G_I25}, {BarcodeFormat::DataBar, T_RSS, G_RSS},
  {BarcodeFormat::DataBarExpanded, T_RSS, G_RSS}, {BarcodeFormat::QRCode, T_QR, G_QR},
  {BarcodeFormat::MicroQRCode, T_QR, G_QR},
};
/* Index of the inverse and mirror settings of each group (-1: none). */
static int inverseIndex(int g) { return g == G_DM ? 6 : g == G_PDF ? 6 : g == G_RSS ? 1 : g == G_QR ? 2 : groups[g].count - 1; }
static int mirrorIndex(int g) { return g == G_DM ? 5 : g == G_PDF ? 5 : g == G_RSS ? 2 : g == G_QR ? 1 : -1; }
static bool is2D(int type) { return type == T_PDF417 || type == T_DATAMATRIX || type == T_QR; }

/* The plane inside the area as 8-bit values, line by line. */
struct Plane {
  int w, h, x0, y0;
  std::vector<uint8_t> px;
  double at(double x, double y) const /* bilinear, clamped to the area */
  {
    x = std::min(std::max(x, 0.0), w - 1.0);
    y = std::min(std::max(y, 0.0), h - 1.0);
    int ix = std::min((int)x, w - 2 < 0 ? 0 : w - 2), iy = std::min((int)y, h - 2 < 0 ? 0 : h - 2);
    double fx = x - ix, fy = y - iy;
    auto p = [&](int xx, int yy) { return (double)px[std::min(yy, h - 1) * w + std::min(xx, w - 1)]; };
    return (1 - fy) * ((1 - fx) * p(ix, iy) + fx * p(ix + 1, iy)) + fy * ((1 - fx) * p(ix, iy + 1) + fx * p(ix + 1, iy + 1));
  }
};

struct Found {
  Result result;
  int type, group;
  double pt[4][2]; /* corners in area coordinates: top left, top right, bottom right, bottom left */
};

static Results readPass(const Config *cf, const Plane &pl, BarcodeFormats fmts, bool invert, bool mirror, int direction, bool oneLine)
{
  if (fmts.empty())
    return {};
  std::vector<uint8_t> buf(pl.px.size());
  for (int y = 0; y < pl.h; y++)
    for (int x = 0; x < pl.w; x++) {
      uint8_t v = pl.px[y * pl.w + (mirror ? pl.w - 1 - x : x)];
      buf[y * pl.w + x] = invert ? 255 - v : v;
    }
  DecodeHints hints;
  hints.setFormats(fmts).setTryHarder(true).setTryRotate(direction != 1).setTryDownscale(false);
  hints.setTryCode39ExtendedMode(cf->v[G_C39][7]).setValidateCode39CheckSum(cf->v[G_C39][4]);
  hints.setValidateITFCheckSum(cf->v[G_I25][4]).setReturnCodabarStartEnd(cf->v[G_CODABAR][6]);
  if (oneLine)
    hints.setMinLineCount(1).setTryRotate(false);
  Results rs = ReadBarcodes(ImageView(buf.data(), pl.w, pl.h, ImageFormat::Lum), hints);
  if (mirror)
    for (Result &r : rs) {
      Position p = r.position();
      for (auto &q : p)
        q.x = pl.w - 1 - q.x;
      r.setPosition(Position(p[1], p[0], p[3], p[2]));
    }
  return rs;
}

/* Every active symbology that zxing-cpp reads, split by its inverse and mirror settings; out gets
   the first code found, the result is the number of codes found in that pass. */
static int findCode(const Config *cf, const Plane &pl, int direction, int only, Found &out)
{
  int found = 0;
  for (int pass = 0; pass < 4; pass++) {
    bool invert = pass & 1, mirror = pass & 2;
    BarcodeFormats fmts;
    for (auto &f : formats) {
      int g = f.group;
      if ((only && f.type != only) || !active(cf, g) || (cf->v[g][inverseIndex(g)] != 0) != invert)
        continue;
      if (mirror && (mirrorIndex(g) < 0 || !cf->v[g][mirrorIndex(g)]))
        continue;
      if (f.format == BarcodeFormat::MicroQRCode && !cf->v[G_QR][4])
        continue;
      if (f.format == BarcodeFormat::QRCode && !cf->v[G_QR][7])
        continue;
      fmts |= f.format;
    }
    for (Result &r : readPass(cf, pl, fmts, invert, mirror, direction, false)) {
      if (!r.isValid() || !fmts.testFlag(r.format()))
        continue;
      int i = 0;
      while (formats[i].format != r.format())
        i++;
      int g = formats[i].group, n = (int)r.text().size();
      bool digits = g == G_C128 || g == G_C39 || g == G_C93 || g == G_CODABAR || g == G_I25;
      if (digits && (n < cf->v[g][1] || n > cf->v[g][2]))
        continue;
      if (found++)
        continue;
      out.result = r;
      out.type = formats[i].type;
      out.group = g;
      for (int k = 0; k < 4; k++) {
        out.pt[k][0] = r.position()[k].x;
        out.pt[k][1] = r.position()[k].y;
      }
    }
    if (found)
      return found;
  }
  return 0;
}

static double reflectance(double grey, int rMinRef, int rMaxRef)
{
  double r = rMaxRef > rMinRef ? 100.0 * (grey - rMinRef) / (rMaxRef - rMinRef) : grey * 100.0 / 255.0;
  return std::min(std::max(r, 0.0), 100.0);
}

static int gradeSC(double sc) { return sc >= 70 ? 4 : sc >= 55 ? 3 : sc >= 40 ? 2 : sc >= 20 ? 1 : 0; }
static int gradeMOD(double m) { return m >= 0.70 ? 4 : m >= 0.60 ? 3 : m >= 0.50 ? 2 : m >= 0.40 ? 1 : 0; }
static int gradeDEF(double d) { return d <= 0.15 ? 4 : d <= 0.20 ? 3 : d <= 0.25 ? 2 : d <= 0.30 ? 1 : 0; }
static int gradeDCD(double v) { return v >= 0.62 ? 4 : v >= 0.50 ? 3 : v >= 0.37 ? 2 : v >= 0.25 ? 1 : 0; }

/* Grades a linear code from ten scan profiles across its height (the measures of the 1D print
   quality standard: reflectances, symbol contrast, edge contrast, modulation, defects,
   decodability, decode), each profile running through the quiet zones. */
static void grade1D(const Config *cf, const Plane &pl, const Found &fd, QualityInfo &q)
{
  const int *s = cf->v[G_GRADE1D];
  const int lines = 10;
  double sum[14] = {0};
  int decoded = 0;
  for (int k = 0; k < lines; k++) {
    double t = (k + 0.5) / lines;
    double ax = fd.pt[0][0] + t * (fd.pt[3][0] - fd.pt[0][0]), ay = fd.pt[0][1] + t * (fd.pt[3][1] - fd.pt[0][1]);
    double bx = fd.pt[1][0] + t * (fd.pt[2][0] - fd.pt[1][0]), by = fd.pt[1][1] + t * (fd.pt[2][1] - fd.pt[1][1]);
    double len = std::hypot(bx - ax, by - ay);
    if (len < 2)
      continue;
    double ux = (bx - ax) / len, uy = (by - ay) / len, ext = std::round(std::max(10.0, 0.1 * len));
    std::vector<double> prof;
    std::vector<uint8_t> grey;
    for (double d = -ext; d <= len + ext; d += 1.0) {
      double x = ax + d * ux, y = ay + d * uy;
      if (x < 0 || y < 0 || x > pl.w - 1 || y > pl.h - 1)
        continue;
      double g = pl.at(x, y);
      grey.push_back((uint8_t)std::lround(g));
      prof.push_back(reflectance(g, s[1], s[2]));
    }
    if (prof.size() < 3)
      continue;
    double rmin = *std::min_element(prof.begin(), prof.end()), rmax = *std::max_element(prof.begin(), prof.end());
    double sc = rmax - rmin, gt = rmin + sc / 2;
    /* elements: runs on one side of the global threshold, with their extreme and their spread */
    std::vector<double> ext_, ern;
    std::vector<int> width;
    for (size_t i = 0; i < prof.size();) {
      bool bar = prof[i] < gt;
      size_t j = i;
      double lo = prof[i], hi = prof[i];
      while (j < prof.size() && (prof[j] < gt) == bar) {
        lo = std::min(lo, prof[j]);
        hi = std::max(hi, prof[j]);
        j++;
      }
      /* nonuniformity: the highest peak inside a bar or the deepest valley inside a space */
      double e = 0;
      for (size_t k = i + 1; k + 1 < j; k++)
        if (bar ? prof[k] >= prof[k - 1] && prof[k] >= prof[k + 1] : prof[k] <= prof[k - 1] && prof[k] <= prof[k + 1])
          e = std::max(e, bar ? prof[k] - lo : hi - prof[k]);
      ext_.push_back(bar ? lo : hi);
      ern.push_back(e);
      width.push_back((int)(j - i));
      i = j;
    }
    double ecmin = sc, ernmax = 0;
    for (size_t i = 0; i + 1 < ext_.size(); i++)
      ecmin = std::min(ecmin, std::fabs(ext_[i] - ext_[i + 1]));
    for (size_t i = 1; i + 1 < ern.size(); i++)
      ernmax = std::max(ernmax, ern[i]);
    /* decodability: how far the inner element widths stray from whole multiples of the narrowest */
    double dev = 0;
    if (width.size() > 2) {
      int z = *std::min_element(width.begin() + 1, width.end() - 1);
      for (size_t i = 1; i + 1 < width.size(); i++) {
        double m = (double)width[i] / z;
        dev = std::max(dev, std::fabs(m - std::round(m)));
      }
    }
    double mod = sc > 0 ? ecmin / sc : 0, defects = sc > 0 ? ernmax / sc : 1, decodability = std::max(0.0, 1 - 2 * dev);
    Plane row{(int)grey.size(), 1, 0, 0, grey};
    bool ok = false;
    for (Result &r : readPass(cf, row, fd.result.format(), false, false, 1, true))
      ok = ok || (r.isValid() && r.text() == fd.result.text());
    decoded += ok;
    int g[7] = {ok ? 4 : 0, rmin <= 0.5 * rmax ? 4 : 0, gradeSC(sc), ecmin >= 15 ? 4 : 0, gradeMOD(mod), gradeDEF(defects), gradeDCD(decodability)};
    int scan = 4;
    for (int i = 0; i < 7; i++)
      if (s[3 + i])
        scan = std::min(scan, g[i]);
    double v[14] = {(double)scan, (double)g[1], (double)g[2], (double)g[3], (double)g[4], (double)g[5], (double)g[6], (double)g[0],
                    rmin, rmax, gt, sc, ecmin, mod};
    for (int i = 0; i < 14; i++)
      sum[i] += v[i];
    q.value_defects += defects;
    q.value_decodability += decodability;
    q.value_pcs += rmax > 0 ? (rmax - rmin) / rmax : 0;
    q.scan_lines_used++;
  }
  int n = q.scan_lines_used;
  if (n == 0) {
    q.grade_result_1d = -4; /* AoiTooSmall */
    return;
  }
  q.grade_result_1d = 0;
  q.grade_overall = sum[0] / n;
  q.grade_reflectance_min = sum[1] / n;
  q.grade_symbol_contrast = sum[2] / n;
  q.grade_edge_contrast = sum[3] / n;
  q.grade_modulation = sum[4] / n;
  q.grade_defects = sum[5] / n;
  q.grade_decodability = sum[6] / n;
  q.grade_decode = sum[7] / n;
  q.value_decode = decoded;
  q.value_reflectance_min = sum[8] / n;
  q.value_reflectance_max = sum[9] / n;
  q.value_gt = sum[10] / n;
  q.value_symbol_contrast = sum[11] / n;
  q.value_edge_contrast_min = sum[12] / n;
  q.value_modulation = sum[13] / n;
  q.value_defects /= n;
  q.value_decodability /= n;
  q.value_pcs /= n;
}

static bool inside(const double pt[4][2], double x, double y)
{
  bool pos = false, neg = false;
  for (int k = 0; k < 4; k++) {
    const double *a = pt[k], *b = pt[(k + 1) % 4];
    double c = (b[0] - a[0]) * (y - a[1]) - (b[1] - a[1]) * (x - a[0]);
    pos |= c > 0;
    neg |= c < 0;
  }
  return !(pos && neg);
}

/* Grades a matrix code from the pixels inside its corners: reflectances, symbol contrast,
   modulation (distance of the dark and light means from each other against the contrast), axial
   nonuniformity and angle of distortion from the corners. Measures needing the module grid are
   not computed and report -1. s: active, symbolContrast, axial, angleOfDistortion, modulation,
   rMinRef, rMaxRef. */
static void grade2D(const int s[7], const Plane &pl, const Found &fd, Info &in)
{
  double rmin = 100, rmax = 0;
  std::vector<double> r;
  for (int y = 0; y < pl.h; y++)
    for (int x = 0; x < pl.w; x++)
      if (inside(fd.pt, x, y)) {
        r.push_back(reflectance(pl.px[y * pl.w + x], s[5], s[6]));
        rmin = std::min(rmin, r.back());
        rmax = std::max(rmax, r.back());
      }
  double sc = rmax - rmin, gt = rmin + sc / 2, dark = 0, light = 0;
  int nd = 0, nl = 0;
  for (double v : r)
    (v < gt ? (dark += v, nd++) : (light += v, nl++));
  double mod = sc > 0 && nd && nl ? (light / nl - dark / nd) / sc : 0;
  auto side = [&](int a, int b) { return std::hypot(fd.pt[b][0] - fd.pt[a][0], fd.pt[b][1] - fd.pt[a][1]); };
  double w = (side(0, 1) + side(3, 2)) / 2, h = (side(0, 3) + side(1, 2)) / 2;
  double an = w + h > 0 ? std::fabs(w - h) / ((w + h) / 2) : 0;
  double a1 = std::atan2(fd.pt[1][1] - fd.pt[0][1], fd.pt[1][0] - fd.pt[0][0]);
  double a2 = std::atan2(fd.pt[3][1] - fd.pt[0][1], fd.pt[3][0] - fd.pt[0][0]);
  double aod = std::fabs(std::fabs(std::remainder(a2 - a1, 2 * M_PI)) * 180 / M_PI - 90);
  int gSC = gradeSC(sc), gMOD = gradeMOD(mod);
  int gAN = an <= 0.06 ? 4 : an <= 0.08 ? 3 : an <= 0.10 ? 2 : an <= 0.12 ? 1 : 0;
  int gAOD = aod <= 7 ? 4 : aod <= 10 ? 3 : aod <= 13 ? 2 : aod <= 16 ? 1 : 0;
  in.grade_reference_decode = 4;
  in.grade_symbol_contrast = s[1] ? gSC : -1;
  in.grade_axial_nonuniformity = s[2] ? gAN : -1;
  in.grade_modulation = s[4] ? gMOD : -1;
  in.grade_grid_nonuniformity = in.grade_unused_error_correction = in.grade_print_growth = -1;
  in.grade_fixed_pattern_damage = in.grade_format_information = in.grade_version_information = -1;
  in.grade_reflectance_margin = -1;
  int scan = 4;
  if (s[1]) scan = std::min(scan, gSC);
  if (s[2]) scan = std::min(scan, gAN);
  if (s[3]) scan = std::min(scan, gAOD);
  if (s[4]) scan = std::min(scan, gMOD);
  in.scan_grade = scan;
  in.symbol_contrast = (short)std::lround(sc);
  in.axial_nonuniformity = (short)std::lround(an * 100);
  in.angle_of_distortion = (short)std::lround(aod * 10);
  in.r_min = (short)std::lround(rmin);
  in.r_max = (short)std::lround(rmax);
  in.global_threshold = (short)std::lround(gt);
}

/* Teaching: the most frequent length of the dark runs along the lines inside the code, which for a
   matrix code is one module, in tenths of a pixel. */
static int moduleWidth(const Plane &pl, const Found &fd, int gt)
{
  std::vector<int> count(pl.w + 1, 0);
  for (int y = 0; y < pl.h; y++)
    for (int x = 0, run = 0; x <= pl.w; x++) {
      bool dark = x < pl.w && inside(fd.pt, x, y) && pl.px[y * pl.w + x] < gt;
      if (dark)
        run++;
      else if (run) {
        count[run]++;
        run = 0;
      }
    }
  return (int)(std::max_element(count.begin() + 1, count.end()) - count.begin()) * 10;
}

static short decode(bool teach, void *image, int plane, Rect *rc, int direction, void *config, char *code, short maxNum, Info *info, short sizeOfInfo)
{
  auto t0 = std::chrono::steady_clock::now();
  Config *cf = cfg(config);
  CVCImage *img = cvcImage(image);
  if (!cf)
    return NotInitialized;
  if (!img)
    return NoImage;
  if (img->dataType != CVC_DT_8U)
    return Not8Bit;
  if (plane < 0 || plane >= img->planes)
    return InvalidPlane;
  if (!rc || rc->left < 0 || rc->top < 0 || rc->left > rc->right || rc->top > rc->bottom || rc->left >= img->width || rc->top >= img->height)
    return InvalidRect;
  if (direction < 0 || direction > 4 || !code || maxNum <= 0 || !info || sizeOfInfo < 0)
    return ParameterError;
  Plane pl;
  pl.x0 = rc->left;
  pl.y0 = rc->top;
  pl.w = std::min(rc->right, img->width - 1) - rc->left + 1;
  pl.h = std::min(rc->bottom, img->height - 1) - rc->top + 1;
  pl.px.resize((size_t)pl.w * pl.h);
  for (int y = 0; y < pl.h; y++)
    for (int x = 0; x < pl.w; x++)
      pl.px[y * pl.w + x] = (uint8_t)cvcGetPixel(img, plane, pl.x0 + x, pl.y0 + y);

  Info in;
  memset(&in, 0, sizeof in);
  in.search_direction = (short)direction;
  in.code_quality_1d.grade_result_1d = 1; /* NoResult */
  code[0] = 0;
  Found fd;
  short ret = 0;
  if (int count = findCode(cf, pl, direction, teach ? T_DATAMATRIX : 0, fd)) {
    std::string text = fd.result.text();
    int n = std::min((int)text.size(), maxNum - 1);
    in.byte_count = (short)text.size();
    in.barcodes_found = (short)count;
    in.read_complete_percent = (short)(text.empty() ? 100 : n * 100 / (int)text.size());
    memcpy(code, text.data(), n);
    code[n] = 0;
    ret = teach ? 0 : (short)n;
    in.type = (short)fd.type;
    in.char_read = (short)text.size();
    in.char_truncated = (short)(text.size() - n);
    in.num_digits = is2D(fd.type) ? (short)text.size() : -1;
    std::string ec = fd.result.ecLevel();
    if (fd.type == T_QR && ec.size() == 1 && strchr("LMQH", ec[0]))
      in.ecc_level = (short)(strchr("LMQH", ec[0]) - "LMQH" + 2);
    double cx = 0, cy = 0;
    for (int k = 0; k < 4; k++) {
      cx += fd.pt[k][0] / 4;
      cy += fd.pt[k][1] / 4;
    }
    int corners = is2D(fd.type) ? 4 : 2;
    for (int k = 0; k < corners; k++) { /* a line code gives its top left and bottom right corners */
      int idx = is2D(fd.type) ? k : k * 2;
      in.p[2 * k] = (short)std::lround(fd.pt[idx][0] + pl.x0);
      in.p[2 * k + 1] = (short)std::lround(fd.pt[idx][1] + pl.y0);
    }
    in.start_x = in.p[0];
    in.start_y = in.p[1];
    if (cf->v[G_POSCHECK][0]) {
      for (int k = 0; k < 4; k++) {
        in.code_position[2 * k] = (short)std::lround(fd.pt[k][0] + pl.x0);
        in.code_position[2 * k + 1] = (short)std::lround(fd.pt[k][1] + pl.y0);
        if (fd.pt[k][0] <= 0 || fd.pt[k][1] <= 0 || fd.pt[k][0] >= pl.w - 1 || fd.pt[k][1] >= pl.h - 1)
          in.code_out_of_aoi = 1;
      }
      in.code_position_xm = (short)std::lround(cx + pl.x0);
      in.code_position_ym = (short)std::lround(cy + pl.y0);
    } else {
      for (short &v : in.code_position)
        v = -1;
      in.code_position_xm = in.code_position_ym = -1;
    }
    in.code_rotation = (short)std::lround(fd.result.orientation() * 10.0);
    double lo = 255, hi = 0;
    for (int y = 0; y < pl.h; y++)
      for (int x = 0; x < pl.w; x++)
        if (inside(fd.pt, x, y)) {
          lo = std::min(lo, (double)pl.px[y * pl.w + x]);
          hi = std::max(hi, (double)pl.px[y * pl.w + x]);
        }
    in.contrast = (short)std::lround(hi >= lo ? (hi - lo) * 100 / 255 : 0);
    if (!is2D(fd.type) && active(cf, G_GRADE1D))
      grade1D(cf, pl, fd, in.code_quality_1d);
    else if (!is2D(fd.type) || active(cf, G_GRADE1D))
      in.code_quality_1d.grade_result_1d = is2D(fd.type) ? 5 : 1; /* GradingNotSupported / NoResult */
    const int *d = cf->v[G_GRADE2D], *q = cf->v[G_QRGRADE];
    if (fd.type == T_DATAMATRIX && active(cf, G_GRADE2D)) {
      int s[7] = {d[0], d[1], d[2], d[6], d[7], d[10], d[11]};
      grade2D(s, pl, fd, in);
    }
    if (fd.type == T_QR && active(cf, G_QRGRADE)) {
      int s[7] = {q[0], q[1], q[2], q[5], q[6], q[12], q[13]};
      grade2D(s, pl, fd, in);
    }
    if (teach) { /* the taught dot size and contrast go into the configuration */
      cf->v[G_DM][8] = 2; /* DottedDatamatrix */
      cf->v[G_DM][19] = std::min(100, std::max(10, (int)in.contrast));
      cf->v[G_DM][20] = std::min(150, std::max(30, moduleWidth(pl, fd, (int)(lo + hi) / 2)));
    }
  }
  int ms = (int)std::chrono::duration_cast<std::chrono::milliseconds>(std::chrono::steady_clock::now() - t0).count();
  in.decoding_time = (short)std::min(ms, 32767);
  memcpy(info, &in, std::min((size_t)sizeOfInfo, sizeof in));
  if (cf->v[G_TIME][0] > 0 && ms > cf->v[G_TIME][0])
    return TimelimitReached;
  return ret;
}

CVC_API short CvcBcDecodeBarcode(void *image, int plane, Rect *rc, int direction, void *config, char *code, short maxNum, Info *info, short sizeOfInfo)
{
  return decode(false, image, plane, rc, direction, config, code, maxNum, info, sizeOfInfo);
}

/* Reads the data matrix only and, when one is found, stores its dot size and contrast as the
   dotted data matrix settings of the configuration; returns 0 or a negative error code. */
CVC_API short CvcBcTeachDottedDataMatrix(void *image, int plane, Rect *rc, int direction, void *config, char *code, short maxNum, Info *info, short sizeOfInfo)
{
  return decode(true, image, plane, rc, direction, config, code, maxNum, info, sizeOfInfo);
}

/* Items of a result: 106 is the name of the code type. */
CVC_API short CvcBcGetDecodeInfoFromResultEx(const Info *info, int item, int *intValue, int *charValue, int bufferSize, char *buffer)
{
  static const struct { int type; const char *name; } names[] = {
    {T_CODE128, "Code 128"}, {T_CODABAR, "Codabar"}, {T_EAN13, "EAN-13"}, {T_EAN8, "EAN-8"}, {T_UPCA, "UPC-A"},
    {T_UPCE, "UPC-E"}, {T_PDF417, "PDF417"}, {T_DATAMATRIX, "Data Matrix"}, {T_CODE39, "Code 39"},
    {T_CODE93, "Code 93"}, {T_I25, "Interleaved 2 of 5"}, {T_RSS, "GS1 DataBar"}, {T_QR, "QR Code"},
  };
  if (!info || item != 106)
    return ParameterError;
  const char *name = "";
  for (auto &n : names)
    if (n.type == info->type)
      name = n.name;
  int len = (int)strlen(name), n = 0;
  if (buffer && bufferSize > 0) {
    n = std::min(len, bufferSize - 1);
    memcpy(buffer, name, n);
    buffer[n] = 0;
  }
  if (intValue)
    *intValue = len;
  if (charValue)
    *charValue = n;
  return NoError;
}

} /* extern "C" */

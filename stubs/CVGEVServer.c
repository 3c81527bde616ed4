/* Stand-in for the native CVGEVServer library, which can't be had here: a device server and its
   node map (node table, node lists, info values, register memory, integer formulas evaluated over
   their variables), started on a real UDP socket; images go out as datagrams to the client's port.
   GSHostClient plays the remote client (the host's part, not the library's API). */
#include <arpa/inet.h>
#include <errno.h>
#include <ifaddrs.h>
#include <net/if.h>
#include <netinet/in.h>
#include <netpacket/packet.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <unistd.h>
#include "cvc.h"

#define TAG_SERVER CVC_TAG('G', 'S', 'R', 'V')
#define TAG_NODE CVC_TAG('G', 'S', 'N', 'D')
#define TAG_IFLIST CVC_TAG('G', 'S', 'I', 'L')

/* Error codes: every failure is negative, its text is kept for GSGetLastErrorString. */
#define GS_OK 0
#define GS_ERR_ARG -2
#define GS_ERR_STATE -3
#define GS_ERR_NOTFOUND -4
#define GS_ERR_RANGE -5
#define GS_ERR_SIZE -6
#define GS_ERR_SOCKET -7
#define GS_ERR_FORMULA -8

/* Node types, node infos and node lists, numbered as the wrappers pass them. */
enum { T_INVALID = -1, T_UNKNOWN, T_CATEGORY, T_INTREG, T_STRINGREG, T_INTEGER, T_BOOLEAN, T_COMMAND,
       T_ENUMERATION, T_ENUMENTRY, T_SWISSKNIFE };
enum { I_NAME, I_DISPLAYNAME, I_ACCESSMODE, I_MAX, I_MIN, I_INCREMENT, I_NUMENUMENTRIES, I_STREAMABLE,
       I_CACHINGMODE, I_TOOLTIP, I_DESCRIPTION, I_VISIBILITY, I_POLLINGTIME, I_EVENTID, I_NAMESPACE,
       I_REGLENGTH, I_REGADDRESS, I_NUMREP, I_VALUE, I_ONVALUE, I_OFFVALUE, I_FORMULA, I_IMPOSEDACCESS,
       I_ISIMPLEMENTED, I_ISAVAILABLE, I_ISLOCKED, I_ALIAS, I_SIGN, I_COUNT };
enum { L_CHILD, L_SELECTED, L_INVALIDATOR, L_ADDRESSES, L_COUNT };
/* Server events and node events. */
enum { E_CONNECTED, E_DISCONNECTED, E_ACQSTART, E_ACQSTOP, E_IMAGESNAPPED };
enum { E_READ, E_WRITE };
/* Acquisition modes, server infos. */
enum { ACQ_AUTOMATIC = 0, ACQ_MANUAL = 1 };
enum { SI_XMLMAJOR, SI_XMLMINOR, SI_XMLSUBMINOR, SI_USERVERSION };

#define B(t) (1u << (t))
#define INTEGERS (B(T_INTEGER) | B(T_INTREG) | B(T_SWISSKNIFE))
#define REGISTERS (B(T_INTREG) | B(T_STRINGREG))
#define VALUES (INTEGERS | B(T_STRINGREG) | B(T_BOOLEAN) | B(T_ENUMERATION))
#define ALL 0x7ffu
/* The node types each info applies to. */
static const unsigned infoTypes[I_COUNT] = {
  ALL, ALL, ALL, INTEGERS, INTEGERS, INTEGERS, B(T_ENUMERATION), VALUES,
  REGISTERS, ALL, ALL, ALL, REGISTERS | B(T_COMMAND), ALL, ALL,
  REGISTERS, REGISTERS, INTEGERS, B(T_INTEGER) | B(T_BOOLEAN) | B(T_COMMAND) | B(T_ENUMERATION) | B(T_ENUMENTRY),
  B(T_BOOLEAN) | B(T_COMMAND), B(T_BOOLEAN), B(T_SWISSKNIFE), ALL,
  ALL, ALL, ALL, ALL, B(T_INTREG)
};
/* Infos that can name another node instead of holding a value. */
static const unsigned linkable = B(I_VALUE) | B(I_MIN) | B(I_MAX) | B(I_INCREMENT) | B(I_ONVALUE) | B(I_ALIAS) |
                                 B(I_ISIMPLEMENTED) | B(I_ISAVAILABLE) | B(I_ISLOCKED);
/* Infos held as text. */
static const unsigned textual = B(I_NAME) | B(I_DISPLAYNAME) | B(I_TOOLTIP) | B(I_DESCRIPTION) | B(I_FORMULA);

typedef void (*GSCallback)(void *priv);
typedef struct { GSCallback cb; void *priv; int event; intptr_t id; } Callback;
typedef struct { Callback *c; size_t n, cap; intptr_t next; } Callbacks;

struct GSNode;
typedef struct { char *key; struct GSNode *node; } Entry;
typedef struct { Entry *e; size_t n, cap; } List;

struct GSServer;
typedef struct GSNode {
  CVCObj h;
  int type;
  char *str[I_COUNT];               /* name, display name, tooltip, description, formula, symbolic */
  long long num[I_COUNT];
  struct GSNode *link[I_COUNT];     /* held by a reference */
  List list[L_COUNT];               /* members held by a reference */
  Callbacks events;
  struct GSServer *server;          /* the server it is registered with (an entry: its enumeration's) */
} GSNode;

#define PAGE 4096
typedef struct Page { long long base; unsigned char data[PAGE]; struct Page *next; } Page;

typedef struct GSServer {
  CVCObj h;
  int driver;
  int sock;                         /* -1 while stopped */
  unsigned remoteIp;
  unsigned short remotePort;
  int connected, acquiring, acqMode;
  CVCObj *image;                    /* held by a reference */
  long long version[3];
  char *userVersion;
  List nodes;                       /* the node table, keyed by name */
  Callbacks events;
  struct GSNode *width, *height, *pixelFormat, *payloadSize; /* standard nodes the image sets, held */
  Page *pages;                      /* register memory, 4 KB pages made on first touch */
  long long regNext;                /* next free address for registers created without one */
  unsigned blockId;
} GSServer;

typedef struct { unsigned ip, mask; unsigned char mac[6]; } Interface;
typedef struct { CVCObj h; size_t n; Interface *items; } IfList;

/* ---- errors and strings ---- */

static __thread char lastError[256];

static int fail(int code, const char *fmt, ...)
{
  va_list ap;
  va_start(ap, fmt);
  vsnprintf(lastError, sizeof lastError, fmt, ap);
  va_end(ap);
  return code;
}

/* Two-call protocol: no buffer gives the size with the terminator, then the buffer is filled. */
static int putString(const char *s, char *buffer, size_t *size)
{
  size_t need = strlen(s) + 1;
  if (!size)
    return fail(GS_ERR_ARG, "No size given.");
  if (!buffer) {
    *size = need;
    return GS_OK;
  }
  if (*size < need) {
    fail(GS_ERR_SIZE, "The buffer of %zu bytes is too small for %zu bytes.", *size, need);
    *size = need;
    return GS_ERR_SIZE;
  }
  memcpy(buffer, s, need);
  *size = need;
  return GS_OK;
}

CVC_API int GSGetLastErrorString(char *buffer, size_t *size)
{
  return putString(lastError, buffer, size);
}

static void release(void *obj)
{
  if (obj)
    ReleaseObject(&obj);
}

/* ---- lists ---- */

static Entry *listFind(List *l, GSNode *node, const char *name, const char *key)
{
  size_t i;
  for (i = 0; i < l->n; i++)
    if ((node && l->e[i].node == node) || (name && !strcmp(l->e[i].node->str[I_NAME], name)) ||
        (key && !strcmp(l->e[i].key, key)))
      return &l->e[i];
  return NULL;
}

static int listAdd(List *l, const char *key, GSNode *node)
{
  if (l->n == l->cap) {
    size_t cap = l->cap ? 2 * l->cap : 8;
    l->e = (Entry *)realloc(l->e, cap * sizeof(Entry));
    l->cap = cap;
  }
  l->e[l->n].key = strdup(key);
  l->e[l->n].node = node;
  l->n++;
  ShareObject(node);
  return GS_OK;
}

static void listRemove(List *l, Entry *e)
{
  GSNode *node = e->node;
  free(e->key);
  memmove(e, e + 1, (size_t)(l->e + l->n - (e + 1)) * sizeof(Entry));
  l->n--;
  if (node->type == T_ENUMENTRY)
    node->server = NULL;            /* an entry belongs to the server only through its enumeration */
  release(node);
}

static void listClear(List *l)
{
  while (l->n)
    listRemove(l, &l->e[l->n - 1]);
}

/* ---- events ---- */

static int addCallback(Callbacks *cbs, int event, GSCallback cb, void *priv, intptr_t *id)
{
  if (!cb || !id)
    return fail(GS_ERR_ARG, "No callback or no place for its id.");
  if (cbs->n == cbs->cap) {
    size_t cap = cbs->cap ? 2 * cbs->cap : 8;
    cbs->c = (Callback *)realloc(cbs->c, cap * sizeof(Callback));
    cbs->cap = cap;
  }
  cbs->c[cbs->n].cb = cb;
  cbs->c[cbs->n].priv = priv;
  cbs->c[cbs->n].event = event;
  cbs->c[cbs->n].id = *id = ++cbs->next;
  cbs->n++;
  return GS_OK;
}

static int removeCallback(Callbacks *cbs, int event, intptr_t id)
{
  size_t i;
  for (i = 0; i < cbs->n; i++)
    if (cbs->c[i].id == id && cbs->c[i].event == event) {
      memmove(&cbs->c[i], &cbs->c[i + 1], (cbs->n - i - 1) * sizeof(Callback));
      cbs->n--;
      return GS_OK;
    }
  return fail(GS_ERR_NOTFOUND, "No callback with id %ld for event %d.", (long)id, event);
}

/* Calls the callbacks of one event on the caller's thread; obj is held while they run, and a
   callback may register or unregister others. */
static void raise(CVCObj *obj, Callbacks *cbs, int event)
{
  size_t i, n = cbs->n;
  Callback *copy;
  if (!n)
    return;
  copy = (Callback *)malloc(n * sizeof(Callback));
  memcpy(copy, cbs->c, n * sizeof(Callback));
  ShareObject(obj);
  for (i = 0; i < n; i++)
    if (copy[i].event == event)
      copy[i].cb(copy[i].priv);
  free(copy);
  release(obj);
}

/* ---- nodes ---- */

static GSNode *asNode(void *p)
{
  return (GSNode *)cvcCast(p, TAG_NODE);
}

static void destroyNode(void *self)
{
  GSNode *n = (GSNode *)self;
  int i;
  for (i = 0; i < L_COUNT; i++) {
    listClear(&n->list[i]);
    free(n->list[i].e);
  }
  for (i = 0; i < I_COUNT; i++) {
    free(n->str[i]);
    release(n->link[i]);
  }
  free(n->events.c);
}

static int validName(const char *s)
{
  const char *p;
  if (!s || !((*s >= 'A' && *s <= 'Z') || (*s >= 'a' && *s <= 'z') || *s == '_'))
    return 0;
  for (p = s; *p; p++)
    if (!((*p >= 'A' && *p <= 'Z') || (*p >= 'a' && *p <= 'z') || (*p >= '0' && *p <= '9') || *p == '_'))
      return 0;
  return 1;
}

static GSNode *newNode(const char *name, int nameSpace, int type)
{
  GSNode *n;
  if (!validName(name)) {
    fail(GS_ERR_ARG, "'%s' is no valid node name (a letter or '_', then letters, digits, '_').", name ? name : "(null)");
    return NULL;
  }
  if (nameSpace < 0 || nameSpace > 2) {
    fail(GS_ERR_ARG, "Unknown namespace %d.", nameSpace);
    return NULL;
  }
  n = (GSNode *)cvcNew(sizeof(GSNode), TAG_NODE, destroyNode);
  n->type = type;
  n->str[I_NAME] = strdup(name);
  n->num[I_NAMESPACE] = nameSpace;
  n->num[I_ACCESSMODE] = 4;         /* RW */
  n->num[I_IMPOSEDACCESS] = -1;     /* none imposed */
  n->num[I_CACHINGMODE] = 1;        /* write through */
  n->num[I_NUMREP] = 3;             /* pure number */
  n->num[I_MIN] = INT64_MIN;
  n->num[I_MAX] = INT64_MAX;
  n->num[I_INCREMENT] = 1;
  n->num[I_ONVALUE] = 1;
  n->num[I_REGADDRESS] = -1;
  return n;
}

CVC_API void *CreateGSCategoryNode(const char *name, int ns) { return newNode(name, ns, T_CATEGORY); }
CVC_API void *CreateGSIntegerNode(const char *name, int ns) { return newNode(name, ns, T_INTEGER); }
CVC_API void *CreateGSBooleanNode(const char *name, int ns) { return newNode(name, ns, T_BOOLEAN); }
CVC_API void *CreateGSCommandNode(const char *name, int ns) { return newNode(name, ns, T_COMMAND); }
CVC_API void *CreateGSEnumerationNode(const char *name, int ns) { return newNode(name, ns, T_ENUMERATION); }
CVC_API void *CreateGSEnumEntryNode(const char *name, int ns) { return newNode(name, ns, T_ENUMENTRY); }
CVC_API void *CreateGSIntSwissKnifeNode(const char *name, int ns) { return newNode(name, ns, T_SWISSKNIFE); }

/* A register node; address -1 gets the next free address when the node is registered. */
static GSNode *newRegister(const char *name, int ns, int type, long long address, long long length)
{
  GSNode *n;
  if (address < -1 || length <= 0 || length > 65536) {
    fail(GS_ERR_ARG, "Invalid register address %lld or length %lld.", address, length);
    return NULL;
  }
  n = newNode(name, ns, type);
  if (n) {
    n->num[I_REGADDRESS] = address;
    n->num[I_REGLENGTH] = length;
  }
  return n;
}

CVC_API void *CreateGSInt32Node(const char *name, int ns, long long address) { return newRegister(name, ns, T_INTREG, address, 4); }
CVC_API void *CreateGSInt64Node(const char *name, int ns, long long address) { return newRegister(name, ns, T_INTREG, address, 8); }
CVC_API void *CreateGSStringNode(const char *name, int ns, long long address, long long length)
{
  return newRegister(name, ns, T_STRINGREG, address, length);
}

CVC_API int GSNType(void *node, int *type)
{
  GSNode *n = asNode(node);
  if (!type)
    return fail(GS_ERR_ARG, "No place for the type.");
  *type = n ? n->type : T_INVALID;
  return n ? GS_OK : fail(GS_ERR_ARG, "Not a node handle.");
}

/* ---- register memory ---- */

static unsigned char *regByte(GSServer *s, long long addr)
{
  long long base = addr - addr % PAGE;
  Page *p;
  for (p = s->pages; p; p = p->next)
    if (p->base == base)
      return &p->data[addr - base];
  p = (Page *)calloc(1, sizeof(Page));
  p->base = base;
  p->next = s->pages;
  s->pages = p;
  return &p->data[addr - base];
}

static int nodeGetInt(GSNode *n, long long *v, int depth);

/* The register's address plus the values of its address nodes. */
static int regAddress(GSNode *n, long long *addr, int depth)
{
  size_t i;
  long long a = n->num[I_REGADDRESS], v;
  int r;
  if (!n->server)
    return fail(GS_ERR_STATE, "Register node '%s' is not registered with a server.", n->str[I_NAME]);
  for (i = 0; i < n->list[L_ADDRESSES].n; i++) {
    if ((r = nodeGetInt(n->list[L_ADDRESSES].e[i].node, &v, depth + 1)) < 0)
      return r;
    a += v;
  }
  if (a < 0)
    return fail(GS_ERR_RANGE, "Register address %lld of '%s' is negative.", a, n->str[I_NAME]);
  *addr = a;
  return GS_OK;
}

/* Register memory is big-endian, as the device's registers are. */
static int regAccess(GSNode *n, unsigned char *bytes, int write, int depth)
{
  long long a = 0, i, len = n->num[I_REGLENGTH];
  int r = regAddress(n, &a, depth);
  for (i = 0; r >= 0 && i < len; i++) {
    unsigned char *b = regByte(n->server, a + i);
    if (write)
      *b = bytes[i];
    else
      bytes[i] = *b;
  }
  return r;
}

static void intRegRange(GSNode *n, long long *min, long long *max)
{
  int bits = 8 * (int)n->num[I_REGLENGTH];
  if (n->num[I_SIGN]) {
    *min = bits >= 64 ? INT64_MIN : -(1LL << (bits - 1));
    *max = bits >= 64 ? INT64_MAX : (1LL << (bits - 1)) - 1;
  } else {
    *min = 0;
    *max = bits >= 63 ? INT64_MAX : (1LL << bits) - 1;
  }
}

/* ---- swiss-knife formulas: integers, variables, + - * / %, comparisons, parentheses ---- */

typedef struct { const char *p; GSNode *node; int eval, depth, err; } Expr;

static long long exprCompare(Expr *e);

static void skip(Expr *e)
{
  while (*e->p == ' ' || *e->p == '\t')
    e->p++;
}

static long long exprError(Expr *e, int code, const char *what)
{
  if (!e->err)
    e->err = fail(code, "Formula of '%s': %s at '%s'.", e->node->str[I_NAME], what, e->p);
  return 0;
}

static long long exprPrimary(Expr *e)
{
  skip(e);
  if (*e->p == '(') {
    long long v;
    e->p++;
    v = exprCompare(e);
    skip(e);
    if (*e->p != ')')
      return exprError(e, GS_ERR_FORMULA, "')' expected");
    e->p++;
    return v;
  }
  if (*e->p >= '0' && *e->p <= '9') {
    char *end;
    long long v = strtoll(e->p, &end, 0);
    e->p = end;
    return v;
  }
  if ((*e->p >= 'A' && *e->p <= 'Z') || (*e->p >= 'a' && *e->p <= 'z') || *e->p == '_') {
    const char *start = e->p;
    char key[256];
    Entry *var;
    long long v = 0;
    size_t len;
    while ((*e->p >= 'A' && *e->p <= 'Z') || (*e->p >= 'a' && *e->p <= 'z') || (*e->p >= '0' && *e->p <= '9') || *e->p == '_')
      e->p++;
    len = (size_t)(e->p - start);
    if (!e->eval)
      return 0;
    if (len >= sizeof key)
      return exprError(e, GS_ERR_FORMULA, "name too long");
    memcpy(key, start, len);
    key[len] = 0;
    var = listFind(&e->node->list[L_CHILD], NULL, NULL, key);
    if (!var)
      return exprError(e, GS_ERR_NOTFOUND, "unknown variable");
    if (!e->err) {
      int r = nodeGetInt(var->node, &v, e->depth + 1);
      if (r < 0)
        e->err = r;
    }
    return v;
  }
  return exprError(e, GS_ERR_FORMULA, "number, variable or '(' expected");
}

static long long exprUnary(Expr *e)
{
  skip(e);
  if (*e->p == '-') {
    e->p++;
    return -exprUnary(e);
  }
  if (*e->p == '+') {
    e->p++;
    return exprUnary(e);
  }
  return exprPrimary(e);
}

static long long exprProduct(Expr *e)
{
  long long v = exprUnary(e);
  for (;;) {
    char op;
    long long w;
    skip(e);
    op = *e->p;
    if (op != '*' && op != '/' && op != '%')
      return v;
    e->p++;
    w = exprUnary(e);
    if (op == '*')
      v *= w;
    else if (e->eval && !e->err && w == 0)
      return exprError(e, GS_ERR_FORMULA, "division by zero");
    else if (w != 0)
      v = op == '/' ? v / w : v % w;
  }
}

static long long exprSum(Expr *e)
{
  long long v = exprProduct(e);
  for (;;) {
    skip(e);
    if (*e->p == '+') {
      e->p++;
      v += exprProduct(e);
    } else if (*e->p == '-') {
      e->p++;
      v -= exprProduct(e);
    } else
      return v;
  }
}

/* Comparisons give 1 or 0: = <> < > <= >= */
static long long exprCompare(Expr *e)
{
  long long v = exprSum(e);
  for (;;) {
    const char *p;
    long long w;
    int op;
    skip(e);
    p = e->p;
    if (p[0] == '<' && p[1] == '>') op = 0, e->p += 2;
    else if (p[0] == '<' && p[1] == '=') op = 1, e->p += 2;
    else if (p[0] == '>' && p[1] == '=') op = 2, e->p += 2;
    else if (p[0] == '<') op = 3, e->p += 1;
    else if (p[0] == '>') op = 4, e->p += 1;
    else if (p[0] == '=') op = 5, e->p += 1;
    else return v;
    w = exprSum(e);
    v = op == 0 ? v != w : op == 1 ? v <= w : op == 2 ? v >= w : op == 3 ? v < w : op == 4 ? v > w : v == w;
  }
}

static int evaluate(GSNode *n, const char *formula, int eval, long long *v, int depth)
{
  Expr e;
  long long r;
  e.p = formula;
  e.node = n;
  e.eval = eval;
  e.depth = depth;
  e.err = 0;
  r = exprCompare(&e);
  skip(&e);
  if (!e.err && *e.p)
    exprError(&e, GS_ERR_FORMULA, "operator expected");
  if (e.err)
    return e.err;
  if (v)
    *v = r;
  return GS_OK;
}

/* ---- node values ---- */

static int infoInt(GSNode *n, int cmd, long long *v, int depth);

/* The integer value of a node, after its Read callbacks have had their say. */
static int nodeGetInt(GSNode *n, long long *v, int depth)
{
  unsigned char b[8];
  unsigned long long u = 0;
  int i, r;
  if (depth > 32)
    return fail(GS_ERR_STATE, "Node links of '%s' form a loop.", n->str[I_NAME]);
  switch (n->type) {
  case T_INTEGER:
  case T_BOOLEAN:
  case T_ENUMERATION:
    raise(&n->h, &n->events, E_READ);
    return n->link[I_VALUE] ? nodeGetInt(n->link[I_VALUE], v, depth + 1) : (*v = n->num[I_VALUE], GS_OK);
  case T_INTREG:
    raise(&n->h, &n->events, E_READ);
    if ((r = regAccess(n, b, 0, depth)) < 0)
      return r;
    for (i = 0; i < n->num[I_REGLENGTH]; i++)
      u = (u << 8) | b[i];
    if (n->num[I_SIGN] && n->num[I_REGLENGTH] < 8 && (u >> (8 * n->num[I_REGLENGTH] - 1)) & 1)
      u |= ~0ULL << (8 * n->num[I_REGLENGTH]);
    *v = (long long)u;
    return GS_OK;
  case T_SWISSKNIFE:
    raise(&n->h, &n->events, E_READ);
    if (!n->str[I_FORMULA])
      return fail(GS_ERR_STATE, "Swiss-knife node '%s' has no formula.", n->str[I_NAME]);
    return evaluate(n, n->str[I_FORMULA], 1, v, depth);
  }
  return fail(GS_ERR_ARG, "Node '%s' has no integer value.", n->str[I_NAME]);
}

static int nodeSetInt(GSNode *n, long long v, int depth)
{
  unsigned char b[8];
  long long min, max, inc;
  int i, r;
  if (depth > 32)
    return fail(GS_ERR_STATE, "Node links of '%s' form a loop.", n->str[I_NAME]);
  switch (n->type) {
  case T_INTEGER:
    if ((r = infoInt(n, I_MIN, &min, depth)) < 0 || (r = infoInt(n, I_MAX, &max, depth)) < 0 ||
        (r = infoInt(n, I_INCREMENT, &inc, depth)) < 0)
      return r;
    if (v < min || v > max || (inc > 1 && (v - min) % inc))
      return fail(GS_ERR_RANGE, "%lld is not a valid value of '%s' (%lld..%lld, increment %lld).", v, n->str[I_NAME], min, max, inc);
    break;
  case T_ENUMERATION:
    for (i = 0; i < (int)n->list[L_CHILD].n; i++)
      if (n->list[L_CHILD].e[i].node->num[I_VALUE] == v)
        break;
    if (i == (int)n->list[L_CHILD].n)
      return fail(GS_ERR_RANGE, "Enumeration '%s' has no entry of value %lld.", n->str[I_NAME], v);
    break;
  case T_BOOLEAN:
    break;
  case T_INTREG:
    intRegRange(n, &min, &max);
    if (v < min || v > max)
      return fail(GS_ERR_RANGE, "%lld does not fit register '%s' (%lld..%lld).", v, n->str[I_NAME], min, max);
    for (i = (int)n->num[I_REGLENGTH] - 1; i >= 0; i--, v >>= 8)
      b[i] = (unsigned char)v;
    if ((r = regAccess(n, b, 1, depth)) < 0)
      return r;
    raise(&n->h, &n->events, E_WRITE);
    return GS_OK;
  default:
    return fail(GS_ERR_ARG, "The value of node '%s' can't be set as an integer.", n->str[I_NAME]);
  }
  if (n->link[I_VALUE]) {
    if ((r = nodeSetInt(n->link[I_VALUE], v, depth + 1)) < 0)
      return r;
  } else
    n->num[I_VALUE] = v;
  raise(&n->h, &n->events, E_WRITE);
  return GS_OK;
}

static int checkInfo(GSNode *n, int cmd)
{
  if (!n)
    return fail(GS_ERR_ARG, "Not a node handle.");
  if (cmd < 0 || cmd >= I_COUNT || !(infoTypes[cmd] & B(n->type)))
    return fail(GS_ERR_ARG, "Node '%s' has no info %d.", n->str[I_NAME], cmd);
  return GS_OK;
}

static int infoInt(GSNode *n, int cmd, long long *v, int depth)
{
  long long min, max;
  if (n->link[cmd])
    return nodeGetInt(n->link[cmd], v, depth + 1);
  if (n->type == T_INTREG && (cmd == I_MIN || cmd == I_MAX)) {
    intRegRange(n, &min, &max);
    *v = cmd == I_MIN ? min : max;
  } else if (cmd == I_NUMENUMENTRIES)
    *v = (long long)n->list[L_CHILD].n;
  else
    *v = n->num[cmd];
  return GS_OK;
}

CVC_API int GSNGetInfoAsInteger(void *node, int cmd, long long *info)
{
  GSNode *n = asNode(node);
  int r = checkInfo(n, cmd);
  if (r < 0)
    return r;
  if (!info)
    return fail(GS_ERR_ARG, "No place for the value.");
  if (textual & B(cmd))
    return fail(GS_ERR_ARG, "Info %d of '%s' is text.", cmd, n->str[I_NAME]);
  return infoInt(n, cmd, info, 0);
}

CVC_API int GSNSetInfoAsInteger(void *node, int cmd, long long info)
{
  GSNode *n = asNode(node);
  int r = checkInfo(n, cmd);
  if (r < 0)
    return r;
  if ((textual & B(cmd)) || cmd == I_NAMESPACE || cmd == I_REGLENGTH || cmd == I_REGADDRESS || cmd == I_NUMENUMENTRIES ||
      (n->type == T_INTREG && (cmd == I_MIN || cmd == I_MAX || cmd == I_INCREMENT)))
    return fail(GS_ERR_ARG, "Info %d of '%s' can't be set as an integer.", cmd, n->str[I_NAME]);
  if ((cmd == I_VISIBILITY && (info < -1 || info > 2)) || (cmd == I_ACCESSMODE && (info < 0 || info > 4)) ||
      (cmd == I_IMPOSEDACCESS && info != -1 && (info < 2 || info > 4)) || (cmd == I_CACHINGMODE && (info < 0 || info > 2)) ||
      (cmd == I_NUMREP && (info < -1 || info > 4)) || (cmd == I_INCREMENT && info <= 0))
    return fail(GS_ERR_RANGE, "%lld is no valid value of info %d.", info, cmd);
  /* A value given as a number replaces a node that gave it. */
  release(n->link[cmd]);
  n->link[cmd] = NULL;
  n->num[cmd] = info;
  return GS_OK;
}

CVC_API int GSNGetInfoAsString(void *node, int cmd, char *buffer, size_t *size)
{
  GSNode *n = asNode(node);
  const char *s;
  int r = checkInfo(n, cmd);
  if (r < 0)
    return r;
  if (cmd == I_VALUE && n->type == T_ENUMENTRY)
    s = n->str[I_VALUE] ? n->str[I_VALUE] : n->str[I_NAME];
  else if (cmd == I_DISPLAYNAME)
    s = n->str[I_DISPLAYNAME] ? n->str[I_DISPLAYNAME] : n->str[I_NAME];
  else if (textual & B(cmd))
    s = n->str[cmd] ? n->str[cmd] : "";
  else
    return fail(GS_ERR_ARG, "Info %d of '%s' is no text.", cmd, n->str[I_NAME]);
  return putString(s, buffer, size);
}

CVC_API int GSNSetInfoAsString(void *node, int cmd, const char *info)
{
  GSNode *n = asNode(node);
  int r = checkInfo(n, cmd);
  if (r < 0)
    return r;
  if (!info)
    return fail(GS_ERR_ARG, "No text given.");
  if (cmd == I_NAME || !((textual & B(cmd)) || (cmd == I_VALUE && n->type == T_ENUMENTRY)))
    return fail(GS_ERR_ARG, "Info %d of '%s' can't be set as text.", cmd, n->str[I_NAME]);
  if (cmd == I_FORMULA && (r = evaluate(n, info, 0, NULL, 0)) < 0)
    return r;
  free(n->str[cmd]);
  n->str[cmd] = strdup(info);
  return GS_OK;
}

static int integerValued(GSNode *n)
{
  return (B(n->type) & (INTEGERS | B(T_BOOLEAN) | B(T_ENUMERATION))) != 0;
}

CVC_API int GSNGetInfoAsNode(void *node, int cmd, void **valueNode)
{
  GSNode *n = asNode(node);
  int r = checkInfo(n, cmd);
  if (r < 0)
    return r;
  if (!valueNode || !(linkable & B(cmd)))
    return fail(GS_ERR_ARG, "Info %d of '%s' names no node.", cmd, n->str[I_NAME]);
  *valueNode = n->link[cmd];
  if (n->link[cmd])
    ShareObject(n->link[cmd]);
  return GS_OK;
}

/* Links join nodes of one server; no node means the link is removed. */
CVC_API int GSNSetInfoAsNode(void *node, int cmd, void *valueNode)
{
  GSNode *n = asNode(node), *v = asNode(valueNode);
  int r = checkInfo(n, cmd);
  if (r < 0)
    return r;
  if (!(linkable & B(cmd)) || n->type == T_ENUMENTRY)
    return fail(GS_ERR_ARG, "Info %d of '%s' can't name a node.", cmd, n->str[I_NAME]);
  if (valueNode && !v)
    return fail(GS_ERR_ARG, "Not a node handle.");
  if (v && (!n->server || v->server != n->server))
    return fail(GS_ERR_STATE, "'%s' and '%s' are not registered with the same server.", n->str[I_NAME], v->str[I_NAME]);
  if (v && (v == n || (cmd != I_ALIAS && !integerValued(v))))
    return fail(GS_ERR_ARG, "'%s' can't give info %d of '%s'.", v->str[I_NAME], cmd, n->str[I_NAME]);
  if (v)
    ShareObject(v);
  release(n->link[cmd]);
  n->link[cmd] = v;
  return GS_OK;
}

/* ---- node values through the wrappers ---- */

CVC_API int GSNGetAsInteger(void *node, long long *value)
{
  GSNode *n = asNode(node);
  if (!n || !value)
    return fail(GS_ERR_ARG, "Not a node handle or no place for the value.");
  return nodeGetInt(n, value, 0);
}

CVC_API int GSNSetAsInteger(void *node, long long value)
{
  GSNode *n = asNode(node);
  if (!n)
    return fail(GS_ERR_ARG, "Not a node handle.");
  if (n->type == T_SWISSKNIFE)
    return fail(GS_ERR_STATE, "Swiss-knife node '%s' is computed, it can't be set.", n->str[I_NAME]);
  return nodeSetInt(n, value, 0);
}

/* The value a command writes, and the current value of what it writes to. */
static int commandValues(GSNode *n, long long *command, long long *target)
{
  int r = infoInt(n, I_ONVALUE, command, 0);
  if (r >= 0 && target)
    r = n->link[I_VALUE] ? nodeGetInt(n->link[I_VALUE], target, 1) : (*target = n->num[I_VALUE], GS_OK);
  return r;
}

/* A boolean is true when its value is its on-value; a command is done once what it wrote to
   no longer holds the command value. */
CVC_API int GSNGetAsBoolean(void *node, int *value)
{
  GSNode *n = asNode(node);
  long long v, on;
  int r;
  if (!n || !value)
    return fail(GS_ERR_ARG, "Not a node handle or no place for the value.");
  if (n->type == T_BOOLEAN) {
    if ((r = nodeGetInt(n, &v, 0)) < 0 || (r = infoInt(n, I_ONVALUE, &on, 0)) < 0)
      return r;
    *value = v == on;
    return GS_OK;
  }
  if (n->type == T_COMMAND) {
    if ((r = commandValues(n, &on, &v)) < 0)
      return r;
    *value = v != on;
    return GS_OK;
  }
  return fail(GS_ERR_ARG, "Node '%s' has no boolean value.", n->str[I_NAME]);
}

CVC_API int GSNSetAsBoolean(void *node, int value)
{
  GSNode *n = asNode(node);
  long long v;
  int r;
  if (!n)
    return fail(GS_ERR_ARG, "Not a node handle.");
  if (n->type == T_BOOLEAN) {
    if ((r = infoInt(n, value ? I_ONVALUE : I_OFFVALUE, &v, 0)) < 0)
      return r;
    return nodeSetInt(n, v, 0);
  }
  if (n->type == T_COMMAND) {
    if (!value)
      return fail(GS_ERR_ARG, "A command is executed by writing true.");
    if ((r = commandValues(n, &v, NULL)) < 0)
      return r;
    if (n->link[I_VALUE])
      return nodeSetInt(n->link[I_VALUE], v, 1);
    n->num[I_VALUE] = v;
    return GS_OK;
  }
  return fail(GS_ERR_ARG, "Node '%s' has no boolean value.", n->str[I_NAME]);
}

/* A string register's text, or the symbolic name of an enumeration's current entry. */
CVC_API int GSNGetAsString(void *node, char *buffer, size_t *size)
{
  GSNode *n = asNode(node);
  long long v;
  size_t i;
  int r;
  if (!n)
    return fail(GS_ERR_ARG, "Not a node handle.");
  if (n->type == T_STRINGREG) {
    char *s = (char *)calloc(1, (size_t)n->num[I_REGLENGTH] + 1);
    raise(&n->h, &n->events, E_READ);
    r = regAccess(n, (unsigned char *)s, 0, 0);
    if (r >= 0)
      r = putString(s, buffer, size);
    free(s);
    return r;
  }
  if (n->type == T_ENUMERATION) {
    if ((r = nodeGetInt(n, &v, 0)) < 0)
      return r;
    for (i = 0; i < n->list[L_CHILD].n; i++) {
      GSNode *e = n->list[L_CHILD].e[i].node;
      if (e->num[I_VALUE] == v)
        return putString(e->str[I_VALUE] ? e->str[I_VALUE] : e->str[I_NAME], buffer, size);
    }
    return fail(GS_ERR_NOTFOUND, "Enumeration '%s' has no entry of its value %lld.", n->str[I_NAME], v);
  }
  return fail(GS_ERR_ARG, "Node '%s' has no text value.", n->str[I_NAME]);
}

CVC_API int GSNSetAsString(void *node, const char *value)
{
  GSNode *n = asNode(node);
  size_t i;
  int r;
  if (!n || !value)
    return fail(GS_ERR_ARG, "Not a node handle or no text.");
  if (n->type == T_STRINGREG) {
    size_t len = strlen(value);
    unsigned char *b;
    if ((long long)len > n->num[I_REGLENGTH])
      return fail(GS_ERR_RANGE, "%zu characters don't fit register '%s' of %lld bytes.", len, n->str[I_NAME], n->num[I_REGLENGTH]);
    b = (unsigned char *)calloc(1, (size_t)n->num[I_REGLENGTH]);
    memcpy(b, value, len);
    r = regAccess(n, b, 1, 0);
    free(b);
    if (r >= 0)
      raise(&n->h, &n->events, E_WRITE);
    return r;
  }
  if (n->type == T_ENUMERATION) {
    for (i = 0; i < n->list[L_CHILD].n; i++) {
      GSNode *e = n->list[L_CHILD].e[i].node;
      if (!strcmp(e->str[I_VALUE] ? e->str[I_VALUE] : e->str[I_NAME], value))
        return nodeSetInt(n, e->num[I_VALUE], 0);
    }
    return fail(GS_ERR_NOTFOUND, "Enumeration '%s' has no entry '%s'.", n->str[I_NAME], value);
  }
  return fail(GS_ERR_ARG, "Node '%s' has no text value.", n->str[I_NAME]);
}

CVC_API int GSNRegisterEvent(void *node, int event, GSCallback cb, void *priv, intptr_t *id)
{
  GSNode *n = asNode(node);
  if (!n || event < E_READ || event > E_WRITE)
    return fail(GS_ERR_ARG, "Not a node handle or unknown event %d.", event);
  return addCallback(&n->events, event, cb, priv, id);
}

CVC_API int GSNUnregisterEvent(void *node, int event, intptr_t id)
{
  GSNode *n = asNode(node);
  if (!n)
    return fail(GS_ERR_ARG, "Not a node handle.");
  return removeCallback(&n->events, event, id);
}

/* ---- node lists: category children, enumeration entries, swiss-knife variables (keyed),
   selected nodes, invalidators, address nodes ---- */

static int checkList(GSNode *n, int list)
{
  static const unsigned listTypes[L_COUNT] = {
    B(T_CATEGORY) | B(T_ENUMERATION) | B(T_SWISSKNIFE), B(T_INTEGER) | B(T_INTREG) | B(T_ENUMERATION), REGISTERS, REGISTERS
  };
  if (!n)
    return fail(GS_ERR_ARG, "Not a node handle.");
  if (list < 0 || list >= L_COUNT || !(listTypes[list] & B(n->type)))
    return fail(GS_ERR_ARG, "Node '%s' has no list %d.", n->str[I_NAME], list);
  return GS_OK;
}

static int addToList(void *node, int list, const char *key, void *toAdd)
{
  GSNode *n = asNode(node), *a = asNode(toAdd);
  int entries;
  int r = checkList(n, list);
  if (r < 0)
    return r;
  if (!a)
    return fail(GS_ERR_ARG, "Not a node handle to add.");
  if (!n->server)
    return fail(GS_ERR_STATE, "'%s' is not registered with a server.", n->str[I_NAME]);
  entries = n->type == T_ENUMERATION && list == L_CHILD;
  if (entries && (a->type != T_ENUMENTRY || a->server))
    return fail(GS_ERR_ARG, "'%s' is no free enumeration entry.", a->str[I_NAME]);
  if (!entries && (a->type == T_ENUMENTRY || a->server != n->server))
    return fail(GS_ERR_STATE, "'%s' is not registered with the server of '%s'.", a->str[I_NAME], n->str[I_NAME]);
  if (a == n || (list == L_ADDRESSES && !integerValued(a)))
    return fail(GS_ERR_ARG, "'%s' can't join list %d of '%s'.", a->str[I_NAME], list, n->str[I_NAME]);
  if (listFind(&n->list[list], a, NULL, NULL) || listFind(&n->list[list], NULL, NULL, key))
    return fail(GS_ERR_STATE, "List %d of '%s' already holds '%s'.", list, n->str[I_NAME], key);
  if ((r = listAdd(&n->list[list], key, a)) >= 0 && entries)
    a->server = n->server;
  return r;
}

CVC_API int GSNAddNode(void *node, int list, void *toAdd)
{
  GSNode *a = asNode(toAdd);
  return addToList(node, list, a ? a->str[I_NAME] : "", toAdd);
}

CVC_API int GSNAddNodeEx(void *node, int list, const char *key, void *toAdd)
{
  if (!validName(key))
    return fail(GS_ERR_ARG, "'%s' is no valid key.", key ? key : "(null)");
  return addToList(node, list, key, toAdd);
}

CVC_API int GSNRemoveNode(void *node, int list, void *toRemove)
{
  GSNode *n = asNode(node);
  Entry *e;
  int r = checkList(n, list);
  if (r < 0)
    return r;
  if (!(e = listFind(&n->list[list], asNode(toRemove), NULL, NULL)))
    return fail(GS_ERR_NOTFOUND, "List %d of '%s' doesn't hold that node.", list, n->str[I_NAME]);
  listRemove(&n->list[list], e);
  return GS_OK;
}

CVC_API int GSNRemoveNodeEx(void *node, int list, const char *key)
{
  GSNode *n = asNode(node);
  Entry *e;
  int r = checkList(n, list);
  if (r < 0)
    return r;
  if (!key || !(e = listFind(&n->list[list], NULL, NULL, key)))
    return fail(GS_ERR_NOTFOUND, "List %d of '%s' has no key '%s'.", list, n->str[I_NAME], key ? key : "(null)");
  listRemove(&n->list[list], e);
  return GS_OK;
}

/* The member of that name, with a reference for the caller. */
CVC_API int GSNGetNode(void *node, int list, const char *name, void **child)
{
  GSNode *n = asNode(node);
  Entry *e;
  int r = checkList(n, list);
  if (r < 0)
    return r;
  if (!child || !name || !(e = listFind(&n->list[list], NULL, name, NULL)))
    return fail(GS_ERR_NOTFOUND, "List %d of '%s' has no node '%s'.", list, n->str[I_NAME], name ? name : "(null)");
  ShareObject(e->node);
  *child = e->node;
  return GS_OK;
}

CVC_API int GSNListCount(void *node, int list, size_t *count)
{
  GSNode *n = asNode(node);
  int r = checkList(n, list);
  if (r < 0)
    return r;
  if (!count)
    return fail(GS_ERR_ARG, "No place for the count.");
  *count = n->list[list].n;
  return GS_OK;
}

static Entry *listAt(void *node, int list, size_t index)
{
  GSNode *n = asNode(node);
  if (checkList(n, list) < 0)
    return NULL;
  if (index >= n->list[list].n) {
    fail(GS_ERR_RANGE, "List %d of '%s' has no index %zu.", list, n->str[I_NAME], index);
    return NULL;
  }
  return &n->list[list].e[index];
}

CVC_API int GSNList(void *node, int list, size_t index, char *buffer, size_t *size)
{
  Entry *e = listAt(node, list, index);
  return e ? putString(e->node->str[I_NAME], buffer, size) : (asNode(node) ? GS_ERR_RANGE : GS_ERR_ARG);
}

CVC_API int GSNListEx(void *node, int list, size_t index, char *nameBuffer, size_t *nameSize, char *keyBuffer, size_t *keySize)
{
  Entry *e = listAt(node, list, index);
  int r;
  if (!e)
    return asNode(node) ? GS_ERR_RANGE : GS_ERR_ARG;
  r = putString(e->node->str[I_NAME], nameBuffer, nameSize);
  return r < 0 ? r : putString(e->key, keyBuffer, keySize);
}

/* ---- the server ---- */

static GSServer *asServer(void *p)
{
  return (GSServer *)cvcCast(p, TAG_SERVER);
}

static void destroyServer(void *self)
{
  GSServer *s = (GSServer *)self;
  size_t i;
  int j;
  if (s->sock >= 0)
    close(s->sock);
  release(s->image);
  /* Lists and links between the nodes are dropped first, so no loop of references outlives the server. */
  for (i = 0; i < s->nodes.n; i++) {
    GSNode *n = s->nodes.e[i].node;
    n->server = NULL;
    for (j = 0; j < L_COUNT; j++)
      listClear(&n->list[j]);
    for (j = 0; j < I_COUNT; j++) {
      release(n->link[j]);
      n->link[j] = NULL;
    }
  }
  listClear(&s->nodes);
  free(s->nodes.e);
  release(s->width);
  release(s->height);
  release(s->pixelFormat);
  release(s->payloadSize);
  free(s->events.c);
  free(s->userVersion);
  while (s->pages) {
    Page *p = s->pages;
    s->pages = p->next;
    free(p);
  }
}

/* Both driver types send through the UDP socket here. */
CVC_API int GSDriverTypePresent(int type)
{
  return type == 0 || type == 1;
}

CVC_API int GSAddNode(void *server, void *node);

/* A standard node in the table (the table holds it), listed under parent when one is given. */
static GSNode *standard(GSServer *s, GSNode *n, GSNode *parent, long long access)
{
  n->num[I_NAMESPACE] = 0;
  n->num[I_ACCESSMODE] = access;
  GSAddNode(s, n);
  if (parent)
    listAdd(&parent->list[L_CHILD], n->str[I_NAME], n);
  release(n);
  return n;
}

/* Pixel formats of the images a server can describe (GigE Vision codes). */
static const struct { const char *name; int planes, dataType; long long code; } formats[] = {
  { "Mono8", 1, CVC_DT_8U, 0x01080001 }, { "Mono16", 1, CVC_DT_16U, 0x01100007 }, { "RGB8", 3, CVC_DT_8U, 0x02180014 }
};

/* A new server has the standard nodes of its image: Width, Height, PixelFormat and PayloadSize
   (which the other three invalidate) under the category Root. */
static void standardNodes(GSServer *s)
{
  GSNode *root = standard(s, newNode("Root", 0, T_CATEGORY), NULL, 2);
  size_t i;
  s->width = standard(s, newRegister("Width", 0, T_INTREG, 0xA000, 4), root, 2);
  s->height = standard(s, newRegister("Height", 0, T_INTREG, 0xA004, 4), root, 2);
  s->pixelFormat = standard(s, newNode("PixelFormat", 0, T_ENUMERATION), root, 2);
  s->payloadSize = standard(s, newRegister("PayloadSize", 0, T_INTREG, 0xA008, 4), root, 2);
  for (i = 0; i < sizeof formats / sizeof formats[0]; i++) {
    char name[64];
    GSNode *e;
    snprintf(name, sizeof name, "EnumEntry_PixelFormat_%s", formats[i].name);
    e = newNode(name, 0, T_ENUMENTRY);
    e->str[I_VALUE] = strdup(formats[i].name);
    e->num[I_VALUE] = formats[i].code;
    addToList(s->pixelFormat, L_CHILD, name, e);
    release(e);
  }
  s->pixelFormat->num[I_VALUE] = formats[0].code;
  ShareObject(s->width);
  ShareObject(s->height);
  ShareObject(s->pixelFormat);
  ShareObject(s->payloadSize);
  listAdd(&s->payloadSize->list[L_INVALIDATOR], "Width", s->width);
  listAdd(&s->payloadSize->list[L_INVALIDATOR], "Height", s->height);
  listAdd(&s->payloadSize->list[L_INVALIDATOR], "PixelFormat", s->pixelFormat);
}

CVC_API void *CreateGevServerEx(int type)
{
  GSServer *s;
  if (!GSDriverTypePresent(type)) {
    fail(GS_ERR_ARG, "Unknown driver type %d.", type);
    return NULL;
  }
  s = (GSServer *)cvcNew(sizeof(GSServer), TAG_SERVER, destroyServer);
  s->driver = type;
  s->sock = -1;
  s->acqMode = ACQ_AUTOMATIC;
  s->version[0] = 1;
  s->userVersion = strdup("");
  s->regNext = 0x10000;
  standardNodes(s);
  return s;
}

CVC_API void *CreateGevServer(void)
{
  return CreateGevServerEx(0);
}

#define SERVER(var, handle) GSServer *var = asServer(handle); if (!var) return fail(GS_ERR_ARG, "Not a server handle.")

CVC_API int GSDriverType(void *server, int *type)
{
  SERVER(s, server);
  if (!type)
    return fail(GS_ERR_ARG, "No place for the type.");
  *type = s->driver;
  return GS_OK;
}

CVC_API int GSRegisterEvent(void *server, int event, GSCallback cb, void *priv, intptr_t *id)
{
  SERVER(s, server);
  if (event < E_CONNECTED || event > E_IMAGESNAPPED)
    return fail(GS_ERR_ARG, "Unknown event %d.", event);
  return addCallback(&s->events, event, cb, priv, id);
}

CVC_API int GSGetInfoAsInteger(void *server, int cmd, long long *info)
{
  SERVER(s, server);
  if (cmd < SI_XMLMAJOR || cmd > SI_XMLSUBMINOR || !info)
    return fail(GS_ERR_ARG, "Server info %d is no integer.", cmd);
  *info = s->version[cmd];
  return GS_OK;
}

CVC_API int GSSetInfoAsInteger(void *server, int cmd, long long info)
{
  SERVER(s, server);
  if (cmd < SI_XMLMAJOR || cmd > SI_XMLSUBMINOR)
    return fail(GS_ERR_ARG, "Server info %d is no integer.", cmd);
  if (info < 0)
    return fail(GS_ERR_RANGE, "A version number can't be negative (%lld).", info);
  s->version[cmd] = info;
  return GS_OK;
}

CVC_API int GSGetInfoAsString(void *server, int cmd, char *buffer, size_t *size)
{
  SERVER(s, server);
  if (cmd != SI_USERVERSION)
    return fail(GS_ERR_ARG, "Server info %d is no text.", cmd);
  return putString(s->userVersion, buffer, size);
}

CVC_API int GSSetInfoAsString(void *server, int cmd, const char *info)
{
  SERVER(s, server);
  if (cmd != SI_USERVERSION || !info)
    return fail(GS_ERR_ARG, "Server info %d is no text, or no text given.", cmd);
  free(s->userVersion);
  s->userVersion = strdup(info);
  return GS_OK;
}

CVC_API int GSSetAcquisitionMode(void *server, int mode)
{
  SERVER(s, server);
  if (mode != ACQ_AUTOMATIC && mode != ACQ_MANUAL)
    return fail(GS_ERR_ARG, "Unknown acquisition mode %d.", mode);
  if (s->sock >= 0)
    return fail(GS_ERR_STATE, "The server is running.");
  s->acqMode = mode;
  return GS_OK;
}

CVC_API int GSGetAcquisitionMode(void *server, int *mode)
{
  SERVER(s, server);
  if (!mode)
    return fail(GS_ERR_ARG, "No place for the mode.");
  *mode = s->acqMode;
  return GS_OK;
}

/* The server keeps a reference to its image; the getter lends it. */
CVC_API int GSSetImage(void *server, void *image)
{
  CVCImage *img = cvcImage(image);
  size_t i;
  SERVER(s, server);
  if (!img)
    return fail(GS_ERR_ARG, "Not an image handle.");
  if (s->sock >= 0)
    return fail(GS_ERR_STATE, "The server is running.");
  for (i = 0; i < sizeof formats / sizeof formats[0]; i++)
    if (formats[i].planes == img->planes && formats[i].dataType == img->dataType)
      break;
  if (i == sizeof formats / sizeof formats[0])
    return fail(GS_ERR_ARG, "No pixel format for %d planes of data type %d.", img->planes, img->dataType);
  /* The standard nodes describe the image (a node the user took out of the table is left be). */
  nodeSetInt(s->width, img->width, 0);
  nodeSetInt(s->height, img->height, 0);
  nodeSetInt(s->pixelFormat, formats[i].code, 0);
  nodeSetInt(s->payloadSize, (long long)img->width * img->height * img->planes * cvcBytesPerValue(img->dataType), 0);
  ShareObject(image);
  release(s->image);
  s->image = (CVCObj *)image;
  return GS_OK;
}

CVC_API int GSGetImage(void *server, void **image)
{
  SERVER(s, server);
  if (!image)
    return fail(GS_ERR_ARG, "No place for the image.");
  *image = s->image;
  return GS_OK;
}

/* Addresses are IPv4 numbers in host order (a.b.c.d is a << 24 | b << 16 | c << 8 | d); 0 (any) is
   refused, since a device server answers on one interface. */
CVC_API int GSStartIPv4Ex(void *server, int ipV4, unsigned short port)
{
  struct sockaddr_in a;
  SERVER(s, server);
  if (s->sock >= 0)
    return fail(GS_ERR_STATE, "The server is already running.");
  if (!ipV4)
    return fail(GS_ERR_ARG, "A device server answers on one interface: no address given.");
  s->sock = socket(AF_INET, SOCK_DGRAM, 0);
  if (s->sock < 0)
    return fail(GS_ERR_SOCKET, "socket: %s", strerror(errno));
  memset(&a, 0, sizeof a);
  a.sin_family = AF_INET;
  a.sin_addr.s_addr = htonl((uint32_t)ipV4);
  a.sin_port = htons(port);
  if (bind(s->sock, (struct sockaddr *)&a, sizeof a) < 0) {
    int r = fail(GS_ERR_SOCKET, "bind: %s", strerror(errno));
    close(s->sock);
    s->sock = -1;
    return r;
  }
  return GS_OK;
}

/* Without a port the system gives a free one. */
CVC_API int GSStartIPv4(void *server, int ipV4)
{
  return GSStartIPv4Ex(server, ipV4, 0);
}

static void localEndpoint(GSServer *s, unsigned *ip, unsigned short *port)
{
  struct sockaddr_in a;
  socklen_t len = sizeof a;
  *ip = 0;
  *port = 0;
  if (s->sock >= 0 && getsockname(s->sock, (struct sockaddr *)&a, &len) == 0) {
    *ip = ntohl(a.sin_addr.s_addr);
    *port = ntohs(a.sin_port);
  }
}

CVC_API int GSGetLocalIPv4(void *server, int *ipV4, unsigned short *port)
{
  unsigned ip;
  SERVER(s, server);
  if (!ipV4 || !port)
    return fail(GS_ERR_ARG, "No place for the endpoint.");
  localEndpoint(s, &ip, port);
  *ipV4 = (int)ip;
  return GS_OK;
}

CVC_API int GSGetRemoteIPv4(void *server, int *ipV4, unsigned short *port)
{
  SERVER(s, server);
  if (!ipV4 || !port)
    return fail(GS_ERR_ARG, "No place for the endpoint.");
  *ipV4 = s->connected ? (int)s->remoteIp : 0;
  *port = s->connected ? s->remotePort : 0;
  return GS_OK;
}

static void endAcquisition(GSServer *s)
{
  if (s->acquiring) {
    s->acquiring = 0;
    raise(&s->h, &s->events, E_ACQSTOP);
  }
}

static void disconnect(GSServer *s)
{
  endAcquisition(s);
  if (s->connected) {
    s->connected = 0;
    s->remoteIp = 0;
    s->remotePort = 0;
    raise(&s->h, &s->events, E_DISCONNECTED);
  }
}

/* Stopping ends a client's acquisition and connection first. */
CVC_API int GSStop(void *server)
{
  SERVER(s, server);
  if (s->sock < 0)
    return fail(GS_ERR_STATE, "The server is not running.");
  disconnect(s);
  close(s->sock);
  s->sock = -1;
  return GS_OK;
}

/* An image goes to the client as datagrams: a header of six big-endian 32-bit numbers (block id,
   byte offset of the payload, width, height, planes, data type), then up to 1400 bytes of the
   pixels, plane after plane, line after line. */
#define PAYLOAD 1400
static int sendImage(GSServer *s, void *image)
{
  CVCImage *img = cvcImage(image);
  struct sockaddr_in to;
  unsigned char *data, packet[24 + PAYLOAD];
  size_t bpv, total, off = 0, size;
  uint32_t head[6];
  int p, x, y, i;
  if (!img)
    return fail(GS_ERR_ARG, "Not an image handle.");
  if (s->sock < 0 || !s->connected || !s->acquiring)
    return fail(GS_ERR_STATE, "No client has started an acquisition.");
  if (s->acqMode != ACQ_MANUAL)
    return fail(GS_ERR_STATE, "Images are sent on demand only in manual acquisition mode.");
  bpv = (size_t)cvcBytesPerValue(img->dataType);
  total = (size_t)img->planes * (size_t)img->width * (size_t)img->height * bpv;
  data = (unsigned char *)malloc(total);
  for (p = 0; p < img->planes; p++)
    for (y = 0; y < img->height; y++)
      for (x = 0; x < img->width; x++, off += bpv)
        memcpy(data + off, img->plane[p].base + x * img->plane[p].xInc + y * img->plane[p].yInc, bpv);
  memset(&to, 0, sizeof to);
  to.sin_family = AF_INET;
  to.sin_addr.s_addr = htonl(s->remoteIp);
  to.sin_port = htons(s->remotePort);
  s->blockId++;
  for (off = 0; off < total || off == 0; off += size) {
    size = total - off < PAYLOAD ? total - off : PAYLOAD;
    head[0] = s->blockId;
    head[1] = (uint32_t)off;
    head[2] = (uint32_t)img->width;
    head[3] = (uint32_t)img->height;
    head[4] = (uint32_t)img->planes;
    head[5] = (uint32_t)img->dataType;
    for (i = 0; i < 6; i++)
      head[i] = htonl(head[i]);
    memcpy(packet, head, sizeof head);
    memcpy(packet + sizeof head, data + off, size);
    if (sendto(s->sock, packet, sizeof head + size, 0, (struct sockaddr *)&to, sizeof to) < 0) {
      free(data);
      return fail(GS_ERR_SOCKET, "sendto: %s", strerror(errno));
    }
    if (size == 0)
      break;
  }
  free(data);
  raise(&s->h, &s->events, E_IMAGESNAPPED);
  return GS_OK;
}

CVC_API int GSSendCurrentImage(void *server)
{
  SERVER(s, server);
  if (!s->image)
    return fail(GS_ERR_STATE, "The server has no image.");
  return sendImage(s, s->image);
}

CVC_API int GSSendImage(void *server, void *image)
{
  SERVER(s, server);
  return sendImage(s, image);
}

/* ---- the server's node table ---- */

CVC_API int GSAddNode(void *server, void *node)
{
  GSNode *n = asNode(node);
  int r;
  SERVER(s, server);
  if (!n)
    return fail(GS_ERR_ARG, "Not a node handle.");
  if (n->server)
    return fail(GS_ERR_STATE, "'%s' is already registered.", n->str[I_NAME]);
  if (listFind(&s->nodes, NULL, n->str[I_NAME], NULL))
    return fail(GS_ERR_STATE, "The server already has a node '%s'.", n->str[I_NAME]);
  if ((r = listAdd(&s->nodes, n->str[I_NAME], n)) < 0)
    return r;
  n->server = s;
  if ((B(n->type) & REGISTERS) && n->num[I_REGADDRESS] < 0) {
    n->num[I_REGADDRESS] = s->regNext;
    s->regNext += (n->num[I_REGLENGTH] + 3) & ~3LL;
  }
  return GS_OK;
}

CVC_API int GSRemoveNode(void *server, void *node)
{
  Entry *e;
  SERVER(s, server);
  if (!(e = listFind(&s->nodes, asNode(node), NULL, NULL)))
    return fail(GS_ERR_NOTFOUND, "The node is not registered with this server.");
  e->node->server = NULL;
  listRemove(&s->nodes, e);
  return GS_OK;
}

CVC_API int GSGetNode(void *server, const char *name, void **node)
{
  Entry *e;
  SERVER(s, server);
  if (!node || !name || !(e = listFind(&s->nodes, NULL, name, NULL)))
    return fail(GS_ERR_NOTFOUND, "The server has no node '%s'.", name ? name : "(null)");
  ShareObject(e->node);
  *node = e->node;
  return GS_OK;
}

CVC_API int GSNodeCount(void *server, size_t *count)
{
  SERVER(s, server);
  if (!count)
    return fail(GS_ERR_ARG, "No place for the count.");
  *count = s->nodes.n;
  return GS_OK;
}

CVC_API int GSNodeList(void *server, size_t index, char *buffer, size_t *size)
{
  SERVER(s, server);
  if (index >= s->nodes.n)
    return fail(GS_ERR_RANGE, "The server has no node at index %zu.", index);
  return putString(s->nodes.e[index].node->str[I_NAME], buffer, size);
}

/* ---- the machine's IPv4 interfaces ---- */

static void destroyIfList(void *self)
{
  free(((IfList *)self)->items);
}

CVC_API void *CreateInterfaceList(void)
{
  struct ifaddrs *all, *a, *b;
  IfList *l;
  size_t n = 0;
  if (getifaddrs(&all) < 0) {
    fail(GS_ERR_SOCKET, "getifaddrs: %s", strerror(errno));
    return NULL;
  }
  for (a = all; a; a = a->ifa_next)
    if (a->ifa_addr && a->ifa_addr->sa_family == AF_INET)
      n++;
  l = (IfList *)cvcNew(sizeof(IfList), TAG_IFLIST, destroyIfList);
  l->items = (Interface *)calloc(n ? n : 1, sizeof(Interface));
  for (a = all; a; a = a->ifa_next) {
    Interface *it;
    if (!a->ifa_addr || a->ifa_addr->sa_family != AF_INET)
      continue;
    it = &l->items[l->n++];
    it->ip = ntohl(((struct sockaddr_in *)a->ifa_addr)->sin_addr.s_addr);
    it->mask = a->ifa_netmask ? ntohl(((struct sockaddr_in *)a->ifa_netmask)->sin_addr.s_addr) : 0;
    for (b = all; b; b = b->ifa_next)
      if (b->ifa_addr && b->ifa_addr->sa_family == AF_PACKET && !strcmp(a->ifa_name, b->ifa_name)) {
        struct sockaddr_ll *ll = (struct sockaddr_ll *)b->ifa_addr;
        memcpy(it->mac, ll->sll_addr, ll->sll_halen < 6 ? ll->sll_halen : 6);
        break;
      }
  }
  freeifaddrs(all);
  return l;
}

CVC_API size_t ILCount(void *list)
{
  IfList *l = (IfList *)cvcCast(list, TAG_IFLIST);
  return l ? l->n : 0;
}

static Interface *ifAt(void *list, size_t index)
{
  IfList *l = (IfList *)cvcCast(list, TAG_IFLIST);
  if (!l || index >= l->n) {
    fail(GS_ERR_ARG, "Not an interface list or no interface %zu.", index);
    return NULL;
  }
  return &l->items[index];
}

CVC_API int ILIPv4Address(void *list, size_t index, int *ip)
{
  Interface *it = ifAt(list, index);
  if (!it || !ip)
    return GS_ERR_ARG;
  *ip = (int)it->ip;
  return GS_OK;
}

CVC_API int ILIPv4SubnetMask(void *list, size_t index, int *mask)
{
  Interface *it = ifAt(list, index);
  if (!it || !mask)
    return GS_ERR_ARG;
  *mask = (int)it->mask;
  return GS_OK;
}

CVC_API int ILMACAddress(void *list, size_t index, unsigned char *mac)
{
  Interface *it = ifAt(list, index);
  if (!it || !mac)
    return GS_ERR_ARG;
  memcpy(mac, it->mac, 6);
  return GS_OK;
}

/* ---- the host's part: a remote client on this machine ----
   action 0 connects from the given UDP port on the server's address, 1 disconnects, 2 starts the
   acquisition, 3 stops it; the server's events are raised on the caller's thread. */
CVC_API int GSHostClient(void *server, int action, unsigned short port)
{
  unsigned short localPort;
  SERVER(s, server);
  switch (action) {
  case 0:
    if (s->sock < 0 || s->connected || !port)
      return fail(GS_ERR_STATE, "The server is not running, has a client, or no port was given.");
    localEndpoint(s, &s->remoteIp, &localPort);
    s->remotePort = port;
    s->connected = 1;
    raise(&s->h, &s->events, E_CONNECTED);
    return GS_OK;
  case 1:
    if (!s->connected)
      return fail(GS_ERR_STATE, "No client is connected.");
    disconnect(s);
    return GS_OK;
  case 2:
    if (!s->connected || s->acquiring)
      return fail(GS_ERR_STATE, "No client is connected, or the acquisition runs.");
    s->acquiring = 1;
    raise(&s->h, &s->events, E_ACQSTART);
    return GS_OK;
  case 3:
    if (!s->acquiring)
      return fail(GS_ERR_STATE, "No acquisition runs.");
    endAcquisition(s);
    return GS_OK;
  }
  return fail(GS_ERR_ARG, "Unknown client action %d.", action);
}

/* Stand-in for Windows' COM library (ole32) under Mono, which has no COM and aborts when a COM object
   can't be created: every object made here answers no interface, so the cast to a Script Host
   interface fails as it does where the class isn't registered. */
typedef struct { void **vtbl; } Unknown;

static int QueryInterface(Unknown *self, const void *iid, void **result) { *result = 0; return (int)0x80004002; /* E_NOINTERFACE */ }
static unsigned AddRef(Unknown *self) { return 1; }
static unsigned Release(Unknown *self) { return 1; }

static void *vtable[] = { (void *)QueryInterface, (void *)AddRef, (void *)Release };
static Unknown object = { vtable };

int CoCreateInstance(const void *clsid, void *outer, unsigned context, const void *iid, void **result)
{
    *result = &object;
    return 0;
}

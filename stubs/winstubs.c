/*
 * Stand-ins for the Windows-only native DLLs the console calls.
 * Built once into one shared library; stubs/build.sh links it under each
 * DLL name (libDcUsbEncodex1.so, libdcTrial.so, libuser32.so, ...) beside the exe,
 * so Mono loads one copy and every name shares its state.
 *
 * DcUsbEncodex1.dll  the maker's string cipher, which can't be had: DeString copies
 *                    the source bytes unchanged, so ServerConfig.ini holds plain values.
 * dcTrial.dll        the trial-period library. The trial check stays in force: this
 *                    stand-in always refuses (IsPermitD false).
 * user32.dll         the Windows window manager: the calls do nothing here.
 *
 * The USB drives and their driver DLLs are a device, so they are a plain stand-in that
 * keeps state: the attached drives are lines of the text file named by the environment
 * variable USB_DRIVES_FILE, read on each call and written back on each change:
 *
 *   letter|kind|vendor|product|serial|realMB|volumeMB|policy|permission|access
 *
 * kind is "removable" or "fixed"; serial may be empty; volumeMB is the normal area the
 * volume shows (realMB while there is no secure area); policy and permission are the last
 * ones CreateSafeDiskProcess, SetPolicy and SetPermission stored (-1: none yet); access
 * is the last one SetLabelAccessD stored (0 forbid, 1 read-only, 2 read/write).
 *
 * Kernel32             GetDriveType and GetDiskFreeSpaceEx from that file; LoadLibrary,
 *                      GetProcAddress, FreeLibrary through dlopen; OutputDebugString to stderr.
 * IUsbOpt.dll          GetUSerialD, SetLabelAccessD, FreshLabelD.
 * damtdisk.dll         GetURealSizeD.
 * CreateSafeDiskProcess.dll  CreateSafeDiskProcess, SetPolicy, SetPermission.
 */
#define _GNU_SOURCE
#include <ctype.h>
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* ---- DcUsbEncodex1.dll ---------------------------------------------------- */

/* Called as DeString(source, sourceLen, dest[255], key): copies source into dest. */
int DeString(const unsigned char *src, int srcLen, unsigned char *dest, const unsigned char *key)
{
    (void)key;
    if (srcLen > 255)
        srcLen = 255;
    memcpy(dest, src, srcLen);
    return 1;
}

/* ---- dcTrial.dll ------------------------------------------------------------ */

static int trial_clients = 0;

int IsPermitD(void) { return 0; }
int ValidTimeD(void) { return 1; }
int GetRegDateD(int *nDay, int *dwRegTime) { (void)nDay; (void)dwRegTime; return 0; }
int GetDaysUsedD(void) { return 0; }
int SetCurDateD(void) { return 1; }
int SetTrialClientsD(int nClients) { trial_clients = nClients; return 1; }
int GetTrialClientsD(int *nClients) { *nClients = trial_clients; return 1; }

/* ---- user32.dll --------------------------------------------------------------- */

int InvalidateRect(void *hwnd, void *rect, int erase) { (void)hwnd; (void)rect; (void)erase; return 1; }
int ReleaseCapture(void) { return 1; }
int SendMessage(void *hwnd, int msg, int wParam, void *lParam) { (void)hwnd; (void)msg; (void)wParam; (void)lParam; return 1; }

/* ---- the attached drives ------------------------------------------------------ */

#define MB (1024LL * 1024LL)

struct drive {
    char letter;
    char kind[16], vendor[64], product[64], serial[128];
    long long real_mb, volume_mb;
    int policy, permission, access;
};

static struct drive drives[26];
static int drive_count;

static char *field(char **rest)
{
    char *f = strsep(rest, "|");
    return f ? f : "";
}

static void load(void)
{
    const char *path = getenv("USB_DRIVES_FILE");
    FILE *fp = path ? fopen(path, "r") : NULL;
    char line[512];
    drive_count = 0;
    if (!fp)
        return;
    while (drive_count < 26 && fgets(line, sizeof line, fp)) {
        char *rest = line;
        struct drive *d = &drives[drive_count];
        line[strcspn(line, "\r\n")] = 0;
        if (line[0] == '#' || line[0] == 0)
            continue;
        d->letter = toupper((unsigned char)field(&rest)[0]);
        snprintf(d->kind, sizeof d->kind, "%s", field(&rest));
        snprintf(d->vendor, sizeof d->vendor, "%s", field(&rest));
        snprintf(d->product, sizeof d->product, "%s", field(&rest));
        snprintf(d->serial, sizeof d->serial, "%s", field(&rest));
        d->real_mb = atoll(field(&rest));
        d->volume_mb = atoll(field(&rest));
        d->policy = atoi(field(&rest));
        d->permission = atoi(field(&rest));
        d->access = atoi(field(&rest));
        drive_count++;
    }
    fclose(fp);
}

static void save(void)
{
    FILE *fp = fopen(getenv("USB_DRIVES_FILE"), "w");
    if (!fp)
        return;
    fprintf(fp, "# letter|kind|vendor|product|serial|realMB|volumeMB|policy|permission|access\n");
    for (int i = 0; i < drive_count; i++) {
        struct drive *d = &drives[i];
        fprintf(fp, "%c|%s|%s|%s|%s|%lld|%lld|%d|%d|%d\n", d->letter, d->kind, d->vendor, d->product,
                d->serial, d->real_mb, d->volume_mb, d->policy, d->permission, d->access);
    }
    fclose(fp);
}

/* The attached drive with this letter, freshly read from the file, or NULL. */
static struct drive *find(int letter)
{
    load();
    for (int i = 0; i < drive_count; i++)
        if (drives[i].letter == toupper(letter))
            return &drives[i];
    return NULL;
}

/* ---- Kernel32 ------------------------------------------------------------------- */

#define DRIVE_NO_ROOT_DIR 1
#define DRIVE_REMOVABLE 2
#define DRIVE_FIXED 3

unsigned int GetDriveType(const char *root)
{
    struct drive *d = root ? find((unsigned char)root[0]) : NULL;
    if (!d)
        return DRIVE_NO_ROOT_DIR;
    return strcmp(d->kind, "fixed") == 0 ? DRIVE_FIXED : DRIVE_REMOVABLE;
}

int GetDiskFreeSpaceEx(const char *root, unsigned long long *freeToCaller, unsigned long long *total,
                       unsigned long long *totalFree)
{
    struct drive *d = root ? find((unsigned char)root[0]) : NULL;
    if (!d)
        return 0;
    *total = d->volume_mb * MB;
    *freeToCaller = *totalFree = *total;
    return 1;
}

/* "CreateSafeDiskProcess.dll" is loaded as libCreateSafeDiskProcess.so from this library's folder. */
void *LoadLibrary(const char *name)
{
    Dl_info self;
    char base[256], path[4096];
    const char *slash = strrchr(name, '\\');
    snprintf(base, sizeof base, "%s", slash ? slash + 1 : name);
    char *dot = strrchr(base, '.');
    if (dot && strcasecmp(dot, ".dll") == 0)
        *dot = 0;
    dladdr((void *)LoadLibrary, &self);
    snprintf(path, sizeof path, "%s", self.dli_fname);
    char *dir = strrchr(path, '/');
    snprintf(dir ? dir + 1 : path, sizeof path - (dir ? dir + 1 - path : 0), "lib%s.so", base);
    return dlopen(path, RTLD_NOW);
}

void *GetProcAddress(void *module, const char *name) { return module ? dlsym(module, name) : NULL; }
int FreeLibrary(void *module) { return module && dlclose(module) == 0; }
void OutputDebugString(const char *msg) { fprintf(stderr, "%s\n", msg); }

/* ---- IUsbOpt.dll, damtdisk.dll ----------------------------------------------------- */

/* "vendor*product*serial", or "" when the drive is not attached or has no serial. */
char *GetUSerialD(unsigned char letter)
{
    struct drive *d = find(letter);
    char *s = malloc(320);
    s[0] = 0;
    if (d && d->serial[0])
        snprintf(s, 320, "%s*%s*%s", d->vendor, d->product, d->serial);
    return s;
}

int SetLabelAccessD(unsigned char letter, int access)
{
    struct drive *d = find(letter);
    if (!d)
        return 0;
    d->access = access;
    save();
    return 1;
}

void FreshLabelD(unsigned char letter) { (void)letter; }

long long GetURealSizeD(unsigned char letter)
{
    struct drive *d = find(letter);
    return d ? d->real_mb * MB : 0;
}

/* ---- CreateSafeDiskProcess.dll ------------------------------------------------------ */

/* Splits the drive: the volume keeps normalMB (-1: the whole drive, no secure area).
   Returns 0, or 1 when the letter is no attached drive. */
int CreateSafeDiskProcess(unsigned char letter, long long normalMB, int policy, int permission)
{
    struct drive *d = find(letter);
    if (!d)
        return 1;
    d->volume_mb = normalMB < 0 ? d->real_mb : normalMB;
    d->policy = policy;
    d->permission = permission;
    save();
    return 0;
}

int SetPolicy(unsigned char letter, int policy)
{
    struct drive *d = find(letter);
    if (!d)
        return 0;
    d->policy = policy;
    save();
    return 1;
}

int SetPermission(unsigned char letter, int permission)
{
    struct drive *d = find(letter);
    if (!d)
        return 0;
    d->permission = permission;
    save();
    return 1;
}

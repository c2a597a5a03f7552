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
 */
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

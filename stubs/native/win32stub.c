/*
 * Stand-in for the few kernel32.dll and advapi32.dll functions MarinePlotter declares by DllImport
 * (ClassNativeMethods, FormGpsClock.NativeMethods, and NativeMethods for ClassSetTimeAdjust).
 * Mono maps those DLL names to this library with <dllmap> in the app's config; the app's build
 * compiles it with cc for the machine it builds on.
 *
 * The clock is only read here, never set: SetSystemTime and SetSystemTimeAdjustment refuse
 * (return 0, last error ERROR_PRIVILEGE_NOT_HELD), as Windows does for a user without the
 * system-time privilege, and AdjustTokenPrivileges reports that privilege as not assigned.
 */
#include <errno.h>
#include <stdint.h>
#include <string.h>
#include <sys/timex.h>
#include <time.h>

typedef int32_t BOOL;
typedef uint32_t DWORD;
typedef uint16_t WORD;
typedef void *HANDLE;

#define ERROR_INVALID_HANDLE      6
#define ERROR_NOT_ALL_ASSIGNED    1300
#define ERROR_NO_SUCH_PRIVILEGE   1313
#define ERROR_PRIVILEGE_NOT_HELD  1314

#define ES_CONTINUOUS             0x80000000u
#define SE_SYSTEMTIME_PRIVILEGE   12

typedef struct {
    WORD wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
} SYSTEMTIME;

typedef struct {
    DWORD LowPart;
    int32_t HighPart;
} LUID;

static __thread DWORD last_error;
static DWORD execution_state = ES_CONTINUOUS;
static int token;    /* its address is the one token handle handed out */

static void set_last_error(DWORD error)
{
    last_error = error;
}

DWORD GetLastError(void)
{
    return last_error;
}

/* There is no sleep to hold off here; the state is kept so the previous one can be returned,
 * and as on Windows only a call with ES_CONTINUOUS changes the lasting state. */
DWORD SetThreadExecutionState(DWORD flags)
{
    DWORD previous = execution_state;
    if (flags & ES_CONTINUOUS)
        execution_state = flags;
    return previous;
}

void GetSystemTime(SYSTEMTIME *st)
{
    struct timespec now;
    struct tm utc;
    clock_gettime(CLOCK_REALTIME, &now);
    gmtime_r(&now.tv_sec, &utc);
    st->wYear = (WORD)(utc.tm_year + 1900);
    st->wMonth = (WORD)(utc.tm_mon + 1);
    st->wDayOfWeek = (WORD)utc.tm_wday;
    st->wDay = (WORD)utc.tm_mday;
    st->wHour = (WORD)utc.tm_hour;
    st->wMinute = (WORD)utc.tm_min;
    st->wSecond = (WORD)utc.tm_sec;
    st->wMilliseconds = (WORD)(now.tv_nsec / 1000000);
}

DWORD SetSystemTime(const SYSTEMTIME *st)
{
    (void)st;
    set_last_error(ERROR_PRIVILEGE_NOT_HELD);
    errno = EPERM;
    return 0;
}

/* From the kernel clock (read only): the increment is one tick in 100 ns units, the adjustment
 * that tick scaled by the kernel's frequency correction (freq is in ppm with 16 fraction bits).
 * With no correction in force the adjustment counts as disabled. */
BOOL GetSystemTimeAdjustment(DWORD *adjustment, DWORD *increment, BOOL *disabled)
{
    struct timex tx;
    memset(&tx, 0, sizeof tx);
    if (adjtimex(&tx) == -1) {
        set_last_error((DWORD)errno);
        return 0;
    }
    *increment = (DWORD)(tx.tick * 10);
    *adjustment = (DWORD)(*increment + (double)*increment * tx.freq / 65536.0 / 1e6 + 0.5);
    *disabled = tx.freq == 0;
    return 1;
}

BOOL SetSystemTimeAdjustment(DWORD adjustment, BOOL disabled)
{
    (void)adjustment;
    (void)disabled;
    set_last_error(ERROR_PRIVILEGE_NOT_HELD);
    errno = EPERM;
    return 0;
}

HANDLE GetCurrentProcess(void)
{
    return (HANDLE)(intptr_t)-1;
}

BOOL CloseHandle(HANDLE handle)
{
    if (handle != &token) {
        set_last_error(ERROR_INVALID_HANDLE);
        return 0;
    }
    return 1;
}

BOOL OpenProcessToken(HANDLE process, DWORD access, HANDLE *token_handle)
{
    (void)access;
    if (process != GetCurrentProcess()) {
        set_last_error(ERROR_INVALID_HANDLE);
        return 0;
    }
    *token_handle = &token;
    return 1;
}

/* Only the privilege the program asks for is known. */
static BOOL lookup_privilege(int is_systemtime, LUID *luid)
{
    if (!is_systemtime) {
        set_last_error(ERROR_NO_SUCH_PRIVILEGE);
        return 0;
    }
    luid->LowPart = SE_SYSTEMTIME_PRIVILEGE;
    luid->HighPart = 0;
    return 1;
}

BOOL LookupPrivilegeValueA(const char *system_name, const char *name, LUID *luid)
{
    (void)system_name;
    return lookup_privilege(name != NULL && strcmp(name, "SeSystemtimePrivilege") == 0, luid);
}

BOOL LookupPrivilegeValueW(const uint16_t *system_name, const uint16_t *name, LUID *luid)
{
    static const char wanted[] = "SeSystemtimePrivilege";
    size_t i;
    (void)system_name;
    for (i = 0; name != NULL && name[i] == (uint16_t)wanted[i] && wanted[i] != '\0'; i++)
        ;
    return lookup_privilege(name != NULL && name[i] == 0 && wanted[i] == '\0', luid);
}

/* The token never holds the system-time privilege: the call succeeds and says so, as Windows does. */
BOOL AdjustTokenPrivileges(HANDLE token_handle, BOOL disable_all, const void *new_state,
                           DWORD buffer_length, void *previous_state, DWORD *return_length)
{
    (void)disable_all;
    (void)new_state;
    (void)buffer_length;
    (void)previous_state;
    if (token_handle != &token) {
        set_last_error(ERROR_INVALID_HANDLE);
        return 0;
    }
    if (return_length != NULL)
        *return_length = 0;
    set_last_error(ERROR_NOT_ALL_ASSIGNED);
    return 1;
}

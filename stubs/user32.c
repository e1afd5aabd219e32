/*
 * Stand-in for the Windows user32.dll entry points that 006 TouchScrollSupporter calls (the touch
 * scrolling of the drop-down lists and the setup panel): GetWindowThreadProcessId,
 * SetWindowsHookEx, UnhookWindowsHookEx and CallNextHookEx. Windows only; under Mono the windows
 * are X11 windows that this process made, and no Win32 mouse message exists to hook.
 * - GetWindowThreadProcessId: this process and the calling thread (the program creates and uses
 *   its windows on one thread); 0 for no window.
 * - SetWindowsHookEx: keeps the hook in this process's chain and returns its handle; it is never
 *   called with a mouse message, since none arrives here. A missing procedure, a hook type out of
 *   range or a hook for all threads without a module fails (NULL).
 * - UnhookWindowsHookEx: takes the hook out of the chain; FALSE for a handle it does not hold.
 * - CallNextHookEx: passes the call to the next hook of the same type and thread, else returns 0.
 * Any other user32 entry point is not exported: its callers get EntryPointNotFoundException where
 * they got DllNotFoundException before.
 * Built beside Nextimage.exe as libuser32.so (Mono maps user32.dll to it).
 */
#define _GNU_SOURCE
#include <errno.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <sys/syscall.h>
#include <unistd.h>

typedef intptr_t (*HookProc)(int code, uintptr_t wParam, intptr_t lParam);

typedef struct Hook
{
    int id;
    HookProc proc;
    uint32_t threadId;
    struct Hook *next;
} Hook;

static Hook *chain; /* the latest hook first, as Windows calls them */
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

uint32_t GetWindowThreadProcessId(void *hWnd, uint32_t *processId)
{
    if (hWnd == NULL)
        return 0;
    if (processId != NULL)
        *processId = (uint32_t)getpid();
    return (uint32_t)syscall(SYS_gettid);
}

void *SetWindowsHookEx(int idHook, HookProc proc, void *hMod, uint32_t threadId)
{
    Hook *hook;

    /* WH_MSGFILTER (-1) to WH_MOUSE_LL (14); a hook for every thread needs its module. */
    if (proc == NULL || idHook < -1 || idHook > 14 || (threadId == 0 && hMod == NULL))
    {
        errno = EINVAL;
        return NULL;
    }
    hook = malloc(sizeof *hook);
    if (hook == NULL)
        return NULL;
    hook->id = idHook;
    hook->proc = proc;
    hook->threadId = threadId;
    pthread_mutex_lock(&lock);
    hook->next = chain;
    chain = hook;
    pthread_mutex_unlock(&lock);
    return hook;
}

int UnhookWindowsHookEx(void *hhk)
{
    Hook **at;

    pthread_mutex_lock(&lock);
    for (at = &chain; *at != NULL && *at != hhk; at = &(*at)->next)
        ;
    if (*at == NULL)
    {
        pthread_mutex_unlock(&lock);
        errno = EINVAL;
        return 0;
    }
    *at = ((Hook *)hhk)->next;
    pthread_mutex_unlock(&lock);
    free(hhk);
    return 1;
}

intptr_t CallNextHookEx(void *hhk, int code, uintptr_t wParam, intptr_t lParam)
{
    Hook *hook;
    HookProc next = NULL;

    pthread_mutex_lock(&lock);
    for (hook = chain; hook != NULL && hook != hhk; hook = hook->next)
        ;
    if (hook != NULL)
    {
        Hook *later;
        for (later = hook->next; later != NULL; later = later->next)
        {
            if (later->id == hook->id && later->threadId == hook->threadId)
            {
                next = later->proc;
                break;
            }
        }
    }
    pthread_mutex_unlock(&lock);
    return next != NULL ? next(code, wParam, lParam) : 0;
}

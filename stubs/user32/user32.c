/* Stands in for Windows' user32.dll on Linux: built as user32.dll.so next to Program.dll, so that
   DllImport("user32.dll") finds it. Strings arrive as UTF-8 (CharSet.Ansi on Unix), BOOL is an int.
   SetWindowText prints `Window title: <text>` and keeps the title for GetWindowText; the other calls succeed plainly,
   keeping what was set (window longs, the rect from MoveWindow) so a later read gives it back. */
#include <stdint.h>
#include <stdio.h>
#include <string.h>

static char title[1024];
static int rect[4] = {0, 0, 1920, 1080};
static intptr_t longs[32];

int SetWindowText(intptr_t hwnd, const char *text)
{
    snprintf(title, sizeof title, "%s", text ? text : "");
    printf("Window title: %s\n", title);
    fflush(stdout);
    return 1;
}

int GetWindowText(intptr_t hwnd, char *buffer, int max)
{
    if (!buffer || max <= 0) return 0;
    snprintf(buffer, (size_t)max, "%s", title);
    return (int)strlen(buffer);
}

intptr_t FindWindow(const char *className, const char *windowName) { return 1; }
intptr_t GetActiveWindow(void) { return 1; }
intptr_t CallWindowProcA(intptr_t proc, intptr_t hwnd, unsigned msg, intptr_t wParam, intptr_t lParam) { return 0; }
intptr_t DefWindowProcA(intptr_t hwnd, unsigned msg, intptr_t wParam, intptr_t lParam) { return 0; }

static intptr_t swap_long(int index, intptr_t value)
{
    intptr_t *slot = &longs[(unsigned)(index + 16) % 32];
    intptr_t old = *slot;
    *slot = value;
    return old;
}
int SetWindowLong(intptr_t hwnd, int index, int value) { return (int)swap_long(index, value); }
intptr_t SetWindowLongPtr(intptr_t hwnd, int index, intptr_t value) { return swap_long(index, value); }

int MoveWindow(intptr_t hwnd, int x, int y, int width, int height, int repaint)
{
    rect[0] = x; rect[1] = y; rect[2] = x + width; rect[3] = y + height;
    return 1;
}
int ShowWindow(intptr_t hwnd, int command) { return 1; }
int GetWindowRect(intptr_t hwnd, int *out)
{
    memcpy(out, rect, sizeof rect);
    return 1;
}

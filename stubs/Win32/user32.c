/* Stand-in for Windows' user32.dll under Mono: the calls that LorlaTor.Win32 makes, answering
   as Windows does on success. Mono's own window system does the real work. */
typedef struct { int left, top, right, bottom; } RECT;

int SetProcessDPIAware(void) { return 1; }
int ReleaseCapture(void) { return 1; }
long SendMessage(void *hwnd, unsigned msg, unsigned wparam, unsigned lparam) { return 0; }
int GetWindowRect(void *hwnd, RECT *rect) { rect->left = rect->top = rect->right = rect->bottom = 0; return 1; }

/* Stand-in for Windows' gdi32.dll under Mono: no GDI regions exist here, so CreateRoundRectRgn
   returns no region and the forms keep square corners. */
void *CreateRoundRectRgn(int x1, int y1, int x2, int y2, int w, int h) { return 0; }
int DeleteObject(void *obj) { return 1; }

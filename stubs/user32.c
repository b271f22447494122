/*
 * Stand-in for Windows' user32.dll, which Linux does not have: only ShowWindow, the one function
 * the bot calls. There is no window here to show or maximize, so it does nothing and returns 0 (FALSE).
 */
int ShowWindow(void *hWnd, int cmdShow)
{
    return 0;
}

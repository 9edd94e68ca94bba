/* Stand-in for Windows' uxtheme.dll: systems without visual-style themes keep their own look,
   so SetWindowTheme changes nothing and reports success (S_OK). */
int SetWindowTheme(void *hwnd, const void *subAppName, const void *subIdList)
{
    return 0;
}

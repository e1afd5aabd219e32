/*
 * Stand-in for the maker's native cnwioks.dll (not available), called by 020 InstallNet.
 * Only Cn_Start_Ios_Install. It records the install request, one line "<installType>\t<programName>",
 * in the file that CNWIOKS_LOG names (default: cnwioks-install.log in the current folder) and
 * returns 0; a missing name or an install type other than 1 or 2 returns -1, a log that can't be
 * written returns -2.
 * Build beside the exe (Mono finds cnwioks.dll as libcnwioks.so):
 *   gcc -shared -fPIC -o 020_InstallNet/bin/Debug/libcnwioks.so stubs/cnwioks.c
 */
#include <stdio.h>
#include <stdlib.h>

int Cn_Start_Ios_Install(const char *programName, int installType)
{
    const char *path;
    FILE *log;

    if (programName == NULL || programName[0] == '\0' || installType < 1 || installType > 2)
        return -1;

    path = getenv("CNWIOKS_LOG");
    if (path == NULL || path[0] == '\0')
        path = "cnwioks-install.log";

    log = fopen(path, "a");
    if (log == NULL)
        return -2;
    fprintf(log, "%d\t%s\n", installType, programName);
    fclose(log);
    return 0;
}

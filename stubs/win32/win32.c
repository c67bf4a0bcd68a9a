/*
 * Stand-in for the Windows DLLs the programs call through DllImport (kernel32, user32,
 * winspool.drv), mapped in by <dllmap> under Mono. It works on one state folder named by
 * WIN32_STATE_DIR.
 *
 * drivers: the installed printer drivers, one a line, the DRIVER_INFO_3 fields in order
 * separated by '|': version|name|environment|driver path|data file|config file|help file|
 * dependent files|monitor name|default data type.
 */
#include <errno.h>
#include <limits.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define ERROR_INSUFFICIENT_BUFFER 122
#define DRIVER_FIELDS 9
#define MAX_DRIVERS 64

static char dll_directory[PATH_MAX];

/* kernel32: the folder that native libraries are looked for in */
int SetDllDirectory(const char *path)
{
    snprintf(dll_directory, sizeof dll_directory, "%s", path ? path : "");
    return 1;
}

/* user32: there are no other windows to raise here */
int SetForegroundWindow(void *window)
{
    return window != NULL;
}

typedef struct {
    unsigned int cVersion;
    char *fields[DRIVER_FIELDS];
} DRIVER_INFO_3;

static FILE *open_state(const char *name, const char *mode)
{
    char path[PATH_MAX];
    const char *dir = getenv("WIN32_STATE_DIR");
    if (!dir)
        return NULL;
    snprintf(path, sizeof path, "%s/%s", dir, name);
    return fopen(path, mode);
}

/* winspool: level 3 only; the records come first in the buffer, then their strings */
int EnumPrinterDrivers(const char *server, const char *environment, unsigned int level,
                       unsigned char *buffer, unsigned int size, unsigned int *needed,
                       unsigned int *returned)
{
    char lines[MAX_DRIVERS][1024];
    unsigned int count = 0, total;
    FILE *f = open_state("drivers", "r");
    (void)server;
    (void)environment;
    if (level != 3) {
        errno = 124; /* ERROR_INVALID_LEVEL */
        return 0;
    }
    while (f && count < MAX_DRIVERS && fgets(lines[count], sizeof lines[count], f)) {
        lines[count][strcspn(lines[count], "\r\n")] = 0;
        if (strchr(lines[count], '|'))
            count++;
    }
    if (f)
        fclose(f);
    total = count * sizeof(DRIVER_INFO_3);
    for (unsigned int i = 0; i < count; i++)
        total += strlen(lines[i]) + DRIVER_FIELDS + 1;
    *needed = total;
    *returned = 0;
    if (!buffer || size < total) {
        errno = ERROR_INSUFFICIENT_BUFFER;
        return 0;
    }
    char *strings = (char *)buffer + count * sizeof(DRIVER_INFO_3);
    for (unsigned int i = 0; i < count; i++) {
        DRIVER_INFO_3 *info = (DRIVER_INFO_3 *)buffer + i;
        char *rest = lines[i];
        info->cVersion = (unsigned int)strtoul(strsep(&rest, "|"), NULL, 10);
        for (int j = 0; j < DRIVER_FIELDS; j++) {
            const char *field = rest ? strsep(&rest, "|") : NULL;
            info->fields[j] = NULL;
            if (field && *field) {
                info->fields[j] = strcpy(strings, field);
                strings += strlen(field) + 1;
            }
        }
    }
    *returned = count;
    return 1;
}

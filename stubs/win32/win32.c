/*
 * Stand-in for the Windows DLLs the programs call through DllImport (kernel32, user32,
 * winspool.drv), mapped in by <dllmap> under Mono. It works on one state folder named by
 * WIN32_STATE_DIR.
 *
 * drivers: the installed printer drivers, one a line, the DRIVER_INFO_3 fields in order
 * separated by '|': version|name|environment|driver path|data file|config file|help file|
 * dependent files|monitor name|default data type, then optionally a field 11, the driver
 * version a.b.c.d (DRIVER_INFO_6 dwlDriverVersion; 0.0.0.0 when absent). spooler.c deletes
 * lines from it.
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

/* A Windows path as this machine's: backslashes become slashes (also used by spooler.c and
   setupapi.c) */
void unix_path(char *out, size_t size, const char *path)
{
    snprintf(out, size, "%s", path ? path : "");
    for (char *c = out; *c; c++)
        if (*c == '\\')
            *c = '/';
}

/* Trims blanks at both ends, in place */
static char *trim(char *text)
{
    char *end;
    while (*text == ' ' || *text == '\t')
        text++;
    end = text + strlen(text);
    while (end > text && strchr(" \t\r\n", end[-1]))
        *--end = 0;
    return text;
}

/* kernel32: reads key in [section] of an INI file; the default when absent */
int GetPrivateProfileString(const char *section, const char *key, const char *def, char *ret,
                            int size, const char *file)
{
    char path[PATH_MAX], line[1024], current[256] = "";
    const char *found = def ? def : "";
    FILE *f;
    unix_path(path, sizeof path, file);
    if ((f = fopen(path, "r"))) {
        while (fgets(line, sizeof line, f)) {
            char *text = trim(line), *eq = strchr(text, '=');
            if (*text == '[' && strchr(text, ']')) {
                *strchr(text, ']') = 0;
                snprintf(current, sizeof current, "%s", trim(text + 1));
            } else if (eq && strcasecmp(current, section) == 0) {
                *eq = 0;
                if (strcasecmp(trim(text), key) == 0) {
                    snprintf(ret, size, "%s", trim(eq + 1));
                    fclose(f);
                    return (int)strlen(ret);
                }
            }
        }
        fclose(f);
    }
    snprintf(ret, size, "%s", found);
    return (int)strlen(ret);
}

/* kernel32: sets key in [section] of an INI file, adding the section or key when absent */
long WritePrivateProfileString(const char *section, const char *key, const char *value,
                               const char *file)
{
    char path[PATH_MAX], line[1024], current[256] = "", *out = NULL;
    size_t out_size = 0;
    int written = 0, in_section = 0;
    FILE *f, *mem = open_memstream(&out, &out_size);
    unix_path(path, sizeof path, file);
    if ((f = fopen(path, "r"))) {
        while (fgets(line, sizeof line, f)) {
            char copy[1024], *text, *eq;
            snprintf(copy, sizeof copy, "%s", line);
            text = trim(copy);
            eq = strchr(text, '=');
            if (*text == '[' && strchr(text, ']')) {
                if (in_section && !written && value) {
                    fprintf(mem, "%s=%s\n", key, value);
                    written = 1;
                }
                *strchr(text, ']') = 0;
                snprintf(current, sizeof current, "%s", trim(text + 1));
                in_section = strcasecmp(current, section) == 0;
            } else if (in_section && eq) {
                *eq = 0;
                if (strcasecmp(trim(text), key) == 0) {
                    if (value && !written)
                        fprintf(mem, "%s=%s\n", key, value);
                    written = 1;
                    continue;
                }
            }
            fputs(line, mem);
        }
        fclose(f);
    }
    if (!written && value && in_section)
        fprintf(mem, "%s=%s\n", key, value);
    else if (!written && value)
        fprintf(mem, "[%s]\n%s=%s\n", section, key, value);
    fclose(mem);
    if (!(f = fopen(path, "w"))) {
        free(out);
        return 0;
    }
    fwrite(out, 1, out_size, f);
    fclose(f);
    free(out);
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

/* DRIVER_INFO_3 followed by the level 6 fields; only the driver version is kept here */
typedef struct {
    DRIVER_INFO_3 info3;
    char *pszzPreviousNames;
    unsigned int ftDriverDate[2];
    unsigned long long dwlDriverVersion;
    char *pszMfgName, *pszOEMUrl, *pszHardwareID, *pszProvider;
} DRIVER_INFO_6;

static FILE *open_state(const char *name, const char *mode)
{
    char path[PATH_MAX];
    const char *dir = getenv("WIN32_STATE_DIR");
    if (!dir)
        return NULL;
    snprintf(path, sizeof path, "%s/%s", dir, name);
    return fopen(path, mode);
}

/* winspool: levels 3 and 6 of every environment; the records come first in the buffer, then
 * their strings */
int EnumPrinterDrivers(const char *server, const char *environment, unsigned int level,
                       unsigned char *buffer, unsigned int size, unsigned int *needed,
                       unsigned int *returned)
{
    char lines[MAX_DRIVERS][1024];
    unsigned int count = 0, total;
    size_t record = level == 6 ? sizeof(DRIVER_INFO_6) : sizeof(DRIVER_INFO_3);
    FILE *f;
    (void)server;
    (void)environment;
    if (level != 3 && level != 6) {
        errno = 124; /* ERROR_INVALID_LEVEL */
        return 0;
    }
    f = open_state("drivers", "r");
    while (f && count < MAX_DRIVERS && fgets(lines[count], sizeof lines[count], f)) {
        lines[count][strcspn(lines[count], "\r\n")] = 0;
        if (strchr(lines[count], '|'))
            count++;
    }
    if (f)
        fclose(f);
    total = count * record;
    for (unsigned int i = 0; i < count; i++)
        total += strlen(lines[i]) + DRIVER_FIELDS + 1;
    *needed = total;
    *returned = 0;
    if (!buffer || size < total) {
        errno = ERROR_INSUFFICIENT_BUFFER;
        return 0;
    }
    memset(buffer, 0, count * record);
    char *strings = (char *)buffer + count * record;
    for (unsigned int i = 0; i < count; i++) {
        DRIVER_INFO_3 *info = (DRIVER_INFO_3 *)(buffer + i * record);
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
        if (level == 6 && rest) {
            unsigned int part[4] = {0, 0, 0, 0};
            sscanf(strsep(&rest, "|"), "%u.%u.%u.%u", &part[0], &part[1], &part[2], &part[3]);
            for (int j = 0; j < 4; j++)
                ((DRIVER_INFO_6 *)info)->dwlDriverVersion =
                    ((DRIVER_INFO_6 *)info)->dwlDriverVersion << 16 | (part[j] & 0xffff);
        }
    }
    *returned = count;
    return 1;
}

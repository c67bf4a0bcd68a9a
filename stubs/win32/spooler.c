/*
 * Stand-in for the shell, spooler and DIFx calls the driver wizard makes through DllImport:
 * shell32 SHGetSpecialFolderPath; winspool.drv EnumPorts, AddPortEx, DeletePort, DeleteMonitor,
 * DeletePrinterDriverEx, SetDefaultPrinter; DIFxAPI32.dll / DIFxAPI64.dll
 * DriverPackagePreinstall and DriverPackageUninstall; and the Kiaro network interface library
 * (cftnwif_ql.dll), whose discovery finds the printers listed in the network file. Built into
 * libwin32.so with win32.c and mapped in by <dllmap>. It works on the state folder named by
 * WIN32_STATE_DIR:
 *
 * ports: the spooler's ports, one a line, port name|monitor name
 * monitors: the installed port and language monitors, one name a line
 * network: the printers on the network, one a line, model|MAC address|IP address|subnet
 *          mask|gateway
 * drivers: the driver table described at the top of win32.c
 * System32, SysWOW64: the folders SHGetSpecialFolderPath gives for CSIDL_SYSTEM/SYSTEMX86
 *
 * The driver store, C:\Windows\inf, is the folder C:/Windows/inf (oemN.inf files) under the
 * working directory. Printer queues are CUPS's: a queue uses the driver its
 * printer-make-and-model names, and the default printer is set with lpadmin -d. Names are
 * compared ignoring case, as Windows does. A failing winspool or shell call returns 0 with the
 * Win32 error in errno (Mono's SetLastError reads errno); the DIFx calls return the error code.
 */
#include <ctype.h>
#include <dirent.h>
#include <errno.h>
#include <limits.h>
#include <spawn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <sys/wait.h>
#include <unistd.h>

void unix_path(char *out, size_t size, const char *path); /* win32.c */
#include <cups/cups.h>

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_PATH_NOT_FOUND 3
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_INVALID_LEVEL 124
#define ERROR_ALREADY_EXISTS 183
#define ERROR_UNKNOWN_PORT 1796
#define ERROR_UNKNOWN_PRINTER_DRIVER 1797
#define ERROR_INVALID_PRINTER_NAME 1801
#define ERROR_UNKNOWN_PRINT_MONITOR 3000
#define ERROR_PRINTER_DRIVER_IN_USE 3001
#define ERROR_PRINT_MONITOR_IN_USE 3008
#define ERROR_DRIVER_PACKAGE_NOT_IN_STORE ((int)0xE0000302)
#define DPD_DELETE_UNUSED_FILES 1
#define DPD_DELETE_SPECIFIC_VERSION 2
#define DPD_DELETE_ALL_FILES 4
#define PORT_TYPE_WRITE 1
#define DRIVER_STORE "C:/Windows/inf"
#define MAX_LINES 64
#define LINE_LEN 1024

extern char **environ;

static int state_path(char *path, size_t size, const char *name)
{
    const char *dir = getenv("WIN32_STATE_DIR");
    return dir && *dir && snprintf(path, size, "%s/%s", dir, name) < (int)size;
}

/* the non-empty lines of a state file; returns how many */
static int read_lines(const char *name, char lines[][LINE_LEN])
{
    char path[PATH_MAX];
    int count = 0;
    FILE *f = state_path(path, sizeof path, name) ? fopen(path, "r") : NULL;
    while (f && count < MAX_LINES && fgets(lines[count], LINE_LEN, f)) {
        lines[count][strcspn(lines[count], "\r\n")] = 0;
        if (*lines[count])
            count++;
    }
    if (f)
        fclose(f);
    return count;
}

/* writes back the lines not marked in drop, replacing the file in one step */
static int write_lines(const char *name, char lines[][LINE_LEN], const int *drop, int count)
{
    char path[PATH_MAX], temp[PATH_MAX + 8];
    FILE *f;
    if (!state_path(path, sizeof path, name))
        return 0;
    snprintf(temp, sizeof temp, "%s.new", path);
    if (!(f = fopen(temp, "w")))
        return 0;
    for (int i = 0; i < count; i++)
        if (!drop[i])
            fprintf(f, "%s\n", lines[i]);
    return fclose(f) == 0 && rename(temp, path) == 0;
}

/* field index (from 0) of a '|'-separated line */
static char *field(const char *line, int index, char *out, size_t size)
{
    while (index-- > 0 && line)
        if ((line = strchr(line, '|')))
            line++;
    snprintf(out, size, "%.*s", line ? (int)strcspn(line, "|") : 0, line ? line : "");
    return out;
}

static int field_is(const char *line, int index, const char *value)
{
    char buf[LINE_LEN];
    return value && strcasecmp(field(line, index, buf, sizeof buf), value) == 0;
}

static void make_dirs(const char *path)
{
    char buf[PATH_MAX];
    snprintf(buf, sizeof buf, "%s", path);
    for (char *p = buf + 1; *p; p++)
        if (*p == '/') {
            *p = 0;
            mkdir(buf, 0755);
            *p = '/';
        }
    mkdir(buf, 0755);
}

/* shell32: CSIDL_SYSTEM (0x25) and CSIDL_SYSTEMX86 (0x29) only; the folder is made if missing,
 * as a system folder always exists. path holds at least 255 characters and the NUL. */
int SHGetSpecialFolderPath(void *owner, char *path, int csidl, int create)
{
    char full[PATH_MAX];
    const char *name = csidl == 0x25 ? "System32" : csidl == 0x29 ? "SysWOW64" : NULL;
    (void)owner;
    (void)create;
    if (!name || !state_path(full, sizeof full, name) || strlen(full) > 255) {
        errno = ERROR_PATH_NOT_FOUND;
        return 0;
    }
    make_dirs(full);
    strcpy(path, full);
    return 1;
}

typedef struct {
    char *pPortName;
    char *pMonitorName;
    char *pDescription;
    unsigned int fPortType;
    unsigned int Reserved;
} PORT_INFO_2;

/* winspool: levels 1 (the names only) and 2; pDescription is the monitor name. The records
 * come first in the buffer, then their strings. */
int EnumPorts(const char *server, unsigned int level, unsigned char *buffer, unsigned int size,
              unsigned int *needed, unsigned int *returned)
{
    char lines[MAX_LINES][LINE_LEN];
    int count;
    size_t record = level == 1 ? sizeof(char *) : sizeof(PORT_INFO_2);
    unsigned int total;
    (void)server;
    if (level != 1 && level != 2) {
        errno = ERROR_INVALID_LEVEL;
        return 0;
    }
    count = read_lines("ports", lines);
    total = count * record;
    for (int i = 0; i < count; i++)
        total += strlen(lines[i]) + 2;
    *needed = total;
    *returned = 0;
    if (!buffer || size < total) {
        errno = ERROR_INSUFFICIENT_BUFFER;
        return 0;
    }
    char *strings = (char *)buffer + count * record;
    for (int i = 0; i < count; i++) {
        char *rest = lines[i];
        char *port = strcpy(strings, strsep(&rest, "|"));
        strings += strlen(port) + 1;
        if (level == 1) {
            ((char **)buffer)[i] = port;
            continue;
        }
        PORT_INFO_2 *info = (PORT_INFO_2 *)buffer + i;
        info->pPortName = port;
        info->pMonitorName = info->pDescription = NULL;
        if (rest && *rest) {
            info->pMonitorName = info->pDescription = strcpy(strings, rest);
            strings += strlen(rest) + 1;
        }
        info->fPortType = PORT_TYPE_WRITE;
        info->Reserved = 0;
    }
    *returned = count;
    return 1;
}

typedef struct {
    char *pName;
} PORT_INFO_1;

/* winspool: adds the port's line; the monitor is listed in monitors if it is not yet, as
 * installing its DLLs is all a monitor needs here */
int AddPortEx(const char *server, unsigned int level, PORT_INFO_1 *port, const char *monitor)
{
    char lines[MAX_LINES][LINE_LEN], monitors[MAX_LINES][LINE_LEN];
    int drop[MAX_LINES + 1] = {0}, count = read_lines("ports", lines), found = 0;
    int monitorCount = read_lines("monitors", monitors);
    (void)server;
    if (level != 1) {
        errno = ERROR_INVALID_LEVEL;
        return 0;
    }
    for (int i = 0; i < count; i++)
        if (field_is(lines[i], 0, port->pName)) {
            errno = ERROR_ALREADY_EXISTS;
            return 0;
        }
    for (int i = 0; i < monitorCount; i++)
        found |= field_is(monitors[i], 0, monitor);
    if (!found && monitorCount < MAX_LINES) {
        snprintf(monitors[monitorCount], LINE_LEN, "%s", monitor);
        write_lines("monitors", monitors, drop, monitorCount + 1);
    }
    if (count == MAX_LINES)
        return 0;
    snprintf(lines[count], LINE_LEN, "%s|%s", port->pName, monitor);
    return write_lines("ports", lines, drop, count + 1);
}

typedef struct {
    char model[64], mac[18], ip[16], subnet[16], gateway[16];
} CFT_PRINTER;

/* cftnwif_ql: the printers on the network, at most max; returns how many */
int CftNwEnumPrinters(CFT_PRINTER *printers, int max)
{
    char lines[MAX_LINES][LINE_LEN];
    int count = read_lines("network", lines);
    for (int i = 0; i < count && i < max; i++) {
        field(lines[i], 0, printers[i].model, sizeof printers[i].model);
        field(lines[i], 1, printers[i].mac, sizeof printers[i].mac);
        field(lines[i], 2, printers[i].ip, sizeof printers[i].ip);
        field(lines[i], 3, printers[i].subnet, sizeof printers[i].subnet);
        field(lines[i], 4, printers[i].gateway, sizeof printers[i].gateway);
    }
    return count < max ? count : max;
}

/* cftnwif_ql: gives the printer with the MAC address the IP address, subnet mask and gateway;
 * 0 when no printer has that address */
int CftNwSetAddress(const CFT_PRINTER *printer)
{
    char lines[MAX_LINES][LINE_LEN];
    int drop[MAX_LINES] = {0}, count = read_lines("network", lines), found = 0;
    for (int i = 0; i < count; i++)
        if (field_is(lines[i], 1, printer->mac)) {
            found = 1;
            snprintf(lines[i], LINE_LEN, "%s|%s|%s|%s|%s", printer->model, printer->mac,
                     printer->ip, printer->subnet, printer->gateway);
        }
    return found && write_lines("network", lines, drop, count);
}

/* winspool: removes the port's line */
int DeletePort(const char *server, void *window, const char *name)
{
    char lines[MAX_LINES][LINE_LEN];
    int drop[MAX_LINES] = {0}, count = read_lines("ports", lines), found = 0;
    (void)server;
    (void)window;
    for (int i = 0; i < count; i++)
        found += drop[i] = field_is(lines[i], 0, name);
    if (!found) {
        errno = ERROR_UNKNOWN_PORT;
        return 0;
    }
    return write_lines("ports", lines, drop, count);
}

/* winspool: removes the monitor unless a port still uses it; environments are not kept */
int DeleteMonitor(const char *server, const char *environment, const char *name)
{
    char lines[MAX_LINES][LINE_LEN], ports[MAX_LINES][LINE_LEN];
    int drop[MAX_LINES] = {0}, count = read_lines("monitors", lines), found = 0;
    int portCount = read_lines("ports", ports);
    (void)server;
    (void)environment;
    for (int i = 0; i < count; i++)
        found += drop[i] = field_is(lines[i], 0, name);
    if (!found) {
        errno = ERROR_UNKNOWN_PRINT_MONITOR;
        return 0;
    }
    for (int i = 0; i < portCount; i++)
        if (field_is(ports[i], 1, name)) {
            errno = ERROR_PRINT_MONITOR_IN_USE;
            return 0;
        }
    return write_lines("monitors", lines, drop, count);
}

/* whether a CUPS queue prints through the driver */
static int driver_in_use(const char *driver)
{
    cups_dest_t *dests;
    int count = cupsGetDests(&dests), used = 0;
    for (int i = 0; i < count && !used; i++) {
        const char *model = cupsGetOption("printer-make-and-model", dests[i].num_options,
                                          dests[i].options);
        used = model && strcasecmp(model, driver) == 0;
    }
    cupsFreeDests(count, dests);
    return used;
}

/* winspool: removes the driver's lines for the environment (NULL or "" is this machine's);
 * DPD_DELETE_SPECIFIC_VERSION keeps the other versions than versionFlag, and
 * DPD_DELETE_UNUSED_FILES / DPD_DELETE_ALL_FILES also delete its driver, data, config and help
 * files that no remaining driver names. */
int DeletePrinterDriverEx(const char *server, const char *environment, const char *name,
                          unsigned int deleteFlag, unsigned int versionFlag)
{
    char lines[MAX_LINES][LINE_LEN], file[LINE_LEN], path[LINE_LEN];
    int drop[MAX_LINES] = {0}, count = read_lines("drivers", lines), found = 0;
    (void)server;
    if (!environment || !*environment)
        environment = sizeof(void *) == 8 ? "Windows x64" : "Windows NT x86";
    for (int i = 0; i < count; i++)
        found += drop[i] = field_is(lines[i], 1, name) && field_is(lines[i], 2, environment) &&
            (!(deleteFlag & DPD_DELETE_SPECIFIC_VERSION) ||
             strtoul(lines[i], NULL, 10) == versionFlag);
    if (!found) {
        errno = ERROR_UNKNOWN_PRINTER_DRIVER;
        return 0;
    }
    if (driver_in_use(name)) {
        errno = ERROR_PRINTER_DRIVER_IN_USE;
        return 0;
    }
    if (!write_lines("drivers", lines, drop, count))
        return 0;
    for (int i = 0; i < count && (deleteFlag & (DPD_DELETE_UNUSED_FILES | DPD_DELETE_ALL_FILES));
         i++)
        for (int j = 3; drop[i] && j <= 6; j++) {
            int shared = 0;
            if (!*field(lines[i], j, file, sizeof file))
                continue;
            for (int k = 0; k < count && !shared; k++)
                for (int m = 3; !drop[k] && m <= 6 && !shared; m++)
                    shared = field_is(lines[k], m, file);
            unix_path(path, sizeof path, file);
            if (!shared)
                unlink(path);
        }
    return 1;
}

/* winspool: makes the CUPS queue the default, through lpadmin -d */
int SetDefaultPrinter(const char *name)
{
    char *argv[] = {"lpadmin", "-d", (char *)name, NULL};
    pid_t pid;
    int status;
    if (!name || !*name || posix_spawnp(&pid, "lpadmin", NULL, NULL, argv, environ) != 0) {
        errno = ERROR_INVALID_PRINTER_NAME;
        return 0;
    }
    while (waitpid(pid, &status, 0) < 0)
        if (errno != EINTR) {
            errno = ERROR_INVALID_PRINTER_NAME;
            return 0;
        }
    if (!WIFEXITED(status) || WEXITSTATUS(status) != 0) {
        errno = ERROR_INVALID_PRINTER_NAME;
        return 0;
    }
    return 1;
}

/* a whole file, NUL-terminated, with its length; NULL when it cannot be read */
static char *read_file(const char *path, long *length)
{
    char *data = NULL;
    FILE *f = fopen(path, "rb");
    if (f && fseek(f, 0, SEEK_END) == 0 && (*length = ftell(f)) >= 0 &&
        (data = malloc(*length + 1)) && fseek(f, 0, SEEK_SET) == 0) {
        if (fread(data, 1, *length, f) != (size_t)*length) {
            free(data);
            data = NULL;
        } else {
            data[*length] = 0;
        }
    }
    if (f)
        fclose(f);
    return data;
}


/* the number N of a driver-store file name oemN.inf, else -1 */
static int oem_number(const char *name)
{
    const char *p = name + 3;
    if (strncasecmp(name, "oem", 3) != 0 || !isdigit((unsigned char)*p))
        return -1;
    while (isdigit((unsigned char)*p))
        p++;
    return strcasecmp(p, ".inf") == 0 ? atoi(name + 3) : -1;
}

/* calls found for each driver-store INF whose content is data; returns how many matched */
static int find_in_store(const char *data, long length, void (*found)(const char *path))
{
    char path[PATH_MAX];
    struct dirent *entry;
    int matches = 0;
    DIR *dir = opendir(DRIVER_STORE);
    while (dir && (entry = readdir(dir))) {
        long otherLength;
        char *other;
        if (oem_number(entry->d_name) < 0)
            continue;
        snprintf(path, sizeof path, "%s/%s", DRIVER_STORE, entry->d_name);
        if ((other = read_file(path, &otherLength))) {
            if (otherLength == length && memcmp(other, data, length) == 0) {
                matches++;
                if (found)
                    found(path);
            }
            free(other);
        }
    }
    if (dir)
        closedir(dir);
    return matches;
}

/* removes a driver-store INF and its precompiled .pnf */
static void remove_from_store(const char *path)
{
    char pnf[PATH_MAX];
    unlink(path);
    snprintf(pnf, sizeof pnf, "%.*spnf", (int)strlen(path) - 3, path);
    unlink(pnf);
}

/* DIFx: copies the INF into the driver store as the first free oemN.inf; ERROR_ALREADY_EXISTS
 * (as DIFx) when the same package is there already. Flags are not used. */
int DriverPackagePreinstall(const char *infPath, int flags)
{
    char source[PATH_MAX], target[PATH_MAX];
    long length;
    char *data;
    FILE *f;
    int number = 0;
    (void)flags;
    unix_path(source, sizeof source, infPath);
    if (!(data = read_file(source, &length)))
        return ERROR_FILE_NOT_FOUND;
    if (find_in_store(data, length, NULL)) {
        free(data);
        return ERROR_ALREADY_EXISTS;
    }
    make_dirs(DRIVER_STORE);
    do
        snprintf(target, sizeof target, "%s/oem%d.inf", DRIVER_STORE, number++);
    while (access(target, F_OK) == 0);
    f = fopen(target, "wb");
    if (!f || fwrite(data, 1, length, f) != (size_t)length) {
        if (f)
            fclose(f);
        free(data);
        return ERROR_PATH_NOT_FOUND;
    }
    fclose(f);
    free(data);
    return 0;
}

/* DIFx: removes from the driver store every oemN.inf with the content of the given INF (which
 * may be the store copy itself). The driver's other files are left, so no restart is needed. */
int DriverPackageUninstall(const char *infPath, int flags, void *installerInfo, int *needReboot)
{
    char source[PATH_MAX];
    long length;
    char *data;
    int matches;
    (void)flags;
    (void)installerInfo;
    if (needReboot)
        *needReboot = 0;
    unix_path(source, sizeof source, infPath);
    if (!(data = read_file(source, &length)))
        return ERROR_FILE_NOT_FOUND;
    matches = find_in_store(data, length, remove_from_store);
    free(data);
    return matches ? 0 : ERROR_DRIVER_PACKAGE_NOT_IN_STORE;
}

/*
 * Stand-in for the QL-111's SDK library (QCW.dll), mapped in by <dllmap> under Mono.
 * It simulates one QL-111 per printer: the printer's state is a plain key=value file named
 * after the printer, in the folder named by QCW_STATE_DIR. Reads come from the file, and
 * writes and actions change it as the printer would. Texts are in English.
 *
 * State keys (missing ones read as 0): status, job, warnings, errors, fatals (bit flags),
 * speed (in/s), auto_speed, heavy_color, black, cyan, magenta, yellow (ink %), black_out,
 * cyan_out, magenta_out, yellow_out, waste (%), history (labels per job, newest first),
 * cleaning_reads (status reads left until a cleaning ends), serial, firmware, tof_gap,
 * tof_reflective, tof_reflective2, tof_auto, cut_pos, stop_pos (tenths of a mm), sleep_time,
 * deep_time (minutes), high_suction, auto_clean, auto_clean_pages, blade_cleaner, purge_unit
 * (tenths of a %), transport (ft), ais, fanfold, head_large, head_medium, head_small (8 dot
 * values each: Vk,Hk,Vc,Hc,Vm,Hm,Vy,Hy), dhcp, mac, ip, subnet, gateway, error_history and
 * fatal_history (code@yyyy-mm-dd hh:mm:ss;...), desc_XXXX (the description of error code XXXX,
 * its lines separated by '|').
 */
#include <cups/cups.h>
#include <limits.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

/* Main status codes */
#define ST_READY 0x00
#define ST_PRINTING 0x01
#define ST_CLEANING 0x02
#define ST_SLEEP 0x03
#define ST_ERROR 0x10
#define ST_FATAL 0x20
/* Job status codes */
#define JOB_NONE 0
#define JOB_PRINTING 1
#define JOB_PAUSED 2
/* Error codes */
#define QCW_ERR_NO_PRINTER 0x30000001
#define QCW_ERR_NOT_READY 0x30000010
#define QCW_ERR_BAD_ARGUMENT 0x30000011
#define QCW_ERR_FILE 0x30000012

#define MAX_KEYS 64
#define HISTORY_SIZE 4

typedef struct { char path[PATH_MAX]; int last_error; } port_t;

/* Mirrors QLSCFT_PRINTER_STATUS field for field */
typedef struct {
    int dwMainStatus, dwJobStatus, dwWarningFlags, dwErrorFlags, dwFatalFlags;
    float fSpeed;
    unsigned char byAutoSpeedFlag, byBlackInk, byCyanInk, byMagentaInk, byYellowInk;
    unsigned char byBlackInkOut, byCyanInkOut, byMagentaInkOut, byYellowInkOut, byWasteInk;
    unsigned short history[HISTORY_SIZE];
} printer_status_t;

static char last_opened[PATH_MAX];

typedef struct { int count; char key[MAX_KEYS][64]; char value[MAX_KEYS][256]; } state_t;

static const char *main_texts[] = { "Ready", "Printing", "Cleaning", "Sleeping" };
static const char *warning_texts[] = { "Black ink low", "Cyan ink low", "Magenta ink low",
    "Yellow ink low", "Maintenance cartridge nearly full", "Labels low" };
static const char *error_texts[] = { "Out of labels", "Label jam", "Cover open",
    "Ink cartridge empty", "Maintenance cartridge full", "Cutter error" };
static const char *fatal_texts[] = { "Printhead failure", "Power supply failure",
    "Print module failure", "Printhead lock error" };

static int load_state(const char *path, state_t *st)
{
    char line[400];
    FILE *f = fopen(path, "r");
    st->count = 0;
    if (!f)
        return 0;
    while (fgets(line, sizeof line, f) && st->count < MAX_KEYS) {
        char *eq = strchr(line, '=');
        if (!eq)
            continue;
        *eq = 0;
        line[strcspn(line, " \t")] = 0;
        eq[1 + strcspn(eq + 1, "\r\n")] = 0;
        snprintf(st->key[st->count], 64, "%s", line);
        snprintf(st->value[st->count], 256, "%s", eq + 1);
        st->count++;
    }
    fclose(f);
    return 1;
}

static int save_state(const char *path, const state_t *st)
{
    FILE *f = fopen(path, "w");
    if (!f)
        return 0;
    for (int i = 0; i < st->count; i++)
        fprintf(f, "%s=%s\n", st->key[i], st->value[i]);
    fclose(f);
    return 1;
}

static const char *get_str(const state_t *st, const char *key)
{
    for (int i = 0; i < st->count; i++)
        if (strcmp(st->key[i], key) == 0)
            return st->value[i];
    return "";
}

static long get_int(const state_t *st, const char *key)
{
    return strtol(get_str(st, key), NULL, 0);
}

static void set_str(state_t *st, const char *key, const char *value)
{
    int i = 0;
    while (i < st->count && strcmp(st->key[i], key) != 0)
        i++;
    if (i == MAX_KEYS)
        return;
    if (i == st->count) {
        snprintf(st->key[i], 64, "%s", key);
        st->count++;
    }
    snprintf(st->value[i], 256, "%s", value);
}

static void set_int(state_t *st, const char *key, long value)
{
    char text[32];
    snprintf(text, sizeof text, "%ld", value);
    set_str(st, key, text);
}

/* Loads the printer's state for a call; records the failure on the port. */
static int begin(port_t *port, state_t *st)
{
    if (!port)
        return 0;
    if (!load_state(port->path, st)) {
        port->last_error = QCW_ERR_NO_PRINTER;
        return 0;
    }
    return 1;
}

/* Saves the state after a change; 0 or an error code. */
static int finish(port_t *port, const state_t *st)
{
    if (!save_state(port->path, st))
        return port->last_error = QCW_ERR_NO_PRINTER;
    return 0;
}

/* The main status as the printer reports it: a fatal or other error overrides the file's. */
static int main_status(const state_t *st)
{
    if (get_int(st, "fatals"))
        return ST_FATAL;
    if (get_int(st, "errors"))
        return ST_ERROR;
    return (int)get_int(st, "status");
}

int IsStandbyState(int dwMainStatus)
{
    return dwMainStatus == ST_READY || dwMainStatus == ST_SLEEP;
}

int IsOKToClean(int dwMainStatus)
{
    return IsStandbyState(dwMainStatus);
}

int IsErrorState(int dwMainStatus)
{
    return dwMainStatus == ST_ERROR;
}

int IsFatalErrorState(int dwMainStatus)
{
    return dwMainStatus == ST_FATAL;
}

int IsJobPausedState(int dwJobStatus)
{
    return dwJobStatus == JOB_PAUSED;
}

void *QCW_CreatePortHandle(const char *name, const char *port)
{
    const char *dir = getenv("QCW_STATE_DIR");
    port_t *p;
    FILE *f;
    if (!dir || !name || !*name)
        return NULL;
    p = calloc(1, sizeof *p);
    snprintf(p->path, sizeof p->path, "%s/%s", dir, name);
    if (!(f = fopen(p->path, "r"))) {
        free(p);
        return NULL;
    }
    fclose(f);
    snprintf(last_opened, sizeof last_opened, "%s", p->path);
    return p;
}

int QCW_DeletePortHandle(void *port)
{
    free(port);
    return 0;
}

/* A printer reached through another computer's print server (an IPP queue) is remote. */
int IsThisARemotePrinter(const char *name)
{
    cups_dest_t *dest = cupsGetNamedDest(CUPS_HTTP_DEFAULT, name, NULL);
    const char *uri;
    int remote = 0;
    if (!dest)
        return 0;
    uri = cupsGetOption("device-uri", dest->num_options, dest->options);
    remote = uri && (strncmp(uri, "ipp", 3) == 0 || strncmp(uri, "http", 4) == 0);
    cupsFreeDests(1, dest);
    return remote;
}

int GetPrinterStatus(port_t *port, printer_status_t *status)
{
    state_t st;
    char history[256], *tok;
    int i = 0;
    if (!begin(port, &st))
        return QCW_ERR_NO_PRINTER;
    /* a cleaning shows for a few status reads, then the printer is back in standby */
    if (get_int(&st, "status") == ST_CLEANING) {
        long left = get_int(&st, "cleaning_reads") - 1;
        set_int(&st, "cleaning_reads", left > 0 ? left : 0);
        if (left < 0)
            set_int(&st, "status", ST_READY);
        finish(port, &st);
    }
    memset(status, 0, sizeof *status);
    status->dwMainStatus = main_status(&st);
    status->dwJobStatus = (int)get_int(&st, "job");
    status->dwWarningFlags = (int)get_int(&st, "warnings");
    status->dwErrorFlags = (int)get_int(&st, "errors");
    status->dwFatalFlags = (int)get_int(&st, "fatals");
    status->fSpeed = strtof(get_str(&st, "speed"), NULL);
    status->byAutoSpeedFlag = get_int(&st, "auto_speed");
    status->byBlackInk = get_int(&st, "black");
    status->byCyanInk = get_int(&st, "cyan");
    status->byMagentaInk = get_int(&st, "magenta");
    status->byYellowInk = get_int(&st, "yellow");
    status->byBlackInkOut = get_int(&st, "black_out");
    status->byCyanInkOut = get_int(&st, "cyan_out");
    status->byMagentaInkOut = get_int(&st, "magenta_out");
    status->byYellowInkOut = get_int(&st, "yellow_out");
    status->byWasteInk = get_int(&st, "waste");
    snprintf(history, sizeof history, "%s", get_str(&st, "history"));
    for (tok = strtok(history, ","); tok && i < HISTORY_SIZE; tok = strtok(NULL, ","))
        status->history[i++] = (unsigned short)strtol(tok, NULL, 0);
    return 0;
}

/* The iIndex-th set bit of flags, or -1 */
static int nth_flag(int flags, int index, int limit)
{
    for (int bit = 0; bit < limit; bit++)
        if ((flags >> bit & 1) && index-- == 0)
            return bit;
    return -1;
}

int GetStatusText(const printer_status_t *status, int language, int type, int index, char *text, int size)
{
    const char *found = NULL;
    int bit;
    (void)language; /* English only */
    if (type == 0) {
        if (index == 0 && status->dwMainStatus >= 0 && status->dwMainStatus <= ST_SLEEP)
            found = main_texts[status->dwMainStatus];
        else if (index == 0)
            found = status->dwMainStatus == ST_FATAL ? "Fatal error" : "Error";
    } else if (type == 1 && (bit = nth_flag(status->dwWarningFlags, index, 6)) >= 0) {
        found = warning_texts[bit];
    } else if (type == 2 && (bit = nth_flag(status->dwErrorFlags, index, 6)) >= 0) {
        found = error_texts[bit];
    } else if (type == 3 && (bit = nth_flag(status->dwFatalFlags, index, 4)) >= 0) {
        found = fatal_texts[bit];
    }
    if (!found)
        return 1;
    snprintf(text, size, "%s", found);
    return 0;
}

int GetHeavyColorMode(port_t *port, int *mode)
{
    state_t st;
    if (!begin(port, &st))
        return QCW_ERR_NO_PRINTER;
    *mode = (int)get_int(&st, "heavy_color");
    return 0;
}

int CancelPrinting(port_t *port)
{
    state_t st;
    if (!begin(port, &st))
        return QCW_ERR_NO_PRINTER;
    set_int(&st, "job", JOB_NONE);
    if (get_int(&st, "status") == ST_PRINTING)
        set_int(&st, "status", ST_READY);
    return finish(port, &st);
}

/* A cleaning uses ink from each colour and fills the maintenance cartridge; moving the
   printer runs the same cycle with no ink. */
static int start_cleaning(port_t *port, int ink_used)
{
    static const char *colours[] = { "black", "cyan", "magenta", "yellow" };
    state_t st;
    if (!begin(port, &st))
        return QCW_ERR_NO_PRINTER;
    if (!IsOKToClean(main_status(&st)))
        return port->last_error = QCW_ERR_NOT_READY;
    for (int i = 0; i < 4; i++) {
        long level = get_int(&st, colours[i]) - ink_used;
        set_int(&st, colours[i], level > 0 ? level : 0);
    }
    set_int(&st, "waste", get_int(&st, "waste") + ink_used);
    set_int(&st, "status", ST_CLEANING);
    set_int(&st, "cleaning_reads", 3);
    return finish(port, &st);
}

int StartLightCleaning(port_t *port)
{
    return start_cleaning(port, 1);
}

int StartMediumCleaning(port_t *port)
{
    return start_cleaning(port, 2);
}

int StartStrongCleaning(port_t *port)
{
    return start_cleaning(port, 4);
}

int PrimePrintheads(port_t *port)
{
    return start_cleaning(port, 10);
}

int MoveThePrinter(port_t *port)
{
    return start_cleaning(port, 0);
}

int GetLastWrapperError(port_t *port)
{
    return port ? port->last_error : 0;
}

static int get_text(port_t *port, const char *key, char *text, int size)
{
    state_t st;
    if (!begin(port, &st))
        return QCW_ERR_NO_PRINTER;
    snprintf(text, size, "%s", get_str(&st, key));
    return 0;
}

int GetSerialNumber(port_t *port, char *text, int size)
{
    return get_text(port, "serial", text, size);
}

int GetFirmwareVersion(port_t *port, char *text, int size)
{
    return get_text(port, "firmware", text, size);
}

/* Reads count integer keys into consecutive ints */
static int get_ints(port_t *port, const char **keys, int count, int *values)
{
    state_t st;
    if (!begin(port, &st))
        return QCW_ERR_NO_PRINTER;
    for (int i = 0; i < count; i++)
        values[i] = (int)get_int(&st, keys[i]);
    return 0;
}

static int set_ints(port_t *port, const char **keys, int count, const int *values)
{
    state_t st;
    if (!begin(port, &st))
        return QCW_ERR_NO_PRINTER;
    for (int i = 0; i < count; i++)
        set_int(&st, keys[i], values[i]);
    return finish(port, &st);
}

static const char *tof_keys[] = { "tof_gap", "tof_reflective", "tof_reflective2" };
static const char *cut_stop_keys[] = { "cut_pos", "stop_pos" };
static const char *sleep_keys[] = { "sleep_time", "deep_time" };

int GetTOFSensorValues(port_t *port, int *values)
{
    return get_ints(port, tof_keys, 3, values);
}

int GetCutStopPosition(port_t *port, int *values)
{
    return get_ints(port, cut_stop_keys, 2, values);
}

int SetCutStopPosition(port_t *port, const int *values)
{
    return set_ints(port, cut_stop_keys, 2, values);
}

int GetSleepTimer(port_t *port, int *values)
{
    return get_ints(port, sleep_keys, 2, values);
}

int SetSleepTimer(port_t *port, int sleep_time, int deep_time)
{
    int values[2] = { sleep_time, deep_time };
    return set_ints(port, sleep_keys, 2, values);
}

static int get_mode(port_t *port, const char *key, int *mode)
{
    return get_ints(port, &key, 1, mode);
}

int GetHighSuctionMode(port_t *port, int *mode)
{
    return get_mode(port, "high_suction", mode);
}

int GetAISMode(port_t *port, int *mode)
{
    return get_mode(port, "ais", mode);
}

int GetFanfoldMode(port_t *port, int *mode)
{
    return get_mode(port, "fanfold", mode);
}

int IsTOFCalibrationSetToAuto(port_t *port, short *calibration)
{
    int mode = 0, result = get_mode(port, "tof_auto", &mode);
    *calibration = (short)mode;
    return result;
}

int GetAutoClean(port_t *port, int *mode, unsigned short *pages)
{
    static const char *keys[] = { "auto_clean", "auto_clean_pages" };
    int values[2], result = get_ints(port, keys, 2, values);
    *mode = values[0];
    *pages = (unsigned short)values[1];
    return result;
}

/* Mirrors QLSCFT_CONSUMABLES */
typedef struct { int dwBladeCleanerCount, dwPurgeUnitCount; float fTransportUnitCount; } consumables_t;

int GetConsumableCounts(port_t *port, consumables_t *consumables)
{
    state_t st;
    if (!begin(port, &st))
        return QCW_ERR_NO_PRINTER;
    consumables->dwBladeCleanerCount = (int)get_int(&st, "blade_cleaner");
    consumables->dwPurgeUnitCount = (int)get_int(&st, "purge_unit");
    consumables->fTransportUnitCount = strtof(get_str(&st, "transport"), NULL);
    return 0;
}

/* Mirrors QLSCFT_CLOCK: the printer's clock runs on this machine's */
typedef struct { unsigned short wYear, wMonth, wDay, wHour, wMinute, wSecond; } clock_t_;

static void to_clock(const struct tm *tm, clock_t_ *clk)
{
    clk->wYear = tm->tm_year + 1900;
    clk->wMonth = tm->tm_mon + 1;
    clk->wDay = tm->tm_mday;
    clk->wHour = tm->tm_hour;
    clk->wMinute = tm->tm_min;
    clk->wSecond = tm->tm_sec;
}

int GetPrinterTime(port_t *port, clock_t_ *clk)
{
    state_t st;
    time_t now = time(NULL);
    if (!begin(port, &st))
        return QCW_ERR_NO_PRINTER;
    to_clock(localtime(&now), clk);
    return 0;
}

static const char *head_keys[] = { "head_large", "head_medium", "head_small" };

int GetHeadAdjustments(port_t *port, int bracket, signed char *values)
{
    state_t st;
    char text[256], *tok;
    int i = 0;
    if (bracket < 0 || bracket > 2)
        return port->last_error = QCW_ERR_BAD_ARGUMENT;
    if (!begin(port, &st))
        return QCW_ERR_NO_PRINTER;
    memset(values, 0, 8);
    snprintf(text, sizeof text, "%s", get_str(&st, head_keys[bracket]));
    for (tok = strtok(text, ","); tok && i < 8; tok = strtok(NULL, ","))
        values[i++] = (signed char)strtol(tok, NULL, 10);
    return 0;
}

int SetHeadAdjustments(port_t *port, int bracket, const signed char *values)
{
    state_t st;
    char text[64];
    if (bracket < 0 || bracket > 2)
        return port->last_error = QCW_ERR_BAD_ARGUMENT;
    if (!begin(port, &st))
        return QCW_ERR_NO_PRINTER;
    snprintf(text, sizeof text, "%d,%d,%d,%d,%d,%d,%d,%d", values[0], values[1], values[2],
             values[3], values[4], values[5], values[6], values[7]);
    set_str(&st, head_keys[bracket], text);
    return finish(port, &st);
}

/* Mirrors QLSCFT_NETWORKINFO */
typedef struct { int iDHCP; char cMACAddr[17], cIPAddr[16], cSubnet[16], cGateway[16]; } network_t;

int GetNetworkSettings(port_t *port, network_t *info)
{
    state_t st;
    if (!begin(port, &st))
        return QCW_ERR_NO_PRINTER;
    memset(info, 0, sizeof *info);
    info->iDHCP = (int)get_int(&st, "dhcp");
    strncpy(info->cMACAddr, get_str(&st, "mac"), sizeof info->cMACAddr);
    strncpy(info->cIPAddr, get_str(&st, "ip"), sizeof info->cIPAddr - 1);
    strncpy(info->cSubnet, get_str(&st, "subnet"), sizeof info->cSubnet - 1);
    strncpy(info->cGateway, get_str(&st, "gateway"), sizeof info->cGateway - 1);
    return 0;
}

/* Mirrors QLSCFT_ERROR_HISTORY */
#define HISTORY_ENTRIES 16
typedef struct { unsigned short wErrCode; clock_t_ clk; } error_entry_t;
typedef struct { error_entry_t edError[HISTORY_ENTRIES], edFatal[HISTORY_ENTRIES]; } error_history_t;

static void parse_history(const char *list, error_entry_t *entries)
{
    char text[256], *entry, *rest = text;
    int i = 0;
    snprintf(text, sizeof text, "%s", list);
    while ((entry = strsep(&rest, ";")) && i < HISTORY_ENTRIES) {
        struct tm tm = { 0 };
        char *at = strchr(entry, '@');
        if (!*entry)
            continue;
        entries[i].wErrCode = (unsigned short)strtol(entry, NULL, 16);
        if (at && sscanf(at + 1, "%d-%d-%d %d:%d:%d", &tm.tm_year, &tm.tm_mon, &tm.tm_mday,
                         &tm.tm_hour, &tm.tm_min, &tm.tm_sec) == 6) {
            tm.tm_year -= 1900;
            tm.tm_mon -= 1;
            to_clock(&tm, &entries[i].clk);
        }
        i++;
    }
}

int GetErrorHistory(port_t *port, error_history_t *history)
{
    state_t st;
    if (!begin(port, &st))
        return QCW_ERR_NO_PRINTER;
    memset(history, 0, sizeof *history);
    parse_history(get_str(&st, "error_history"), history->edError);
    parse_history(get_str(&st, "fatal_history"), history->edFatal);
    return 0;
}

/* The descriptions live in the state of the printer last opened; a code with none gets a
   generic text. */
int GetErrorDescription(unsigned short code, int language, char *text, int size)
{
    state_t st;
    char key[16];
    const char *desc;
    (void)language; /* English only */
    snprintf(key, sizeof key, "desc_%04X", code);
    load_state(last_opened, &st);
    desc = get_str(&st, key);
    if (!*desc)
        snprintf(text, size, "Error %04X", code);
    else
        snprintf(text, size, "%s", desc);
    for (char *bar = strchr(text, '|'); bar; bar = strchr(bar, '|'))
        *bar = '\n';
    return 0;
}

/* Printing counts the labels in the newest job of the history; what is printed is added to
   the printer's output, the file "<printer>.printed" beside its state. */
static int print_labels(port_t *port, const char *what, int copies)
{
    state_t st;
    char history[256], output[PATH_MAX + 8];
    const char *rest;
    FILE *f;
    if (copies < 1)
        return port->last_error = QCW_ERR_BAD_ARGUMENT;
    if (!begin(port, &st))
        return QCW_ERR_NO_PRINTER;
    if (!IsStandbyState(main_status(&st)))
        return port->last_error = QCW_ERR_NOT_READY;
    rest = strchr(get_str(&st, "history"), ',');
    snprintf(history, sizeof history, "%ld%s", get_int(&st, "history") + copies, rest ? rest : "");
    set_str(&st, "history", history);
    snprintf(output, sizeof output, "%s.printed", port->path);
    if (!(f = fopen(output, "a")))
        return port->last_error = QCW_ERR_FILE;
    for (int i = 0; i < copies; i++)
        fprintf(f, "%s\n", what);
    fclose(f);
    return finish(port, &st);
}

int PrintNozzleCheckPattern(port_t *port, int copies)
{
    return print_labels(port, "[nozzle check pattern]", copies);
}

int PrintText(port_t *port, const char *text, int copies)
{
    return print_labels(port, text ? text : "", copies);
}

int PrintAdjustmentPattern(port_t *port, int pattern, int bracket)
{
    static const char *patterns[] = { "[standard registration pattern]",
        "[manual registration pattern]", "[missing dot pattern]" };
    if (pattern < 0 || pattern > 2 || bracket < 0 || bracket > 2)
        return port->last_error = QCW_ERR_BAD_ARGUMENT;
    return print_labels(port, patterns[pattern], 1);
}

int SaveManufacturerLogs(port_t *port, const char *path)
{
    state_t st;
    if (!begin(port, &st))
        return QCW_ERR_NO_PRINTER;
    return save_state(path, &st) ? 0 : (port->last_error = QCW_ERR_FILE);
}

/* The firmware file names its version on a line "version=..." */
int UpgradeFirmware(port_t *port, const char *path)
{
    state_t st, file;
    const char *version;
    if (!begin(port, &st))
        return QCW_ERR_NO_PRINTER;
    if (!load_state(path, &file) || !*(version = get_str(&file, "version")))
        return port->last_error = QCW_ERR_FILE;
    set_str(&st, "firmware", version);
    return finish(port, &st);
}

int SetSerialNumber(port_t *port, const char *serial)
{
    state_t st;
    if (!serial || !*serial || strchr(serial, '\n'))
        return port->last_error = QCW_ERR_BAD_ARGUMENT;
    if (!begin(port, &st))
        return QCW_ERR_NO_PRINTER;
    set_str(&st, "serial", serial);
    return finish(port, &st);
}

int SetHighSuctionMode(port_t *port, int mode)
{
    return set_ints(port, (const char *[]){ "high_suction" }, 1, &mode);
}

int SetAutoClean(port_t *port, int mode, unsigned short pages)
{
    static const char *keys[] = { "auto_clean", "auto_clean_pages" };
    int values[2] = { mode, pages };
    return set_ints(port, keys, 2, values);
}

int ClearTransportCount(port_t *port)
{
    state_t st;
    if (!begin(port, &st))
        return QCW_ERR_NO_PRINTER;
    set_int(&st, "transport", 0);
    return finish(port, &st);
}

int ResetConsumableCount(port_t *port, int consumable)
{
    state_t st;
    if (consumable < 0 || consumable > 1)
        return port->last_error = QCW_ERR_BAD_ARGUMENT;
    if (!begin(port, &st))
        return QCW_ERR_NO_PRINTER;
    set_int(&st, consumable ? "blade_cleaner" : "purge_unit", 0);
    return finish(port, &st);
}

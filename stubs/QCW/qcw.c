/*
 * Stand-in for the QL-111's SDK library (QCW.dll), mapped in by <dllmap> under Mono.
 * It simulates one QL-111 per printer: the printer's state is a plain key=value file named
 * after the printer, in the folder named by QCW_STATE_DIR. Reads come from the file, and
 * writes and actions change it as the printer would. Texts are in English.
 *
 * State keys (missing ones read as 0): status, job, warnings, errors, fatals (bit flags),
 * speed (in/s), auto_speed, heavy_color, black, cyan, magenta, yellow (ink %), black_out,
 * cyan_out, magenta_out, yellow_out, waste (%), history (labels per job, newest first),
 * cleaning_reads (status reads left until a cleaning ends).
 */
#include <cups/cups.h>
#include <limits.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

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

#define MAX_KEYS 64
#define HISTORY_SIZE 4

typedef struct { char path[PATH_MAX]; } port_t;

/* Mirrors QLSCFT_PRINTER_STATUS field for field */
typedef struct {
    int dwMainStatus, dwJobStatus, dwWarningFlags, dwErrorFlags, dwFatalFlags;
    float fSpeed;
    unsigned char byAutoSpeedFlag, byBlackInk, byCyanInk, byMagentaInk, byYellowInk;
    unsigned char byBlackInkOut, byCyanInkOut, byMagentaInkOut, byYellowInkOut, byWasteInk;
    unsigned short history[HISTORY_SIZE];
} printer_status_t;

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

static void set_int(state_t *st, const char *key, long value)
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
    snprintf(st->value[i], 256, "%ld", value);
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

int IsOKToClean(int dwMainStatus)
{
    return dwMainStatus == ST_READY || dwMainStatus == ST_SLEEP;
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
    if (!port || !load_state(port->path, &st))
        return QCW_ERR_NO_PRINTER;
    /* a cleaning shows for a few status reads, then the printer is back in standby */
    if (get_int(&st, "status") == ST_CLEANING) {
        long left = get_int(&st, "cleaning_reads") - 1;
        set_int(&st, "cleaning_reads", left > 0 ? left : 0);
        if (left < 0)
            set_int(&st, "status", ST_READY);
        save_state(port->path, &st);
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
    if (!port || !load_state(port->path, &st))
        return QCW_ERR_NO_PRINTER;
    *mode = (int)get_int(&st, "heavy_color");
    return 0;
}

int CancelPrinting(port_t *port)
{
    state_t st;
    if (!port || !load_state(port->path, &st))
        return QCW_ERR_NO_PRINTER;
    set_int(&st, "job", JOB_NONE);
    if (get_int(&st, "status") == ST_PRINTING)
        set_int(&st, "status", ST_READY);
    return save_state(port->path, &st) ? 0 : QCW_ERR_NO_PRINTER;
}

/* A cleaning uses ink from each colour and fills the maintenance cartridge. */
static int start_cleaning(port_t *port, int ink_used)
{
    static const char *colours[] = { "black", "cyan", "magenta", "yellow" };
    state_t st;
    if (!port || !load_state(port->path, &st))
        return QCW_ERR_NO_PRINTER;
    if (!IsOKToClean(main_status(&st)))
        return QCW_ERR_NOT_READY;
    for (int i = 0; i < 4; i++) {
        long level = get_int(&st, colours[i]) - ink_used;
        set_int(&st, colours[i], level > 0 ? level : 0);
    }
    set_int(&st, "waste", get_int(&st, "waste") + ink_used);
    set_int(&st, "status", ST_CLEANING);
    set_int(&st, "cleaning_reads", 3);
    return save_state(port->path, &st) ? 0 : QCW_ERR_NO_PRINTER;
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

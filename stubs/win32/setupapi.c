/*
 * Stand-in for setupapi.dll: the INF functions that SetupApiWrapper declares (SetupOpenInfFile,
 * SetupEnumInfSections, SetupFindFirstLine, SetupGetFieldCount, SetupGetStringField,
 * SetupCloseInfFile) and SetupUninstallOEMInf, built into libwin32.so and mapped in by <dllmap>.
 * Strings come in and go out as UTF-8; failures set errno to the Win32 error code, which Mono
 * hands to Marshal.GetLastWin32Error.
 *
 * INF files are really parsed: [Section] headers (names compared case-insensitively, repeated
 * sections joined), lines "key = value1, value2" or values without a key, ';' comments outside
 * quotes, "quoted" values ("" is a quote inside them), a trailing '\' joining the next line, and
 * %token% replaced from [Strings] (%% is a percent sign). UTF-16 files with a byte order mark
 * are read too. Backslashes in paths are turned into '/'; the driver store is the folder
 * C:/Windows/inf under the working directory.
 */
#include <ctype.h>
#include <dirent.h>
#include <errno.h>
#include <limits.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>

void unix_path(char *out, size_t size, const char *path); /* win32.c */

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_ACCESS_DENIED 5
#define ERROR_INVALID_HANDLE 6
#define ERROR_NOT_ENOUGH_MEMORY 8
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_NO_MORE_ITEMS 259
#define ERROR_LINE_NOT_FOUND ((int)0xE0000102)
#define ERROR_EXPECTED_SECTION_NAME ((int)0xE0000201)
#define ERROR_BAD_SECTION_NAME_LINE ((int)0xE0000202)
#define ERROR_CLASS_MISMATCH ((int)0xE0000203)

#define INF_MAGIC 0x31464E49u
#define DRIVER_STORE "C:/Windows/inf"

typedef struct {
    char *key;          /* NULL when the line has no '=' */
    char **fields;      /* the values, field 1 onwards */
    int count;
} inf_line;

typedef struct {
    char *name;
    inf_line *lines;
    int count;
} inf_section;

typedef struct {
    unsigned int magic;
    inf_section *sections;
    int count;
} inf_file;

typedef struct {
    void *Inf;
    void *CurrentInf;
    unsigned int Section;
    unsigned int Line;
} INFCONTEXT;

/* a growing string */
typedef struct {
    char *text;
    size_t length, size;
} buffer;

static void buffer_add(buffer *b, char c)
{
    if (b->length + 2 > b->size) {
        b->size = b->size ? b->size * 2 : 64;
        b->text = realloc(b->text, b->size);
    }
    b->text[b->length++] = c;
    b->text[b->length] = 0;
}

static char *buffer_take(buffer *b)
{
    char *text = b->text ? b->text : strdup("");
    b->text = NULL;
    b->length = b->size = 0;
    return text;
}

static void add_utf8(buffer *b, unsigned long code)
{
    if (code < 0x80) {
        buffer_add(b, (char)code);
    } else if (code < 0x800) {
        buffer_add(b, (char)(0xC0 | (code >> 6)));
        buffer_add(b, (char)(0x80 | (code & 0x3F)));
    } else if (code < 0x10000) {
        buffer_add(b, (char)(0xE0 | (code >> 12)));
        buffer_add(b, (char)(0x80 | ((code >> 6) & 0x3F)));
        buffer_add(b, (char)(0x80 | (code & 0x3F)));
    } else {
        buffer_add(b, (char)(0xF0 | (code >> 18)));
        buffer_add(b, (char)(0x80 | ((code >> 12) & 0x3F)));
        buffer_add(b, (char)(0x80 | ((code >> 6) & 0x3F)));
        buffer_add(b, (char)(0x80 | (code & 0x3F)));
    }
}

/* the whole file as UTF-8 text without a byte order mark, or NULL */
static char *read_text(FILE *f)
{
    buffer raw = {0}, text = {0};
    int c;
    while ((c = fgetc(f)) != EOF)
        buffer_add(&raw, (char)c);
    if (raw.length >= 2 && (unsigned char)raw.text[0] == 0xFF && (unsigned char)raw.text[1] == 0xFE) {
        unsigned char *u = (unsigned char *)raw.text;
        for (size_t i = 2; i + 1 < raw.length; i += 2) {
            unsigned long code = u[i] | (u[i + 1] << 8);
            if (code >= 0xD800 && code < 0xDC00 && i + 3 < raw.length) {
                unsigned long low = u[i + 2] | (u[i + 3] << 8);
                code = 0x10000 + ((code - 0xD800) << 10) + (low - 0xDC00);
                i += 2;
            }
            add_utf8(&text, code);
        }
        free(raw.text);
        return buffer_take(&text);
    }
    if (raw.length >= 3 && memcmp(raw.text, "\xEF\xBB\xBF", 3) == 0)
        memmove(raw.text, raw.text + 3, raw.length - 2);
    return buffer_take(&raw);
}

static inf_section *find_section(inf_file *inf, const char *name)
{
    for (int i = 0; i < inf->count; i++)
        if (strcasecmp(inf->sections[i].name, name) == 0)
            return &inf->sections[i];
    return NULL;
}

/* a line without '=' holding one value answers to that value as its key */
static const char *line_key(const inf_line *line)
{
    if (line->key)
        return line->key;
    return line->count == 1 ? line->fields[0] : NULL;
}

static void free_inf(inf_file *inf)
{
    for (int i = 0; i < inf->count; i++) {
        inf_section *section = &inf->sections[i];
        for (int j = 0; j < section->count; j++) {
            for (int k = 0; k < section->lines[j].count; k++)
                free(section->lines[j].fields[k]);
            free(section->lines[j].fields);
            free(section->lines[j].key);
        }
        free(section->lines);
        free(section->name);
    }
    free(inf->sections);
    inf->magic = 0;
    free(inf);
}

/* the value of a [Strings] (or [Strings.<language>]) entry, or NULL */
static const char *find_string(inf_file *inf, const char *token)
{
    for (int pass = 0; pass < 2; pass++) {
        for (int i = 0; i < inf->count; i++) {
            inf_section *section = &inf->sections[i];
            if (pass == 0 ? strcasecmp(section->name, "Strings") != 0
                          : strncasecmp(section->name, "Strings.", 8) != 0)
                continue;
            for (int j = 0; j < section->count; j++)
                if (section->lines[j].key && strcasecmp(section->lines[j].key, token) == 0)
                    return section->lines[j].count ? section->lines[j].fields[0] : "";
        }
    }
    return NULL;
}

/* replaces each %token% of text from the strings sections; unknown tokens stay as they are */
static char *expand(inf_file *inf, char *text)
{
    buffer out = {0};
    char *p = text;
    if (!strchr(text, '%'))
        return text;
    while (*p) {
        char *end = (*p == '%') ? strchr(p + 1, '%') : NULL;
        if (!end) {
            buffer_add(&out, *p++);
            continue;
        }
        if (end == p + 1) {
            buffer_add(&out, '%');
        } else {
            const char *value;
            *end = 0;
            value = find_string(inf, p + 1);
            *end = '%';
            if (value) {
                while (*value)
                    buffer_add(&out, *value++);
            } else {
                for (char *q = p; q <= end; q++)
                    buffer_add(&out, *q);
            }
        }
        p = end + 1;
    }
    free(text);
    return buffer_take(&out);
}

/* parses text into inf; on a bad line returns its Win32 error and sets *bad_line */
static int parse(inf_file *inf, const char *text, unsigned int *bad_line)
{
    inf_section *section = NULL;
    inf_line line = {0};
    buffer field = {0};
    size_t keep = 0;            /* length of field without its trailing blanks */
    int quoted = 0, content = 0;
    unsigned int number = 1, start = 1;
    const char *p = text;

    for (;;) {
        char c = *p;
        if (quoted && c && c != '\n') {
            p++;
            if (c == '"' && *p == '"') {
                buffer_add(&field, '"');
                p++;
            } else if (c == '"') {
                quoted = 0;
            } else if (c != '\r') {
                buffer_add(&field, c);
            }
            keep = field.length;
            continue;
        }
        quoted = 0;
        if (c == '[' && !content) {
            const char *close = p + 1;
            char *name;
            while (*close && *close != ']' && *close != '\n')
                close++;
            if (*close != ']') {
                *bad_line = number;
                free(field.text);
                return ERROR_BAD_SECTION_NAME_LINE;
            }
            while (p + 1 < close && isspace((unsigned char)p[1]))
                p++;
            while (close > p + 1 && isspace((unsigned char)close[-1]))
                close--;
            name = strndup(p + 1, close - p - 1);
            section = find_section(inf, name);
            if (section) {
                free(name);
            } else {
                inf->sections = realloc(inf->sections, (inf->count + 1) * sizeof *inf->sections);
                section = &inf->sections[inf->count++];
                section->name = name;
                section->lines = NULL;
                section->count = 0;
            }
            p = strchr(p, ']') + 1;
            while (*p && *p != '\n')
                p++;
            continue;
        }
        if (c == '\\') {
            /* a backslash that only blanks or a comment follow joins the next line */
            const char *q = p + 1;
            while (*q == ' ' || *q == '\t' || *q == '\r')
                q++;
            if (*q == ';')
                while (*q && *q != '\n')
                    q++;
            if (*q == '\n' || !*q) {
                p = *q ? q + 1 : q;
                number++;
                continue;
            }
        }
        if (c == ';') {
            while (*p && *p != '\n')
                p++;
            continue;
        }
        if (c == '"') {
            quoted = content = 1;
            p++;
            continue;
        }
        if (c == ',' || c == '=' || c == '\n' || !c) {
            if (c == '=' && (line.key || line.count)) {
                /* only the first '=' of a line separates its key */
                buffer_add(&field, c);
                keep = field.length;
                p++;
                continue;
            }
            if (content || c == ',' || c == '=') {
                field.length = keep;
                if (field.text)
                    field.text[keep] = 0;
                if (c == '=') {
                    line.key = buffer_take(&field);
                } else {
                    line.fields = realloc(line.fields, (line.count + 1) * sizeof *line.fields);
                    line.fields[line.count++] = buffer_take(&field);
                }
                keep = 0;
                content = 1;
            }
            if (c == ',' || c == '=') {
                p++;
                continue;
            }
            if (content) {
                if (!section) {
                    *bad_line = start;
                    free(line.key);
                    for (int i = 0; i < line.count; i++)
                        free(line.fields[i]);
                    free(line.fields);
                    free(field.text);
                    return ERROR_EXPECTED_SECTION_NAME;
                }
                section->lines = realloc(section->lines, (section->count + 1) * sizeof *section->lines);
                section->lines[section->count++] = line;
                memset(&line, 0, sizeof line);
                content = 0;
            }
            if (!c)
                break;
            p++;
            number++;
            start = number;
            continue;
        }
        p++;
        if (c == '\r' || ((c == ' ' || c == '\t') && field.length == 0))
            continue;
        buffer_add(&field, c);
        content = 1;
        if (c != ' ' && c != '\t')
            keep = field.length;
    }
    free(field.text);

    /* %token% is replaced everywhere but in the strings sections themselves */
    for (int i = 0; i < inf->count; i++) {
        inf_section *s = &inf->sections[i];
        if (strcasecmp(s->name, "Strings") == 0 || strncasecmp(s->name, "Strings.", 8) == 0)
            continue;
        for (int j = 0; j < s->count; j++) {
            if (s->lines[j].key)
                s->lines[j].key = expand(inf, s->lines[j].key);
            for (int k = 0; k < s->lines[j].count; k++)
                s->lines[j].fields[k] = expand(inf, s->lines[j].fields[k]);
        }
    }
    return 0;
}


/* the file as named, with '/' for '\', or for a bare name from the driver store or system32 */
static FILE *open_inf(const char *name)
{
    char path[PATH_MAX];
    FILE *f = fopen(name, "rb");
    if (f)
        return f;
    unix_path(path, sizeof path, name);
    f = fopen(path, "rb");
    if (f || strchr(name, '/') || strchr(name, '\\'))
        return f;
    snprintf(path, sizeof path, "%s/%s", DRIVER_STORE, name);
    f = fopen(path, "rb");
    if (!f) {
        snprintf(path, sizeof path, "C:/Windows/system32/%s", name);
        f = fopen(path, "rb");
    }
    return f;
}

static inf_file *check_handle(void *handle)
{
    inf_file *inf = handle;
    if (!inf || handle == (void *)-1 || inf->magic != INF_MAGIC) {
        errno = ERROR_INVALID_HANDLE;
        return NULL;
    }
    return inf;
}

/* the line a context points at, or NULL */
static inf_line *context_line(const INFCONTEXT *context)
{
    inf_file *inf = context ? check_handle(context->Inf) : NULL;
    if (!context)
        errno = ERROR_INVALID_PARAMETER;
    if (!inf)
        return NULL;
    if (context->Section >= (unsigned int)inf->count
        || context->Line >= (unsigned int)inf->sections[context->Section].count) {
        errno = ERROR_LINE_NOT_FOUND;
        return NULL;
    }
    return &inf->sections[context->Section].lines[context->Line];
}

/* copies text into a caller's buffer the SetupAPI way: the size needed always, counting NUL */
static int copy_out(const char *text, char *out, int size, int *required)
{
    int needed = (int)strlen(text) + 1;
    if (required)
        *required = needed;
    if (!out)
        return 1;
    if (size < needed) {
        errno = ERROR_INSUFFICIENT_BUFFER;
        return 0;
    }
    memcpy(out, text, needed);
    return 1;
}

/* setupapi: style is not checked (old NT and Windows 95 INFs alike); a class must match */
void *SetupOpenInfFile(const char *fileName, const char *infClass, int infStyle,
                       unsigned int *errorLine)
{
    inf_file *inf;
    char *text;
    unsigned int bad = 0;
    int error;
    FILE *f;
    (void)infStyle;
    if (errorLine)
        *errorLine = 0;
    if (!fileName || !*fileName) {
        errno = ERROR_INVALID_PARAMETER;
        return (void *)-1;
    }
    f = open_inf(fileName);
    if (!f) {
        errno = ERROR_FILE_NOT_FOUND;
        return (void *)-1;
    }
    text = read_text(f);
    fclose(f);
    inf = calloc(1, sizeof *inf);
    if (!text || !inf) {
        free(text);
        free(inf);
        errno = ERROR_NOT_ENOUGH_MEMORY;
        return (void *)-1;
    }
    inf->magic = INF_MAGIC;
    error = parse(inf, text, &bad);
    free(text);
    if (!error && infClass && *infClass) {
        inf_section *version = find_section(inf, "Version");
        const char *class = NULL;
        for (int i = 0; version && i < version->count; i++)
            if (version->lines[i].key && strcasecmp(version->lines[i].key, "Class") == 0
                && version->lines[i].count)
                class = version->lines[i].fields[0];
        if (!class || strcasecmp(class, infClass) != 0)
            error = ERROR_CLASS_MISMATCH;
    }
    if (error) {
        free_inf(inf);
        if (errorLine)
            *errorLine = bad;
        errno = error;
        return (void *)-1;
    }
    errno = 0;
    return inf;
}

void SetupCloseInfFile(void *infHandle)
{
    inf_file *inf = check_handle(infHandle);
    if (inf)
        free_inf(inf);
}

/* setupapi: the sections in the order they first appear */
int SetupEnumInfSections(void *infHandle, unsigned int index, char *returnBuffer,
                         int returnBufferSize, unsigned int *requiredSize)
{
    inf_file *inf = check_handle(infHandle);
    int needed = 0, result;
    if (!inf)
        return 0;
    if (index >= (unsigned int)inf->count) {
        errno = ERROR_NO_MORE_ITEMS;
        return 0;
    }
    result = copy_out(inf->sections[index].name, returnBuffer, returnBufferSize, &needed);
    if (requiredSize)
        *requiredSize = (unsigned int)needed;
    return result;
}

/* setupapi: the first line whose key matches (case-insensitively), or the first line */
int SetupFindFirstLine(void *infHandle, const char *section, const char *key, INFCONTEXT *context)
{
    inf_file *inf = check_handle(infHandle);
    inf_section *found;
    if (!inf)
        return 0;
    if (!section || !context) {
        errno = ERROR_INVALID_PARAMETER;
        return 0;
    }
    found = find_section(inf, section);
    for (int i = 0; found && i < found->count; i++) {
        const char *line_name = line_key(&found->lines[i]);
        if (!key || (line_name && strcasecmp(line_name, key) == 0)) {
            context->Inf = context->CurrentInf = inf;
            context->Section = (unsigned int)(found - inf->sections);
            context->Line = (unsigned int)i;
            return 1;
        }
    }
    errno = ERROR_LINE_NOT_FOUND;
    return 0;
}

/* setupapi: the values of the line, not counting its key */
int SetupGetFieldCount(INFCONTEXT *context)
{
    inf_line *line = context_line(context);
    return line ? line->count : 0;
}

/* setupapi: field 0 is the key, 1 and up the values */
int SetupGetStringField(INFCONTEXT *context, int fieldIndex, char *returnBuffer,
                        int returnBufferSize, int *requiredSize)
{
    inf_line *line = context_line(context);
    const char *text;
    if (!line)
        return 0;
    text = fieldIndex == 0 ? line_key(line)
         : (fieldIndex > 0 && fieldIndex <= line->count) ? line->fields[fieldIndex - 1] : NULL;
    if (!text) {
        errno = ERROR_INVALID_PARAMETER;
        return 0;
    }
    return copy_out(text, returnBuffer, returnBufferSize, requiredSize);
}

/* the entry of dir named name, case-insensitively, into path; 0 when there is none */
static int store_path(const char *dir, const char *name, char *path, size_t size)
{
    struct dirent *entry;
    DIR *d = opendir(dir);
    int found = 0;
    while (d && !found && (entry = readdir(d)))
        if (strcasecmp(entry->d_name, name) == 0) {
            snprintf(path, size, "%s/%s", dir, entry->d_name);
            found = 1;
        }
    if (d)
        closedir(d);
    return found;
}

/* setupapi: removes oemN.inf and its .pnf from the driver store; a path before the name is
   dropped, and there are no devices here that could keep it (SUOI_FORCEDELETE or not) */
int SetupUninstallOEMInf(const char *infFileName, unsigned int flags, void *reserved)
{
    char path[PATH_MAX], pnf[NAME_MAX + 1];
    const char *name;
    char *dot;
    (void)flags;
    if (!infFileName || reserved) {
        errno = ERROR_INVALID_PARAMETER;
        return 0;
    }
    name = infFileName;
    for (const char *p = infFileName; *p; p++)
        if (*p == '/' || *p == '\\')
            name = p + 1;
    if (!*name || strlen(name) > NAME_MAX) {
        errno = ERROR_INVALID_PARAMETER;
        return 0;
    }
    if (!store_path(DRIVER_STORE, name, path, sizeof path)) {
        errno = ERROR_FILE_NOT_FOUND;
        return 0;
    }
    if (unlink(path) != 0) {
        errno = (errno == ENOENT) ? ERROR_FILE_NOT_FOUND : ERROR_ACCESS_DENIED;
        return 0;
    }
    snprintf(pnf, sizeof pnf, "%s", name);
    dot = strrchr(pnf, '.');
    if (dot && strlen(dot) == 4) {
        strcpy(dot, ".pnf");
        if (store_path(DRIVER_STORE, pnf, path, sizeof path))
            unlink(path);
    }
    errno = 0;
    return 1;
}

/*
 * Stand-in for the parts of Windows' kernel32 that the program calls, built as libkernel32.so:
 * the INI profile functions (SetLogForm, DataRead, RP1210BVendor) and LoadLibrary,
 * GetProcAddress and FreeLibrary (RP1210BVendor) on dlopen, dlsym and dlclose.
 * INI rules as Windows has them: section and key compared without case, blanks around names and
 * values ignored, ';' lines are comments, a missing file or key gives the default.
 * Backslashes in paths are read as slashes.
 */
#include <ctype.h>
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

static char *unix_path(const char *path)
{
    char *p = strdup(path), *c;
    for (c = p; *c; c++)
        if (*c == '\\')
            *c = '/';
    return p;
}

/* The whole file, NUL-terminated; NULL when it cannot be read. */
static char *read_file(const char *path)
{
    char *p = unix_path(path), *buf = NULL;
    FILE *f = fopen(p, "rb");
    long n;
    free(p);
    if (!f)
        return NULL;
    fseek(f, 0, SEEK_END);
    n = ftell(f);
    fseek(f, 0, SEEK_SET);
    buf = malloc(n + 1);
    n = (long)fread(buf, 1, n, f);
    buf[n] = '\0';
    fclose(f);
    return buf;
}

/* Trims the blanks around [*s, *e). */
static void trim(const char **s, const char **e)
{
    while (*s < *e && isspace((unsigned char)**s))
        (*s)++;
    while (*e > *s && isspace((unsigned char)(*e)[-1]))
        (*e)--;
}

static int same(const char *s, const char *e, const char *name)
{
    size_t n = strlen(name);
    return (size_t)(e - s) == n && strncasecmp(s, name, n) == 0;
}

/*
 * Walks the lines of text. Sets *sec_end to where the section ends (where a key is added), or
 * NULL when there is no such section. Returns the line of the key, with the value's bounds in
 * *val and *val_end, or NULL.
 */
static const char *find_key(const char *text, const char *section, const char *key,
                            const char **val, const char **val_end, const char **sec_end)
{
    const char *line = text;
    int in_section = 0;
    *sec_end = NULL;
    while (*line) {
        const char *end = strchr(line, '\n'), *s = line, *e;
        const char *next = end ? end + 1 : line + strlen(line);
        e = end ? end : next;
        trim(&s, &e);
        if (s < e && *s == '[') {
            const char *ns = s + 1, *ne = memchr(s, ']', e - s);
            if (in_section)
                return NULL;
            in_section = 0;
            if (ne) {
                trim(&ns, &ne);
                in_section = same(ns, ne, section);
                if (in_section)
                    *sec_end = next;
            }
        } else if (in_section && s < e && *s != ';') {
            const char *eq = memchr(s, '=', e - s);
            if (eq) {
                const char *ks = s, *ke = eq, *vs = eq + 1, *ve = e;
                trim(&ks, &ke);
                trim(&vs, &ve);
                if (same(ks, ke, key)) {
                    *val = vs;
                    *val_end = ve;
                    return line;
                }
            }
            *sec_end = next;
        }
        line = next;
    }
    return NULL;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *ret, int size, const char *file)
{
    char *text = read_file(file);
    const char *v = NULL, *ve = NULL, *sec_end;
    int n;
    if (text && find_key(text, section, key, &v, &ve, &sec_end)) {
        n = (int)(ve - v);
    } else {
        v = def ? def : "";
        n = (int)strlen(v);
    }
    if (size <= 0) {
        free(text);
        return 0;
    }
    if (n > size - 1)
        n = size - 1;
    memcpy(ret, v, n);
    ret[n] = '\0';
    free(text);
    return n;
}

unsigned int GetPrivateProfileInt(const char *section, const char *key, int def, const char *file)
{
    char *text = read_file(file);
    const char *v, *ve, *sec_end;
    unsigned int n = 0;
    if (!text || !find_key(text, section, key, &v, &ve, &sec_end)) {
        free(text);
        return (unsigned int)def;
    }
    while (v < ve && isdigit((unsigned char)*v))
        n = n * 10 + (unsigned int)(*v++ - '0');
    free(text);
    return n;
}

long WritePrivateProfileString(const char *section, const char *key, const char *val,
                               const char *file)
{
    char *text = read_file(file), *path;
    const char *v, *ve, *sec_end, *line;
    FILE *f;
    if (!text)
        text = strdup("");
    line = find_key(text, section, key, &v, &ve, &sec_end);
    path = unix_path(file);
    f = fopen(path, "wb");
    free(path);
    if (!f) {
        free(text);
        return 0;
    }
    if (line) {
        /* Replace the value of the key's line. */
        const char *end = strchr(line, '\n');
        fwrite(text, 1, line - text, f);
        fprintf(f, "%s=%s", key, val);
        fputs(end ? end : "", f);
        if (!end)
            fputs("\n", f);
    } else if (sec_end) {
        /* Add the key at the end of its section. */
        fwrite(text, 1, sec_end - text, f);
        if (sec_end > text && sec_end[-1] != '\n')
            fputs("\n", f);
        fprintf(f, "%s=%s\n", key, val);
        fputs(sec_end, f);
    } else {
        /* Add the section at the end of the file. */
        fputs(text, f);
        if (*text && text[strlen(text) - 1] != '\n')
            fputs("\n", f);
        fprintf(f, "[%s]\n%s=%s\n", section, key, val);
    }
    fclose(f);
    free(text);
    return 1;
}

void *LoadLibrary(const char *name)
{
    return dlopen(name, RTLD_NOW);
}

void *GetProcAddress(void *module, const char *name)
{
    return dlsym(module, name);
}

int FreeLibrary(void *module)
{
    return dlclose(module) == 0;
}

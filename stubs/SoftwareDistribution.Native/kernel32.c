/* Stand-in for the few Windows kernel32 calls the business layer makes that Mono does not provide (built into
 * libswdnative.so): the DLL search folder (Linux loads libraries from its own paths, so it is only accepted) and
 * reading a value of an INI file. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

int SetDllDirectory(const char *path) { return 1; }
int SetDllDirectoryA(const char *path) { return 1; }
int SetDllDirectoryW(const uint16_t *path) { return 1; }

static char *narrow(const uint16_t *text)
{
    size_t n = 0;
    while (text && text[n]) n++;
    char *out = malloc(n + 1);
    for (size_t i = 0; i < n; i++) out[i] = text[i] < 128 ? (char)text[i] : '?';
    out[n] = 0;
    return out;
}

static char *trim(char *text)
{
    while (*text == ' ' || *text == '\t') text++;
    char *end = text + strlen(text);
    while (end > text && (end[-1] == ' ' || end[-1] == '\t' || end[-1] == '\r' || end[-1] == '\n')) *--end = 0;
    return text;
}

/* The value of the key in the section of the INI file (names compared without regard to case), else the default,
 * copied into the buffer; returns the number of characters copied. */
uint32_t GetPrivateProfileStringW(const uint16_t *section, const uint16_t *key, const uint16_t *defaultValue,
                                  uint16_t *buffer, uint32_t size, const uint16_t *fileName)
{
    char *wantedSection = narrow(section), *wantedKey = narrow(key), *file = narrow(fileName);
    char *value = narrow(defaultValue);
    FILE *ini = fopen(file, "r");
    if (ini) {
        char line[4096];
        int inSection = 0;
        while (fgets(line, sizeof line, ini)) {
            char *text = trim(line);
            if (*text == '[') {
                char *close = strchr(text, ']');
                if (close) *close = 0;
                inSection = strcasecmp(trim(text + 1), wantedSection) == 0;
            } else if (inSection) {
                char *equals = strchr(text, '=');
                if (equals) {
                    *equals = 0;
                    if (strcasecmp(trim(text), wantedKey) == 0) {
                        free(value);
                        value = strdup(trim(equals + 1));
                        break;
                    }
                }
            }
        }
        fclose(ini);
    }
    uint32_t copied = 0;
    for (; size > 0 && copied < size - 1 && value[copied]; copied++) buffer[copied] = (unsigned char)value[copied];
    if (size > 0) buffer[copied] = 0;
    free(wantedSection);
    free(wantedKey);
    free(file);
    free(value);
    return copied;
}

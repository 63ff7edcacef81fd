/* Stand-in for the software-distribution native helpers (CyviVia.ManagementSuite.SoftwareDistribution.Win32.dll and
 * parsemsi_x64.dll) on Linux: MSI tables are read with msitools' msiinfo, semaphores are POSIX ones, processes are
 * started through /bin/sh. Only the entry points the business layer calls; built into libswdnative.so. */
#define _GNU_SOURCE
#include <semaphore.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/types.h>
#include <sys/wait.h>
#include <unistd.h>

/* One row of an exported table: its tab-separated fields. */
typedef struct { char **fields; int count; } row_t;
typedef struct { row_t *rows; int count; } table_t;

static char *quote(const char *text)
{
    size_t n = strlen(text);
    char *quoted = malloc(n * 4 + 3), *out = quoted;
    *out++ = '\'';
    for (; *text; text++) {
        if (*text == '\'') { memcpy(out, "'\\''", 4); out += 4; } else *out++ = *text;
    }
    *out++ = '\'';
    *out = 0;
    return quoted;
}

/* The table's rows (without msiinfo's three header lines); false when msiinfo cannot read it. */
static int export_table(const char *msi, const char *name, table_t *table)
{
    char *path = quote(msi), *command;
    if (asprintf(&command, "msiinfo export %s %s 2>/dev/null", path, name) < 0) { free(path); return 0; }
    free(path);
    FILE *output = popen(command, "r");
    free(command);
    if (!output) return 0;
    char *line = NULL;
    size_t size = 0;
    ssize_t length;
    int number = 0;
    table->rows = NULL;
    table->count = 0;
    while ((length = getline(&line, &size, output)) > 0) {
        while (length > 0 && (line[length - 1] == '\n' || line[length - 1] == '\r')) line[--length] = 0;
        if (number++ < 3) continue;
        row_t row = { NULL, 0 };
        for (char *field = line, *tab; field; field = tab ? tab + 1 : NULL) {
            tab = strchr(field, '\t');
            if (tab) *tab = 0;
            row.fields = realloc(row.fields, sizeof(char *) * (row.count + 1));
            row.fields[row.count++] = strdup(field);
        }
        table->rows = realloc(table->rows, sizeof(row_t) * (table->count + 1));
        table->rows[table->count++] = row;
    }
    free(line);
    return pclose(output) == 0;
}

static void free_table(table_t *table)
{
    for (int r = 0; r < table->count; r++) {
        for (int f = 0; f < table->rows[r].count; f++) free(table->rows[r].fields[f]);
        free(table->rows[r].fields);
    }
    free(table->rows);
}

static const char *field(const row_t *row, int index)
{
    return index < row->count ? row->fields[index] : "";
}

/* Copies the Property table's value of the property into the buffer; false when the file or property is not there. */
static int get_property(const char *msi, const char *property, char *buffer, int length)
{
    table_t table;
    int found = 0;
    if (!export_table(msi, "Property", &table)) { free_table(&table); return 0; }
    for (int r = 0; r < table.count && !found; r++) {
        if (strcmp(field(&table.rows[r], 0), property) == 0 && length > 0) {
            snprintf(buffer, length, "%s", field(&table.rows[r], 1));
            found = 1;
        }
    }
    free_table(&table);
    return found;
}

int GetMsiProductCode(const char *msi, char *buffer, int length) { return get_property(msi, "ProductCode", buffer, length); }
int GetMsiProductVersion(const char *msi, char *buffer, int length) { return get_property(msi, "ProductVersion", buffer, length); }
int GetMsiProductName(const char *msi, char *buffer, int length) { return get_property(msi, "ProductName", buffer, length); }
int GetMsiProductALLUSERS(const char *msi, char *buffer, int length) { return get_property(msi, "ALLUSERS", buffer, length); }
int GetMsiProductUpgradeCode(const char *msi, char *buffer, int length) { return get_property(msi, "UpgradeCode", buffer, length); }

int64_t SemaphoreCreate(int32_t slots)
{
    sem_t *semaphore = malloc(sizeof(sem_t));
    if (sem_init(semaphore, 0, slots) != 0) { free(semaphore); return 0; }
    return (int64_t)(intptr_t)semaphore;
}

int32_t SemaphoreWait(int64_t semaphore) { return sem_wait((sem_t *)(intptr_t)semaphore); }
void SemaphoreRelease(int64_t semaphore) { sem_post((sem_t *)(intptr_t)semaphore); }
void SemaphoreClose(int64_t semaphore) { sem_destroy((sem_t *)(intptr_t)semaphore); free((sem_t *)(intptr_t)semaphore); }

/* Starts the command line in its own session and does not wait for it. */
static int start_detached(const char *command)
{
    pid_t child = fork();
    if (child < 0) return 0;
    if (child == 0) {
        if (fork() == 0) {
            setsid();
            execl("/bin/sh", "sh", "-c", command, (char *)NULL);
        }
        _exit(0);
    }
    waitpid(child, NULL, 0);
    return 1;
}

int CreateDetachedProcessNoWait(const char *command) { return start_detached(command); }
int CreateDesktopInteractProcessNoWait(const char *command) { return start_detached(command); }

/* The files of an MSI that stand beside it (not in a cabinet), found with GetMsiFilesInit and walked with
 * GetMsiFilesNext: each as the source path (the MSI's folder, the source directories, the long file name) and the
 * number of its trailing parts that name it within the MSI's folder. */
typedef struct { char **paths; int *levels; int count; int next; } msi_files_t;

static const char *long_name(const char *names)
{
    const char *bar = strchr(names, '|');
    return bar ? bar + 1 : names;
}

/* The source part of a DefaultDir value ("target:source" or "target"), as a long name. */
static char *source_dir(const char *defaultDir)
{
    const char *colon = strchr(defaultDir, ':');
    return strdup(long_name(colon ? colon + 1 : defaultDir));
}

static int find_row(const table_t *table, const char *key)
{
    for (int r = 0; r < table->count; r++) if (strcmp(field(&table->rows[r], 0), key) == 0) return r;
    return -1;
}

int GetMsiFilesInit(const char *msi, const char *ignore, const char *localPath, int64_t *handle)
{
    table_t files, components, directories;
    const char *path = localPath && *localPath ? localPath : msi;
    *handle = 0;
    int ok = export_table(path, "File", &files) & export_table(path, "Component", &components) & export_table(path, "Directory", &directories);
    msi_files_t *list = calloc(1, sizeof(msi_files_t));
    if (ok) {
        char *folder = strdup(msi);
        char *slash = strrchr(folder, '/'), *backslash = strrchr(folder, '\\');
        char *end = slash > backslash ? slash : backslash;
        char separator = end && *end == '\\' ? '\\' : '/';
        if (end) *end = 0; else folder[0] = 0;
        for (int f = 0; f < files.count; f++) {
            const row_t *file = &files.rows[f];
            int attributes = atoi(field(file, 6));
            if (attributes & 0x4000) continue; /* compressed into a cabinet */
            int component = find_row(&components, field(file, 1));
            if (component < 0) continue;
            char relative[4096];
            snprintf(relative, sizeof relative, "%s", long_name(field(file, 2)));
            int levels = 1;
            for (int d = find_row(&directories, field(&components.rows[component], 2)), guard = 0; d >= 0 && guard < 64; guard++) {
                char *dir = source_dir(field(&directories.rows[d], 2));
                if (strcmp(dir, ".") != 0 && strcmp(field(&directories.rows[d], 1), "") != 0) {
                    char joined[8192];
                    snprintf(joined, sizeof joined, "%s%c%s", dir, separator, relative);
                    snprintf(relative, sizeof relative, "%s", joined);
                    levels++;
                }
                free(dir);
                const char *parent = field(&directories.rows[d], 1);
                d = *parent ? find_row(&directories, parent) : -1;
            }
            if (ignore && *ignore && strstr(relative, ignore)) continue;
            list->paths = realloc(list->paths, sizeof(char *) * (list->count + 1));
            list->levels = realloc(list->levels, sizeof(int) * (list->count + 1));
            if (asprintf(&list->paths[list->count], "%s%s%s", folder, *folder ? (char[]){ separator, 0 } : "", relative) < 0) break;
            list->levels[list->count++] = levels;
        }
        free(folder);
    }
    free_table(&files);
    free_table(&components);
    free_table(&directories);
    *handle = (int64_t)(intptr_t)list;
    return ok ? 0 : 1;
}

int GetMsiFilesNext(int64_t handle, char *buffer, int length, int *levelsInName)
{
    msi_files_t *list = (msi_files_t *)(intptr_t)handle;
    if (!list || list->next >= list->count) {
        if (list) {
            for (int i = 0; i < list->count; i++) free(list->paths[i]);
            free(list->paths);
            free(list->levels);
            free(list);
        }
        return 0;
    }
    snprintf(buffer, length, "%s", list->paths[list->next]);
    *levelsInName = list->levels[list->next++];
    return 1;
}

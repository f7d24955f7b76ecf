/* Stand-in for the Windows file system's path rules, which the add-in's code relies on (paths written with '\'
 * separators, file names in another case than on disk: "KL_0.Png" read as "KL_0.png"). Mono once did this itself
 * (MONO_IOMAP=all); the Mono served here no longer does. Preloaded into a mono process (LD_PRELOAD), it maps each
 * path handed to the C library's file calls as MONO_IOMAP=all did: '\' becomes '/', and a path that does not exist
 * as written is looked up folder by folder without regard to case. Processes other than mono are left alone. */
#define _GNU_SOURCE
#include <dirent.h>
#include <dlfcn.h>
#include <errno.h>
#include <fcntl.h>
#include <limits.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <sys/statfs.h>
#include <sys/statvfs.h>
#include <sys/time.h>
#include <unistd.h>
#include <utime.h>

#define REAL(name) static __typeof__(name) *real_##name; if (!real_##name) real_##name = dlsym(RTLD_NEXT, #name)

static int active = -1;

/* Only mono processes (the add-in, the Word stand-in, the test host) get Windows path rules. */
static int is_active(void)
{
    if (active < 0) {
        char exe[PATH_MAX];
        ssize_t (*rl)(const char *, char *, size_t) = dlsym(RTLD_NEXT, "readlink");
        ssize_t n = rl ? rl("/proc/self/exe", exe, sizeof exe - 1) : -1;
        exe[n > 0 ? n : 0] = 0;
        const char *base = strrchr(exe, '/');
        active = strstr(base ? base + 1 : exe, "mono") != NULL;
    }
    return active;
}

static int exists(const char *p)
{
    struct stat st;
    REAL(lstat);
    return real_lstat(p, &st) == 0;
}

/* Maps path into buf (PATH_MAX) and returns it; returns path itself when nothing is to be done. */
static const char *map(const char *path, char *buf)
{
    if (!path || !is_active() || strlen(path) >= PATH_MAX)
        return path;
    int slash = strchr(path, '\\') != NULL;
    if (!slash && exists(path))
        return path;
    strcpy(buf, path);
    if (slash)
        for (char *c = buf; *c; c++)
            if (*c == '\\') *c = '/';
    if (exists(buf))
        return buf;
    /* Case: each missing part is replaced by the entry of its folder that differs from it only in case. */
    REAL(opendir);
    char out[PATH_MAX];
    size_t len = 0;
    out[0] = 0;
    const char *p = buf;
    if (*p == '/') { out[len++] = '/'; out[len] = 0; while (*p == '/') p++; }
    while (*p) {
        const char *end = strchr(p, '/');
        size_t n = end ? (size_t)(end - p) : strlen(p);
        char part[NAME_MAX + 1];
        if (n > NAME_MAX) return buf;
        memcpy(part, p, n);
        part[n] = 0;
        if (len + n + 2 >= PATH_MAX) return buf;
        strcpy(out + len, part);
        if (!exists(out)) {
            out[len] = 0;
            DIR *d = real_opendir(len ? out : ".");
            if (d) {
                struct dirent *e;
                while ((e = readdir(d)))
                    if (strcasecmp(e->d_name, part) == 0) { strcpy(part, e->d_name); break; }
                closedir(d);
            }
            strcpy(out + len, part);
        }
        len += n;
        p += n;
        while (*p == '/') p++;
        if (*p) { out[len++] = '/'; out[len] = 0; }
    }
    strcpy(buf, out);
    return buf;
}

int open(const char *path, int flags, ...)
{
    REAL(open);
    mode_t mode = 0;
    if (flags & (O_CREAT | O_TMPFILE)) { va_list ap; va_start(ap, flags); mode = va_arg(ap, mode_t); va_end(ap); }
    char b[PATH_MAX];
    return real_open(map(path, b), flags, mode);
}

int open64(const char *path, int flags, ...)
{
    REAL(open64);
    mode_t mode = 0;
    if (flags & (O_CREAT | O_TMPFILE)) { va_list ap; va_start(ap, flags); mode = va_arg(ap, mode_t); va_end(ap); }
    char b[PATH_MAX];
    return real_open64(map(path, b), flags, mode);
}

FILE *fopen(const char *path, const char *m) { REAL(fopen); char b[PATH_MAX]; return real_fopen(map(path, b), m); }
FILE *fopen64(const char *path, const char *m) { REAL(fopen64); char b[PATH_MAX]; return real_fopen64(map(path, b), m); }
int stat(const char *path, struct stat *s) { REAL(stat); char b[PATH_MAX]; return real_stat(map(path, b), s); }
int lstat(const char *path, struct stat *s) { REAL(lstat); char b[PATH_MAX]; return real_lstat(map(path, b), s); }
int access(const char *path, int m) { REAL(access); char b[PATH_MAX]; return real_access(map(path, b), m); }
int chdir(const char *path) { REAL(chdir); char b[PATH_MAX]; return real_chdir(map(path, b)); }
int chmod(const char *path, mode_t m) { REAL(chmod); char b[PATH_MAX]; return real_chmod(map(path, b), m); }
/* A folder named with '\' separators is one name to the caller's path walk (Directory.CreateDirectory), so the
 * folders above it that are missing are made here, as that walk would have made them. */
int mkdir(const char *path, mode_t m)
{
    REAL(mkdir);
    char b[PATH_MAX];
    const char *p = map(path, b);
    int r = real_mkdir(p, m);
    if (r != 0 && errno == ENOENT && p == b && strchr(path, '\\')) {
        for (char *c = b + 1; *c; c++) {
            if (*c != '/') continue;
            *c = 0;
            if (!exists(b) && real_mkdir(b, m) != 0) { *c = '/'; return -1; }
            *c = '/';
        }
        r = real_mkdir(b, m);
    }
    return r;
}
int rmdir(const char *path) { REAL(rmdir); char b[PATH_MAX]; return real_rmdir(map(path, b)); }
/* Windows refuses to delete a file that is open (the add-in relies on it: Word keeps its open document's file
 * open, so emptying the folder leaves that file in place). A file open in this process is not deleted. */
static int open_here(const char *p)
{
    char full[PATH_MAX], fd[64], target[PATH_MAX];
    REAL(realpath);
    REAL(readlink);
    if (!real_realpath(p, full)) return 0;
    /* every descriptor number, without opening a directory (which fails when the process has used all it may) */
    long max = sysconf(_SC_OPEN_MAX);
    for (long i = 0; i < (max > 0 && max < 65536 ? max : 65536); i++) {
        snprintf(fd, sizeof fd, "/proc/self/fd/%ld", i);
        ssize_t n = real_readlink(fd, target, sizeof target - 1);
        if (n > 0) { target[n] = 0; if (strcmp(target, full) == 0) return 1; }
    }
    return 0;
}

int unlink(const char *path)
{
    REAL(unlink);
    char b[PATH_MAX];
    const char *m = map(path, b);
    if (is_active() && open_here(m)) { errno = EACCES; return -1; }
    return real_unlink(m);
}
DIR *opendir(const char *path) { REAL(opendir); char b[PATH_MAX]; return real_opendir(map(path, b)); }
ssize_t readlink(const char *path, char *o, size_t n) { REAL(readlink); char b[PATH_MAX]; return real_readlink(map(path, b), o, n); }
char *realpath(const char *path, char *o) { REAL(realpath); char b[PATH_MAX]; return real_realpath(map(path, b), o); }
int statfs(const char *path, struct statfs *s) { REAL(statfs); char b[PATH_MAX]; return real_statfs(map(path, b), s); }
int statvfs(const char *path, struct statvfs *s) { REAL(statvfs); char b[PATH_MAX]; return real_statvfs(map(path, b), s); }
int utime(const char *path, const struct utimbuf *t) { REAL(utime); char b[PATH_MAX]; return real_utime(map(path, b), t); }
int utimes(const char *path, const struct timeval t[2]) { REAL(utimes); char b[PATH_MAX]; return real_utimes(map(path, b), t); }
int rename(const char *from, const char *to) { REAL(rename); char a[PATH_MAX], b[PATH_MAX]; return real_rename(map(from, a), map(to, b)); }
int link(const char *from, const char *to) { REAL(link); char a[PATH_MAX], b[PATH_MAX]; return real_link(map(from, a), map(to, b)); }
int symlink(const char *target, const char *to) { REAL(symlink); char b[PATH_MAX]; return real_symlink(target, map(to, b)); }

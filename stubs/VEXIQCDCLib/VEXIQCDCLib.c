/*
 * Stand-in for the native library VEXIQCDCLib, which talks to the robot brain over USB.
 * No brain is reached here: the brain is the text file named by the environment variable
 * VEXIQCDCLIB_DEVICE (unset or missing file: nothing is connected). Every call reads that file
 * and every change a call makes is written back, so the file is the brain's memory.
 *
 * Device file, one "key=value" a line:
 *   check=2            what GetDevices answers (DeviceCheckReturn: 0 none, 1 DFU, 2 found,
 *                      4 cannot connect, 5 several, 6 Cortex, 7 Cortex controller, 8 VEXnet key)
 *   product=1  hardware=2  id=0  version=2.1.3.0 (major.minor.build.beta)
 *   flags=1            bit 0 GUI, bit 1 battery fault, bit 2 radio link, bit 3 error
 *   name=Bot   error=0
 *   radio=8,3,0        brain radio type,minor,beta (8 or 19 smart, 13 2.4 GHz, other 900 MHz)
 *   remoteradio=8,3,0  controller radio      controller=4,0 (minor,beta)
 *   port1=2,1,5,0,0    device type,mode (0 boot, 1 running),version,beta,update flag
 *   losepower=40       DoFullUpgrade loses power at that percent (once)
 *   fail=1             DoFullUpgrade fails with 109
 */
#include <dirent.h>
#include <pthread.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

#define MAX_KEYS 64
#define PORTS 12

typedef struct { char key[32]; char value[256]; } Entry;
typedef struct { int count; Entry e[MAX_KEYS]; } Device;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static char logFile[1024];
static int logLevel = -1;
static volatile int progress, downloadState, downloadPort;
static char adminToken[25];

static void logLine(int level, const char *fmt, ...)
{
    if (logFile[0] == 0 || level > logLevel) return;
    FILE *f = fopen(logFile, "a");
    if (!f) return;
    time_t now = time(NULL);
    char stamp[32];
    strftime(stamp, sizeof stamp, "%Y-%m-%d %H:%M:%S", localtime(&now));
    fprintf(f, "%s ", stamp);
    va_list ap;
    va_start(ap, fmt);
    vfprintf(f, fmt, ap);
    va_end(ap);
    fputc('\n', f);
    fclose(f);
}

/* Reads the device file; returns 0 when no device is connected. */
static int load(Device *d)
{
    const char *path = getenv("VEXIQCDCLIB_DEVICE");
    d->count = 0;
    FILE *f = path ? fopen(path, "r") : NULL;
    if (!f) return 0;
    char line[320];
    while (d->count < MAX_KEYS && fgets(line, sizeof line, f)) {
        line[strcspn(line, "\r\n")] = 0;
        char *eq = strchr(line, '=');
        if (!eq || line[0] == '#') continue;
        *eq = 0;
        snprintf(d->e[d->count].key, sizeof d->e[0].key, "%s", line);
        snprintf(d->e[d->count].value, sizeof d->e[0].value, "%s", eq + 1);
        d->count++;
    }
    fclose(f);
    return 1;
}

static void save(Device *d)
{
    const char *path = getenv("VEXIQCDCLIB_DEVICE");
    char tmp[1100];
    snprintf(tmp, sizeof tmp, "%s.tmp", path);
    FILE *f = fopen(tmp, "w");
    if (!f) return;
    for (int i = 0; i < d->count; i++)
        fprintf(f, "%s=%s\n", d->e[i].key, d->e[i].value);
    fclose(f);
    rename(tmp, path);
}

static const char *get(Device *d, const char *key)
{
    for (int i = 0; i < d->count; i++)
        if (strcmp(d->e[i].key, key) == 0) return d->e[i].value;
    return NULL;
}

static int getInt(Device *d, const char *key)
{
    const char *v = get(d, key);
    return v ? atoi(v) : 0;
}

static void set(Device *d, const char *key, const char *fmt, ...)
{
    Entry *e = NULL;
    for (int i = 0; i < d->count && !e; i++)
        if (strcmp(d->e[i].key, key) == 0) e = &d->e[i];
    if (!e) {
        if (d->count == MAX_KEYS) return;
        e = &d->e[d->count++];
        snprintf(e->key, sizeof e->key, "%s", key);
    }
    va_list ap;
    va_start(ap, fmt);
    vsnprintf(e->value, sizeof e->value, fmt, ap);
    va_end(ap);
}

static void unset(Device *d, const char *key)
{
    for (int i = 0; i < d->count; i++)
        if (strcmp(d->e[i].key, key) == 0) {
            d->e[i] = d->e[--d->count];
            return;
        }
}

typedef struct { int type, mode, version, beta, update; } Port;

static int getPort(Device *d, int port, Port *p)
{
    char key[16];
    snprintf(key, sizeof key, "port%d", port);
    memset(p, 0, sizeof *p);
    const char *v = get(d, key);
    return v && sscanf(v, "%d,%d,%d,%d,%d", &p->type, &p->mode, &p->version, &p->beta, &p->update) >= 1;
}

static void setPort(Device *d, int port, Port *p)
{
    char key[16];
    snprintf(key, sizeof key, "port%d", port);
    set(d, key, "%d,%d,%d,%d,%d", p->type, p->mode, p->version, p->beta, p->update);
}

/* The version in a package folder's name, read as RENTEROFileManager.parseDir reads it. */
static int folderVersion(const char *folder, int *major, int *minor, int *build, int *beta)
{
    struct stat st;
    if (!folder || stat(folder, &st) != 0 || !S_ISDIR(st.st_mode)) return 0;
    char name[512];
    const char *slash = strrchr(folder, '/');
    snprintf(name, sizeof name, "%s", slash && slash[1] ? slash + 1 : folder);
    char *parts[16];
    int n = 0;
    for (char *t = strtok(name, "_"); t && n < 16; t = strtok(NULL, "_")) parts[n++] = t;
    char *end;
    #define NUM(s, out) (*(out) = (int)strtol((s), &end, 10), *end == 0 && end != (s))
    if (n > 3 && NUM(parts[n - 4], major))
        return NUM(parts[n - 3], minor) && NUM(parts[n - 2], build) && NUM(parts[n - 1], beta);
    *beta = 0;
    return n >= 3 && NUM(parts[n - 3], major) && NUM(parts[n - 2], minor) && NUM(parts[n - 1], build);
}

/* Finds the firmware file for a SystemFiles id, named as RENTEROFileManager.parseFiles reads it. */
static int firmwareVersion(const char *folder, int id, int *major, int *minor, int *beta)
{
    static const char *parts[] = { 0, 0, 0, "2540", "2560", "3014", "3010", "3012", "3011", 0, 0, 0, 0, 0, "3530", "2530" };
    DIR *dir = opendir(folder);
    if (!dir || id < 1 || id > 15) { if (dir) closedir(dir); return 0; }
    int found = 0;
    struct dirent *ent;
    while (!found && (ent = readdir(dir))) {
        char name[256], *f[8];
        snprintf(name, sizeof name, "%s", ent->d_name);
        char *dot = strrchr(name, '.');
        if (dot) *dot = 0;
        int n = 0;
        for (char *t = strtok(name, "-"); t && n < 8; t = strtok(NULL, "-")) f[n++] = t;
        if (n < 4) continue;
        const char *rev = NULL;
        int brain = strcmp(f[0], "Brain") == 0, font = strcmp(f[0], "font") == 0;
        if (id <= 2 && !brain && !font && strcmp(f[0], "RAM") && strcmp(f[1], "Bootloader") && n > 4 &&
            strcmp(f[3], id == 1 ? "GUI" : "MENU") == 0) rev = f[4];
        else if ((id == 9 || id == 10) && font && strcmp(f[1], id == 9 ? "latin" : "arabic") == 0) rev = f[2];
        else if (id == 11 && brain && strcmp(f[1], "Icons") == 0 && n > 4) rev = f[4];
        else if ((id == 12 || id == 13) && brain && strcmp(f[1], "String") == 0 && n > 4 &&
                 strcmp(f[3], id == 12 ? "MENU" : "GUI") == 0) rev = f[4];
        else if (parts[id] && !brain && !font && strcmp(f[1], parts[id]) == 0) rev = f[3];
        found = rev && (rev[0] == 'R' || rev[0] == 'r') && sscanf(rev + 3, "%d_%d_%d", major, minor, beta) == 3;
    }
    closedir(dir);
    return found;
}

/* The SystemFiles id of a device type's firmware. */
static int fileForDevice(int type)
{
    switch (type) {
    case 2: return 4;
    case 3: return 6;
    case 4: return 7;
    case 6: return 5;
    case 7: return 8;
    case 8: return 14;
    case 9: return 15;
    }
    return 0;
}

int GetToken(int tokenID, char *token, int maxLen, int *outLen)
{
    const char *value = "q7Lm2Xv9Rt4Wc8Zp3Ks6Hd1F";
    if (tokenID == 0) {
        if (!adminToken[0]) {
            FILE *f = fopen("/dev/urandom", "rb");
            unsigned char raw[24] = { 0 };
            if (f) { fread(raw, 1, sizeof raw, f); fclose(f); }
            for (int i = 0; i < 24; i++) adminToken[i] = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789"[raw[i] % 32];
        }
        value = adminToken;
    } else if (tokenID != 1) {
        return 1;
    }
    *outLen = snprintf(token, maxLen, "%s", value);
    return 0;
}

int SetLogFolder(const char *logDir, int level)
{
    snprintf(logFile, sizeof logFile, "%s", logDir);
    logLevel = level;
    return 0;
}

int WriteLog(const char *text, int level)
{
    logLine(level, "%s", text);
    return 0;
}

int GetDevices(int *devID, int *major, int *minor, int *build, int *beta, int *hardwareVer, int *prodID, unsigned char *flags)
{
    Device d;
    pthread_mutex_lock(&lock);
    int check = 0;
    *devID = *major = *minor = *build = *beta = *hardwareVer = *prodID = 0;
    *flags = 0;
    if (load(&d)) {
        check = getInt(&d, "check");
        int nodev = getInt(&d, "nodev");
        if (nodev > 0) {
            /* The brain is still without power after a lost update; it comes back in DFU mode. */
            if (--nodev == 0) { unset(&d, "nodev"); set(&d, "check", "1"); check = 1; }
            else { set(&d, "nodev", "%d", nodev); check = 0; }
            save(&d);
        }
        const char *v = get(&d, "version");
        if (v) sscanf(v, "%d.%d.%d.%d", major, minor, build, beta);
        *devID = getInt(&d, "id");
        *hardwareVer = getInt(&d, "hardware");
        *prodID = getInt(&d, "product");
        *flags = (unsigned char)getInt(&d, "flags");
    }
    pthread_mutex_unlock(&lock);
    return check;
}

int GetDeviceTable(unsigned char *data, int *outLen)
{
    Device d;
    pthread_mutex_lock(&lock);
    int ok = load(&d);
    *outLen = 0;
    for (int i = 1; ok && i <= PORTS; i++) {
        Port p;
        getPort(&d, i, &p);
        unsigned char rec[8] = { 0, (unsigned char)i, 0, (unsigned char)p.version, (unsigned char)p.mode,
                                 (unsigned char)p.type, (unsigned char)(p.update ? 1 : 0), (unsigned char)p.beta };
        memcpy(data + *outLen, rec, 8);
        *outLen += 8;
    }
    pthread_mutex_unlock(&lock);
    return ok ? 0 : 1;
}

static int updateCount(Device *d)
{
    int count = 0;
    Port p;
    for (int i = 1; i <= PORTS; i++)
        if (getPort(d, i, &p) && p.update) count++;
    return count;
}

int GetSensorNeedsUpdateCount(void)
{
    Device d;
    pthread_mutex_lock(&lock);
    int count = load(&d) ? updateCount(&d) : 0;
    pthread_mutex_unlock(&lock);
    return count;
}

int GetBrainStatus(unsigned char *data, int *outLen)
{
    Device d;
    pthread_mutex_lock(&lock);
    int ok = load(&d);
    if (ok) {
        int cminor = 0, cbeta = 0, rtype = 0;
        const char *c = get(&d, "controller"), *r = get(&d, "radio");
        if (c) sscanf(c, "%d,%d", &cminor, &cbeta);
        if (r) sscanf(r, "%d", &rtype);
        memset(data, 0, 20);
        data[0] = c ? 1 : 0;
        data[1] = (unsigned char)cminor;
        data[2] = (unsigned char)getInt(&d, "flags");
        data[8] = (unsigned char)updateCount(&d);
        data[10] = (unsigned char)rtype;
        data[13] = (unsigned char)getInt(&d, "error");
        *outLen = 20;
    }
    pthread_mutex_unlock(&lock);
    return ok ? 0 : 1;
}

int GetBrainInfo(unsigned char *data, int *outLen)
{
    Device d;
    pthread_mutex_lock(&lock);
    int ok = load(&d);
    if (ok) {
        int major = 0, minor = 0, build = 0, beta = 0, cminor = 0, cbeta = 0;
        const char *v = get(&d, "version"), *c = get(&d, "controller");
        if (v) sscanf(v, "%d.%d.%d.%d", &major, &minor, &build, &beta);
        if (c) sscanf(c, "%d,%d", &cminor, &cbeta);
        int type = 0;
        Port p;
        for (int i = PORTS; i >= 1; i--)
            if (getPort(&d, i, &p) && p.update) type = p.type;
        unsigned char rec[9] = { (unsigned char)(c ? 1 : 0), (unsigned char)cminor, (unsigned char)major, (unsigned char)minor,
                                 (unsigned char)updateCount(&d), (unsigned char)type, 1, 0, (unsigned char)getInt(&d, "flags") };
        memcpy(data, rec, 9);
        *outLen = 9;
    }
    pthread_mutex_unlock(&lock);
    return ok ? 0 : 1;
}

int GetRadioVersion(unsigned char *type, int *minor, int *beta, int *needUpdate, int remote)
{
    Device d;
    pthread_mutex_lock(&lock);
    int t = 0;
    const char *r = load(&d) ? get(&d, remote ? "remoteradio" : "radio") : NULL;
    int ok = r && sscanf(r, "%d,%d,%d", &t, minor, beta) == 3 && t != 0;
    *type = (unsigned char)t;
    *needUpdate = 0;
    pthread_mutex_unlock(&lock);
    return ok ? 0 : 1;
}

int GetControllerVersion(int *minor, int *beta, int *needUpdate)
{
    Device d;
    pthread_mutex_lock(&lock);
    const char *c = load(&d) ? get(&d, "controller") : NULL;
    int ok = c && sscanf(c, "%d,%d", minor, beta) == 2;
    *needUpdate = 0;
    pthread_mutex_unlock(&lock);
    return ok ? 0 : 1;
}

int GetCurrentErrorCode(int *errorCode)
{
    Device d;
    pthread_mutex_lock(&lock);
    int ok = load(&d);
    *errorCode = ok ? getInt(&d, "error") : 0;
    pthread_mutex_unlock(&lock);
    return ok ? 0 : 1;
}

int ClearSysError(void)
{
    Device d;
    pthread_mutex_lock(&lock);
    int ok = load(&d);
    if (ok) {
        set(&d, "error", "0");
        set(&d, "flags", "%d", getInt(&d, "flags") & ~8);
        save(&d);
    }
    pthread_mutex_unlock(&lock);
    logLine(2, "ClearSysError");
    return ok ? 0 : 1;
}

int GetRobotName(char *name, int maxLen, int *outLen)
{
    Device d;
    pthread_mutex_lock(&lock);
    int ok = load(&d);
    const char *n = ok ? get(&d, "name") : NULL;
    *outLen = snprintf(name, maxLen, "%s", n ? n : "");
    pthread_mutex_unlock(&lock);
    return ok ? 0 : 1;
}

int SetRobotName(const unsigned char *name, int byteLen)
{
    Device d;
    pthread_mutex_lock(&lock);
    int ok = load(&d);
    if (ok) {
        set(&d, "name", "%.*s", byteLen, (const char *)name);
        save(&d);
    }
    pthread_mutex_unlock(&lock);
    logLine(2, "SetRobotName %.*s", byteLen, (const char *)name);
    return ok ? 0 : 1;
}

int ResetDevices(void)
{
    Device d;
    pthread_mutex_lock(&lock);
    int ok = load(&d);
    pthread_mutex_unlock(&lock);
    logLine(2, "ResetDevices");
    return ok ? 0 : 1;
}

int ForcePortIntoBootload(int port)
{
    Device d;
    Port p;
    pthread_mutex_lock(&lock);
    int ok = load(&d) && getPort(&d, port, &p) && p.type != 0;
    if (ok) {
        p.mode = 0;
        p.version = 0;
        setPort(&d, port, &p);
        save(&d);
    }
    pthread_mutex_unlock(&lock);
    logLine(2, "ForcePortIntoBootload port %d: %s", port, ok ? "boot mode" : "no device");
    return ok ? 0 : 1;
}

int DownloadV1Device(const char *folder, int devType, int port)
{
    int major, minor, build, beta;
    if (!folderVersion(folder, &major, &minor, &build, &beta)) return 101;
    Device d;
    Port p;
    pthread_mutex_lock(&lock);
    int ok = load(&d) && getPort(&d, port, &p);
    if (ok) {
        int fmaj, fmin, fbeta;
        if (firmwareVersion(folder, fileForDevice(devType), &fmaj, &fmin, &fbeta)) { p.version = fmin; p.beta = fbeta; }
        p.update = 0;
        p.mode = 1;
        setPort(&d, port, &p);
        save(&d);
    }
    pthread_mutex_unlock(&lock);
    logLine(2, "DownloadV1Device type %d port %d from %s", devType, port, folder);
    return ok ? 0 : 103;
}

int GetSysFileVersion(const char *folder, int *major, int *minor, int *build, int *beta)
{
    return folderVersion(folder, major, minor, build, beta) ? 0 : 101;
}

int GetFirmwareInfo(const char *folder, int fwID, int *major, int *minor, int *beta)
{
    return firmwareVersion(folder, fwID, major, minor, beta) ? 0 : 110;
}

int GetProgress(void) { return progress; }
int GetDownloadState(void) { return downloadState; }
int GetDownloadPort(void) { return downloadPort; }

int DoFullUpgrade(const char *folder, int gui, int force, int startState)
{
    int major, minor, build, beta;
    logLine(2, "DoFullUpgrade %s gui %d force %d start %d", folder, gui, force, startState);
    if (!folderVersion(folder, &major, &minor, &build, &beta)) return 101;
    Device d;
    progress = 0;
    downloadPort = 99;
    downloadState = startState;
    for (int step = 0; step <= 20; step++) {
        progress = step * 5;
        if (step == 2) downloadState = gui ? 81 : 80;
        if (step == 12) downloadState = 11;
        pthread_mutex_lock(&lock);
        if (!load(&d)) { pthread_mutex_unlock(&lock); return 103; }
        int lose = get(&d, "losepower") ? getInt(&d, "losepower") : -1;
        if (lose >= 0 && progress >= lose) {
            unset(&d, "losepower");
            set(&d, "check", "0");
            set(&d, "nodev", "3");
            save(&d);
            pthread_mutex_unlock(&lock);
            logLine(1, "DoFullUpgrade: brain lost power at %d%%", progress);
            return 103;
        }
        int fail = getInt(&d, "fail") && progress >= 50;
        pthread_mutex_unlock(&lock);
        if (fail) {
            downloadState = 33;
            logLine(0, "DoFullUpgrade: download failed at %d%%", progress);
            return 109;
        }
        usleep(100000);
    }
    pthread_mutex_lock(&lock);
    int ok = load(&d);
    if (ok) {
        int fmaj, fmin, fbeta;
        char key[16];
        set(&d, "version", "%d.%d.%d.%d", major, minor, build, beta);
        set(&d, "flags", "%d", (getInt(&d, "flags") & ~1) | (gui ? 1 : 0));
        set(&d, "check", "2");
        for (int i = 1; i <= PORTS; i++) {
            Port p;
            if (!getPort(&d, i, &p)) continue;
            if (firmwareVersion(folder, fileForDevice(p.type), &fmaj, &fmin, &fbeta)) { p.version = fmin; p.beta = fbeta; }
            p.update = 0;
            p.mode = p.type ? 1 : 0;
            setPort(&d, i, &p);
        }
        const char *radios[] = { "radio", "remoteradio" };
        for (int i = 0; i < 2; i++) {
            int t, rmin, rbeta;
            const char *r = get(&d, radios[i]);
            snprintf(key, sizeof key, "%s", radios[i]);
            if (r && sscanf(r, "%d,%d,%d", &t, &rmin, &rbeta) == 3 && (t == 8 || t == 19) && firmwareVersion(folder, 14, &fmaj, &fmin, &fbeta))
                set(&d, key, "%d,%d,%d", t, fmin, fbeta);
        }
        if (get(&d, "controller") && firmwareVersion(folder, 15, &fmaj, &fmin, &fbeta))
            set(&d, "controller", "%d,%d", fmin, fbeta);
        save(&d);
    }
    pthread_mutex_unlock(&lock);
    downloadState = 32;
    downloadPort = 0;
    logLine(2, "DoFullUpgrade complete: %d.%d.%d.%d", major, minor, build, beta);
    return ok ? 0 : 103;
}

int SendButtonPress(int button) { logLine(2, "SendButtonPress %d", button); return 0; }
int SetShutdownTimeout(int minutes) { logLine(2, "SetShutdownTimeout %d", minutes); return 0; }
int SetQRCode(void) { logLine(2, "SetQRCode"); return 0; }
int SetDownloadMode(int enable) { logLine(2, "SetDownloadMode %d", enable); return 0; }

int DownloadUserProgram(const char *path)
{
    int ok = access(path, R_OK) == 0;
    logLine(2, "DownloadUserProgram %s: %s", path, ok ? "sent" : "no such file");
    return ok ? 0 : 110;
}

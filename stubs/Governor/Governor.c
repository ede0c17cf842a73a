/* Stand-in for the LiveBoost governor library (gvrmgr64.dll, gvrmgr.dll), the product's native
 * tuning governor, which is not in the tree. It exports only the entry points that 007's
 * RealTimeStatusViewModel calls through LBGovernorWrapper / LBGovernorWrapper32 (StdCall, one Cdecl,
 * UTF-16 strings, 4-byte BOOL). It tunes nothing: it keeps its state (installed, running, each
 * switch, the engaged profile, the idle profile and timeout, the counters) in Governor.state beside
 * the settings store (the folder of TALNENIA_USERDB, else the talnenia folder of the local
 * application data), so that a switch set in one run reads back in the next. Its figures come from
 * the machine (the Win32 API on Windows, /proc and /sys on Linux); its profiles are the machine's
 * power plans (Windows' power schemes, the cpufreq governors on Linux); its counters count what the
 * calls saw: a ProBalance restraint for each busy core read while ProBalance is on, and the memory
 * that came free while RAMJet (MemMechanic) is on. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#ifdef _WIN32
#include <windows.h>
#include <powrprof.h>
#include <winternl.h>
#define API(t) __declspec(dllexport) t __stdcall
#define CAPI(t) __declspec(dllexport) t __cdecl
#else
#include <sys/stat.h>
#define API(t) __attribute__((visibility("default"))) t
#define CAPI(t) API(t)
typedef int BOOL;
#endif

typedef unsigned short wch; /* one UTF-16 unit, as the wrappers marshal strings */
typedef unsigned long long u64;
#define NAME 128
#define MAXCPU 256
#define RESTRAIN_AT 85 /* a core this busy (percent) is one ProBalance would restrain */

enum { INSTALLED, RUNNING, PROBALANCE, MEMMECH, BOOSTER, SAVER, IDLE_MS, SWITCHES };

typedef struct {
    int sw[SWITCHES];
    u64 restraints, mb_today;
    long day;
    wch profile[NAME], idle[NAME];
} State;

static const char *Keys[] = { "installed", "running", "probalance", "memmech", "booster", "saver", "idle_ms" };

static FILE *open_state(const char *mode)
{
#ifdef _WIN32
    wchar_t p[MAX_PATH + 32], m[4], *s, *t;
    DWORD n = GetEnvironmentVariableW(L"TALNENIA_USERDB", p, MAX_PATH);
    if (n > 0 && n < MAX_PATH) {
        s = wcsrchr(p, L'\\'); t = wcsrchr(p, L'/');
        if (t > s) s = t;
        if (s) *s = 0; else wcscpy(p, L".");
    } else {
        n = GetEnvironmentVariableW(L"LOCALAPPDATA", p, MAX_PATH);
        if (n == 0 || n >= MAX_PATH) return NULL;
        wcscat(p, L"\\talnenia");
    }
    CreateDirectoryW(p, NULL);
    wcscat(p, L"\\Governor.state");
    mbstowcs(m, mode, 4);
    return _wfopen(p, m);
#else
    char p[4096];
    const char *e = getenv("TALNENIA_USERDB"), *s;
    if (e && *e) {
        s = strrchr(e, '/');
        snprintf(p, sizeof p - 16, "%.*s", s ? (int)(s - e) : 1, s ? e : ".");
    } else if ((e = getenv("XDG_DATA_HOME")) && *e) {
        snprintf(p, sizeof p - 16, "%s/talnenia", e);
    } else {
        snprintf(p, sizeof p - 16, "%s/.local/share/talnenia", getenv("HOME") ? getenv("HOME") : ".");
    }
    mkdir(p, 0755);
    strcat(p, "/Governor.state");
    return fopen(p, mode);
#endif
}

/* Strings are kept as ASCII with \uXXXX for any other unit. */
static void put_text(FILE *f, const char *key, const wch *s)
{
    fprintf(f, "%s ", key);
    for (; *s; s++) {
        if (*s >= 32 && *s < 127 && *s != '\\') fputc(*s, f); else fprintf(f, "\\u%04x", *s);
    }
    fputc('\n', f);
}

static void get_text(wch *d, const char *s)
{
    unsigned u;
    int i = 0;
    while (*s && *s != '\n' && *s != '\r' && i < NAME - 1) {
        if (s[0] == '\\' && s[1] == 'u' && sscanf(s + 2, "%4x", &u) == 1) { d[i++] = (wch)u; s += 6; }
        else d[i++] = (wch)*s++;
    }
    d[i] = 0;
}

/* A governor that has not run yet starts with every booster on. */
static void load(State *s)
{
    char line[1024], key[32];
    int i, v;
    FILE *f = open_state("r");
    memset(s, 0, sizeof *s);
    s->sw[PROBALANCE] = s->sw[MEMMECH] = s->sw[BOOSTER] = s->sw[SAVER] = 1;
    if (!f) return;
    while (fgets(line, sizeof line, f)) {
        if (sscanf(line, "%31s", key) != 1) continue;
        for (i = 0; i < SWITCHES; i++) if (!strcmp(key, Keys[i]) && sscanf(line + strlen(key), "%d", &v) == 1) s->sw[i] = v;
        if (!strcmp(key, "restraints")) sscanf(line + 10, "%llu", &s->restraints);
        if (!strcmp(key, "mb_today")) sscanf(line + 8, "%llu", &s->mb_today);
        if (!strcmp(key, "day")) sscanf(line + 3, "%ld", &s->day);
        if (!strcmp(key, "profile")) get_text(s->profile, line + 8);
        if (!strcmp(key, "idle")) get_text(s->idle, line + 5);
    }
    fclose(f);
}

static BOOL save(const State *s)
{
    int i;
    FILE *f = open_state("w");
    if (!f) return 0;
    for (i = 0; i < SWITCHES; i++) fprintf(f, "%s %d\n", Keys[i], s->sw[i]);
    fprintf(f, "restraints %llu\nmb_today %llu\nday %ld\n", s->restraints, s->mb_today, s->day);
    put_text(f, "profile", s->profile);
    put_text(f, "idle", s->idle);
    return fclose(f) == 0;
}

static void widen(wch *d, const char *s)
{
    int i = 0;
    for (; s[i] && i < NAME - 1; i++) d[i] = (unsigned char)s[i];
    d[i] = 0;
}

static int wlen(const wch *s)
{
    int n = 0;
    while (s[n]) n++;
    return n;
}

static int wsame(const wch *a, const wch *b)
{
    while (*a && *a == *b) { a++; b++; }
    return *a == *b;
}

/* Copies into the caller's buffer of cch units, cut to fit. */
static BOOL copy_out(wch *d, int cch, const wch *s)
{
    int n = wlen(s);
    if (!d || cch <= 0) return 0;
    if (n > cch - 1) n = cch - 1;
    memcpy(d, s, n * sizeof *d);
    d[n] = 0;
    return 1;
}

#ifndef _WIN32
static int read_line(const char *path, char *buf, int size)
{
    FILE *f = fopen(path, "r");
    if (!f) return 0;
    if (!fgets(buf, size, f)) buf[0] = 0;
    fclose(f);
    buf[strcspn(buf, "\n")] = 0;
    return buf[0] != 0;
}

static unsigned read_num(const char *fmt, unsigned core)
{
    char p[128], b[64];
    snprintf(p, sizeof p, fmt, core);
    return read_line(p, b, sizeof b) ? (unsigned)strtoul(b, NULL, 10) : 0;
}
#endif

/* The machine's power plans, by name. */
static int plans(wch names[][NAME], int max)
{
    int n = 0;
#ifdef _WIN32
    GUID g;
    DWORD i, size;
    for (i = 0; n < max; i++) {
        size = sizeof g;
        if (PowerEnumerate(NULL, NULL, NULL, ACCESS_SCHEME, i, (UCHAR *)&g, &size) != ERROR_SUCCESS) break;
        size = sizeof names[n] - sizeof(wch);
        memset(names[n], 0, sizeof names[n]);
        if (PowerReadFriendlyName(NULL, &g, NULL, NULL, (UCHAR *)names[n], &size) == ERROR_SUCCESS) n++;
    }
#else
    char b[1024], *t;
    if (!read_line("/sys/devices/system/cpu/cpu0/cpufreq/scaling_available_governors", b, sizeof b)) return 0;
    for (t = strtok(b, " "); t && n < max; t = strtok(NULL, " ")) widen(names[n++], t);
#endif
    return n;
}

/* The machine's active power plan (saver = 0) or its power-saving one (saver = 1). */
static void plan_name(int saver, wch *d)
{
#ifdef _WIN32
    static const GUID PowerSaver = { 0xa1841308, 0x3541, 0x4fab, { 0xbc, 0x81, 0xf7, 0x15, 0x56, 0xf2, 0x0b, 0x4a } };
    GUID *active = NULL;
    DWORD size = NAME * sizeof(wch) - sizeof(wch);
    memset(d, 0, NAME * sizeof(wch));
    if (saver) PowerReadFriendlyName(NULL, &PowerSaver, NULL, NULL, (UCHAR *)d, &size);
    else if (PowerGetActiveScheme(NULL, &active) == ERROR_SUCCESS) {
        PowerReadFriendlyName(NULL, active, NULL, NULL, (UCHAR *)d, &size);
        LocalFree(active);
    }
#else
    char b[1024];
    d[0] = 0;
    if (!saver && read_line("/sys/devices/system/cpu/cpu0/cpufreq/scaling_governor", b, sizeof b)) widen(d, b);
    if (saver && read_line("/sys/devices/system/cpu/cpu0/cpufreq/scaling_available_governors", b, sizeof b) && strstr(b, "powersave")) widen(d, "powersave");
#endif
}

/* Busy and total time of one core, or of all (core = MAXCPU). */
static int cpu_times(unsigned core, u64 *busy, u64 *total)
{
#ifdef _WIN32
    FILETIME idle, kernel, user;
    SYSTEM_PROCESSOR_PERFORMANCE_INFORMATION p[64];
    ULONG size = 0;
    u64 i, k, u;
    if (core == MAXCPU) {
        if (!GetSystemTimes(&idle, &kernel, &user)) return 0;
        i = ((u64)idle.dwHighDateTime << 32) | idle.dwLowDateTime;
        k = ((u64)kernel.dwHighDateTime << 32) | kernel.dwLowDateTime;
        u = ((u64)user.dwHighDateTime << 32) | user.dwLowDateTime;
    } else {
        if (NtQuerySystemInformation(SystemProcessorPerformanceInformation, p, sizeof p, &size) != 0 || core >= size / sizeof p[0]) return 0;
        i = p[core].IdleTime.QuadPart; k = p[core].KernelTime.QuadPart; u = p[core].UserTime.QuadPart;
    }
    *total = k + u; /* kernel time holds the idle time */
    *busy = k + u - i;
    return 1;
#else
    char line[512], want[16];
    u64 v[8] = { 0 };
    int found = 0;
    FILE *f = fopen("/proc/stat", "r");
    if (!f) return 0;
    if (core == MAXCPU) strcpy(want, "cpu"); else snprintf(want, sizeof want, "cpu%u", core);
    while (!found && fgets(line, sizeof line, f)) {
        size_t n = strlen(want);
        if (!strncmp(line, want, n) && line[n] == ' ')
            found = sscanf(line + n, "%llu %llu %llu %llu %llu %llu %llu %llu", &v[0], &v[1], &v[2], &v[3], &v[4], &v[5], &v[6], &v[7]) >= 4;
    }
    fclose(f);
    if (!found) return 0;
    *total = v[0] + v[1] + v[2] + v[3] + v[4] + v[5] + v[6] + v[7];
    *busy = *total - v[3] - v[4]; /* idle and iowait */
    return 1;
#endif
}

/* Percent busy since the previous reading of the same core (since start for the first). */
static int cpu_load(unsigned core, unsigned *percent)
{
    static u64 prev[MAXCPU + 1][2];
    u64 busy, total;
    if (core > MAXCPU || !cpu_times(core, &busy, &total)) return 0;
    *percent = total > prev[core][1] ? (unsigned)((busy - prev[core][0]) * 100 / (total - prev[core][1])) : 0;
    prev[core][0] = busy;
    prev[core][1] = total;
    return 1;
}

static int memory(u64 *total_mb, u64 *avail_mb)
{
#ifdef _WIN32
    MEMORYSTATUSEX m;
    m.dwLength = sizeof m;
    if (!GlobalMemoryStatusEx(&m)) return 0;
    *total_mb = m.ullTotalPhys >> 20;
    *avail_mb = m.ullAvailPhys >> 20;
#else
    char line[256];
    u64 v;
    FILE *f = fopen("/proc/meminfo", "r");
    if (!f) return 0;
    *total_mb = *avail_mb = 0;
    while (fgets(line, sizeof line, f)) {
        if (sscanf(line, "MemTotal: %llu", &v) == 1) *total_mb = v >> 10;
        if (sscanf(line, "MemAvailable: %llu", &v) == 1) *avail_mb = v >> 10;
    }
    fclose(f);
#endif
    return *total_mb > 0;
}

static BOOL set_switch(int which, BOOL on)
{
    State s;
    load(&s);
    s.sw[which] = on != 0;
    return save(&s);
}

static BOOL get_switch(int which)
{
    State s;
    load(&s);
    return s.sw[which];
}

API(BOOL) InstallGovernor(const wch *folder, BOOL currentUserOnly) { return set_switch(INSTALLED, 1); }
API(BOOL) StartGovernor(void) { return get_switch(INSTALLED) && set_switch(RUNNING, 1); }
API(BOOL) StopGovernor(void) { return set_switch(RUNNING, 0); }
API(BOOL) IsGovernorRunning(void) { return get_switch(INSTALLED) && get_switch(RUNNING); }
API(BOOL) IsProBalanceEnabled(void) { return get_switch(PROBALANCE); }
API(BOOL) SetProBalanceEnabled(BOOL on) { return set_switch(PROBALANCE, on); }
API(BOOL) IsMemMechanicEnabled(void) { return get_switch(MEMMECH); }
API(BOOL) SetMemMechanicEnabled(BOOL on) { return set_switch(MEMMECH, on); }
API(BOOL) IsEnergyBoosterEnabled(void) { return get_switch(BOOSTER); }
API(BOOL) SetEnergyBoosterEnabled(BOOL on) { return set_switch(BOOSTER, on); }
API(BOOL) SetEnergySaverEnabled(BOOL on) { return set_switch(SAVER, on); }

API(int) SetEnergySaverIdleTimeoutMS(int timeoutMS)
{
    State s;
    load(&s);
    s.sw[IDLE_MS] = timeoutMS;
    return save(&s);
}

/* A profile is one of the machine's power plans; it is engaged only while PowerSense is on. */
API(BOOL) EngageEnergyBoosterProfile(const wch *name)
{
    wch names[32][NAME];
    int i, n = plans(names, 32);
    State s;
    load(&s);
    for (i = 0; name && s.sw[BOOSTER] && i < n; i++) {
        if (wsame(names[i], name)) {
            copy_out(s.profile, NAME, name);
            return save(&s);
        }
    }
    return 0;
}

API(BOOL) DisengageEnergyBoosterProfile(void)
{
    State s;
    load(&s);
    s.profile[0] = 0;
    return save(&s);
}

CAPI(BOOL) GetCurrentEnergyBoosterProfile(wch *name, int cch)
{
    State s;
    load(&s);
    return copy_out(name, cch, s.profile) && s.profile[0];
}

/* The engaged profile's plan, else the plan the machine has active. */
API(BOOL) GetCurrentPowerProfileName(wch *name, int cch)
{
    State s;
    load(&s);
    if (!s.profile[0]) plan_name(0, s.profile);
    return copy_out(name, cch, s.profile);
}

API(BOOL) GetEnergySaverIdlePowerProfile(wch *name, int cch)
{
    State s;
    load(&s);
    if (!s.idle[0]) { /* first asked: the machine's power-saving plan */
        plan_name(1, s.idle);
        save(&s);
    }
    return copy_out(name, cch, s.idle);
}

static int append(wch *d, int at, const wch *s, int quote)
{
    for (; *s && at < 20000 - 8; s++) {
        if (quote && (*s == '"' || *s == '\\')) d[at++] = '\\';
        d[at++] = (quote && *s < 32) ? ' ' : *s;
    }
    d[at] = 0;
    return at;
}

static int append_a(wch *d, int at, const char *s)
{
    wch w[NAME];
    widen(w, s);
    return append(d, at, w, 0);
}

/* The stock profiles are the machine's power plans, with no trigger processes; there are no user
 * profiles. Returns the units written with the terminator, or, when they do not fit, the units
 * needed. */
API(int) GetEnergyBoosterProfileInfo(BOOL stock, wch *json, int cch)
{
    static wch text[20000];
    wch names[32][NAME];
    int i, at = 0, n = stock ? plans(names, 32) : 0;
    at = append_a(text, at, "{\"Profiles\":{\"ProfileInfo\":[");
    for (i = 0; i < n; i++) {
        at = append_a(text, at, i ? ",{\"DisplayName\":\"" : "{\"DisplayName\":\"");
        at = append(text, at, names[i], 1);
        at = append_a(text, at, "\",\"PowerProfile\":{\"Name\":\"");
        at = append(text, at, names[i], 1);
        at = append_a(text, at, "\"},\"TriggerProcesses\":[]}");
    }
    at = append_a(text, at, "]}}");
    if (!json || cch < at + 1) return at + 1;
    copy_out(json, cch, text);
    return at + 1;
}

/* One core's clocks (MHz) and load; a core that did no work since its last reading counts as
 * parked. */
API(BOOL) RetrieveCPUCountersEx(unsigned package, unsigned core, unsigned *maxFreq, unsigned *curFreq, unsigned *util, BOOL *parked)
{
    State s;
    if (core >= MAXCPU || !cpu_load(core, util)) return 0;
#ifdef _WIN32
    struct { ULONG Number, MaxMhz, CurrentMhz, MhzLimit, MaxIdleState, CurrentIdleState; } p[64];
    SYSTEM_INFO si;
    GetSystemInfo(&si);
    *maxFreq = *curFreq = 0;
    if (si.dwNumberOfProcessors <= 64 && CallNtPowerInformation(ProcessorInformation, NULL, 0, p, si.dwNumberOfProcessors * sizeof p[0]) == 0) {
        *maxFreq = p[core].MaxMhz;
        *curFreq = p[core].CurrentMhz;
    }
#else
    char line[256];
    unsigned at = (unsigned)-1;
    double mhz;
    FILE *f;
    *maxFreq = read_num("/sys/devices/system/cpu/cpu%u/cpufreq/cpuinfo_max_freq", core) / 1000;
    *curFreq = read_num("/sys/devices/system/cpu/cpu%u/cpufreq/scaling_cur_freq", core) / 1000;
    if (!*curFreq && (f = fopen("/proc/cpuinfo", "r"))) {
        while (fgets(line, sizeof line, f)) {
            if (sscanf(line, "processor : %u", &at) == 1) continue;
            if (at == core && sscanf(line, "cpu MHz : %lf", &mhz) == 1) *curFreq = (unsigned)mhz;
        }
        fclose(f);
    }
    if (!*maxFreq) *maxFreq = *curFreq;
#endif
    *parked = *util == 0;
    load(&s);
    if (s.sw[INSTALLED] && s.sw[RUNNING] && s.sw[PROBALANCE] && *util >= RESTRAIN_AT) {
        s.restraints++;
        save(&s);
    }
    return 1;
}

/* Memory load and CPU load (percent) of the machine now; responsiveness is the CPU left free. */
API(BOOL) GetLastSystemMetrics(int *resp, int *memoryLoad, int *cpuLoad, unsigned *fileTime)
{
    u64 total, avail, now = ((u64)time(NULL) + 11644473600ULL) * 10000000ULL;
    unsigned cpu;
    if (!memory(&total, &avail) || !cpu_load(MAXCPU, &cpu)) return 0;
    *memoryLoad = (int)((total - avail) * 100 / total);
    *cpuLoad = (int)cpu;
    *resp = 100 - (int)cpu;
    fileTime[0] = (unsigned)now;
    fileTime[1] = (unsigned)(now >> 32);
    return 1;
}

API(BOOL) get_GvrCounters_ProBalance_TotalRestraints(u64 *total)
{
    State s;
    load(&s);
    *total = s.restraints;
    return 1;
}

/* The memory that came free today between readings while RAMJet is on, in megabytes. */
API(BOOL) get_GvrCounters_MemMech_TotalMegabytesToday(u64 *total)
{
    static u64 last_avail;
    u64 mb, avail;
    time_t t = time(NULL);
    struct tm *d = localtime(&t);
    long today = (d->tm_year + 1900L) * 10000 + (d->tm_mon + 1) * 100 + d->tm_mday;
    State s;
    load(&s);
    if (s.day != today) { s.day = today; s.mb_today = 0; }
    if (memory(&mb, &avail)) {
        if (s.sw[INSTALLED] && s.sw[RUNNING] && s.sw[MEMMECH] && last_avail && avail > last_avail) s.mb_today += avail - last_avail;
        last_avail = avail;
    }
    *total = s.mb_today;
    return save(&s);
}

/*
 * Stand-in for the Inline 6 adapter and its RP1210 driver, I6RP1210.dll: the seven functions that
 * RP1210BVendor binds. It plays the vehicle's buses from the text file named by I6RP1210_BUS,
 * read at the first connect after the library is loaded (no file: silent buses). A line is
 *   <bus> <baud> <from_ms> <to_ms> <every_ms> <hex bytes>
 * bus CAN1, CAN2 or J1708, the bytes as RP1210 delivers them after the 4-byte timestamp; one
 * message every every_ms from from_ms until to_ms, in ms from that first connect. A line
 * "USB 0 <from_ms> <to_ms> 0" unplugs the adapter for that time. '#' starts a comment.
 */
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define MAX_LINES 256
#define MAX_CLIENTS 16
#define MAX_BYTES 64
#define BUS_USB (-1)
#define BUS_J1708 0                 /* CAN<N> is bus N */
#define BLOCK_MS 100

#define ERR_INVALID_CLIENT_ID 129
#define ERR_CLIENT_AREA_FULL 131
#define ERR_INVALID_PROTOCOL 136
#define ERR_HARDWARE_NOT_RESPONDING 142
#define ERR_INVALID_COMMAND 144

#define CMD_SET_ALL_FILTERS_TO_PASS 3
#define CMD_SET_ALL_FILTERS_TO_DISCARD 17
#define CMD_SET_BLOCKING_TIMEOUT 215
#define CMD_GET_PROTOCOL_CONNECTION_SPEED 45

struct line {
    int bus;
    long baud, from, to, every;
    int nbytes;
    unsigned char bytes[MAX_BYTES];
};

struct client {
    int used, bus, is_auto, hears;
    long baud;
    long next[MAX_LINES];           /* index of each line's next message for this client */
};

static struct line lines[MAX_LINES];
static int nlines;
static struct client clients[MAX_CLIENTS];
static int bus_loaded;
static struct timespec t0;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static long now_ms(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return (t.tv_sec - t0.tv_sec) * 1000 + (t.tv_nsec - t0.tv_nsec) / 1000000;
}

static void load_bus(void)
{
    const char *path = getenv("I6RP1210_BUS");
    char text[1024], name[16];
    FILE *f;
    clock_gettime(CLOCK_MONOTONIC, &t0);
    bus_loaded = 1;
    if (!path || !(f = fopen(path, "r")))
        return;
    while (nlines < MAX_LINES && fgets(text, sizeof text, f)) {
        struct line *l = &lines[nlines];
        char *p = strchr(text, '#'), *end;
        int used;
        if (p)
            *p = '\0';
        if (sscanf(text, "%15s %ld %ld %ld %ld%n", name, &l->baud, &l->from, &l->to, &l->every,
                   &used) != 5)
            continue;
        if (strcmp(name, "USB") == 0)
            l->bus = BUS_USB;
        else if (strcmp(name, "J1708") == 0)
            l->bus = BUS_J1708;
        else if (strncmp(name, "CAN", 3) == 0 && atoi(name + 3) > 0)
            l->bus = atoi(name + 3);
        else
            continue;
        if (l->bus != BUS_USB && l->every <= 0)
            continue;
        l->nbytes = 0;
        for (p = text + used; l->nbytes < MAX_BYTES; p = end) {
            unsigned long b = strtoul(p, &end, 16);
            if (end == p)
                break;
            l->bytes[l->nbytes++] = (unsigned char)b;
        }
        nlines++;
    }
    fclose(f);
}

static int unplugged(long t)
{
    int i;
    for (i = 0; i < nlines; i++)
        if (lines[i].bus == BUS_USB && lines[i].from <= t && t < lines[i].to)
            return 1;
    return 0;
}

static long due(int i, long k)
{
    return lines[i].from + k * lines[i].every;
}

static int can_hear(const struct client *c, const struct line *l)
{
    return l->bus == c->bus && (c->is_auto || l->baud == c->baud);
}

/* The line of the client's next message and its due time; messages that fall due while the
 * adapter is unplugged are lost. -1 when the client has nothing more to hear. */
static int next_message(struct client *c, long *when)
{
    int i, best = -1;
    for (i = 0; i < nlines; i++) {
        long k = c->next[i];
        if (!can_hear(c, &lines[i]))
            continue;
        while (due(i, k) < lines[i].to && unplugged(due(i, k)))
            k++;
        c->next[i] = k;
        if (due(i, k) >= lines[i].to)
            continue;
        if (best < 0 || due(i, k) < *when) {
            best = i;
            *when = due(i, k);
        }
    }
    return best;
}

static struct client *find_client(short id)
{
    if (id < 0 || id >= MAX_CLIENTS || !clients[id].used)
        return NULL;
    return &clients[id];
}

short RP1210_ClientConnect(void *hwnd, short device, const char *protocol, int tx_size,
                           int rx_size, short app_packetizing)
{
    struct client *c = NULL;
    const char *opt;
    int id, bus, i;
    long baud, t;
    (void)hwnd; (void)device; (void)tx_size; (void)rx_size; (void)app_packetizing;
    if (strncmp(protocol, "J1939", 5) == 0) {
        opt = strstr(protocol, ":Channel=");
        bus = opt ? atoi(opt + 9) : 1;
        baud = 250000;
    } else if (strncmp(protocol, "J1708", 5) == 0) {
        bus = BUS_J1708;
        baud = 9600;
    } else {
        return ERR_INVALID_PROTOCOL;
    }
    pthread_mutex_lock(&lock);
    if (!bus_loaded)
        load_bus();
    t = now_ms();
    if (unplugged(t)) {
        pthread_mutex_unlock(&lock);
        return ERR_HARDWARE_NOT_RESPONDING;
    }
    for (id = 0; id < MAX_CLIENTS && !c; id++)
        if (!clients[id].used)
            c = &clients[id];
    if (!c) {
        pthread_mutex_unlock(&lock);
        return ERR_CLIENT_AREA_FULL;
    }
    memset(c, 0, sizeof *c);
    c->used = 1;
    c->bus = bus;
    c->baud = baud;
    opt = strstr(protocol, ":Baud=");
    if (opt && strncmp(opt + 6, "Auto", 4) == 0)
        c->is_auto = 1;
    else if (opt)
        c->baud = atol(opt + 6);
    /* The client hears what falls due from now on. */
    for (i = 0; i < nlines; i++)
        if (lines[i].every > 0 && t > lines[i].from)
            c->next[i] = (t - lines[i].from + lines[i].every - 1) / lines[i].every;
    pthread_mutex_unlock(&lock);
    return (short)(c - clients);
}

short RP1210_ClientDisconnect(short id)
{
    struct client *c;
    pthread_mutex_lock(&lock);
    c = find_client(id);
    if (c)
        c->used = 0;
    pthread_mutex_unlock(&lock);
    return c ? 0 : ERR_INVALID_CLIENT_ID;
}

short RP1210_GetHardwareStatus(short id, unsigned char *info, short size, short block)
{
    int r;
    (void)id; (void)block;
    pthread_mutex_lock(&lock);
    r = unplugged(now_ms()) ? ERR_HARDWARE_NOT_RESPONDING : 0;
    pthread_mutex_unlock(&lock);
    if (!r && info && size > 0)
        memset(info, 0, size);
    return (short)r;
}

short RP1210_ReadMessage(short id, unsigned char *msg, short size, short block)
{
    long deadline = -1;
    for (;;) {
        struct client *c;
        long t, when = 0, wait;
        int l = -1;
        struct timespec ts;
        pthread_mutex_lock(&lock);
        c = find_client(id);
        if (!c) {
            pthread_mutex_unlock(&lock);
            return -ERR_INVALID_CLIENT_ID;
        }
        t = now_ms();
        if (deadline < 0)
            deadline = t + BLOCK_MS;
        if (unplugged(t)) {
            pthread_mutex_unlock(&lock);
            return -ERR_HARDWARE_NOT_RESPONDING;
        }
        if (c->hears)
            l = next_message(c, &when);
        if (l >= 0 && when <= t) {
            int n = lines[l].nbytes;
            if (n > size - 4)
                n = size - 4;
            msg[0] = (unsigned char)(when >> 24);
            msg[1] = (unsigned char)(when >> 16);
            msg[2] = (unsigned char)(when >> 8);
            msg[3] = (unsigned char)when;
            memcpy(msg + 4, lines[l].bytes, n);
            c->next[l]++;
            pthread_mutex_unlock(&lock);
            return (short)(n + 4);
        }
        pthread_mutex_unlock(&lock);
        if (!block || t >= deadline)
            return 0;
        wait = deadline - t;
        if (l >= 0 && when - t < wait)
            wait = when - t;
        ts.tv_sec = wait / 1000;
        ts.tv_nsec = (wait % 1000) * 1000000;
        nanosleep(&ts, NULL);
    }
}

short RP1210_SendCommand(short command, short id, char *buf, short size)
{
    struct client *c;
    short r = 0;
    pthread_mutex_lock(&lock);
    c = find_client(id);
    if (!c) {
        r = ERR_INVALID_CLIENT_ID;
    } else if (command == CMD_SET_ALL_FILTERS_TO_PASS) {
        c->hears = 1;
    } else if (command == CMD_SET_ALL_FILTERS_TO_DISCARD) {
        c->hears = 0;
    } else if (command == CMD_GET_PROTOCOL_CONNECTION_SPEED) {
        long baud = c->baud, t = now_ms();
        int i, first = -1, running = -1;
        if (c->is_auto) {
            for (i = 0; i < nlines; i++) {
                if (lines[i].bus != c->bus)
                    continue;
                if (first < 0)
                    first = i;
                if (running < 0 && lines[i].from <= t && t < lines[i].to)
                    running = i;
            }
            if (running >= 0)
                baud = lines[running].baud;
            else if (first >= 0)
                baud = lines[first].baud;
        }
        if (buf && size > 0)
            snprintf(buf, size, "%ld", baud);
    } else if (command != CMD_SET_BLOCKING_TIMEOUT) {
        r = ERR_INVALID_COMMAND;
    }
    pthread_mutex_unlock(&lock);
    return r;
}

short RP1210_ReadDetailedVersion(short id, char *api, char *dll, char *firmware)
{
    (void)id;
    strcpy(api, "RP1210B");
    strcpy(dll, "1.0.0");
    strcpy(firmware, "2.4.1 1.0.3");
    return 0;
}

short RP1210_ReadVersion(char *dll_major, char *dll_minor, char *api_major, char *api_minor)
{
    *dll_major = '1';
    *dll_minor = '0';
    *api_major = '2';
    *api_minor = '0';
    return 0;
}

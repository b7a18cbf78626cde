/*
 * Stand-in for DragonflyComm.dll, the COM-port Alipay face device (AliTinyAPI, TinyMiniTradeDLL,
 * FaceManagerDragonflyForPB). It reads the "method" of each JSON request and answers for it.
 * The person in front of the device comes from the environment: DRAGONFLY_BUYER_ID,
 * DRAGONFLY_PHONE_NO, DRAGONFLY_BAR_CODE; with no DRAGONFLY_BUYER_ID nobody is there.
 */
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

typedef void (*dragonfly_cb)(int tinyCmdType, char *info);

static dragonfly_cb callback;
static unsigned pay_seq, pay_pending;
static pthread_mutex_t mu = PTHREAD_MUTEX_INITIALIZER;

static const char *env(const char *name)
{
    const char *v = getenv(name);
    return v ? v : "";
}

/* copies the request's method into m; 0 when the request is not a JSON object with a method */
static int method_of(const char *req, char *m, size_t n)
{
    const char *p;
    size_t i = 0;
    if (!req)
        return 0;
    while (*req == ' ' || *req == '\t' || *req == '\r' || *req == '\n')
        req++;
    if (*req != '{' || !(p = strstr(req, "\"method\"")))
        return 0;
    p += 8;
    while (*p == ' ' || *p == ':')
        p++;
    if (*p++ != '"')
        return 0;
    while (*p && *p != '"' && i + 1 < n)
        m[i++] = *p++;
    m[i] = 0;
    return *p == '"' && i > 0;
}

static void reply(char *out, size_t n, const char *method, int present, const char *data)
{
    if (present)
        snprintf(out, n, "{\"target\":\"ix\",\"content\":{\"method\":\"%s\",\"status\":\"0\"%s%s%s}}",
                 method, *data ? ",\"data\":{" : "", data, *data ? "}" : "");
    else
        snprintf(out, n, "{\"target\":\"ix\",\"content\":{\"method\":\"%s\",\"status\":\"1\"}}", method);
}

static void *pay_thread(void *arg)
{
    unsigned seq = (unsigned)(size_t)arg;
    char data[512], out[1024];
    dragonfly_cb cb = NULL;
    usleep(300 * 1000);
    pthread_mutex_lock(&mu);
    if (pay_pending == seq) {
        pay_pending = 0;
        cb = callback;
    }
    pthread_mutex_unlock(&mu);
    if (!cb)
        return NULL;
    snprintf(data, sizeof data, "\"barCode\":\"%s\",\"buyerId\":\"%s\"", env("DRAGONFLY_BAR_CODE"), env("DRAGONFLY_BUYER_ID"));
    reply(out, sizeof out, "pay/identify", *env("DRAGONFLY_BUYER_ID") != 0, data);
    cb(100, out);
    return NULL;
}

void SetDragonflyCallback(dragonfly_cb cb)
{
    pthread_mutex_lock(&mu);
    callback = cb;
    pthread_mutex_unlock(&mu);
}

int AsyncSend2Com(int tinyCmdType, const char *info)
{
    char m[128];
    pthread_t t;
    if (tinyCmdType == 5) { /* CANCEL */
        pthread_mutex_lock(&mu);
        pay_pending = 0;
        pthread_mutex_unlock(&mu);
        return 0;
    }
    if (!method_of(info, m, sizeof m))
        return -1;
    if (strcmp(m, "pay/identify") == 0) {
        pthread_mutex_lock(&mu);
        pay_pending = ++pay_seq;
        pthread_mutex_unlock(&mu);
        if (pthread_create(&t, NULL, pay_thread, (void *)(size_t)pay_pending) != 0)
            return -2;
        pthread_detach(t);
    }
    return 0;
}

void Send2com(int tinyCmdType, const char *info)
{
    AsyncSend2Com(tinyCmdType, info);
}

int Send2comAndRead(int tinyCmdType, const char *pData, char *pOutData, int iOutLen, int iOutTimeMillions)
{
    char m[128], data[512] = "", out[1024];
    const char *buyer = env("DRAGONFLY_BUYER_ID"), *phone = env("DRAGONFLY_PHONE_NO");
    int present = 1;
    (void)tinyCmdType;
    (void)iOutTimeMillions;
    if (!method_of(pData, m, sizeof m))
        return -1;
    if (strcmp(m, "vip/identify") == 0) {
        present = *buyer != 0;
        snprintf(data, sizeof data, "\"buyerId\":\"%s\",\"phoneNo\":\"%s\"", buyer, phone);
    } else if (strcmp(m, "phonequery/open") == 0) {
        present = *phone != 0;
        snprintf(data, sizeof data, "\"phoneNo\":\"%s\"", phone);
    }
    reply(out, sizeof out, m, present, data);
    if (!pOutData || (int)strlen(out) >= iOutLen)
        return -2;
    strcpy(pOutData, out);
    return 0;
}

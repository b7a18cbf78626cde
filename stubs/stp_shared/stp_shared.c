/*
 * Stand-in for stp_shared.dll, the zoloz face SDK (Model/AliFacePaySDKcs). zolozInstall2 keeps the
 * install settings until zolozUninstall2; zolozGetMetaInfo2 and zolozVerify2 call their callback
 * with the JSON that MetaInfo (code, metainfo) and AliFaceInfo (code, ftoken, msg, zimId, result)
 * read, built from the call's arguments. code "1000" is success, "1001" not installed, "1002" no zimId.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef void (*zoloz_cb)(const char *info);

static char *installed;

/* appends s to out as the inside of a JSON string */
static void esc(char *out, size_t n, const char *s)
{
    size_t i = strlen(out);
    for (; s && *s && i + 3 < n; s++) {
        if (*s == '"' || *s == '\\')
            out[i++] = '\\';
        out[i++] = *s;
    }
    out[i] = 0;
}

static unsigned long hash(const char *a, const char *b)
{
    unsigned long h = 1469598103934665603UL;
    for (; a && *a; a++)
        h = (h ^ (unsigned char)*a) * 1099511628211UL;
    for (; b && *b; b++)
        h = (h ^ (unsigned char)*b) * 1099511628211UL;
    return h;
}

void zolozInstall2(const char *info)
{
    free(installed);
    installed = strdup(info ? info : "");
}

void zolozUninstall2(void)
{
    free(installed);
    installed = NULL;
}

void zolozGetMetaInfo2(const char *info, zoloz_cb cb)
{
    char meta[4096] = "", out[8192] = "";
    if (!cb)
        return;
    if (!installed) {
        cb("{\"code\":\"1001\",\"metainfo\":\"\"}");
        return;
    }
    snprintf(meta, sizeof meta, "{\"install\":\"");
    esc(meta, sizeof meta, installed);
    strcat(meta, "\",\"request\":\"");
    esc(meta, sizeof meta, info);
    strcat(meta, "\"}");
    strcpy(out, "{\"code\":\"1000\",\"metainfo\":\"");
    esc(out, sizeof out, meta);
    strcat(out, "\"}");
    cb(out);
}

void zolozVerify2(const char *zimId, const char *info, zoloz_cb cb)
{
    char id[512] = "", out[1024];
    if (!cb)
        return;
    esc(id, sizeof id, zimId);
    if (!installed || !*id)
        snprintf(out, sizeof out, "{\"code\":\"%s\",\"ftoken\":\"\",\"msg\":\"%s\",\"zimId\":\"%s\",\"result\":\"fail\"}",
                 installed ? "1002" : "1001", installed ? "zimId为空" : "未安装", id);
    else
        snprintf(out, sizeof out, "{\"code\":\"1000\",\"ftoken\":\"ft%016lx\",\"msg\":\"成功\",\"zimId\":\"%s\",\"result\":\"success\"}",
                 hash(zimId, info), id);
    cb(out);
}

/*
 * Stand-in for WxpayFaceSDK.dll, the WeChat face SDK (FaceSDK.CallWxpayFaceService). It answers a
 * JSON request with a JSON reply carrying the request's cmd and return_code SUCCESS; a request that
 * is not a JSON object gets no reply and a non-zero result. The reply is allocated here and freed
 * by wxpayReleaseResponse.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

int wxpayCallFaceService(const char *reqBuf, unsigned reqSize, char **pRespBuf, unsigned *pRespSize)
{
    char *req, *p, cmd[128] = "";
    size_t i = 0, n;
    int ok;
    *pRespBuf = NULL;
    *pRespSize = 0;
    if (!reqBuf || !(req = malloc(reqSize + 1)))
        return 1;
    memcpy(req, reqBuf, reqSize);
    req[reqSize] = 0;
    p = req;
    while (*p == ' ' || *p == '\t' || *p == '\r' || *p == '\n')
        p++;
    n = strlen(p);
    while (n > 0 && strchr(" \t\r\n", p[n - 1]))
        n--;
    ok = *p == '{' && n > 1 && p[n - 1] == '}';
    if (ok && (p = strstr(p, "\"cmd\""))) {
        p += 5;
        while (*p == ' ' || *p == ':')
            p++;
        if (*p++ == '"')
            while (*p && *p != '"' && i + 1 < sizeof cmd)
                cmd[i++] = *p++;
        cmd[i] = 0;
    }
    free(req);
    if (!ok)
        return 1;
    n = strlen(cmd) + 64;
    if (!(*pRespBuf = malloc(n)))
        return 2;
    *pRespSize = snprintf(*pRespBuf, n, "{\"cmd\":\"%s\",\"return_code\":\"SUCCESS\",\"return_msg\":\"\"}", cmd);
    return 0;
}

int wxpayReleaseResponse(char **pRespBuf)
{
    free(*pRespBuf);
    *pRespBuf = NULL;
    return 0;
}

/*
 * Stand-in for FacePortal.dll, the face cloud portal SDK (RSFaceSDK_EX.FacePortalSDK,
 * MicroFaceNoWindows). The account comes from FACEPORTAL_USER / FACEPORTAL_PASSWORD; its shops
 * from FACEPORTAL_SHOPS ("id:name,...") and customer groups from FACEPORTAL_GROUPS
 * ("id:name:shop_id,..."). A created customer is remembered by a hash of its face picture in the
 * file FACEPORTAL_DB (default /tmp/faceportal.db), one "hash person_uuid group name" a line, so
 * recognising the same picture later returns its person_uuid; an unknown face gets an empty one.
 * Codes: 0 ok, -1 wrong account or not logged in, -2 bad argument, -3 store error, -10 face
 * already registered.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/time.h>
#include <unistd.h>

typedef struct { /* LPXImages */
    int nWidth, nHeight, nPitch, nFormat, nBufLength;
    const unsigned char *pData;
} lpx_image;

typedef struct { char phone[64], password[64]; } admin_s;
typedef struct { int id; char name[64], mac_address[64], device_type[64]; int shop_id; } device_s;
typedef struct { int id; char name[64], province_name[64], city_name[64], district_name[64]; } shop_s;
typedef struct { int id; char name[64]; int shop_id; } customer_group_s;
typedef struct { int id; char name[64], phone[64]; lpx_image face_image; int customer_group_id; char person_uuid[64]; } customer_s;
typedef struct {
    char capture_at[64], mac_address[64];
    int track_id;
    float face_front, face_blur, face_score;
    int face_width, face_height, img_width, img_height;
    float confidence_value;
    lpx_image face_image;
} recog_param_s;
typedef struct { char person_uuid[64]; } recog_result_s;

typedef struct { char user[64]; char mac[64]; int shop_id; } session;

static const char *db(void)
{
    const char *p = getenv("FACEPORTAL_DB");
    return p && *p ? p : "/tmp/faceportal.db";
}

/* FNV-1a over the picture's pixels, row by row (BGR/gray), or over the bytes of a JPEG/PNG */
static unsigned long long face_hash(const lpx_image *im)
{
    unsigned long long h = 14695981039346656037ULL;
    int bpp = im->nFormat == 0 ? 1 : im->nFormat == 3 ? 4 : 3, y, x, rows = im->nHeight, len = im->nWidth * bpp;
    if (im->nFormat == 8 || im->nFormat == 9 || im->nPitch < len) {
        rows = 1;
        len = im->nBufLength;
    }
    for (y = 0; y < rows; y++)
        for (x = 0; x < len; x++)
            h = (h ^ im->pData[(long)y * im->nPitch + x]) * 1099511628211ULL;
    return h;
}

/* an empty picture (no pixels) shows no face */
static int no_picture(const lpx_image *im)
{
    return !im->pData || im->nWidth <= 0 || im->nHeight <= 0;
}

/* the person_uuid stored for hash h, or "" */
static void find(unsigned long long h, char *uuid)
{
    char line[512], id[64];
    unsigned long long k;
    FILE *f = fopen(db(), "r");
    uuid[0] = 0;
    while (f && fgets(line, sizeof line, f))
        if (sscanf(line, "%llx %63s", &k, id) == 2 && k == h) {
            strcpy(uuid, id);
            break;
        }
    if (f)
        fclose(f);
}

/* copies the entries of a "a:b[:c],..." list into fields of the given struct array */
static int list(const char *var, void *out, int size, int cap, int shop)
{
    char buf[1024], *item, *save, name[64];
    int n = 0, id, sid;
    snprintf(buf, sizeof buf, "%s", getenv(var) ? getenv(var) : "");
    for (item = strtok_r(buf, ",", &save); item; item = strtok_r(NULL, ",", &save)) {
        sid = 0;
        name[0] = 0;
        if (sscanf(item, shop ? "%d:%63[^:]" : "%d:%63[^:]:%d", &id, name, &sid) < 2)
            continue;
        if (out && n < cap) {
            char *e = (char *)out + (long)n * size;
            memset(e, 0, size);
            *(int *)e = id;
            strcpy(e + 4, name);
            if (!shop)
                ((customer_group_s *)e)->shop_id = sid;
        }
        n++;
    }
    return n;
}

int rsFacePortalLogin(session **rsHandle, admin_s *admin)
{
    const char *u = getenv("FACEPORTAL_USER"), *p = getenv("FACEPORTAL_PASSWORD");
    *rsHandle = NULL;
    if (!u || !*u || strncmp(admin->phone, u, 64) || strncmp(admin->password, p ? p : "", 64))
        return -1;
    *rsHandle = calloc(1, sizeof(session));
    snprintf((*rsHandle)->user, 64, "%s", u);
    return 0;
}

int rsFacePortalLogout(session **rsHandle)
{
    if (!*rsHandle)
        return -1;
    free(*rsHandle);
    *rsHandle = NULL;
    return 0;
}

int rsFacePortalGetShopList(session *rsHandle, shop_s *shops, int *shop_cnt)
{
    if (!rsHandle)
        return -1;
    *shop_cnt = list("FACEPORTAL_SHOPS", shops, sizeof(shop_s), *shop_cnt, 1);
    return 0;
}

int rsFacePortalGetCustomerGroupList(session *rsHandle, customer_group_s *groups, int *cg_cnt)
{
    if (!rsHandle)
        return -1;
    *cg_cnt = list("FACEPORTAL_GROUPS", groups, sizeof(customer_group_s), *cg_cnt, 0);
    return 0;
}

int rsFacePortalRegisterDevice(session *rsHandle, device_s *dev)
{
    if (!rsHandle)
        return -1;
    if (!dev->mac_address[0])
        return -2;
    snprintf(rsHandle->mac, 64, "%s", dev->mac_address);
    rsHandle->shop_id = dev->shop_id;
    dev->id = 1;
    return 0;
}

int rsFacePortalRecognition(session *rsHandle, recog_param_s *param, recog_result_s *result)
{
    if (!rsHandle)
        return -1;
    if (no_picture(&param->face_image))
        return -2;
    find(face_hash(&param->face_image), result->person_uuid);
    return 0;
}

int rsFacePortalCreateCustomer(session *rsHandle, customer_s *c)
{
    unsigned long long h;
    struct timeval tv;
    FILE *f;
    if (!rsHandle)
        return -1;
    if (no_picture(&c->face_image))
        return -2;
    h = face_hash(&c->face_image);
    find(h, c->person_uuid);
    if (c->person_uuid[0])
        return -10;
    gettimeofday(&tv, NULL);
    srand((unsigned)(tv.tv_usec ^ tv.tv_sec ^ getpid()));
    snprintf(c->person_uuid, 64, "%08lx%04x%04x", (unsigned long)tv.tv_sec, (unsigned)tv.tv_usec & 0xffff, (unsigned)rand() & 0xffff);
    if (!(f = fopen(db(), "a")))
        return -3;
    fprintf(f, "%016llx %s %d %s\n", h, c->person_uuid, c->customer_group_id, c->name[0] ? c->name : "-");
    fclose(f);
    c->id = 1;
    return 0;
}

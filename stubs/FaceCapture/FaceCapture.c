/*
 * Stand-in for FaceCapture.dll, the USB face-capture SDK (RSFaceSDK.RSFaceCaptureSDK). After
 * rsFaceCaptureStart it calls the frame callback from its own thread every 200 ms, until the
 * callback is cleared or the SDK is uninitialised, with the JPEG picture named by the environment
 * variable FACECAPTURE_IMAGE as the frame and one face: a frontal, sharp face in the middle of the
 * picture's centre square (x 420..1500, y 0..1080), so the picture should be about 1920x1080
 * (at least 601 pixels wide and 181 high).
 */
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/time.h>
#include <unistd.h>

typedef struct { /* LPXImage */
    int nWidth, nHeight, nPitch, nFormat, nBufLength;
    void *pData;
} lpx_image;

typedef struct { /* RSCapResult */
    int version;
    char uuid[64], capture_at[64];
    int track_id, direction, img_width, img_height, face_left, face_top, face_width, face_height;
    float face_score, face_front, face_blur;
    int face_age, face_gender, face_liveness;
    float confidence_value;
} rs_cap_result;

typedef int (*cap_cb)(void *obj, lpx_image *imgArr, int faceCnt, rs_cap_result *capResult);

static struct {
    pthread_mutex_t mu;
    pthread_t th;
    int running;
    cap_cb cb;
    void *obj;
    unsigned char *jpeg;
    long size;
    int width, height;
} dev = {PTHREAD_MUTEX_INITIALIZER};

/* width and height from the JPEG's SOF segment */
static int jpeg_size(const unsigned char *b, long n, int *w, int *h)
{
    long i = 2;
    if (n < 4 || b[0] != 0xFF || b[1] != 0xD8)
        return -1;
    while (i + 9 < n && b[i] == 0xFF) {
        int m = b[i + 1];
        if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC) {
            *h = b[i + 5] << 8 | b[i + 6];
            *w = b[i + 7] << 8 | b[i + 8];
            return 0;
        }
        i += 2 + (b[i + 2] << 8 | b[i + 3]);
    }
    return -1;
}

static void *capture_thread(void *arg)
{
    lpx_image img = {dev.width, dev.height, dev.width, 8 /* BIN_JPEG */, (int)dev.size, dev.jpeg};
    rs_cap_result r;
    int track = 0, rw, rh, s, ew;
    struct timeval tv;
    (void)arg;
    memset(&r, 0, sizeof r);
    /* the face grown by FaceAutoRec's ExpandRect (1.75 times) must lie in the centre square */
    rw = (dev.width < 1500 ? dev.width : 1500) - 420;
    rh = dev.height < 1080 ? dev.height : 1080;
    s = (int)(((rw < rh ? rw : rh) - 4) / 1.75);
    if (s > 399)
        s = 399;
    if (s <= 100)
        fprintf(stderr, "FaceCapture: %s is too small for a face to pass\n", getenv("FACECAPTURE_IMAGE"));
    ew = (int)(1.75 * s);
    r.version = 1;
    r.img_width = dev.width;
    r.img_height = dev.height;
    r.face_width = r.face_height = s;
    r.face_left = 420 + (rw - ew) / 2 + (int)(s * 0.35);
    r.face_top = (rh - ew) / 2 + (int)(s * 0.5);
    r.face_score = 50;
    r.face_front = 0.95f;
    r.face_blur = 0.05f;
    r.face_liveness = 1;
    r.confidence_value = 0.95f;
    while (__atomic_load_n(&dev.running, __ATOMIC_SEQ_CST)) {
        pthread_mutex_lock(&dev.mu);
        if (dev.cb) {
            gettimeofday(&tv, NULL);
            r.track_id = ++track;
            snprintf(r.uuid, sizeof r.uuid, "%lx-%d", (long)tv.tv_sec, track);
            snprintf(r.capture_at, sizeof r.capture_at, "%lld", (long long)tv.tv_sec * 1000 + tv.tv_usec / 1000);
            dev.cb(dev.obj, &img, 1, &r);
        }
        pthread_mutex_unlock(&dev.mu);
        usleep(200 * 1000);
    }
    return NULL;
}

int rsFaceCaptureInit(void **rsHandle)
{
    *rsHandle = &dev;
    return 0;
}

const char *rsFaceCaptureVersion(void *rsHandle)
{
    return "FaceCapture stand-in 1.0";
}

int rsFaceSetCaptureFrameCallback(void *handle, cap_cb cb_func, void *obj)
{
    pthread_mutex_lock(&dev.mu);
    dev.cb = cb_func;
    dev.obj = obj;
    pthread_mutex_unlock(&dev.mu);
    return 0;
}

int rsFaceCaptureStart(void *rsHandle)
{
    const char *path = getenv("FACECAPTURE_IMAGE");
    FILE *f;
    if (dev.running)
        return 0;
    if (!path || !(f = fopen(path, "rb")))
        return -1;
    fseek(f, 0, SEEK_END);
    dev.size = ftell(f);
    rewind(f);
    free(dev.jpeg);
    dev.jpeg = malloc(dev.size > 0 ? dev.size : 1);
    if (fread(dev.jpeg, 1, dev.size, f) != (size_t)dev.size || jpeg_size(dev.jpeg, dev.size, &dev.width, &dev.height)) {
        fclose(f);
        return -2;
    }
    fclose(f);
    dev.running = 1;
    if (pthread_create(&dev.th, NULL, capture_thread, NULL) != 0) {
        dev.running = 0;
        return -3;
    }
    return 0;
}

int rsFaceCaptureUnInit(void **rsHandle)
{
    if (dev.running) {
        __atomic_store_n(&dev.running, 0, __ATOMIC_SEQ_CST);
        pthread_join(dev.th, NULL);
    }
    rsFaceSetCaptureFrameCallback(NULL, NULL, NULL);
    free(dev.jpeg);
    dev.jpeg = NULL;
    *rsHandle = NULL;
    return 0;
}

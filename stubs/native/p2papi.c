/* Stand-in for the three P2P camera SDKs (P2PAPI.dll, DYNEP2PAPI.dll, MISCP2PAPI.dll, imported by
   P2PSdkWrapper.P2PSdk, DyneP2PSdk and MiscP2PSdk); the Makefile builds this one source as each of
   them. A camera is a device, so this is a plain stand-in: instances are handles, calls return
   ERROR_P2PAPI_OK (0) or the error codes the wrappers declare, and a connect is reported to the
   message callback as MSG_TYPE_P2P_STATUS P2P_STATUS_CONNECT_SUCCESS. No media is sent. */
#include <string.h>

#define MAX_INSTANCES 64
#define ERROR_NOT_INITIALIZED -1
#define ERROR_INVALID_HANDLE -2
#define ERROR_HANDLE_EXHAUST -3
#define ERROR_INVALID_PARAM -4
#define ERROR_NOT_CONNECTED -6
#define MSG_TYPE_P2P_STATUS 0
#define P2P_STATUS_CONNECT_SUCCESS 2

typedef void (*av_callback)(int handle, int video, void *data, int len, void *param);
typedef void (*msg_callback)(int handle, int type, void *msg, int len, void *param);
typedef struct { int used, connected; msg_callback on_message; void *message_param; } instance_t;

static instance_t instances[MAX_INSTANCES];
static int initialised;

static instance_t *get(int h) { return h > 0 && h < MAX_INSTANCES && instances[h].used ? &instances[h] : NULL; }

#define CHECK(h) if (!initialised) return ERROR_NOT_INITIALIZED; instance_t *in = get(h); if (!in) return ERROR_INVALID_HANDLE

int P2PAPI_Initial(void) { initialised = 1; return 0; }
int P2PAPI_InitialWithServer(const char *server) { return server ? P2PAPI_Initial() : ERROR_INVALID_PARAM; }
int P2PAPI_DeInitial(void) { memset(instances, 0, sizeof instances); initialised = 0; return 0; }
int P2PAPI_GetAPIVersion(void) { return 0x01000000; }

int P2PAPI_CreateInstance(int *handle)
{
    if (!initialised) return ERROR_NOT_INITIALIZED;
    if (!handle) return ERROR_INVALID_PARAM;
    for (int i = 1; i < MAX_INSTANCES; i++) {
        if (!instances[i].used) {
            memset(&instances[i], 0, sizeof instances[i]);
            instances[i].used = 1;
            *handle = i;
            return 0;
        }
    }
    return ERROR_HANDLE_EXHAUST;
}

int P2PAPI_DestroyInstance(int handle) { CHECK(handle); in->used = 0; return 0; }
int P2PAPI_DestroyAllInstance(void) { memset(instances, 0, sizeof instances); return initialised ? 0 : ERROR_NOT_INITIALIZED; }

int P2PAPI_Connect(int handle, const char *uid, const char *user, const char *pwd)
{
    CHECK(handle);
    if (!uid || !*uid) return ERROR_INVALID_PARAM;
    in->connected = 1;
    if (in->on_message) {
        int status = P2P_STATUS_CONNECT_SUCCESS;
        in->on_message(handle, MSG_TYPE_P2P_STATUS, &status, sizeof status, in->message_param);
    }
    return 0;
}

int P2PAPI_Close(int handle) { CHECK(handle); in->connected = 0; return 0; }
int P2PAPI_CloseAll(void) { for (int i = 0; i < MAX_INSTANCES; i++) instances[i].connected = 0; return initialised ? 0 : ERROR_NOT_INITIALIZED; }

#define CONNECTED_CALL(name) int name(int handle) { CHECK(handle); return in->connected ? 0 : ERROR_NOT_CONNECTED; }
CONNECTED_CALL(P2PAPI_StartVideo)
CONNECTED_CALL(P2PAPI_StopVideo)
CONNECTED_CALL(P2PAPI_StartAudio)
CONNECTED_CALL(P2PAPI_StopAudio)
CONNECTED_CALL(P2PAPI_StartTalk)
CONNECTED_CALL(P2PAPI_StopTalk)

int P2PAPI_TalkData(int handle, const void *data, int len)
{
    CHECK(handle);
    if (!data || len < 0) return ERROR_INVALID_PARAM;
    return in->connected ? 0 : ERROR_NOT_CONNECTED;
}

int P2PAPI_SendMessage(int handle, int type, const void *msg, int len)
{
    CHECK(handle);
    if (len < 0 || (len > 0 && !msg)) return ERROR_INVALID_PARAM;
    return in->connected ? 0 : ERROR_NOT_CONNECTED;
}

int P2PAPI_SetAVDataCallBack(int handle, av_callback callback, void *param) { CHECK(handle); return 0; }
int P2PAPI_SetPlaybackAVDataCallBack(int handle, av_callback callback, void *param) { CHECK(handle); return 0; }

int P2PAPI_SetMessageCallBack(int handle, msg_callback callback, void *param)
{
    CHECK(handle);
    in->on_message = callback;
    in->message_param = param;
    return 0;
}

/*
 * Stand-in for a vendor's D-PDU API library (ISO 22900-2), the outside code in front of a
 * vehicle interface. It is not the vendor's library: it exports the 29 functions that
 * Calrito.PDUAPI.Interface.PDUAPI_IF resolves, with the ISO signatures and items, and answers
 * them from a settings file instead of a device:
 *   - the MVCI protocol modules it reports (module type, VendorModuleName, status, versions),
 *   - the resources (protocol and DLC pins) on which a vehicle's ECU answers.
 * The settings file is $PDUAPI_STANDIN_SETTINGS, else PDUAPI_StandIn.ini beside this library;
 * it is read at PDUConstruct.
 *
 * Every logical link is refused for want of a licence (PDUCreateComLogicalLink fails and leaves
 * 0x80000000 in *phCLL), unless a test calls PDUStandIn_GrantLicence, an export that only tests
 * call. No setting passes it.
 *
 * Items handed out (module list, resource ids, event items, ComParams) are single blocks that
 * PDUDestroyItem frees. Events are queued per logical link; the registered callback is called
 * once per API call that queued events, before that call returns.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

typedef uint32_t UNUM32;
typedef int32_t SNUM32;
typedef uint8_t UNUM8;
typedef UNUM32 T_PDU_ERROR;

#define PDU_STATUS_NOERROR 0x00
#define PDU_ERR_FCT_FAILED 0x01
#define PDU_ERR_PDUAPI_NOT_CONSTRUCTED 0x20
#define PDU_ERR_SHARING_VIOLATION 0x21
#define PDU_ERR_CLL_NOT_CONNECTED 0x40
#define PDU_ERR_INVALID_PARAMETERS 0x50
#define PDU_ERR_INVALID_HANDLE 0x60
#define PDU_ERR_ID_NOT_SUPPORTED 0x62
#define PDU_ERR_COMPARAM_NOT_SUPPORTED 0x63
#define PDU_ERR_EVENT_QUEUE_EMPTY 0x71
#define PDU_ERR_MODULE_NOT_CONNECTED 0xA3

#define PDU_ERR_EVT_RX_TIMEOUT 0x103
#define PDU_EVT_DATA_AVAILABLE 0x801

#define PDU_COPST_FINISHED 0x8012
#define PDU_CLLST_OFFLINE 0x8050
#define PDU_CLLST_ONLINE 0x8051
#define PDU_CLLST_COMM_STARTED 0x8052
#define PDU_MODST_READY 0x8060
#define PDU_MODST_NOT_READY 0x8061
#define PDU_MODST_NOT_AVAIL 0x8062
#define PDU_MODST_AVAIL 0x8063

#define PDU_COPT_STARTCOMM 0x8001
#define PDU_COPT_UPDATEPARAM 0x8003
#define PDU_COPT_SENDRECV 0x8004

#define PDU_OBJT_PROTOCOL 0x8021
#define PDU_OBJT_BUSTYPE 0x8022
#define PDU_OBJT_COMPARAM 0x8024
#define PDU_OBJT_PINTYPE 0x8025

#define PDU_IT_PARAM 0x1200
#define PDU_IT_RESULT 0x1300
#define PDU_IT_STATUS 0x1301
#define PDU_IT_ERROR 0x1302
#define PDU_IT_RSC_ID 0x1400
#define PDU_IT_MODULE_ID 0x1600

#define PDU_PT_UNUM32 0x0105

/* Tx and Rx flag bits as Calrito.PDUAPI.Interface defines them */
#define PDU_TX_COPY_TO_TESTER (1u << 7)
#define PDU_RX_RESULT_READY (1u << 0)
#define PDU_RX_TX_INDICATION (1u << 27)

#define PDU_ID_UNDEF 0xFFFFFFFEu
#define PDU_HANDLE_UNDEF 0xFFFFFFFFu
#define NO_LICENCE_HANDLE 0x80000000u

typedef struct { UNUM32 NumFlagBytes; UNUM8 *pFlagData; } PDU_FLAG_DATA;
typedef struct { UNUM32 ModuleTypeId; UNUM32 hMod; char *pVendorModuleName; char *pVendorAdditionalInfo; UNUM32 ModuleStatus; } PDU_MODULE_DATA;
typedef struct { UNUM32 ItemType; UNUM32 NumEntries; PDU_MODULE_DATA *pModuleData; } PDU_MODULE_ITEM;
typedef struct { UNUM32 DLCPinNumber; UNUM32 DLCPinTypeId; } PDU_PIN_DATA;
typedef struct { UNUM32 BusTypeId; UNUM32 ProtocolId; UNUM32 NumPinData; PDU_PIN_DATA *pDLCPinData; } PDU_RSC_DATA;
typedef struct { UNUM32 hMod; UNUM32 NumIds; UNUM32 *pResourceIdArray; } PDU_RSC_ID_ITEM_DATA;
typedef struct { UNUM32 ItemType; UNUM32 NumModules; PDU_RSC_ID_ITEM_DATA *pResourceIdDataArray; } PDU_RSC_ID_ITEM;
typedef struct { UNUM32 ItemType; UNUM32 ComParamId; UNUM32 ComParamDataType; UNUM32 ComParamClass; void *pComParamData; } PDU_PARAM_ITEM;
typedef struct { UNUM32 ItemType; UNUM32 NumEntries; void *pUniqueData; } PDU_UNIQUE_RESP_ID_TABLE_ITEM;
typedef struct { UNUM32 ResponseType; UNUM32 AcceptanceId; UNUM32 NumMaskPatternBytes; UNUM8 *pMaskData; UNUM8 *pPatternData; UNUM32 NumUniqueRespIds; UNUM32 *pUniqueRespIds; } PDU_EXP_RESP_DATA;
typedef struct { UNUM32 Time; SNUM32 NumSendCycles; SNUM32 NumReceiveCycles; UNUM32 TempParamUpdate; PDU_FLAG_DATA TxFlag; UNUM32 NumPossibleExpectedResponses; PDU_EXP_RESP_DATA *pExpectedResponseArray; } PDU_COP_CTRL_DATA;
typedef struct { UNUM32 ItemType; UNUM32 hCop; void *pCoPTag; UNUM32 Timestamp; void *pData; } PDU_EVENT_ITEM;
typedef struct { UNUM32 ErrorCodeId; UNUM32 ExtraErrorInfoId; } PDU_ERROR_DATA;
typedef struct { UNUM32 NumHeaderBytes; UNUM32 NumFooterBytes; UNUM8 *pHeaderBytes; UNUM8 *pFooterBytes; } PDU_EXTRA_INFO;
typedef struct { PDU_FLAG_DATA RxFlag; UNUM32 UniqueRespIdentifier; UNUM32 AcceptanceId; PDU_FLAG_DATA TimestampFlags; UNUM32 TxMsgDoneTimestamp; UNUM32 StartMsgTimestamp; PDU_EXTRA_INFO *pExtraInfo; UNUM32 NumDataBytes; UNUM8 *pDataBytes; } PDU_RESULT_DATA;
typedef struct { UNUM32 MVCI_Part1StandardVersion; UNUM32 MVCI_Part2StandardVersion; UNUM32 HwSerialNumber; char HwName[64]; UNUM32 HwVersion; UNUM32 HwDate; UNUM32 HwInterface; char FwName[64]; UNUM32 FwVersion; UNUM32 FwDate; char VendorName[64]; char PDUApiSwName[64]; UNUM32 PDUApiSwVersion; UNUM32 PDUApiSwDate; } PDU_VERSION_DATA;

typedef void (*EVENT_CALLBACK)(UNUM32 eventType, UNUM32 hMod, UNUM32 hCLL, void *pCllTag, void *pAPITag);

/* The objects this D-PDU API knows; an object's id is its index + 1. A protocol and a pin type
 * name the bus type they run on. */
static const struct { UNUM32 type; const char *name; const char *bus; } objects[] = {
    { PDU_OBJT_PROTOCOL, "ISO_OBD_on_K_Line", "ISO_9141_2_UART" },
    { PDU_OBJT_PROTOCOL, "ISO_OBD_on_ISO_15765_4", "ISO_11898_2_DWCAN" },
    { PDU_OBJT_BUSTYPE, "ISO_9141_2_UART", "ISO_9141_2_UART" },
    { PDU_OBJT_BUSTYPE, "ISO_11898_2_DWCAN", "ISO_11898_2_DWCAN" },
    { PDU_OBJT_PINTYPE, "K", "ISO_9141_2_UART" },
    { PDU_OBJT_PINTYPE, "L", "ISO_9141_2_UART" },
    { PDU_OBJT_PINTYPE, "HI", "ISO_11898_2_DWCAN" },
    { PDU_OBJT_PINTYPE, "LOW", "ISO_11898_2_DWCAN" },
    { PDU_OBJT_COMPARAM, "CP_Baudrate", NULL },
    { PDU_OBJT_COMPARAM, "CP_CanBaudrateRecord", NULL },
    { PDU_OBJT_COMPARAM, "CP_CanFuncReqFormat", NULL },
    { PDU_OBJT_COMPARAM, "CP_CanFuncReqId", NULL },
    { PDU_OBJT_COMPARAM, "CP_InitializationSettings", NULL },
    { PDU_OBJT_COMPARAM, "CP_RequestAddrMode", NULL },
    { PDU_OBJT_COMPARAM, "CP_TesterPresentHandling", NULL },
    { PDU_OBJT_COMPARAM, "CP_TransmitIndEnable", NULL },
};
#define NUM_OBJECTS (sizeof(objects) / sizeof(objects[0]))

#define MAX_MODULES 8
#define MAX_ANSWERS 8
#define MAX_RESOURCES 32
#define MAX_PINS 4
#define MAX_CLLS 16

typedef struct {
    UNUM32 typeId;
    char vendorModuleName[256];
    char additionalInfo[128];
    UNUM32 status;
    UNUM32 hwSerialNumber, hwVersion, fwVersion;
    char hwName[64], fwName[64];
    /* resources on which an ECU answers: protocol and pin numbers */
    int numAnswers;
    struct { char protocol[64]; UNUM32 pins[MAX_PINS]; UNUM32 numPins; } answers[MAX_ANSWERS];
    int connected;
} Module;

typedef struct { UNUM32 protocolId, busTypeId, numPins; PDU_PIN_DATA pins[MAX_PINS]; } Resource;

typedef struct Event { struct Event *next; PDU_EVENT_ITEM *item; } Event;

typedef struct {
    int used;
    UNUM32 hMod, resourceId, status;
    void *tag;
    EVENT_CALLBACK callback;
    UNUM32 comParams[NUM_OBJECTS + 1];
    Event *first, *last;
} Cll;

static pthread_mutex_t lock_ = PTHREAD_MUTEX_INITIALIZER;
static int constructed_;
static void *apiTag_;
static int licenceGranted_;
static Module modules_[MAX_MODULES];
static int numModules_;
static Resource resources_[MAX_RESOURCES];
static int numResources_;
static Cll clls_[MAX_CLLS];
static UNUM32 nextCoP_ = 1;

/* Only tests call this: grants (1) or refuses (0) the licence for logical links. */
void PDUStandIn_GrantLicence(int granted)
{
    licenceGranted_ = granted;
}

static UNUM32 timestamp(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return (UNUM32)(ts.tv_sec * 1000000u + ts.tv_nsec / 1000);
}

static const char *objectName(UNUM32 type, UNUM32 id)
{
    return (id >= 1 && id <= NUM_OBJECTS && objects[id - 1].type == type) ? objects[id - 1].name : NULL;
}

static const char *objectBus(UNUM32 type, UNUM32 id)
{
    return objectName(type, id) ? objects[id - 1].bus : NULL;
}

/* ---- settings ---- */

static char *trim(char *s)
{
    char *end;
    while (*s == ' ' || *s == '\t') s++;
    end = s + strlen(s);
    while (end > s && (end[-1] == ' ' || end[-1] == '\t' || end[-1] == '\r' || end[-1] == '\n')) *--end = 0;
    return s;
}

static UNUM32 moduleStatus(const char *name)
{
    if (!strcmp(name, "READY")) return PDU_MODST_READY;
    if (!strcmp(name, "NOT_READY")) return PDU_MODST_NOT_READY;
    if (!strcmp(name, "NOT_AVAIL")) return PDU_MODST_NOT_AVAIL;
    return PDU_MODST_AVAIL;
}

static void settingsPath(char *path, size_t size)
{
    Dl_info info;
    const char *env = getenv("PDUAPI_STANDIN_SETTINGS");
    if (env && *env) {
        snprintf(path, size, "%s", env);
    } else if (dladdr((void *)settingsPath, &info) && info.dli_fname) {
        const char *slash = strrchr(info.dli_fname, '/');
        snprintf(path, size, "%.*s/PDUAPI_StandIn.ini", slash ? (int)(slash - info.dli_fname) : 1, slash ? info.dli_fname : ".");
    } else {
        snprintf(path, size, "PDUAPI_StandIn.ini");
    }
}

/* Lines are "key=value"; "[Module]" starts a module; ';' or '#' starts a comment line. */
static void readSettings(void)
{
    char path[1024], line[512];
    FILE *f;
    Module *m = NULL;

    numModules_ = 0;
    memset(modules_, 0, sizeof(modules_));
    settingsPath(path, sizeof(path));
    if (!(f = fopen(path, "r")))
        return;
    while (fgets(line, sizeof(line), f)) {
        char *s = trim(line), *value;
        if (!*s || *s == ';' || *s == '#')
            continue;
        if (!strcmp(s, "[Module]")) {
            m = (numModules_ < MAX_MODULES) ? &modules_[numModules_++] : NULL;
            if (m) m->status = PDU_MODST_AVAIL;
            continue;
        }
        if (!m || !(value = strchr(s, '=')))
            continue;
        *value++ = 0;
        s = trim(s);
        value = trim(value);
        if (!strcmp(s, "ModuleTypeId")) m->typeId = (UNUM32)strtoul(value, NULL, 0);
        else if (!strcmp(s, "VendorModuleName")) snprintf(m->vendorModuleName, sizeof(m->vendorModuleName), "%s", value);
        else if (!strcmp(s, "VendorAdditionalInfo")) snprintf(m->additionalInfo, sizeof(m->additionalInfo), "%s", value);
        else if (!strcmp(s, "Status")) m->status = moduleStatus(value);
        else if (!strcmp(s, "HwSerialNumber")) m->hwSerialNumber = (UNUM32)strtoul(value, NULL, 0);
        else if (!strcmp(s, "HwName")) snprintf(m->hwName, sizeof(m->hwName), "%s", value);
        else if (!strcmp(s, "HwVersion")) m->hwVersion = (UNUM32)strtoul(value, NULL, 0);
        else if (!strcmp(s, "FwName")) snprintf(m->fwName, sizeof(m->fwName), "%s", value);
        else if (!strcmp(s, "FwVersion")) m->fwVersion = (UNUM32)strtoul(value, NULL, 0);
        else if (!strcmp(s, "EcuAnswersOn") && m->numAnswers < MAX_ANSWERS) {
            /* protocol short name, then the DLC pin numbers of the resource */
            char *tok = strtok(value, " \t");
            if (tok) {
                snprintf(m->answers[m->numAnswers].protocol, sizeof(m->answers[0].protocol), "%s", tok);
                while ((tok = strtok(NULL, " \t")) && m->answers[m->numAnswers].numPins < MAX_PINS)
                    m->answers[m->numAnswers].pins[m->answers[m->numAnswers].numPins++] = (UNUM32)strtoul(tok, NULL, 0);
                m->numAnswers++;
            }
        }
    }
    fclose(f);
}

static Module *module(UNUM32 hMod)
{
    return (hMod >= 1 && hMod <= (UNUM32)numModules_) ? &modules_[hMod - 1] : NULL;
}

static Cll *cll(UNUM32 hMod, UNUM32 hCLL)
{
    return (hCLL >= 1 && hCLL <= MAX_CLLS && clls_[hCLL - 1].used && clls_[hCLL - 1].hMod == hMod) ? &clls_[hCLL - 1] : NULL;
}

/* ---- resources ---- */

/* The id of the resource rsc describes (registered on first use), or PDU_ID_UNDEF when its
 * protocol, bus type and pin types don't belong together. */
static UNUM32 resourceId(const PDU_RSC_DATA *rsc)
{
    const char *bus = objectName(PDU_OBJT_BUSTYPE, rsc->BusTypeId);
    const char *protocolBus = objectBus(PDU_OBJT_PROTOCOL, rsc->ProtocolId);
    UNUM32 i;
    int r;

    if (!bus || !protocolBus || strcmp(bus, protocolBus) || !rsc->NumPinData || rsc->NumPinData > MAX_PINS || !rsc->pDLCPinData)
        return PDU_ID_UNDEF;
    for (i = 0; i < rsc->NumPinData; i++) {
        const char *pinBus = objectBus(PDU_OBJT_PINTYPE, rsc->pDLCPinData[i].DLCPinTypeId);
        if (!pinBus || strcmp(pinBus, bus))
            return PDU_ID_UNDEF;
    }
    for (r = 0; r < numResources_; r++) {
        if (resources_[r].protocolId == rsc->ProtocolId && resources_[r].busTypeId == rsc->BusTypeId
            && resources_[r].numPins == rsc->NumPinData
            && !memcmp(resources_[r].pins, rsc->pDLCPinData, rsc->NumPinData * sizeof(PDU_PIN_DATA)))
            return (UNUM32)r + 1;
    }
    if (numResources_ == MAX_RESOURCES)
        return PDU_ID_UNDEF;
    resources_[numResources_].protocolId = rsc->ProtocolId;
    resources_[numResources_].busTypeId = rsc->BusTypeId;
    resources_[numResources_].numPins = rsc->NumPinData;
    memcpy(resources_[numResources_].pins, rsc->pDLCPinData, rsc->NumPinData * sizeof(PDU_PIN_DATA));
    return (UNUM32)++numResources_;
}

/* Whether the vehicle's ECU answers on the module's resource. */
static int ecuAnswers(const Module *m, UNUM32 rscId)
{
    const Resource *r = &resources_[rscId - 1];
    const char *protocol = objectName(PDU_OBJT_PROTOCOL, r->protocolId);
    int a;
    UNUM32 p;

    for (a = 0; a < m->numAnswers; a++) {
        if (strcmp(m->answers[a].protocol, protocol) || m->answers[a].numPins != r->numPins)
            continue;
        for (p = 0; p < r->numPins && m->answers[a].pins[p] == r->pins[p].DLCPinNumber; p++)
            ;
        if (p == r->numPins)
            return 1;
    }
    return 0;
}

/* ---- events ---- */

static PDU_EVENT_ITEM *newEvent(UNUM32 itemType, UNUM32 hCop, void *copTag, size_t dataSize)
{
    PDU_EVENT_ITEM *item = calloc(1, sizeof(PDU_EVENT_ITEM) + dataSize);
    item->ItemType = itemType;
    item->hCop = hCop;
    item->pCoPTag = copTag;
    item->Timestamp = timestamp();
    item->pData = item + 1;
    return item;
}

static void enqueue(Cll *c, PDU_EVENT_ITEM *item)
{
    Event *e = calloc(1, sizeof(Event));
    e->item = item;
    if (c->last) c->last->next = e; else c->first = e;
    c->last = e;
}

static void queueStatus(Cll *c, UNUM32 hCop, void *copTag, UNUM32 status)
{
    PDU_EVENT_ITEM *item = newEvent(PDU_IT_STATUS, hCop, copTag, sizeof(UNUM32));
    *(UNUM32 *)item->pData = status;
    enqueue(c, item);
}

static void queueError(Cll *c, UNUM32 hCop, void *copTag, UNUM32 errorCode)
{
    PDU_EVENT_ITEM *item = newEvent(PDU_IT_ERROR, hCop, copTag, sizeof(PDU_ERROR_DATA));
    ((PDU_ERROR_DATA *)item->pData)->ErrorCodeId = errorCode;
    enqueue(c, item);
}

static void queueResult(Cll *c, UNUM32 hCop, void *copTag, UNUM32 rxFlags, UNUM32 acceptanceId,
                        const UNUM8 *header, UNUM32 numHeader, const UNUM8 *data, UNUM32 numData)
{
    PDU_EVENT_ITEM *item = newEvent(PDU_IT_RESULT, hCop, copTag,
                                    sizeof(PDU_RESULT_DATA) + sizeof(PDU_EXTRA_INFO) + sizeof(UNUM32) + numHeader + numData);
    PDU_RESULT_DATA *result = item->pData;
    PDU_EXTRA_INFO *extra = (PDU_EXTRA_INFO *)(result + 1);
    UNUM8 *bytes = (UNUM8 *)(extra + 1);

    result->RxFlag.NumFlagBytes = sizeof(UNUM32);
    result->RxFlag.pFlagData = bytes;
    memcpy(bytes, &rxFlags, sizeof(UNUM32));
    bytes += sizeof(UNUM32);
    result->AcceptanceId = acceptanceId;
    result->UniqueRespIdentifier = PDU_ID_UNDEF;
    result->StartMsgTimestamp = item->Timestamp;
    if (numHeader) {
        result->pExtraInfo = extra;
        extra->NumHeaderBytes = numHeader;
        extra->pHeaderBytes = bytes;
        memcpy(bytes, header, numHeader);
        bytes += numHeader;
    }
    result->NumDataBytes = numData;
    result->pDataBytes = numData ? bytes : NULL;
    if (numData) memcpy(bytes, data, numData);
    enqueue(c, item);
}

/* Tells the application that events wait; called without the lock held. */
static void notify(UNUM32 hMod, UNUM32 hCLL, EVENT_CALLBACK callback, void *tag)
{
    if (callback)
        callback(PDU_EVT_DATA_AVAILABLE, hMod, hCLL, tag, apiTag_);
}

/* ---- the vehicle's ECU ---- */

/* The ECU's answer to an OBD request: key bytes to a 5-baud init (no request), the positive
 * StartCommunication answer with key bytes to a fast init (81), the supported PIDs to service 01
 * PID 00, and "service not supported" to anything else. */
static UNUM32 ecuResponse(const UNUM8 *request, UNUM32 length, UNUM8 *response)
{
    static const UNUM8 keyBytes[] = { 0xEF, 0x8F };
    static const UNUM8 supportedPids[] = { 0xBE, 0x1F, 0xA8, 0x13 };

    if (!length) {
        response[0] = 0x08;
        response[1] = 0x08;
        return 2;
    }
    if (request[0] == 0x81) {
        response[0] = 0xC1;
        memcpy(response + 1, keyBytes, sizeof(keyBytes));
        return 1 + sizeof(keyBytes);
    }
    if (request[0] == 0x01 && length == 2 && request[1] == 0x00) {
        response[0] = 0x41;
        response[1] = 0x00;
        memcpy(response + 2, supportedPids, sizeof(supportedPids));
        return 2 + sizeof(supportedPids);
    }
    response[0] = 0x7F;
    response[1] = request[0];
    response[2] = 0x11;
    return 3;
}

/* The acceptance id of the first expected response the message matches; 0 when none is
 * expected; PDU_ID_UNDEF when none matches. */
static UNUM32 acceptance(const PDU_COP_CTRL_DATA *ctrl, const UNUM8 *message, UNUM32 length)
{
    UNUM32 i, b;
    if (!ctrl || !ctrl->NumPossibleExpectedResponses)
        return 0;
    for (i = 0; i < ctrl->NumPossibleExpectedResponses; i++) {
        const PDU_EXP_RESP_DATA *e = &ctrl->pExpectedResponseArray[i];
        if (e->NumMaskPatternBytes > length)
            continue;
        for (b = 0; b < e->NumMaskPatternBytes && (message[b] & e->pMaskData[b]) == e->pPatternData[b]; b++)
            ;
        if (b == e->NumMaskPatternBytes)
            return e->AcceptanceId;
    }
    return PDU_ID_UNDEF;
}

/* ---- the D-PDU API ---- */

T_PDU_ERROR PDUConstruct(const char *optionStr, void *pAPITag)
{
    (void)optionStr;
    pthread_mutex_lock(&lock_);
    if (constructed_) {
        pthread_mutex_unlock(&lock_);
        return PDU_ERR_SHARING_VIOLATION;
    }
    readSettings();
    numResources_ = 0;
    memset(clls_, 0, sizeof(clls_));
    apiTag_ = pAPITag;
    constructed_ = 1;
    pthread_mutex_unlock(&lock_);
    return PDU_STATUS_NOERROR;
}

T_PDU_ERROR PDUDestruct(void)
{
    int i;
    pthread_mutex_lock(&lock_);
    for (i = 0; i < MAX_CLLS; i++) {
        while (clls_[i].first) {
            Event *e = clls_[i].first;
            clls_[i].first = e->next;
            free(e->item);
            free(e);
        }
    }
    memset(clls_, 0, sizeof(clls_));
    constructed_ = 0;
    pthread_mutex_unlock(&lock_);
    return PDU_STATUS_NOERROR;
}

T_PDU_ERROR PDUGetModuleIds(PDU_MODULE_ITEM **pModuleIdList)
{
    size_t size;
    int i;
    char *strings;
    PDU_MODULE_ITEM *item;

    if (!pModuleIdList)
        return PDU_ERR_INVALID_PARAMETERS;
    pthread_mutex_lock(&lock_);
    if (!constructed_) {
        pthread_mutex_unlock(&lock_);
        return PDU_ERR_PDUAPI_NOT_CONSTRUCTED;
    }
    size = sizeof(PDU_MODULE_ITEM) + numModules_ * sizeof(PDU_MODULE_DATA);
    for (i = 0; i < numModules_; i++)
        size += strlen(modules_[i].vendorModuleName) + strlen(modules_[i].additionalInfo) + 2;
    item = calloc(1, size);
    item->ItemType = PDU_IT_MODULE_ID;
    item->NumEntries = (UNUM32)numModules_;
    item->pModuleData = (PDU_MODULE_DATA *)(item + 1);
    strings = (char *)(item->pModuleData + numModules_);
    for (i = 0; i < numModules_; i++) {
        PDU_MODULE_DATA *d = &item->pModuleData[i];
        d->ModuleTypeId = modules_[i].typeId;
        d->hMod = (UNUM32)i + 1;
        d->ModuleStatus = modules_[i].status;
        d->pVendorModuleName = strcpy(strings, modules_[i].vendorModuleName);
        strings += strlen(strings) + 1;
        d->pVendorAdditionalInfo = strcpy(strings, modules_[i].additionalInfo);
        strings += strlen(strings) + 1;
    }
    pthread_mutex_unlock(&lock_);
    *pModuleIdList = item;
    return PDU_STATUS_NOERROR;
}

T_PDU_ERROR PDUDestroyItem(void *pItem)
{
    if (!pItem)
        return PDU_ERR_INVALID_PARAMETERS;
    free(pItem);
    return PDU_STATUS_NOERROR;
}

T_PDU_ERROR PDUModuleConnect(UNUM32 hMod)
{
    T_PDU_ERROR result = PDU_STATUS_NOERROR;
    Module *m;
    pthread_mutex_lock(&lock_);
    if (!constructed_)
        result = PDU_ERR_PDUAPI_NOT_CONSTRUCTED;
    else if (!(m = module(hMod)))
        result = PDU_ERR_INVALID_HANDLE;
    else if (m->status != PDU_MODST_AVAIL && !m->connected)
        result = PDU_ERR_MODULE_NOT_CONNECTED;
    else
        m->connected = 1;
    pthread_mutex_unlock(&lock_);
    return result;
}

T_PDU_ERROR PDUModuleDisconnect(UNUM32 hMod)
{
    T_PDU_ERROR result = PDU_STATUS_NOERROR;
    Module *m;
    pthread_mutex_lock(&lock_);
    if (!(m = module(hMod)))
        result = PDU_ERR_INVALID_HANDLE;
    else
        m->connected = 0;
    pthread_mutex_unlock(&lock_);
    return result;
}

T_PDU_ERROR PDUGetObjectId(UNUM32 pduObjectType, const char *pShortName, UNUM32 *pPduObjectId)
{
    UNUM32 i;
    if (!pShortName || !pPduObjectId)
        return PDU_ERR_INVALID_PARAMETERS;
    *pPduObjectId = PDU_ID_UNDEF;
    for (i = 0; i < NUM_OBJECTS; i++) {
        if (objects[i].type == pduObjectType && !strcmp(objects[i].name, pShortName))
            *pPduObjectId = i + 1;
    }
    return PDU_STATUS_NOERROR;
}

T_PDU_ERROR PDUGetResourceIds(UNUM32 hMod, PDU_RSC_DATA *pResourceIdData, PDU_RSC_ID_ITEM **pResourceIdList)
{
    int first, count, i;
    UNUM32 id;
    PDU_RSC_ID_ITEM *item;
    UNUM32 *ids;

    if (!pResourceIdData || !pResourceIdList)
        return PDU_ERR_INVALID_PARAMETERS;
    pthread_mutex_lock(&lock_);
    if (hMod != PDU_HANDLE_UNDEF && !module(hMod)) {
        pthread_mutex_unlock(&lock_);
        return PDU_ERR_INVALID_HANDLE;
    }
    /* every module of this API offers every resource the API knows */
    first = (hMod == PDU_HANDLE_UNDEF) ? 0 : (int)hMod - 1;
    count = (hMod == PDU_HANDLE_UNDEF) ? numModules_ : 1;
    id = resourceId(pResourceIdData);
    item = calloc(1, sizeof(PDU_RSC_ID_ITEM) + count * (sizeof(PDU_RSC_ID_ITEM_DATA) + sizeof(UNUM32)));
    item->ItemType = PDU_IT_RSC_ID;
    item->NumModules = (UNUM32)count;
    item->pResourceIdDataArray = (PDU_RSC_ID_ITEM_DATA *)(item + 1);
    ids = (UNUM32 *)(item->pResourceIdDataArray + count);
    for (i = 0; i < count; i++) {
        item->pResourceIdDataArray[i].hMod = (UNUM32)(first + i) + 1;
        item->pResourceIdDataArray[i].NumIds = (id != PDU_ID_UNDEF) ? 1 : 0;
        item->pResourceIdDataArray[i].pResourceIdArray = &ids[i];
        ids[i] = id;
    }
    pthread_mutex_unlock(&lock_);
    *pResourceIdList = item;
    return PDU_STATUS_NOERROR;
}

T_PDU_ERROR PDUCreateComLogicalLink(UNUM32 hMod, PDU_RSC_DATA *pRscData, UNUM32 resourceIdIn, void *pCllTag,
                                    UNUM32 *phCLL, void *pCllCreateFlag)
{
    T_PDU_ERROR result = PDU_STATUS_NOERROR;
    Module *m;
    UNUM32 rsc = resourceIdIn;
    int i;

    (void)pCllCreateFlag;
    if (!phCLL)
        return PDU_ERR_INVALID_PARAMETERS;
    pthread_mutex_lock(&lock_);
    if (!licenceGranted_) {
        /* no licence for this hardware variant */
        *phCLL = NO_LICENCE_HANDLE;
        pthread_mutex_unlock(&lock_);
        return PDU_ERR_FCT_FAILED;
    }
    *phCLL = PDU_HANDLE_UNDEF;
    if (pRscData)
        rsc = resourceId(pRscData);
    if (!(m = module(hMod)) || !m->connected)
        result = PDU_ERR_INVALID_HANDLE;
    else if (rsc < 1 || rsc > (UNUM32)numResources_)
        result = PDU_ERR_INVALID_PARAMETERS;
    else {
        for (i = 0; i < MAX_CLLS && clls_[i].used; i++)
            ;
        if (i == MAX_CLLS)
            result = PDU_ERR_FCT_FAILED;
        else {
            memset(&clls_[i], 0, sizeof(Cll));
            clls_[i].used = 1;
            clls_[i].hMod = hMod;
            clls_[i].resourceId = rsc;
            clls_[i].status = PDU_CLLST_OFFLINE;
            clls_[i].tag = pCllTag;
            *phCLL = (UNUM32)i + 1;
        }
    }
    pthread_mutex_unlock(&lock_);
    return result;
}

T_PDU_ERROR PDUDestroyComLogicalLink(UNUM32 hMod, UNUM32 hCLL)
{
    Cll *c;
    pthread_mutex_lock(&lock_);
    if (!(c = cll(hMod, hCLL))) {
        pthread_mutex_unlock(&lock_);
        return PDU_ERR_INVALID_HANDLE;
    }
    while (c->first) {
        Event *e = c->first;
        c->first = e->next;
        free(e->item);
        free(e);
    }
    memset(c, 0, sizeof(Cll));
    pthread_mutex_unlock(&lock_);
    return PDU_STATUS_NOERROR;
}

T_PDU_ERROR PDURegisterEventCallback(UNUM32 hMod, UNUM32 hCLL, EVENT_CALLBACK eventCallbackFunction)
{
    Cll *c;
    pthread_mutex_lock(&lock_);
    if (!(c = cll(hMod, hCLL))) {
        pthread_mutex_unlock(&lock_);
        return PDU_ERR_INVALID_HANDLE;
    }
    c->callback = eventCallbackFunction;
    pthread_mutex_unlock(&lock_);
    return PDU_STATUS_NOERROR;
}

T_PDU_ERROR PDUSetComParam(UNUM32 hMod, UNUM32 hCLL, PDU_PARAM_ITEM *pParamItem)
{
    T_PDU_ERROR result = PDU_STATUS_NOERROR;
    Cll *c;
    if (!pParamItem || !pParamItem->pComParamData)
        return PDU_ERR_INVALID_PARAMETERS;
    pthread_mutex_lock(&lock_);
    if (!(c = cll(hMod, hCLL)))
        result = PDU_ERR_INVALID_HANDLE;
    else if (!objectName(PDU_OBJT_COMPARAM, pParamItem->ComParamId))
        result = PDU_ERR_COMPARAM_NOT_SUPPORTED;
    else if (pParamItem->ComParamDataType == PDU_PT_UNUM32)
        c->comParams[pParamItem->ComParamId] = *(UNUM32 *)pParamItem->pComParamData;
    pthread_mutex_unlock(&lock_);
    return result;
}

T_PDU_ERROR PDUGetComParam(UNUM32 hMod, UNUM32 hCLL, UNUM32 paramId, PDU_PARAM_ITEM **pParamItem)
{
    PDU_PARAM_ITEM *item;
    Cll *c;
    if (!pParamItem)
        return PDU_ERR_INVALID_PARAMETERS;
    pthread_mutex_lock(&lock_);
    if (!(c = cll(hMod, hCLL))) {
        pthread_mutex_unlock(&lock_);
        return PDU_ERR_INVALID_HANDLE;
    }
    if (!objectName(PDU_OBJT_COMPARAM, paramId)) {
        pthread_mutex_unlock(&lock_);
        return PDU_ERR_COMPARAM_NOT_SUPPORTED;
    }
    item = calloc(1, sizeof(PDU_PARAM_ITEM) + sizeof(UNUM32));
    item->ItemType = PDU_IT_PARAM;
    item->ComParamId = paramId;
    item->ComParamDataType = PDU_PT_UNUM32;
    item->pComParamData = item + 1;
    *(UNUM32 *)item->pComParamData = c->comParams[paramId];
    pthread_mutex_unlock(&lock_);
    *pParamItem = item;
    return PDU_STATUS_NOERROR;
}

T_PDU_ERROR PDUSetUniqueRespIdTable(UNUM32 hMod, UNUM32 hCLL, PDU_UNIQUE_RESP_ID_TABLE_ITEM *pUniqueRespIdTable)
{
    T_PDU_ERROR result = PDU_STATUS_NOERROR;
    if (!pUniqueRespIdTable || (pUniqueRespIdTable->NumEntries && !pUniqueRespIdTable->pUniqueData))
        return PDU_ERR_INVALID_PARAMETERS;
    pthread_mutex_lock(&lock_);
    if (!cll(hMod, hCLL))
        result = PDU_ERR_INVALID_HANDLE;
    pthread_mutex_unlock(&lock_);
    return result;
}

T_PDU_ERROR PDUGetStatus(UNUM32 hMod, UNUM32 hCLL, UNUM32 hCoP, UNUM32 *pStatusCode, UNUM32 *pTimeStamp, UNUM32 *pExtraInfo)
{
    T_PDU_ERROR result = PDU_STATUS_NOERROR;
    Module *m;
    Cll *c;
    if (!pStatusCode || !pTimeStamp || !pExtraInfo)
        return PDU_ERR_INVALID_PARAMETERS;
    pthread_mutex_lock(&lock_);
    *pTimeStamp = timestamp();
    *pExtraInfo = 0;
    if (hCLL == PDU_HANDLE_UNDEF) {
        if ((m = module(hMod)))
            *pStatusCode = m->status;
        else
            result = PDU_ERR_INVALID_HANDLE;
    } else if (!(c = cll(hMod, hCLL)))
        result = PDU_ERR_INVALID_HANDLE;
    else if (hCoP == PDU_HANDLE_UNDEF)
        *pStatusCode = c->status;
    else if (hCoP >= 1 && hCoP < nextCoP_)
        /* every ComPrimitive of this stand-in finishes when it starts */
        *pStatusCode = PDU_COPST_FINISHED;
    else
        result = PDU_ERR_INVALID_HANDLE;
    pthread_mutex_unlock(&lock_);
    return result;
}

static T_PDU_ERROR setOnline(UNUM32 hMod, UNUM32 hCLL, int online)
{
    EVENT_CALLBACK callback;
    void *tag;
    Cll *c;
    pthread_mutex_lock(&lock_);
    if (!(c = cll(hMod, hCLL))) {
        pthread_mutex_unlock(&lock_);
        return PDU_ERR_INVALID_HANDLE;
    }
    c->status = online ? PDU_CLLST_ONLINE : PDU_CLLST_OFFLINE;
    queueStatus(c, PDU_HANDLE_UNDEF, NULL, c->status);
    callback = c->callback;
    tag = c->tag;
    pthread_mutex_unlock(&lock_);
    notify(hMod, hCLL, callback, tag);
    return PDU_STATUS_NOERROR;
}

T_PDU_ERROR PDUConnect(UNUM32 hMod, UNUM32 hCLL)
{
    return setOnline(hMod, hCLL, 1);
}

T_PDU_ERROR PDUDisconnect(UNUM32 hMod, UNUM32 hCLL)
{
    return setOnline(hMod, hCLL, 0);
}

T_PDU_ERROR PDUStartComPrimitive(UNUM32 hMod, UNUM32 hCLL, UNUM32 CoPType, UNUM32 CoPDataSize, UNUM8 *pCoPData,
                                 PDU_COP_CTRL_DATA *pCopCtrlData, void *pCoPTag, UNUM32 *phCoP)
{
    EVENT_CALLBACK callback;
    void *tag;
    Cll *c;
    UNUM32 hCop, txFlags = 0;

    if (!phCoP || (CoPDataSize && !pCoPData))
        return PDU_ERR_INVALID_PARAMETERS;
    if (CoPType != PDU_COPT_STARTCOMM && CoPType != PDU_COPT_SENDRECV && CoPType != PDU_COPT_UPDATEPARAM)
        return PDU_ERR_INVALID_PARAMETERS;
    pthread_mutex_lock(&lock_);
    if (!(c = cll(hMod, hCLL))) {
        pthread_mutex_unlock(&lock_);
        return PDU_ERR_INVALID_HANDLE;
    }
    if (c->status == PDU_CLLST_OFFLINE) {
        pthread_mutex_unlock(&lock_);
        return PDU_ERR_CLL_NOT_CONNECTED;
    }
    hCop = nextCoP_++;
    *phCoP = hCop;
    if (CoPType != PDU_COPT_UPDATEPARAM) {
        const char *protocol = objectName(PDU_OBJT_PROTOCOL, resources_[c->resourceId - 1].protocolId);
        int kLine = !strcmp(protocol, "ISO_OBD_on_K_Line");
        UNUM8 response[16];
        UNUM32 length, accepted;

        if (pCopCtrlData && pCopCtrlData->TxFlag.pFlagData)
            memcpy(&txFlags, pCopCtrlData->TxFlag.pFlagData,
                   pCopCtrlData->TxFlag.NumFlagBytes < sizeof(txFlags) ? pCopCtrlData->TxFlag.NumFlagBytes : sizeof(txFlags));
        if (txFlags & PDU_TX_COPY_TO_TESTER)
            queueResult(c, hCop, pCoPTag, PDU_RX_TX_INDICATION, 0, NULL, 0, pCoPData, CoPDataSize);

        length = ecuAnswers(module(hMod), c->resourceId) ? ecuResponse(pCoPData, CoPDataSize, response) : 0;
        accepted = length ? acceptance(pCopCtrlData, response, length) : PDU_ID_UNDEF;
        if (accepted != PDU_ID_UNDEF) {
            /* the ECU's header: format, tester and ECU address on the K-Line; the CAN
             * identifier of the answer, 29 bit when the requests use 29 bit (format 7) */
            static const UNUM8 kLineHeader[] = { 0x83, 0xF1, 0x10 };
            static const UNUM8 can11Header[] = { 0x00, 0x00, 0x07, 0xE8 };
            static const UNUM8 can29Header[] = { 0x18, 0xDA, 0xF1, 0x10 };
            UNUM32 formatId;
            const UNUM8 *header;
            PDUGetObjectId(PDU_OBJT_COMPARAM, "CP_CanFuncReqFormat", &formatId);
            header = kLine ? kLineHeader : (c->comParams[formatId] == 7 ? can29Header : can11Header);
            queueResult(c, hCop, pCoPTag, PDU_RX_RESULT_READY, accepted, header, kLine ? 3 : 4, response, length);
            if (CoPType == PDU_COPT_STARTCOMM)
                c->status = PDU_CLLST_COMM_STARTED;
        } else {
            queueError(c, hCop, pCoPTag, PDU_ERR_EVT_RX_TIMEOUT);
        }
    }
    queueStatus(c, hCop, pCoPTag, PDU_COPST_FINISHED);
    callback = c->callback;
    tag = c->tag;
    pthread_mutex_unlock(&lock_);
    notify(hMod, hCLL, callback, tag);
    return PDU_STATUS_NOERROR;
}

T_PDU_ERROR PDUGetEventItem(UNUM32 hMod, UNUM32 hCLL, PDU_EVENT_ITEM **pEventItem)
{
    Event *e;
    Cll *c;
    if (!pEventItem)
        return PDU_ERR_INVALID_PARAMETERS;
    pthread_mutex_lock(&lock_);
    if (!(c = cll(hMod, hCLL))) {
        pthread_mutex_unlock(&lock_);
        return PDU_ERR_INVALID_HANDLE;
    }
    if (!(e = c->first)) {
        pthread_mutex_unlock(&lock_);
        return PDU_ERR_EVENT_QUEUE_EMPTY;
    }
    c->first = e->next;
    if (!c->first)
        c->last = NULL;
    pthread_mutex_unlock(&lock_);
    *pEventItem = e->item;
    free(e);
    return PDU_STATUS_NOERROR;
}

T_PDU_ERROR PDUGetVersion(UNUM32 hMod, PDU_VERSION_DATA *pVersionData)
{
    Module *m;
    if (!pVersionData)
        return PDU_ERR_INVALID_PARAMETERS;
    pthread_mutex_lock(&lock_);
    if (!(m = module(hMod))) {
        pthread_mutex_unlock(&lock_);
        return PDU_ERR_INVALID_HANDLE;
    }
    memset(pVersionData, 0, sizeof(*pVersionData));
    pVersionData->MVCI_Part1StandardVersion = 0x02020000;
    pVersionData->MVCI_Part2StandardVersion = 0x02020000;
    pVersionData->HwSerialNumber = m->hwSerialNumber;
    snprintf(pVersionData->HwName, sizeof(pVersionData->HwName), "%s", m->hwName);
    pVersionData->HwVersion = m->hwVersion;
    snprintf(pVersionData->FwName, sizeof(pVersionData->FwName), "%s", m->fwName);
    pVersionData->FwVersion = m->fwVersion;
    snprintf(pVersionData->VendorName, sizeof(pVersionData->VendorName), "D-PDU API stand-in");
    snprintf(pVersionData->PDUApiSwName, sizeof(pVersionData->PDUApiSwName), "PDUAPI stand-in");
    pVersionData->PDUApiSwVersion = 0x01000000;
    pthread_mutex_unlock(&lock_);
    return PDU_STATUS_NOERROR;
}

T_PDU_ERROR PDUGetTimestamp(UNUM32 hMod, UNUM32 *pTimestamp)
{
    (void)hMod;
    if (!pTimestamp)
        return PDU_ERR_INVALID_PARAMETERS;
    *pTimestamp = timestamp();
    return PDU_STATUS_NOERROR;
}

/* The resource manager, I/O controls and the deprecated last-error call: not supported. */
T_PDU_ERROR PDUCancelComPrimitive(UNUM32 hMod, UNUM32 hCLL, UNUM32 hCoP) { (void)hMod; (void)hCLL; (void)hCoP; return PDU_ERR_FCT_FAILED; }
T_PDU_ERROR PDUGetUniqueRespIdTable(UNUM32 hMod, UNUM32 hCLL, void **p) { (void)hMod; (void)hCLL; (void)p; return PDU_ERR_FCT_FAILED; }
T_PDU_ERROR PDUGetLastError(UNUM32 hMod, UNUM32 hCLL, UNUM32 *e, UNUM32 *c, UNUM32 *t, UNUM32 *x) { (void)hMod; (void)hCLL; (void)e; (void)c; (void)t; (void)x; return PDU_ERR_FCT_FAILED; }
T_PDU_ERROR PDUGetResourceStatus(void *p) { (void)p; return PDU_ERR_FCT_FAILED; }
T_PDU_ERROR PDUIoCtl(UNUM32 hMod, UNUM32 hCLL, UNUM32 id, void *in, void **out) { (void)hMod; (void)hCLL; (void)id; (void)in; (void)out; return PDU_ERR_FCT_FAILED; }
T_PDU_ERROR PDULockResource(UNUM32 hMod, UNUM32 hCLL, UNUM32 mask) { (void)hMod; (void)hCLL; (void)mask; return PDU_ERR_FCT_FAILED; }
T_PDU_ERROR PDUUnlockResource(UNUM32 hMod, UNUM32 hCLL, UNUM32 mask) { (void)hMod; (void)hCLL; (void)mask; return PDU_ERR_FCT_FAILED; }
T_PDU_ERROR PDUGetConflictingResources(UNUM32 rsc, void *in, void **out) { (void)rsc; (void)in; (void)out; return PDU_ERR_FCT_FAILED; }

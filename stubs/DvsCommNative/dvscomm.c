/*
 * Stand-in for the native DVS communication library (At.Soldera.Sms2.DVS.CommDotNet64.dll), which
 * can't be had here. It is a local DVS node for the managed DvsProcess and DvsSession of 002: it
 * keeps the process settings and callbacks, hands out one session per (id, unit), numbers and
 * addresses messages, and delivers each queued message through HandleMessage, on its own thread,
 * to the session of the same process that it is addressed to. Session states are reported through
 * SessionState. There is no DVS database and no network peer; initCipher needs a licence feature
 * and is always refused. Layouts follow the managed declarations (Pack = 1); bools cross as ints.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <pthread.h>
#include <arpa/inet.h>
#include <netdb.h>

#define MESSAGE_SIZE 1135
#define OFF_MESSAGE_TYPE 26
#define OFF_SOURCE_ID 30
#define OFF_SOURCE_UNIT 34
#define OFF_DESTINATION_ID 48
#define OFF_DESTINATION_UNIT 52
#define OFF_MESSAGE_NUMBER 62
#define OFF_DATA_LENGTH 70
#define DATA_SIZE 1036

enum { SESSION_ONLINE = 0, SESSION_OFFLINE = 1 };
enum { CONNECTION_SERVER = 1, CONNECTION_CLIENT = 2 };

#pragma pack(push, 1)
typedef struct { int32_t id; int32_t unit; } session_id;
typedef struct {
    int32_t size;
    session_id own, other;
    int32_t site_id, port_base;
    char other_node_name[512], connection_string[512], properties_file_name[64], logging_namespace[128], reg_path[512];
    int32_t frame_queue_size, encryption, frame_queue_size_relay;
} comm_init;
#pragma pack(pop)

typedef int32_t (*handle_message_fn)(void *msg, int32_t id, int32_t unit, int32_t is_opt_msg);
typedef int32_t (*bool_fn)(void);
typedef void (*session_state_fn)(int32_t id, int32_t unit, int32_t type, int32_t state);
typedef struct { handle_message_fn handle_message; bool_fn prepare_process, start_threads, stop_threads; session_state_fn session_state; } callbacks;

typedef struct event {
    struct event *next;
    int kind; /* 0 message, 1 session state */
    int32_t id, unit, type, state;
    unsigned char message[MESSAGE_SIZE];
} event;

struct process;

typedef struct session {
    struct session *next;
    struct process *process;
    session_id key, source;
    int32_t message_number, keep_alive, client_created, client_started, port;
    char node_name[256];
    int has_init_message;
    unsigned char init_message[MESSAGE_SIZE];
} session;

typedef struct process {
    comm_init init;
    callbacks cb;
    session *sessions;
    event *head, *tail;
    int running, stopping;
    pthread_t worker;
    pthread_mutex_t lock;
    pthread_cond_t wake;
} process;

static void post(process *p, event *e)
{
    pthread_mutex_lock(&p->lock);
    if (p->stopping) {
        free(e);
    } else {
        if (p->tail) p->tail->next = e; else p->head = e;
        p->tail = e;
        pthread_cond_signal(&p->wake);
    }
    pthread_mutex_unlock(&p->lock);
}

static void post_state(session *s, int32_t state)
{
    event *e = calloc(1, sizeof(event));
    e->kind = 1;
    e->id = s->key.id;
    e->unit = s->key.unit;
    e->type = CONNECTION_CLIENT;
    e->state = state;
    post(s->process, e);
}

static session *find_session(process *p, int32_t id, int32_t unit)
{
    for (session *s = p->sessions; s; s = s->next)
        if (s->key.id == id && s->key.unit == unit) return s;
    return NULL;
}

/* Delivers a copy of the message to the session it is addressed to, if this process has it. */
static int post_message(session *s, const unsigned char *message)
{
    process *p = s->process;
    int32_t id, unit;
    memcpy(&id, message + OFF_DESTINATION_ID, 4);
    memcpy(&unit, message + OFF_DESTINATION_UNIT, 4);
    pthread_mutex_lock(&p->lock);
    session *target = p->running ? find_session(p, id, unit) : NULL;
    pthread_mutex_unlock(&p->lock);
    if (!target) return 0;
    event *e = calloc(1, sizeof(event));
    e->id = id;
    e->unit = unit;
    memcpy(e->message, message, MESSAGE_SIZE);
    post(p, e);
    return 1;
}

/* The worker: hands each event to the managed callbacks, then ends when the process stops. */
static void *work(void *arg)
{
    process *p = arg;
    for (;;) {
        pthread_mutex_lock(&p->lock);
        while (!p->head && !p->stopping) pthread_cond_wait(&p->wake, &p->lock);
        event *e = p->stopping ? NULL : p->head;
        if (e) {
            p->head = e->next;
            if (!p->head) p->tail = NULL;
        }
        pthread_mutex_unlock(&p->lock);
        if (!e) break;
        if (e->kind == 0) p->cb.handle_message(e->message, e->id, e->unit, 0);
        else p->cb.session_state(e->id, e->unit, e->type, e->state);
        free(e);
    }
    pthread_mutex_lock(&p->lock);
    for (event *e = p->head; e;) { event *n = e->next; free(e); e = n; }
    for (session *s = p->sessions; s;) { session *n = s->next; free(s); s = n; }
    pthread_mutex_unlock(&p->lock);
    pthread_mutex_destroy(&p->lock);
    pthread_cond_destroy(&p->wake);
    free(p);
    return NULL;
}

int32_t getInfoFromDb(comm_init **init)
{
    (void)init; /* no DVS database here: the settings stay as the caller gave them */
    return 0;
}

void *initProcess3(comm_init **init, callbacks **cb)
{
    process *p = calloc(1, sizeof(process));
    p->init = **init;
    p->cb = **cb;
    pthread_mutex_init(&p->lock, NULL);
    pthread_cond_init(&p->wake, NULL);
    return p;
}

void setInfo(process *p, comm_init **init)
{
    if (p) p->init = **init;
}

void startProcess3(process *p)
{
    if (!p || p->running) return;
    p->cb.prepare_process();
    p->cb.start_threads();
    pthread_mutex_lock(&p->lock);
    p->running = 1;
    pthread_mutex_unlock(&p->lock);
    pthread_create(&p->worker, NULL, work, p);
}

/* Runs under the managed write lock: the worker is told to end and frees the process itself. */
void stopProcess(process *p)
{
    if (!p) return;
    if (p->running) p->cb.stop_threads();
    pthread_mutex_lock(&p->lock);
    int started = p->running;
    pthread_t worker = p->worker;
    p->running = 0;
    p->stopping = 1;
    pthread_cond_signal(&p->wake);
    pthread_mutex_unlock(&p->lock);
    if (started) pthread_detach(worker);
    else work(p);
}

session *getSession(process *p, int32_t id, int32_t unit)
{
    if (!p) return NULL;
    pthread_mutex_lock(&p->lock);
    session *s = find_session(p, id, unit);
    if (!s) {
        s = calloc(1, sizeof(session));
        s->process = p;
        s->key.id = id;
        s->key.unit = unit;
        s->source = p->init.own;
        s->next = p->sessions;
        p->sessions = s;
    }
    pthread_mutex_unlock(&p->lock);
    return s;
}

int32_t getVersionHex(void)
{
    return 0x00010000;
}

int32_t initCipher(process *p, const char *feature_id)
{
    (void)p; (void)feature_id; /* the cipher needs a licence feature: always refused */
    return 0;
}

int32_t createClient(session *s, int32_t frame_queue_size, int32_t message_queue_size, const char *node_name,
                     int32_t port, int32_t is_dependent, int32_t reconnect_period)
{
    (void)frame_queue_size; (void)message_queue_size; (void)is_dependent; (void)reconnect_period;
    if (!s) return 0;
    strncpy(s->node_name, node_name ? node_name : "", sizeof(s->node_name) - 1);
    s->port = port;
    s->client_created = 1;
    return 1;
}

int32_t startClientThread(session *s)
{
    if (!s) return 0;
    s->client_started = 1;
    post_state(s, SESSION_ONLINE);
    if (s->has_init_message) post_message(s, s->init_message);
    return 1;
}

int32_t stopClientThread(session *s, uint32_t wait_time)
{
    (void)wait_time;
    if (!s) return 0;
    if (s->client_started) post_state(s, SESSION_OFFLINE);
    s->client_started = 0;
    return 1;
}

int32_t queueMessage2(session *s, const unsigned char *message)
{
    return s && message ? post_message(s, message) : 0;
}

void registerInitMessage2(session *s, const unsigned char *message)
{
    if (!s || !message) return;
    memcpy(s->init_message, message, MESSAGE_SIZE);
    s->has_init_message = 1;
}

void setKeepAlivePeriod2(session *s, int32_t period)
{
    if (s) s->keep_alive = period;
}

void setSourceID2(session *s, int32_t source_process, uint32_t source_unit)
{
    if (!s) return;
    s->source.id = source_process;
    s->source.unit = (int32_t)source_unit;
}

/* Numbers the message and addresses it from the session's source to the session's peer. */
void prepareMessage2(session *s, unsigned char **message, int32_t type)
{
    if (!s || !message || !*message) return;
    unsigned char *m = *message;
    int32_t number = ++s->message_number;
    uint32_t length = DATA_SIZE;
    memcpy(m + OFF_MESSAGE_TYPE, &type, 4);
    memcpy(m + OFF_SOURCE_ID, &s->source.id, 4);
    memcpy(m + OFF_SOURCE_UNIT, &s->source.unit, 4);
    memcpy(m + OFF_DESTINATION_ID, &s->key.id, 4);
    memcpy(m + OFF_DESTINATION_UNIT, &s->key.unit, 4);
    memcpy(m + OFF_MESSAGE_NUMBER, &number, 4);
    memcpy(m + OFF_DATA_LENGTH, &length, 4);
}

int32_t getClientConnState(session *s)
{
    return s && s->client_started ? SESSION_ONLINE : SESSION_OFFLINE;
}

int32_t getServerConnState(session *s)
{
    return s && s->process->running ? SESSION_ONLINE : SESSION_OFFLINE;
}

/* The IPv4 address of the node the client was created for, in network order; 0 if unknown. */
uint32_t getServerNodeName(session *s)
{
    struct addrinfo hints = { 0 }, *found = NULL;
    uint32_t address = 0;
    if (!s || !s->node_name[0]) return 0;
    hints.ai_family = AF_INET;
    if (getaddrinfo(s->node_name, NULL, &hints, &found) == 0 && found) {
        address = ((struct sockaddr_in *)found->ai_addr)->sin_addr.s_addr;
        freeaddrinfo(found);
    }
    return address;
}

/*
 * Stand-in for the native library dortelor_caforra, which cannot be had here. Written from its
 * callers (002_ELRIVO/src/ELRIVO/CAforRA/PInvoke.cs and CaForRa.cs) on OpenSSL 3; it exports
 * the functions PInvoke.cs declares. Every string it hands out is malloc'd and released
 * through ICARACALIB_Free.
 *
 * Subject check (DORTELOR_CP_X509_CHECK_NAME): commonName is required; allowed are the entries
 * of subject_allowed below, each at most once. Extension check (..._EXTENSIONS): each extension
 * at most once, and every rfc822Name of subjectAltName must pass the e-mail check.
 * The card number and the EOP number are string attributes of the request under
 * CARD_NUMBER_OID and EOP_NUMBER_OID.
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#include <openssl/core_names.h>
#include <openssl/err.h>
#include <openssl/evp.h>
#include <openssl/pem.h>
#include <openssl/sha.h>
#include <openssl/x509.h>
#include <openssl/x509v3.h>

/* Same numbering as ReturnCode in PInvoke.cs. */
enum {
    CALIB_OK = 0, CALIB_BAD_PARAM, CALIB_LOAD_REQUEST, CALIB_OUT_OF_MEMORY, CALIB_FUNERR,
    CALIB_CHECKREQ_WRONGENTRY_IN_REQ, CALIB_CHECKREQ_TOO_MANY_OCCURRENCES, CALIB_CHECKREQ_OPENSSL_ERROR,
    CALIB_CHECKREQ_FAILED, CALIB_CHECK_NOK, CALIB_LOAD_CERTIFICATE, CALIB_NOT_INITIALIZED, CALIB_NOT_FOUND,
    CALIB_X509_GET_DATA_FAILED, CALIB_ENGINE_LOADING_FAILED, CALIB_ENGINE_MAKEKEY_FAILED, CALIB_CERT_SELFSIGN__FAILED,
    CALIB_SIGN_FAILED, CALIB_SIGN_CANCELLED_USER, CALIB_I2D_CMS_FAILED, CALIB_JSON_FAILED, CALIB_OPENSSL_ERROR,
    CALIB_LOAD_PUBKEY, CALIB_VERIFY_ERROR
};

enum { CHECK_NAME = 0, CHECK_EXTENSIONS = 1 };

#define CARD_NUMBER_OID "2.25.202487928745911954302793874274301680014"
#define EOP_NUMBER_OID "2.25.123808820018690893680475889490651236827"
#define CARD_NUMBER_LEN 16
#define EOP_NUMBER_LEN 9

/* Non-ASCII bytes as \XX, control characters escaped, "," as "\," (what CaForRa unescapes). */
#define ESC_FLAGS (ASN1_STRFLGS_ESC_2253 | ASN1_STRFLGS_ESC_CTRL | ASN1_STRFLGS_ESC_MSB | ASN1_STRFLGS_UTF8_CONVERT)

static const int subject_allowed[] = {
    NID_countryName, NID_stateOrProvinceName, NID_localityName, NID_streetAddress, NID_postalCode,
    NID_organizationName, NID_organizationalUnitName, NID_organizationIdentifier, NID_commonName,
    NID_surname, NID_givenName, NID_title, NID_pseudonym, NID_serialNumber, NID_businessCategory,
    NID_jurisdictionCountryName, NID_jurisdictionStateOrProvinceName, NID_jurisdictionLocalityName,
    NID_pkcs9_emailAddress
};
#define N_ALLOWED (int)(sizeof subject_allowed / sizeof subject_allowed[0])

/* ---- helpers ---- */

static char *bio_to_str(BIO *b)
{
    char *data;
    long n = BIO_get_mem_data(b, &data);
    char *s = malloc(n + 1);
    if (s != NULL) {
        memcpy(s, data, n);
        s[n] = '\0';
    }
    return s;
}

/* Appends one line to *text (NULL is an empty text). */
static void append_line(char **text, const char *line)
{
    size_t old;
    char *s;
    if (text == NULL) return;
    old = *text ? strlen(*text) : 0;
    s = realloc(*text, old + strlen(line) + 2);
    if (s == NULL) return;
    strcpy(s + old, line);
    strcat(s, "\n");
    *text = s;
}

/* Appends a message and OpenSSL's error queue to the trace. */
static void trace_openssl(char **trace, const char *msg)
{
    BIO *b = BIO_new(BIO_s_mem());
    char *errs;
    BIO_printf(b, "%s", msg);
    if (ERR_peek_error() != 0) BIO_puts(b, "\n");
    ERR_print_errors(b);
    errs = bio_to_str(b);
    BIO_free(b);
    if (errs != NULL) {
        append_line(trace, errs);
        free(errs);
    }
}

/* PEM (any label), or base64 of the DER without the PEM lines, to DER. Free with OPENSSL_free. */
static unsigned char *text_to_der(const char *text, long *len)
{
    unsigned char *der = NULL;
    if (strstr(text, "-----BEGIN") != NULL) {
        BIO *b = BIO_new_mem_buf(text, -1);
        char *name = NULL, *header = NULL;
        if (!PEM_read_bio(b, &name, &header, &der, len)) der = NULL;
        OPENSSL_free(name);
        OPENSSL_free(header);
        BIO_free(b);
    } else {
        size_t n = strlen(text), i, j = 0;
        char *clean = malloc(n + 1);
        if (clean == NULL) return NULL;
        for (i = 0; i < n; i++)
            if (!isspace((unsigned char)text[i])) clean[j++] = text[i];
        der = OPENSSL_malloc(j / 4 * 3 + 3);
        *len = der ? EVP_DecodeBlock(der, (unsigned char *)clean, (int)j) : -1;
        free(clean);
        if (*len <= 0) {
            OPENSSL_free(der);
            der = NULL;
        }
    }
    return der;
}

static X509_REQ *load_req(const char *text)
{
    long len;
    unsigned char *der = text ? text_to_der(text, &len) : NULL;
    const unsigned char *p = der;
    X509_REQ *req = der ? d2i_X509_REQ(NULL, &p, len) : NULL;
    OPENSSL_free(der);
    return req;
}

static X509 *load_cert(const char *text)
{
    long len;
    unsigned char *der = text ? text_to_der(text, &len) : NULL;
    const unsigned char *p = der;
    X509 *cert = der ? d2i_X509(NULL, &p, len) : NULL;
    OPENSSL_free(der);
    return cert;
}

static char *oid_text(const ASN1_OBJECT *obj)
{
    char buf[256];
    OBJ_obj2txt(buf, sizeof buf, obj, 1);
    return strdup(buf);
}

/* Long name of a known object (e.g. "commonName"), else its dotted OID. */
static void entry_name(const ASN1_OBJECT *obj, char *buf, int size)
{
    int nid = OBJ_obj2nid(obj);
    if (nid != NID_undef) {
        strncpy(buf, OBJ_nid2ln(nid), size - 1);
        buf[size - 1] = '\0';
    } else {
        OBJ_obj2txt(buf, size, obj, 1);
    }
}

static void put_oid(BIO *out, const char *key, const ASN1_OBJECT *obj)
{
    char buf[256];
    OBJ_obj2txt(buf, sizeof buf, obj, 1);
    BIO_printf(out, "%s %s\n", key, buf);
}

static void put_hex(BIO *out, const unsigned char *d, int n)
{
    int i;
    for (i = 0; i < n; i++) BIO_printf(out, "%02X", d[i]);
}

static void put_b64(BIO *out, const unsigned char *d, int n)
{
    unsigned char *s = malloc(4 * ((n + 2) / 3) + 1);
    if (s == NULL) return;
    EVP_EncodeBlock(s, d, n);
    BIO_puts(out, (char *)s);
    free(s);
}

static void put_bn(BIO *out, const BIGNUM *bn)
{
    int n = BN_num_bytes(bn);
    unsigned char *d = malloc(n > 0 ? n : 1);
    if (d == NULL) return;
    BN_bn2bin(bn, d);
    BIO_puts(out, " ");
    put_b64(out, d, n);
    free(d);
}

/* One value line: STRING, NUMBER HEX, GENERALIZED TIME HEX, UTC TIME HEX, else DER. */
static void dump_string(BIO *out, const ASN1_STRING *s)
{
    const unsigned char *d = ASN1_STRING_get0_data(s);
    int n = ASN1_STRING_length(s);
    switch (ASN1_STRING_type(s)) {
    case V_ASN1_UTF8STRING: case V_ASN1_PRINTABLESTRING: case V_ASN1_T61STRING: case V_ASN1_UNIVERSALSTRING:
    case V_ASN1_VISIBLESTRING: case V_ASN1_BMPSTRING: case V_ASN1_IA5STRING:
        BIO_puts(out, "STRING ");
        ASN1_STRING_print_ex(out, s, ESC_FLAGS);
        break;
    case V_ASN1_INTEGER: case V_ASN1_NEG_INTEGER:
        BIO_puts(out, "NUMBER HEX ");
        put_hex(out, d, n);
        break;
    case V_ASN1_GENERALIZEDTIME:
        BIO_puts(out, "GENERALIZED TIME HEX ");
        put_hex(out, d, n);
        break;
    case V_ASN1_UTCTIME:
        BIO_puts(out, "UTC TIME HEX ");
        put_hex(out, d, n);
        break;
    default:
        BIO_puts(out, "DER ");
        put_b64(out, d, n);
        break;
    }
    BIO_puts(out, "\n");
}

static void dump_type(BIO *out, const ASN1_TYPE *t)
{
    if (t->type == V_ASN1_BOOLEAN)
        BIO_printf(out, "BOOLEAN %s\n", t->value.boolean ? "TRUE" : "FALSE");
    else if (t->type == V_ASN1_OBJECT)
        put_oid(out, "OBJECT", t->value.object);
    else
        dump_string(out, t->value.asn1_string);
}

/* KEY: RSA modulus and exponent, EC point x and y, else the raw public key; base64 each. */
static void dump_key(BIO *out, const EVP_PKEY *pk, const X509_PUBKEY *xpk)
{
    BIGNUM *a = NULL, *b = NULL;
    BIO_puts(out, "KEY");
    if (EVP_PKEY_is_a(pk, "RSA")) {
        EVP_PKEY_get_bn_param(pk, OSSL_PKEY_PARAM_RSA_N, &a);
        EVP_PKEY_get_bn_param(pk, OSSL_PKEY_PARAM_RSA_E, &b);
    } else if (EVP_PKEY_is_a(pk, "EC")) {
        EVP_PKEY_get_bn_param(pk, OSSL_PKEY_PARAM_EC_PUB_X, &a);
        EVP_PKEY_get_bn_param(pk, OSSL_PKEY_PARAM_EC_PUB_Y, &b);
    }
    if (a != NULL && b != NULL) {
        put_bn(out, a);
        put_bn(out, b);
    } else {
        const unsigned char *d;
        int n;
        X509_PUBKEY_get0_param(NULL, &d, &n, NULL, xpk);
        BIO_puts(out, " ");
        put_b64(out, d, n);
    }
    BIO_puts(out, "\n");
    BN_free(a);
    BN_free(b);
}

static void dump_algorithms(BIO *out, const X509_ALGOR *sigalg, X509_PUBKEY *xpk, EVP_PKEY *pk)
{
    const ASN1_OBJECT *o;
    ASN1_OBJECT *ko;
    X509_ALGOR_get0(&o, NULL, NULL, sigalg);
    put_oid(out, "SIG OID", o);
    X509_PUBKEY_get0_param(&ko, NULL, NULL, NULL, xpk);
    put_oid(out, "KEY OID", ko);
    dump_key(out, pk, xpk);
}

static void dump_extensions(BIO *out, const STACK_OF(X509_EXTENSION) *exts)
{
    int i, j, n = exts ? sk_X509_EXTENSION_num(exts) : 0;
    BIO_printf(out, "N_EXTENSIONS %d\n", n);
    for (i = 0; i < n; i++) {
        X509_EXTENSION *ex = sk_X509_EXTENSION_value(exts, i);
        const ASN1_OCTET_STRING *v = X509_EXTENSION_get_data(ex);
        const unsigned char *d = ASN1_STRING_get0_data(v);
        int len = ASN1_STRING_length(v);
        BIO_puts(out, "EXTENSION BEGIN\n");
        put_oid(out, "EXT OID", X509_EXTENSION_get_object(ex));
        BIO_printf(out, "EXT CRITICAL %s\n", X509_EXTENSION_get_critical(ex) ? "TRUE" : "FALSE");
        BIO_puts(out, "EXT HEX ");
        put_hex(out, d, len);
        BIO_puts(out, "\nEXT ASCII ");
        for (j = 0; j < len; j++)
            BIO_printf(out, "%c", d[j] >= 0x20 && d[j] < 0x7f && d[j] != '\\' ? d[j] : '.');
        BIO_puts(out, "\nEXT DER ");
        put_b64(out, d, len);
        BIO_puts(out, "\nEXTENSION END\n");
    }
}

static void dump_name_entries(BIO *out, const X509_NAME *name)
{
    int i;
    for (i = 0; i < X509_NAME_entry_count(name); i++) {
        const X509_NAME_ENTRY *e = X509_NAME_get_entry(name, i);
        BIO_puts(out, "ATTRIBUTE BEGIN\n");
        put_oid(out, "ATTR TYPE", X509_NAME_ENTRY_get_object(e));
        dump_string(out, X509_NAME_ENTRY_get_data(e));
        BIO_puts(out, "ATTRIBUTE END\n");
    }
}

static int is_ext_req(const X509_ATTRIBUTE *a)
{
    int nid = OBJ_obj2nid(X509_ATTRIBUTE_get0_object((X509_ATTRIBUTE *)a));
    return nid == NID_ext_req || nid == NID_ms_ext_req;
}

/* ---- exports ---- */

int ICARACALIB_InitOpenSSL(void)
{
    return OPENSSL_init_crypto(OPENSSL_INIT_LOAD_CRYPTO_STRINGS, NULL) ? CALIB_OK : CALIB_NOT_INITIALIZED;
}

int ICARACALIB_UnInitOpenssl(void)
{
    return CALIB_OK;
}

int ICARACALIB_Free(void *ptr)
{
    free(ptr);
    return CALIB_OK;
}

/* Request dump: ASN, SIG OID, KEY OID, KEY, extensions (from the extension request), then the
 * subject's entries and the request's other attributes as ATTRIBUTE blocks. */
int ICARACALIB_ConvertX509Req2Txt(const char *pkcs10_pem, char **dump, char **trace)
{
    X509_REQ *req;
    BIO *out;
    const ASN1_BIT_STRING *sig;
    const X509_ALGOR *alg;
    STACK_OF(X509_EXTENSION) *exts;
    const X509_NAME *name;
    int i, j, nattr = 0;

    if (pkcs10_pem == NULL || dump == NULL) return CALIB_BAD_PARAM;
    req = load_req(pkcs10_pem);
    if (req == NULL) {
        trace_openssl(trace, "Cannot load the request.");
        return CALIB_LOAD_REQUEST;
    }
    out = BIO_new(BIO_s_mem());
    X509_REQ_get0_signature(req, &sig, &alg);
    BIO_printf(out, "ASN VERSION %ld\n", X509_REQ_get_version(req));
    dump_algorithms(out, alg, X509_REQ_get_X509_PUBKEY(req), X509_REQ_get0_pubkey(req));

    exts = X509_REQ_get_extensions(req);
    dump_extensions(out, exts);
    sk_X509_EXTENSION_pop_free(exts, X509_EXTENSION_free);

    name = X509_REQ_get_subject_name(req);
    for (i = 0; i < X509_REQ_get_attr_count(req); i++)
        if (!is_ext_req(X509_REQ_get_attr(req, i))) nattr++;
    BIO_printf(out, "N_ATTRIBUTES %d\n", X509_NAME_entry_count(name) + nattr);
    dump_name_entries(out, name);
    for (i = 0; i < X509_REQ_get_attr_count(req); i++) {
        X509_ATTRIBUTE *a = X509_REQ_get_attr(req, i);
        if (is_ext_req(a)) continue;
        BIO_puts(out, "ATTRIBUTE BEGIN\n");
        put_oid(out, "ATTR TYPE", X509_ATTRIBUTE_get0_object(a));
        for (j = 0; j < X509_ATTRIBUTE_count(a); j++)
            dump_type(out, X509_ATTRIBUTE_get0_type(a, j));
        BIO_puts(out, "ATTRIBUTE END\n");
    }

    *dump = bio_to_str(out);
    BIO_free(out);
    X509_REQ_free(req);
    return *dump ? CALIB_OK : CALIB_OUT_OF_MEMORY;
}

/* Certificate dump: ASN (version, serial), SIG OID, KEY OID, KEY, extensions, subject entries. */
int ICARACALIB_ConvertX509Cert2Txt(const char *cert_pem, char **dump, char **trace)
{
    X509 *cert;
    BIO *out;
    const ASN1_BIT_STRING *sig;
    const X509_ALGOR *alg;
    BIGNUM *serial;
    char *dec;

    if (cert_pem == NULL || dump == NULL) return CALIB_BAD_PARAM;
    cert = load_cert(cert_pem);
    if (cert == NULL) {
        trace_openssl(trace, "Cannot load the certificate.");
        return CALIB_LOAD_CERTIFICATE;
    }
    out = BIO_new(BIO_s_mem());
    X509_get0_signature(&sig, &alg, cert);
    serial = ASN1_INTEGER_to_BN(X509_get0_serialNumber(cert), NULL);
    dec = BN_bn2dec(serial);
    BIO_printf(out, "ASN VERSION %ld\nASN SERIAL %s\n", X509_get_version(cert), dec);
    OPENSSL_free(dec);
    BN_free(serial);
    dump_algorithms(out, alg, X509_get_X509_PUBKEY(cert), X509_get0_pubkey(cert));
    dump_extensions(out, X509_get0_extensions(cert));
    BIO_printf(out, "N_ATTRIBUTES %d\n", X509_NAME_entry_count(X509_get_subject_name(cert)));
    dump_name_entries(out, X509_get_subject_name(cert));

    *dump = bio_to_str(out);
    BIO_free(out);
    X509_free(cert);
    return *dump ? CALIB_OK : CALIB_OUT_OF_MEMORY;
}

/* Dot-atom local part, '@', at least two domain labels of letters, digits and inner hyphens. */
static int email_ok(const char *s)
{
    const char *at = strrchr(s, '@'), *p;
    int prev_dot = 1, labels = 0, len = 0;
    if (at == NULL || at == s) return 0;
    for (p = s; p < at; p++) {
        if (*p == '.') {
            if (prev_dot) return 0;
            prev_dot = 1;
            continue;
        }
        if (!isalnum((unsigned char)*p) && strchr("!#$%&'*+-/=?^_`{|}~", *p) == NULL) return 0;
        prev_dot = 0;
    }
    if (prev_dot) return 0;
    for (p = at + 1;; p++) {
        if (*p == '.' || *p == '\0') {
            if (len == 0 || p[-1] == '-') return 0;
            labels++;
            len = 0;
            if (*p == '\0') break;
            continue;
        }
        if (!isalnum((unsigned char)*p) && (*p != '-' || len == 0)) return 0;
        if (++len > 63) return 0;
    }
    return labels >= 2;
}

int ICARACALIB_CheckEmailSAN(const char *rfc822Name)
{
    if (rfc822Name == NULL) return CALIB_BAD_PARAM;
    return email_ok(rfc822Name) ? CALIB_OK : CALIB_FUNERR;
}

/* Error list: one "name\treason\n" line per error. */
static void add_error(char **errors, const char *name, const char *reason, int code, int *rc)
{
    char line[512];
    snprintf(line, sizeof line, "%s\t%s", name, reason);
    append_line(errors, line);
    if (*rc == CALIB_OK) *rc = code;
}

static int check_name(X509_REQ *req, char **errors)
{
    const X509_NAME *name = X509_REQ_get_subject_name(req);
    int counts[N_ALLOWED] = { 0 };
    int rc = CALIB_OK, i, k;
    char buf[256];

    for (i = 0; i < X509_NAME_entry_count(name); i++) {
        const ASN1_OBJECT *obj = X509_NAME_ENTRY_get_object(X509_NAME_get_entry(name, i));
        int nid = OBJ_obj2nid(obj);
        entry_name(obj, buf, sizeof buf);
        for (k = 0; k < N_ALLOWED && subject_allowed[k] != nid; k++)
            ;
        if (k == N_ALLOWED)
            add_error(errors, buf, "The entry is not allowed in the subject.", CALIB_CHECKREQ_WRONGENTRY_IN_REQ, &rc);
        else if (++counts[k] == 2)
            add_error(errors, buf, "The entry may occur only once in the subject.", CALIB_CHECKREQ_TOO_MANY_OCCURRENCES, &rc);
    }
    if (X509_NAME_get_index_by_NID(name, NID_commonName, -1) < 0)
        add_error(errors, OBJ_nid2ln(NID_commonName), "The required entry is missing in the subject.", CALIB_CHECKREQ_FAILED, &rc);
    return rc;
}

static int check_extensions(X509_REQ *req, char **errors)
{
    STACK_OF(X509_EXTENSION) *exts = X509_REQ_get_extensions(req);
    int rc = CALIB_OK, i, j, n = exts ? sk_X509_EXTENSION_num(exts) : 0;
    char buf[256];

    for (i = 0; i < n; i++) {
        X509_EXTENSION *ex = sk_X509_EXTENSION_value(exts, i);
        const ASN1_OBJECT *obj = X509_EXTENSION_get_object(ex);
        entry_name(obj, buf, sizeof buf);
        for (j = 0; j < i; j++) {
            if (OBJ_cmp(obj, X509_EXTENSION_get_object(sk_X509_EXTENSION_value(exts, j))) == 0) {
                add_error(errors, buf, "The extension may occur only once.", CALIB_CHECKREQ_TOO_MANY_OCCURRENCES, &rc);
                break;
            }
        }
        if (OBJ_obj2nid(obj) == NID_subject_alt_name) {
            GENERAL_NAMES *gens = X509V3_EXT_d2i(ex);
            if (gens == NULL) {
                add_error(errors, buf, "The extension cannot be read.", CALIB_CHECKREQ_FAILED, &rc);
                continue;
            }
            for (j = 0; j < sk_GENERAL_NAME_num(gens); j++) {
                const GENERAL_NAME *g = sk_GENERAL_NAME_value(gens, j);
                const char *mail;
                if (g->type != GEN_EMAIL) continue;
                mail = (const char *)ASN1_STRING_get0_data(g->d.rfc822Name);
                if ((int)strlen(mail) != ASN1_STRING_length(g->d.rfc822Name) || !email_ok(mail))
                    add_error(errors, buf, "The e-mail address is not valid.", CALIB_CHECKREQ_WRONGENTRY_IN_REQ, &rc);
            }
            GENERAL_NAMES_free(gens);
        }
    }
    sk_X509_EXTENSION_pop_free(exts, X509_EXTENSION_free);
    return rc;
}

/* *wrongentry receives the list of errors found (NULL if none), for ICARACALIB_CP_X509_PrintErrors;
 * the trace gets a line per error (appended to what *trace holds). */
int ICARACALIB_CP_X509_Check(const char *pkcs10_pem, int check_value, const char *policy, const char *billtype,
                             int type_source, char **wrongentry, char **trace)
{
    X509_REQ *req;
    char *errors = NULL, *line, *next, *tab;
    int rc;
    (void)type_source;

    if (pkcs10_pem == NULL || (check_value != CHECK_NAME && check_value != CHECK_EXTENSIONS)) return CALIB_BAD_PARAM;
    req = load_req(pkcs10_pem);
    if (req == NULL) {
        trace_openssl(trace, "Cannot load the request.");
        return CALIB_LOAD_REQUEST;
    }
    rc = check_value == CHECK_NAME ? check_name(req, &errors) : check_extensions(req, &errors);
    X509_REQ_free(req);

    for (line = errors; line != NULL && *line != '\0'; line = next + 1) {
        char msg[700];
        next = strchr(line, '\n');
        snprintf(msg, sizeof msg, "%s check, policy %s, billing type %s: %.*s",
                 check_value == CHECK_NAME ? "Subject" : "Extension", policy ? policy : "TA_TEST",
                 billtype ? billtype : "NA", (int)(next - line), line);
        tab = strchr(msg, '\t');
        if (tab != NULL) *tab = ' ';
        append_line(trace, msg);
    }
    if (wrongentry != NULL) *wrongentry = errors;
    else free(errors);
    return rc;
}

/* Writes entryformat for each error, its first %s the name and its second the reason. */
static void put_entry(BIO *out, const char *format, const char *name, int name_len, const char *reason, int reason_len)
{
    int placeholder = 0;
    const char *p;
    for (p = format; *p != '\0'; p++) {
        if (p[0] == '%' && p[1] == 's') {
            if (placeholder == 0) BIO_write(out, name, name_len);
            else if (placeholder == 1) BIO_write(out, reason, reason_len);
            placeholder++;
            p++;
        } else {
            BIO_write(out, p, 1);
        }
    }
}

int ICARACALIB_CP_X509_PrintErrors(const char *pkcs10_pem, int check_value, const char *wrongentry,
                                   const char *entryformat, const char *entryseparator, char **errmessage)
{
    BIO *out;
    const char *line, *tab, *nl;
    (void)pkcs10_pem;
    (void)check_value;

    if (entryformat == NULL || entryseparator == NULL || errmessage == NULL) return CALIB_BAD_PARAM;
    if (wrongentry == NULL || *wrongentry == '\0') {
        *errmessage = strdup("no error");
        return CALIB_OK;
    }
    out = BIO_new(BIO_s_mem());
    for (line = wrongentry; *line != '\0'; line = nl + 1) {
        tab = strchr(line, '\t');
        nl = strchr(tab, '\n');
        if (line != wrongentry) BIO_puts(out, entryseparator);
        put_entry(out, entryformat, line, (int)(tab - line), tab + 1, (int)(nl - tab - 1));
    }
    *errmessage = bio_to_str(out);
    BIO_free(out);
    return *errmessage ? CALIB_OK : CALIB_OUT_OF_MEMORY;
}

/* Copies a string attribute of the request of at most max characters into dest. */
static int read_attr_string(const char *pkcs10_pem, const char *oid, char *dest, int max)
{
    X509_REQ *req;
    ASN1_OBJECT *obj;
    int idx, rc = CALIB_NOT_FOUND;

    if (pkcs10_pem == NULL || dest == NULL) return CALIB_BAD_PARAM;
    req = load_req(pkcs10_pem);
    if (req == NULL) return CALIB_LOAD_REQUEST;
    obj = OBJ_txt2obj(oid, 1);
    idx = X509_REQ_get_attr_by_OBJ(req, obj, -1);
    if (idx >= 0) {
        ASN1_TYPE *t = X509_ATTRIBUTE_get0_type(X509_REQ_get_attr(req, idx), 0);
        int type = t ? ASN1_TYPE_get(t) : -1;
        rc = CALIB_X509_GET_DATA_FAILED;
        if (type == V_ASN1_PRINTABLESTRING || type == V_ASN1_UTF8STRING || type == V_ASN1_IA5STRING ||
            type == V_ASN1_NUMERICSTRING || type == V_ASN1_VISIBLESTRING) {
            int len = ASN1_STRING_length(t->value.asn1_string);
            if (len > 0 && len <= max) {
                memcpy(dest, ASN1_STRING_get0_data(t->value.asn1_string), len);
                dest[len] = '\0';
                rc = CALIB_OK;
            }
        }
    }
    ASN1_OBJECT_free(obj);
    X509_REQ_free(req);
    return rc;
}

int ICARACALIB_GetCardNumberFromSmartCardInfoAttr(const char *pkcs10_pem, char *card_number)
{
    return read_attr_string(pkcs10_pem, CARD_NUMBER_OID, card_number, CARD_NUMBER_LEN);
}

int ICARACALIB_GetNationalIdentificationNumberEOP(const char *pkcs10_pem, char *card_number)
{
    return read_attr_string(pkcs10_pem, EOP_NUMBER_OID, card_number, EOP_NUMBER_LEN);
}

/* Key length in bits, SHA-1 of the RSA modulus (of the raw public key for other keys) as
 * upper-case hex, and the key and signature algorithm OIDs. */
int ICARACALIB_X509Req_GetItems(const char *pkcs10_pem, int *keyLength, char **keyModulusSha1, char **keyAlgorithm,
                                char **signatureAlgorithm)
{
    X509_REQ *req;
    EVP_PKEY *pk;
    BIGNUM *n = NULL;
    unsigned char *bytes = NULL, md[SHA_DIGEST_LENGTH];
    const unsigned char *raw;
    int len, i;
    const ASN1_BIT_STRING *sig;
    const X509_ALGOR *alg;
    const ASN1_OBJECT *sigobj;
    ASN1_OBJECT *keyobj;
    char hex[2 * SHA_DIGEST_LENGTH + 1];

    if (pkcs10_pem == NULL || keyLength == NULL || keyModulusSha1 == NULL || keyAlgorithm == NULL || signatureAlgorithm == NULL)
        return CALIB_BAD_PARAM;
    req = load_req(pkcs10_pem);
    if (req == NULL) return CALIB_LOAD_REQUEST;
    pk = X509_REQ_get0_pubkey(req);
    if (pk == NULL) {
        X509_REQ_free(req);
        return CALIB_LOAD_PUBKEY;
    }
    *keyLength = EVP_PKEY_get_bits(pk);
    X509_PUBKEY_get0_param(&keyobj, &raw, &len, NULL, X509_REQ_get_X509_PUBKEY(req));
    if (EVP_PKEY_is_a(pk, "RSA") && EVP_PKEY_get_bn_param(pk, OSSL_PKEY_PARAM_RSA_N, &n)) {
        len = BN_num_bytes(n);
        bytes = malloc(len);
        BN_bn2bin(n, bytes);
        raw = bytes;
    }
    SHA1(raw, len, md);
    for (i = 0; i < SHA_DIGEST_LENGTH; i++) sprintf(hex + 2 * i, "%02X", md[i]);
    free(bytes);
    BN_free(n);

    X509_REQ_get0_signature(req, &sig, &alg);
    X509_ALGOR_get0(&sigobj, NULL, NULL, alg);
    *keyModulusSha1 = strdup(hex);
    *keyAlgorithm = oid_text(keyobj);
    *signatureAlgorithm = oid_text(sigobj);
    X509_REQ_free(req);
    return CALIB_OK;
}

/* Stand-in for the suite's file hashing DLL (LDHashUtil_x64.dll) on Linux, built into libswdnative.so: the SHA-256
 * of a file, computed with OpenSSL's libcrypto. */
#include <iconv.h>
#include <openssl/evp.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* The UTF-16 path the caller passes, as the UTF-8 path Linux opens; NULL when it cannot be converted. */
static char *utf8_path(const uint16_t *path)
{
    size_t n = 0;
    while (path[n]) n++;
    size_t inLeft = n * 2, outLeft = n * 3 + 1;
    char *in = (char *)path, *out = calloc(outLeft, 1), *next = out;
    iconv_t convert = iconv_open("UTF-8", "UTF-16LE");
    if (convert == (iconv_t)-1 || iconv(convert, &in, &inLeft, &next, &outLeft) == (size_t)-1) {
        free(out);
        out = NULL;
    }
    if (convert != (iconv_t)-1) iconv_close(convert);
    return out;
}

/* Fills the caller's 32-byte buffer with the SHA-256 of the file; 0 when the file cannot be read. */
int GetSha256HashForFile(const uint16_t *filePath, unsigned char *hash)
{
    char *file = filePath ? utf8_path(filePath) : NULL;
    FILE *stream = file ? fopen(file, "rb") : NULL;
    free(file);
    if (!stream) return 0;
    EVP_MD_CTX *context = EVP_MD_CTX_new();
    int ok = EVP_DigestInit_ex(context, EVP_sha256(), NULL);
    unsigned char block[65536];
    size_t read;
    while (ok && (read = fread(block, 1, sizeof block, stream)) > 0) ok = EVP_DigestUpdate(context, block, read);
    ok = ok && !ferror(stream) && EVP_DigestFinal_ex(context, hash, NULL);
    EVP_MD_CTX_free(context);
    fclose(stream);
    return ok;
}

/*
 * Stand-in for the Windows kernel32 profile functions GetPrivateProfileString and
 * WritePrivateProfileString, as ClsIni.Ini (ClsIni/src/Ini.cs) calls them through
 * DllImport("Kernel32", CharSet.Auto). Built by ClsIni/ClsIni.csproj into libKernel32.so,
 * which Mono finds beside ClsIni.dll; under Mono on Linux CharSet.Auto passes UTF-8 strings.
 * Section and key names match without regard to (ASCII) case; '\' in the file name is a
 * path separator, as on Windows.
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* Reads the whole file; NULL when it can't be opened. */
static char *ler_arquivo(const char *arquivo)
{
    FILE *f = fopen(arquivo, "rb");
    char *texto = NULL;
    size_t lidos = 0, n;
    if (!f)
        return NULL;
    for (;;) {
        texto = realloc(texto, lidos + 4096 + 1);
        n = fread(texto + lidos, 1, 4096, f);
        lidos += n;
        if (n < 4096)
            break;
    }
    fclose(f);
    texto[lidos] = 0;
    return texto;
}

static char *caminho(const char *arquivo)
{
    char *p = strdup(arquivo), *c;
    for (c = p; *c; c++)
        if (*c == '\\')
            *c = '/';
    return p;
}

/* Text between ini and fim without surrounding blanks. */
static void aparar(const char **ini, const char **fim)
{
    while (*ini < *fim && isspace((unsigned char)**ini))
        (*ini)++;
    while (*fim > *ini && isspace((unsigned char)(*fim)[-1]))
        (*fim)--;
}

static int igual(const char *ini, const char *fim, const char *nome)
{
    size_t n = strlen(nome);
    return (size_t)(fim - ini) == n && strncasecmp(ini, nome, n) == 0;
}

/*
 * Reads the line at texto. For a section header returns 1 and gives the name; for a
 * key=value line returns 2 and gives the key and the value; else 0. *prox gets the next line.
 */
static int linha(const char *texto, const char **prox, const char **n_ini, const char **n_fim,
                 const char **v_ini, const char **v_fim)
{
    const char *fim = strchr(texto, '\n'), *igualdade, *fecha;
    if (!fim)
        fim = texto + strlen(texto);
    *prox = *fim ? fim + 1 : fim;
    *n_ini = texto;
    *n_fim = fim;
    aparar(n_ini, n_fim);
    if (*n_ini < *n_fim && **n_ini == '[') {
        fecha = memchr(*n_ini, ']', *n_fim - *n_ini);
        *n_fim = fecha ? fecha : *n_fim;
        (*n_ini)++;
        aparar(n_ini, n_fim);
        return 1;
    }
    igualdade = memchr(*n_ini, '=', *n_fim - *n_ini);
    if (!igualdade)
        return 0;
    *v_ini = igualdade + 1;
    *v_fim = *n_fim;
    *n_fim = igualdade;
    aparar(n_ini, n_fim);
    aparar(v_ini, v_fim);
    return 2;
}

/* Copies up to nSize - 1 bytes (the buffer Mono passes holds nSize + 1), never splitting a
   UTF-8 character; returns the bytes copied. */
static int copiar(char *destino, int nSize, const char *ini, size_t n)
{
    if (nSize <= 0)
        return 0;
    if (n > (size_t)nSize - 1) {
        n = nSize - 1;
        while (n > 0 && ((unsigned char)ini[n] & 0xC0) == 0x80)
            n--;
    }
    memcpy(destino, ini, n);
    destino[n] = 0;
    return (int)n;
}

/* Copies the value of lpKeyName in section lpAppName, or lpDefault when there is none. */
int GetPrivateProfileString(const char *lpAppName, const char *lpKeyName, const char *lpDefault,
                            char *lpReturnedString, int nSize, const char *lpFileName)
{
    char *arquivo = caminho(lpFileName ? lpFileName : "");
    char *texto = ler_arquivo(arquivo);
    const char *p, *prox, *n_ini, *n_fim, *v_ini = NULL, *v_fim = NULL;
    int tipo, na_secao = 0, copiados;

    free(arquivo);
    if (texto && lpAppName && lpKeyName) {
        for (p = texto; *p; p = prox) {
            tipo = linha(p, &prox, &n_ini, &n_fim, &v_ini, &v_fim);
            if (tipo == 1)
                na_secao = igual(n_ini, n_fim, lpAppName);
            else if (tipo == 2 && na_secao && igual(n_ini, n_fim, lpKeyName)) {
                /* A value in matching quotes comes back without them. */
                if (v_fim - v_ini >= 2 && (*v_ini == '"' || *v_ini == '\'') && v_fim[-1] == *v_ini) {
                    v_ini++;
                    v_fim--;
                }
                copiados = copiar(lpReturnedString, nSize, v_ini, v_fim - v_ini);
                free(texto);
                return copiados;
            }
        }
    }
    free(texto);
    /* The default comes back without its trailing blanks. */
    p = lpDefault ? lpDefault : "";
    v_fim = p + strlen(p);
    while (v_fim > p && isspace((unsigned char)v_fim[-1]))
        v_fim--;
    return copiar(lpReturnedString, nSize, p, v_fim - p);
}

/*
 * Sets lpKeyName=lpString in section lpApplicationName, creating the file, the section or the
 * key as needed. A NULL lpString removes the key; a NULL lpKeyName removes the whole section.
 * Returns nonzero on success.
 */
int WritePrivateProfileString(const char *lpApplicationName, const char *lpKeyName,
                              const char *lpString, const char *lpFileName)
{
    char *arquivo, *texto;
    const char *p, *prox, *n_ini, *n_fim, *v_ini, *v_fim;
    const char *secao = NULL, *fim_secao = NULL, *chave = NULL, *fim_chave = NULL;
    int tipo, na_secao = 0, ok;
    FILE *f;

    if (!lpApplicationName || !lpFileName)
        return 0;
    arquivo = caminho(lpFileName);
    texto = ler_arquivo(arquivo);
    if (!texto)
        texto = calloc(1, 1);

    /* The first section of that name: where it starts, where its last non-blank line ends,
       and the line of the key in it. */
    for (p = texto; *p; p = prox) {
        tipo = linha(p, &prox, &n_ini, &n_fim, &v_ini, &v_fim);
        if (tipo == 1) {
            if (secao)
                break;
            na_secao = igual(n_ini, n_fim, lpApplicationName);
            if (na_secao)
                secao = p;
        }
        if (!na_secao)
            continue;
        if (n_ini < n_fim)
            fim_secao = prox;
        if (tipo == 2 && !chave && lpKeyName && igual(n_ini, n_fim, lpKeyName)) {
            chave = p;
            fim_chave = prox;
        }
    }

    f = fopen(arquivo, "wb");
    free(arquivo);
    if (!f) {
        free(texto);
        return 0;
    }
    if (!lpKeyName) {
        /* Without the section. */
        if (secao) {
            fwrite(texto, 1, secao - texto, f);
            fputs(fim_secao, f);
        } else
            fputs(texto, f);
    } else if (chave) {
        /* The key's line replaced, or dropped when there is no value. */
        fwrite(texto, 1, chave - texto, f);
        if (lpString)
            fprintf(f, "%s=%s\r\n", lpKeyName, lpString);
        fputs(fim_chave, f);
    } else if (secao) {
        /* A new key after the section's last line. */
        fwrite(texto, 1, fim_secao - texto, f);
        if (fim_secao[-1] != '\n')
            fputs("\r\n", f);
        if (lpString)
            fprintf(f, "%s=%s\r\n", lpKeyName, lpString);
        fputs(fim_secao, f);
    } else {
        /* A new section at the end of the file. */
        fputs(texto, f);
        if (lpString) {
            if (*texto && texto[strlen(texto) - 1] != '\n')
                fputs("\r\n", f);
            fprintf(f, "[%s]\r\n%s=%s\r\n", lpApplicationName, lpKeyName, lpString);
        }
    }
    ok = fclose(f) == 0;
    free(texto);
    return ok;
}

/*
 * Stand-in for the vendor's ECC200 library (ECC200.dll), so that the DMatrixEncode wrapper can be
 * built and tried on this machine. It holds only the functions DMatrixEncoder calls, keeps the
 * scheme and size they set, and encodes nothing. Signing needs the vendor's protection key, which
 * is not here, so it is always refused.
 */
#include <stdlib.h>

/* T_RESULT, T_SCHEME and T_DIMENSION values, as declared in DMatrixEncoder.cs */
enum { DME_RES_OK = 0, DME_RES_DIMENSION = 7, DME_RES_PARAMS = 8, DME_RES_UNREGISTR = 9,
       DME_RES_UserID = 10, DME_RES_ProdID = 15 };
enum { schAUTO = 0, schX12 = 6 };
enum { dim_auto = -1, dim_10_10 = 0, dim_48_16 = 29 };

typedef struct { int scheme; int dim; } Symbol;

void Clear_ECC200(Symbol *s)
{
    s->scheme = schAUTO;
    s->dim = dim_auto;
}

Symbol *CreateSymbol_ECC200(void)
{
    Symbol *s = malloc(sizeof(Symbol));
    if (s)
        Clear_ECC200(s);
    return s;
}

void DeleteSymbol_ECC200(Symbol *s)
{
    free(s);
}

int SetScheme_ECC200(Symbol *s, int scheme)
{
    if (scheme < schAUTO || scheme > schX12)
        return DME_RES_PARAMS;
    s->scheme = scheme;
    return DME_RES_OK;
}

int SetDimension_ECC200(Symbol *s, int dim)
{
    if (dim < dim_auto || dim > dim_48_16)
        return DME_RES_DIMENSION;
    s->dim = dim;
    return DME_RES_OK;
}

/* dim_auto is the smallest symbol that holds the encoded data; nothing is encoded, so 10 x 10. */
int GetDimension_ECC200(Symbol *s)
{
    return s->dim == dim_auto ? dim_10_10 : s->dim;
}

int SetSignUser_ECC200(Symbol *s, int sign)
{
    return sign ? DME_RES_UserID : DME_RES_OK;
}

int SetSignProduct_ECC200(Symbol *s, int sign, const char *productID)
{
    if (!sign)
        return DME_RES_OK;
    if (!productID || !*productID)
        return DME_RES_ProdID;
    return DME_RES_UNREGISTR;
}

/* Stand-in for the native iOS store sheet (SKStoreProductViewController) that storeManager.cs calls
   through DllImport("__Internal"): built with gcc into __Internal.so, it prints the product id. */
#include <stdio.h>

void _showStoreWithProduct(const char* id)
{
    printf("Native store sheet: %s\n", id ? id : "");
    fflush(stdout);
}

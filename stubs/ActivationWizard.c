/*
 * Stand-in for ActivationWizard.dll, the maker's native product activation wizard that
 * 001 IxnoRel.Features.CobraHelper calls (IxnoRel.Features.PInvoke.ActivationWizard.NativeMethods).
 * It activates nothing: the Setup* calls only take the wizard's settings, and StartWizard
 * always answers 2, the result CobraHelper maps to DialogResult.Cancel (the user cancelled),
 * so no licence is ever written to the scanner and the edition never changes through it.
 * Built beside Nextimage.exe as libActivationWizard.so (Mono maps ActivationWizard.dll to it).
 */
#include <stdint.h>

#define WIZARD_RESULT_CANCEL 2u

void SetupWizard(int hScanner, int bProduct, int bUpgrade, const char *identification)
{
    (void)hScanner;
    (void)bProduct;
    (void)bUpgrade;
    (void)identification;
}

void SetupOwnerEx(void *owner, void *parent, const char *appName)
{
    (void)owner;
    (void)parent;
    (void)appName;
}

void SetupCodeFormat(const char *codeType, int length, int block)
{
    (void)codeType;
    (void)length;
    (void)block;
}

void SetupKeyFormat(const char *codeType, int length, int block)
{
    (void)codeType;
    (void)length;
    (void)block;
}

void SetupScannerWizard(int bWizard, int *pbEthernetEnabled)
{
    (void)bWizard;
    /* No network scanner setup is offered by this stand-in. */
    if (pbEthernetEnabled)
        *pbEthernetEnabled = 0;
}

uint32_t StartWizard(void)
{
    return WIZARD_RESULT_CANCEL;
}

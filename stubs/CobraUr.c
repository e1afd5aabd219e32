/*
 * Stand-in for CobraUr.dll, the maker's native user-registration client that
 * 021 Nextimage.UserRegistration calls (registration of the user's e-mail and the upload of
 * product keys and scanner serials to the maker's registration server).
 * There is no registration server here, so it always refuses: registering answers
 * NotValidated, uploads answer Offline (nothing is sent) and there is no local registration
 * record to read. No registration, licence or edition is ever granted through it.
 * Built beside Nextimage.exe as libCobraUr.so (Mono maps CobraUr.dll to it).
 * The strings are UTF-16 (LPWStr) and are not read.
 */

/* CobraUrErrorType */
#define COBRA_UR_NOT_VALIDATED 1
#define COBRA_UR_OFFLINE 2
/* LocalUrStorageErrorType */
#define LOCAL_UR_OPEN_STORAGE_FAILED 4

int RegisterEmailWithGUI(void *parent, int sendEmail, const void *infoType, const void *info,
                         int locale, int oem, const void *logFile)
{
    (void)parent;
    (void)sendEmail;
    (void)infoType;
    (void)info;
    (void)locale;
    (void)oem;
    (void)logFile;
    return COBRA_UR_NOT_VALIDATED;
}

int SubmitInfo(const void *infoType, const void *info, unsigned char noDuplicate)
{
    (void)infoType;
    (void)info;
    (void)noDuplicate;
    return COBRA_UR_OFFLINE;
}

int ReadLocalInfo(void *info)
{
    /* No registration has ever been stored: the caller keeps its "not registered" texts. */
    (void)info;
    return LOCAL_UR_OPEN_STORAGE_FAILED;
}

/*
 * Stand-in for user32.dll SystemParametersInfo, as a shared library libuser32.so that Mono finds
 * for [DllImport("user32.dll")] (the screen saver handling of TrainingPanel).
 * It keeps the screen saver settings the program reads and writes: whether the screen saver is
 * active (SPI_GETSCREENSAVERACTIVE 16 / SPI_SETSCREENSAVERACTIVE 17) and its timeout in seconds
 * (SPI_GETSCREENSAVERTIMEOUT 14 / SPI_SETSCREENSAVERTIMEOUT 15), for the life of the process.
 * Other actions are refused (FALSE), as Windows does for an unknown action.
 */
#include <pthread.h>

#define SPI_GETSCREENSAVERTIMEOUT 14
#define SPI_SETSCREENSAVERTIMEOUT 15
#define SPI_GETSCREENSAVERACTIVE 16
#define SPI_SETSCREENSAVERACTIVE 17

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int saverTimeout = 600;
static int saverActive = 1;

int SystemParametersInfo(int uAction, int uParam, int *pvParam, int fWinIni)
{
    int ok = 1;
    (void)fWinIni;
    pthread_mutex_lock(&lock);
    switch (uAction) {
    case SPI_GETSCREENSAVERTIMEOUT:
        if (pvParam) *pvParam = saverTimeout; else ok = 0;
        break;
    case SPI_SETSCREENSAVERTIMEOUT:
        saverTimeout = uParam;
        break;
    case SPI_GETSCREENSAVERACTIVE:
        if (pvParam) *pvParam = saverActive; else ok = 0;
        break;
    case SPI_SETSCREENSAVERACTIVE:
        saverActive = uParam != 0;
        break;
    default:
        ok = 0;
    }
    pthread_mutex_unlock(&lock);
    return ok;
}

int SystemParametersInfoW(int uAction, int uParam, int *pvParam, int fWinIni)
{
    return SystemParametersInfo(uAction, uParam, pvParam, fWinIni);
}

int SystemParametersInfoA(int uAction, int uParam, int *pvParam, int fWinIni)
{
    return SystemParametersInfo(uAction, uParam, pvParam, fWinIni);
}

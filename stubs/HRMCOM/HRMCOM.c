/*
 * Stand-in for HRMCOM.dll, the Polar heart rate monitor interface library that
 * 002_DataImport (Polar/PolarFncs.cs, PolarControl.cs) calls through DllImport.
 * Built by gcc from DataImport.csproj as libHRMCOM.so beside the assembly,
 * where Mono finds it for "HRMCOM.dll".
 *
 * It opens and closes the link (serial port, infrared or USB adapter) and keeps
 * the dialog texts, but no watch answers on this machine: reading the monitor
 * information, the exercise list or an exercise fails, and so does deleting.
 */
#include <string.h>
#include <stdio.h>

typedef int BOOL;
#define TRUE 1
#define FALSE 0

enum { PARAM_SERIALPORT = 0, PARAM_IRDA = 1, PARAM_DIRECT_USB = 2 };
#define TEXT_COUNT 8

static int link_open = 0;
static char texts[TEXT_COUNT][256];

BOOL fnHRMCom_ResetIRCommunication(int param)
{
    (void)param;
    link_open = 0;
    return TRUE;
}

/* The port text comes without a terminating zero (a .NET char array); it is
 * not needed to open the link here. */
BOOL fnHRMCom_StartIRCommunication(int param, const char *port)
{
    (void)port;
    if (param != PARAM_SERIALPORT && param != PARAM_IRDA && param != PARAM_DIRECT_USB)
        return FALSE;
    link_open = 1;
    return TRUE;
}

BOOL fnHRMCom_EndIRCommunication(int param)
{
    (void)param;
    link_open = 0;
    return TRUE;
}

BOOL fnHRMCom_SetComText(int id, const char *text)
{
    if (id < 0 || id >= TEXT_COUNT || text == NULL)
        return FALSE;
    snprintf(texts[id], sizeof(texts[id]), "%s", text);
    return TRUE;
}

/* No watch answers: nothing is read. */
int fnHRMCom_ReadMonitorInfo(void *general, void *monitorInfo)
{
    (void)general; (void)monitorInfo;
    return 0;
}

const char *fnHRMCom_GetPolarHRMonitorName(int monitor, int subModel)
{
    static char name[64];
    (void)subModel;
    snprintf(name, sizeof(name), "Polar HR monitor %d", monitor);
    return name;
}

int fnHRMCom_ReadExercisesData(void *owner, BOOL dialog)
{
    (void)owner; (void)dialog;
    return 0;
}

int fnHRMCom_GetExeFileInfo(int file, void *exercise)
{
    (void)file; (void)exercise;
    return 0;
}

int fnHRMCom_GetExeFileInfoEx(void *owner, int file, void *exercise)
{
    (void)owner; (void)file; (void)exercise;
    return 0;
}

int fnHRMCom_ReadExerciseFile(void *owner, int file, BOOL dialog)
{
    (void)owner; (void)file; (void)dialog;
    return 0;
}

int fnHRMCom_GetRecordedSamples(int file, int type, int *samples, int count)
{
    (void)file; (void)type; (void)samples; (void)count;
    return 0;
}

BOOL fnHRMCom_SendFileDeleteCommand(void *general, int file, int date, int time, BOOL usTimeMode)
{
    (void)general; (void)file; (void)date; (void)time; (void)usTimeMode;
    return FALSE;
}

/* Stand-in for Windows' hid.dll (built as libhid.so, which Mono loads for DllImport("hid.dll")).
 * A handle is the address of a function pointer of the simulated device (stubs/SimulatedAnalyzer.cs):
 * each call is handed to that device with the number of the request. */

typedef int (*hid_request)(int request, unsigned char *buffer, int length);

static int hand_on(void *device, int request, unsigned char *buffer, int length)
{
    return (*(hid_request *)device)(request, buffer, length);
}

int HidD_SetFeature(void *device, unsigned char *buffer, int length)
{
    return hand_on(device, 0, buffer, length);
}

int HidD_GetManufacturerString(void *device, unsigned char *buffer, int length)
{
    return hand_on(device, 1, buffer, length);
}

int HidD_GetProductString(void *device, unsigned char *buffer, int length)
{
    return hand_on(device, 2, buffer, length);
}

int HidD_GetSerialNumberString(void *device, unsigned char *buffer, int length)
{
    return hand_on(device, 3, buffer, length);
}

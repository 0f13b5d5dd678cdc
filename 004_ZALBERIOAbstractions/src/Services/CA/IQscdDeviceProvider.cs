/*
 * Loads QSCD devices asynchronously, clears them, and hands out separate esign and eseal device
 * lists.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZALBERIO.Abstractions.Models.Qscd;

namespace ZALBERIO.Abstractions.Services.CA;

public interface IQscdDeviceProvider
{
    Task LoadQscdDevicesAsync();
    void ClearQscdDevices();
    IReadOnlyList<QscdDeviceModel> GetEsignQscdDevices();
    IReadOnlyList<QscdDeviceModel> GetEsealQscdDevices();
}

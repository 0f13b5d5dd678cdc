/*
 * Holds a scanner's name and WIA device info, connecting on the first GetDevice call and returning
 * that same connection afterwards.
 */
using ZALBERIO.Abstractions.Models.Attachments;
using WIA;

namespace ZALBERIO.Models.Scanning;

public class ScannerDevice(string name, DeviceInfo deviceInfo) : IScannerDevice
{
   private WIA.Device _device;
   public string Name { get; } = name;
   public DeviceInfo DeviceInfo { get; } = deviceInfo;
   
   public Device GetDevice()
   {
      if (_device == null)
      {
         _device = DeviceInfo.Connect();
      }
      return _device;
   }
}

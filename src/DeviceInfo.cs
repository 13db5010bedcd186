namespace Adapter_Validation_Tool
{
    //Device information of one vendor INI [DeviceInformationN] section, filled by RP1210BVendor
    public class DeviceInfo
    {
        public short m_nDeviceID;                   //DeviceID key
        public string m_strDeviceDescription;       //DeviceDescription key
    }
}

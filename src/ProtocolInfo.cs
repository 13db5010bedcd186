namespace Adapter_Validation_Tool
{
    //Protocol information of one vendor INI [ProtocolInformationN] section, filled by RP1210BVendor
    public class ProtocolInfo
    {
        public string m_strProtocolName;            //ProtocolString key
        public string[] m_strProtocolSpeedList;     //ProtocolSpeed key split on ','
        public int m_nNumberofChannel;              //Multi<protocol>Channels key of the first device
    }
}

using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Adapter_Validation_Tool
{
    //Error Code defintion used for RP1210BVendor class
    //This class parse Vendor INI file which contains vendor specific RP1210 implementation.
    //This class also parse RP121032.INI file which contains vendor specific INI file,SYSDIR\VendorDLL.
    //This class also calls vendor specific RP1210B API using SYSDIR\VendorDLL.

    public class RP1210BVendor
    {
        /// <summary>
        /// Zero means success for every method of this class. The class's own failures use codes
        /// from 1280 upward. Public methods that call the vendor DLL return the DLL's own result on
        /// the same channel.
        /// </summary>
        private const int ERR_NO_ERROR                                  =0;
        private const int ERR_SYSTEM_EXCEPTION_PARSE_RP1210INI          = 1280;
        private const int ERR_RP1210_INI_FILE_NOT_AVAILABLE             = 1281;
        private const int ERR_VENDOR_INFO_NOT_PRESENT                   = 1282;
        private const int ERR_SYSTEM_EXCEPTION_PARSE_VENDOR_INI         = 1283;
        private const int ERR_VENDOR_INI_NOT_AVAILABLE                  = 1284;
        private const int ERR_VENDOR_DLL_NOT_AVAILABLE                  = 1285;
        private const int ERR_PROTOCLID_INFO_NOT_AVAILABLE              = 1286;
        private const int ERR_DEVICEID_INFO_NOT_AVAILABLE               = 1287;
        private const int ERR_FAILED_TO_LOAD_DLL                        = 1288;
        private const int ERR_SYSTEM_EXCEPTION_RESOLVE_API_ADDRESS      = 1289;
        private const int ERR_FAILED_TO_GET_PROC_ADDRESS                = 1290;
        private const int ERR_DEVICE_DESCRIPTION_NOT_AVAILABLE          = 1291;
        private const int ERR_PROTOCOL_STRING_NOT_AVAILABLE             = 1292;
        private const int ERR_PROTOCOL_SPEED_INFO_NOT_AVILABLE          = 1293;
        private const short ERR_SYSTEM_EXCEPTION_CLIENT_CONNECT         = 1294;
        private const short ERR_INVALID_DEVICE_DESCRIPTION              = 1295;
        private const short ERR_INVALID_PROTOCOL                        = 1296;
        private const short ERR_INVALID_CHANNEL                        = 1297;
        private const short ERR_INVALID_PROTOCOL_SPEED                  = 1298;
        private const short ERR_SYSTEM_EXCEPTION_CLIENT_DISCONNECT      = 1299;
        private const short ERR_SYSTEM_EXCEPTION_CLIENT_GET_HW_STATUS   = 1300;
        private const short ERR_SYSTEM_EXCEPTION_SEND_CMD               = 1302;
        private const short ERR_SYSTEM_EXCEPTION_READ_MSG_CMD           = 1303;
        private const int ERR_INSUFFICIENT_BUFFER_LENGTH                = 1304;
        private const int ERR_SYSTEM_EXCEPTION_GET_DEVICE_DISC          = 1305;
        private const int ERR_SYSTEM_EXCEPTION_GET_PROTOCOL_LIST        = 1306;
        private const int ERR_SYSTEM_EXCEPTION_GET_NUMBER_OF_PROTOCOL   = 1307;
        private const int ERR_SYSTEM_EXCEPTION_GET_NUMBER_OF_DEVICE     = 1308;
        private const int ERR_SYSTEM_EXCEPTION_GET_BAUD_LIST            = 1309;
        private const int ERR_SYSTEM_EXCEPTION_GET_NUMBER_OF_CHANNELS   = 1310;
        private const int ERR_SYSTEM_EXCEPTION_READ_DETAIL_VER_CMD      = 1311;
        private const int ERR_SYSTEM_EXCEPTION_GET_NUMBER_OF_PROT_SPEED = 1312;

        //Constant definition used for RP1210BVendor class
        //RP121032.INI file is a standard text file with section and key members similar to Windows INI files.
        //Many new Windows API attempt to deprecate the use of this file and move this information into the registry.
        //However, it is necessary to use INI files to support 16 bit operating systems and because the code is capable of running
        //under either 16 bit Windows or a 32 bit version of Windows ( Windows 9x, Windows NT), the code uses INI files.
        private const int MAX_BUFF_SIZE                                 = 255;      //Maximum bufg size used for this class
        /// <summary>
        /// MINUS_ONE is used only to negate error codes in ReadMssage.
        /// </summary>
        private const int MINUS_ONE                                     = -1;       //Constant for -1
        private const int INDEX_ZERO                                    = 0;        //Constant for Zero index
        /// <summary>
        /// A zero default means "no channel" for connect calls and "do not block" for GetHWStatus.
        /// </summary>
        private const int NULL_INT                                      = 0;        //Constant for no channel and no blocking
        /// <summary>
        /// This value is used when the vendor INI has no Multi&lt;protocol&gt;Channels key for a
        /// protocol.
        /// </summary>
        private const int DEFAULT_NUMBER_OF_CHANNEL                     = 1;        //Constant for Default number of channel to handle Vendor INI file without number of channel information
        /// <summary>
        /// This is the length of ".ini", which is removed when the vendor base name is built for
        /// error messages.
        /// </summary>
        private const int INI_EXTENSION_LENGTH                          = 4;        //Length of .INI still bufer length
        private const string RP1210ININAME                              = "RP121032.ini";   //Constant for RP121032.INI file needed to get VendorINI information
        private const string SECTION_RP1210SUPPORT                      = "RP1210Support";  //Constant for parsing RP121032.INI file
        private const string KEY_APIIMPLEMENTATION                      = "APIImplementations";//Constant for parsing RP121032.INI file
        private const string SECTION_VENDOR_INFO                        = "VendorInformation";//Constant for parsing RP121032.INI file
        private const string KEY_VENDOR_NAME                            = "Name";           //Constant for parsing RP121032.INI file
        private const string KEY_PROTOCOL_STRING                        = "ProtocolString"; //Constant for parsing RP121032.INI file
        private const string KEY_DEVICE_DESCRIPTION                     = "DeviceDescription";//Constant for parsing RP121032.INI file
        private const string KEY_DEVICES                                = "Devices";        //Constant for parsing RP121032.INI file
        private const string KEY_PROTOCOLS                              = "Protocols";      //Constant for parsing RP121032.INI file
        private const string SECTION_DEVICE_INFORMATION                 = "DeviceInformation";//Constant for parsing RP121032.INI file
        private const string KEY_DEVICE_ID                              = "DeviceID";       //Constant for parsing RP121032.INI file
        private const string SECTION_PROTOCOL_INFORMATION               = "ProtocolInformation";//Constant for parsing RP121032.INI file
        private const string KEY_PROTOCOL_SPEED                         = "ProtocolSpeed";  //Constant for parsing RP121032.INI file

        //private DELEGATE calling convention same as Win32 API __stdcall 
        //SHORT __stdcall RP1210_ReadMessage ( SHORT nClientID ,  LPSTR  APIMessage ,  SHORT nBufSize ,  SHORT nBlockOnRead )
        //Define delegate for RP1210API function
        private delegate short RP1210_ClientConnect(IntPtr hClient, short DeviceID, string strProtocol, int TxBufferSize, int RxBufferSze, short IsAppPacketizingIncomingMsgs);
        private delegate short RP1210_ClientDisconnect(short nClientID);
        private delegate short RP1210_GetHardwareStatus(short nClientID, byte[] ClientInfo, short nInfoSize, short nBlockOnReq);
        private delegate short RP1210_ReadDetailedVersion(short nClientID, byte[] APIVersionInfo, byte[] DLLVersionInfo, byte[] FWVersionInfo);
        private delegate short RP1210_ReadMessage(short nClintID, byte[] APIMessage, short nBufSize, short nBlockOnRead);
        private delegate short RP1210_ReadVersion(byte[] DLLMajorVersion, byte[] DLLMinorVersion, byte[] APIMajorVersion, byte[] APIMinorVersion);
        private delegate short RP1210_SendCommand(short nCommandNumber, short nClientID, byte[] ClientCommand, short nMessageSize);

        // Executable Class private Member elements

        //Path and file memebrs
        private string m_strWindowDirPath;        //Windows directory path
        private string m_strSystemDirPath;        //System directory path
        private string m_strVendorName;           //Vendor name
        private string m_strRP1210INIPath;        //RP121032.INI file path
        private int m_nNumberOfVendorSupported;     //Number of Vendor specific RP121032.INI supported
        private string m_strVendorDll;            //Vendor specifif DLL file name

        private string[] m_strProtocolIDList;     //Array of Protocol ID
        private string[] m_strDeviceIDList;       //Array of Device ID

        private int m_nNumOfProtocol;             // Number of protocol supported 
        private int m_nNumofDeviceID;             //Number of device ID supported
        //Delegate memebrs used to invoke Higher layer RP1210API function
        private string m_strINIFileName;          //Vendor specific INI file name
        /// <summary>
        /// This handle is valid only while m_bLibLoaded is true.
        /// </summary>
        private IntPtr m_hDLLHandle;              //Hanlde of vendor DLL

        private ProtocolInfo[] m_cProtocolInfo;   //Protocol information class for protocol list
        private DeviceInfo[] m_cDeviceInfo;       //Device information class for device list
        /// <summary>
        /// Once set, this stays true for the life of the instance. The parsed tables are then never
        /// rebuilt.
        /// </summary>
        private bool m_bVendorInfoUpdated;        //Set this member variable once parsing of vendor specific INI is completed
        /// <summary>
        /// This flag is cleared only by UnloadLibrary, and it is shared by both load paths.
        /// </summary>
        private bool m_bLibLoaded;                //SEt this member variable once we load Vendor specific DLL
        private RP1210_ClientConnect fp_RP1210ClientConnect;  //private delegate for RP1210_ClientConnect
        private RP1210_ClientDisconnect fp_RP1210ClientDisconnect;  //private delegate for RP1210_ClientDisconnect
        private RP1210_GetHardwareStatus fp_RP1210GetHardwareStatus;  //private delegate for RP1210_GetHardwareStatus
        private RP1210_ReadMessage fp_RP1210ReadMessage; //private delegate for RP1210_ReadMessage
        private RP1210_SendCommand fp_RP1210SendCommand; //private delegate for RP1210_SendCommand
        private RP1210_ReadDetailedVersion fp_RP1210_ReadDetailedVersion;    //private delegate for RP1210_ReadDetailedVersion
        private RP1210_ReadVersion fp_RP1210_ReadVersion;    //private delegate for RP1210_ReadVersion


        //Win32API to get private profile information from an INI file
        [ DllImport ( "kernel32", EntryPoint = "GetPrivateProfileString" ) ]
        private static extern int GetPrivateProfileString ( string strSection, string strKey, string strDef, StringBuilder strbRetVal, int nSize, string strFilePath ) ;

        //These Win32API are used to do Late Bind with Vendor DLL.
        //C# does not provide calling method similar to 
        //HMODULE hDLLHandle = LoadLibrary(VendorDLL), 
        //FunctionPointer = GetProcAddress(hDLLHandle,FunctionName), Invoke(FunctionPointer)     
        [DllImport("kernel32", EntryPoint = "LoadLibrary")]
        public static extern IntPtr LoadLibrary(string lpFileName);

        [DllImport("kernel32", CharSet = CharSet.Ansi, EntryPoint = "GetProcAddress")]
        public static extern IntPtr GetProcAddress(IntPtr hModule, string lpProcName);

        [DllImport("kernel32.dll", EntryPoint = "FreeLibrary")]
        public static extern bool FreeLibrary(IntPtr hModule);

        //Used for debugging
        [DllImport("kernel32.dll", EntryPoint = "OutputDebugString")]
        private static extern void OutputDebugString(string lpOutputString);

        //-----------------------------------------------------------------------------------------------
        //Methods
        //-----------------------------------------------------------------------------------------------

        //-----------------------------------------------------------------------------------------------
        //        Function Name: RP1210BVendor()
        //        Arguments    : strVendorINI - Vendor INI/DLL name without extension
        //        Return       : None
        //        Description  : Initialize member elements with vendor file names and directory paths
        //-----------------------------------------------------------------------------------------------
        public RP1210BVendor(string strVendorINI)
        {
            // The argument is a base name without extension, and it names both vendor files.
            // Example: "ABC" gives "ABC.dll" and "ABC.ini".
            m_strVendorDll = strVendorINI + ".dll";
            m_strINIFileName = strVendorINI + ".ini";
            m_strVendorName = null;
            m_strWindowDirPath = null;
            m_strSystemDirPath = null;
            m_strRP1210INIPath = null;
            m_nNumberOfVendorSupported = 0;
            m_nNumOfProtocol = 0;
            m_nNumofDeviceID = 0;
            // These arrays are placeholders. GetInfoFromINIEntry replaces them with arrays whose
            // length equals the number of INI entries.
            m_strProtocolIDList = new string[MAX_BUFF_SIZE];
            m_strDeviceIDList = new string[MAX_BUFF_SIZE];
            m_strSystemDirPath = Environment.GetFolderPath(Environment.SpecialFolder.System);
            m_strWindowDirPath = Environment.GetEnvironmentVariable("windir");
            // RP121032.INI is always looked up in the folder named by the windir environment
            // variable.
            m_strRP1210INIPath = m_strWindowDirPath + @"\" + RP1210ININAME;
            m_bVendorInfoUpdated = false;
            m_bLibLoaded = false;
        }

        //private method
        //private method used internally
        //-----------------------------------------------------------------------------------------------
        //        Function Name: UpdateVendorInfo()
        //        Arguments    : None
        //        Return       : Error code
        //        Description  : Update private member elemenst with vendor specific information
        //-----------------------------------------------------------------------------------------------z

        private int UpdateVendorInfo()
        {
            // Parsing runs once per instance. The flag is set only after both INI files parse
            // without error, so a failed parse is retried on the next public call.
            if (!m_bVendorInfoUpdated)
            {
                int nResult = ERR_NO_ERROR;

                //Parse RP121032.INI to get Vendor specific ini file which has impletenation information
                nResult = ParseRP1210BINI();
                if (nResult != ERR_NO_ERROR)
                    return nResult;

                //Parse Vendor specific INI file
                nResult = ParseVendorINI();
                if (nResult != ERR_NO_ERROR)
                    return nResult;

                // From this point the device and protocol tables are fixed for the life of the
                // instance. Edits to the INI files made later are not picked up.
                m_bVendorInfoUpdated = true;
                return ERR_NO_ERROR;
            }
            return ERR_NO_ERROR;
        }

        //-----------------------------------------------------------------------------------------------
        //        Function Name: Loadlibrary()
        //        Arguments    : None
        //        Return       : Error code
        //        Description  : load vendor specific dll
        //-----------------------------------------------------------------------------------------------
        private int LoadLibrary()
        {
            // m_bLibLoaded is shared with I5LoadLibrary, so whichever load path runs first decides
            // which version export is bound. After I5LoadLibrary, this method returns at once and
            // fp_RP1210_ReadDetailedVersion stays unbound until UnloadLibrary clears the flag.
            if (!m_bLibLoaded)
            {
                int nResult = ERR_NO_ERROR;
                nResult = ResolveAPIAddress();
                if (nResult != ERR_NO_ERROR)
                {
                    return nResult;
                }
                m_bLibLoaded = true;
            }
            return ERR_NO_ERROR;
        }

        //-----------------------------------------------------------------------------------------------
        //        Function Name: I5Loadlibrary()
        //        Arguments    : None
        //        Return       : Error code
        //        Description  : load vendor specific dll
        //-----------------------------------------------------------------------------------------------
        private int I5LoadLibrary()
        {
            // This is the counterpart of LoadLibrary(), and it binds RP1210_ReadVersion in place
            // of RP1210_ReadDetailedVersion. Because the flag is shared, a DLL already loaded
            // through LoadLibrary() leaves fp_RP1210_ReadVersion unbound.
            if (!m_bLibLoaded)
            {
                int nResult = ERR_NO_ERROR;
                nResult = I5ResolveAPIAddress();
                if (nResult != ERR_NO_ERROR)
                {
                    return nResult;
                }
                m_bLibLoaded = true;
            }
            return ERR_NO_ERROR;
        }

        //-----------------------------------------------------------------------------------------------
        //        Function Name: UnloadLibrary()
        //        Arguments    : None
        //        Return       : None
        //        Description  : Unload private dll
        //-----------------------------------------------------------------------------------------------
        public void UnloadLibrary()
        {
            if (m_bLibLoaded)
            {
                // The flag is cleared before the handle is freed, so the next method that loads
                // the DLL calls LoadLibrary again and rebinds every delegate. ReadDetailedVersion
                // and ReadVersion do not reload, so they must not follow this until another load
                // has run.
                m_bLibLoaded = false;
                FreeLibrary(m_hDLLHandle);
            }
        }

        //-----------------------------------------------------------------------------------------------
        //        Function Name: ParseRP1210BINI()
        //        Arguments    : None
        //        Return       : Error code
        //        Description  : Parse RP121032.INI file in WINDOW directory
        //-----------------------------------------------------------------------------------------------
        private int ParseRP1210BINI()
        {
            try
            {
                string[] strVendorInfo = new string[MAX_BUFF_SIZE];
                int nResult = 0;
                bool    bVendorINIFound = false;        //Any vendor supported 
                StringBuilder strbCollection = new StringBuilder(MAX_BUFF_SIZE);
                //Win32API to get private profile section items
                GetPrivateProfileString(SECTION_RP1210SUPPORT, KEY_APIIMPLEMENTATION, null, strbCollection, MAX_BUFF_SIZE, m_strRP1210INIPath);
                // With a null default, GetPrivateProfileString returns an empty string both when
                // the file is missing and when the key is missing. This one check therefore covers
                // both cases. Values longer than MAX_BUFF_SIZE - 1 characters are cut short.
                if (strbCollection.Length == 0)
                    return ERR_RP1210_INI_FILE_NOT_AVAILABLE;

                nResult = GetInfoFromINIEntry(strbCollection, ref strVendorInfo, ref m_nNumberOfVendorSupported);
                if (nResult != ERR_NO_ERROR)
                    return nResult;

                for (int i = 0; i < m_nNumberOfVendorSupported; i++)
                {
                    // This is an exact, case-sensitive comparison. The RP121032.INI entry plus
                    // ".ini" must equal the name given to the constructor, and an entry with a
                    // leading space from "A, B" does not match.
                    if ( strVendorInfo[i] + ".ini" == m_strINIFileName)
                    {
                        bVendorINIFound = true;
                        break;
                    }
                }
                if (!bVendorINIFound)
                    return ERR_VENDOR_INFO_NOT_PRESENT;

                return ERR_NO_ERROR;
            }
            catch
            {
                return ERR_SYSTEM_EXCEPTION_PARSE_RP1210INI;
            }

        }

        /// <summary>
        /// This method reads the vendor INI named in the constructor and fills the device and
        /// protocol tables. It returns at the first missing file or missing key, and any exception
        /// during parsing is returned as ERR_SYSTEM_EXCEPTION_PARSE_VENDOR_INI.
        /// </summary>
        private int ParseVendorINI()
        {
            try
            {
                int i = 0;
                string strVendorINIPath = null;
                StringBuilder strbVendorName = new StringBuilder(MAX_BUFF_SIZE);
                StringBuilder strbDeviceList = new StringBuilder(MAX_BUFF_SIZE);
                StringBuilder strbProtocolList = new StringBuilder(MAX_BUFF_SIZE);
                StringBuilder strbDeviceDisc = new StringBuilder(MAX_BUFF_SIZE);
                StringBuilder strbProtocol = new StringBuilder(MAX_BUFF_SIZE);
                StringBuilder strbProtocolSpeed = new StringBuilder(MAX_BUFF_SIZE);
                string[] strProtocolSpeedSplit = new string[MAX_BUFF_SIZE];
                StringBuilder strbChannelinfo = new StringBuilder(MAX_BUFF_SIZE);
                int nProtocolSpeedCount = 0;

                // The vendor INI is read from the Windows directory, the same folder as
                // RP121032.INI.
                strVendorINIPath = m_strWindowDirPath+@"\" + m_strINIFileName;

                // The name is read before the existence check below. A missing file returns an
                // empty value and leaves m_strVendorName null.
                GetPrivateProfileString(SECTION_VENDOR_INFO, KEY_VENDOR_NAME, null, strbVendorName, MAX_BUFF_SIZE, strVendorINIPath);
                if (strbVendorName.Length > 0)
                    m_strVendorName = strbVendorName.ToString();

                //Check vendor ini file is in WINDOW folder
                if (!File.Exists(m_strWindowDirPath+@"\" + m_strINIFileName))
                    return ERR_VENDOR_INI_NOT_AVAILABLE;

                //Check vendor DLL is in SYSTEM directoy
                if (!File.Exists(m_strSystemDirPath+@"\" + m_strVendorDll))
                {
                    return ERR_VENDOR_DLL_NOT_AVAILABLE; 
                }

                
                //Get device ID list
                GetPrivateProfileString(SECTION_VENDOR_INFO, KEY_DEVICES, null, strbDeviceList, MAX_BUFF_SIZE, strVendorINIPath);
                if (strbDeviceList.Length == 0)
                    return ERR_DEVICEID_INFO_NOT_AVAILABLE;
                GetInfoFromINIEntry(strbDeviceList, ref m_strDeviceIDList, ref m_nNumofDeviceID);
                //Get protocol ID list
                GetPrivateProfileString(SECTION_VENDOR_INFO, KEY_PROTOCOLS, null, strbProtocolList, MAX_BUFF_SIZE, strVendorINIPath);
                if (strbProtocolList.Length == 0)
                    return ERR_PROTOCLID_INFO_NOT_AVAILABLE;

                // The device and protocol tables are sized from the counts the split produced.
                // These counts bound every later lookup loop.
                m_cDeviceInfo = new DeviceInfo[m_nNumofDeviceID];
                GetInfoFromINIEntry(strbProtocolList, ref m_strProtocolIDList, ref m_nNumOfProtocol);

                for (i = 0; i < m_nNumofDeviceID; i++)
                {
                    m_cDeviceInfo[i] = new DeviceInfo();
                }
                m_cProtocolInfo = new ProtocolInfo[m_nNumOfProtocol];

                for (i = 0; i < m_nNumOfProtocol; i++)
                {
                    m_cProtocolInfo[i] = new ProtocolInfo();
                }

                for (i = 0; i < m_nNumofDeviceID; i++)
                {
                    //Device ID
                    GetPrivateProfileString(SECTION_DEVICE_INFORMATION + m_strDeviceIDList[i], KEY_DEVICE_DESCRIPTION, null, strbDeviceDisc, MAX_BUFF_SIZE, strVendorINIPath);
                    // Every listed device needs both DeviceDescription and DeviceID in its own
                    // section. The first device without them stops the parse, and the flag in
                    // UpdateVendorInfo stays false.
                    if (strbDeviceDisc.Length == 0)
                        return ERR_DEVICE_DESCRIPTION_NOT_AVAILABLE;
                    // strbDeviceList is reused here for the DeviceID value. This is possible
                    // because the Devices list was already split into m_strDeviceIDList above.
                    GetPrivateProfileString(SECTION_DEVICE_INFORMATION + m_strDeviceIDList[i], KEY_DEVICE_ID, null, strbDeviceList, MAX_BUFF_SIZE, strVendorINIPath);
                    if (strbDeviceList.Length == 0)
                        return ERR_DEVICEID_INFO_NOT_AVAILABLE;

                    // The DeviceID must be numeric and fit in a short. A value such as "abc" or
                    // "40000" throws, and the method then returns
                    // ERR_SYSTEM_EXCEPTION_PARSE_VENDOR_INI.
                    m_cDeviceInfo[i].m_nDeviceID = Convert.ToInt16(strbDeviceList.ToString());
                    m_cDeviceInfo[i].m_strDeviceDescription = strbDeviceDisc.ToString();
                }

                for (i = 0; i < m_nNumOfProtocol; i++)
                {
                    //Protocol string    
                    GetPrivateProfileString(SECTION_PROTOCOL_INFORMATION + m_strProtocolIDList[i], KEY_PROTOCOL_STRING, null, strbProtocol, MAX_BUFF_SIZE, strVendorINIPath);
                    // Each protocol ID needs a ProtocolString in its section. That string is the
                    // name callers pass to ClinetConnect and the Get* methods.
                    if (strbProtocol.Length == 0)
                        return ERR_PROTOCOL_STRING_NOT_AVAILABLE;
                    m_cProtocolInfo[i].m_strProtocolName = strbProtocol.ToString();

                    //Protocol speed
                    GetPrivateProfileString(SECTION_PROTOCOL_INFORMATION + m_strProtocolIDList[i], KEY_PROTOCOL_SPEED, null, strbProtocolSpeed, MAX_BUFF_SIZE, strVendorINIPath);
                    // A missing ProtocolSpeed key leaves the speed list null. ClinetConnect then
                    // skips speed validation, GetBaudRateList returns success without writing, and
                    // GetNumberofProtcolSpeed reports 0.
                    if (strbProtocolSpeed.Length != 0)
                    {
                        GetInfoFromINIEntry(strbProtocolSpeed, ref strProtocolSpeedSplit, ref nProtocolSpeedCount);

                        if (nProtocolSpeedCount > 0)
                        {
                            // A fresh array of exactly the split size is made for each protocol,
                            // because the shared split array is replaced on every call.
                            m_cProtocolInfo[i].m_strProtocolSpeedList = new string[nProtocolSpeedCount];
                            for (int j = 0; j < nProtocolSpeedCount; j++)
                            {
                                m_cProtocolInfo[i].m_strProtocolSpeedList[j] = strProtocolSpeedSplit[j];
                            }
                        }
                    }
                  
                    // The count is reset so that a protocol without a speed key never reuses the
                    // previous protocol's count.
                    nProtocolSpeedCount = 0;
                }

                for (i = 0; i < m_nNumOfProtocol; i++)
                {
                    //Number of channels
                    GetPrivateProfileString(SECTION_DEVICE_INFORMATION + m_strDeviceIDList[INDEX_ZERO],"Multi" + m_cProtocolInfo[i].m_strProtocolName + "Channels", null, strbChannelinfo, MAX_BUFF_SIZE, strVendorINIPath);
                    // A missing key gives one channel. A non-numeric value makes Convert.ToInt32
                    // throw, and the method then returns ERR_SYSTEM_EXCEPTION_PARSE_VENDOR_INI.
                    if (strbChannelinfo.Length > 0)
                    {
                        m_cProtocolInfo[i].m_nNumberofChannel = Convert.ToInt32(strbChannelinfo.ToString());
                    }
                    else
                    {
                        m_cProtocolInfo[i].m_nNumberofChannel = DEFAULT_NUMBER_OF_CHANNEL;
                    }
                }

                return ERR_NO_ERROR;
            }
            catch
            {
                return ERR_SYSTEM_EXCEPTION_PARSE_VENDOR_INI;
            }
        }

        /// <summary>
        /// This helper splits a comma-separated INI value. It replaces strList with the pieces and
        /// sets nCount to how many there are.
        /// </summary>
        private int GetInfoFromINIEntry(StringBuilder strbCollection, ref string[] strList, ref int nCount)
        {
            try
            {
                // Split does not trim spaces, and every entry is kept, including empty ones.
                // Example: "1,2" gives {"1","2"}, "1, 2" gives {"1"," 2"}, and "1,2," gives three
                // entries, the last one empty. The split result replaces the caller's array, so
                // the 255-slot arrays made in the constructor are not kept.
                strList = strbCollection.ToString().Split(',');

                // The count always equals the number of split pieces, empty pieces included. It is
                // never 0, because Split returns at least one element.
                nCount = strbCollection.ToString().Split(',').Length;
                return ERR_NO_ERROR;
            }
            catch
            {
                return ERR_SYSTEM_EXCEPTION_RESOLVE_API_ADDRESS;
            }
        }

        //-----------------------------------------------------------------------------------------------
        //        Function Name: ResolveAPIAddress()
        //        Arguments    : None
        //        Return       : Error code
        //        Description  : Resolve vndor specific DLL to call RP1210API
        //-----------------------------------------------------------------------------------------------
        private int ResolveAPIAddress()
        {
            try
            {
                // The DLL is loaded by file name alone, so the Windows DLL search order decides
                // which copy is loaded. The existence check in ParseVendorINI only looks in the
                // system directory.
                m_hDLLHandle = LoadLibrary(m_strVendorDll);

                if (IntPtr.Zero == m_hDLLHandle)
                {
                    return ERR_FAILED_TO_LOAD_DLL;
                }

                fp_RP1210ClientConnect = null;
                // GetDelegateForFunctionPointer throws when GetProcAddress returns IntPtr.Zero for
                // a missing export. That exception is caught below and reported as
                // ERR_SYSTEM_EXCEPTION_RESOLVE_API_ADDRESS.
                fp_RP1210ClientConnect = (RP1210_ClientConnect)Marshal.GetDelegateForFunctionPointer(GetProcAddress(m_hDLLHandle, "RP1210_ClientConnect"), typeof(RP1210_ClientConnect));
                fp_RP1210ClientDisconnect = (RP1210_ClientDisconnect)Marshal.GetDelegateForFunctionPointer(GetProcAddress(m_hDLLHandle, "RP1210_ClientDisconnect"), typeof(RP1210_ClientDisconnect));
                fp_RP1210GetHardwareStatus = (RP1210_GetHardwareStatus)Marshal.GetDelegateForFunctionPointer(GetProcAddress(m_hDLLHandle, "RP1210_GetHardwareStatus"), typeof(RP1210_GetHardwareStatus));
                fp_RP1210ReadMessage = (RP1210_ReadMessage)Marshal.GetDelegateForFunctionPointer(GetProcAddress(m_hDLLHandle, "RP1210_ReadMessage"), typeof(RP1210_ReadMessage));
                fp_RP1210SendCommand = (RP1210_SendCommand)Marshal.GetDelegateForFunctionPointer(GetProcAddress(m_hDLLHandle, "RP1210_SendCommand"), typeof(RP1210_SendCommand));
                fp_RP1210_ReadDetailedVersion = (RP1210_ReadDetailedVersion)Marshal.GetDelegateForFunctionPointer(GetProcAddress(m_hDLLHandle, "RP1210_ReadDetailedVersion"), typeof(RP1210_ReadDetailedVersion));

                if (fp_RP1210ClientConnect == null || fp_RP1210ClientDisconnect == null || fp_RP1210GetHardwareStatus == null || fp_RP1210ReadMessage == null || fp_RP1210SendCommand == null || fp_RP1210_ReadDetailedVersion == null)
                {

                    return ERR_FAILED_TO_GET_PROC_ADDRESS;
                }
                return ERR_NO_ERROR;
            }
            catch
            {
                FreeLibrary(m_hDLLHandle);
                return ERR_SYSTEM_EXCEPTION_RESOLVE_API_ADDRESS;
            }
        }

        //-----------------------------------------------------------------------------------------------
        //        Function Name: I5ResolveAPIAddress()
        //        Arguments    : None
        //        Return       : Error code
        //        Description  : Resolve vndor specific DLL to call RP1210API
        //-----------------------------------------------------------------------------------------------
        private int I5ResolveAPIAddress()
        {
            try
            {
                m_hDLLHandle = LoadLibrary(m_strVendorDll);

                if (IntPtr.Zero == m_hDLLHandle)
                {
                    return ERR_FAILED_TO_LOAD_DLL;
                }

                fp_RP1210ClientConnect = null;
                // Apart from the last export, these bindings match ResolveAPIAddress. The last one
                // binds RP1210_ReadVersion where ResolveAPIAddress binds
                // RP1210_ReadDetailedVersion.
                fp_RP1210ClientConnect = (RP1210_ClientConnect)Marshal.GetDelegateForFunctionPointer(GetProcAddress(m_hDLLHandle, "RP1210_ClientConnect"), typeof(RP1210_ClientConnect));
                fp_RP1210ClientDisconnect = (RP1210_ClientDisconnect)Marshal.GetDelegateForFunctionPointer(GetProcAddress(m_hDLLHandle, "RP1210_ClientDisconnect"), typeof(RP1210_ClientDisconnect));
                fp_RP1210GetHardwareStatus = (RP1210_GetHardwareStatus)Marshal.GetDelegateForFunctionPointer(GetProcAddress(m_hDLLHandle, "RP1210_GetHardwareStatus"), typeof(RP1210_GetHardwareStatus));
                fp_RP1210ReadMessage = (RP1210_ReadMessage)Marshal.GetDelegateForFunctionPointer(GetProcAddress(m_hDLLHandle, "RP1210_ReadMessage"), typeof(RP1210_ReadMessage));
                fp_RP1210SendCommand = (RP1210_SendCommand)Marshal.GetDelegateForFunctionPointer(GetProcAddress(m_hDLLHandle, "RP1210_SendCommand"), typeof(RP1210_SendCommand));
                fp_RP1210_ReadVersion = (RP1210_ReadVersion)Marshal.GetDelegateForFunctionPointer(GetProcAddress(m_hDLLHandle, "RP1210_ReadVersion"), typeof(RP1210_ReadVersion));

                if (fp_RP1210ClientConnect == null || fp_RP1210ClientDisconnect == null || fp_RP1210GetHardwareStatus == null || fp_RP1210ReadMessage == null || fp_RP1210SendCommand == null || fp_RP1210_ReadVersion == null)
                {
                    return ERR_FAILED_TO_GET_PROC_ADDRESS;
                }
                return ERR_NO_ERROR;
            }
            catch
            {
                FreeLibrary(m_hDLLHandle);
                return ERR_SYSTEM_EXCEPTION_RESOLVE_API_ADDRESS;
            }
        }

        //-----------------------------------------------------------------------------------------------
        //        Function Name: ClientConnectCmd()
        //        Arguments    : strDeviceDescription-Device description 
        //                       strProtocolName- Proctol string
        //                       strSpeed - Protocol speed
        //                       nChannel -Device channel
        //                       nIsapplicationPacketizing -Converert abte aggregation 
        //                            0 - convert byte aggregation
        //                            1 - this application will do 
        //        Return       : Error code
        //        Description  : Set up connection with specified device and protocol.
        //                       Parmaters are restrictred dependong on type of OS usually 2, WIN2000 supports 4
        //-----------------------------------------------------------------------------------------------
        public short ClinetConnect(string strDeviceDescription, string strProtocolName, string strSpeed = null, int nChannel = NULL_INT, int nIsapplicationPacketizing = NULL_INT)
        {
            try
            {
                short nResult = ERR_NO_ERROR;
                short nDeviceID = 0;
                bool bfound = false;
                bool bProtocolFound = false;
                bool bBaudFound = false;
                int i = 0;

                //Update private elemntes with vendor specific information
                nResult = (short)UpdateVendorInfo();
                if (nResult != ERR_NO_ERROR)
                    return nResult;

                // The DLL is loaded first, so a DLL that cannot be loaded or bound stops the connect
                // with its own error.
                nResult = (short)LoadLibrary();
                if (nResult != ERR_NO_ERROR)
                    return nResult;

                //check device description is valid
                for (i = 0; i < m_nNumofDeviceID; i++)
                {
                    // This is an exact, case-sensitive match against the DeviceDescription text
                    // from the vendor INI.
                    if (m_cDeviceInfo[i].m_strDeviceDescription == strDeviceDescription)
                    {
                        nDeviceID = m_cDeviceInfo[i].m_nDeviceID;
                        bfound = true;
                        break;
                    }
                }

                if (!bfound)
                {
                    return ERR_INVALID_DEVICE_DESCRIPTION;
                }

                // Returning here on null means a null name never reaches the loop's comparison or
                // the string concatenation.
                if (strProtocolName == null)
                {
                    return ERR_INVALID_PROTOCOL;
                }

                //Check protocol 
                for (i = 0; i < m_nNumOfProtocol; i++)
                {
                    if (m_cProtocolInfo[i].m_strProtocolName == strProtocolName)
                    {
                        // A zero channel, which is the default, means no channel was requested. In
                        // that case the protocol string goes to the DLL without a ":Channel="
                        // suffix, and the channel is not checked against the configured count.
                        if (nChannel != NULL_INT)
                        {
                            // m_nNumberofChannel comes from the vendor INI or is
                            // DEFAULT_NUMBER_OF_CHANNEL. With the default of 1, any channel above
                            // 1 is rejected here.
                            if (nChannel > m_cProtocolInfo[i].m_nNumberofChannel)
                            {
                                return ERR_INVALID_CHANNEL;
                            }
                            // The channel suffix is added before the baud suffix, so a full string
                            // reads, for example, "J1939:Channel=2:Baud=500000". Because of this,
                            // the "1708" test below also runs on the string with the channel
                            // suffix.
                            strProtocolName = strProtocolName + ":Channel=" + nChannel.ToString();
                        }

                        // Speed is optional. A null speed leaves the protocol string without a
                        // ":Baud=" part, and the speed list is not consulted at all.
                        if (strSpeed != null)
                        {
                            // A protocol whose INI section has no ProtocolSpeed key has a null
                            // speed list. For such a protocol any speed string is accepted and
                            // appended without validation.
                            if (m_cProtocolInfo[i].m_strProtocolSpeedList != null)
                            {
                                //Check Speed is valid
                                foreach (string strSpeedList in m_cProtocolInfo[i].m_strProtocolSpeedList)
                                {
                                    if (strSpeedList != null)
                                    {
                                        if (strSpeedList == strSpeed)
                                        {
                                            bBaudFound = true;
                                            break;
                                        }
                                    }
                                }
                                if (!bBaudFound)
                                {
                                    return ERR_INVALID_PROTOCOL_SPEED;
                                }
                            }
                            //Append baude speed 
                            //Newly added supported protocols are expecting baud rate in differnt ways
                            //Since the protocols are added into OE it is causing issue so for new protocols appending the baud rate specifc to those protoclas
                            if (strProtocolName.IndexOf("1708") < 1)
                            {
                                // A numeric speed gets "000" appended and is passed as the baud
                                // value. Example: speed "500" on protocol "J1939" gives
                                // "J1939:Baud=500000". A speed containing "Auto" is passed as it
                                // stands, as in "J1939:Baud=Auto".
                                if (strSpeed.IndexOf("Auto") < 0)
                                {
                                    strProtocolName = strProtocolName + ":Baud=" + strSpeed + "000";
                                }         
                                else
                                {
                                    strProtocolName = strProtocolName + ":Baud=" + strSpeed; 
                                }
                            }
                            else 
                            {
                                strProtocolName = strProtocolName + ":Baud=" + strSpeed;
                            }
                            
                        }
                        bProtocolFound = true;
                        break;
                    }
                }

                // The protocol name must exactly match a ProtocolString from the vendor INI. The
                // match is made before any suffix is added.
                if (!bProtocolFound)
                {
                    return ERR_INVALID_PROTOCOL;
                }

                //TR-07128 : To make the connection through connection tool.
                nResult = fp_RP1210ClientConnect(IntPtr.Zero, nDeviceID, strProtocolName, 0, 0, 0);

                return nResult;
            }
            catch
            {
                return ERR_SYSTEM_EXCEPTION_CLIENT_CONNECT;
            }
        }

        //-----------------------------------------------------------------------------------------------
        //        Function Name: I5ClientConnectCmd()
        //        Arguments    : strDeviceDescription-Device description 
        //                       strProtocolName- Proctol string
        //                       nChannel -Device channel
        //                       nIsapplicationPacketizing -Converert abte aggregation 
        //                            0 - convert byte aggregation
        //                            1 - this application will do 
        //        Return       : Error code
        //        Description  : Set up connection with specified device and protocol.
        //                       Parmaters are restrictred dependong on type of OS usually 2, WIN2000 supports 4
        //-----------------------------------------------------------------------------------------------
        public short I5ClientConnect(string strDeviceDescription, string strProtocolName, int nChannel = NULL_INT, int nIsapplicationPacketizing = NULL_INT)
        {
            try
            {
                short nResult = ERR_NO_ERROR;
                short nDeviceID = 0;
                bool bfound = false;
                bool bProtocolFound = false;
                int i = 0;

                //Update private elemntes with vendor specific information
                nResult = (short)UpdateVendorInfo();
                if (nResult != ERR_NO_ERROR)
                    return nResult;

                nResult = (short)I5LoadLibrary();
                // As in ClinetConnect, this method stops here if the DLL or its exports cannot be
                // bound.
                if (nResult != ERR_NO_ERROR)
                    return nResult;

                //check device description is valid
                for (i = 0; i < m_nNumofDeviceID; i++)
                {
                    if (m_cDeviceInfo[i].m_strDeviceDescription == strDeviceDescription)
                    {
                        nDeviceID = m_cDeviceInfo[i].m_nDeviceID;
                        bfound = true;
                        break;
                    }
                }

                // An unknown description stops the connect before the DLL is called.
                if (!bfound)
                {
                    return ERR_INVALID_DEVICE_DESCRIPTION;
                }

                if (strProtocolName == null)
                {
                    // Returning here on null keeps a null name out of the protocol comparison and
                    // the concatenation.
                    return ERR_INVALID_PROTOCOL;
                }

                //Check protocol 
                for (i = 0; i < m_nNumOfProtocol; i++)
                {
                    if (m_cProtocolInfo[i].m_strProtocolName != strProtocolName)
                    {
                        continue;
                    }
                    bProtocolFound = true;
                    if (nChannel == NULL_INT)
                    {
                        break;
                    }
                    if (nChannel > m_cProtocolInfo[i].m_nNumberofChannel)
                    {
                        return ERR_INVALID_CHANNEL;
                    }
                    // Example: "J1939" with channel 2 becomes "J1939:Channel=2". No baud suffix is
                    // added on this path.
                    strProtocolName = strProtocolName + ":Channel=" + nChannel.ToString();
                    break;
                }

                if (!bProtocolFound)
                {
                    return ERR_INVALID_PROTOCOL;
                }

                //TR-07128 : To make the connection through connection tool.
                nResult = fp_RP1210ClientConnect(IntPtr.Zero, nDeviceID, strProtocolName, 0, 0, 0);

                return nResult;
            }
            catch
            {
                return ERR_SYSTEM_EXCEPTION_CLIENT_CONNECT;
            }
        }

        //-----------------------------------------------------------------------------------------------
        //        Function Name: ClientDisconnect()
        //        Arguments    : ClientID - Client ID which is provided at application connected in ClientConnect()
        //        Return       : Error code
        //        Description  : Close the connection with specified device
        //-----------------------------------------------------------------------------------------------
        public short ClinetDisconnect(short nClientID)
        {
            try
            {
                // This parses the INI files and loads the DLL before disconnecting, so the method
                // also works on an instance that never connected.
                short nResult = (short)UpdateVendorInfo();
                if (nResult != ERR_NO_ERROR)
                    return nResult;

                nResult = (short)LoadLibrary();
                if (nResult != ERR_NO_ERROR)
                    return nResult;

                nResult = fp_RP1210ClientDisconnect(nClientID);
                return nResult;
            }
            catch
            {
                return ERR_SYSTEM_EXCEPTION_CLIENT_DISCONNECT;
            }
        }

        //-----------------------------------------------------------------------------------------------
        //        Function Name: GetHWStatus()
        //        Arguments    : ClientID - Client ID which is provided at application connected in ClientConnect()
        //                       BuffHWStaus - 1 byte buffer
        //                       nBlockOnReq - 0 or 1 used to indicate whether this function should wait until the status is available from the H/W device
        //        Return       : Error code
        //        Description  : Returns status of the communication line to the reception device
        //-----------------------------------------------------------------------------------------------
        public short GetHWStatus(short nClientID,ref byte[] BuffHWStaus, int nBlockOnReq = NULL_INT)
        {
            try
            {
                short nResult = (short)UpdateVendorInfo();
                if (nResult != ERR_NO_ERROR)
                    return nResult;

                nResult = (short)LoadLibrary();
                if (nResult != ERR_NO_ERROR)
                    return nResult;

                // BuffHWStaus must not be null, and its length is passed to the DLL as the buffer
                // size. A null array throws and returns ERR_SYSTEM_EXCEPTION_CLIENT_GET_HW_STATUS.
                nResult = fp_RP1210GetHardwareStatus(nClientID, BuffHWStaus, (short)BuffHWStaus.Length ,(short)nBlockOnReq);
                return nResult;
            }
            catch
            {
                return ERR_SYSTEM_EXCEPTION_CLIENT_GET_HW_STATUS;
            }
        }

        //-----------------------------------------------------------------------------------------------
        //        Function Name: I5GetHWStatus()
        //        Arguments    : ClientID - Client ID which is provided at application connected in ClientConnect()
        //                       BuffHWStaus - 1 byte buffer
        //                       nBlockOnReq - 0 or 1 used to indicate whether this function should wait until the status is available from the H/W device
        //        Return       : Error code
        //        Description  : Returns status of the communication line to the reception device
        //-----------------------------------------------------------------------------------------------
        public short I5GetHWStatus(short nClientID, ref byte[] BuffHWStaus, int nBlockOnReq = NULL_INT)
        {
            try
            {
                short nResult = (short)UpdateVendorInfo();
                if (nResult != ERR_NO_ERROR)
                    return nResult;

                nResult = (short)I5LoadLibrary();
                if (nResult != ERR_NO_ERROR)
                    return nResult;

                // Apart from the load path, this is the same as GetHWStatus. Because of that path,
                // the RP1210_ReadVersion binding is the one made if this call loads the DLL.
                nResult = fp_RP1210GetHardwareStatus(nClientID, BuffHWStaus, (short)BuffHWStaus.Length, (short)nBlockOnReq);
                return nResult;
            }
            catch
            {
                return ERR_SYSTEM_EXCEPTION_CLIENT_GET_HW_STATUS;
            }
        }

        //-----------------------------------------------------------------------------------------------
        //        Function Name: SendCommand()
        //        Arguments    : nClientID - Client ID which is provided at application connected in ClientConnect()
        //                       BuffClientCommand - Command information
        //                       nCommandNumber - Command number
        //        Return       : Error code
        //        Description  : The Send Command( ) function transfers commands from an application to the vendor specific DLL.
        //-----------------------------------------------------------------------------------------------
        public short SendCommand(int nCommandNumber,short nClientID ,ref byte[] BuffClientCommand)
        {
            try
            {
                short nResult = ERR_NO_ERROR;
                nResult = (short)UpdateVendorInfo();
                if (nResult != ERR_NO_ERROR)
                    return nResult;

                nResult = (short)LoadLibrary();
                if (nResult != ERR_NO_ERROR)
                    return nResult;

                // A null command buffer is allowed. It is sent to the DLL as a null pointer with
                // size 0.
                if (BuffClientCommand != null)
                {
                    // The size is the array length truncated to a short, so a buffer longer than
                    // 32767 bytes passes a wrong size.
                    nResult = fp_RP1210SendCommand((short)nCommandNumber, nClientID, BuffClientCommand, (short)BuffClientCommand.Length);
                }
                else
                {
                    nResult = fp_RP1210SendCommand((short)nCommandNumber, nClientID, null, (short)ERR_NO_ERROR);
                }

                return nResult;
            }
            catch
            {
                return ERR_SYSTEM_EXCEPTION_SEND_CMD;
            }
        }

        //-----------------------------------------------------------------------------------------------
        //        Function Name: ReadMssage()
        //        Arguments    : nClientID - Client ID which is provided at application connected in ClientConnect()
        //                       BuffMsg - Message infomatation
        //                       nBlockOnRead - 0/1 based on Block on read flag
        //        Return       : Number of bytes read or negative error code
        //        Description  : Reads a message from the reception device
        //-----------------------------------------------------------------------------------------------
        public short ReadMssage(int nClientID,ref byte[] BuffMsg,int nBlockOnRead)
        {
            short nRetVal = 0;
            short nResult = 0;

            try
            {
                // The parse result goes through the same sign rule as the load result below.
                nResult = (short)UpdateVendorInfo();

                if (nResult != ERR_NO_ERROR)
                {
                    // A positive return from this method is a message byte count, so this class's
                    // own error codes are negated before returning them to keep them apart from a
                    // successful read. Example: ERR_VENDOR_INFO_NOT_PRESENT, which is 1282, comes
                    // back as -1282.
                    nRetVal = (short)(MINUS_ONE * nResult);
                    return nRetVal;
                }
            
                nResult = (short)LoadLibrary();

                if (nResult != ERR_NO_ERROR)
                {
                    nRetVal = (short)(MINUS_ONE * nResult);
                    return nRetVal;
                }

                // The length of BuffMsg is passed as the buffer size, so the caller's array
                // decides the largest message the DLL may write. BuffMsg must not be null, because
                // a null array throws here and ends in the catch below.
                nResult = fp_RP1210ReadMessage((short)nClientID, BuffMsg, (short)BuffMsg.Length, (short)nBlockOnRead);

                return nResult;
            }
            catch
            {
                // This has the same sign rule as the error returns above, so an exception during
                // the read returns -1303, never 1303.
                return ERR_SYSTEM_EXCEPTION_READ_MSG_CMD * MINUS_ONE;
            }
        }

        //-----------------------------------------------------------------------------------------------
        //        Function Name: ReadDetailedVersion()
        //        Arguments    : nClientID - Client ID which is provided at application connected in ClientConnect()
        //                       APIVersionInfo - API information
        //                       DLLVersionInfo - DLL info information
        //                       FWVersionInfo - Firmware vsersion info
        //        Return       : Error code
        //        Description  : This function returns detailed version information about the interface API, the Vendor DLL, and the firmware .
        //-----------------------------------------------------------------------------------------------
        public short ReadDetailedVersion(short nClientID, ref byte[] APIVersionInfo, ref byte[] DLLVersionInfo,ref byte[] FWVersionInfo)
        {
            try
            {
                short nResult = 0;
                // This method does not load the DLL itself. It needs an earlier call that went
                // through LoadLibrary(), and without one the delegate is null and the call ends in
                // the catch.
                nResult = fp_RP1210_ReadDetailedVersion(nClientID, APIVersionInfo, DLLVersionInfo, FWVersionInfo);
                return nResult;
            }
            catch
            {
                return ERR_SYSTEM_EXCEPTION_READ_DETAIL_VER_CMD;
            }
        }

        public short ReadVersion(ref byte[] DLLMajorVersion, ref byte[] DLLMinorVersion, ref byte[] APIMajorVersion, ref byte[] APIMinorVersion)
        {
            try
            {
                short nResult = 0;
                // This method does not load the DLL itself either. It needs an earlier call that
                // went through I5LoadLibrary(), because only that path binds this delegate.
                nResult = fp_RP1210_ReadVersion(DLLMajorVersion, DLLMinorVersion, APIMajorVersion, APIMinorVersion);
                return nResult;
            }
            catch
            {
                return ERR_SYSTEM_EXCEPTION_READ_DETAIL_VER_CMD;
            }
        }

        //-----------------------------------------------------------------------------------------------
        //        Function Name: GetDeviceDiscriptionList()
        //        Arguments    : strBuffDeviceDisc - vendor device string list
        //        Return       : Error code
        //        Description  : Get vendor name supported device list
        //-----------------------------------------------------------------------------------------------
        public int GetDeviceDiscriptionList(ref string[] strBuffDeviceDisc)
        {
            try
            {
                int nResult = 0;
                int i = 0;
                // The list is filled only after the INI files parse, and a parse failure returns
                // its code unchanged.
                nResult = UpdateVendorInfo();
                if (nResult != ERR_NO_ERROR)
                    return nResult;

                // The caller's array must have at least as many slots as there are devices. Any
                // extra slots are left as they were.
                if (m_nNumofDeviceID > strBuffDeviceDisc.Length)
                    return ERR_INSUFFICIENT_BUFFER_LENGTH;

                for (i = 0; i < m_nNumofDeviceID; i++)
                    strBuffDeviceDisc[i] = m_cDeviceInfo[i].m_strDeviceDescription;

                return ERR_NO_ERROR;
            }
            catch
            {
                return ERR_SYSTEM_EXCEPTION_GET_DEVICE_DISC;
            }
        }

        //-----------------------------------------------------------------------------------------------
        //        Function Name: GetProtocolList()
        //        Arguments    : strBuffProtocol - vendor protocol list 
        //        Return       : Error code
        //        Description  : Get vendor name supported protocol list
        //-----------------------------------------------------------------------------------------------
        public int GetProtocolList(ref string[] strBuffProtocol)
        {
            try
            {
                int nResult = 0;
                int i = 0;
                nResult = UpdateVendorInfo();
                if (nResult != ERR_NO_ERROR)
                    return nResult;

                // The caller's array must have at least as many slots as there are protocols. Any
                // extra slots are left as they were.
                if (m_nNumOfProtocol > strBuffProtocol.Length)
                    return ERR_INSUFFICIENT_BUFFER_LENGTH;

                for (i = 0; i < m_nNumOfProtocol; i++)
                    strBuffProtocol[i] = m_cProtocolInfo[i].m_strProtocolName;

                return ERR_NO_ERROR;
            }
            catch
            {
                return ERR_SYSTEM_EXCEPTION_GET_PROTOCOL_LIST;
            }
        }

        //-----------------------------------------------------------------------------------------------
        //        Function Name: GetNumberofProtol()
        //        Arguments    : None
        //        Return       : Error code
        //        Description  : return number of protocol supported
        //-----------------------------------------------------------------------------------------------
        public int GetNumberofProtol()
        {
            try
            {
                int nResult = 0;
                nResult = UpdateVendorInfo();
                if (nResult != ERR_NO_ERROR)
                    return nResult;

                // A parse error code and the protocol count come back through the same int.
                return m_nNumOfProtocol;
            }
            catch
            {

                return ERR_SYSTEM_EXCEPTION_GET_NUMBER_OF_PROTOCOL;
            }
        }

        //-----------------------------------------------------------------------------------------------
        //        Function Name: GetNumberofDevice()
        //        Arguments    : None
        //        Return       : Error code
        //        Description  : return number of device supported
        //-----------------------------------------------------------------------------------------------
        public int GetNumberofDevice()
        {
            try
            {
                int nResult = 0;
                nResult = UpdateVendorInfo();
                if (nResult != ERR_NO_ERROR)
                    return nResult;

                // A parse error code and the device count come back through the same int.
                return m_nNumofDeviceID;
            }
            catch
            {
                return ERR_SYSTEM_EXCEPTION_GET_NUMBER_OF_DEVICE;
            }
        }

        //-----------------------------------------------------------------------------------------------
        //        Function Name: GetBaudRateList()
        //        Arguments    : nStrProtocol - protocol information
        //                       strBuffBaudRate - baud rat estring array
        //        Return       : Error code
        //        Description  : get vendor name supported baud rate list
        //-----------------------------------------------------------------------------------------------
        public int GetBaudRateList(string strProtocolName, ref string[] BuffBaudRate)
        {
            try
            {
                int nResult = ERR_NO_ERROR;
                int i = 0;
                bool bFound = false;
                int nProtocolIndex = 0;

                nResult = UpdateVendorInfo();

                if (nResult != ERR_NO_ERROR)
                    return nResult;

                for (i = 0; i < m_nNumOfProtocol; i++)
                {
                    // This is an exact, case-sensitive match against the ProtocolString values
                    // from the vendor INI.
                    if (m_cProtocolInfo[i].m_strProtocolName == strProtocolName)
                    {
                        bFound = true;
                        nProtocolIndex = i;
                        break;
                    }
                }

                if (!bFound)
                {
                    return ERR_INVALID_PROTOCOL;
                }

                // A protocol without a ProtocolSpeed key returns success and leaves the caller's
                // buffer untouched.
                if (m_cProtocolInfo[nProtocolIndex].m_strProtocolSpeedList == null)
                {
                    return ERR_NO_ERROR;
                }

                // The caller's array must hold every speed, or nothing is written.
                if (m_cProtocolInfo[nProtocolIndex].m_strProtocolSpeedList.Length > BuffBaudRate.Length)
                {
                    return ERR_INSUFFICIENT_BUFFER_LENGTH;
                }

                for (i = 0; i < m_cProtocolInfo[nProtocolIndex].m_strProtocolSpeedList.Length; i++)
                {
                    BuffBaudRate[i] = m_cProtocolInfo[nProtocolIndex].m_strProtocolSpeedList[i];
                }

                return ERR_NO_ERROR;
            }
            catch
            {
                return ERR_SYSTEM_EXCEPTION_GET_BAUD_LIST;
            }
        }

        //-----------------------------------------------------------------------------------------------
        //        Function Name: GetNumberofProtcolSpeed()
        //        Arguments    : nStrProtocol - protocol information
        //                       nSpeedCount - baud rate count
        //        Return       : Error code
        //        Description  : receive vendor name supported baud rate count
        //-----------------------------------------------------------------------------------------------
        public int GetNumberofProtcolSpeed(string strProtocolName,ref int nSpeedCount)
        {
            try
            {
                int nResult = ERR_NO_ERROR;
                int i = 0;
                bool bFound = false;
                int nProtocolIndex = 0;

                nResult = UpdateVendorInfo();
                
                if (nResult != ERR_NO_ERROR)
                    return nResult;

                for (i = 0; i < m_nNumOfProtocol; i++)
                {
                    if (m_cProtocolInfo[i].m_strProtocolName == strProtocolName)
                    {
                        bFound = true;
                        nProtocolIndex = i;
                        break;
                    }
                }

                if (!bFound)
                {
                    return ERR_INVALID_PROTOCOL;
                }

                // A null list counts as zero speeds, so the caller can size a buffer before
                // calling GetBaudRateList.
                if (m_cProtocolInfo[nProtocolIndex].m_strProtocolSpeedList == null)
                    nSpeedCount = 0;
                else
                    nSpeedCount = m_cProtocolInfo[nProtocolIndex].m_strProtocolSpeedList.Length;

                return ERR_NO_ERROR;
            }
            catch
            {
                return ERR_SYSTEM_EXCEPTION_GET_NUMBER_OF_PROT_SPEED;
            }
        }

        //-----------------------------------------------------------------------------------------------
        //        Function Name: GetNumberofChannels()
        //        Arguments    : nStrProtocol - protocol information
        //                       nChannelcount - channel number 
        //        Return       : Error code
        //        Description  : receive vendor name supported channel number
        //-----------------------------------------------------------------------------------------------
        public int GetNumberofChannels(string strProtocolName, ref int channel_count)
        {
            try
            {
                int nResult = ERR_NO_ERROR;
                int i = 0;
                bool bFound = false;

                nResult = UpdateVendorInfo();
                
                if (nResult != ERR_NO_ERROR)
                    return nResult;

                for (i = 0; i < m_nNumOfProtocol; i++)
                {
                    if (m_cProtocolInfo[i].m_strProtocolName == strProtocolName)
                    {
                        bFound = true;
                        break;
                    }
                }

                if (!bFound)
                {
                    return ERR_INVALID_PROTOCOL;
                }

                // The loop breaks on the match, so i still holds the index of the matched protocol
                // here.
                channel_count = m_cProtocolInfo[i].m_nNumberofChannel;

                return ERR_NO_ERROR;
            }
            catch
            {
                return ERR_SYSTEM_EXCEPTION_GET_NUMBER_OF_CHANNELS;
            }
        }

        //-----------------------------------------------------------------------------------------------
        //        Function Name: GetDLLPath()
        //        Arguments    : dll_path- vendor dll path
        //        Return       : Error code
        //        Description  : receive vendor dll path
        //-----------------------------------------------------------------------------------------------
        public int GetDLLPath(ref string dll_path)
        {
            // This only checks that the file exists. It does not parse the INI files and does not
            // load the DLL.
            string strFileName = m_strSystemDirPath + @"\" + m_strVendorDll;
            bool bFileExist = false;

            try
            {
                bFileExist = File.Exists(strFileName);
            }
            catch
            {
                return ERR_VENDOR_DLL_NOT_AVAILABLE;
            }

            // dll_path is assigned only when the file exists, and is otherwise left unchanged.
            if (bFileExist)
            {
                dll_path = strFileName;
                return ERR_NO_ERROR;
            }

            return ERR_VENDOR_DLL_NOT_AVAILABLE;
        } 

        //-----------------------------------------------------------------------------------------------
        //        Function Name: GetLastErrorString()
        //        Arguments    : ErrorCode - Error Code
        //        Return       : Error message information
        //        Description  : get error string mapped with error code
        //-----------------------------------------------------------------------------------------------
        public string GetLastErrorString(int ErrorCode)
        {
            string strErrString=string.Empty ;
            switch (ErrorCode)
            {
                case ERR_SYSTEM_EXCEPTION_PARSE_RP1210INI:
                    strErrString = "System Exception occurs in ParseRP1210BINI function";
                    break;
                case ERR_RP1210_INI_FILE_NOT_AVAILABLE:
                    strErrString = RP1210ININAME + " file is missing from WINDOW directory.\nInstruction : REINSTALL Inline6 Driver";
                    break;
                case ERR_VENDOR_INFO_NOT_PRESENT:
                    // This strips ".ini" using INI_EXTENSION_LENGTH, which is 4. Example:
                    // "ABC.ini" becomes "ABC".
                    strErrString = "RP121032.INI does not have " + m_strINIFileName.Remove(m_strINIFileName.IndexOf("."), INI_EXTENSION_LENGTH) + " entry.\nInstruction : REINSTALL Inline6 Driver";
                    break;
                case ERR_SYSTEM_EXCEPTION_PARSE_VENDOR_INI:
                    strErrString = "System Exception occurs in ParseVendorINI function";
                    break;
                case ERR_VENDOR_INI_NOT_AVAILABLE:
                    strErrString = m_strINIFileName + " file is missing from WINDOW directory.\nInstruction : REINSTALL Inline6 Driver";
                    break;
                case ERR_VENDOR_DLL_NOT_AVAILABLE:
                    strErrString = m_strVendorDll + " is missing from SYSTEM directory.\nInstruction : REINSTALL Inline6 Driver";
                    break;
                case ERR_SYSTEM_EXCEPTION_RESOLVE_API_ADDRESS:
                    strErrString = "System Exception occurs in ResolveAPIAddress function";
                    break;
                case ERR_FAILED_TO_GET_PROC_ADDRESS:
                    strErrString = m_strVendorDll + " is corrupted";
                    break;
                case ERR_PROTOCLID_INFO_NOT_AVAILABLE:
                    strErrString = m_strINIFileName + " file is Corrupt. \nIt does not have protocol ID Information";
                    break;
                case ERR_PROTOCOL_STRING_NOT_AVAILABLE:
                    strErrString = m_strINIFileName + " file is Corrupt. \nIt does not have protocol string Information";
                    break;
                case ERR_INVALID_PROTOCOL:
                    strErrString = "Protocol not supported";
                    break;
                case ERR_DEVICEID_INFO_NOT_AVAILABLE:
                    strErrString = m_strINIFileName + " file is Corrupt. \nIt does not have Device ID Information";
                    break;
                case ERR_DEVICE_DESCRIPTION_NOT_AVAILABLE:
                    strErrString = m_strINIFileName + " file is Corrupt. \nIt does not have device description Information";
                    break;
                case ERR_INVALID_DEVICE_DESCRIPTION:
                    strErrString = "Connect Cmd : Device description is invalid ";
                    break;
                case ERR_FAILED_TO_LOAD_DLL:
                    strErrString = "Application failed to load DLL";
                    break;
                case ERR_INVALID_PROTOCOL_SPEED:
                    strErrString = "Connect Cmd : Invalid baud rate";
                    break;
                case ERR_INVALID_CHANNEL:
                    strErrString = "Connect Cmd : Invalid channel";
                    break;
                case ERR_SYSTEM_EXCEPTION_CLIENT_CONNECT:
                    strErrString = "System Exception occurs in ClientConnectCmd function";
                    break;
                case ERR_SYSTEM_EXCEPTION_CLIENT_DISCONNECT:
                    strErrString = "System Exception occurs in ClientDisconnectCmd function";
                    break;
                case ERR_SYSTEM_EXCEPTION_CLIENT_GET_HW_STATUS:
                    strErrString = "System Exception occurs in GetHWStatus function";
                    break;
                case ERR_SYSTEM_EXCEPTION_SEND_CMD:
                    strErrString = "System Exception occurs in SendCommand function";
                    break;
                case ERR_SYSTEM_EXCEPTION_READ_MSG_CMD:
                    strErrString = "System Exception occurs in ReadMssage function";
                    break;
                case ERR_SYSTEM_EXCEPTION_GET_NUMBER_OF_PROTOCOL:
                    strErrString = "System Exception occurs in GetNumberofProtol function";
                    break;
                case ERR_SYSTEM_EXCEPTION_GET_DEVICE_DISC:
                    strErrString = "System Exception occurs in GetDeviceDiscriptionList function";
                    break;
                case ERR_SYSTEM_EXCEPTION_GET_PROTOCOL_LIST:
                    strErrString = "System Exception occurs in GetProtocolList function";
                    break;
                case ERR_SYSTEM_EXCEPTION_GET_NUMBER_OF_DEVICE:
                    strErrString = "System Exception occurs in GetNumberofDevice function";
                    break;
                case ERR_SYSTEM_EXCEPTION_GET_BAUD_LIST:
                    strErrString = "System Exception occurs in GetBaudRateList function";
                    break;
                case ERR_SYSTEM_EXCEPTION_GET_NUMBER_OF_CHANNELS:
                    strErrString = "System Exception occurs in GetNumberofChannels function";
                    break;
                case ERR_SYSTEM_EXCEPTION_GET_NUMBER_OF_PROT_SPEED:
                    strErrString = "System Exception occur in GetNumberOfProtocolSpeed function";
                    break;
                case ERR_INSUFFICIENT_BUFFER_LENGTH:
                    strErrString = "Insufficient Buffer Length";
                    break;
                // Codes this class does not define, including vendor DLL return values and
                // ERR_NO_ERROR, all map to this generic text.
                default:
                    strErrString = "Unable to complete Operation";
                    break;
            }

            return strErrString;
        }
    }
}

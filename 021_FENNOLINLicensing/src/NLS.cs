using System;
using System.Text;
using System.IO;
using System.Net;
using System.Net.Sockets;
using RestSharp;
using Newtonsoft.Json;
using System.Linq;
using System.Net.NetworkInformation;
using System.Management;
using log4net.Repository;
using log4net.Config;
using System.Reflection;

namespace FENNOLIN.Licensing
{
    /// <summary>
    ///   <para>
    /// The NLS (Network Licensing System) class provides methods to facilitate the activation and management of licensed software products.</para>
    /// </summary>            

    /// <summary>
    ///   <para>
    /// Before using the NLS class, you must supply your Customer and Product Number.  You can do this as follows with the nCustomerID and nProductID properties.</para>
    /// <code>
    /// oNLS.nCustomerID = 50
    /// oNLS.nProductID = 200
    ///</code>
    /// </summary>   

    /// <summary>
    ///   <para>
    /// When your Product is first installed on the developer's computer, the Product must be initialized as follows:</para>
    ///  <code>
    ///  oReturnValue = oNLS.nInitializeMedia("a")
    ///  </code>
    ///</summary>   

    /// <summary>
    ///   <para>
    /// The Product must then be installed as follows using the InstallFromMedia method.</para>
    ///  <code>
    ///  oReturnValue = oNLS.nInstallFromMedia("A")
    ///  </code>
    ///</summary>   

    /// <summary>
    ///   <para>
    /// Your Product should check it's authorization each time it starts running.  The optimum procedure is to run the ValidateDLL method followed by the CheckLicense method.  This is done with the CheckAuthorization method.</para>
    ///  <code>
    ///  public void DisplayMessage()
    ///  	{
    ///  	string[] Result = new string[2]
    ///  	NLS Internet_Check = new NLS()
    ///  	Result = Internet_Check.CheckAuthorization()
    ///  	if (Result[0] == NLS.CPROT_RETURN_TRUE)
    ///  		{
    ///  		MessageBox.Show(Result[1]);
    ///  		}
    ///  	else
    ///  		{
    ///  		MessageBox.Show("Test failed because " + Result[1]);
    ///  		Application.Exit();
    ///  		}
    ///  	}
    ///</code>
    ///</summary>   

    /// <summary>
    ///   <para>
    /// You may also run a direct validation test with the ValidateDLL method.</para>
    ///  <code>
    ///  Dim oReturnValue as Integer
    ///  Try
    ///     oReturnValue = oNLS.nValidateDLL()
    ///  Catch ex as Exception
    ///     MessageBox.Show(ex.Message)
    ///     Me.Close()
    ///     return
    ///  End Try
    ///</code>
    ///</summary>   

    /// <summary>
    ///   <para>
    /// You may also run a direct authorization test with the CheckLicense method.</para>
    ///  <code>
    ///  Dim oReturnValue as Integer
    ///  Try
    ///     oReturnValue = oNLS.nCheckLicense()
    ///  Catch ex as Exception
    ///     MessageBox.Show(ex.Message)
    ///     Me.Close()
    ///     return
    ///  End Try
    ///  </code>
    ///   <para>
    /// After calling nCheckLicense the property nReturnValue will be set.  You can test this value for the authorization condition.</para>
    ///</summary>  

    /// <summary>
    ///   <para>
    /// To demonstrate the "Demo" feature, you may use the StartDemo method.  For instance, you could put the following code at the top of your main procedure or form load procedure.</para>
    ///  <code>
    ///  Dim oReturnValue as Integer
    ///  oReturnValue = oNLS.nStartDemo("Demo")	
    ///  </code>
    ///</summary>               
    public class NLS
    {     	  
        //Region "Class Constants"

        /// <summary>
        /// The CPROT_OK constant indicates the api completed without errors.
        /// </summary>          
        public const short CPROT_OK = 0;

        /// <summary>
        /// The CPROT_PRODUCT_AUTHORIZED constant indicates the license has the Product authorized.
        /// </summary>          
        public const short CPROT_PRODUCT_AUTHORIZED = 10000;

        /// <summary>
        /// The CPROT_MISSING_PARM constant indicates a required parameter is missing.
        /// </summary>          
        public const short CPROT_MISSING_PARM = -1;

        /// <summary>
        /// The CPROT_BAD_PARM constant indicates a bad parameter.
        /// </summary>          
        public const short CPROT_BAD_PARM = -2;

        /// <summary>
        /// The CPROT_BAD_UNLOCK_CODE constant indicates the unlock code is not valid.
        /// </summary>          
        public const short CPROT_BAD_UNLOCK_CODE = -3;

        /// <summary>
        /// The CPROT_PRODUCT_NOT_AUTHORIZED constant indicates the license does not have the Product authorized.
        /// </summary>          
        public const short CPROT_PRODUCT_NOT_AUTHORIZED = -4;

        /// <summary>
        /// The CPROT_DEMO_EXPIRED constant indicates the demo period has expired.
        /// </summary>          
        public const short CPROT_DEMO_EXPIRED = -5;

        /// <summary>
        /// The CPROT_EVAL_USES_EXPIRED constant indicates the evalation uses have expired.
        /// </summary>          
        public const short CPROT_EVAL_USES_EXPIRED = -6;

        /// <summary>
        /// The CPROT_LEASE_EXPIRED constant indicates the lease period has expired.
        /// </summary>          
        public const short CPROT_LEASE_EXPIRED = -7;

        /// <summary>
        /// The CPROT_USES_EXHAUSTED constant indicates all uses have been exhausted.
        /// </summary>          
        public const short CPROT_USES_EXHAUSTED = -8;

        /// <summary>
        /// The CPROT_OPEN_DRIVE_FAILURE constant indicates API is unable to open OS drive.
        /// </summary>          
        public const short CPROT_OPEN_DRIVE_FAILURE = -9;

        /// <summary>
        /// The CPROT_CANNOT_FIND_HARD_DRIVE constant indicates no hard drive in computer.
        /// </summary>          
        public const short CPROT_CANNOT_FIND_HARD_DRIVE = -10;

        /// <summary>
        /// The CPROT_SERVICE_INSTALL_FAILED constant indicates a problem installing NLSSVC.
        /// </summary>          
        public const short CPROT_SERVICE_INSTALL_FAILED = -11;

        /// <summary>
        /// The CPROT_SERVICE_FAILURE constant indicates a problem with service.
        /// </summary>          
        public const short CPROT_SERVICE_FAILURE = -12;

        /// <summary>
        /// The CPROT_HARDDRIVE_READ_FAILURE constant indicates unable to read hard drive.
        /// </summary>          
        public const short CPROT_HARDDRIVE_READ_FAILURE = -13;

        /// <summary>
        /// The CPROT_HARDDRIVE_WRITE_FAILURE constant indicates unable to write hard drive.
        /// </summary>          
        public const short CPROT_HARDDRIVE_WRITE_FAILURE = -14;

        /// <summary>
        /// The CPROT_NO_ROOM_FOR_ENTRY constant indicates problem setting up license key.
        /// </summary>          
        public const short CPROT_NO_ROOM_FOR_ENTRY = -15;

        /// <summary>
        /// The CPROT_FIND_ENTRY_FAILURE constant indicates problem accessing license key.
        /// </summary>          
        public const short CPROT_FIND_ENTRY_FAILURE = -16;

        /// <summary>
        /// The CPROT_INTERNET_DLL_NOT_PRESENT constant indicates Internet.dll missing.
        /// </summary>          
        public const short CPROT_INTERNET_DLL_NOT_PRESENT = -17;

        /// <summary>
        /// The CPROT_CANNOT_LOAD_INTERNET_DLL constant indicates unable to load Internet.dll.
        /// </summary>          
        public const short CPROT_CANNOT_LOAD_INTERNET_DLL = -18;

        /// <summary>
        /// The CPROT_ERROR_GETTING_UNLOCKING_CODE constant indicates an error ocured getting an unlocking code.
        /// </summary>          
        public const short CPROT_ERROR_GETTING_UNLOCKING_CODE = -19;

        /// <summary>
        /// The CPROT_INVALID_LICENSE_NUMBER constant indicates the license number is bad.
        /// </summary>          
        public const short CPROT_INVALID_LICENSE_NUMBER = -20;

        /// <summary>
        /// The CPROT_INVALID_INSTALLATION_ID constant indicates the Installation ID is bad.
        /// </summary>          
        public const short CPROT_INVALID_INSTALLATION_ID = -21;

        /// <summary>
        /// The CPROT_WRONG_LICENSE_NUMBER constant indicates the license number is wrong.
        /// </summary>          
        public const short CPROT_WRONG_LICENSE_NUMBER = -22;

        /// <summary>
        /// The CPROT_LICENSE_NUMBER_ALREADY_USED constant indicates the license number has already been used.
        /// </summary>          
        public const short CPROT_LICENSE_NUMBER_ALREADY_USED = -23;

        /// <summary>
        /// The CPROT_CANNOT_ACCESS_WEB_SITE constant indicates problem with web site, or you are behind a firewall or proxy that is preventing contact with web site.
        /// </summary>          
        public const short CPROT_CANNOT_ACCESS_WEB_SITE = -24;

        /// <summary>
        /// The CPROT_CONCURRENT_USERS_EXCEEDED constant indicates maximum concurrent users has been exceeded.
        /// </summary>          
        public const short CPROT_CONCURRENT_USERS_EXCEEDED = -25;

        /// <summary>
        /// The CPROT_UNABLE_TO_READ_FROM_MEDIA constant indicates unable to read data from a media.
        /// </summary>          
        public const short CPROT_UNABLE_TO_READ_FROM_MEDIA = -26;

        /// <summary>
        /// The CPROT_UNABLE_TO_WRITE_TO_MEDIA constant indicates unable to write data to a media.
        /// </summary>          
        public const short CPROT_UNABLE_TO_WRITE_TO_MEDIA = -27;

        /// <summary>
        /// The CPROT_INVALID_MEDIA_DATA constant indicates invalid data on the media.
        /// </summary>          
        public const short CPROT_INVALID_MEDIA_DATA = -28;

        /// <summary>
        /// The CPROT_LICENSE_ALREADY_INSTALLED constant indicates the license is already installed.
        /// </summary>          
        public const short CPROT_LICENSE_ALREADY_INSTALLED = -29;

        /// <summary>
        /// The CPROT_UNKNOWN_ERROR constant indicates an unknown internal error.
        /// </summary>          
        public const short CPROT_UNKNOWN_ERROR = -30;

        /// <summary>
        /// The CPROT_INAPPROPRIATE_FUNCTION_CALL constant indicates an inappropriate function was called.
        /// </summary>          
        public const short CPROT_INAPPROPRIATE_FUNCTION_CALL = -31;

        /// <summary>
        /// The CPROT_LICENSE_ALREADY_RETURNED constant indicates the license was already returned.
        /// </summary>          
        public const short CPROT_LICENSE_ALREADY_RETURNED = -32;

        /// <summary>
        /// The CPROT_DLL_NOT_CUSTOMIZED constant indicates the publisher has not customized the DLL.
        /// </summary>          
        public const short CPROT_DLL_NOT_CUSTOMIZED = -33;

        /// <summary>
        /// The CPROT_UNDEFINED_LICENSE_CONDITION constant indicates an undefined license condition has been encountered.
        /// </summary>          
        public const short CPROT_UNDEFINED_LICENSE_CONDITION = -34;

        /// <summary>
        /// The CPROT_SUBTRACTION_AMOUNT_GREATER_THAN_USES constant indicates the license owns less uses than the amount to subtract.
        /// </summary>          
        public const short CPROT_SUBTRACTION_AMOUNT_GREATER_THAN_USES = -35;

        /// <summary>
        /// The CPROT_USER_IS_CHANGING_DATE constant indicates the computer may have been periodized.
        /// </summary>          
        public const short CPROT_USER_IS_CHANGING_DATE = -36;

        /// <summary>
        /// The CPROT_NO_DRIVE_PRESENT constant indicates no drive is present.
        /// </summary>          
        public const short CPROT_NO_DRIVE_PRESENT = -37;

        /// <summary>
        /// The CPROT_NOT_INITIALIZED constant indicates the dll has not been initialized.
        /// </summary>          
        public const short CPROT_NOT_INITIALIZED = -38;

        /// <summary>
        /// The CPROT_DLLNT_MISSING constant indicates that the file "DLLNT.dll" is missing.
        /// </summary>          
        public const short CPROT_DLLNT_MISSING = -39;

        /// <summary>
        /// The CPROT_DLL9X_MISSING constant indicates that the file "DLL9X.dll" is missing.
        /// </summary>          
        public const short CPROT_DLL9X_MISSING = -40;

        /// <summary>
        /// The CPROT_USBDLL9X_MISSING constant indicates that the file "USBDLL9X.dll" is missing.
        /// </summary>          
        public const short CPROT_USBDLL9X_MISSING = -41;

        /// <summary>
        /// The CPROT_ASTDLL_MISSING constant indicates that the file "ASTDLL.dll" is missing.
        /// </summary>          
        public const short CPROT_ASTDLL_MISSING = -53;

        /// <summary>
        /// The CPROT_ASTDLL_VERSION_NOT_CURRENT constant indicates that the file "ASTDLL.dll" is the wrong version.
        /// </summary>          
        public const short CPROT_ASTDLL_VERSION_NOT_CURRENT = -54;

        /// <summary>
        /// The CPROT_WRITE_DOES_NOT_VERIFY constant indicates that the media is bad.
        /// </summary>          
        public const short CPROT_WRITE_DOES_NOT_VERIFY = -55;

        /// <summary>
        /// The CPROT_UNABLE_VERIFY_WRITE constant indicates that we cannot verify media.
        /// </summary>          
        public const short CPROT_UNABLE_VERIFY_WRITE = -56;

        /// <summary>
        /// The CPROT_FUNCTION_NOT_ALLOWED constant indicates the function is not allowed.
        /// </summary>          
        public const short CPROT_FUNCTION_NOT_ALLOWED = -59;

        /// <summary>
        /// The CPROT_SERVICE_MISSING constant indicates that ASTSRV.exe is missing.
        /// </summary>          
        public const short CPROT_SERVICE_MISSING = -63;

        /// <summary>
        /// The CPROT_ERROR_GETTING_DISK_SPECIFICATIONS constant indicates a problem in low-level access.
        /// </summary>          
        public const short CPROT_ERROR_GETTING_DISK_SPECIFICATIONS = -64;

        /// <summary>
        /// The CPROT_SERVICE_VERSION_NOT_CURRENT constant indicates that the file "ASTSRV.exe" is the wrong version.
        /// </summary>          
        public const short CPROT_SERVICE_VERSION_NOT_CURRENT = -65;

        /// <summary>
        /// The CPROT_CANNOT_CONNECT_TO_INTERNET constant indicates you have a proxy server, and you need to set the port in the Proxy Settings box.
        /// </summary>          
        public const short CPROT_CANNOT_CONNECT_TO_INTERNET = -68;

        /// <summary>
        /// The CPROT_LICENSE_NUMBER_NOT_AUTHORIZED constant indicates the license number is not authorized on this computer.
        /// </summary>          
        public const short CPROT_LICENSE_NUMBER_NOT_AUTHORIZED = -69;

        /// <summary>
        /// The CPROT_ERROR_GETTING_REMOVAL_CODE constant indicates an error getting a removal code.
        /// </summary>          
        public const short CPROT_ERROR_GETTING_REMOVAL_CODE = -70;

        /// <summary>
        /// The CPROT_VMWARE_ENVIRONMENT constant indicates that the computer is in a VMware virtual machine.
        /// </summary>          
        public const short CPROT_VMWARE_ENVIRONMENT = -71;

        /// <summary>
        /// The CPROT_VPC_ENVIRONMENT constant indicates that the computer is in a Microsoft VPC virtual machine.
        /// </summary>          
        public const short CPROT_VPC_ENVIRONMENT = -72;

        /// <summary>
        /// The CPROT_CUSTOMER_REGISTRATION_REQUIRED constant indicates the customer registration is required.
        /// </summary>          
        public const short CPROT_CUSTOMER_REGISTRATION_REQUIRED = -73;

        /// <summary>
        /// The CPROT_PROBLEM_WITH_INTERNET_CONNECTION constant indicates an Internet library function failed.
        /// </summary>          
        public const short CPROT_PROBLEM_WITH_INTERNET_CONNECTION = -74;

        /// <summary>
        /// The CPROT_CANNOT_CONNECT_TO_WEB_SITE constant indicates problem connecting with web site.
        /// </summary>          
        public const short CPROT_CANNOT_CONNECT_TO_WEB_SITE = -75;

        /// <summary>
        /// The CPROT_SOCKET_ERROR_1 constant indicates there was a problem in creating the socket, or the DNS query responded unexpectedly.
        /// </summary>          
        public const short CPROT_SOCKET_ERROR_1 = -76;

        /// <summary>
        /// The CPROT_SOCKET_ERROR_2 constant indicates there was a problem in that the send of request failed.
        /// </summary>          
        public const short CPROT_SOCKET_ERROR_2 = -77;

        /// <summary>
        /// The CPROT_CANNOT_SEND_DATA constant indicates your proxy or firewall is blocking SOCKETS.
        /// </summary>          
        public const short CPROT_CANNOT_SEND_DATA = -78;

        /// <summary>
        /// The CPROT_CANNOT_RECEIVE_DATA constant indicates the connect to web site failed while trying to receive data from server.
        /// </summary>          
        public const short CPROT_CANNOT_RECEIVE_DATA = -79;

        /// <summary>
        /// The CPROT_LICENSE_READ_FAILURE constant indicates the license could not be read.
        /// </summary>          
        public const short CPROT_LICENSE_READ_FAILURE = -80;

        /// <summary>
        /// The CPROT_LICENSE_WRITE_FAILURE constant indicates the license could not be written.
        /// </summary>          
        public const short CPROT_LICENSE_WRITE_FAILURE = -81;

        /// <summary>
        /// The CPROT_MEDIA_INITIALIZED_ON_DRIVE_A constant indicates the media is initialized for removable drive A.
        /// </summary>          
        public const short CPROT_MEDIA_INITIALIZED_ON_DRIVE_A = -82;

        /// <summary>
        /// The CPROT_NO_INTERNAL_HARD_DRIVES_FOUND constant indicates no hard drives were found.
        /// </summary>          
        public const short CPROT_NO_INTERNAL_HARD_DRIVES_FOUND = -83;

        /// <summary>
        /// The CPROT_WRONG_COMPUTER constant indicates unable to read desired model or serial number.
        /// </summary>          
        public const short CPROT_WRONG_COMPUTER = -84;

        /// <summary>
        /// The CPROT_DLLNT_VERSION_NOT_CURRENT constant indicates the DLLNT.dll is not the current version.
        /// </summary>          
        public const short CPROT_DLLNT_VERSION_NOT_CURRENT = -85;

        /// <summary>
        /// The CPROT_TABLE_ERROR constant indicates possible attempted security bypass.
        /// </summary>          
        public const short CPROT_TABLE_ERROR = -86;

        /// <summary>
        /// The CPROT_WIN98_OR_ME constant indicates the computer is not running Win XP.
        /// </summary>          
        public const short CPROT_WIN98_OR_ME = -87;

        /// <summary>
        /// The CPROT_DEMO_TIME_EXPIRED constant indicates the demonstration time limit has expired.
        /// </summary>          
        public const short CPROT_DEMO_TIME_EXPIRED = -88;

        /// <summary>
        /// The CPROT_USER_CHANGING_TIME constant indicates the computer time is illogical.
        /// </summary>          
        public const short CPROT_USER_CHANGING_TIME = -89;

        /// <summary>
        /// The CPROT_RETURNED_DATA_ERROR constant indicates the data stream was corrupted during transmission.
        /// </summary>          
        public const short CPROT_RETURNED_DATA_ERROR = -98;

        /// <summary>
        /// The CPROT_COMPUTER_IS_BACKDATED constant indicates the computer may have been backdated.
        /// </summary>          
        public const short CPROT_COMPUTER_IS_BACKDATED = -99;

        /// <summary>
        /// The CPROT_INTERNET_CONNECTION_REQUIRED constant indicates the connection needs to be evaluated periodically.
        /// </summary>          
        public const short CPROT_INTERNET_CONNECTION_REQUIRED = -100;

        /// <summary>
        /// The CPROT_LICENSE_ACTIVATED_ON_DIFFERENT_COMPUTER constant indicates the license was already activated on a different computer.
        /// </summary>          
        public const short CPROT_LICENSE_ACTIVATED_ON_DIFFERENT_COMPUTER = -101;

        /// <summary>
        /// The CPROT_UNLOCK_KEY_NOT_ALLOWED constant indicates the software publisher has not enabled the use of unlocking keys.  You must enter your license number the first time you activate or reactivate your software.
        /// </summary>          
        public const short CPROT_UNLOCK_KEY_NOT_ALLOWED = -102;

        /// <summary>
        /// The CPROT_MOVING_LICENSE_NOT_PERMITTED constant indicates the license cannot be moved with a flash drive.
        /// </summary>          
        public const short CPROT_MOVING_LICENSE_NOT_PERMITTED = -103;

        /// <summary>
        /// The CPROT_DRIVE_DOES_NOT_READ_RELIABLY constant indicates the drive does not read reliably.
        /// </summary>          
        public const short CPROT_DRIVE_DOES_NOT_READ_RELIABLY = -107;

        /// <summary>
        /// The CPROT_INSUFFICIENT_PERMISSIONS constant indicates there are insufficient NTFS permissions to access this file.
        /// </summary>          
        public const short CPROT_INSUFFICIENT_PERMISSIONS = -108;

        /// <summary>
        /// The CPROT_RAM_FAILURE constant indicates RAM failure.
        /// </summary>          
        public const short CPROT_RAM_FAILURE = -109;

        /// <summary>
        /// The CPROT_REGISTER_TRIAL_ERROR constant indicates there was a problem registering a trial.
        /// </summary>          
        public const short CPROT_REGISTER_TRIAL_ERROR = -110;

        /// <summary>
        /// The CPROT_TM_ERROR constant indicates the license file is corrupt.
        /// </summary>          
        public const short CPROT_TM_ERROR = -111;

        /// <summary>
        /// The CPROT_CHECK_REGISTRATION_ERROR constant indicates that server error occurs in checking registration.
        /// </summary>          
        public const short CPROT_CHECK_REGISTRATION_ERROR = -112;

        /// <summary>
        /// The CPROT_TRANSMISSION_ERROR constant indicates the data stream was corrupted during transmission.
        /// </summary>          
        public const short CPROT_TRANSMISSION_ERROR = -113;

        /// <summary>
        /// The CPROT_LICENSE_TABLE_ALTERED1 constant indicates the license table has been altered 1.
        /// </summary>          
        public const short CPROT_LICENSE_TABLE_ALTERED1 = -114;

        /// <summary>
        /// The CPROT_LICENSE_TABLE_ALTERED2 constant indicates the license table has been altered 2.
        /// </summary>          
        public const short CPROT_LICENSE_TABLE_ALTERED2 = -115;

        /// <summary>
        /// The CPROT_LICENSE_TABLE_ALTERED3 constant indicates the license table has been altered 3.
        /// </summary>          
        public const short CPROT_LICENSE_TABLE_ALTERED3 = -116;

        /// <summary>
        /// The CPROT_LICENSE_MUST_BE_REACTIVATED constant indicates the license that was activated has been reset.
        /// </summary>          
        public const short CPROT_LICENSE_MUST_BE_REACTIVATED = -117;

        /// <summary>
        /// The CPROT_NEVER_AUTHORIZED constant indicates the product has not been authorized.
        /// </summary>          
        public const short CPROT_NEVER_AUTHORIZED = 0;

        /// <summary>
        /// The CPROT_NOT_AUTHORIZED constant indicates not authorized.
        /// </summary>          
        public const short CPROT_NOT_AUTHORIZED = 1;

        /// <summary>
        /// The CPROT_UNLIMITED_USAGE constant indicates unlimited usage.
        /// </summary>          
        public const short CPROT_UNLIMITED_USAGE = 2;

        /// <summary>
        /// The CPROT_LEASE_PERIOD_LIMITED constant indicates lease period limited.
        /// </summary>          
        public const short CPROT_LEASE_PERIOD_LIMITED = 3;

        /// <summary>
        /// The CPROT_AUTHORIZED_USES_LIMITED constant indicates authorized uses limited.
        /// </summary>          
        public const short CPROT_AUTHORIZED_USES_LIMITED = 4;

        /// <summary>
        /// The CPROT_DEMO_DAYS_LIMITED constant indicates evaluation days limited.
        /// </summary>          
        public const short CPROT_DEMO_DAYS_LIMITED = 5;

        /// <summary>
        /// The CPROT_DEMO_USES_LIMITED constant indicates evaluation uses limited.
        /// </summary>          
        public const short CPROT_DEMO_USES_LIMITED = 6;

        /// <summary>
        /// The CPROT_DEMO_USES_DAYS_LIMITED constant indicates evaluation days and uses limited.
        /// </summary>          
        public const short CPROT_DEMO_USES_DAYS_LIMITED = 7;

        /// <summary>
        /// The CPROT_LIMITED_NETWORK_LICENSES constant indicates network concurrent user license.
        /// </summary>          
        public const short CPROT_LIMITED_NETWORK_LICENSES = 8;

        /// <summary>
        /// The CPROT_DEMO_DAYS_EXPIRED constant indicates evaluation days expired.
        /// </summary>          
        public const short CPROT_DEMO_DAYS_EXPIRED = 9;

        /// <summary>
        /// The CPROT_DEMO_USES_EXPIRED constant indicates evaluation uses expired.
        /// </summary>          
        public const short CPROT_DEMO_USES_EXPIRED = 10;

        /// <summary>
        /// The CPROT_LEASE_PERIOD_EXPIRED constant indicates lease period expired.
        /// </summary>          
        public const short CPROT_LEASE_PERIOD_EXPIRED = 11;

        /// <summary>
        /// The CPROT_AUTHORIZED_USES_EXPIRED constant indicates authorized uses expired.
        /// </summary>          
        public const short CPROT_AUTHORIZED_USES_EXPIRED = 12;

        /// <summary>
        /// The CPROT_LEASE_USES_LIMITED constant indicates lease period or uses limited.
        /// </summary>          
        public const short CPROT_LEASE_USES_LIMITED = 13;

        /// <summary>
        /// The CPROT_LEASE_OR_USES_RETURNED_TO_SERVER constant indicates lease period or uses were returned to server.
        /// </summary>          
        public const short CPROT_LEASE_OR_USES_RETURNED_TO_SERVER = 14;

        /// <summary>
        /// The CPROT_DEMO_MINUTES_LIMITED constant indicates evaluation minutes limited.
        /// </summary>          
        public const short CPROT_DEMO_MINUTES_LIMITED = 15;

        /// <summary>
        /// The CPROT_DEMO_MINUTES_IN_USE constant indicates evaluation minutes in use.
        /// </summary>          
        public const short CPROT_DEMO_MINUTES_IN_USE = 16;

        /// <summary>
        /// The CPROT_DEMO_MINUTES_EXPIRED constant indicates evaluation minutes expired.
        /// </summary>          
        public const short CPROT_DEMO_MINUTES_EXPIRED = 17;

        /// <summary>
        /// The CPROT_LICENSE_REMOVED constant indicates that the product has been removed from this installation.
        /// </summary>          
        public const short CPROT_LICENSE_REMOVED = 20;

        /// <summary>
        /// The CPROT_RETURN_TRUE constant indicates the result was successful.
        /// </summary>          
        public const string CPROT_RETURN_TRUE = "SUCCESS";

        /// <summary>
        /// The CPROT_RETURN_FALSE constant indicates the result was unsuccessful.
        /// </summary>          
        public const string CPROT_RETURN_FALSE = "FAIL";

        public const string PROXYFILE = "ProxySettings.txt";

        public const string LICENSEFILE = "License.txt";

        //End Region



        //Region "Module Variables"

        private static int mCustomerID = 2750;
        private static int mProductID = 100;

        /// <summary>
        /// All state is held in static fields shared by every instance and every thread. Instance
        /// properties read and write these same fields.
        /// </summary>
        private static int mConstantX = 0;
        private static int mConstantY = 0;
        private static int mConstantZ = 0;

        private static int mParmValue = 0;
        private static int mOffset = 0;

        private static int mReturnValue = 0;

        private static string mLicenseNumber = "";
        private static string mComputerID = "";
        private static string mInstallationID = "";
        private static string mVersion = "";

        /// <summary>
        /// The value is captured once, when the type is first loaded. Later changes to the current
        /// directory are not reflected in it.
        /// </summary>
        public static string mApplicationPath = Environment.CurrentDirectory;

        private static string mLicenseStatus = "None";

        private static string mProxyPort = "";
        private static int mPortNumber = 0;
        private static string mProxyUsername = "";
        private static string mProxyPassword = "";

        private static string mHostName = System.Configuration.ConfigurationManager.AppSettings["NLSHostName"] ?? "localhost";

        private static int mLicensePeriod;

        private static string mPeriodType;

        private static DateTime mExpiryDate;

        #region filechck.dll




        [System.Runtime.InteropServices.DllImport("filechck.dll")]
        public static extern int AuditLicense(ref long returnValue);


        [System.Runtime.InteropServices.DllImport("filechck.dll")]
        public static extern int CheckFlags(ref long parmModuleNumber);


        [System.Runtime.InteropServices.DllImport("filechck.dll")]
        public static extern int CheckLicense(ref long parmReturnValue);


        [System.Runtime.InteropServices.DllImport("filechck.dll")]
        public static extern int DisplayInstallationID(StringBuilder parmInstallationID);


        [System.Runtime.InteropServices.DllImport("filechck.dll")]
        public static extern int DisplayVersion();


        [System.Runtime.InteropServices.DllImport("filechck.dll")]
        public static extern int EndDemo();


        [System.Runtime.InteropServices.DllImport("filechck.dll")]
        public static extern int EnterAuthenticationInformation(StringBuilder parmProxyUsername, StringBuilder parmProxyPassword);


        [System.Runtime.InteropServices.DllImport("filechck.dll")]
        public static extern int ExportLicense(string parmLicenseCode, StringBuilder parmReturnCode);


        [System.Runtime.InteropServices.DllImport("filechck.dll")]
        public static extern int GetActivationMethod();


        [System.Runtime.InteropServices.DllImport("filechck.dll")]
        public static extern int GetComputerID(StringBuilder parmComputerID);


        [System.Runtime.InteropServices.DllImport("filechck.dll")]
        public static extern int GetGeneralPurpose(ref long parmValue);


        [System.Runtime.InteropServices.DllImport("filechck.dll")]
        public static extern int GetHostName(StringBuilder parmHostName);


        [System.Runtime.InteropServices.DllImport("filechck.dll")]
        public static extern int InitializeMedia(string parmDriveLetter);


        [System.Runtime.InteropServices.DllImport("filechck.dll")]
        public static extern int InternetActivate(string parmLicenseCode, StringBuilder parmProxyPort, int parmPortNumber);


        [System.Runtime.InteropServices.DllImport("filechck.dll")]
        public static extern int InstallFromMedia(string parmDriveLetter);


        [System.Runtime.InteropServices.DllImport("filechck.dll")]
        public static extern int InstallLicense(string parmUnlockCode);


        [System.Runtime.InteropServices.DllImport("filechck.dll")]
        public static extern int PutGeneralPurpose(ref long parmValue, ref long parmRandomNumber, ref long parmChecksum);


        [System.Runtime.InteropServices.DllImport("filechck.dll")]
        public static extern int RemoveLicense(StringBuilder parmRemovalCode);


        [System.Runtime.InteropServices.DllImport("filechck.dll")]
        public static extern int RemoveToMedia(string parmDriveLetter);


        [System.Runtime.InteropServices.DllImport("filechck.dll")]
        public static extern int ReturnLicense(string parmLicenseCode, StringBuilder parmProxyPort, long parmPortNumber);


        [System.Runtime.InteropServices.DllImport("filechck.dll")]
        public static extern int ReturnVersion();


        [System.Runtime.InteropServices.DllImport("filechck.dll")]
        public static extern int StartDemo(string parmMesssage);


        [System.Runtime.InteropServices.DllImport("filechck.dll")]
        public static extern int StartDemoAdvanced(string parmProcessPath);


        [System.Runtime.InteropServices.DllImport("filechck.dll")]
        public static extern int SubtractUses(ref long parmUses, ref long parmUsesNum);


        [System.Runtime.InteropServices.DllImport("filechck.dll")]
        public static extern int UpdateTime();


        [System.Runtime.InteropServices.DllImport("filechck.dll")]
        public static extern int UsesLicenseCertificate();


        [System.Runtime.InteropServices.DllImport("filechck.dll")]
        public static extern int ValidateDLL(ref long parmCustomerNumber, ref long parmProductNumber, ref long parmReturnValue);


        [System.Runtime.InteropServices.DllImport("filechck.dll")]
        public static extern int ViewExpirationDate(ref long parmReturnMonth, ref long parmReturnDay, ref long parmReturnYear);


        [System.Runtime.InteropServices.DllImport("filechck.dll")]
        public static extern int ViewTime();


        [System.Runtime.InteropServices.DllImport("filechck.dll")]
        public static extern int ViewUses(ref long parmUses);

        #endregion

        #region Module Methods

        /// <summary>Returns the activation URL.</summary>

        /// <remarks>Read Only. Use this property to get a web link to the web server.</remarks>
        public string nActivateURL
        {
            get
            {
                return "http://" + mHostName;
            }
        }

        public string nComputerID
        {
            get
            {
                return mComputerID;
            }
        }

        /// <summary>Returns or sets X constant.</summary>

        /// <remarks>The range of X is 5 - 499, or 0.</remarks>
        public int nConstantX


        {
            get
            {
                return mConstantX;
            }
            set
            {
                // Zero is always accepted and disables the offset scheme in nValidateDLL and
                // CheckAuthorization. Nonzero values must be within 5 to 499.
                if ((value < 5 | value > 499) & value != 0)
                {
                    ApplicationException Z;
                    string ZZ = "Bad parameter.";
                    Z = new ApplicationException(ZZ);
                    throw Z;
                }
                // The backing field is static, so setting the value on one NLS instance changes it
                // for all instances.
                mConstantX = value;
            }
        }

        /// <summary>Returns or sets Y constant.</summary>

        /// <remarks>The range of Y is 501 - 999, or 0.</remarks>
        public int nConstantY

        {
            get
            {
                return mConstantY;
            }
            set
            {
                // Zero, or a value within 501 to 999, is accepted. Anything else throws before the
                // stored value changes.
                if ((value < 501 | value > 999) & value != 0)
                {
                    ApplicationException Z;
                    string ZZ = "Bad parameter.";
                    Z = new ApplicationException(ZZ);
                    throw Z;
                }
                mConstantY = value;
            }
        }

        /// <summary>Returns or sets Z constant.</summary>

        /// <remarks>The range of Z is 233 - 499, or 0.</remarks>
        public int nConstantZ

        {
            get
            {
                return mConstantZ;
            }
            set
            {
                // Zero, or a value within 233 to 499, is accepted. When X is nonzero, Z is used as
                // a modulus divisor.
                if ((value < 233 | value > 499) & value != 0)
                {
                    ApplicationException Z;
                    string ZZ = "Bad parameter.";
                    Z = new ApplicationException(ZZ);
                    throw Z;
                }
                mConstantZ = value;
            }
        }

        /// <summary>Returns or sets your customer ID.</summary>

        /// <value>Required parameter.</value>
        public int nCustomerID

        {
            get
            {
                return mCustomerID;
            }
            set
            {
                mCustomerID = value;
            }
        }

        /// <summary>Returns the deactivation URL.</summary>

        /// <remarks>Read Only. Use this property to get a web link to the web server.</remarks>
        public string nDeactivateURL
        {
            get
            {
                return "http://" + mHostName + "/ECOSYSTEM/ActivationServer/tiactivate/deactivate.aspx";
            }
        }

        public DateTime nExpiryDate
        {
            get
            {
                return mExpiryDate;
            }
        }

        public string nHostName
        {
            get
            {
                return mHostName;
            }
        }

        /// <summary>Returns the Installation ID.</summary>
        public string nInstallationID
        {
            get
            {
                return mInstallationID;
            }
        }

        /// <summary>Gets/sets the license number.</summary>

        /// <remarks>The license number is used in the InternetActivate  and ReturnLicense methods.</remarks>
        public static string nLicenseNumber
        {
            get
            {
                return mLicenseNumber;
            }
            set
            {
                mLicenseNumber = value;
            }
        }

        /// <summary>Returns the license period.</summary>

        /// <remarks>Read Only. The license period is set after the nAuditLicense method has run.</remarks>
        public static int nLicensePeriod
        {
            get
            {
                return mLicensePeriod;
            }
        }

        /// <summary>Returns the license status.</summary>

        /// <remarks>Read Only. Set to "None", "Activated", or "Evaluation-Ok", or "Evaluation-Expired", or "Deactivated". The license status is set after the nAuditLicense method has run.</remarks>
        public static string nLicenseStatus
        {
            get
            {
                return mLicenseStatus;
            }
        }

        /// <summary>Returns or sets the offset value used in the nValidateDLL method.</summary>

        public int nOffset
        {
            get
            {
                return mOffset;
            }
            set
            {
                mOffset = value;
            }
        }

        /// <summary>Returns and sets the parm value used in the nValidateDLL method.</summary>

        public int nParmValue
        {
            get
            {
                return mParmValue;
            }
            set
            {
                mParmValue = value;
            }
        }

        /// <summary>Returns the license period type.</summary>

        /// <remarks>Read Only. Set to "Trial","Demo","Lease" or "Uses" depending on the type of license installed.</remarks>
        public string nPeriodType
        {
            get
            {
                return mPeriodType;
            }
        }

        /// <summary>Returns or sets the proxy port number used in internet transations.</summary>

        public int nPortNumber

        {
            get
            {
                return mPortNumber;
            }
            set
            {
                mPortNumber = value;
            }
        }

        /// <summary>Returns or sets your product ID.</summary>

        /// <value>Required parameter.</value>
        /// <remarks> This can be up to 6 decimal digits. The Product ID is used in the InitializeMedia, InstallFromMedia, InstallLicense, ReturnLicense, and RemoveToMedia methods.</remarks>
        public int nProductID

        {
            get
            {
                return mProductID;
            }
            set
            {
                mProductID = value;
            }
        }

        /// <summary>Gets/sets the Proxy Port number.</summary>

        public string nProxyPort
        {
            get
            {
                return mProxyPort;
            }
            set
            {
                mProxyPort = value;
            }
        }

        /// <summary>Gets/sets the Proxy Password.</summary>
        public string nProxyPassword
        {
            get
            {
                return mProxyPassword;
            }
            set
            {
                mProxyPassword = value;
            }
        }

        /// <summary>Gets/sets the Proxy Username.</summary>
        public string nProxyUsername
        {
            get
            {
                return mProxyUsername;
            }
            set
            {
                mProxyUsername = value;
            }
        }

        /// <summary>
        /// Gets the Register URL.
        /// </summary>
        public static string nRegisterURL
        {
            get
            {
                return "http://" + mHostName + "/ECOSYSTEM/activationserver/tiactivate/checkreg.aspx";
            }
        }

        /// <summary>Returns or sets the Return Value.</summary>

        public int nReturnValue

        {
            get
            {
                return mReturnValue;
            }
            set
            {
                mReturnValue = value;
            }
        }

        /// <summary>Returns the Version of this library.</summary>
        public string nVersion
        {
            get
            {
                return mVersion;
            }
        }

        /// <summary>
        /// Gets the Web Service URL.
        /// </summary>
        public string nWebServiceURL
        {
            get
            {
                return "http://" + mHostName + "/ECOSYSTEM/ControlActivation.asmx";
            }
        }

        #endregion

        //Region "DLL Procedures"

        ///<summary>Audits the license certificate and computer for virtualization.</summary>

        /// <returns><paramref name="ReturnValue"/> will be set to the return value:
        /// <para>0 = AuditLicense completed normally.</para>
        /// <para>-1 = Missing parameter.</para>
        /// <para>-2 = Bad parameter.</para>
        /// <para>-3 = Bad unlock code.</para>
        /// <para>-4 = Product not authorized.</para>
        /// <para>-5 = Demo expired.(see -88)</para>
        /// <para>-6 = Evaluation uses expired.</para>
        /// <para>-7 = Lease expired.(see -11)</para>
        /// <para>-8 = Uses exhausted.(see -10)</para>
        /// <para>-9 = Cannot open drive.</para>
        /// <para>-10 = Cannot find hard drive.</para>
        /// <para>-11 = Service install failed. </para>
        /// <para>-12 = Service failure.</para>
        /// <para>-13 = Hard drive read failure.</para>
        /// <para>-14 = Hard drive write failure.</para>
        /// <para>-15 = No room for entry.</para>
        /// <para>-16 = Find entry failure.</para>
        /// <para>-17 = Internet DLL not present.</para>
        /// <para>-18 = Cannot load Internet DLL.</para>
        /// <para>-19 = Error getting unlocking code.</para>
        /// <para>-20 = Invalid license number.</para>
        /// <para>-21 = Invalid installation ID.</para>
        /// <para>-22 = Wrong license number.</para>
        /// <para>-23 = License number already used.</para>
        /// <para>-24 = Cannot access web site.</para>
        /// <para>-25 = Concurrent users exceeded.</para>
        /// <para>-26 = Unable to read data from a media (local drive).</para>
        /// <para>-27 = Unable to write data to a media (local drive).</para>
        /// <para>-28 = Bad media.(see -55)</para>
        /// <para>-29 = License already installed.</para>
        /// <para>-30 = Unknown error.</para>
        /// <para>-31 = Inappropriate function call.</para>
        /// <para>-32 = License already returned.</para>
        /// <para>-33 = DLL not customized.</para>
        /// <para>-34 = Undefined license condition.</para>
        /// <para>-35 = Subtraction amount greater than uses.</para>
        /// <para>-36 = User is changing date. </para>
        /// <para>-37 = No drive present.</para>
        /// <para>-38 = Not initialized.</para>
        /// <para>-39 = DLLNT.dll is missing.</para>
        /// <para>-40 = DLL9X.dll is missing.</para>
        /// <para>-41 = The file "USBDLL9X.DLL" is missing.</para>
        /// <para>-53 = The file ASTDLL.dll is missing.</para>
        /// <para>-54 = ASTDLL.dll is the wrong version.</para>
        /// <para>-55 = Write does not verify.</para>
        /// <para>-56 = Unable verify write.</para>
        /// <para>-59 = Function not allowed.</para>
        /// <para>-63 = Service missing. (see -11)</para>
        /// <para>-64 = Error getting disk specifications.</para>
        /// <para>-65 = Service version not current.</para>
        /// <para>-68 = Cannot connect to Internet.</para>
        /// <para>-69 = License number not authorized.</para>
        /// <para>-70 = Error getting removal code.</para>
        /// <para>-71 = VMware environment.</para>
        /// <para>-72 = Vpc environment.</para>
        /// <para>-73 = Customer registration required.</para>
        /// <para>-74 = Problem with Internet connection.</para>
        /// <para>-75 = Cannot connect to web site. </para>
        /// <para>-76 = Socket error 1.</para>
        /// <para>-77 = Socket error 2.</para>
        /// <para>-78 = Cannot send data.</para>
        /// <para>-79 = Cannot receive data.</para>
        /// <para>-80 = License read failure.</para>
        /// <para>-81 = License write failure.</para>
        /// <para>-82 = Media initialized on drive a.</para>
        /// <para>-83 = No hard drives found.</para>
        /// <para>-84 = Wrong computer.</para>
        /// <para>-85 = DLLNT is not the current version.</para>
        /// <para>-86 = Table error.</para>
        /// <para>-87 = Win98 or ME.</para>
        /// <para>-88 = Demo time expired</para>
        /// <para>-89 = User is changing time.</para>
        /// <para>-98 = Data stream was corrupted during transmission.</para>
        /// <para>-99 = Computer is backdated.</para>
        /// <para>-101 = License activated on different computer.</para>
        /// <para>-102 = Unlocking Keys Not Allowed. Product can only be activated.</para>
        /// <para>-103 = Moving License Not Permitted. License may not be moved with a flash drive.</para>
        /// <para>-108 = Insufficient permissions.</para>
        /// <para>-109 = RAM failure.</para>
        /// <para>-110 = Register trial error.</para>
        /// <para>-111 = TM error. There was a problem reading the license certificate on this computer.</para>
        /// <para>-112 = Check registration error.</para>
        /// <para>-113 = Transmission error. Data stream corrupted during transmission.</para>
        /// <para>-114 = License table altered 1. Possible security bypass attempted.</para>
        /// <para>-115 = License table altered 2. Possible security bypass attempted.</para>
        /// <para>-116 = License table altered 3. Possible security bypass attempted.</para>
        /// <para>-117 = License must be reactivated. Possible security bypass attempted.</para>
        /// <para>0 = Never authorized.</para>
        /// <para>1 = Not authorized.</para>
        /// <para>2 = Unlimited Usage Licensed.</para>
        /// <para>3 = Lease Period Licensed.</para>
        /// <para>4 = Number of Uses Licensed.</para>
        /// <para>5 = Evaluation Days.</para>
        /// <para>6 = Evaluation Uses.</para>
        /// <para>7 = Evaluation Days and Uses.</para>
        /// <para>8 = Limited Concurrent Users.</para>
        /// <para>9 = Evaluation Days Expired (see -5).</para>
        /// <para>10 = Evaluation Uses Expired (see -6).</para>
        /// <para>11 = Lease Period Expired (see -7).</para>
        /// <para>12 = Uses Expired (see -8).</para>
        /// <para>20 = License removed.</para>
        /// </returns>
        /// <remarks>The nAuditLicense method will perform a cursory security audit of the license.</remarks>

        public static int nAuditLicense(ref long ReturnValue)
        {
            ApplicationException X;
            var msg = "";
            var R1 = 0;
            string ds;
            try
            {
                // Every wrapper follows the same pattern. Load and marshalling failures are turned
                // into a message, and the finally block rethrows it as ApplicationException.
                // Native negative codes are returned, not thrown.
                try
                {
                    R1 = AuditLicense(ref ReturnValue);
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                // The finally block throws only after a catch has filled msg. On a normal return,
                // msg stays empty and nothing is thrown.
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            ds = "";

            // A status of -4 (product not authorized) is treated like success so the type code can
            // still set mLicenseStatus to "None". Other negative codes throw below.
            if (R1 >= 0 | R1 == -4)
            {
                switch (ReturnValue)
                {
                    case 0L:
                    case 1L:
                        {
                            mLicenseStatus = "None";
                            break;
                        }

                    case 2L:
                        {
                            ds = "Unlimited License.";
                            mLicenseStatus = "Activated";
                            break;
                        }

                    case 3L:
                        {
                            ds = "Product Leased.";
                            mLicenseStatus = "Activated";
                            break;
                        }

                    case 4L:
                        {
                            ds = "Product Licensed - Limited Uses.";
                            mLicenseStatus = "Activated";
                            break;
                        }

                    case 5L:
                    case 6L:
                    case 7L:
                        {
                            ds = "Evaluation Mode.";
                            mLicenseStatus = "Evaluation-Ok";
                            break;
                        }

                    case 8L:
                        {
                            ds = "Server License.";
                            mLicenseStatus = "Activated";
                            break;
                        }

                    case 9L:
                    case 10L:
                        {
                            ds = "Evaluation-Expired";
                            mLicenseStatus = "Evaluation-Expired";
                            break;
                        }

                    case 11L:
                        {
                            ds = "Lease Expired.";
                            mLicenseStatus = "Evaluation-Expired";
                            break;
                        }

                    case 12L:
                        {
                            ds = "Product Licensed:  No Uses Left.";
                            mLicenseStatus = "Evaluation-Expired";
                            break;
                        }

                    case 13L:
                        {
                            ds = "Product Leased with limited uses.";
                            mLicenseStatus = "Activated";
                            break;
                        }

                    case 14L:
                        {
                            ds = "License was returned to the server.";
                            mLicenseStatus = "Deactivated";
                            break;
                        }

                    case 15L:
                    case 16L:
                        {
                            ds = "Evaluation Minutes Mode.";
                            mLicenseStatus = "Evaluation-Ok";
                            break;
                        }

                    case 17L:
                        {
                            ds = "Evaluation Minutes Mode.";
                            mLicenseStatus = "Evaluation-Expired";
                            break;
                        }

                    case 20L:
                        {
                            ds = "License removed.";
                            mLicenseStatus = "Deactivated";
                            break;
                        }

                    default:
                        {
                            ds = "Indeterminate license status.";
                            mLicenseStatus = "Indeterminate";
                            break;
                        }
                }
            }
            else
            {
                // -84 is remapped to -1, so nErrorMessage reports it as "Missing parameter."
                // instead of "Wrong computer."
                if (R1 == -84)
                {
                    R1 = -1;
                }

                if (R1 < 0)
                {
                    msg = nErrorMessage(R1);

                    // nErrorMessage returns an empty string for codes it does not know. This
                    // fallback keeps the exception message from being blank.
                    if (msg == "")
                    {
                        msg = "Error AuditLicense. Returned Error " + R1.ToString();
                    }
                }

                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            // Only lease, trial and demo types (3, 5, 7, 13) have a date limit. For these, the
            // expiry date is read and the remaining days are stored.
            if (ReturnValue == 3L | ReturnValue == 5L | ReturnValue == 7L | ReturnValue == 13L)
            {
                switch (ReturnValue)
                {
                    case 3L:
                        {
                            mPeriodType = "Lease";
                            break;
                        }

                    case 5L:
                        {
                            mPeriodType = "Trial";
                            break;
                        }

                    case 7L:
                        {
                            mPeriodType = "Demo";
                            break;
                        }

                    case 13L:
                        {
                            mPeriodType = "Lease";
                            break;
                        }
                }

                long rm = 0L;
                long rd = 0L;
                long ry = 0L;
                // A successful call stores the parsed date in mExpiryDate, which the difference
                // below reads. A zero month, day or year means no date, and the period is left
                // unchanged.
                var R6 = nViewExpirationDate(ref rm, ref rd, ref ry);

                if (R6 == 0 && rm > 0L && rd > 0L && ry > 0L)
                {
                    var today = DateTime.Now;
                    var td = mExpiryDate;

                    // TimeSpan.Days truncates toward zero. An expiry 10 days and 6 hours away
                    // gives 10, and one 6 hours in the past gives 0, not -1.
                    var ts = td.Subtract(today);

                    var dr = ts.Days;

                    // This overrides the "Activated" status set above for types 3 and 13 whenever
                    // an expiry date is present.
                    mLicenseStatus = "Evaluation-Ok";

                    mLicensePeriod = dr;
                }
            }

            // Use-limited types 4 and 6 report the native ViewUses result as the remaining period.
            if (ReturnValue == 6L | ReturnValue == 4L)
            {
                mPeriodType = "Uses";
                mLicenseStatus = "Evaluation-Ok";
                mLicensePeriod = nViewUses(1);
            }

            return R1;
        }

        /// <summary>Checks the PCI flags in the computer.</summary>
        /// <param name="moduleNumber">The module number of the server in which the flag is defined.</param>
        /// <returns>nCheckFlags method returns these values:
        /// <para>0 = Successful return - flag file exists.</para>
        /// <para>-1 = Unable to open drive[letter]:\ThankYou.txt.</para>
        /// </returns>
        /// <remarks>Required method parameter. An integer.</remarks>

        public static int nCheckFlags(long moduleNumber)
        {
            ApplicationException X;
            var msg = "";
            var ds = 0;
            try
            {
                try
                {
                    ds = CheckFlags(ref moduleNumber);
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            return ds;
        }

        /// <summary>Checks the license to determine the current version status.</summary>

        /// <returns>Return result will check the authorization of the your license.
        /// <para>0 = CheckLicense completed normally.</para>
        /// <para>-1 = Missing parameter.</para>
        /// <para>-2 = Bad parameter.</para>
        /// <para>-3 = Bad unlock code.</para>
        /// <para>-4 = Product not authorized.</para>
        /// <para>-5 = Demo expired.(see -88)</para>
        /// <para>-6 = Evaluation uses expired.</para>
        /// <para>-7 = Lease expired.(see -11)</para>
        /// <para>-8 = Uses exhausted.(see -10)</para>
        /// <para>-9 = Cannot open drive.</para>
        /// <para>-10 = Cannot find hard drive.</para>
        /// <para>-11 = Service install failed.</para>
        /// <para>-12 = Service failure.</para>
        /// <para>-13 = Hard drive read failure.</para>
        /// <para>-14 = Hard drive write failure.</para>
        /// <para>-15 = No room for entry.</para>
        /// <para>-16 = Find entry failure.</para>
        /// <para>-17 = Internet DLL not present.</para>
        /// <para>-18 = Cannot load Internet DLL.</para>
        /// <para>-19 = Error getting unlocking code.</para>
        /// <para>-20 = Invalid license number.</para>
        /// <para>-21 = Invalid installation ID.</para>
        /// <para>-22 = Wrong license number.</para>
        /// <para>-23 = License number already used.</para>
        /// <para>-24 = Cannot access web site.</para>
        /// <para>-25 = Concurrent users exceeded.</para>
        /// <para>-26 = Unable to read data from a media (local drive).</para>
        /// <para>-27 = Unable to write data to a media (local drive).</para>
        /// <para>-28 = Bad media.(see -55)</para>
        /// <para>-29 = License already installed.</para>
        /// <para>-30 = Unknown error.</para>
        /// <para>-31 = Inappropriate function call.</para>
        /// <para>-32 = License already returned.</para>
        /// <para>-33 = DLL not customized.</para>
        /// <para>-34 = Undefined license condition.</para>
        /// <para>-35 = Subtraction amount greater than uses.</para>
        /// <para>-36 = User is changing date.</para>
        /// <para>-37 = No drive present.</para>
        /// <para>-38 = Not initialized.</para>
        /// <para>-39 = DLLNT.dll is missing.</para>
        /// <para>-40 = DLL9X.dll is missing.</para>
        /// <para>-41 = The file "USBDLL9X.DLL" is missing.</para>
        /// <para>-53 = The file ASTDLL.dll is missing.</para>
        /// <para>-54 = ASTDLL.dll is the wrong version.</para>
        /// <para>-55 = Write does not verify.</para>
        /// <para>-56 = Unable verify write.</para>
        /// <para>-59 = Function not allowed.</para>
        /// <para>-63 = Service missing. (see -11)</para>
        /// <para>-64 = Error getting disk specifications.</para>
        /// <para>-65 = Service version not current.</para>
        /// <para>-68 = Cannot connect to Internet.</para>
        /// <para>-69 = License number not authorized.</para>
        /// <para>-70 = Error getting removal code.</para>
        /// <para>-71 = VMware environment.</para>
        /// <para>-72 = Vpc environment.</para>
        /// <para>-73 = Customer registration required.</para>
        /// <para>-74 = Problem with Internet connection.</para>
        /// <para>-75 = Cannot connect to web site. </para>
        /// <para>-76 = Socket error 1.</para>
        /// <para>-77 = Socket error 2.</para>
        /// <para>-78 = Cannot send data.</para>
        /// <para>-79 = Cannot receive data.</para>
        /// <para>-80 = License read failure.</para>
        /// <para>-81 = License write failure.</para>
        /// <para>-82 = Media initialized on drive a.</para>
        /// <para>-83 = No hard drives found.</para>
        /// <para>-84 = Wrong computer.</para>
        /// <para>-85 = DLLNT is not the current version.</para>
        /// <para>-86 = Table error.</para>
        /// <para>-87 = Win98 or ME.</para>
        /// <para>-88 = Demo time expired.</para>
        /// <para>-89 = User is changing time.</para>
        /// <para>-98 = Data stream was corrupted during transmission.</para>
        /// <para>-99 = Computer is backdated.</para>
        /// <para>-101 = License activated on different computer.</para>
        /// <para>-102 = Unlocking Keys Not Allowed. Product can only be activated.</para>
        /// <para>-103 = Moving License Not Permitted. License may not be moved with a flash drive.</para>
        /// <para>-108 = Insufficient permissions.</para>
        /// <para>-109 = RAM failure.</para>
        /// <para>-110 = Register trial error.</para>
        /// <para>-111 = TM error. There was a problem reading the license certificate on this computer.</para>
        /// <para>-112 = Check registration error.</para>
        /// <para>-113 = Transmission error. Data stream corrupted during transmission.</para>
        /// <para>-114 = License table altered 1. Possible security bypass attempted.</para>
        /// <para>-115 = License table altered 2. Possible security bypass attempted.</para>
        /// <para>-116 = License table altered 3. Possible security bypass attempted.</para>
        /// <para>-117 = License must be reactivated. Possible security bypass attempted.</para>
        /// <para>0-100 = Trial days remaining (see -5).</para>
        /// <para>0-100 = Trial uses remaining (see -6).</para>
        /// <para>0-99 = Evaluation days remaining. (-5, -6)</para>
        /// <para>0=Authorized uses expired (see -8). </para>
        /// <para>0-48 = Number of hours left in lease/license.</para>
        /// <para>10000 = Product authorized.</para>
        /// </returns>
        public static int nCheckLicense()
        {
            ApplicationException X;
            string msg = "".ToString();
            int ds = 0;
            int qt;
            long rm = 0;
            try
            {
                try
                {
                    // Validation must come first. A mismatch throws here, and the exception
                    // message is carried out below, so CheckLicense is never reached.
                    qt = nValidateDLL();
                    ds = nCheckLicense(ref rm);
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            // The native out value (the license type code) is kept in mReturnValue for the
            // nReturnValue property. The method itself returns the status.
            mReturnValue = (int)rm;

            return ds;
        }

        /// <summary>Checks the license to determine the current version status.</summary>
        /// <param name="parmValue">Uses remaining, days remaining, etc.</param> 
        /// <returns>Return result will check the authorization of the your license.
        /// <para>0 = CheckLicense completed normally.</para>
        /// <para>-1 = Missing parameter.</para>
        /// <para>-2 = Bad parameter.</para>
        /// <para>-3 = Bad unlock code.</para>
        /// <para>-4 = Product not authorized.</para>
        /// <para>-5 = Demo expired.(see -88)</para>
        /// <para>-6 = Evaluation uses expired.</para>
        /// <para>-7 = Lease expired.(see -11)</para>
        /// <para>-8 = Uses exhausted.(see -10)</para>
        /// <para>-9 = Cannot open drive.</para>
        /// <para>-10 = Cannot find hard drive.</para>
        /// <para>-11 = Service install failed.</para>
        /// <para>-12 = Service failure.</para>
        /// <para>-13 = Hard drive read failure.</para>
        /// <para>-14 = Hard drive write failure.</para>
        /// <para>-15 = No room for entry.</para>
        /// <para>-16 = Find entry failure.</para>
        /// <para>-17 = Internet DLL not present.</para>
        /// <para>-18 = Cannot load Internet DLL.</para>
        /// <para>-19 = Error getting unlocking code.</para>
        /// <para>-20 = Invalid license number.</para>
        /// <para>-21 = Invalid installation ID.</para>
        /// <para>-22 = Wrong license number.</para>
        /// <para>-23 = License number already used.</para>
        /// <para>-24 = Cannot access web site.</para>
        /// <para>-25 = Concurrent users exceeded.</para>
        /// <para>-26 = Unable to read data from a media (local drive).</para>
        /// <para>-27 = Unable to write data to a media (local drive).</para>
        /// <para>-28 = Bad media.(see -55)</para>
        /// <para>-29 = License already installed.</para>
        /// <para>-30 = Unknown error.</para>
        /// <para>-31 = Inappropriate function call.</para>
        /// <para>-32 = License already returned.</para>
        /// <para>-33 = DLL not customized.</para>
        /// <para>-34 = Undefined license condition.</para>
        /// <para>-35 = Subtraction amount greater than uses.</para>
        /// <para>-36 = User is changing date.</para>
        /// <para>-37 = No drive present.</para>
        /// <para>-38 = Not initialized.</para>
        /// <para>-39 = DLLNT.dll is missing.</para>
        /// <para>-40 = DLL9X.dll is missing.</para>
        /// <para>-41 = The file "USBDLL9X.DLL" is missing.</para>
        /// <para>-53 = The file ASTDLL.dll is missing.</para>
        /// <para>-54 = ASTDLL.dll is the wrong version.</para>
        /// <para>-55 = Write does not verify.</para>
        /// <para>-56 = Unable verify write.</para>
        /// <para>-59 = Function not allowed.</para>
        /// <para>-63 = Service missing. (see -11)</para>
        /// <para>-64 = Error getting disk specifications.</para>
        /// <para>-65 = Service version not current.</para>
        /// <para>-68 = Cannot connect to Internet.</para>
        /// <para>-69 = License number not authorized.</para>
        /// <para>-70 = Error getting removal code.</para>
        /// <para>-71 = VMware environment.</para>
        /// <para>-72 = Vpc environment.</para>
        /// <para>-73 = Customer registration required.</para>
        /// <para>-74 = Problem with Internet connection.</para>
        /// <para>-75 = Cannot connect to web site. </para>
        /// <para>-76 = Socket error 1.</para>
        /// <para>-77 = Socket error 2.</para>
        /// <para>-78 = Cannot send data.</para>
        /// <para>-79 = Cannot receive data.</para>
        /// <para>-80 = License read failure.</para>
        /// <para>-81 = License write failure.</para>
        /// <para>-82 = Media initialized on drive a.</para>
        /// <para>-83 = No hard drives found.</para>
        /// <para>-84 = Wrong computer.</para>
        /// <para>-85 = DLLNT is not the current version.</para>
        /// <para>-86 = Table error.</para>
        /// <para>-87 = Win98 or ME.</para>
        /// <para>-88 = Demo time expired.</para>
        /// <para>-89 = User is changing time.</para>
        /// <para>-98 = Data stream was corrupted during transmission.</para>
        /// <para>-99 = Computer is backdated.</para>
        /// <para>-101 = License activated on different computer.</para>
        /// <para>-102 = Unlocking Keys Not Allowed. Product can only be activated.</para>
        /// <para>-103 = Moving License Not Permitted. License may not be moved with a flash drive.</para>
        /// <para>-108 = Insufficient permissions.</para>
        /// <para>-109 = RAM failure.</para>
        /// <para>-110 = Register trial error.</para>
        /// <para>-111 = TM error. There was a problem reading the license certificate on this computer.</para>
        /// <para>-112 = Check registration error.</para>
        /// <para>-113 = Transmission error. Data stream corrupted during transmission.</para>
        /// <para>-114 = License table altered 1. Possible security bypass attempted.</para>
        /// <para>-115 = License table altered 2. Possible security bypass attempted.</para>
        /// <para>-116 = License table altered 3. Possible security bypass attempted.</para>
        /// <para>-117 = License must be reactivated. Possible security bypass attempted.</para>
        /// <para>0-100 = Trial days remaining (see -5).</para>
        /// <para>0-100 = Trial uses remaining (see -6).</para>
        /// <para>0-99 = Evaluation days remaining. (-5, -6)</para>
        /// <para>0=Authorized uses expired (see -8). </para>
        /// <para>0-48 = Number of hours left in lease/license.</para>
        /// <para>10000 = Product authorized.</para>
        /// </returns>
        public static int nCheckLicense(ref long parmValue)
        {
            ApplicationException X;
            var msg = "";
            var ds = 0;
            try
            {
                try
                {
                    ds = nCheckLicense2(ref parmValue);
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            return ds;
        }
        private static int nCheckLicense2(ref long parmValue)
        {
            ApplicationException X;
            var msg = "";
            int ds = 0;
            try
            {
                try
                {
                    ds = CheckLicense(ref parmValue);
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            return ds;
        }
        /// <summary>The Installation ID is 21 characters long and is made up of 3 sections.</summary>

        /// <param name="parmInstallationID">The Installation ID.</param>
        /// <returns>Returns the following results:  0 = successful return (parmInstallationID will be set).</returns>
        /// <remarks>The first section (4 characters) represents the product numbers to use.The second section (8 characters) represents the serial number of the PCI card.  The third section is a code number generated from the first 2 sections.</remarks>

        public static int nDisplayInstallationID(ref string parmInstallationID)
        {
            ApplicationException X;
            var msg = "";
            int ds = 0;
            // The buffer holds 50 characters, enough for the 21-character ID. The out value is set
            // only on CPROT_OK.
            var qt = new StringBuilder(50);
            try
            {
                try
                {
                    ds = DisplayInstallationID(qt);
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            if (ds == NLS.CPROT_OK)
            {
                parmInstallationID = qt.ToString();
            }

            return ds;
        }

        ///<summary>Displays some useful component information about your Product.</summary>

        /// <returns>nDisplayVersion method returns these values:
        /// <para>0 = Successful return.</para>
        /// <para>-2 = Bad parameter</para>
        /// </returns>

        public int nDisplayVersion()
        {
            ApplicationException X;
            var msg = "";
            int ds = 0;
            try
            {
                try
                {
                    ds = DisplayVersion();
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            return ds;
        }

        ///<summary>Immediately ends the evaluation period and accepts no new default start time.</summary>

        /// <returns>nEndDemo method returns these constant values:
        /// <para>0 = Successful return.</para>
        /// <para>-2 = Bad parameter.</para>
        /// <para>-4 = Product not authorized.</para>
        /// <para>-5 = Demo has expired.</para>
        /// <para>-6 = No demo uses left.</para>
        /// <para>-9 =  Cannot open drive.</para>
        /// <para>-10 = Cannot find hard drive.</para>
        /// <para>-11 = Service install failed.</para>
        /// <para>-12 = Service failure.</para>
        /// <para>-13 = Hard drive read failure.</para>
        /// <para>-16 =  Find entry failure.</para>
        /// <para>-25 = Concurrent users exceeded.</para>
        /// <para>-36 = User is changing date.</para>
        /// <para>-37 = No drive present.</para>
        /// <para>-63 = Service missing.</para>
        /// </returns>
        /// <remarks>Over-ride the default method time count.  The license server  service runs in the background and terminates the application after the default method time limit has expired.  This method effectively overrides this countdown.  Use the StartDemo method to start a timer with your desired team limit.</remarks>

        public int nEndDemo()
        {
            ApplicationException X;
            var msg = "";
            int ds = 0;
            try
            {
                try
                {
                    ds = EndDemo();
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            return ds;
        }

        ///<summary>Enters authentication information prior to calling InternetActivate.</summary>

        /// <param name="parmProxyUsername">The Proxy username.</param>
        /// <param name="parmProxyPassword">The Proxy password.</param>
        /// <returns>nEnterAuthenticationInformation method returns these values:
        /// <para>0 = Successful return.</para>
        /// <para>-2 = Bad parameter.</para>
        /// <para>-9 = Cannot open drive.</para>
        /// <para>-10 = Cannot find hard drive.</para>
        /// <para>-11 = Service install failed.</para>
        /// <para>-12 = Service failure.</para>
        /// <para>-13 = Hard drive read failure.</para>
        /// <para>-16 = Create entry failure.</para>
        /// <para>-25 = Concurrent users exceeded.</para>
        /// <para>-36 = User is changing date.</para>
        /// <para>-37 = No drive present.</para>
        /// <para>-59 = Function not allowed.</para>
        /// <para>-63 = Service missing.</para>
        /// </returns>
        /// <remarks>This procedure will store the proxy username and password. This routine is not designed for immediate presentation to the end-user. It should be used to set the username and password. The InternetActivate method will then incorporate the codes.</remarks>

        public static int nEnterAuthenticationInformation(string parmProxyUsername, string parmProxyPassword)
        {
            ApplicationException X;
            string msg = "";
            int n1 = 0;
            n1 = nReturnVersion();

            // Functions below DLL version 593 are refused before the native entry point is called.
            // For this wrapper, an older DLL counts the same as a disallowed function.
            if (n1 < 593)
            {
                msg = "Function not allowed.";
                X = new ApplicationException(msg);
                throw X;
            }

            int n2 = 0;
            // The StringBuilders have a capacity of 100. Values longer than that still fit,
            // because the constructor grows the capacity to the initial string.
            var un = new StringBuilder(parmProxyUsername, 100);
            var pw = new StringBuilder(parmProxyPassword, 100);
            try
            {
                try
                {
                    n2 = EnterAuthenticationInformation(un, pw);
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            return n2;
        }

        public int nExportLicense(string parmLicenseCode, ref string parmReturnCode)
        {
            ApplicationException X;
            string msg = "";
            int n1 = 0;
            n1 = nReturnVersion();

            if (n1 < 593)
            {
                msg = "Function not allowed.";
                X = new ApplicationException(msg);
                throw X;
            }

            int n2 = 0;
            // The export code buffer holds 250 characters. parmReturnCode is assigned only when
            // the result is CPROT_OK.
            var rc = new StringBuilder(250);
            try
            {
                try
                {
                    n2 = ExportLicense(parmLicenseCode, rc);
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            if (n2 == NLS.CPROT_OK)
            {
                parmReturnCode = rc.ToString();
            }

            return n2;
        }

        ///<summary>Returns an integer value that matches the last successful method of activation.</summary>
        /// <returns>Connection method.</returns>

        public static int nGetActivationMethod()
        {
            ApplicationException X;
            string msg = "";
            int n1 = 0;
            n1 = nReturnVersion();

            if (n1 < 593)
            {
                msg = "Function not allowed.";
                X = new ApplicationException(msg);
                throw X;
            }

            int n2 = 0;
            try
            {
                try
                {
                    n2 = GetActivationMethod();
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            return n2;
        }

        public static int nGetComputerID(ref string parmComputerID)
        {
            ApplicationException X;
            var msg = "";
            int ds = 0;
            // The out value is assigned only when the result is CPROT_OK, so on failure the
            // caller's string is left as passed.
            var qt = new StringBuilder(50);
            try
            {
                try
                {
                    ds = GetComputerID(qt);
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            if (ds == NLS.CPROT_OK)
            {
                parmComputerID = qt.ToString();
            }

            return ds;
        }

        ///<summary>Returns a computer-specific value.  This value has the potential of being an ordering-specific value for a class of users.</summary>
        /// <param name="parmValue">Returned general purpose value.</param>
        /// <returns>Returns the following results:  0 = The value is returned in the parmValue parameter.  -2 = bad parameters used in call.</returns>
        ///<remarks>This value is contained in the certificate for the license and nAuditLicense will get the value.  One use of this value is to disable certain functions in the application based on a value returned from this method.  The license owns (or develops) a value between 1 and 32767 from this procedure.  The value is assigned in the license certificate based on order entry.</remarks>

        public static int nGetGeneralPurpose(ref long parmValue)
        {
            ApplicationException X;
            var msg = "";
            int ds = 0;
            try
            {
                try
                {
                    ds = GetGeneralPurpose(ref parmValue);
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            return ds;
        }

        public int nGetHostName(ref string parmHostName)
        {
            ApplicationException X;
            var msg = "";
            mHostName = "";
            int n1 = 0;
            n1 = nReturnVersion();

            if (n1 < 593)
            {
                msg = "Function not allowed.";
                X = new ApplicationException(msg);
                throw X;
            }

            int n2 = 0;
            var hn = new StringBuilder(100);
            try
            {
                try
                {
                    n2 = GetHostName(hn);
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            if (n2 == NLS.CPROT_OK)
            {
                parmHostName = hn.ToString();
                mHostName = parmHostName;
            }

            return n2;
        }

        ///<summary>Initializes and formats a media for installation.</summary>

        /// <param name="parmDriveLetter">The drive letter of the media to format.</param>
        /// <returns>nInitializeMedia method returns these values:
        /// <para>0 = Successful return.</para>
        /// <para>-2 = Bad parameter.</para>
        /// <para>-3 = Bad unlock code.</para>
        /// <para>-22 =  Wrong license number.</para>
        /// <para>-23 = License number already used.</para>
        /// <para>-24 = Cannot access web site.</para>
        /// <para>-69 = License number not authorized.</para>
        /// <para>-82 = Media initialized on drive a.</para>
        /// <para>-87 = Win98 or ME.</para>
        /// <para>-110 = Register trial error.</para>
        /// </returns>
        /// <remarks> Construct a license deployment or backup media.	Valid values for parameter parmDriveLetter are "A" for the floppy drive, or "F" to "Z" for removeable drives (including flash drives). The length of the string must be 1.</remarks>

        public int nInitializeMedia(string parmDriveLetter)
        {
            ApplicationException X;
            var msg = "";
            int ds = 0;
            try
            {
                try
                {
                    ds = InitializeMedia(parmDriveLetter);
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            return ds;
        }

        public int nInstallFromMedia(string parmDriveLetter)
        {
            ApplicationException X;
            string msg = "";
            int n1 = 0;
            try
            {
                try
                {
                    n1 = InstallFromMedia(parmDriveLetter);
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            return n1;
        }

        public int nInstallLicense(string parmUnlockCode)
        {
            ApplicationException X;
            string msg = "";
            int n1 = 0;
            var qt = new StringBuilder(250);
            try
            {
                try
                {
                    n1 = InstallLicense(parmUnlockCode);
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            return n1;
        }

        ///<summary>Licenses the Product with an internet connection.</summary>

        /// <param name="parmLicenseCode">The License and Customer Code.</param>
        /// <param name="parmProxyPort">The proxy port number.</param>
        /// <param name="parmPortNumber">The port number of the web site.</param>
        /// <returns>nInternetActivate method returns these values:
        /// <para>0 = Successful return.</para>
        /// <para>-2 = Bad parameter.</para>
        /// <para>-3 = Bad unlock code.</para>
        /// <para>-4 = Product not authorized.</para>
        /// <para>-9 =  Cannot open drive.</para>
        /// <para>-11 = Service install failed.</para>
        /// <para>-12 = Service failure.</para>
        /// <para>-13 = Hard drive read failure.</para>
        /// <para>-15 = No room for entry.</para>
        /// <para>-16 = Find entry failure.</para>
        /// <para>-17 = Internet DLL not present.</para>
        /// <para>-18 = Cannot load Internet DLL.</para>
        /// <para>-19 = Error getting unlocking code.</para>
        /// <para>-20 = Invalid license number.</para>
        /// <para>-21 = Invalid installation ID.</para>
        /// <para>-22 =  Wrong license number.</para>
        /// <para>-23 = License number already used.</para>
        /// <para>-24 = Cannot access web site.</para>
        /// <para>-25 = Concurrent users exceeded.</para>
        /// <para>-29 = License already installed.</para>
        /// <para>-32 = License already returned.</para>
        /// <para>-33 = DLL not customized.</para>
        /// <para>-34 = Undefined license condition.</para>
        /// <para>-35 = Subtraction amount greater than uses.</para>
        /// <para>-36 = User is changing date.</para>
        /// <para>-37 = No drive present.</para>
        /// <para>-59 = Function not allowed.</para>
        /// <para>-63 = Service missing.</para>
        /// <para>-64 = Error getting disk specifications.</para>
        /// <para>-68 = Cannot connect to Internet.</para>
        /// <para>-69 = License number not authorized.</para>
        /// <para>-70 = Error getting removal code.</para>
        /// <para>-71 = VMware environment (VMware).</para>
        /// <para>-72 = Vpc environment (Microsoft).</para>
        /// <para>-73 = Customer registration required.</para>
        /// <para>-74 = Problem with Internet connection.</para>
        /// <para>-75 = Cannot connect to web site.</para>
        /// <para>-76 =  Socket error 1.</para>
        /// <para>-77 =  Socket error 2.</para>
        /// <para>-78 = Cannot send data.</para>
        /// <para>-79 = Cannot receive data.</para>
        /// <para>-80 = License read failure.</para>
        /// <para>-81 = License write failure.</para>
        /// <para>-87 = Win98 or ME.</para>
        /// <para>-89 = User is changing time.</para>
        /// <para>-101 = License activated on different computer.</para>
        /// <para>-102 = Unlocking Keys Not Allowed. Product can only be activated.</para>
        /// <para>-108 = Insufficient permissions.</para>
        /// <para>-110 = Register trial error.</para>
        /// <para>-111 = TM error. There was a problem reading the license certificate on this computer.</para>
        /// <para>-112 = Check registration error.</para>
        /// <para>-113 = Transmission error. Data stream corrupted during transmission.</para>
        /// </returns>
        /// <remarks>Licenses the Product with an internet connection.</remarks>

        public static int nInternetActivate(string parmLicenseCode, string parmProxyPort, int parmPortNumber)
        {
            ApplicationException X;
            var msg = "";
            int n1 = 0;
            var pp = new StringBuilder(parmProxyPort, 100);
            int pn = parmPortNumber;
            string pu = mProxyUsername;
            string pw = mProxyPassword;
            int n2 = 0;
            try
            {
                try
                {
                    // An empty proxy port sends null, meaning no proxy. Authentication is only
                    // sent on the proxy path, and only when a username is stored.
                    if (pp.Length == 0)
                    {
                        n1 = InternetActivate(parmLicenseCode, null, pn);
                    }
                    else
                    {
                        if (pu != string.Empty)
                        {
                            n2 = nEnterAuthenticationInformation(pu, pw);

                            // A failure in the authentication step is raised inside the try block.
                            // The generic catch then turns it into msg, and it is rethrown from
                            // the finally block with the same text.
                            if (n2 != 0)
                            {
                                msg = "Error EnterAuthenticationInformation Return Result=" + n2.ToString();
                                X = new ApplicationException(msg);
                                throw X;
                            }
                        }

                        n1 = InternetActivate(parmLicenseCode, pp, pn);
                    }
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            return n1;
        }

        ///<summary>Sets general purpose vale to the license file.</summary>

        /// <param name="parmValue">The general purpose value.</param>
        /// <returns>PutGeneralPurpose method returns these  values:
        /// <para>0 = Successful return.</para>
        /// <para>-2 = bad parameters used in call.</para>
        /// <para>-4 = Product not authorized.</para>
        /// <para>-36 = User is changing date.</para>
        /// <para>-59 = Function not allowed.</para>
        /// <para>-63 = Service missing.</para>
        /// </returns>
        /// <remarks>This value is contained in the certificate for the license and the CheckLicense function will get the value. The value is a simple way for the publisher to encrypt a value into the license certificate. One use of this custom value is to disable certain functions in the application based on offline license information.</remarks>

        public int nPutGeneralPurpose(long parmValue)
        {
            ApplicationException X;
            var msg = "";
            int ds = 0;
            var ro = new Random();
            // rd is always at least 1. The checksum below mixes it with the three constants,
            // reduces the result to 0 to 9999, and then reduces it modulo parmValue.
            long rd = 1000 * ro.Next() + 1;
            long dv = mConstantY + rd * mConstantX % mConstantZ;
            long ed = mConstantX * mConstantY + mConstantZ * mConstantX;
            long rd2 = (mConstantZ + mConstantX) * mConstantY;
            long td = mConstantX * mConstantY * mConstantZ;
            long bv = (dv + ed + rd2 + td) % 10000;
            // A parmValue of 0 throws DivideByZeroException here. This happens outside the try
            // block, so the exception is not wrapped as ApplicationException.
            bv = bv % parmValue;

            try
            {
                try
                {
                    ds = nPutGeneralPurpose2(parmValue, rd, bv);
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            return ds;
        }
        /// <summary>
        /// This overload sends a caller-computed random number and checksum unchanged, bypassing
        /// the constant-based calculation.
        /// </summary>
        public int nPutGeneralPurpose(long parmValue, long parmRandomNumber, long parmChecksum)
        {
            ApplicationException X;
            var msg = "";
            int ds = 0;
            try
            {
                try
                {
                    ds = nPutGeneralPurpose2(parmValue, parmRandomNumber, parmChecksum);
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            return ds;
        }
        private int nPutGeneralPurpose2(long parmValue, long parmRandomNumber, long parmChecksum)
        {
            ApplicationException X;
            var msg = "";
            int ds = 0;
            try
            {
                try
                {
                    ds = PutGeneralPurpose(ref parmValue, ref parmRandomNumber, ref parmChecksum);
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            return ds;
        }

        ///<summary>Removes the license from the computer and returns a Removal code.</summary>

        /// <param name="parmRemovalCode">Code to use to reinstall the license.</param>
        /// <returns>RemoveLicense method returns these values:
        /// <para>0 = Successful return.</para>
        /// <para>-2 = Bad parameter.</para>
        /// <para>-4 = Product not authorized.</para>
        /// <para>-9 =  Cannot open drive.</para>
        /// <para>-11 = Service install failed.</para>
        /// <para>-12 = Service failure.</para>
        /// <para>-13 = Hard drive read failure.</para>
        /// <para>-25 = Concurrent users exceeded.</para>
        /// <para>-36 = User is changing date.</para>
        /// <para>-37 = No drive present.</para>
        /// <para>-59 = Function not allowed.</para>
        /// <para>-90 = Bad product authorization.</para>
        /// <para>-93 = No removal entry found.</para>
        /// <para>-94 = Product not installed to any hard drive.</para>
        /// <para>-95 = Product not removed to any media.</para>
        /// </returns>
        ///<remarks>After you call the RemoveLicense method you can move the license using a flash drive to another computer if desired.  Use the InternetActivate method to use the removal code on another computer, or contact our sales department to get a new license.  For instance, you can use the RemoveLicense method to remove the license from your computer and then install it on a new computer without having to contact sales.</remarks>

        public static int nRemoveLicense(ref string parmRemovalCode)
        {
            ApplicationException X;
            var msg = "";
            int ds = 0;
            // The native call writes the removal code into this buffer, which holds 20 characters.
            // parmRemovalCode is set only when the result is CPROT_OK and otherwise keeps the
            // caller's value.
            var rc = new StringBuilder(20);
            try
            {
                try
                {
                    ds = RemoveLicense(rc);
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            if (ds == NLS.CPROT_OK)
            {
                parmRemovalCode = rc.ToString();
            }

            return ds;
        }

        ///<summary>Removes a license to a licensing media.</summary>
        /// <param name="parmDriveLetter">The letter of the drive or device to save the license to.</param>
        /// <returns>nRemoveToMedia method returns these  results:
        /// <para>0 = Successful return.</para>
        /// <para>-2 = Bad parameter.</para>
        /// <para>-3 = Bad unlock code.</para>
        /// <para>-4 = Product not authorized.</para>
        /// <para>-9 = Cannot open drive.</para>
        /// <para>-11 = Service install failed.</para>
        /// <para>-12 = Service failure.</para>
        /// <para>-13 = Hard drive read failure.</para>
        /// <para>-25 = Concurrent users exceeded.</para>
        /// <para>-36 = User is changing date.</para>
        /// <para>-37 = No drive present.</para>
        /// <para>-59 = Function not allowed.</para>
        /// <para>-63 = Service missing.</para>
        /// <para>-103 = Moving license not permitted.</para>
        /// </returns>
        ///<remarks>Use this routine to move the execute the DLL Remove License method, and copy the license to media having an unlock key.  The license can only be moved to the same floppy drive, or flash-device that ran the DLL Initialize Media method.</remarks>

        public int nRemoveToMedia(string parmDriveLetter)
        {
            ApplicationException X;
            var msg = "";
            int ds = 0;
            try
            {
                try
                {
                    ds = RemoveToMedia(parmDriveLetter);
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            return ds;
        }

        ///<summary>Returns the licensing back to the server and re-issues the code.</summary>

        /// <param name="parmLicenseCode">The License code.</param>
        /// <param name="parmProxyPort">The proxy port number.</param>
        /// <param name="parmPortNumber">The port number of the web site.</param>
        /// <returns>nReturnLicense method returns these values:
        /// <para>0 = Successful return.</para>
        /// <para>-2 = Bad parameter.</para>
        /// <para>-3 = Bad unlock code.</para>
        /// <para>-4 = Product not authorized.</para>
        /// <para>-9 = Cannot open drive.</para>
        /// <para>-12 = Service failure.</para>
        /// <para>-17 = Internet DLL not present.</para>
        /// <para>-18 =  Cannot load Internet DLL.</para>
        /// <para>-19 = Error getting unlocking code.</para>
        /// <para>-20 = Invalid license number.</para>
        /// <para>-21 = Invalid installation ID.</para>
        /// <para>-22 = Wrong license number.</para>
        /// <para>-23 = License number already used.</para>
        /// <para>-24 = Cannot access web site.</para>
        /// <para>-25 = Concurrent users exceeded.</para>
        /// <para>-32 = License already returned.</para>
        /// <para>-33 = DLL not customized.</para>
        /// <para>-34 = Undefined license condition.</para>
        /// <para>-35 = Subtraction amount greater than uses.</para>
        /// <para>-36 = User is changing date.</para>
        /// <para>-37 = No drive present.</para>
        /// <para>-59 = Function not allowed.</para>
        /// <para>-68 = Cannot connect to Internet.</para>
        /// <para>-74 = Problem with Internet connection.</para>
        /// <para>-76 = Socket error 1.</para>
        /// <para>-77 = Socket error 2.</para>
        /// <para>-78 = Cannot send data.</para>
        /// <para>-79 = Cannot receive data.</para>
        /// <para>-80 = License read failure.</para>
        /// <para>-81 = License write failure.</para>
        /// <para>-87 = Win98 or ME.</para>
        /// <para>-89 = User is changing time.</para>
        /// <para>-101 = License activated on different computer.</para>
        /// <para>-102 = Unlocking Keys Not Allowed. Product can only be activated.</para>
        /// <para>-108 = Insufficient permissions.</para>
        /// <para>-110 = Register trial error.</para>
        /// <para>-112 = Check registration error.</para>
        /// <para>-113 = Transmission error. Data stream corrupted during transmission.</para>
        /// </returns>
        public static int nReturnLicense(string parmLicenseCode, string parmProxyPort, int parmPortNumber)
        {
            ApplicationException X;
            var msg = "";
            int n1 = 0;
            var pp = new StringBuilder(parmProxyPort, 100);
            int pn = parmPortNumber;
            string pu = mProxyUsername;
            string pw = mProxyPassword;
            int n2 = 0;
            try
            {
                try
                {
                    // This follows the same proxy rules as nInternetActivate: an empty port means
                    // null is sent, and stored credentials are sent first when present.
                    if (pp.Length == 0)
                    {
                        n1 = ReturnLicense(parmLicenseCode, null, pn);
                    }
                    else
                    {
                        if (pu != string.Empty)
                        {
                            n2 = nEnterAuthenticationInformation(pu, pw);

                            if (n2 != 0)
                            {
                                msg = "Error EnterAuthenticationInformation Return Result=" + n2.ToString();
                                X = new ApplicationException(msg);
                                throw X;
                            }
                        }

                        n1 = ReturnLicense(parmLicenseCode, pp, pn);
                    }
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            return n1;
        }

        ///<summary>Returns the version of filechck.dll.</summary>
        /// <returns>return value is the version number.</returns>
        public static int nReturnVersion()
        {
            ApplicationException X;
            var msg = "";
            int ds = 0;
            try
            {
                try
                {
                    ds = ReturnVersion();
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            return ds;
        }

        /// <summary>Starts the evaluation period with a message.</summary>

        /// <param name="parmMessage">"Demo" or some other value..</param>
        /// <returns>nStartDemo returns these constant values:
        /// <para>nOK = Successful return.</para>
        /// <para>-2 = Bad parameter.</para>
        /// <para>-4 = Product not authorized.</para>
        /// <para>-5 = Demo has expired.</para>
        /// <para>-6 = No demo uses left.</para>
        /// <para>-9 = Cannot open drive.</para>
        /// <para>-10 = Cannot find hard drive.</para>
        /// <para>-11 = Service install failed.</para>
        /// <para>-12 = Service failure.</para>
        /// <para>-13 = Hard drive read failure.</para>
        /// <para>-16 = Find entry failure.</para>
        /// <para>-25 = Concurrent users exceeded.</para>
        /// <para>-36 = User is changing date.</para>
        /// <para>-37 = No drive present.</para>
        /// <para>-63 = Service missing.</para>
        /// </returns>
        /// <remarks>nStartDemo methos starts a user-defined interval manager.  This method is typically set to run with every start of application more than once.  Demo minutes are stored on the local machine's hard drive.The minute time span works on a background process, and it will shut down the application when the time expires. The Minutes can be returned to the evaluation tank by rebooting the computer.  The following commands are used for Minutes...Initialize Media, Remove to Media, Install from Media, Install License, and Return License.  These commands work independently of a Network server with use of a Communication method.  Examples include the Internet, a direct cable connection, or a USB or Bluetooth Port.  The RESET  or activation key will only be sent if the program has not been used.  Minutes used-up can never be restored.
        /// Example:
        /// oStartDemo("Demo")</remarks>

        public int nStartDemo(string parmMessage)
        {
            ApplicationException X;
            var msg = "";
            int ds = 0;
            try
            {
                try
                {
                    ds = StartDemo(parmMessage);
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            return ds;
        }

        public int nStartDemoAdvanced(string parmProcessPath)
        {
            ApplicationException X;
            var msg = "";
            int ds = 0;
            try
            {
                try
                {
                    ds = StartDemoAdvanced(parmProcessPath);
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            return ds;
        }

        ///<summary>Allows removal of use from the license.</summary>

        /// <param name="parmUses">Number of uses to subtract.</param>
        /// <param name="parmUsesNum">The label number of the license to affect.</param>
        /// <returns>nSubtractUses method returns these constant values:
        /// <para>0 = Successful return.</para>
        /// <para>-2 = Bad parameter or uses not yet returned.</para>
        /// <para>-4 = Product not authorized.</para>
        /// <para>-9 = Cannot open drive.</para>
        /// <para>-10 = Cannot find hard drive.</para>
        /// <para>-11 = Service install failed.</para>
        /// <para>-12 = Service failure.</para>
        /// <para>-13 = Hard drive read failure.</para>
        /// <para>-14 = Hard drive write failure.</para>
        /// <para>-16 = Find entry failure.</para>
        /// <para>-25 = Concurrent users exceeded.</para>
        /// <para>-35 = Subtraction amount greater than uses.</para>
        /// <para>-36 = User is changing date.</para>
        /// <para>-59 = Function not allowed.</para>
        /// <para>-63 = Service missing.</para>
        /// </returns>
        /// <remarks>nSubtractUses methos allows removal of use from the license.  Your application can call this method if you want to decrement or set the limit of uses using uses from the license.</remarks>

        public static int nSubtractUses(long parmUses, long parmUsesNum)
        {
            ApplicationException X;
            var msg = "";
            int ds = 0;
            try
            {
                try
                {
                    ds = SubtractUses(ref parmUses, ref parmUsesNum);
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            return ds;
        }

        /// <summary>Updates the computer time to the license.</summary>
        /// <returns>nUpdateTime method returns these constant values:
        /// <para>0 = Successful return.</para>
        /// <para>-2 = Bad parameter.</para>
        /// <para>-4 = Product not authorized.</para>
        /// <para>-9 = Cannot open drive.</para>
        /// <para>-10 = Cannot find hard drive.</para>
        /// <para>-11 = Service install failed.</para>
        /// <para>-12 = Service failure.</para>
        /// <para>-13 = Hard drive read failure.</para>
        /// <para>-14 = Hard drive write failure.</para>
        /// <para>-16 =  Find entry failure.</para>
        /// <para>-25 = Concurrent users exceeded.</para>
        /// <para>-36 = User is changing date.</para>
        /// <para>-37 = No drive present.</para>
        /// <para>-63 = Service missing.</para>
        /// </returns>
        /// <remarks>Updates the computer time to the license.</remarks>

        public int nUpdateTime()
        {
            ApplicationException X;
            var msg = "";
            int ds = 0;
            try
            {
                try
                {
                    ds = UpdateTime();
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            return ds;
        }

        /// <summary>Returns whether the license requires a certificate.</summary>
        /// <returns>nUsesLicenseCertificate method returns these constant values:
        /// <para>0 = The license does not require a certificate.</para>
        /// <para>1 = The license requires a certificate.</para>
        /// <para>-2 = Bad parameter.</para>
        /// <para>-4 = Product not authorized.</para>
        /// <para>-9 = Cannot open drive.</para>
        /// <para>-10 = Cannot find hard drive.</para>
        /// <para>-11 = Service install failed.</para>
        /// <para>-12 = Service failure.</para>
        /// <para>-13 = Hard drive read failure.</para>
        /// <para>-16 = Find entry failure.</para>
        /// <para>-25 = Concurrent users exceeded.</para>
        /// <para>-36 = User is changing date.</para>
        /// <para>-37 = No drive present.</para>
        /// <para>-59 = Function not allowed.</para>
        /// <para>-63 = Service missing.</para>
        /// </returns>
        /// <remarks>Returns whether the license requires a certificate.</remarks>

        public static int nUsesLicenseCertificate()
        {
            ApplicationException X;
            string msg = "";
            int n1 = 0;
            n1 = nReturnVersion();

            if (n1 < 593)
            {
                msg = "Function not allowed.";
                throw new ApplicationException(msg);
            }

            int n2 = 0;
            try
            {
                try
                {
                    n2 = UsesLicenseCertificate();
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            return n2;
        }

        ///<summary>Validates the DLL.</summary>

        /// <returns>nValidateDLL returns these values:
        /// <para>1 = DLL Invalid Return value (see -36).</para>
        /// <para>0 = Bad parameter.</para>
        /// <para>-39 = DLLNT.dll is missing.</para>
        /// <para>-40 = DLL9X.dll is missing.</para>
        /// <para>-41 = The file "USBDLL9X.DLL" is missing.</para>
        /// <para>-53 = The file ASTDLL.dll is missing.</para>
        /// <para>-54 = ASTDLL.dll is the wrong version.</para>
        /// <para>-59 = Function not allowed.</para>
        /// <para>-69 = License number not authorized.</para>
        /// <para>-71 = VMware environment (VMware).</para>
        /// <para>-72 = Vpc environment (Microsoft).</para>
        /// <para>-88 = Demo time expired</para>
        /// <para>-99 = Computer is backdated.</para>
        /// </returns>
        /// <remarks>The nValidateDLL method must be called before executing CheckLicense method.</remarks>

        public static int nValidateDLL()
        {
            // nValidateDLL is a precondition for nCheckLicense(). It throws when the customer or
            // product ID is zero, when the DLL cannot be loaded, or when the validation answer
            // does not match. Otherwise it returns 1.
            ApplicationException X;
            var msg = "";
            int ds = 0;
            int p = 0;
            if (mCustomerID == 0 || mProductID == 0)
            {
                msg = "Missing parameter.";
                X = new ApplicationException(msg);
                throw X;
            }

            var ro = new Random();

            if (mConstantX != 0)
            {
                // The random parm value is sent to the DLL, and mOffset is the amount the DLL is
                // expected to add to a valid answer of 1, for example mConstantX + (mParmValue *
                // mConstantY) % mConstantZ.
                mParmValue = 500 * ro.Next();
                mParmValue = mParmValue + 1;
                mOffset = mConstantX + mParmValue * mConstantY % mConstantZ;
            }
            else
            {
                // With the constants unset (X = 0), the fixed parm 50 and an offset of 0 are used,
                // so the DLL must return exactly 1.
                mParmValue = 50;
                mOffset = 0;
            }


            try
            {
                try
                {
                    p = nValidateDLL2(mCustomerID, mProductID, mParmValue);
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            // Removing the offset must leave exactly 1. Any other result throws with the same
            // "missing" message as a load failure, so callers cannot tell the two apart.
            ds = p - mOffset;

            if (ds != 1)
            {
                msg = "\"filechck.dll\" missing.";
                X = new ApplicationException(msg);
                throw X;
            }

            return ds;
        }

        ///<summary>Returns the value of the validate procedure.</summary>
        ///<param name="parmCustomerNumber">Customer number.  </param>
        ///<param name="parmShortProductNumber">Product number.</param>
        ///<param name="parmValue">A random number from 501 to 999.</param>
        ///<returns>nValidateDLL method returns these values:
        ///<para>1 = DLL Invalid Return value (see -36).</para>
        /// <para>0 = Bad parameter.</para>
        /// <para>-39 = DLLNT.dll is missing.</para>
        /// <para>-40 = DLL9X.dll is missing.</para>
        /// <para>-41 = The file "USBDLL9X.DLL" is missing.</para>
        /// <para>-53 = The file ASTDLL.dll is missing.</para>
        /// <para>-54 = ASTDLL.dll is the wrong version.</para>
        /// <para>-59 = Function not allowed.</para>
        /// <para>-69 = License number not authorized.</para>
        /// <para>-71 = VMware environment (VMware).</para>
        /// <para>-72 = Vpc environment (Microsoft).</para>
        /// <para>-88 = Demo time expired</para>
        /// <para>-99 = Computer is backdated.</para>
        /// </returns>
        /// <remarks>The customer number and product must be passed to this procedure.  The nValidateDLL method must be called before executing CheckLicense method.</remarks>

        public static int nValidateDLL(int parmCustomerNumber, int parmShortProductNumber, int parmValue)
        {
            ApplicationException X;
            var msg = "";
            int ds = 0;
            try
            {
                try
                {
                    ds = nValidateDLL2(parmCustomerNumber, parmShortProductNumber, parmValue);
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            return ds;
        }

        /// <summary>
        /// The zero check is repeated here because the public three-argument overload reaches this
        /// method without the checks in nValidateDLL().
        /// </summary>
        private static int nValidateDLL2(long parmCustomerNumber, long parmProductNumber, int parmValue)
        {
            ApplicationException X;
            var msg = "";
            int ds = 0;
            if (parmCustomerNumber == 0L || parmProductNumber == 0L)
            {
                msg = "Missing parameter.";
                X = new ApplicationException(msg);
                throw X;
            }

            // The values are copied into locals because the native call takes them by reference
            // and may write to them. The caller's values stay untouched.
            long cn = parmCustomerNumber;
            long pn = parmProductNumber;
            long v = parmValue;


            try
            {
                try
                {
                    ds = ValidateDLL(ref cn, ref pn, ref v);
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            return ds;
        }

        /// <summary>Returns a time-based license date for expiration.</summary>
        /// <param name="parmMonth">Month of the license expiration or revolution day.</param>
        /// <param name="parmDay">Day of the license expiration or revolution day.</param>
        /// <param name="parmYear">Year of the license expiration or revolution day.</param>
        /// <returns>nViewExpirationDate returns these  values:
        /// <para>0 = Successful return (See parmMonth, ParmDay, and ParmYear, and mExpiryDate).</para>     
        /// <para>-2 = Bad parameter. </para>
        /// <para>-4 = Product not authorized.</para>
        /// <para>-9 = Cannot open drive.</para>
        /// <para>-10 = Cannot find hard drive.</para>
        /// <para>-11 = Service install failed.</para>
        /// <para>-12 = Service failure.</para>
        /// <para>-13 = Hard drive read failure.</para>
        /// <para>-16 =  Find entry failure.</para>
        /// <para>-25 = Concurrent users exceeded.</para>
        /// <para>-36 = User is changing date.</para>
        /// <para>-37 = No drive present.</para>
        /// <para>-63 = Service missing.</para>
        /// </returns>
        /// <remarks>Read Only. This procedure returns the variable  mExpiryDate with a lease, demo, trial, rental, subscription, or maintenance expiration date.  If applicable, this expiration date is available for reading within the application when the method is executed without any parameters passed.  If no limit exists then the expiration is 12/31/9999.  The lease expiration date is used to limit an application to an annual maintenance program.   The demo, trial, rental, subscription, annual maintenance, or evaluation expiration date is determined from the run date of the nStartDemo program,  or the run date of the activation (unlock) program - whichever is later.</remarks>

        public static int nViewExpirationDate(ref long parmMonth, ref long parmDay, ref long parmYear)
        {
            ApplicationException X;
            string msg = "";
            var ds = 0;
            try
            {
                try
                {
                    ds = ViewExpirationDate(ref parmMonth, ref parmDay, ref parmYear);
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            // The date string is built in M/D/Y order and parsed with the en-US culture, so the
            // parse does not depend on the machine culture. For example, 12/31/9999 parses as the
            // end of year 9999.
            var culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            var style = System.Globalization.DateTimeStyles.None;

            // Parse a date in the "en-US" culture. 
            var ns = parmMonth.ToString() + "/" + parmDay.ToString() + "/" + parmYear.ToString();

            // A failed parse, or a non-OK result, leaves mExpiryDate at its previous value, which
            // is DateTime.MinValue if it was never set.
            if (ds == NLS.CPROT_OK && DateTime.TryParse(ns, culture, style, out DateTime rd))
            {
                mExpiryDate = rd;
            }

            return ds;
        }

        ///<summary>Returns the computer time.</summary>

        /// <returns>nViewTime method returns these  constant values:
        /// <para>0 = Successful return.</para>
        /// <para>-2 = Bad parameter.</para>
        /// <para>-4 = Product not authorized.</para>
        /// <para>-9 = Cannot open drive.</para>
        /// <para>-10 = Cannot find hard drive.</para>
        /// <para>-11 = Service install failed.</para>
        /// <para>-12 = Service failure.</para>
        /// <para>-13 = Hard drive read failure.</para>
        /// <para>-16 = Find entry failure.</para>
        /// <para>-25 = Concurrent users exceeded.</para>
        /// <para>-36 = User is changing date.</para>
        /// <para>-37 = No drive present.</para>
        /// <para>-63 = Service missing.</para>
        /// </returns>
        /// <remarks>Read Only. This procedure returns the number of demo minutes remaining.</remarks>

        public int nViewTime()
        {
            ApplicationException X;
            var msg = "";
            int ds = 0;
            try
            {
                try
                {
                    ds = ViewTime();
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            return ds;
        }

        ///<summary>Returns the number of demo uses remaining.</summary>
        /// <param name="parmUses">Number of uses.</param>
        /// <returns>nViewUses returns these constant values:
        /// <para>0 = Successful return.</para>
        /// <para>-2 = Bad parameter.</para>
        /// <para>-4 = Product not authorized.</para>
        /// <para>-9 = Cannot open drive.</para>
        /// <para>-10 = Cannot find hard drive.</para>
        /// <para>-11 = Service install failed.</para>
        /// <para>-12 = Service failure.</para>
        /// <para>-13 = Hard drive read failure.</para>
        /// <para>-16 =  Find entry failure.</para>
        /// <para>-25 = Concurrent users exceeded.</para>
        /// <para>-36 = User is changing date.</para>
        /// <para>-37 = No drive present.</para>
        /// <para>-63 = Service missing.</para>
        /// </returns>

        public static int nViewUses(long parmUses)
        {
            ApplicationException X;
            var msg = "";
            int ds = 0;
            try
            {
                try
                {
                    ds = ViewUses(ref parmUses);
                }
                catch (DllNotFoundException)
                {
                    msg = "\"filechck.dll\" missing.";
                }
                catch (Exception Y)
                {
                    msg = Y.Message;
                }
            }
            finally
            {
                if (msg != string.Empty)
                {
                    X = new ApplicationException(msg);
                    throw X;
                }
            }

            return ds;
        }

        /// <summary>Checks your application's authorization.  Run this method each time your product runs before displaying or running anything.</summary>
        /// <returns>Messages as follows:  
        /// <para>This program must be unlocked to use -- return false.</para>
        /// </returns>
        public string[] CheckAuthorization()
        {
            // CheckAuthorization returns a two-element array. Element 0 is CPROT_RETURN_TRUE or
            // CPROT_RETURN_FALSE, and element 1 is a user-facing message, which is empty on plain
            // success. It throws only when the customer or product ID is zero.
            ApplicationException X;
            string msg;
            int l;
            int ds = 0;
            int rk;
            long rn = 0;
            var su = new string[2];
            var ro = new Random();

            if (mCustomerID == 0 || mProductID == 0)
            {
                msg = "Missing parameter.";
                X = new ApplicationException(msg);
                throw X;
            }

            long cn = mCustomerID;
            long pn = mProductID;
            long cx = mConstantX;
            long cy = mConstantY;
            long cz = mConstantZ;

            if (cx != 0)
            {
                // The upper bound is exclusive, so rn ranges from 1 to 499.
                rn = ro.Next(1, 500);
                ds = (int)(cx + rn * cy % cz);
            }
            else
            {
                rn = 50;
            }

            // cn and pn were already checked against zero above, so this block always runs. It
            // validates the DLL before the license check is made.
            if (cn != 0 && pn != 0)
            {
                // The random draw and expected offset are computed again here. ValidateDLL
                // receives rn, and its result is compared with ds right after the call, so the two
                // must come from the same draw.
                if (cx != 0)
                {
                    rn = ro.Next(1, 500);
                    ds = (int)(cx + rn * cy % cz);
                }
                else
                {
                    rn = 50;
                    ds = 0;
                }

                // Native failures become a FAIL result with a message rather than an exception,
                // unlike the n-prefixed wrappers, which throw ApplicationException.
                try
                {
                    rk = ValidateDLL(ref cn, ref pn, ref rn);
                }
                catch (DllNotFoundException)
                {
                    su[0] = CPROT_RETURN_FALSE;
                    su[1] = "Authorization component not found.";
                    return su;
                }
                catch (Exception Y)
                {
                    su[0] = CPROT_RETURN_FALSE;
                    su[1] = "Unknown error [" + Y.Message + "].";
                    return su;
                }

                // After the offset is removed, the DLL must answer exactly 1. Any other value is
                // reported as a mismatched product DLL.
                rk -= ds;

                if (rk != 1)
                {
                    su[0] = CPROT_RETURN_FALSE;
                    su[1] = "One of the support DLLs in this folder is for a different product. Run setup again.";
                    return su;
                }
            }

            // This is a fresh draw from 1 to 1499 for CheckLicense. ds must be recomputed from
            // this rn before the call, because rn is passed by reference and is replaced by the
            // license type code.
            if (cx != 0)
            {
                // The upper bound is exclusive, so rn ranges from 1 to 1499.
                rn = ro.Next(1, 1500);
                ds = (int)(cx + rn * cy % cz);
            }
            else
            {
                rn = 50;
                ds = 0;
            }

            // On return, l holds the offset-shifted status or count, and rn holds the license type
            // code (0 to 20), which every test below reads.
            try
            {
                l = CheckLicense(ref rn);
            }
            catch (DllNotFoundException)
            {
                su[0] = CPROT_RETURN_FALSE;
                su[1] = "Authorization component not found.";
                return su;
            }
            catch (Exception Y)
            {
                su[0] = CPROT_RETURN_FALSE;
                su[1] = "Unknown error [" + Y.Message + "].";
                return su;
            }

            // The offset only applies when the constants are set. With cx = 0, ds is 0 anyway, so
            // skipping the subtraction changes nothing.
            if (cx != 0)
            {
                l -= ds;
            }

            if (l == -39)
            {
                su[0] = CPROT_RETURN_FALSE;
                su[1] = "DLLNT.dll is missing.";
                return su;
            }
            if (l == -40)
            {
                su[0] = CPROT_RETURN_FALSE;
                su[1] = "DLL9X.dll is missing.";
                return su;
            }
            // Types 2 and 13 (unlimited, leased with limited uses), 3 and 4 (lease, limited uses)
            // and 8 (network) all pass only when the DLL reports the product authorized (10000).
            if (l == CPROT_PRODUCT_AUTHORIZED & (rn == 2L | rn == 13L))
            {
                su[0] = CPROT_RETURN_TRUE;
                su[1] = "";
                return su;
            }
            if (l == CPROT_PRODUCT_AUTHORIZED & (rn == 3L | rn == 4L))
            {
                su[0] = CPROT_RETURN_TRUE;
                su[1] = "";
                return su;
            }
            if (l == CPROT_PRODUCT_AUTHORIZED & rn == 8L)
            {
                su[0] = CPROT_RETURN_TRUE;
                su[1] = "";
                return su;
            }
            // For evaluation types 5, 6 and 7, l is a remaining count from 0 to 100. Zero means
            // the last day or use, not expiry, so it still returns SUCCESS.
            if (l >= 0 & l <= 100 & rn == 5L)
            {
                if (l == 0)
                {
                    su[0] = CPROT_RETURN_TRUE;
                    su[1] = "This program is running in Evaluation mode. This is your last day of evaluation.";
                }
                else
                {
                    su[0] = CPROT_RETURN_TRUE;
                    su[1] = "This program is running in Evaluation mode. You have " + l.ToString() + " days left.";
                }

                return su;
            }
            if (l >= 0 & l <= 100 & rn == 6L)
            {
                if (l == 0)
                {
                    su[0] = CPROT_RETURN_TRUE;
                    su[1] = "This program is running in Evaluation mode. This is your last evaluation trial.";
                }
                else
                {
                    su[0] = CPROT_RETURN_TRUE;
                    su[1] = "This program is running in Evaluation mode. You have " + l.ToString() + " evaluation trials left.";
                }

                return su;
            }
            if (l >= 0 & l <= 100 & rn == 7L)
            {
                if (l == 0)
                {
                    su[0] = CPROT_RETURN_TRUE;
                    su[1] = "This program is running in Evaluation mode. This is your last day of evaluation.";
                }
                else
                {
                    su[0] = CPROT_RETURN_TRUE;
                    su[1] = "This program is running in Evaluation mode. You have " + l.ToString() + " evaluation days left.";
                }

                return su;
            }
            // This test must stay after the non-negative type 7 test. It catches every negative
            // result for type 7, so the generic error branches below never see a type 7 failure.
            if (l < 0 & rn == 7L)
            {
                if (l == CPROT_LEASE_EXPIRED)
                {
                    su[0] = CPROT_RETURN_FALSE;
                    su[1] = "Your evaluations are over.";
                }
                else
                {
                    su[0] = CPROT_RETURN_FALSE;
                    su[1] = "The evaluation period has expired.";
                }

                return su;
            }
            // A lease still running (type 3 or 13) with 0 to 48 left is reported as a warning, not
            // a failure. Authorized leases were already accepted by the 10000 tests above.
            if (l >= 0 & l <= 48 & (rn == 3L | rn == 13L))
            {
                if (l == 0)
                {
                    su[0] = CPROT_RETURN_TRUE;
                    su[1] = "This is the last day of your license period.";
                }
                else
                {
                    su[0] = CPROT_RETURN_TRUE;
                    su[1] = "This program's license period is about to expire. You have " + l.ToString() + " days left in this license period.";
                }

                return su;
            }
            // The expired states pair a negative status with a matching type: -4 with 1, -5 with
            // 9, -6 with 10, -7 with 11 and -8 with 12. A status without its type falls through to
            // the generic branches below.
            if (l == -4 & rn == 1L)
            {
                su[0] = CPROT_RETURN_FALSE;
                su[1] = "This program must be unlocked to use.";
                return su;
            }
            if (l == -5 & rn == 9L)
            {
                su[0] = CPROT_RETURN_FALSE;
                su[1] = "The evaluation period has expired.";
                return su;
            }
            if (l == -6 & rn == 10L)
            {
                su[0] = CPROT_RETURN_FALSE;
                su[1] = "There are no more evaluation uses.";
                return su;
            }
            if (l == -7 & rn == 11L)
            {
                su[0] = CPROT_RETURN_FALSE;
                su[1] = "The lease period has expired.";
                return su;
            }
            if (l == -8 & rn == 12L)
            {
                su[0] = CPROT_RETURN_FALSE;
                su[1] = "All uses have been exhausted.";
                return su;
            }
            if (l == CPROT_SERVICE_INSTALL_FAILED)
            {
                su[0] = CPROT_RETURN_FALSE;
                su[1] = "Unable to install Windows Service.";
                return su;
            }
            if (l == CPROT_SERVICE_FAILURE)
            {
                su[0] = CPROT_RETURN_FALSE;
                su[1] = "Windows Service failure.";
                return su;
            }
            if (l == CPROT_HARDDRIVE_READ_FAILURE)
            {
                su[0] = CPROT_RETURN_FALSE;
                su[1] = "Unable to read from hard drive.";
                return su;
            }
            if (l == CPROT_HARDDRIVE_WRITE_FAILURE)
            {
                su[0] = CPROT_RETURN_FALSE;
                su[1] = "Unable to write to hard drive.";
                return su;
            }
            if (l == CPROT_NO_ROOM_FOR_ENTRY)
            {
                su[0] = CPROT_RETURN_FALSE;
                su[1] = "License access failure 1.";
                return su;
            }
            if (l == CPROT_FIND_ENTRY_FAILURE)
            {
                su[0] = CPROT_RETURN_FALSE;
                su[1] = "License access failure 2.";
                return su;
            }
            if (l == CPROT_CONCURRENT_USERS_EXCEEDED)
            {
                su[0] = CPROT_RETURN_FALSE;
                su[1] = "Maximum number of cuncurrent users exceeded.";
                return su;
            }
            if (l == CPROT_UNABLE_TO_READ_FROM_MEDIA)
            {
                su[0] = CPROT_RETURN_FALSE;
                su[1] = "Unable to read USB Key.";
                return su;
            }
            if (l == CPROT_UNABLE_TO_WRITE_TO_MEDIA)
            {
                su[0] = CPROT_RETURN_FALSE;
                su[1] = "Unable to write to USB Key.";
                return su;
            }
            if (l == CPROT_DLL_NOT_CUSTOMIZED)
            {
                su[0] = CPROT_RETURN_FALSE;
                su[1] = "Publisher supplied non-customized DLL.";
                return su;
            }
            if (l == CPROT_UNDEFINED_LICENSE_CONDITION)
            {
                su[0] = CPROT_RETURN_FALSE;
                su[1] = "License state undefined - reinstall authorization.";
                return su;
            }
            if (l == CPROT_USER_IS_CHANGING_DATE)
            {
                su[0] = CPROT_RETURN_FALSE;
                su[1] = "Securtiy bypass attempted - product must be reauthorized.";
                return su;
            }
            if (l == CPROT_DLLNT_MISSING)
            {
                su[0] = CPROT_RETURN_FALSE;
                su[1] = "DLLNT.dll is missing.";
                return su;
            }
            if (l == CPROT_ASTDLL_MISSING)
            {
                su[0] = CPROT_RETURN_FALSE;
                su[1] = "File astdll.dll is missing.";
                return su;
            }
            if (l == CPROT_ASTDLL_VERSION_NOT_CURRENT)
            {
                su[0] = CPROT_RETURN_FALSE;
                su[1] = "File astdll.dll is not current.";
                return su;
            }
            if (l == CPROT_WRITE_DOES_NOT_VERIFY)
            {
                su[0] = CPROT_RETURN_FALSE;
                su[1] = "Media is bad or computer is not writing correctly.";
                return su;
            }
            if (l == CPROT_UNABLE_VERIFY_WRITE)
            {
                su[0] = CPROT_RETURN_FALSE;
                su[1] = "Media defective or computer not reading correctly.";
                return su;
            }
            if (l == CPROT_SERVICE_MISSING)
            {
                su[0] = CPROT_RETURN_FALSE;
                su[1] = "File astsrv.exe is missing.";
                return su;
            }
            if (l == CPROT_ERROR_GETTING_DISK_SPECIFICATIONS)
            {
                su[0] = CPROT_RETURN_FALSE;
                su[1] = "File dllnt.dll is not current version.";
                return su;
            }
            if (l == CPROT_SERVICE_VERSION_NOT_CURRENT)
            {
                su[0] = CPROT_RETURN_FALSE;
                su[1] = "File astsrv.exe is not current version.";
                return su;
            }
            if (l == CPROT_VMWARE_ENVIRONMENT)
            {
                su[0] = CPROT_RETURN_FALSE;
                su[1] = "This product will not work in a VMWare environment.";
                return su;
            }
            if (l == CPROT_VPC_ENVIRONMENT)
            {
                su[0] = CPROT_RETURN_FALSE;
                su[1] = "This product will not work in a Virtual PC environment.";
                return su;
            }
            if (l == CPROT_LICENSE_READ_FAILURE)
            {
                su[0] = CPROT_RETURN_FALSE;
                su[1] = " Error reading license data.";
                return su;
            }
            if (l == CPROT_LICENSE_WRITE_FAILURE)
            {
                su[0] = CPROT_RETURN_FALSE;
                su[1] = "Error writing license data.";
                return su;
            }

            // Any code not matched above becomes "Unknown error." Only exactly 10000 reaches the
            // final SUCCESS.
            if (l != CPROT_PRODUCT_AUTHORIZED)
            {
                su[0] = CPROT_RETURN_FALSE;
                su[1] = "Unknown error.";
                return su;
            }


            su[0] = CPROT_RETURN_TRUE;
            su[1] = "";
            return su;
        }

        /// <summary>Returns the message associated with an error number.</summary>

        /// <param name="parmErrorNumber">The error number.</param>
        /// <returns>returns messages as a string.</returns>
        public static string nErrorMessage(int parmErrorNumber)
        {
            // Only negative error codes are mapped. Positive type codes, 0 and 10000 all fall to
            // the default case and return an empty string.
            switch (parmErrorNumber)
            {
                case CPROT_MISSING_PARM:
                    {
                        return "Missing parameter.";
                    }

                case CPROT_BAD_PARM:
                    {
                        return "Bad parameter.";
                    }

                case CPROT_BAD_UNLOCK_CODE:
                    {
                        return "Bad unlock code.";
                    }

                case CPROT_PRODUCT_NOT_AUTHORIZED:
                    {
                        return "Product not authorized.";
                    }

                case CPROT_DEMO_EXPIRED:
                    {
                        return "Demo expired.";
                    }

                case CPROT_EVAL_USES_EXPIRED:
                    {
                        return "Evaluation uses expired.";
                    }

                case CPROT_LEASE_EXPIRED:
                    {
                        return "Lease expired.";
                    }

                case CPROT_USES_EXHAUSTED:
                    {
                        return "Uses exhausted.";
                    }

                case CPROT_OPEN_DRIVE_FAILURE:
                    {
                        return "Cannot open drive.";
                    }

                case CPROT_CANNOT_FIND_HARD_DRIVE:
                    {
                        return "Cannot find hard drive.";
                    }

                case CPROT_SERVICE_INSTALL_FAILED:
                    {
                        return "Service install failed.";
                    }

                case CPROT_SERVICE_FAILURE:
                    {
                        return "Service failure.";
                    }

                case CPROT_HARDDRIVE_READ_FAILURE:
                    {
                        return "Hard drive read failure.";
                    }

                case CPROT_HARDDRIVE_WRITE_FAILURE:
                    {
                        return "Hard drive write failure.";
                    }

                case CPROT_NO_ROOM_FOR_ENTRY:
                    {
                        return "No room for entry.";
                    }

                case CPROT_FIND_ENTRY_FAILURE:
                    {
                        return "Find entry failure.";
                    }

                case CPROT_INTERNET_DLL_NOT_PRESENT:
                    {
                        return "Internet DLL not present.";
                    }

                case CPROT_CANNOT_LOAD_INTERNET_DLL:
                    {
                        return "Cannot load Internet DLL.";
                    }

                case CPROT_ERROR_GETTING_UNLOCKING_CODE:
                    {
                        return "Error getting unlocking code.";
                    }

                case CPROT_INVALID_LICENSE_NUMBER:
                    {
                        return "Invalid license number.";
                    }

                case CPROT_INVALID_INSTALLATION_ID:
                    {
                        return "Invalid Installation ID.";
                    }

                case CPROT_WRONG_LICENSE_NUMBER:
                    {
                        return "Wrong license number.";
                    }

                case CPROT_LICENSE_NUMBER_ALREADY_USED:
                    {
                        return "License number already used.";
                    }

                case CPROT_CANNOT_ACCESS_WEB_SITE:
                    {
                        return "Cannot access web site.";
                    }

                case CPROT_CONCURRENT_USERS_EXCEEDED:
                    {
                        return "Concurrent users exceeded.";
                    }

                case CPROT_UNABLE_TO_READ_FROM_MEDIA:
                    {
                        return "Unable to read from media.";
                    }

                case CPROT_UNABLE_TO_WRITE_TO_MEDIA:
                    {
                        return "Unable to write to media.";
                    }

                case CPROT_INVALID_MEDIA_DATA:
                    {
                        return "Invalid media data.";
                    }

                case CPROT_LICENSE_ALREADY_INSTALLED:
                    {
                        return "License already installed.";
                    }

                case CPROT_UNKNOWN_ERROR:
                    {
                        return "Unknown error.";
                    }

                case CPROT_INAPPROPRIATE_FUNCTION_CALL:
                    {
                        return "Inappropriate function call.";
                    }

                case CPROT_LICENSE_ALREADY_RETURNED:
                    {
                        return "License already returned.";
                    }

                case CPROT_DLL_NOT_CUSTOMIZED:
                    {
                        return "DLL not customized.";
                    }

                case CPROT_UNDEFINED_LICENSE_CONDITION:
                    {
                        return "Undefined license condition.";
                    }

                case CPROT_SUBTRACTION_AMOUNT_GREATER_THAN_USES:
                    {
                        return "Subtraction amount greater than uses.";
                    }

                case CPROT_USER_IS_CHANGING_DATE:
                    {
                        return "User is changing date.";
                    }

                case CPROT_NO_DRIVE_PRESENT:
                    {
                        return "No drive present.";
                    }

                case CPROT_NOT_INITIALIZED:
                    {
                        return "Not initialized.";
                    }

                case CPROT_DLLNT_MISSING:
                    {
                        return "DLLNT.dll is missing.";
                    }

                case CPROT_DLL9X_MISSING:
                    {
                        return "DLL9X.dll is missing.";
                    }

                case CPROT_USBDLL9X_MISSING:
                    {
                        return "The file \"USBDLL9X.DLL\" is missing.";
                    }

                case CPROT_ASTDLL_MISSING:
                    {
                        return "The file ASTDLL.dll is missing.";
                    }

                case CPROT_ASTDLL_VERSION_NOT_CURRENT:
                    {
                        return "ASTDLL.dll is the wrong version.";
                    }

                case CPROT_WRITE_DOES_NOT_VERIFY:
                    {
                        return "Write does not verify.";
                    }

                case CPROT_UNABLE_VERIFY_WRITE:
                    {
                        return "Unable verify write.";
                    }

                case CPROT_FUNCTION_NOT_ALLOWED:
                    {
                        return "Function not allowed.";
                    }

                case CPROT_SERVICE_MISSING:
                    {
                        return "Service missing.";
                    }

                case CPROT_ERROR_GETTING_DISK_SPECIFICATIONS:
                    {
                        return "Error getting disk specifications.";
                    }

                case CPROT_SERVICE_VERSION_NOT_CURRENT:
                    {
                        return "Service version not current.";
                    }

                case CPROT_CANNOT_CONNECT_TO_INTERNET:
                    {
                        return "Cannot connect to Internet.";
                    }

                case CPROT_LICENSE_NUMBER_NOT_AUTHORIZED:
                    {
                        return "License number not authorized.";
                    }

                case CPROT_ERROR_GETTING_REMOVAL_CODE:
                    {
                        return "Error getting removal code.";
                    }

                case CPROT_VMWARE_ENVIRONMENT:
                    {
                        return "Vmware environment (VMware).";
                    }

                case CPROT_VPC_ENVIRONMENT:
                    {
                        return "Vpc environment (Microsoft).";
                    }

                case CPROT_CUSTOMER_REGISTRATION_REQUIRED:
                    {
                        return "Customer registration required.";
                    }

                case CPROT_PROBLEM_WITH_INTERNET_CONNECTION:
                    {
                        return "Problem with Internet connection.";
                    }

                case CPROT_CANNOT_CONNECT_TO_WEB_SITE:
                    {
                        return "Cannot connect to web site.";
                    }

                case CPROT_SOCKET_ERROR_1:
                    {
                        return "Socket error 1.";
                    }

                case CPROT_SOCKET_ERROR_2:
                    {
                        return "Socket error 2.";
                    }

                case CPROT_CANNOT_SEND_DATA:
                    {
                        return "Cannot send data.";
                    }

                case CPROT_CANNOT_RECEIVE_DATA:
                    {
                        return "Cannot receive data.";
                    }

                case CPROT_LICENSE_READ_FAILURE:
                    {
                        return "License read failure.";
                    }

                case CPROT_LICENSE_WRITE_FAILURE:
                    {
                        return "License write failure.";
                    }

                case CPROT_MEDIA_INITIALIZED_ON_DRIVE_A:
                    {
                        return "Media initialized on drive a.";
                    }

                case CPROT_NO_INTERNAL_HARD_DRIVES_FOUND:
                    {
                        return "No hard drives found.";
                    }

                case CPROT_WRONG_COMPUTER:
                    {
                        return "Wrong computer.";
                    }

                case CPROT_DLLNT_VERSION_NOT_CURRENT:
                    {
                        return "DLLNT is not the current version.";
                    }

                case CPROT_TABLE_ERROR:
                    {
                        return "Table error.";
                    }

                case CPROT_WIN98_OR_ME:
                    {
                        return "Win98 or ME.";
                    }

                case CPROT_DEMO_TIME_EXPIRED:
                    {
                        return "Demo time expired.";
                    }

                case CPROT_USER_CHANGING_TIME:
                    {
                        return "User is changing time.";
                    }

                case CPROT_RETURNED_DATA_ERROR:
                    {
                        return "Data stream was corrupted during transmission.";
                    }

                case CPROT_COMPUTER_IS_BACKDATED:
                    {
                        return "Computer is backdated.";
                    }

                case CPROT_INTERNET_CONNECTION_REQUIRED:
                    {
                        return "Internet connection required.";
                    }

                case CPROT_LICENSE_ACTIVATED_ON_DIFFERENT_COMPUTER:
                    {
                        return "License activated on different computer.";
                    }

                case CPROT_UNLOCK_KEY_NOT_ALLOWED:
                    {
                        return "Unlocking Keys Not Allowed. Product can only be activated.";
                    }

                case CPROT_MOVING_LICENSE_NOT_PERMITTED:
                    {
                        return "Moving License Not Permitted. License may not be moved with a flash drive.";
                    }

                case CPROT_DRIVE_DOES_NOT_READ_RELIABLY:
                    {
                        return "Hard drive does not read reliably.";
                    }

                case CPROT_INSUFFICIENT_PERMISSIONS:
                    {
                        return "Insufficient permissions.";
                    }

                case CPROT_RAM_FAILURE:
                    {
                        return "RAM failure.";
                    }

                case CPROT_REGISTER_TRIAL_ERROR:
                    {
                        return "Register trial error.";
                    }

                case CPROT_TM_ERROR:
                    {
                        return "TM error.";
                    }

                case CPROT_CHECK_REGISTRATION_ERROR:
                    {
                        return "Check registration error.";
                    }

                case CPROT_TRANSMISSION_ERROR:
                    {
                        return "Transmission error.";
                    }

                case CPROT_LICENSE_TABLE_ALTERED1:
                    {
                        return "License table altered 1.";
                    }

                case CPROT_LICENSE_TABLE_ALTERED2:
                    {
                        return "License table altered 2.";
                    }

                case CPROT_LICENSE_TABLE_ALTERED3:
                    {
                        return "License table altered 3.";
                    }

                case CPROT_LICENSE_MUST_BE_REACTIVATED:
                    {
                        return "License must be reactivated.";
                    }

                // Callers test for this empty string to substitute their own message that includes
                // the code.
                default:
                    {
                        return "";
                    }
            }
        }
    }
}

// The completed delegates and event arguments of the operations of the web service client in miws.cs.
namespace TelriVik.Program.miws {

    public delegate void encryptCompletedEventHandler(object sender, encryptCompletedEventArgs e);

    public class encryptCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal encryptCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public delegate void decryptCompletedEventHandler(object sender, decryptCompletedEventArgs e);

    public class decryptCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal decryptCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public delegate void errorCompletedEventHandler(object sender, errorCompletedEventArgs e);

    public class errorCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal errorCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public delegate void maintenanceCompletedEventHandler(object sender, maintenanceCompletedEventArgs e);

    public class maintenanceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal maintenanceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public delegate void getSystemTimeCompletedEventHandler(object sender, getSystemTimeCompletedEventArgs e);

    public class getSystemTimeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal getSystemTimeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public delegate void chkLicenseKindCompletedEventHandler(object sender, chkLicenseKindCompletedEventArgs e);

    public class chkLicenseKindCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal chkLicenseKindCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public delegate void getLicenseKindCompletedEventHandler(object sender, getLicenseKindCompletedEventArgs e);

    public class getLicenseKindCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal getLicenseKindCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public delegate void chkSerialKeyCompletedEventHandler(object sender, chkSerialKeyCompletedEventArgs e);

    public class chkSerialKeyCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal chkSerialKeyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public delegate void searchUserIdFromSerialCompletedEventHandler(object sender, searchUserIdFromSerialCompletedEventArgs e);

    public class searchUserIdFromSerialCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal searchUserIdFromSerialCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public delegate void setMediaCountCompletedEventHandler(object sender, setMediaCountCompletedEventArgs e);

    public class setMediaCountCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal setMediaCountCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public delegate void getMediaCountAndBrokenCountCompletedEventHandler(object sender, getMediaCountAndBrokenCountCompletedEventArgs e);

    public class getMediaCountAndBrokenCountCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal getMediaCountAndBrokenCountCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public delegate void athLicenseCompletedEventHandler(object sender, athLicenseCompletedEventArgs e);

    public class athLicenseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal athLicenseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public delegate void chkCancelKeyCompletedEventHandler(object sender, chkCancelKeyCompletedEventArgs e);

    public class chkCancelKeyCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal chkCancelKeyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public delegate void creCancelKeyCompletedEventHandler(object sender, creCancelKeyCompletedEventArgs e);

    public class creCancelKeyCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal creCancelKeyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public delegate void insLicenseDataCompletedEventHandler(object sender, insLicenseDataCompletedEventArgs e);

    public class insLicenseDataCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal insLicenseDataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public delegate void cncLicenseCompletedEventHandler(object sender, cncLicenseCompletedEventArgs e);

    public class cncLicenseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal cncLicenseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public delegate void delLicenseDataCompletedEventHandler(object sender, delLicenseDataCompletedEventArgs e);

    public class delLicenseDataCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal delLicenseDataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public delegate void delForceLicenseDataCompletedEventHandler(object sender, delForceLicenseDataCompletedEventArgs e);

    public class delForceLicenseDataCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal delForceLicenseDataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public delegate void athAgencyLicenseCompletedEventHandler(object sender, athAgencyLicenseCompletedEventArgs e);

    public class athAgencyLicenseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal athAgencyLicenseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public delegate void cncAgencyLicenseCompletedEventHandler(object sender, cncAgencyLicenseCompletedEventArgs e);

    public class cncAgencyLicenseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal cncAgencyLicenseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public delegate void getDeviceProfileCompletedEventHandler(object sender, getDeviceProfileCompletedEventArgs e);

    public class getDeviceProfileCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal getDeviceProfileCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public delegate void getSoftwareCompletedEventHandler(object sender, getSoftwareCompletedEventArgs e);

    public class getSoftwareCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal getSoftwareCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public delegate void getFirmwareCompletedEventHandler(object sender, getFirmwareCompletedEventArgs e);

    public class getFirmwareCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal getFirmwareCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public delegate void getFirmwareVerInfoCompletedEventHandler(object sender, getFirmwareVerInfoCompletedEventArgs e);

    public class getFirmwareVerInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal getFirmwareVerInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public delegate void setFirmwareLogCompletedEventHandler(object sender, setFirmwareLogCompletedEventArgs e);

    public class setFirmwareLogCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal setFirmwareLogCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public delegate void createUserFileByXMLCompletedEventHandler(object sender, createUserFileByXMLCompletedEventArgs e);

    public class createUserFileByXMLCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal createUserFileByXMLCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public delegate void athUserInfoCompletedEventHandler(object sender, athUserInfoCompletedEventArgs e);

    public class athUserInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal athUserInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public delegate void athAgencyUserInfoCompletedEventHandler(object sender, athAgencyUserInfoCompletedEventArgs e);

    public class athAgencyUserInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal athAgencyUserInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public delegate void searchSoftwareCompletedEventHandler(object sender, searchSoftwareCompletedEventArgs e);

    public class searchSoftwareCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal searchSoftwareCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public delegate void searchProductCompletedEventHandler(object sender, searchProductCompletedEventArgs e);

    public class searchProductCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal searchProductCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }
}

/*
 * Holds shared printer state and the numeric codes a printer layer reports, with lookups from code
 * to message and severity. Codes 0 to 7 are connection states for Bluetooth, Wi-Fi and USB, while
 * 1000 to 1010 and 9999 are errors. StatusByCode and ErrorByCode map codes to display text, and
 * SeverityByCode marks only the three disconnected states as Danger.
 */
using Assets.scripts.Utility;

namespace Static_Printer
{
    public static class Static_PrinterVariable
    {
        public static bool IsConnected { get; set; }

        public static bool HasError { get; set; }

        /// <summary>
        /// These are mutable statics, not constants; the lookups below compare against whatever
        /// values they hold at call time.
        /// </summary>
        public static int BT_STATE_DISCONNECTED         = 0;
        public static int BT_STATE_LISTEN               = 1;
        public static int BT_STATE_CONNECTING           = 2;
        public static int BT_STATE_CONNECTED            = 3;
        public static int WIFI_STATE_CONNECTED          = 4;
        public static int WIFI_STATE_DISCONNECTED       = 5;
        public static int USB_STATE_CONNECTED           = 6;
        public static int USB_STATE_DISCONNECTED        = 7;

        /// <summary>
        /// As declared, the error codes do not overlap the state codes 0 to 7.
        /// </summary>
        public static int BT_NOT_AVALIBLE = 1000,
                          BT_UNABLE_CONNECT_TO_DEVICE = 1001,
                          BT_CONNECTION_LOST = 1002,
                          CONTEXT_ERROR = 1003,
                          WIFI_SEND_FAILED = 1004,
                          WIFI_CONNECT_ERROR = 1005,
                          USB_NOT_FIND_DEVICE = 1006,
                          USB_NO_PERMISSION = 1007,
                          BT_NO_PERMISSION = 1008,
                          DEVICE_NOT_CONNECTED = 1009,
                          IMAGE_NOT_FONUD = 1010,
                          NULL_POINTER_EXCEPTION = 9999 ;

        public enum PrinterCommunicationMode
        {
           Wifi = 0,
           Bluetooth = 1,
           USB = 2
        }

        /// <summary>
        /// Bluetooth is assumed until something assigns another mode.
        /// </summary>
        public static PrinterCommunicationMode CommunicationMode { get; set; } = PrinterCommunicationMode.Bluetooth;

        public static bool FiftyEightMM_Paper { get; set; } = true;

        /// <summary>
        /// Every code other than the three disconnected states yields Success, error codes such as
        /// 1002 included; for example 5 gives Danger and 3 gives Success.
        /// </summary>
        public static ErrorSeverity SeverityByCode(int code)
        {
            if (code == BT_STATE_DISCONNECTED || code == WIFI_STATE_DISCONNECTED || code == USB_STATE_DISCONNECTED)
            {
                return ErrorSeverity.Danger;
            }

            return ErrorSeverity.Success;
        }


        /// <summary>
        /// Error codes and any unlisted value return an empty string rather than throwing.
        /// </summary>
        public static string StatusByCode(int statusCode)
        {
            if (statusCode == BT_STATE_DISCONNECTED)
            {
                return "Bluetooth disconnected";
            }

            if (statusCode == BT_STATE_LISTEN)
            {
                return "Bluetooth is listening";
            }

            if (statusCode == BT_STATE_CONNECTING)
            {
                return "Bluetooth connecting";
            }

            if (statusCode == BT_STATE_CONNECTED)
            {
                return "Bluetooth connected";
            }

            if (statusCode == WIFI_STATE_CONNECTED)
            {
                return "wifi connected";
            }

            if (statusCode == WIFI_STATE_DISCONNECTED)
            {
                return "wifi disconnected";
            }

            if (statusCode == USB_STATE_CONNECTED)
            {
                return "usb connected";
            }

            if (statusCode == USB_STATE_DISCONNECTED)
            {
                return "usb disconnected";
            }

            return "";
        }


        /// <summary>
        /// Takes codes from the error range; state codes and any unlisted value give an empty
        /// string.
        /// </summary>
        public static string ErrorByCode(int errorCode)
        {
            if (errorCode == BT_NOT_AVALIBLE)
            {
                return "Bluetooth is not available on this device";
            }

            if (errorCode == BT_UNABLE_CONNECT_TO_DEVICE)
            {
                return "Unable to connect to Bluetooth";
            }

            if (errorCode == BT_CONNECTION_LOST)
            {
                return "Unable to connect Bluetooth or Bluetooth disconnect";
            }

            if (errorCode == CONTEXT_ERROR)
            {
                return "Context error";
            }

            if (errorCode == WIFI_SEND_FAILED)
            {
                return "WIFI failed to send data";
            }

            if (errorCode == WIFI_CONNECT_ERROR)
            {
                return "WIFI connection failed";
            }

            if (errorCode == USB_NOT_FIND_DEVICE)
            {
                return "USB connection failed";
            }

            if (errorCode == USB_NO_PERMISSION)
            {
                return "USB does not have permission";
            }

            if (errorCode == BT_NO_PERMISSION)
            {
                return "Bluetooth has no permissions";
            }

            if (errorCode == DEVICE_NOT_CONNECTED)
            {
                return "Device not connected";
            }

            if (errorCode == IMAGE_NOT_FONUD)
            {
                return "Image not found";
            }

            if (errorCode == NULL_POINTER_EXCEPTION)
            {
                return "null pointer exception";
            }

            return "";
        }
    }
}

/*
 * Prints receipts through a Java printer library, called over Unity's Android bridge. Init wraps
 * the caller's state, error and event handlers in a PrinterCallback proxy. It then creates the
 * library's printer for the current activity, in the mode from Static_PrinterVariable. The
 * MAndroidJavaObject property hands that instance to the other methods and builds a new one
 * whenever it has been dropped. The receipt and test methods print only while
 * Static_PrinterVariable.IsConnected is set; the handlers keep that flag current. The chosen
 * printer's address and name are kept in ZPlayerPrefs, where ConnectPrinter reads the address
 * back, and SavePrinterAddress and Destroy destroy the Java instance so the next access builds a
 * fresh one.
 */
using Static;
using Static_Printer;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.scripts.Print
{
    public class AndroidPrintWrapper : MonoBehaviour
    {
        /// <summary>
        /// The library's printer instance: null until Init or the first property access, and set
        /// back to null by SavePrinterAddress and Destroy.
        /// </summary>
        private AndroidJavaObject _mAndroidJavaObject;
        /// <summary>
        /// Proxy that hands library callbacks to Init's delegates and is reused by every later
        /// GetInstance. If MAndroidJavaObject is read before Init runs, the instance is created
        /// while this is still null.
        /// </summary>
        private PrinterCallback _mPrinterCallback;
        public AndroidJavaObject MAndroidJavaObject
        {
            get
            {
                // Created lazily, so after Destroy or SavePrinterAddress any access rebuilds the
                // Java object through getInstance with the callbacks Init was given.
                if (_mAndroidJavaObject == null)
                {
                    AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
                    _mAndroidJavaObject = GetInstance(activity);
                }

                return _mAndroidJavaObject;
            }
        }

        /// <summary>The library's printer for the activity, in the current mode, with Init's callbacks.</summary>
        private AndroidJavaObject GetInstance(AndroidJavaObject activity)
        {
            // Passes the proxy current at the time, so a rebuild done by the getter keeps
            // reporting to the delegates of the last Init that created one.
            return new AndroidJavaClass("com.example.hoinprinterlib.HoinPrinter").CallStatic<AndroidJavaObject>("getInstance", activity, (int)Static_PrinterVariable.CommunicationMode, _mPrinterCallback);
        }

        /// <summary>
        /// Creates the proxy and the instance only when no instance exists; if one already does,
        /// the delegates passed in are dropped and the earlier ones stay in use.
        /// </summary>
        public void Init(Action<int> actionOnState, Action<int> actionOnError, Action<PrinterEvent> actionOnEvent)
        {
            AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");

            if (_mAndroidJavaObject == null)
            {
                _mPrinterCallback = new PrinterCallback(actionOnState, actionOnError, actionOnEvent);
                _mAndroidJavaObject = GetInstance(activity);
            }
        }

        public Dictionary<string, string> PrinterList()
        {
            try
            {
                // Asks the library for paired devices as a Java collection, then converts it to an
                // array so each device's name and address can be read over JNI.
                AndroidJavaObject collection = MAndroidJavaObject.Call<AndroidJavaObject>("getPairedDevice");
                if (collection == null)
                {
                    return new Dictionary<string, string>();
                }

                AndroidJavaObject[] devices = collection.Call<AndroidJavaObject[]>("toArray");
                if (devices == null)
                {
                    return new Dictionary<string, string>();
                }

                Dictionary<string, string> Printers = new Dictionary<string, string>();
                foreach (AndroidJavaObject device in devices)
                {
                    string name = device.Call<string>("getName");
                    string address = device.Call<string>("getAddress");
                    // Keyed by address with the name as value. A second device with the same
                    // address makes Add throw, and the catch then returns an empty dictionary
                    // rather than the devices read so far.
                    Printers.Add(address, name);
                }

                return Printers;
            }
            catch (Exception)
            {
                // Any failure across these JNI calls ends in an empty dictionary, the same result
                // as having no paired devices.
                return new Dictionary<string, string>();
            }
        }

        public void SavePrinterAddress(string printerAddress, string printerName)
        {
            // ConnectPrinter reads this address back when it connects.
            ZPlayerPrefs.SetString(Static_FixedVariable.key_PrinterAddress, printerAddress);
            ZPlayerPrefs.SetString(Static_FixedVariable.key_PrinterName, printerName);
            // Destroys the live instance and drops the reference; if none existed, the getter
            // first builds one only for it to be destroyed. The next access creates a new instance
            // with the current proxy.
            MAndroidJavaObject.Call("destroy");
            _mAndroidJavaObject = null;
        }

        public void TestPrint(string printBrandName)
        {
            // Prints nothing unless a connect state has been reported since the last disconnect or
            // Destroy.
            if (!Static_PrinterVariable.IsConnected || MAndroidJavaObject == null)
            {
                return;
            }

            // A test print is just the centred brand name followed by a cut.
            MAndroidJavaObject.Call("setCenter", true);
            MAndroidJavaObject.Call("printText", printBrandName, false, false, true, true);
            MAndroidJavaObject.Call("testCutting");
        }

        public void Destroy()
        {
            // Also clears both status flags, so printing stays off until a new connect state
            // arrives and ConnectPrinter is no longer blocked by an earlier error. As in
            // SavePrinterAddress, a dropped instance is rebuilt by the getter just to be
            // destroyed.
            MAndroidJavaObject.Call("destroy");
            _mAndroidJavaObject = null;
            Static_PrinterVariable.HasError = false;
            Static_PrinterVariable.IsConnected = false;
        }

        public void PrintTicket(string printBrandName, string terminalName, string drawName, int gameID, DateTime drawTime, DateTime TicketTime, decimal totalPoint, List<PrintItems> Details, string barcode, string logo, bool Duplicate, bool DoubleRow = true)
        {
            if (!Static_PrinterVariable.IsConnected || MAndroidJavaObject == null)
            {
                return;
            }

            // Layout from the top: centred logo when a location is given, the amusement line,
            // brand and draw name headings, the labelled field block, the dashed details section,
            // the QR code, the ticket id footer, an optional duplicate mark, and a cut.
            MAndroidJavaObject.Call("setCenter", true);
            if (!string.IsNullOrEmpty(logo))
            {
                MAndroidJavaObject.Call("printImage", logo, true);
            }
            MAndroidJavaObject.Call("printText", "FOR AMUSEMENT ONLY", false, false, false, true);
            MAndroidJavaObject.Call("printText", printBrandName, false, false, true, true);
            MAndroidJavaObject.Call("printText", drawName, false, false, true, true);
            // All fields go out in one text call joined by Environment.NewLine. Both times print
            // with day, month and two-digit year and a 12-hour clock with an AM/PM marker.
            MAndroidJavaObject.Call("printText", "Draw Name:   " + drawName + Environment.NewLine
                                            + "Terminal Name:   " + terminalName + Environment.NewLine
                                            + "Game ID:   " + gameID.ToString() + Environment.NewLine
                                            + "Draw Time:   " + drawTime.ToString("dd-MM-yy hh:mm tt") + Environment.NewLine
                                            + "Ticket Time:   " + TicketTime.ToString("dd-MM-yy hh:mm tt") + Environment.NewLine
                                            + "Total Point:   " + totalPoint.ToString(), false, false, false, false);

            string strDetails = "---------------------" + Environment.NewLine;

            // An empty list prints only the separator line; a null list throws here, after the
            // field block has already been printed.
            int count = Details.Count;
            if (DoubleRow)
            {
                // Pairs items on one line, four spaces apart. With A-1, B-2, C-3, i = 0 adds 'A-1
                // B-2' and a newline, and i = 2 adds 'C-3' alone with no newline because it has no
                // partner. With an even count, every line ends in a newline.
                for (int i = 0; i < count; i += 2)
                {
                    strDetails += (Details[i].Item + "-" + Details[i].Point);

                    if (i < (count - 1))
                    {
                        strDetails += ("    " + Details[i + 1].Item + "-" + Details[i + 1].Point + Environment.NewLine);
                    }
                }
            }
            else
            {
                // One item per line, each ending in a newline.
                for (int i = 0; i < count; i++)
                {
                    strDetails += (Details[i].Item + "-" + Details[i].Point + Environment.NewLine);
                }
            }

            MAndroidJavaObject.Call("printText", strDetails, false, false, false, false);

            MAndroidJavaObject.Call("setCenter", true);
            if (!string.IsNullOrEmpty(barcode))
            {
                // The barcode text is encoded as a QR code. When it is empty no code is printed,
                // yet the footer below still prints 'Ticket ID#' with nothing after it.
                MAndroidJavaObject.Call("printQRCode", barcode);
            }
            MAndroidJavaObject.Call("printText", "Ticket ID#" + barcode + Environment.NewLine + "**Ticket not for sale**", false, false, false, true);

            if (Duplicate)
            {
                // Marks a reprint just before the cut.
                MAndroidJavaObject.Call("printText", "**Duplicate**", false, false, false, true);
            }

            // Every receipt and the test print end with this cut call.
            MAndroidJavaObject.Call("testCutting");
        }

        /// <summary>
        /// Same gate, logo and headings as PrintTicket, under a CANCEL RECEIPT heading, then one
        /// field block and the cut; there are no details, QR code or footer.
        /// </summary>
        public void PrintCancel(string printBrandName, string terminalName, string drawName, int ticketID, int gameID, DateTime drawtime, decimal playPoint, DateTime cancelTime, string logo)
        {
            if (!Static_PrinterVariable.IsConnected || MAndroidJavaObject == null)
            {
                return;
            }

            MAndroidJavaObject.Call("setCenter", true);
            if (!string.IsNullOrEmpty(logo))
            {
                MAndroidJavaObject.Call("printImage", logo, true);
            }
            MAndroidJavaObject.Call("printText", "FOR AMUSEMENT ONLY", false, false, false, true);
            MAndroidJavaObject.Call("printText", printBrandName, false, false, true, true);
            MAndroidJavaObject.Call("printText", "CANCEL RECEIPT", false, false, true, true);
            MAndroidJavaObject.Call("printText", "Terminal Name:   " + terminalName + Environment.NewLine
                                            + "Draw Name:   " + drawName + Environment.NewLine
                                            + "Ticket ID:   " + ticketID.ToString() + Environment.NewLine
                                            + "Game ID:   " + gameID.ToString() + Environment.NewLine
                                            + "Draw Time:   " + drawtime.ToString("dd-MM-yy hh:mm tt") + Environment.NewLine
                                            + "Play Point:   " + playPoint.ToString() + Environment.NewLine
                                            + "Cancel Time:   " + cancelTime.ToString("dd-MM-yy hh:mm tt"), false, false, false, false);

            MAndroidJavaObject.Call("testCutting");
        }

        /// <summary>
        /// Like PrintCancel, but headed CLAIM RECEIPT and with the claim point added to the fields.
        /// </summary>
        public void PrintClaim(string printBrandName, string terminalName, string drawName, int ticketID, int gameID, DateTime drawtime, decimal playPoint, decimal claimPoint, DateTime ClaimTime, string logo)
        {
            if (!Static_PrinterVariable.IsConnected || MAndroidJavaObject == null)
            {
                return;
            }

            MAndroidJavaObject.Call("setCenter", true);
            if (!string.IsNullOrEmpty(logo))
            {
                MAndroidJavaObject.Call("printImage", logo, true);
            }
            MAndroidJavaObject.Call("printText", "FOR AMUSEMENT ONLY", false, false, false, true);
            MAndroidJavaObject.Call("printText", printBrandName, false, false, true, true);
            MAndroidJavaObject.Call("printText", "CLAIM RECEIPT", false, false, true, true);
            MAndroidJavaObject.Call("printText", "Terminal Name:   " + terminalName + Environment.NewLine
                                            + "Draw Name:   " + drawName + Environment.NewLine
                                            + "Ticket ID:   " + ticketID.ToString() + Environment.NewLine
                                            + "Game ID:   " + gameID.ToString() + Environment.NewLine
                                            + "Draw Time:   " + drawtime.ToString("dd-MM-yy hh:mm tt") + Environment.NewLine
                                            + "Play Point:   " + playPoint.ToString() + Environment.NewLine
                                            + "Claim Point:   " + claimPoint.ToString() + Environment.NewLine
                                            + "Claim Time:   " + ClaimTime.ToString("dd-MM-yy hh:mm tt"), false, false, false, false);

            MAndroidJavaObject.Call("testCutting");
        }

        /// <summary>
        /// A sale report in the same frame as the receipts. The period dates print as day, month
        /// and four-digit year with no time; only the report time carries the clock.
        /// </summary>
        public void PrintSaleReport(string printBrandName, string retailerCode, string retailerName, DateTime reportDateFrom, DateTime reportDateTo, decimal totalSalePoint, decimal totalClaimPoint, decimal totalCommiPoint, decimal totalBonusPoint, decimal totalNTP, DateTime reportTime, string logo)
        {
            if (!Static_PrinterVariable.IsConnected || MAndroidJavaObject == null)
            {
                return;
            }

            MAndroidJavaObject.Call("setCenter", true);
            if (!string.IsNullOrEmpty(logo))
            {
                MAndroidJavaObject.Call("printImage", logo, true);
            }
            MAndroidJavaObject.Call("printText", "FOR AMUSEMENT ONLY", false, false, false, true);
            MAndroidJavaObject.Call("printText", printBrandName, false, false, true, true);
            MAndroidJavaObject.Call("printText", "RETAILER SALE REPORT", false, false, true, true);
            MAndroidJavaObject.Call("printText", "Retailer Code:   " + retailerCode + Environment.NewLine
                                            + "Retailer Name:   " + retailerName + Environment.NewLine
                                            + "Date from :   " + reportDateFrom.ToString("dd-MM-yyyy") + Environment.NewLine
                                            + "Date To:   " + reportDateTo.ToString("dd-MM-yyyy") + Environment.NewLine

                                            + "Total Sale Point:   " + totalSalePoint.ToString() + Environment.NewLine
                                            + "Total Claim Point:   " + totalClaimPoint.ToString() + Environment.NewLine
                                            + "Total Commi Point:   " + totalCommiPoint.ToString() + Environment.NewLine
                                            + "Total Bonus Point:   " + totalBonusPoint.ToString() + Environment.NewLine
                                            + "Total NTP:   " + totalNTP.ToString() + Environment.NewLine
                                            + "Report Time:   " + reportTime.ToString("dd-MM-yy hh:mm tt"), false, false, false, false);

            MAndroidJavaObject.Call("testCutting");
        }

        /// <summary>
        /// Starts a connect to the saved address and returns at once. Success or failure arrives
        /// later through the proxy's onState or onError; with no saved address nothing is
        /// attempted.
        /// </summary>
        public void ConnectPrinter()
        {
            string printerAddress = ZPlayerPrefs.GetString(Static_FixedVariable.key_PrinterAddress);
            if (string.IsNullOrEmpty(printerAddress))
            {
                return;
            }

            // No attempt is made while HasError is set; a connect or disconnect state, or Destroy,
            // clears it.
            if (!Static_PrinterVariable.HasError)
            {
                MAndroidJavaObject?.Call("connect", printerAddress);
            }
        }
    }
}

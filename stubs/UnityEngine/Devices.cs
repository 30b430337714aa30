// Stand-ins for the Android devices behind the Java bridge: the Unity activity, the receipt printer library
// (com.example.hoinprinterlib.HoinPrinter, printing to PlayerHost.Out with the prefix "print") and the Bluetooth
// adapter. Method names are the Java ones, so AndroidJavaObject can call them by name.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Devices
{
    /// <summary>com.unity3d.player.UnityPlayer</summary>
    public static class UnityPlayer
    {
        public static Activity currentActivity { get; } = new Activity();
    }

    /// <summary>The app's Android activity (only passed along as the printer's context).</summary>
    public sealed class Activity
    {
    }

    /// <summary>A paired Bluetooth device (android.bluetooth.BluetoothDevice).</summary>
    public sealed class BluetoothDevice
    {
        private readonly string deviceName;
        private readonly string address;

        public BluetoothDevice(string name, string address)
        {
            deviceName = name;
            this.address = address;
        }

        public string getName()
        {
            return deviceName;
        }

        public string getAddress()
        {
            return address;
        }
    }

    /// <summary>The java.util.Set the printer library returns for its paired devices.</summary>
    public sealed class DeviceSet
    {
        private readonly object[] items;

        internal DeviceSet(IEnumerable<object> items)
        {
            this.items = items.ToArray();
        }

        public object[] toArray()
        {
            return items;
        }
    }

    /// <summary>The printer library (com.example.hoinprinterlib.HoinPrinter).</summary>
    public sealed class HoinPrinter
    {
        /// <summary>The printers paired with the terminal (two by default); a test may change the list.</summary>
        public static readonly List<BluetoothDevice> Paired = new List<BluetoothDevice>
        {
            new BluetoothDevice("HOIN-58 Printer", "00:11:22:33:44:01"),
            new BluetoothDevice("HOIN-80 Printer", "00:11:22:33:44:02"),
        };

        private int mode;
        private AndroidJavaProxy callback;

        /// <summary>Mode 0 Wi-Fi, 1 Bluetooth, 2 USB; the callback implements PrinterCallback (onState, onError, onEvent).</summary>
        public static HoinPrinter getInstance(object context, int mode, AndroidJavaProxy callback)
        {
            return new HoinPrinter { mode = mode, callback = callback };
        }

        /// <summary>Answers onState with the mode's connected state (Wi-Fi 4, Bluetooth 3, USB 6); a Bluetooth address
        /// that is not paired gets onError(1001), unable to connect.</summary>
        public void connect(string address)
        {
            if (mode == 1 && !Paired.Any(d => d.getAddress() == address))
            {
                callback?.Invoke("onError", new object[] { 1001 });
                return;
            }
            callback?.Invoke("onState", new object[] { mode == 0 ? 4 : mode == 2 ? 6 : 3 });
        }

        public DeviceSet getPairedDevice()
        {
            return new DeviceSet(Paired);
        }

        public void setCenter(bool center)
        {
        }

        public void printText(string text, bool bold, bool underline, bool doubleSize, bool newLine)
        {
            PlayerHost.Write("print", text);
        }

        public void printImage(string path, bool center)
        {
            PlayerHost.Write("print", "[image " + path + "]");
        }

        public void printQRCode(string data)
        {
            PlayerHost.Write("print", "[QR " + data + "]");
        }

        public void testCutting()
        {
            PlayerHost.Write("print", "[cut]");
        }

        public void destroy()
        {
            callback = null;
        }
    }

    /// <summary>The Bluetooth adapter (android.bluetooth.BluetoothAdapter); a test switches it with Enabled.</summary>
    public sealed class BluetoothAdapter
    {
        public static bool Enabled { get; set; } = true;

        public static BluetoothAdapter getDefaultAdapter()
        {
            return new BluetoothAdapter();
        }

        public bool isEnabled()
        {
            return Enabled;
        }

        public bool enable()
        {
            Enabled = true;
            return true;
        }

        public bool disable()
        {
            Enabled = false;
            return true;
        }
    }
}

// Plain stand-in for the Java side (device): com.example.hoinprinterlib.HoinPrinter, a Bluetooth receipt
// printer paired with two devices. connect reports state 3 (connected) through the PrinterCallback proxy,
// or error 1 when no paired device has that address; what it is told to print while connected is appended
// to a text file (env HOIN_PRINTER_OUTPUT, default ~/hoin-printer.txt).
using System;
using System.Collections.Generic;
using System.IO;
using android.bluetooth;
using UnityEngine;

namespace com.example.hoinprinterlib
{
    public class HoinPrinter
    {
        const int StateConnected = 3, ErrorConnectFailed = 1;
        static readonly List<BluetoothDevice> paired = new List<BluetoothDevice>
        {
            new BluetoothDevice("HOIN HOP-H58", "66:22:B1:3C:5E:01"),
            new BluetoothDevice("HOIN HOP-E801", "66:22:B1:3C:5E:02")
        };

        AndroidJavaProxy callback;
        bool connected;

        // Each call makes a printer that reports to this callback; a bare one (public constructor) reports nothing.
        public static HoinPrinter getInstance(object activity, int mode, AndroidJavaProxy callback) => new HoinPrinter { callback = callback };

        public List<BluetoothDevice> getPairedDevice() => paired;

        public void connect(string address)
        {
            connected = paired.Exists(d => d.getAddress() == address);
            callback?.Invoke(connected ? "onState" : "onError", new object[] { connected ? StateConnected : ErrorConnectFailed });
        }

        public void destroy() => connected = false;

        // Alignment and text styles are not kept in the text file.
        public void setCenter(bool center) { }
        public void printText(string text, bool style1, bool style2, bool style3, bool style4) => Write(text);
        public void printImage(string image, bool center) => Write("[image " + image + "]");
        public void printQRCode(string code) => Write("[QR " + code + "]");
        public void testCutting() => Write("-------- cut --------");

        void Write(string text)
        {
            if (connected)
                File.AppendAllText(Environment.GetEnvironmentVariable("HOIN_PRINTER_OUTPUT") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "hoin-printer.txt"), text + Environment.NewLine);
        }
    }
}

namespace com.example.hoinprinterlib.module
{
    // The library's event class, named by the scripts' PrinterEvent; no member of it is called.
    public class PrinterEvent { }
}

namespace android.bluetooth
{
    public class BluetoothDevice
    {
        readonly string name, address;
        public BluetoothDevice(string name, string address) { this.name = name; this.address = address; }
        public string getName() => name;
        public string getAddress() => address;
    }
}

// Plain stand-in for the Java side (device): com.unity3d.player.UnityPlayer (currentActivity), and
// JavaStandIns.Register, which registers every Java stand-in by its Java class name; the host calls it at startup.
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        // Only handed on to the printer library.
        public static readonly object currentActivity = new object();
    }
}

public static class JavaStandIns
{
    public static void Register()
    {
        AndroidJavaObject.Register("com.unity3d.player.UnityPlayer", typeof(com.unity3d.player.UnityPlayer));
        AndroidJavaObject.Register("com.example.hoinprinterlib.HoinPrinter", typeof(com.example.hoinprinterlib.HoinPrinter));
        AndroidJavaObject.Register("com.example.hoinprinterlib.module.PrinterEvent", typeof(com.example.hoinprinterlib.module.PrinterEvent));
        AndroidJavaObject.Register("online.valroren.BluetoothLib.BluetoothUtil", typeof(online.valroren.BluetoothLib.BluetoothUtil));
    }
}

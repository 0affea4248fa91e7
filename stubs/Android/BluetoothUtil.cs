// Plain stand-in for the Java side (device): online.valroren.BluetoothLib.BluetoothUtil, the Bluetooth adapter
// (off at first). While the receiver is registered, a change calls the BluetoothStateInterface proxy's
// onBluetoothStateON or onBluetoothStateOFF.
using UnityEngine;

namespace online.valroren.BluetoothLib
{
    public class BluetoothUtil
    {
        AndroidJavaProxy stateInterface;
        bool on, receiving;

        public void setBluetoothStateInterface(AndroidJavaProxy listener) => stateInterface = listener;
        public void registerBluetoothReceiver() => receiving = true;
        public void unregisterBluetoothReceiver() => receiving = false;
        public bool getBlueToothState() => on;
        public bool openBlueTooth() => Turn(true);
        public bool closeBlueTooth() => Turn(false);

        bool Turn(bool value)
        {
            bool changed = on != value;
            on = value;
            if (changed && receiving)
                stateInterface?.Invoke(on ? "onBluetoothStateON" : "onBluetoothStateOFF", new object[0]);
            return true;
        }
    }
}

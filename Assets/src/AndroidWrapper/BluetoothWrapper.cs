/*
 * Wraps a Java Bluetooth helper for Unity on Android, forwarding each call by method name to one
 * lazily created AndroidJavaObject. Init hands the on/off callbacks to the helper as a proxy, then
 * registers the Java receiver. OnDestroy unregisters it before the base cleanup runs. The state,
 * open and close methods return the bool reported by the Java side.
 */
using System;
using UnityEngine;

namespace AndroidWrapper
{
    public class BluetoothWrapper : MonoSingleton<BluetoothWrapper>
    {
        private AndroidJavaObject _mAndroidJavaObject = null;

        /// <summary>
        /// Hands the two listeners to the Java helper as its state interface and registers its receiver.
        /// </summary>
        public void Init(Action OnBluetoothStateONListener, Action OnBluetoothStateOFFListener)
        {
            MAndroidJavaObject.Call("setBluetoothStateInterface", new BluetoothStateInterface(OnBluetoothStateONListener, OnBluetoothStateOFFListener));
            registerBluetoothReceiver();
        }

        public bool getBlueToothState()
        {
            return MAndroidJavaObject.Call<bool>("getBlueToothState");
        }

        public bool openBlueTooth()
        {
            return MAndroidJavaObject.Call<bool>("openBlueTooth");
        }

        public bool closeBlueTooth()
        {
            return MAndroidJavaObject.Call<bool>("closeBlueTooth");
        }

        private void registerBluetoothReceiver()
        {
            MAndroidJavaObject.Call("registerBluetoothReceiver");
        }

        private void unregisterBluetoothReceiver()
        {
            MAndroidJavaObject.Call("unregisterBluetoothReceiver");
        }

        protected override void OnDestroy()
        {
            unregisterBluetoothReceiver();
            base.OnDestroy();
        }

        /// <summary>
        /// Created on first access, so any call, including the unregister in OnDestroy, builds the
        /// Java object if none exists yet.
        /// </summary>
        public AndroidJavaObject MAndroidJavaObject
        {
            get
            {
                if (_mAndroidJavaObject == null)
                {
                    _mAndroidJavaObject = new AndroidJavaObject("online.valroren.BluetoothLib.BluetoothUtil");
                }
                return _mAndroidJavaObject;
            }
        }
    }
}

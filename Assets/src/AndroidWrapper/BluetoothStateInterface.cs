/*
 * Bridges Bluetooth state callbacks from Java into C# actions. The proxy implements a Java
 * interface, so the Java side calls onBluetoothStateON and onBluetoothStateOFF by name. Each runs
 * its stored action only if it is non-null, then logs.
 */
using System;
using UnityEngine;

namespace AndroidWrapper
{
    public class BluetoothStateInterface : AndroidJavaProxy
    {
        Action _mBluetoothStateON = null;
        Action _mBluetoothStateOFF = null;

        public BluetoothStateInterface(Action mBluetoothStateON,Action mBluetoothStateOFF) : base("online.valroren.BluetoothLib.BluetoothStateInterface")
        {
            _mBluetoothStateON = mBluetoothStateON;
            _mBluetoothStateOFF = mBluetoothStateOFF;
        }

        /// <summary>
        /// AndroidJavaProxy matches calls by method name, so these names must stay identical to the
        /// Java interface methods.
        /// </summary>
        public void onBluetoothStateON()
        {
            if (_mBluetoothStateON!=null)
            {
                _mBluetoothStateON();
            }
            Debug.Log(GetType() + "/onBluetoothStateON()/ Bluetooth on event");
        }

        public void onBluetoothStateOFF()
        {
            if (_mBluetoothStateOFF != null)
            {
                _mBluetoothStateOFF();
            }
            Debug.Log(GetType() + "/onBluetoothStateOFF()/ Bluetooth off event");
        }
    }
}

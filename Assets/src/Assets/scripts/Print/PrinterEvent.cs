/*
 * Carries a printer event code and an attached object, bound by its base constructor to the Java
 * event class.
 */
using UnityEngine;

namespace Assets.scripts.Print {
    public class PrinterEvent : AndroidJavaClass {
        public int Event;
        public System.Object Object;
        public PrinterEvent(int Event, System.Object Object) : base("com.example.hoinprinterlib.module.PrinterEvent") {
            this.Event = Event;
            this.Object = Object;
        }
    }
}

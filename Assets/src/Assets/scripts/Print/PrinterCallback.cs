using System;
using UnityEngine;

namespace Assets.scripts.Print {
    /// <summary>
    /// Receives Java printer callbacks and forwards them to the optional actions; a null action
    /// ignores that callback.
    /// </summary>
    public class PrinterCallback : AndroidJavaProxy {
        private Action<int> actionOnState;
        private Action<int> actionOnError;
        private Action<PrinterEvent> actionOnEvent;
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="PrinterCallback"/> class.
        /// </summary>
        /// <param name="actionOnState">Action on state.</param>
        /// <param name="actionOnError">Action on error.</param>
        /// <param name="actionOnEvent">Action on event.</param>
        public PrinterCallback(Action<int> actionOnState, Action<int> actionOnError, Action<PrinterEvent> actionOnEvent) : base("com.example.hoinprinterlib.module.PrinterCallback") {
            this.actionOnState = actionOnState;
            this.actionOnError = actionOnError;
            this.actionOnEvent = actionOnEvent;
        }
        #endregion Constructor
        #region onState
        /// <summary>
        /// States the passing method.
        /// </summary>
        /// <param name="state">Printer state.</param>
        public void onState(int state) {
            if (actionOnState != null) {
                actionOnState(state);
            }
        }
        #endregion onState
        #region onError
        /// <summary>
        /// Errors the passing method.
        /// </summary>
        /// <param name="error">Printer error.</param>
        public void onError(int error) {
            if (actionOnError != null) {
                actionOnError(error);
            }
        }
        #endregion onError
        #region onEvent
        /// <summary>
        /// Events the passing method.
        /// </summary>
        /// <param name="printerEvent">Printer event.</param>
        public void onEvent(PrinterEvent printerEvent) {
            if (actionOnEvent != null) {
                actionOnEvent(printerEvent);
            }
        }
        #endregion onEvent
    }
}

/*
 * Implements the library's Java callback interface in C#. The Java side invokes onState, onError
 * and onEvent by name, and each one forwards its argument to the matching delegate given at
 * construction, skipping any that is null.
 */
using System;
using UnityEngine;

namespace Assets.scripts.Print
{
    /// <summary>
    /// // 回调接口，在app运行时用作监听连接状态以及错误  
    /// </summary>
    public class PrinterCallback : AndroidJavaProxy
    {
        private Action<int> actionOnState;
        private Action<int> actionOnError;
        private Action<PrinterEvent> actionOnEvent;

        /// <summary>
        /// The base name is the Java interface this proxy stands in for; the method names below
        /// must match it for calls to arrive.
        /// </summary>
        public PrinterCallback(Action<int> actionOnState, Action<int> actionOnError, Action<PrinterEvent> actionOnEvent) : base("com.example.hoinprinterlib.module.PrinterCallback")
        {
            this.actionOnState = actionOnState;
            this.actionOnError = actionOnError;
            this.actionOnEvent = actionOnEvent;
        }

        public void onState(int state)
        {
            if (actionOnState != null)
            {
                actionOnState(state);
            }
        }

        public void onError(int errorCode)
        {
            if (actionOnError != null)
            {
                actionOnError(errorCode);
            }
        }

        public void onEvent(PrinterEvent printerEvent)
        {
            if (actionOnEvent != null)
            {
                actionOnEvent(printerEvent);
            }
        }
    }
}

/*
 * Carries a printer event to onEvent handlers: an integer code in Event and an attached Object.
 */
using UnityEngine;

namespace Assets.scripts.Print
{
    /// <summary>
    /// 打印回调
    /// </summary>
    public class PrinterEvent : AndroidJavaClass
    {
        public PrinterEvent(int Event, System.Object Object) : base("com.example.hoinprinterlib.module.PrinterEvent")
        {
            this.Event = Event;
            this.Object = Object;
        }

        public int Event;
        public object Object;
    }
}

/*
 * Wraps the Android default Bluetooth adapter through JNI calls and polls its enabled state every
 * frame. Init stores an on and an off callback plus the current state. Update compares each
 * frame's state with the last one and calls the matching callback once per change, whether the
 * change came from openBlueTooth or closeBlueTooth or from outside the app.
 */
using Assets.scripts.common;
using System;
using UnityEngine;

namespace AndroidWrapper
{
    /// <summary>
    /// Android Bluetooth adapter through JNI. Update follows changes made outside the app and
    /// reports them to the Init callbacks.
    /// </summary>
    public class BluetoothWrapper : GenericSingletonClass<BluetoothWrapper>
    {
        private AndroidJavaObject _adapter;
        private Action _onOn;
        private Action _onOff;
        private bool _lastState;

        private AndroidJavaObject Adapter
        {
            get
            {
                if (_adapter == null)
                {
                    // The adapter is fetched on first use and cached for later calls.
                    _adapter = new AndroidJavaClass("android.bluetooth.BluetoothAdapter").CallStatic<AndroidJavaObject>("getDefaultAdapter");
                }

                return _adapter;
            }
        }

        public void Init(Action onOn, Action onOff)
        {
            _onOn = onOn;
            _onOff = onOff;
            // Seeding the last state here means the state at Init is not reported as a change.
            _lastState = getBlueToothState();
        }

        public bool getBlueToothState()
        {
            return Adapter.Call<bool>("isEnabled");
        }

        public void openBlueTooth()
        {
            // The bool returned by enable is dropped; the new state reaches the callbacks through
            // Update on a later frame.
            Adapter.Call<bool>("enable");
        }

        public void closeBlueTooth()
        {
            Adapter.Call<bool>("disable");
        }

        private void Update()
        {
            // Until Init has stored a callback, polling is skipped.
            if (_onOn == null)
            {
                return;
            }

            bool state = getBlueToothState();

            if (state != _lastState)
            {
                _lastState = state;

                if (state)
                {
                    _onOn();
                }
                else
                {
                    _onOff();
                }
            }
        }
    }
}

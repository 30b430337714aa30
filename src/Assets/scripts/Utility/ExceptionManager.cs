/*
 * Subscribes HandleException to Unity's log messages on waking and keeps its GameObject alive
 * across scene loads.
 */
using UnityEngine;

namespace Assets.scripts.Utility
{
    public class ExceptionManager : MonoBehaviour
    {
        void Awake()
        {
            Application.logMessageReceived += HandleException;

            DontDestroyOnLoad(gameObject);
        }

        private void HandleException(string logString, string stackTrace, LogType type)
        {
        }
    }
}

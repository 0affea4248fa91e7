using System.Linq;
using UnityEngine;

namespace Assets.scripts.Utility {
    public class ExceptionManager : MonoBehaviour
    {
        /// <summary>
        /// Subscribes to every log message and keeps this object alive across scene loads so the
        /// subscription persists.
        /// </summary>
        void Awake()
        {
            Application.logMessageReceived += HandleException;
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Receives every log entry, warnings and plain messages included, not only exceptions.
        /// </summary>
        void HandleException(string logString, string stackTrace, LogType type)
        {
            // An exception shows the scene's own (hidden) error dialog as a bug: not one that sits
            // in a window that is closed, such as the result history's.
            if (type != LogType.Exception) return;
            Resources.FindObjectsOfTypeAll<ErrorMessageBox>().FirstOrDefault(b => b.transform.parent == null || b.transform.parent.gameObject.activeInHierarchy)
                ?.ShowError("Error", logString, ErrorSeverity.Danger, "OK", ErrorCategory.Bug);
        }
    }
}

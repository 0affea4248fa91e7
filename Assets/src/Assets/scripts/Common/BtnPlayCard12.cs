using UnityEngine;
using UnityEngine.Events;

namespace Assets.scripts.Common
{
    /// <summary>
    /// Button that triggers some event[not mandatory]
    /// Note: attached to game object with its script.
    /// </summary>
    public class BtnPlayCard12 : MonoBehaviour
    {
        public UnityEvent OnButton_Click;

        /// <summary>
        /// OnMouseDown needs a Collider on this object; the extra GetMouseButtonDown check limits
        /// it to the left button, and a locked input drops the click.
        /// </summary>
        private void OnMouseDown()
        {
            if (Static.Static_RuntimeVariable.LockUserInput)
                return;

            if (Input.GetMouseButtonDown(0))
            {
                OnButton_Click.Invoke();
            }
        }
    }
}

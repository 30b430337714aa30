/*
 * Invokes OnButton_Click when the object's collider is pressed with the left mouse button, unless
 * Static_RuntimeVariable.LockUserInput is set.
 */
using Static;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.scripts.Common
{
    public class BtnPlayCard12 : MonoBehaviour
    {
        public UnityEvent OnButton_Click;

        private void OnMouseDown()
        {
            if (Static_RuntimeVariable.LockUserInput)
                return;

            if (Input.GetMouseButtonDown(0))
            {
                OnButton_Click.Invoke();
            }
        }
    }
}

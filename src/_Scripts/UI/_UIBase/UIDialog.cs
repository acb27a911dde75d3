using UnityEngine;

namespace _Scripts.UI._UIBase
{
    /// <summary>
    /// A popup on the back-key stack. A copy that ShellManager made is destroyed on close; a panel
    /// of the scene (the settings panel) is only hidden, so it can open again.
    /// </summary>
    public class UIDialog : MonoBehaviour
    {
        private void OnEnable()
        {
            BackKeyManager.Instance.AddToStack(gameObject);
        }

        public virtual void CloseAction()
        {
            Close();
        }

        public void Close()
        {
            BackKeyManager.Instance.RemoveFromStack(gameObject);
            if (name.EndsWith("(Clone)"))
            {
                Destroy(gameObject);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}

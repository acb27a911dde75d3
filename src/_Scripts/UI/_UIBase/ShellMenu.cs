using UnityEngine;

namespace _Scripts.UI._UIBase
{
    /// <summary>
    /// A menu under the UI root: the menu object stays active, its controller child shows and hides.
    /// </summary>
    public class ShellMenu : MonoBehaviour
    {
        public ControlStateController mainController;

        public virtual void Init()
        {
        }

        public virtual void Refresh()
        {
        }

        public virtual void OnEnter()
        {
            mainController.BringIn();
        }

        public virtual void OnExit()
        {
            mainController.Dismiss();
        }
    }
}

/*
 * A menu header that brings its ControlStateController in on OnEnter and dismisses it on OnExit.
 * It marks the selected tab by switching two parallel arrays of foreground and inactive-state
 * objects. Init and RefreshRedPoint do nothing here and are virtual so subclasses can fill them
 * in.
 */
using UnityEngine;

namespace _Scripts.UI._UIBase
{
    public class ShellHeader : MonoBehaviour
    {
        public ControlStateController mainController;

        public GameObject[] TabForegrounds;

        public GameObject[] TabInactiveStates;

        public ControlStateController Controller => this.mainController;

        public virtual void Init()
        {
        }

        public virtual void OnEnter()
        {
            if (this.mainController != null)
            {
                this.mainController.BringIn();
            }
        }

        public virtual void RefreshRedPoint()
        {
        }

        public virtual void OnExit()
        {
            if (this.mainController != null)
            {
                this.mainController.Dismiss();
            }
        }

        /// <summary>
        /// Only the tab at index shows its foreground and hides its inactive state. Index 1 of
        /// three tabs gives foregrounds off, on, off and inactive states on, off, on. An index
        /// outside the arrays turns every foreground off and every inactive state on.
        /// </summary>
        public virtual void SetActiveTabIndex(int index)
        {
            if (this.TabForegrounds != null)
            {
                for (int i = 0; i < this.TabForegrounds.Length; i++)
                {
                    if (index == i)
                    {
                        this.TabForegrounds[index].SetActive(true);
                    }
                    else
                    {
                        this.TabForegrounds[i].SetActive(false);
                    }
                }
            }

            if (this.TabInactiveStates != null)
            {
                for (int j = 0; j < this.TabInactiveStates.Length; j++)
                {
                    if (index == j)
                    {
                        this.TabInactiveStates[index].SetActive(false);
                    }
                    else
                    {
                        this.TabInactiveStates[j].SetActive(true);
                    }
                }
            }
        }
    }
}

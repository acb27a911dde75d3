/*
 * A yes/no confirmation dialog that stores itself in the static Instance while it is alive. Set
 * stores the query type and, optionally, a callback. YesAction closes the dialog, runs the
 * callback, then exits the application or records the rate flag, depending on the type. NoAction
 * only closes.
 */
using System;
using UnityEngine;
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class DialogQuery : UIDialog
    {
        System.Action yesAction;
        public static DialogQuery Instance;
        E_QuertyType type;

        public void Start()
        {
            Instance = this;
        }

        void OnDestroy()
        {
            Instance = null;
        }

        public void Set(E_QuertyType type, System.Action action)
        {
            this.yesAction = action;
            this.type = type;
        }

        /// <summary>
        /// This overload leaves any earlier yesAction in place, so a callback from a previous Set
        /// call still runs on Yes.
        /// </summary>
        public void Set(E_QuertyType type)
        {
            this.type = type;
        }

        public void Set()
        {
        }

        public void YesAction()
        {
            CloseAction();

            if (yesAction != null)
            {
                yesAction();
            }

            if (type == E_QuertyType.Exit)
            {
                AndroidManager.ApplicationExit();
                Application.Quit();
            }
            else if (type == E_QuertyType.Rate)
            {
                LocalDataManager.SetLocalData(LocalDataType.Rate, true);
            }
        }

        public void NoAction()
        {
            this.CloseAction();
        }

        public override void CloseAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_close);
            base.CloseAction();
        }
    }

}

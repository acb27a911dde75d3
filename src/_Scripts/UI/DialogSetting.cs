/*
 * Sound and vibration toggles backed by LocalDataManager. Each setting has a pair of objects: the
 * 0 object is active when the setting is on and the 1 object when it is off. Set syncs both pairs
 * from stored data. Each action writes the new value and flips its pair, and the sound actions
 * also stop or start the UI music.
 */
using UnityEngine;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class DialogSetting : UIDialog
    {
        public GameObject sound0;
        public GameObject sound1;
        public GameObject vibrate0;
        public GameObject vibrate1;

        private bool sound;
        private bool vibrate;

        private void Start()
        {
            // Running Set at Start makes the toggles match stored data when the dialog first
            // appears. Callers can run Set again later.
            Set();
        }

        // Use this for initialization
        public void Set()
        {

            // Only one object of each pair is active at a time, and which one follows the stored
            // flag.
            if (LocalDataManager.isSound())
            {
                sound0.SetActive(true);
                sound1.SetActive(false);
            }
            else
            {
                sound0.SetActive(false);
                sound1.SetActive(true);
            }

            if (LocalDataManager.isVibrating())
            {

                vibrate0.SetActive(true);
                vibrate1.SetActive(false);
            }
            else
            {
                vibrate0.SetActive(false);
                vibrate1.SetActive(true);
            }
        }

        public void UnSoundAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);

            LocalDataManager.SetLocalData(LocalDataType.Sound, false);

            sound0.SetActive(false);
            sound1.SetActive(true);
            // Stopping Bgm_ui here, and starting it in SoundAction, applies the change at once.
            // The vibration actions only store the flag and flip their pair.
            AudioManager.Instance.StopSound(SoundIds.Bgm_ui);
        }

        public void UnVibrateAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);

            LocalDataManager.SetLocalData(LocalDataType.Vibrating, false);

            vibrate0.SetActive(false);
            vibrate1.SetActive(true);
        }

        public void SoundAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);

            LocalDataManager.SetLocalData(LocalDataType.Sound, true);

            sound0.SetActive(true);
            sound1.SetActive(false);
            AudioManager.Instance.PlaySound(SoundIds.Bgm_ui);
        }

        public void VibrateAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);

            LocalDataManager.SetLocalData(LocalDataType.Vibrating, true);

            vibrate0.SetActive(true);
            vibrate1.SetActive(false);
        }

        public override void CloseAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_close);
            this.Close();
        }
    }

}

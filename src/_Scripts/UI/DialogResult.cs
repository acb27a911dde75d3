using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    /// <summary>
    /// End of a match: win or lose; closing it goes back to the start menu.
    /// </summary>
    public class DialogResult : UIDialog
    {
        public UILabel labelResult;

        private bool isWin;

        public void Set(bool isWin)
        {
            this.isWin = isWin;
            labelResult.text = isWin ? "WIN" : "LOSE";
            AudioManager.Instance.PlaySound(isWin ? SoundIds.Game_win : SoundIds.Game_lose);
        }

        public override void CloseAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_close);
            ShellManager.Instance.PlayBlackDelay(Back);
            Close();
        }

        private void Back()
        {
            ShellManager.Instance.BackToStartMenu();
            // After a win the player is asked to rate, until they have.
            if (isWin && !LocalDataManager.IsHaveRate())
            {
                ShellManager.Instance.ShowDialogQuery(E_QuertyType.Rate, null);
            }
        }
    }
}

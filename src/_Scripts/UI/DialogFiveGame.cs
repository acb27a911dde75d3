/*
 * Shows progress through a five-win run after each match. Set stores the retry and reset
 * callbacks, picks the win or loss layout and starts Anim. Anim lights the point sprites, moves
 * the progress fill by one quarter-step and pulses the thumb marker. Update drains the rematch
 * countdown fill. The retry, close and back paths each fade to black through ShellManager before
 * their final step, and isReturn stops CloseAction from starting a second exit once one has begun.
 */
using System;
using System.Collections;
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;
using UnityEngine;

namespace _Scripts.UI
{
	public class DialogFiveGame : UIDialog
	{
		private void OnEnable()
		{
		}

		/// <summary>
		/// num is passed to Anim as num - 1, so it picks the point index to animate. A num of 5
		/// skips the fail ad, and with a player win it marks the final win, which also hides the
		/// continue button.
		/// </summary>
		public void Set(int num, Action retryAction, Action resetAction, int maxWinNum)
		{
			if (num != 5)
			{
				ADManager.Instance.OpenAd("level_fail");
			}
			this._action = resetAction;
			this._retry = retryAction;
			if (Ball.Instance != null)
			{
				Ball.Instance.ResetResult();
			}
			if (GameManager.Instance.lastWinTeamType == E_TeamType.Player)
			{
				this._isWin = true;
				if (maxWinNum <= num)
				{
					this.spriteProgressRed.gameObject.SetActive(false);
				}
				this.retryObj.SetActive(false);
				if (!QualityManager.isShowFx())
				{
					this.fxObj.SetActive(false);
				}
				if (num == 5)
				{
					this.isFianl = true;
					this.buttonContinue.SetActive(false);
				}
			}
			else
			{
				this.fxObj.SetActive(false);
				this._isWin = false;
				this.HideContinue();
				this.texRematch.gameObject.SetActive(false);
			}
			base.StartCoroutine(this.Anim(num - 1));
			if (maxWinNum >= 1)
			{
				// The red bar reflects maxWinNum: a maxWinNum of 3 gives (3 - 1) * 0.25 = 0.5.
				this.spriteProgressRed.fillAmount = (maxWinNum - 1) * this.ratio;
			}
			else
			{
				this.spriteProgressRed.gameObject.SetActive(false);
			}
			// Starts the rematch countdown that Update drains each frame.
			this.fTime = GameManager.Instance.adTime;
		}

		public void HideContinue()
		{
			this.buttonContinue.SetActive(false);
			base.Invoke("ShowContinue", 3f);
		}

		public void ShowContinue()
		{
			this.buttonContinue.SetActive(true);
		}

		/// <summary>
		/// Win example: Set with num 3 runs Anim(2). Points 0 and 1 are lit, the fill grows from
		/// 0.25 to about 0.5 over one second, point 2 pops in, and the thumb lands at (2 - 2) * 130
		/// = 0.
		/// </summary>
		private IEnumerator Anim(int num)
		{
			Vector3 pos = this.thumb.transform.localPosition;
			float fillAmount = 0f;
			Vector3 scale = Vector3.one;
			this.thumb.SetActive(false);
			if (this._isWin)
			{
				for (int i = 0; i < 5; i++)
				{
					if (i < num)
					{
						this.point[i].spriteName = this.GetSpriteName(i, true);
					}
					else
					{
						this.point[i].spriteName = this.GetSpriteName(i, false);
					}
				}
				if (num > 0)
				{
					fillAmount = (num - 1) * this.ratio;
					this.spriteProgress.fillAmount = fillAmount;
					float moveTime = 0f;
					while (moveTime < 1f)
					{
						moveTime += Time.deltaTime;
						pos.x += Time.deltaTime * this.h;
						fillAmount += Time.deltaTime * this.ratio;
						this.spriteProgress.fillAmount = fillAmount;
						yield return null;
					}
				}
				else
				{
					this.spriteProgress.fillAmount = 0f;
				}
				this.point[num].spriteName = this.GetSpriteName(num, true);
				float popTime = 0f;
				float sc = 0.2f;
				while (popTime < sc)
				{
					popTime += Time.deltaTime;
					scale.x = popTime / sc;
					scale.y = popTime / sc;
					this.point[num].transform.localScale = scale;
					yield return null;
				}
			}
			else
			{
				// On a loss, points up to and including num are lit, the point one past num pops
				// in, and the fill then drains from (num + 1) quarters by one quarter.
				for (int i = 0; i < 5; i++)
				{
					if (i <= num)
					{
						this.point[i].spriteName = this.GetSpriteName(i, true);
					}
					else
					{
						this.point[i].spriteName = this.GetSpriteName(i, false);
					}
				}
				if (num >= 0)
				{
					fillAmount = (num + 1) * this.ratio;
					this.spriteProgress.fillAmount = fillAmount;
				}
				else
				{
					this.spriteProgress.fillAmount = 0f;
				}
				float stepTime = 0f;
				float sc = 0.2f;
				while (stepTime < sc)
				{
					stepTime += Time.deltaTime;
					scale.x = stepTime / sc;
					scale.y = stepTime / sc;
					this.point[num + 1].transform.localScale = scale;
					yield return null;
				}
				if (num >= 0)
				{
					stepTime = 0f;
					while (stepTime < 1f)
					{
						stepTime += Time.deltaTime;
						pos.x -= Time.deltaTime * this.h;
						fillAmount -= Time.deltaTime * this.ratio;
						this.spriteProgress.fillAmount = fillAmount;
						yield return null;
					}
				}
			}
			this.thumb.SetActive(true);
			pos = this.thumb.transform.localPosition;
			if (num < 0)
			{
				pos.x = (num - 1) * this.h;
			}
			else
			{
				pos.x = (num - 2) * this.h;
			}
			this.thumb.transform.localPosition = pos;
			float thumbTime = 0f;
			// Pulse: the scale rises from 0.9 to about 1.1 over the first 0.2 seconds, then falls
			// toward 1.0 by 0.3 seconds.
			while (thumbTime < 0.3f)
			{
				thumbTime += Time.deltaTime;
				if (thumbTime < 0.2f)
				{
					scale.x = 0.9f + thumbTime;
					scale.y = 0.9f + thumbTime;
				}
				else
				{
					scale.x = 1.3f - thumbTime;
					scale.y = 1.3f - thumbTime;
				}
				this.thumb.transform.localScale = scale;
				yield return null;
			}
			// The fifth win (index 4) ends the run by showing the result dialog and closing this
			// one.
			if (this._isWin && num == 4)
			{
				ShellManager.Instance.ShowDialogResult(true);
				base.Close();
			}
		}

		/// <summary>
		/// The last point (index 4) uses the star sprites and the other points use the dot sprites;
		/// isGet picks the lit or dark version.
		/// </summary>
		private string GetSpriteName(int num, bool isGet)
		{
			if (num == 4)
			{
				if (isGet)
				{
					return "xingxing";
				}
				return "xingxingan";
			}
			else
			{
				if (isGet)
				{
					return "liangdian";
				}
				return "liangdian2";
			}
		}

		/// <summary>
		/// Moves the thumb along with the fill. A win starts it at (num - 3) * h and slides it
		/// right by h while the fill grows one quarter. A loss starts it at (num - 1) * h and
		/// slides it left while the fill drains.
		/// </summary>
		private IEnumerator Move(int num)
		{
			Vector3 pos = this.thumb.transform.localPosition;
			if (this._isWin)
			{
				pos.x = (num - 3) * this.h;
				float fillAmount = (num - 1) * this.ratio;
				this.spriteProgress.fillAmount = fillAmount;
				this.thumb.transform.localPosition = pos;
				float fTime = 0f;
				Vector3 scale = Vector3.one;
				float sc = 0.2f;
				while (fTime < sc)
				{
					fTime += Time.deltaTime;
					scale.x = fTime / sc;
					scale.y = fTime / sc;
					this.point[num - 1].transform.localScale = scale;
					yield return null;
				}
				fTime = 0f;
				while (fTime < 1f)
				{
					fTime += Time.deltaTime;
					pos.x += Time.deltaTime * this.h;
					fillAmount += Time.deltaTime * this.ratio;
					this.spriteProgress.fillAmount = fillAmount;
					this.thumb.transform.localPosition = pos;
					yield return null;
				}
			}
			else
			{
				pos.x = (num - 3 + 2) * this.h;
				float fillAmount = (num + 1) * this.ratio;
				this.spriteProgress.fillAmount = fillAmount;
				float fTime = 0f;
				while (fTime < 1f)
				{
					fTime += Time.deltaTime;
					pos.x -= Time.deltaTime * this.h;
					fillAmount -= Time.deltaTime * this.ratio;
					this.spriteProgress.fillAmount = fillAmount;
					this.thumb.transform.localPosition = pos;
					yield return null;
				}
			}
		}

		private void Update()
		{
			if (this.timerads > 0f)
			{
				this.timerads -= Time.deltaTime;
			}
			if (this.fTime > 0f)
			{
				this.fTime -= Time.deltaTime;
				// The fill shows the remaining time as a fraction, held at 0.01 or above: an
				// adTime of 5 with an fTime of 2.5 gives 0.5.
				if (this.fTime / GameManager.Instance.adTime < 0.01f)
				{
					this.texRematch.fillAmount = 0.01f;
					return;
				}
				this.texRematch.fillAmount = this.fTime / GameManager.Instance.adTime;
			}
		}

		public void RetryAction()
		{
			AudioManager.Instance.PlaySound(SoundIds.Ui_click);
			// The callback's arguments are ignored, and AdDone runs whenever it fires.
			ADManager.Instance.ShowRewardedVideo((done, ad) => AdDone());
		}

		private void FianlAdDone()
		{
			// Runs the retry callback before the reset callback, then nearly freezes time before
			// closing.
			ShellManager.Instance.UpdateGameMenu();
			if (this._retry != null)
			{
				this._retry();
			}
			Time.timeScale = 0.0001f;
			if (this._action != null)
			{
				this._action();
			}
			base.Close();
			Debug.Log("show ads");
			Debug.Log("show ads");
		}

		private void AdDone()
		{
			this.isReturn = true;
			ShellManager.Instance.PlayBlackDelay(this.FianlAdDone);
			Debug.Log("show ads");
		}

		public override void CloseAction()
		{
			// After the final win, Anim closes the dialog itself, so close requests are ignored
			// here.
			if (this.isFianl)
			{
				return;
			}
			// Every exit path sets isReturn, so a close during a retry or back fade does nothing.
			if (!this.isReturn)
			{
				this.isReturn = true;
				ShellManager.Instance.PlayBlackDelay(this.FinalClose);
			}
		}

		private void FinalClose()
		{
			Time.timeScale = 0.0001f;
			if (this._action != null)
			{
				this._action();
			}
			base.Close();
			Debug.Log("show ads");
			// The ad timer is rearmed to 120 seconds only once it has run out.
			if (this.timerads <= 0f)
			{
				this.timerads = 120f;
			}
		}

		public void BackAction()
		{
			AudioManager.Instance.PlaySound(SoundIds.Ui_click);
			// Back runs only if the player confirms the quit dialog.
			ShellManager.Instance.ShowDialogQuitGame(this.Back);
			Debug.Log("show ads");
		}

		private void Back()
		{
			this.isReturn = true;
			GameManager.Instance.HideAllActor();
			AudioManager.Instance.StopSound(SoundIds.Bgm_game);
			ShellManager.Instance.PlayBlackDelay(this.FinalBack);
		}

		private void FinalBack()
		{
			base.Close();
			ShellManager.Instance.isEndGame = true;
			ShellManager.Instance.SetActiveMenu(E_MenuType.StartMenu);
		}

		/// <summary>
		/// Horizontal spacing in local units between neighbouring points; the thumb moves one h per
		/// step.
		/// </summary>
		private int h = 130;

		public GameObject fxObj;

		public UISprite[] point;

		public GameObject thumb;

		public UISprite spriteProgress;

		public UISprite spriteProgressRed;

		public GameObject retryObj;

		public UITexture texRematch;

		public GameObject buttonContinue;

		private Action _action;

		private Action _retry;

		private float fTime;

		/// <summary>
		/// Fill gained per point: the five points span four quarter-steps of the bar.
		/// </summary>
		private float ratio = 0.25f;

		private float timerads = 120f;

		private bool _isWin;

		private bool isFianl;

		private bool isReturn;
	}
}

/*
 * Drives a UI element through four states, Inactive, BringIn, Active and Dismiss, by playing two
 * groups of UITweeners picked by tweenGroup number. BringIn and Dismiss restart their own group
 * after stopping the other group's half-played tweens, while the Immediate variants jump each
 * tween to its end. Update waits until no Once-style tween is still enabled on an active object,
 * then finishes the transition and raises OnBringInComplete or OnDismissComplete. LateUpdate hides
 * the GameObject and disables the component once the state is Inactive, and each public entry
 * point re-enables it and runs Awake if the tween list was never built.
 */
using UnityEngine;
using System;

namespace _Scripts.UI._UIBase
{
    [AddComponentMenu("Scripts/UI/ControlStateController")]
    public class ControlStateController : MonoBehaviour
    {
        private UIAnchor[] anchors;

        /// <summary>
        /// Tweens whose tweenGroup equals this number play on bring-in; dismissTweenGroup selects
        /// the ones that play on dismiss.
        /// </summary>
        public int bringInTweenGroup = 2;

        /// <summary>
        /// Filled only when modifyActiveStateOfColliders is set; otherwise SetCollidersActive does
        /// nothing.
        /// </summary>
        private Collider[] colliders;

        public int dismissTweenGroup = 1;

        public bool findTweenersInChildren = true;

        public bool modifyActiveStateOfColliders;

        public bool modifyActiveStateOfTweeners = true;

        public Action<ControlStateController> OnBringInComplete;

        public Action<ControlStateController> OnDismissComplete;

        /// <summary>
        /// Starting Inactive means the first LateUpdate hides the object unless BringIn or
        /// BringInImmediate runs first.
        /// </summary>
        private ControlState state = ControlState.Inactive;

        public ControlState State
        {
            get => this.state;
            set => this.state = value;
        }

        private void Awake()
        {
            // The component's own tweens go first in the combined array, then those found in
            // children, inactive children included.
            UITweener[] components = this.GetComponents<UITweener>();
            UITweener[] childTweens = null;
            if (this.findTweenersInChildren)
            {
                childTweens = this.GetComponentsInChildren<UITweener>(true);
            }

            this.tweens = new UITweener[((components != null) ? components.Length : 0) +
                                        ((childTweens != null) ? childTweens.Length : 0)];
            int index = 0;
            if (components != null)
            {
                for (int i = 0; i < components.Length; i++)
                {
                    this.tweens[index++] = components[i];
                }
            }

            if (childTweens != null)
            {
                for (int j = 0; j < childTweens.Length; j++)
                {
                    this.tweens[index++] = childTweens[j];
                }
            }

            // Group tweens are disabled while Inactive so they stay still until a group is
            // started.
            if (this.tweens != null && this.state == ControlState.Inactive)
            {
                for (int k = 0; k < this.tweens.Length; k++)
                {
                    UITweener uitweener = this.tweens[k];
                    if (uitweener != null && uitweener.tweenGroup == this.bringInTweenGroup ||
                        uitweener.tweenGroup == this.dismissTweenGroup)
                    {
                        uitweener.enabled = false;
                    }
                }
            }

            // Update's completion check tracks only Once tweens, so a looping tween in either
            // group is reported as an error.
            for (int k = 0; k < this.tweens.Length; k++)
            {
                UITweener uitweener = this.tweens[k];
                if ((uitweener != null && uitweener.tweenGroup == this.bringInTweenGroup ||
                     uitweener.tweenGroup == this.dismissTweenGroup) && uitweener.style != UITweener.Style.Once)
                {
                    Debug.LogError(" UI TWEEN Style is not set to ONCE. \n Tweener UnityEngine.Object name =  " +
                                   uitweener.gameObject.name + " \n Root Game object name" + this.gameObject.name);
                }
            }

            if (this.modifyActiveStateOfColliders)
            {
                this.colliders = this.GetComponentsInChildren<Collider>(true);
            }
        }

        /// <summary>
        /// Acts only from Dismiss or Inactive. Coming from Dismiss, the half-played dismiss tweens
        /// are reset first so they don't run alongside the bring-in.
        /// </summary>
        public void BringIn()
        {
            if (this.Dismissed())
            {
                this.enabled = true;
                if (this.modifyActiveStateOfTweeners)
                {
                    this.gameObject.SetActive(true);
                }

                // Awake doesn't run on an object that has never been active, so the tween list is
                // built here on demand.
                if (this.tweens == null)
                {
                    this.Awake();
                }

                if (this.state == ControlState.Dismiss)
                {
                    this.DisableTweenGroup(this.dismissTweenGroup);
                }

                this.StartTweenGroup(this.bringInTweenGroup);
                this.SetCollidersActive(true);
                this.state = ControlState.BringIn;
            }
        }

        public void BringInImmediate()
        {
            this.BringInImmediate(false);
        }

        /// <summary>
        /// Sets BringIn rather than Active; the next Update finds no playing Once tween, moves to
        /// Active and fires OnBringInComplete.
        /// </summary>
        public void BringInImmediate(bool refreshAnchors)
        {
            this.enabled = true;
            if (this.modifyActiveStateOfTweeners)
            {
                this.gameObject.SetActive(true);
            }

            if (this.tweens == null)
            {
                this.Awake();
            }

            this.SnapTweenGroup(this.bringInTweenGroup);
            this.SetCollidersActive(true);
            this.state = ControlState.BringIn;
        }

        /// <summary>
        /// Resets each tween in the group to its start and stops it; used to stop a bring-in
        /// halfway through before the dismiss starts, and a dismiss before the bring-in.
        /// </summary>
        public void DisableTweenGroup(int tweenGroup)
        {
            for (int i = 0; i < this.tweens.Length; i++)
            {
                if (this.tweens[i] != null && this.tweens[i].tweenGroup == tweenGroup)
                {
                    if (this.tweens[i] != null)
                    {
                        this.tweens[i].ResetToBeginning();
                    }

                    if (this.tweens[i] != null)
                    {
                        this.tweens[i].enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Acts only from BringIn or Active. It stops an unfinished bring-in before the dismiss
        /// tweens start, and turns colliders off at once.
        /// </summary>
        public void Dismiss()
        {
            if (!this.Dismissed())
            {
                this.enabled = true;
                if (this.tweens == null)
                {
                    this.Awake();
                }

                if (this.state == ControlState.BringIn)
                {
                    this.DisableTweenGroup(this.bringInTweenGroup);
                }

                this.StartTweenGroup(this.dismissTweenGroup);
                this.SetCollidersActive(false);
                this.state = ControlState.Dismiss;
            }
        }

        public bool Dismissed()
        {
            return this.state == ControlState.Dismiss || this.state == ControlState.Inactive;
        }

        /// <summary>
        /// Unlike Dismiss, this goes straight to Inactive and calls OnDismissComplete
        /// synchronously; LateUpdate then hides the object.
        /// </summary>
        public void DismissImmediate()
        {
            this.enabled = true;
            if (this.tweens == null)
            {
                this.Awake();
            }

            this.SnapTweenGroup(this.dismissTweenGroup);
            this.SetCollidersActive(false);
            this.state = ControlState.Inactive;
            if (this.OnDismissComplete != null)
            {
                this.OnDismissComplete(this);
            }
        }

        public void Init()
        {
            this.enabled = true;
            if (this.modifyActiveStateOfTweeners)
            {
                this.gameObject.SetActive(true);
            }

            if (this.tweens == null)
            {
                this.Awake();
            }

            // Runs Update once right away, so a pending transition can complete without waiting a
            // frame.
            this.SendMessage("Update", SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// A widget or panel left at alpha 0 by a fade-out is reset to 1 while hidden, so the next
        /// activation isn't invisible before its tweens move it. Disabling the component then stops
        /// Update and LateUpdate until a public entry point re-enables it.
        /// </summary>
        private void LateUpdate()
        {
            if (this.state != ControlState.Inactive)
            {
                return;
            }

            if (this.modifyActiveStateOfTweeners)
            {
                this.gameObject.SetActive(false);
                if (this.gameObject.GetComponent<UIWidget>() != null)
                {
                    this.gameObject.GetComponent<UIWidget>().SetDirty();
                    if (this.gameObject.GetComponent<UIWidget>().alpha == 0.0)
                    {
                        this.gameObject.GetComponent<UIWidget>().alpha = 1f;
                    }
                }

                if (this.gameObject.GetComponent<UIPanel>() != null)
                {
                    if (this.gameObject.GetComponent<UIPanel>().alpha == 0.0)
                    {
                        this.gameObject.GetComponent<UIPanel>().alpha = 1f;
                    }

                    this.gameObject.GetComponent<UIPanel>().SetDirty();
                }
            }

            this.enabled = false;
        }

        private void SetCollidersActive(bool active)
        {
            if (this.colliders == null)
            {
                return;
            }

            for (int i = 0; i < this.colliders.Length; i++)
            {
                if (this.colliders[i] != null)
                {
                    this.colliders[i].enabled = active;
                }
            }
        }

        /// <summary>
        /// Samples each tween at factor 1, its end, and disables it, so the group lands on its
        /// final pose with no animation.
        /// </summary>
        private void SnapTweenGroup(int group)
        {
            for (int i = 0; i < this.tweens.Length; i++)
            {
                UITweener uitweener = this.tweens[i];
                if (uitweener != null && uitweener.tweenGroup == group)
                {
                    uitweener.Play(false);
                    uitweener.Sample(1f, true);
                    uitweener.enabled = false;
                }
            }
        }

        /// <summary>
        /// ResetToBeginning before Play makes the group restart from its start even if it has
        /// played before.
        /// </summary>
        private void StartTweenGroup(int group)
        {
            for (int i = 0; i < this.tweens.Length; i++)
            {
                UITweener uitweener = this.tweens[i];
                if (uitweener != null && uitweener.tweenGroup == group)
                {
                    uitweener.ResetToBeginning();
                    uitweener.Play(true);
                }
            }
        }

        private void Update()
        {
            if (this.tweens == null)
            {
                return;
            }

            // Any enabled Once tween on an active object counts as playing, whichever group it
            // belongs to.
            bool isPlaying = false;
            foreach (UITweener uitweener in this.tweens)
            {
                if (uitweener != null)
                {
                    if (uitweener.style == UITweener.Style.Once && uitweener.enabled == true)
                    {
                        if (uitweener.gameObject.activeSelf == true)
                        {
                            isPlaying = true;
                            break;
                        }
                    }
                }
            }

            if (isPlaying)
            {
                return;
            }

            // Dismiss ends in Inactive, which lets LateUpdate hide the object in this same frame.
            if (this.state == ControlState.Dismiss)
            {
                this.state = ControlState.Inactive;
                if (this.OnDismissComplete != null)
                {
                    this.OnDismissComplete(this);
                    return;
                }
            }
            else if (this.state == ControlState.BringIn)
            {
                this.state = ControlState.Active;
                if (this.modifyActiveStateOfColliders)
                {
                    this.SetCollidersActive(false);
                    this.SetCollidersActive(true);
                }

                if (this.OnBringInComplete != null)
                {
                    this.OnBringInComplete(this);
                }
            }
        }

        /// <summary>
        /// Built by Awake and null until then, which each public entry point checks before use.
        /// </summary>
        private UITweener[] tweens;

        public enum ControlState
        {
            Inactive,
            BringIn,
            Active,
            Dismiss
        }
    }
}

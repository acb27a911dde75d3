/*
 * Keeps a lazily created singleton list of open popups, ordered by ascending depth, whose last
 * entry is the one the back key closes first. Depth is the popup's distance to an optional UI
 * reference camera, or one more than the current top when no camera is set. AddToStack skips
 * objects already listed and either appends the new entry or sorts it in. ProcessPopups closes and
 * removes the top entry through its UIDialog, and CheckBackKey routes the Escape key to
 * ShellManager. Every instance method works on _instance rather than this, so all state lives in
 * the one shared object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace _Scripts.UI._UIBase
{
    public class BackKeyManager
    {
        private static BackKeyManager _instance;

        /// <summary>
        /// Sorted by _depth ascending; callers rely on the last element being the topmost popup.
        /// </summary>
        private List<PopupStruct> _stack;

        private GameObject UIRefCam;

        /// <summary>
        /// Set by Init before the instance check, so Instance calls Init at most once per run.
        /// </summary>
        private static bool hasInit = false;

        public class PopupStruct
        {
            public float _depth;

            public GameObject _obj;

            /// <summary>
            /// Runtime type name of the object's UIDialog, or empty when it has none;
            /// RemoveImpl(string) matches on it.
            /// </summary>
            public string _type;

            public PopupStruct(GameObject go, string pType, float depth)
            {
                this._obj = go;
                this._type = pType;
                this._depth = depth;
            }
        }
        
        public static BackKeyManager Instance
        {
            get
            {
                if (!hasInit)
                {
                    Init();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Checks for the same GameObject first, so adding a popup that is already listed leaves
        /// its position and depth unchanged.
        /// </summary>
        public void AddToStack(GameObject obj)
        {
            if (!_instance.Find(obj))
            {
                _instance.AddToStackImpl(obj);
            }
        }

        /// <summary>
        /// Appending covers an empty list and any depth at or above the current top, with ties
        /// going after existing entries. Only a shallower popup needs InsertImpl.
        /// </summary>
        private void AddToStackImpl(PopupStruct ps)
        {
            if (_instance._stack.Count == 0)
            {
                _instance._stack.Add(ps);
                return;
            }

            if (_instance._stack[_instance._stack.Count - 1]._depth <= ps._depth)
            {
                _instance._stack.Add(ps);
                return;
            }

            _instance.InsertImpl(ps._depth, ps);
        }

        private void AddToStackImpl(GameObject obj)
        {
            string type = string.Empty;
            if (obj.GetComponent<UIDialog>() != null)
            {
                type = obj.GetComponent<UIDialog>().GetType().ToString();
            }

            // Depth is the distance to the UI reference camera; with no camera set it falls back
            // to one more than the top popup's depth, so popups keep their insertion order.
            float depth = _instance.CalcDistBetween(obj);
            PopupStruct popupStruct = new PopupStruct(obj, type, -1f);
            if (depth == -1f)
            {
                depth = _instance._stack.Count == 0 ? 1f : _instance._stack[_instance._stack.Count - 1]._depth + 1;
            }

            popupStruct._depth = depth;
            _instance.AddToStackImpl(popupStruct);
        }

        /// <summary>
        /// Returns -1 as a sentinel when no reference camera is set; AddToStackImpl replaces it
        /// with a sequential depth.
        /// </summary>
        private float CalcDistBetween(GameObject popup)
        {
            if (_instance.UIRefCam == null)
            {
                return -1f;
            }

            return Mathf.Abs(Vector3.Distance(popup.transform.position, _instance.UIRefCam.transform.position));
        }

        public bool isHasDialog()
        {
            return _instance._stack.Count > 0;
        }

        /// <summary>
        /// GetKeyUp is true only in the frame Escape is released, so this has to be called every
        /// frame to catch presses.
        /// </summary>
        public void CheckBackKey()
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                Debug.Log("=========================   " + this.isHasDialog());
                ShellManager.Instance.BackPressed();
            }
        }

        /// <summary>
        /// Binary-style search for the first slot whose neighbour depth is &gt;= the new depth; a
        /// full tie breaks the loop and inserts at loc.
        /// </summary>
        private void InsertImpl(float depth, PopupStruct ps)
        {
            // Starts at the middle. Depths [1,3,5,7] with a new depth of 4 begin at loc 2 (depth
            // 5), find depth 3 just below, and insert at 2, giving [1,3,4,5,7].
            int loc = _instance._stack.Count / 2;
            Debug.Log("LORROVIA --> stack count --> " + _instance._stack.Count);
            for (int i = 0; i < _instance._stack.Count; i++)
            {
                Debug.Log("LORROVIA --> index --> " + i + " --> depth is --> " + _instance._stack[i]._depth);
            }

            while (true)
            {
                Debug.Log("LORROVIA --> loc is --> " + loc);
                if (_instance._stack[loc]._depth < depth)
                {
                    // The entry at loc is below the new depth. The new entry is appended at the
                    // end, or inserted just after loc when the next entry is at or above it;
                    // otherwise loc jumps halfway toward the end, so a count of 8 moves loc 4 to
                    // 6.
                    if (loc + 1 >= _instance._stack.Count)
                    {
                        _instance._stack.Add(ps);
                        return;
                    }

                    if (_instance._stack[loc + 1]._depth >= depth)
                    {
                        _instance._stack.Insert(loc + 1, ps);
                        return;
                    }

                    loc += (_instance._stack.Count - loc) / 2;
                    if (loc > _instance._stack.Count)
                    {
                        loc = _instance._stack.Count - 1;
                    }
                }
                else
                {
                    // Reaching here means the entry at loc is at or above the new depth; equality
                    // breaks out of the loop and inserts before that equal entry.
                    if (_instance._stack[loc]._depth <= depth)
                    {
                        break;
                    }

                    if (loc - 1 < 0)
                    {
                        _instance._stack.Insert(0, ps);
                        return;
                    }

                    if (_instance._stack[loc - 1]._depth <= depth)
                    {
                        _instance._stack.Insert(loc, ps);
                        return;
                    }

                    // Steps left by half of loc. Depths [1,3,5,7] with a new depth of 2 move from
                    // loc 2 to 1, then insert at 1 because depth 1 sits below.
                    if (loc == 1)
                    {
                        loc = 0;
                    }
                    else
                    {
                        loc -= loc / 2;
                    }

                    Debug.Log("LORROVIA --> new loc is --> " + loc);
                    if (loc < 0)
                    {
                        loc = 0;
                    }
                }
            }

            _instance._stack.Insert(loc, ps);
        }

        /// <summary>
        /// Removes only the first match. The break right after Remove is needed because changing
        /// the list invalidates the enumerator, and its next MoveNext would throw.
        /// </summary>
        private void RemoveImpl(float depth)
        {
            using (List<PopupStruct>.Enumerator enumerator = _instance._stack.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    PopupStruct popupStruct = enumerator.Current;
                    if (popupStruct._depth == depth)
                    {
                        _instance._stack.Remove(popupStruct);
                        break;
                    }
                }
            }
        }

        private void RemoveImpl(string strType)
        {
            using (List<PopupStruct>.Enumerator enumerator = _instance._stack.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    PopupStruct popupStruct = enumerator.Current;
                    if (popupStruct._type == strType)
                    {
                        _instance._stack.Remove(popupStruct);
                        break;
                    }
                }
            }
        }

        private bool Find(GameObject objFind)
        {
            foreach (PopupStruct popupStruct in _instance._stack)
            {
                if (popupStruct._obj == objFind)
                {
                    return true;
                }
            }

            return false;
        }

        private void RemoveImpl(GameObject objFind)
        {
            using (List<PopupStruct>.Enumerator enumerator = _instance._stack.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    PopupStruct popupStruct = enumerator.Current;
                    if (popupStruct._obj == objFind)
                    {
                        _instance._stack.Remove(popupStruct);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Calling it again once the instance exists does nothing, so the list and the reference
        /// camera are kept across repeated calls.
        /// </summary>
        public static void Init()
        {
            hasInit = true;
            if (_instance != null)
            {
                return;
            }

            _instance = new BackKeyManager();
            _instance._stack = new List<PopupStruct>();
            _instance.UIRefCam = null;
        }

        /// <summary>
        /// Returns the top entry, or null when the list is empty, and leaves it in the list;
        /// ProcessPopups does the removal.
        /// </summary>
        public PopupStruct PopFromStack()
        {
            return _instance.PopFromStackImpl();
        }

        public void PopAllFromStack()
        {
            if (_instance._stack.Count == 0)
            {
                return;
            }

            _instance._stack.Clear();
        }

        private PopupStruct PopFromStackImpl()
        {
            if (_instance._stack.Count == 0)
            {
                return null;
            }

            return _instance._stack[_instance._stack.Count - 1];
        }

        /// <summary>
        /// The entry is removed before CloseAction runs; a popup without a UIDialog is only logged
        /// and stays on top.
        /// </summary>
        public void ProcessPopups()
        {
            PopupStruct popupStruct = _instance.PopFromStack();
            if (popupStruct != null)
            {
                if (popupStruct._obj.GetComponent<UIDialog>() != null)
                {
                    _instance._stack.Remove(popupStruct);
                    popupStruct._obj.GetComponent<UIDialog>().CloseAction();
                }
                else
                {
                    Debug.Log(popupStruct._obj.name + " dont have UIdialog!");
                }
            }
        }

        public void RemoveFromStack(GameObject obj)
        {
            _instance.RemoveImpl(obj);
        }

        public void SetUIReferenceCamera(GameObject cam)
        {
            _instance.UIRefCam = cam;
        }
    }
}

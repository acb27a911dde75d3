/*
 * The startup order matters. Awake publishes Instance. Start fills menuMap and headerMap by
 * parsing each child component's class name as an enum value, flags unseen inventory for a
 * first-time player, and then opens StartMenu. Every menu switch goes through SetActiveMenu, which
 * also drives the top bar, the music and the shop header tabs. Each dialog is built from its
 * prefab on request and pushed onto BackKeyManager's stack; BackPressed drains that stack before
 * it acts on the active menu.
 */
using System;
using System.Collections.Generic;
using _Scripts.CsvDataUtil;
using UnityEngine;

namespace _Scripts.UI._UIBase
{
    /// <summary>
    /// On the UI root: switches the menus (each keyed by its class name), opens the dialogs from
    /// UI/Dialog/&lt;class name&gt; under dialogRoot, and answers the back key.
    /// </summary>
    public class ShellManager : MonoBehaviour
    {
        public static ShellManager Instance;

        public ChangeUI changeUI;
        public Transform dialogRoot;
        public GameObject ballLight;
        public GameObject ballLightScene;

        /// <summary>
        /// Both maps are filled in Start; a lookup before Start, or for a type with no child
        /// component of that class, throws KeyNotFoundException.
        /// </summary>
        public Dictionary<E_MenuType, ShellMenu> menuMap = new Dictionary<E_MenuType, ShellMenu>();
        public Dictionary<E_HeaderType, ShellHeader> headerMap = new Dictionary<E_HeaderType, ShellHeader>();
        public ShellMenu activeMenu;

        public bool isBallPress;
        public bool stopUpdateMoney;
        public bool isEndGame;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            // Passing true includes inactive children, so menus that start hidden are registered
            // too. A class name with no matching enum member makes Enum.Parse throw
            // ArgumentException, and a second component of the same class replaces the first in
            // the map.
            foreach (ShellMenu menu in GetComponentsInChildren<ShellMenu>(true))
            {
                menuMap[Enum.Parse<E_MenuType>(menu.GetType().Name)] = menu;
            }

            foreach (ShellHeader header in GetComponentsInChildren<ShellHeader>(true))
            {
                headerMap[Enum.Parse<E_HeaderType>(header.GetType().Name)] = header;
            }

            // A new player has seen only the equipped items; the others show as new.
            if (LocalDataManager.IsFirstLogin())
            {
                LocalDataManager.SetLogin();
                foreach (E_InventoryType type in Enum.GetValues<E_InventoryType>())
                {
                    foreach (int id in CsvUtils.GetInventoryKey(type))
                    {
                        if (id != LocalDataManager.GetInventoryId(type))
                        {
                            LocalDataManager.SetInventoryFlag(type, id);
                        }
                    }
                }
            }

            SetActiveMenu(E_MenuType.StartMenu);
        }

        private void Update()
        {
            BackKeyManager.Instance.CheckBackKey();
        }

        /// <summary>
        /// activeMenu is set before the new menu's OnEnter; TopMenu enters after it and reads it.
        /// The active menu asked for again is not exited, only entered again.
        /// </summary>
        public void SetActiveMenu(E_MenuType type)
        {
            if (activeMenu != null && activeMenu != menuMap[type])
            {
                activeMenu.OnExit();
            }

            activeMenu = menuMap[type];
            activeMenu.OnEnter();

            if (type == E_MenuType.GameMenu)
            {
                // GameMenu runs without the top bar and swaps UI music for game music; every other
                // menu shows the top bar and plays UI music. TopMenu is entered or exited on every
                // switch, even when it is already in that state.
                menuMap[E_MenuType.TopMenu].OnExit();
                AudioManager.Instance.StopSound(SoundIds.Bgm_ui);
                AudioManager.Instance.PlaySound(SoundIds.Bgm_game);
            }
            else
            {
                menuMap[E_MenuType.TopMenu].OnEnter();
                AudioManager.Instance.StopSound(SoundIds.Bgm_game);
                AudioManager.Instance.PlaySound(SoundIds.Bgm_ui);
            }

            // Header tabs: role 0, ball 1, scene 2.
            int tab = Array.IndexOf(new[] { E_MenuType.ShopRoleMenu, E_MenuType.ShopBallMenu, E_MenuType.ShopSceneMenu }, type);
            ShellHeader header = headerMap[E_HeaderType.ShopHeader];
            if (tab < 0)
            {
                header.OnExit();
            }
            else
            {
                header.OnEnter();
                header.SetActiveTabIndex(tab);
            }
        }

        public void MenuPassed(E_MenuType type)
        {
            SetActiveMenu(type);
        }

        public void BackPressed()
        {
            // An open dialog takes the back key first, so the menu below is untouched until the
            // dialog stack is empty.
            if (BackKeyManager.Instance.isHasDialog())
            {
                BackKeyManager.Instance.ProcessPopups();
            }
            else if (activeMenu is StartMenu)
            {
                ShowDialogQuery(E_QuertyType.Exit, null);
            }
            else if (activeMenu is GameMenu)
            {
                // Leaving a game asks for confirmation; on yes the actors hide at once, and
                // BackToStartMenu runs behind the ChangeUI cover and hides them a second time.
                ShowDialogQuitGame(() =>
                {
                    GameManager.Instance.HideAllActor();
                    PlayBlackDelay(BackToStartMenu);
                });
            }
            else
            {
                // Any other menu goes straight back to the start menu without a prompt.
                SetActiveMenu(E_MenuType.StartMenu);
            }
        }

        /// <summary>
        /// Leaves a game: the actors hide and the start menu comes back with the ready camera.
        /// </summary>
        public void BackToStartMenu()
        {
            GameManager.Instance.HideAllActor();
            // Set before SetActiveMenu, so isEndGame is already true while the start menu enters.
            isEndGame = true;
            SetActiveMenu(E_MenuType.StartMenu);
        }

        public void UpdateGameMenu()
        {
            (menuMap[E_MenuType.GameMenu] as GameMenu).UpdateItem();
        }

        public void HideGameMenu()
        {
            (menuMap[E_MenuType.GameMenu] as GameMenu).HideAll();
        }

        /// <summary>
        /// The ChangeUI transition runs action while the screen is covered.
        /// </summary>
        public void PlayBlackDelay(Action action)
        {
            // doneAction is assigned before InitAnima starts the transition, so ChangeUI already
            // holds the action when it comes to run it.
            changeUI.doneAction = action;
            changeUI.InitAnima();
        }

        private T ShowDialog<T>(Action<T> set) where T : UIDialog
        {
            // The prefab path comes from the class name: DialogScore loads
            // Resources/UI/Dialog/DialogScore, and its root needs a DialogScore component, or
            // GetComponent gives null and set fails.
            GameObject go = Instantiate(Resources.Load("UI/Dialog/" + typeof(T).Name)) as GameObject;
            // Assigning parent keeps the world position, so local position and scale are reset to
            // put the dialog at dialogRoot's origin at unit scale, whatever the prefab's own
            // transform.
            go.transform.parent = dialogRoot;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            // The dialog is pushed before set runs, so it is on the back-key stack even if its Set
            // throws.
            BackKeyManager.Instance.AddToStack(go);
            T dialog = go.GetComponent<T>();
            set(dialog);
            return dialog;
        }

        public DialogInfo ShowDialogInfo()
        {
            return ShowDialog<DialogInfo>(d => d.Set());
        }

        public DialogGetMoney ShowDialogGetMoney(int num)
        {
            return ShowDialog<DialogGetMoney>(d => d.Set(num));
        }

        public DialogResult ShowDialogResult(bool isWin)
        {
            return ShowDialog<DialogResult>(d => d.Set(isWin));
        }

        public DialogQuery ShowDialogQuitGame(Action yes)
        {
            return ShowDialogQuery(E_QuertyType.QuitGame, yes);
        }

        public DialogQuery ShowDialogQuery(E_QuertyType type, Action yes)
        {
            return ShowDialog<DialogQuery>(d => d.Set(type, yes));
        }

        public DialogFiveGame ShowDialogFiveGame(int num, Action retry, Action reset, int maxWinNum)
        {
            return ShowDialog<DialogFiveGame>(d => d.Set(num, retry, reset, maxWinNum));
        }

        public DialogScore ShowDialogScore(bool isWin, Action retry, int s0, int s1)
        {
            return ShowDialog<DialogScore>(d => d.Set(isWin, retry, s0, s1));
        }

        public DialogScoreInGame ShowDialogScoreInGame(Action next, int s0, int s1)
        {
            return ShowDialog<DialogScoreInGame>(d => d.Set(next, s0, s1));
        }

        public DialogRank ShowDialogRank()
        {
            return ShowDialog<DialogRank>(d => d.Set());
        }

        public DialogPurchase ShowDialogPurchase()
        {
            return ShowDialog<DialogPurchase>(d => d.Set());
        }
    }
}

using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace BaseFrame
{
    /// <summary>
    /// Screen navigation. A game UI (eGameUi) is the UI prefab of that name, spawned through
    /// BF_PoolManager.SpawnUi under the UI canvas. Only the top screen of the stack is spawned:
    /// PushGameUi despawns the current one and stacks the new one; going back despawns the top
    /// and spawns the one below again, handing it the uri it last had (SetUriInCurrentGameUi),
    /// so it reopens on the same tab. ChangeGameUi replaces the whole stack.
    /// Back handlers (RegisterBackEvent) belong to the screen that was on top when they were
    /// registered; the back key runs the latest one of the top screen, or goes back a screen
    /// when there is none.
    /// </summary>
    public class UiNavigation : BF_Singleton_MonoBehaviour<UiNavigation>
    {
        private class GameUiEntry
        {
            public BF_Enum.eGameUi gameUi;
            public Transform transform;
            public string uri;
            public List<object> parameters;
            public readonly List<Action> backEvents = new List<Action>();
        }

        private static UiNavigation s_current;

        private readonly List<GameUiEntry> m_stack = new List<GameUiEntry>();
        /// <summary>Back handlers registered while no screen is open.</summary>
        private readonly List<Action> m_rootBackEvents = new List<Action>();
        private readonly List<ViewController> m_contentPopups = new List<ViewController>();
        private readonly ReactiveProperty<BF_Enum.eGameUi> m_currentGameUi = new ReactiveProperty<BF_Enum.eGameUi>(BF_Enum.eGameUi.InGame_Ui);

        /// <summary>The screen on top; InGame_Ui before any screen was opened.</summary>
        public ReactiveProperty<BF_Enum.eGameUi> CurrentGameUi { get { return m_currentGameUi; } }

        /// <summary>True when a navigation exists (without making one).</summary>
        public static bool HasInstance { get { return s_current != null; } }

        /// <summary>Number of screens on the stack.</summary>
        public int Depth { get { return m_stack.Count; } }

        private GameUiEntry Top { get { return m_stack.Count > 0 ? m_stack[m_stack.Count - 1] : null; } }

        private List<Action> CurrentBackEvents { get { return Top != null ? Top.backEvents : m_rootBackEvents; } }

        protected override void Awake()
        {
            base.Awake();
            if (Instance == this)
                s_current = this;
        }

        private void OnDestroy()
        {
            if (s_current == this)
                s_current = null;
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
                DidInputBack();
        }

        #region Game UI

        /// <summary>Stacks the screen over the current one; returns its root.</summary>
        public static Transform PushGameUi(BF_Enum.eGameUi gameUi, string uri = null, List<object> parameters = null)
        {
            return Instance.Push(gameUi, uri, parameters);
        }

        /// <summary>Stacks the screen and returns its component T.</summary>
        public static T PushGameUi<T>(BF_Enum.eGameUi gameUi, string uri = null, List<object> parameters = null) where T : Component
        {
            return FindComponent<T>(Instance.Push(gameUi, uri, parameters));
        }

        /// <summary>Closes every screen and opens this one alone.</summary>
        public void ChangeGameUi(BF_Enum.eGameUi gameUi, string uri = null, List<object> parameters = null)
        {
            var top = Top;
            if (top != null)
                Leave(top);
            m_stack.Clear();
            Push(gameUi, uri, parameters);
        }

        /// <summary>Stores the current screen's sub-page; it is handed back to OpenUri when the player comes back.</summary>
        public static void SetUriInCurrentGameUi(string uri)
        {
            var top = Instance.Top;
            if (top != null)
                top.uri = uri;
        }

        public BF_Enum.eGameUi GetCurrentGameUi()
        {
            return m_currentGameUi.Value;
        }

        /// <summary>The component T of the screen on top, or null.</summary>
        public T GetCurrentBaseUi<T>() where T : Component
        {
            var top = Top;
            return top == null ? null : FindComponent<T>(top.transform);
        }

        /// <summary>The uri stored for the screen on top.</summary>
        public string GetCurrentUri()
        {
            var top = Top;
            return top == null ? null : top.uri;
        }

        /// <summary>True when t is the root of a screen on the stack.</summary>
        public bool IsGameUi(Transform t)
        {
            foreach (var entry in m_stack)
            {
                if (entry.transform == t)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Back: runs the latest back handler of the top screen; without one, closes the top
        /// screen and reopens the one below. With a single screen other than InGame_Ui, goes back
        /// to InGame_Ui; on InGame_Ui alone nothing happens.
        /// </summary>
        public void DidInputBack()
        {
            var events = CurrentBackEvents;
            if (events.Count > 0)
            {
                events[events.Count - 1]();
                return;
            }

            if (m_stack.Count > 1)
            {
                PopGameUi();
            }
            else if (m_stack.Count == 1 && Top.gameUi != BF_Enum.eGameUi.InGame_Ui)
            {
                ChangeGameUi(BF_Enum.eGameUi.InGame_Ui);
            }
        }

        /// <summary>Closes the top screen and spawns the one below again with its stored uri.</summary>
        public void PopGameUi()
        {
            var top = Top;
            if (top == null)
                return;
            Leave(top);
            m_stack.RemoveAt(m_stack.Count - 1);

            var below = Top;
            if (below != null)
                Enter(below);
        }

        private Transform Push(BF_Enum.eGameUi gameUi, string uri, List<object> parameters)
        {
            var top = Top;
            if (top != null)
                Leave(top);

            var entry = new GameUiEntry { gameUi = gameUi, uri = uri, parameters = parameters };
            m_stack.Add(entry);
            Enter(entry);
            return entry.transform;
        }

        private void Enter(GameUiEntry entry)
        {
            entry.backEvents.Clear();
            // Current before the spawn, so the screen's OnSpawned already sees itself on top.
            m_currentGameUi.Value = entry.gameUi;

            Transform parent = BF_UiManager.Instance.GameUiRoot;
            entry.transform = BF_PoolManager.Instance.SpawnUi(entry.gameUi.ToString(), parent);
            if (entry.transform == null)
            {
                Debug.LogErrorFormat("[UiNavigation] No UI prefab {0}", entry.gameUi);
                return;
            }
            entry.transform.SetAsLastSibling();

            // Without a uri the screen opens on its default page (OnSpawned).
            if (entry.uri != null)
                OpenUri(entry.transform, entry.uri, entry.parameters);
        }

        private void Leave(GameUiEntry entry)
        {
            entry.backEvents.Clear();
            if (entry.transform == null)
                return;
            foreach (var ui in entry.transform.GetComponents<IBaseUi>())
                ui.CloseUi();
            BF_PoolManager.Instance.DespawnUi(entry.transform);
            entry.transform = null;
        }

        private static void OpenUri(Transform root, string uri, List<object> parameters)
        {
            foreach (var ui in root.GetComponents<IBaseUi>())
                ui.OpenUri(uri, parameters);
            foreach (var vc in root.GetComponents<ViewController>())
                vc.OpenUri(uri, parameters);
        }

        private static T FindComponent<T>(Transform root) where T : Component
        {
            if (root == null)
                return null;
            T component = root.GetComponent<T>();
            if (component == null)
                component = root.GetComponentInChildren<T>(true);
            return component;
        }

        #endregion

        #region Content popups

        /// <summary>
        /// Spawns the popup prefab over everything, hands it the uri (if any) and registers its
        /// ProcessBackKey as back handler. A ViewController popup is despawned when it has faded
        /// out after Hide.
        /// </summary>
        public static T PushContentPopup<T>(string prefabName, string uri = null, List<object> parameters = null) where T : Component
        {
            return Instance.OpenContentPopup<T>(prefabName, uri, parameters);
        }

        private T OpenContentPopup<T>(string prefabName, string uri, List<object> parameters) where T : Component
        {
            Transform popup = BF_PoolManager.Instance.SpawnUi(prefabName, BF_PopupManager.Instance.transform);
            if (popup == null)
            {
                Debug.LogErrorFormat("[UiNavigation] No popup prefab {0}", prefabName);
                return null;
            }
            popup.SetAsLastSibling();

            var vc = popup.GetComponent<ViewController>();
            if (vc != null)
            {
                vc.IsContentPopup = true;
                if (!m_contentPopups.Contains(vc))
                    m_contentPopups.Add(vc);
                RegisterBackEvent(vc.ProcessBackKey);
            }
            else
            {
                var ui = popup.GetComponent<IBaseUi>();
                if (ui != null)
                    RegisterBackEvent(ui.ProcessBackKey);
            }

            if (uri != null)
                OpenUri(popup, uri, parameters);
            return FindComponent<T>(popup);
        }

        /// <summary>Drops the popup's back handler and returns it to its pool.</summary>
        public void CloseContentPopup(ViewController vc)
        {
            if (vc == null)
                return;
            UnregisterBackEvent(vc.ProcessBackKey);
            vc.IsContentPopup = false;
            m_contentPopups.Remove(vc);
            if (vc.gameObject.activeSelf)
                BF_PoolManager.Instance.DespawnUi(vc.transform);
        }

        /// <summary>Content popups open now.</summary>
        public int ContentPopupCount
        {
            get
            {
                m_contentPopups.RemoveAll(x => x == null);
                return m_contentPopups.Count;
            }
        }

        #endregion

        #region Back events

        /// <summary>Adds a back handler to the screen on top (moved to the end if it is there already).</summary>
        public void RegisterBackEvent(Action backEvent)
        {
            if (backEvent == null)
                return;
            var events = CurrentBackEvents;
            events.Remove(backEvent);
            events.Add(backEvent);
        }

        /// <summary>Removes the handler wherever it was registered.</summary>
        public void UnregisterBackEvent(Action backEvent)
        {
            if (backEvent == null)
                return;
            m_rootBackEvents.Remove(backEvent);
            foreach (var entry in m_stack)
                entry.backEvents.Remove(backEvent);
        }

        /// <summary>Number of back handlers of the screen on top.</summary>
        public int BackEventCount { get { return CurrentBackEvents.Count; } }

        #endregion
    }
}

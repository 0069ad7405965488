using SYSAFEN;
using UnityEngine;
using UnityEngine.UI;

namespace BaseFrame
{
    /// <summary>
    /// The UI canvas and the base-info overlay (top bar, bottom bar, side menu, player panel,
    /// tips: SYSAFEN.BaseInfoViewController). The canvas holds, bottom to top: the background
    /// image (SetUiBg), the game UI root (screens of UiNavigation), the base-info overlay, the
    /// popup layer (BF_PopupManager) and the full-screen black cover of WaitForFadeOut/In.
    /// Parts not set in the inspector are made on first use.
    /// </summary>
    public class BF_UiManager : BF_Singleton_MonoBehaviour<BF_UiManager>
    {
        /// <summary>UI prefab of the overlay; without it a prefab named after the overlay class is used.</summary>
        public const string BASE_INFO_PREFAB = "BaseInfo_Ui";

        [SerializeField] private Canvas _uiCanvas;
        [SerializeField] private RectTransform _gameUiRoot;
        [SerializeField] private BaseInfoViewController _baseInfo;
        [SerializeField] private RawImage _uiBg;
        [SerializeField] private CanvasGroup _screenFade;

        public Canvas uiCanvas
        {
            get
            {
                if (_uiCanvas == null)
                {
                    var go = new GameObject("BF_Canvas_Overlay", typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster));
                    go.transform.SetParent(transform, false);
                    _uiCanvas = go.GetComponent<Canvas>();
                    _uiCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
                }
                return _uiCanvas;
            }
        }

        /// <summary>Parent of the game UI screens.</summary>
        public Transform GameUiRoot
        {
            get
            {
                if (_gameUiRoot == null)
                {
                    _gameUiRoot = MakeLayer("GameUi");
                    // Right after the background, below the overlay and the popups.
                    _gameUiRoot.SetSiblingIndex(UiBg.transform.GetSiblingIndex() + 1);
                }
                return _gameUiRoot;
            }
        }

        /// <summary>The base-info overlay; loaded under the canvas on first use, hidden.</summary>
        public BaseInfoViewController baseInfo
        {
            get
            {
                if (_baseInfo == null)
                    _baseInfo = LoadBaseInfo();
                return _baseInfo;
            }
        }

        /// <summary>Full-screen black cover faded by WaitForFadeOut / WaitForFadeIn (alpha 0 = clear).</summary>
        public CanvasGroup ScreenFade
        {
            get
            {
                if (_screenFade == null)
                {
                    var layer = MakeLayer("ScreenFade");
                    var image = layer.gameObject.AddComponent<Image>();
                    image.color = Color.black;
                    _screenFade = layer.gameObject.AddComponent<CanvasGroup>();
                    _screenFade.alpha = 0f;
                    _screenFade.blocksRaycasts = false;
                    _screenFade.interactable = false;
                }
                // The cover stays above everything, popups included.
                _screenFade.transform.SetAsLastSibling();
                return _screenFade;
            }
        }

        private RawImage UiBg
        {
            get
            {
                if (_uiBg == null)
                {
                    var layer = MakeLayer("UiBg");
                    layer.SetAsFirstSibling();
                    _uiBg = layer.gameObject.AddComponent<RawImage>();
                    layer.gameObject.SetActive(false);
                }
                return _uiBg;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            if (Instance != this)
                return;
            // Popups draw over the screens and the overlay.
            BF_PopupManager.Instance.transform.SetParent(uiCanvas.transform, false);
        }

        private RectTransform MakeLayer(string name)
        {
            var go = new GameObject(name);
            var rt = (RectTransform)go.transform;
            rt.SetParent(uiCanvas.transform, false);
            Stretch(rt);
            return rt;
        }

        private static void Stretch(RectTransform rt)
        {
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            rt.offsetMin = Vector2.zero;
            rt.offsetMax = Vector2.zero;
            rt.localScale = Vector3.one;
        }

        private BaseInfoViewController LoadBaseInfo()
        {
            GameObject prefab = Resources.Load<GameObject>(BASE_INFO_PREFAB);
            BaseInfoViewController found = prefab == null ? null : prefab.GetComponentInChildren<BaseInfoViewController>(true);
            if (found == null)
            {
                prefab = Resources.Load<GameObject>(typeof(BaseInfoViewController).Name);
                found = prefab == null ? null : prefab.GetComponentInChildren<BaseInfoViewController>(true);
            }
            if (found == null)
            {
                Debug.LogError("[BF_UiManager] No base-info prefab");
                return null;
            }

            GameObject go = Instantiate(prefab, uiCanvas.transform, false);
            go.name = prefab.name;
            // Above the screens, below the popups.
            int index = GameUiRoot.GetSiblingIndex() + 1;
            go.transform.SetSiblingIndex(index);
            var info = go.GetComponentInChildren<BaseInfoViewController>(true);
            // Hidden until ShowBaseInfoUi; no Hide call, since the panels have no view models yet.
            info.SetHiddenState();
            return info;
        }

        #region Base info

        /// <summary>Shows (all groups) or hides the base-info overlay.</summary>
        public void ShowBaseInfoUi(bool isShow = true)
        {
            var info = baseInfo;
            if (info == null)
                return;
            if (isShow)
                info.Show();
            else if (info.IsVisible)
                info.Hide();
        }

        /// <summary>Recomputes the overlay's red marks after the given screen changed data.</summary>
        public void RefreshBaseInfo(BF_Enum.eGameUi gameUi)
        {
            if (IsBaseInfoShown)
                baseInfo.SetRedMarkNotifications();
        }

        /// <summary>Closes the side menu if it is open.</summary>
        public void BaseInfoUiMenuClose()
        {
            if (IsBaseInfoShown)
                baseInfo.SetMenuBtnClose();
        }

        /// <summary>Makes the top bar's gold and diamond (shop) buttons usable again.</summary>
        public void RefreshBaseUiShopButton()
        {
            if (baseInfo != null)
                baseInfo.SetActiveShopButton(true);
        }

        public void RedMarkNotificationRefresh_Worldmap()
        {
            if (IsBaseInfoShown)
                baseInfo.GetWorldmapRedmarkRefresh.CallSafe();
        }

        public void RedMarkNotificationRefresh_Aquarium()
        {
            if (IsBaseInfoShown)
                baseInfo.GetAquariumRedmarkRefresh.CallSafe();
        }

        public void RedMarkNotificationRefresh_Archive()
        {
            if (IsBaseInfoShown)
                baseInfo.GetArchiveRedmarkRefresh.CallSafe();
        }

        public void RedMarkNotificationRefresh_TackleBox()
        {
            if (IsBaseInfoShown)
                baseInfo.GetTackleBoxRedmarkRefresh.CallSafe();
        }

        public void RedMarkNotificationRefresh_Management()
        {
            if (IsBaseInfoShown)
                baseInfo.GetManageMentRedmarkRefresh.CallSafe();
        }

        /// <summary>The red marks read view models fetched by Show, so they refresh only while shown.</summary>
        private bool IsBaseInfoShown
        {
            get { return _baseInfo != null && _baseInfo.IsVisible; }
        }

        #endregion

        #region Screen

        /// <summary>Stretches the object's RectTransform over the whole canvas (e.g. a dimming blind).</summary>
        public void ExtendScreenFullSize(GameObject target)
        {
            if (target == null)
                return;
            var rt = target.transform as RectTransform;
            if (rt != null)
                Stretch(rt);
        }

        public void ExtendScreenFullSize(Graphic target)
        {
            if (target != null)
                ExtendScreenFullSize(target.gameObject);
        }

        /// <summary>Shows the texture at path as the background behind the screens, or hides it.</summary>
        public void SetUiBg(bool isActive, string texturePath)
        {
            var bg = UiBg;
            if (isActive && !string.IsNullOrEmpty(texturePath))
                bg.texture = Resources.Load<Texture>(texturePath);
            bg.gameObject.SetActive(isActive);
        }

        #endregion
    }
}

using EVVONEX;
using LORNEREX;
using BF_Enum;
using DG.Tweening;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace EVVONEX
{
    /// <summary>
    /// Derives from IBaseUi, whose name-keyed RectTransforms, Labels, Buttons, Sprites and Textures
    /// lookups (filled by the InitInternal* calls in Awake) are used here to reach every widget. A
    /// name missing from those lookups makes the indexer throw, so scene object names and the
    /// strings in this class must match.
    /// </summary>
    public class TackleBox_Ui : IBaseUi
    {
        //루어 월드별 snapScroll
        public ScrollRect m_lureScrollRect;
        /// <summary>
        /// Lure button grids for worlds 1 to 4 in that order. ButtonNextWorld and ButtonPrevWorld
        /// wrap on the hard-coded indices 0 and 3, and SetLureGrid shows only entry 0, so the array
        /// needs at least four entries in world order.
        /// </summary>
        public GameObject[] m_lureWorldGrid;

        //예비 루어, 라인 버튼
        public GameObject m_lureItem;
        /// <summary>
        /// Together with m_lureItem, these are templates cloned with CreateChild into the line
        /// grid, the capsule grid and the lure world grids. m_emptyItem pads a grid's last row.
        /// Each clone is renamed with its table index ("Line_Item" + index and so on), and later
        /// opens use that name with Find to reuse the button instead of cloning it again.
        /// </summary>
        public GameObject m_lineItem;
        public GameObject m_capsuleItem;
        public GameObject m_emptyItem;

        /// <summary>
        /// Parent of the swimming lure model spawned by SetSpawnLuer. Its local rotation is reset
        /// on every spawn, so a previous model's pose does not carry over.
        /// </summary>
        [SerializeField]
        private Transform m_lure3dModelAnchor;

        /// <summary>
        /// Parent of the pooled rod models built by SetRodBox: the equipped rod and, below it, the
        /// next-level preview.
        /// </summary>
        [SerializeField]
        private Transform m_rod3ModelAnchor;

        /// <summary>
        /// Parent of the pooled reel models built by SetReelBox, laid out the same way as the rods.
        /// </summary>
        [SerializeField]
        private Transform m_reel3ModelAnchor;

        /// <summary>
        /// Rod tab toggle at index 0 and reel tab toggle at index 1. OpenRodBox, OpenReelBox and
        /// CloseRodReelBox set their isOn values. ButtonRodTap and ButtonReelTap take the toggle's
        /// new state as their argument.
        /// </summary>
        [SerializeField]
        private GameObject[] m_tapLst;

        //최초 Ui Open 시, null 체크.
        Action m_prevSelectItem;
        /// <summary>
        /// Refresh callback from the most recently clicked item button. Each click replaces it.
        /// RefreshLureItem, RefreshLineItem, RefreshCapsuleItem and ButtonBuyAds invoke it without
        /// a null check, so an item must have been clicked before any of them runs.
        /// </summary>
        Action m_refreshCnt;
        /// <summary>
        /// Localized name of the world whose lure grid is visible. LoadLurePopupInfo inserts it
        /// into the lure detail text. OnEnable and SetLureList reset it to the first world, and the
        /// world arrows update it together with the title.
        /// </summary>
        string m_currentWorldText;

        /// <summary>
        /// Lure model currently shown in the detail view. CloseUi, CloseLureBox and a click on a
        /// different lure return it to the pool, and SetSpawnLuer overwrites it with the new model.
        /// </summary>
        Transform m_luerTrans;
        /// <summary>
        /// Pooled rod models (equipped plus optional preview) and, on the next line, reel models.
        /// Every despawn path also calls DOKill on each one, because the preview carries an endless
        /// yoyo tween. The lists are emptied after each despawn pass.
        /// </summary>
        List<Transform> m_rodTransList;
        List<Transform> m_reelTransList;

        /// <summary>
        /// Grid button that currently shows the in-use marker for each category. Equipping another
        /// item calls Off_UseObj on the stored one before marking the new one. Capsules keep three
        /// of these because one attack, one speed and one experience capsule can be worn at the
        /// same time.
        /// </summary>
        TackleBox_LureItem m_prevLureUseItem;
        TackleBox_LineItem m_prevLineUseItem;
        TackleBox_CapsuleItem m_prevAttackCapsuleUseItem;
        TackleBox_CapsuleItem m_prevSpeedCapsuleUseItem;
        TackleBox_CapsuleItem m_prevExpCapsuleUseItem;

        /// <summary>
        /// Table index of the item shown in the detail panel. The use, buy and free-reward handlers
        /// all act on it, and its numeric range picks the category branch. Example: 612 lands in
        /// the speed capsule range 600–699.
        /// </summary>
        int m_currentIndex;
        /// <summary>
        /// Rod or reel index captured when an upgrade button is pressed. The upgrade check charges
        /// the price of index + 1 and equips that index.
        /// </summary>
        int m_currentRodAndReelIndex;
        /// <summary>
        /// Index last loaded into the detail panel. It is 0 after OnEnable or CloseLureBox, and the
        /// click handlers treat 0 as "no earlier selection", so they store the new callback instead
        /// of invoking an old one.
        /// </summary>
        int m_PrevIndex;
        /// <summary>
        /// Category and currency chosen by the last buy or upgrade button. IsCheckBuy_TackleBoxItem
        /// switches on both. The failure popup uses the currency to pick the gold or diamond shop
        /// link.
        /// </summary>
        ITEM_TYPE m_currentItemType;
        ePriceType m_currentPriceType;
        /// <summary>
        /// Flag passed with the last lure click. When true, LoadLurePopupInfo enables the lure's
        /// gold or diamond buy button at full alpha; when false, it disables the button and draws
        /// it at alpha 130/255.
        /// </summary>
        bool m_isLock;
        /// <summary>
        /// Why the last purchase check failed: Amount when the purchase would exceed the item's
        /// stackAmount, Cost when the balance is too low. IsCheckBuy_TackleBoxItem sets it just
        /// before returning false, and CallBackPurchaseCompleted reads it.
        /// </summary>
        POPUP_PURCHASE_FAIL_TYPE m_popupPurchaseType;

        /// <summary>
        /// Moments when the free lure and free line become available again. Both are loaded from
        /// PlayerViewModel in OnEnable and written back by ButtonBuyAds, so a cooldown survives
        /// closing the screen.
        /// </summary>
        DateTime m_rePurchaseTimeLure;
        DateTime m_rePurchaseTimeLine;
        /// <summary>
        /// True while a cooldown countdown is running. It controls the do-while loop of the
        /// matching coroutine and keeps the free button disabled when the panel is refilled.
        /// GetRePuchaseTime* sets it false once the end time passes.
        /// </summary>
        bool m_isCheckRepuchaseLure;
        bool m_isCheckRepuchaseLine;

        /// <summary>
        /// Player view model from the SimpleIoc container. It holds owned item counts, equipped
        /// lure, line, rod, reel and capsules, and the cooldown end times. OnEnable resolves it, so
        /// nothing that uses it may run before the first enable.
        /// </summary>
        PlayerViewModel _playerVm;

        /// <summary>
        /// Builds the name lookups before any other method reads them, and creates the rod and reel
        /// lists here. OnEnable calls CloseRodReelBox, which walks these lists, and Unity runs
        /// Awake before the first OnEnable.
        /// </summary>
        void Awake()
        {
            InitInternalRectTransforms();
            InitInternalButton();
            InitInternalLabel();
            InitInternalSprite();
            InitInternalTexture();
            m_rodTransList = new List<Transform>();
            m_reelTransList = new List<Transform>();
        }

        private void OnEnable()
        {
            // Resolved on every enable rather than cached once in Awake, so the screen always
            // works against the container's current PlayerViewModel instance.
            _playerVm = GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<PlayerViewModel>();
            // Reads the stored cooldown end times. The two checks below restart the countdown
            // coroutines only if an end time is still in the future. Unity stops a component's
            // coroutines when its object is deactivated, so each enable has to start them again.
            m_rePurchaseTimeLure = _playerVm.GetLureRePurchaseTime();
            m_rePurchaseTimeLine = _playerVm.GetLineRePurchaseTime();
            SetAdsLureCheck();
            SetAdsLineCheck();

            // Lets the button left selected from the previous visit undo its highlight, then
            // clears the callback so the first click of this visit takes the "first selection"
            // path.
            if (m_prevSelectItem != null)
            {
                m_prevSelectItem();
                m_prevSelectItem = null;
            }

            // With 0 here, the next item click loads the panel without invoking a stored callback.
            m_PrevIndex = 0;
            // Shows the top-level list and closes all four detail boxes. The closes also
            // unregister their back events and return any rod, reel or lure models to the pool, so
            // every visit starts on the list with no models.
            OpenTakcleList();
            CloseLureBox();
            CloseLineBox();
            CloseRodReelBox();
            CloseCapsuleBox();
            // Defaults the world name used in lure details to the first world, matching the grid
            // that SetLureGrid shows first.
            m_currentWorldText = BF_Localization.Instance.GetTextWorldMap(string.Format("WorldMap_Map_{0}", ValueConstant._10000));
        }

        /// <summary>
        /// Category recorded by the last buy or upgrade button. It picks the branch in the purchase
        /// check and in both completion callbacks.
        /// </summary>
        enum ITEM_TYPE
        {
            Lure,
            Line,
            Rod,
            Reel,
            Capsule,
        }
        /// <summary>
        /// Reason a purchase check failed. It decides whether the failure popup is a plain notice
        /// or a notice linking to a shop.
        /// </summary>
        enum POPUP_PURCHASE_FAIL_TYPE
        {
            Amount,
            Cost
        }

        /// <summary>
        /// Detail boxes that navigation can open by name. Each Open*Box passes the matching name to
        /// UiNavigation, and OpenUri parses it back. None is 0 and opens nothing.
        /// </summary>
        public enum  URI
        {
            None = 0,
            Lure,
            Line,
            Rod,
            Reel,
            Capsule
        }

        /// <summary>
        /// Parses by member name, so "Lure", "Line", "Rod", "Reel" and "Capsule" are the valid
        /// strings. Enum.Parse throws for a string that names no member (ArgumentException) or for
        /// null (ArgumentNullException). "None" falls through the switch and changes nothing.
        /// </summary>
        public override void OpenUri(string uri)
        {
            switch ((URI)Enum.Parse(typeof(URI), uri))
            {
                // Line, Lure and Capsule reuse the button handlers, so these paths also play the
                // tap sound and hide the list before opening the box.
                case URI.Line:
                    ButtonLineBox();
                    break;
                case URI.Lure:
                    ButtonLureBox();
                    break;
                // Rod and Reel open the box directly and hide the list afterwards. They skip the
                // tap sound. The tab toggles set by OpenRodBox and OpenReelBox decide which
                // equipment is shown.
                case URI.Rod:
                    OpenRodBox();
                    CloseTakcleList();
                    break;
                case URI.Reel:
                    OpenReelBox();
                    CloseTakcleList();
                    break;
                case URI.Capsule:
                    ButtonCapsuleBox();
                    break;
            }
        }

        /// <summary>
        /// Returns the detail lure model to the pool when the whole UI closes. It clears the
        /// reference so a later CloseLureBox or click does not despawn the same model again.
        /// </summary>
        public override void CloseUi()
        {
            //상점가기 버튼 같은 느낌으로 라우어 위치 초기화후 디스폰
            if (m_luerTrans != null)
            {
                // Moves the model back to the world origin before handing it to the pool, the same
                // way CloseLureBox and LureItemClickEvent do before their despawns.
                m_luerTrans.transform.position = Vector3.zero;
                BF_PoolManager.Instance.DeSpawnLure(m_luerTrans);
                m_luerTrans = null;
            }
        }

        /// <summary>
        /// Top-level list of the four categories. Every Close*Box shows it again, and each
        /// Button*Box or OpenUri path hides it.
        /// </summary>
        void OpenTakcleList()
        {
            RectTransforms["TackleBox_List"].gameObject.SetActive(true);
        }

        void CloseTakcleList()
        {
            RectTransforms["TackleBox_List"].gameObject.SetActive(false);
        }

        /// <summary>버튼 이벤트 호출 / 리스트 닫고 상세 리스트 열기</summary>
        public void ButtonLureBox()
        {
			// Plays the tap sound and swaps the list for the lure box. OpenLureBox rebuilds all
			// four world grids and selects the first world's first lure, so the detail panel is
			// never empty.
			BF_Sound.Instance.PlayEffect("FX_UI_Tap");
            CloseTakcleList();
            OpenLureBox();
        }

        /// <summary>버튼 이벤트 호출 / 리스트 닫고 상세 리스트 열기</summary>
        public void ButtonRodReelBox()
        {
			BF_Sound.Instance.PlayEffect("FX_UI_Tap");
            CloseTakcleList();
            // Opens on the rod tab. OpenRodBox only turns the rod toggle on, sets the URI and
            // registers the back event. The rod models and labels come from SetRodBox, which
            // ButtonRodTap calls when the toggle turns on.
            OpenRodBox();
        }

        /// <summary>버튼 이벤트 호출 / 리스트 닫고 상세 리스트 열기</summary>
        public void ButtonLineBox()
        {
			BF_Sound.Instance.PlayEffect("FX_UI_Tap");
            CloseTakcleList();
            OpenLineBox();
        }

        public void ButtonCapsuleBox()
        {
			BF_Sound.Instance.PlayEffect("FX_UI_Tap");
            CloseTakcleList();
            // Same pattern for capsules. OpenCapsuleBox builds the grid, default-selects the
            // capsule at ValueConstant._500, and fills the three worn-capsule slots.
            OpenCapsuleBox();
        }
        #region 루어 월드 스크롤시 Tiltle, Grid 변경하기

        /// <summary>우측 Next 버튼 클릭시 월드 확인</summary>
        public void ButtonNextWorld()
        {
			// Finds the first active world grid, hides it, and shows the next one, wrapping from
			// the fourth grid back to the first. The title and m_currentWorldText are looked up
			// with the key "WorldMap_Map_" + (new index + 1) × ValueConstant._10000. Example: grid
			// 1 is active, ++i gives 2, and the key uses 3 × ValueConstant._10000.
			BF_Sound.Instance.PlayEffect("FX_UI_Tap");
            for (int i = 0; i < m_lureWorldGrid.Length; i++)
            {
                // Relies on exactly one grid being active. SetLureGrid sets up that state when the
                // lure box opens.
                if (m_lureWorldGrid[i].activeInHierarchy == true)
                {
                    m_lureWorldGrid[i].SetActive(false);
                    // Puts the hidden grid back at its starting anchored position, so it does not
                    // reopen scrolled to where it was left.
                    m_lureWorldGrid[i].GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 271.333f, 0);

                    // Index 3 is the last world, so "next" wraps to grid 0 and the first world's
                    // title.
                    if(i == 3)
                    {
                        m_lureScrollRect.content = m_lureWorldGrid[0].GetComponent<RectTransform>();
                        m_lureWorldGrid[0].SetActive(true);
						Labels["LureLine_Title_Text"].text = BF_Localization.Instance.GetTextWorldMap(string.Format("WorldMap_Map_{0}", ValueConstant._10000));
                        m_currentWorldText = BF_Localization.Instance.GetTextWorldMap(string.Format("WorldMap_Map_{0}", ValueConstant._10000));
                    }
                    else
                    {
                        // The pre-increment moves i to the grid being shown, and that new i is
                        // also used for the title key. The break below ends the loop at once;
                        // without it, the loop would reach the grid just activated and advance
                        // again.
                        m_lureScrollRect.content = m_lureWorldGrid[++i].GetComponent<RectTransform>();
                        m_lureWorldGrid[i].SetActive(true);
						Labels["LureLine_Title_Text"].text = BF_Localization.Instance.GetTextWorldMap(string.Format("WorldMap_Map_{0}", (i+1)* ValueConstant._10000));
                        m_currentWorldText = BF_Localization.Instance.GetTextWorldMap(string.Format("WorldMap_Map_{0}", (i + 1) * ValueConstant._10000));
                    }
                    // Required because i was changed inside the loop body.
                    break;
                }

            }
        }

        /// <summary>좌측 Prev 버튼 클릭시 월드 확인</summary>
        public void ButtonPrevWorld()
        {
			// Mirror of ButtonNextWorld. It steps back one grid and wraps from the first grid to
			// the fourth, whose title key is built from (3 + 1) × ValueConstant._10000.
			BF_Sound.Instance.PlayEffect("FX_UI_Tap");
            for (int i = 0; i < m_lureWorldGrid.Length; i++)
            {
                if (m_lureWorldGrid[i].activeInHierarchy == true)
                {
                    m_lureWorldGrid[i].SetActive(false);
                    m_lureWorldGrid[i].GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 271.333f, 0);

                    // Going back from grid 0 wraps to grid 3, the fourth world.
                    if(i == 0)
                    {
                        m_lureScrollRect.content = m_lureWorldGrid[3].GetComponent<RectTransform>();
                        m_lureWorldGrid[3].SetActive(true);
                        Labels["LureLine_Title_Text"].text = BF_Localization.Instance.GetTextWorldMap(string.Format("WorldMap_Map_{0}", (3 + 1) * ValueConstant._10000));
                        m_currentWorldText = BF_Localization.Instance.GetTextWorldMap(string.Format("WorldMap_Map_{0}", (3 + 1) * ValueConstant._10000));
                    }
                    else
                    {
                        // The pre-decrement moves i to the grid being shown. Example: from grid 2,
                        // i becomes 1 and the title key uses 2 × ValueConstant._10000. The break
                        // below keeps the loop from acting on the changed i.
                        m_lureScrollRect.content = m_lureWorldGrid[--i].GetComponent<RectTransform>();
                        m_lureWorldGrid[i].SetActive(true);
                        Labels["LureLine_Title_Text"].text = BF_Localization.Instance.GetTextWorldMap(string.Format("WorldMap_Map_{0}", (i + 1) * ValueConstant._10000));
                        m_currentWorldText = BF_Localization.Instance.GetTextWorldMap(string.Format("WorldMap_Map_{0}", (i + 1) * ValueConstant._10000));
                    }
                    break;
                }

            }
        }

        #endregion

        #region 낚시대, 릴 Slot 호출 - 호출하지 않는 Slot은 토글 Off;

        /// <summary>
        /// Value-changed handler for the rod tab. It does nothing for the "off" event, which the
        /// other tab's toggle fires when the tabs switch.
        /// </summary>
        public void ButtonRodTap(bool _isActive)
        {
            // On "on", it records the Rod URI and clears the reel tab's models: it returns them to
            // the pool and kills their tweens, including the preview reel's endless yoyo.
            // SetRodBox then spawns the rod models and fills the rod labels.
            if (_isActive)
            {
                BF_Sound.Instance.PlayEffect("FX_UI_Tap");
                UiNavigation.SetUriInCurrentGameUi(URI.Rod.ToString());
                for (int i = 0; i < m_reelTransList.Count; i++)
                {
                    BF_PoolManager.Instance.DeSpawnObject(m_reelTransList[i]);
                    m_reelTransList[i].transform.DOKill();
                }
                m_reelTransList.Clear();
                SetRodBox();
            }
        }

        /// <summary>
        /// Mirror of ButtonRodTap. It clears the rod models and tweens, records the Reel URI, and
        /// builds the reel view with SetReelBox.
        /// </summary>
        public void ButtonReelTap(bool _isActive)
        {
            if (_isActive)
            {
                BF_Sound.Instance.PlayEffect("FX_UI_Tap");
                UiNavigation.SetUriInCurrentGameUi(URI.Reel.ToString());
                for (int i = 0; i < m_rodTransList.Count; i++)
                {
                    BF_PoolManager.Instance.DeSpawnObject(m_rodTransList[i]);
                    m_rodTransList[i].transform.DOKill();
                }
                m_rodTransList.Clear();
                SetReelBox();
            }
        }
        #endregion

        #region Lure, Line 아이템 사용 버튼 이벤트

        /// <summary>아이템 상세 팝업 박스에서 사용 버튼 이벤트</summary>
        public void ButtonUsingLureLineItem()
        {
			// Equips the item in m_currentIndex from the detail panel's Use button, and is also
			// the follow-up action of the purchase-complete popup for lures and lines. Each branch
			// needs the index in its range and the item in the owned list, so an unowned item
			// changes nothing but still leads to the save at the end.
			BF_Sound.Instance.PlayEffect("FX_UI_Button");
            //Lure 사용 - 
            //월드 범위별 사용 가능
            if ((m_currentIndex >= 10000 && m_currentIndex < 20000) && _playerVm.GetItemLureList().Find(x => x.itemIndex == m_currentIndex) != null)
            {
                if(m_prevLureUseItem != null)
                {
                    m_prevLureUseItem.Off_UseObj();
                }
                // Find by name depends on the naming in CreateLureObj. The grid must already be
                // built, which OpenLureBox guarantees before any lure can be selected.
                var lureTrans = RectTransforms["Lure_Grid_World1"].Find("Lure_Item" + m_currentIndex);
                lureTrans.gameObject.GetComponent<TackleBox_LureItem>().On_UseObj();
                m_prevLureUseItem = lureTrans.gameObject.GetComponent<TackleBox_LureItem>();
                // Updates both the view model's equipped lure and BF_Player. Reloading the panel
                // afterwards turns the Use button into the Used state, because LoadLurePopupInfo
                // compares the index with GetUseLure.
                _playerVm.SetUseLure(m_currentIndex);
                LoadLurePopupInfo(m_currentIndex);
                BF_Player.Instance.SetLure(m_currentIndex);
                // Sets the ad reservation flag and logs an analytics retention event for the gear
                // change, as every equip, upgrade and free reward in this class does.
                SetReservationAdmob();
                BF_Analytics.Instance.AdbrixRetention("CHANGEgear");

            }
            if ((m_currentIndex >= 20000 && m_currentIndex < 30000) && _playerVm.GetItemLureList().Find(x => x.itemIndex == m_currentIndex) != null)
            {
                if (m_prevLureUseItem != null)
                {
                    m_prevLureUseItem.Off_UseObj();
                }
                var lureTrans2 = RectTransforms["Lure_Grid_World2"].Find("Lure_Item" + m_currentIndex);
                lureTrans2.gameObject.GetComponent<TackleBox_LureItem>().On_UseObj();
                m_prevLureUseItem = lureTrans2.gameObject.GetComponent<TackleBox_LureItem>();
                _playerVm.SetUseLure(m_currentIndex);
                LoadLurePopupInfo(m_currentIndex);
                BF_Player.Instance.SetLure(m_currentIndex);
                SetReservationAdmob();
                BF_Analytics.Instance.AdbrixRetention("CHANGEgear");
            }
            if ((m_currentIndex >= 30000 && m_currentIndex < 40000) && _playerVm.GetItemLureList().Find(x => x.itemIndex == m_currentIndex) != null)
            {
                if (m_prevLureUseItem != null)
                {
                    m_prevLureUseItem.Off_UseObj();
                }
                var lureTrans3 = RectTransforms["Lure_Grid_World3"].Find("Lure_Item" + m_currentIndex);
                lureTrans3.gameObject.GetComponent<TackleBox_LureItem>().On_UseObj();
                m_prevLureUseItem = lureTrans3.gameObject.GetComponent<TackleBox_LureItem>();
                _playerVm.SetUseLure(m_currentIndex);
                LoadLurePopupInfo(m_currentIndex);
                BF_Player.Instance.SetLure(m_currentIndex);
                SetReservationAdmob();
                BF_Analytics.Instance.AdbrixRetention("CHANGEgear");
            }
            if ((m_currentIndex >= 40000 && m_currentIndex < 50000) && _playerVm.GetItemLureList().Find(x => x.itemIndex == m_currentIndex) != null)
            {
                if (m_prevLureUseItem != null)
                {
                    m_prevLureUseItem.Off_UseObj();
                }
                var lureTrans4 = RectTransforms["Lure_Grid_World4"].Find("Lure_Item" + m_currentIndex);
                lureTrans4.gameObject.GetComponent<TackleBox_LureItem>().On_UseObj();
                m_prevLureUseItem = lureTrans4.gameObject.GetComponent<TackleBox_LureItem>();
                _playerVm.SetUseLure(m_currentIndex);
                LoadLurePopupInfo(m_currentIndex);
                BF_Player.Instance.SetLure(m_currentIndex);
                SetReservationAdmob();
                BF_Analytics.Instance.AdbrixRetention("CHANGEgear");
            }


            //Line 사용
            if ((m_currentIndex >= 400 && m_currentIndex < 500) && _playerVm.GetItemLineList().Find(x => x.itemIndex == m_currentIndex) != null)
            {
                if (m_prevLineUseItem != null)
                {
                    m_prevLineUseItem.Off_UseObj();
                }
                var itemTrans = RectTransforms["Line_Grid"].Find("Line_Item" + m_currentIndex);
                itemTrans.gameObject.GetComponent<TackleBox_LineItem>().On_UseObj();
                m_prevLineUseItem = itemTrans.gameObject.GetComponent<TackleBox_LineItem>();
                _playerVm.SetUseLine(m_currentIndex);
                LoadLinePopupInfo(m_currentIndex);
                SetReservationAdmob();
                BF_Analytics.Instance.AdbrixRetention("CHANGEgear");
            }
            // Saves local player data on every press, whether or not a branch matched.
            BF_DataManager.Instance.SavePlayerLocalData();

        }
        #endregion

        #region Capsule 아이템 사용 버튼 이벤트
        public void ButtonUsingCapsuleItem()
        {
            BF_Sound.Instance.PlayEffect("FX_UI_Button");
            // Capsules keep one worn slot per kind. An attack equip therefore only clears the
            // previous attack marker, and any worn speed or experience capsule stays on.
            if ((m_currentIndex >= 500 && m_currentIndex < 600) && _playerVm.GetItemAttackCapsuleList().Find(x => x.itemIndex == m_currentIndex) != null)
            {
                if (m_prevAttackCapsuleUseItem != null)
                {
                    m_prevAttackCapsuleUseItem.Off_UseObj();
                }
                var itemTrans = RectTransforms["Capsule_Grid"].Find("Capsule_Item" + m_currentIndex);
                itemTrans.gameObject.GetComponent<TackleBox_CapsuleItem>().On_UseObj();
                m_prevAttackCapsuleUseItem = itemTrans.gameObject.GetComponent<TackleBox_CapsuleItem>();
                // Sets both the worn and the used capsule in the view model.
                // SetCurrentEqipmentCapsule then redraws the three worn-capsule slots, and the
                // panel reload switches this capsule's button to Used.
                _playerVm.SetWearAttackCapsule(m_currentIndex);
                _playerVm.SetUseAttackCapsule(m_currentIndex);
                SetCurrentEqipmentCapsule();
                LoadCapsulePopupInfo(m_currentIndex);
                SetReservationAdmob();
                BF_Analytics.Instance.AdbrixRetention("CHANGEgear");
            }
            if ((m_currentIndex >= 600 && m_currentIndex < 700) && _playerVm.GetItemSpeedCapsuleList().Find(x => x.itemIndex == m_currentIndex) != null)
            {

                if (m_prevSpeedCapsuleUseItem != null)
                {
                    m_prevSpeedCapsuleUseItem.Off_UseObj();
                }
                var itemTrans = RectTransforms["Capsule_Grid"].Find("Capsule_Item" + m_currentIndex);
                itemTrans.gameObject.GetComponent<TackleBox_CapsuleItem>().On_UseObj();
                m_prevSpeedCapsuleUseItem = itemTrans.gameObject.GetComponent<TackleBox_CapsuleItem>();
                _playerVm.SetWearSpeedCapsule(m_currentIndex);
                _playerVm.SetUseSpeedCapsule(m_currentIndex);
                SetCurrentEqipmentCapsule();
                LoadCapsulePopupInfo(m_currentIndex);
                SetReservationAdmob();
                BF_Analytics.Instance.AdbrixRetention("CHANGEgear");
            }

            if ((m_currentIndex >= 700 && m_currentIndex < 800) && _playerVm.GetItemExpCapsuleList().Find(x => x.itemIndex == m_currentIndex) != null)
            {
                if (m_prevExpCapsuleUseItem != null)
                {
                    m_prevExpCapsuleUseItem.Off_UseObj();
                }
                var itemTrans = RectTransforms["Capsule_Grid"].Find("Capsule_Item" + m_currentIndex);
                itemTrans.gameObject.GetComponent<TackleBox_CapsuleItem>().On_UseObj();
                m_prevExpCapsuleUseItem = itemTrans.gameObject.GetComponent<TackleBox_CapsuleItem>();
                _playerVm.SetWearExpCapsule(m_currentIndex);
                _playerVm.SetUseExpCapsule(m_currentIndex);
                SetCurrentEqipmentCapsule();
                LoadCapsulePopupInfo(m_currentIndex);
                SetReservationAdmob();
                BF_Analytics.Instance.AdbrixRetention("CHANGEgear");
            }
            BF_DataManager.Instance.SavePlayerLocalData();
        }

        public void ButtonUseDisableCapsuleItem()
        {
            BF_Sound.Instance.PlayEffect("FX_UI_Button");
            // Unequips the selected capsule of its kind by writing 0 as the worn index, then
            // redraws the worn slots and the panel. Its marker is switched off directly. The
            // stored m_prev*CapsuleUseItem still points at this button, so the next equip of that
            // kind calls Off_UseObj on it again.
            if ((m_currentIndex >= 500 && m_currentIndex < 600) && _playerVm.GetItemAttackCapsuleList().Find(x => x.itemIndex == m_currentIndex) != null)
            {
                var itemTrans = RectTransforms["Capsule_Grid"].Find("Capsule_Item" + m_currentIndex);
                itemTrans.gameObject.GetComponent<TackleBox_CapsuleItem>().Off_UseObj();
                // Only the worn index is reset. SetUseAttackCapsule is not called here.
                _playerVm.SetWearAttackCapsule(0);
                SetCurrentEqipmentCapsule();
                LoadCapsulePopupInfo(m_currentIndex);
            }

            if ((m_currentIndex >= 600 && m_currentIndex < 700) && _playerVm.GetItemSpeedCapsuleList().Find(x => x.itemIndex == m_currentIndex) != null)
            {
                var itemTrans = RectTransforms["Capsule_Grid"].Find("Capsule_Item" + m_currentIndex);
                itemTrans.gameObject.GetComponent<TackleBox_CapsuleItem>().Off_UseObj();
                _playerVm.SetWearSpeedCapsule(0);
                SetCurrentEqipmentCapsule();
                LoadCapsulePopupInfo(m_currentIndex);
            }

            if ((m_currentIndex >= 700 && m_currentIndex < 800) && _playerVm.GetItemExpCapsuleList().Find(x => x.itemIndex == m_currentIndex) != null)
            {
                var itemTrans = RectTransforms["Capsule_Grid"].Find("Capsule_Item" + m_currentIndex);
                itemTrans.gameObject.GetComponent<TackleBox_CapsuleItem>().Off_UseObj();
                _playerVm.SetWearExpCapsule(0);
                
                SetCurrentEqipmentCapsule();
                LoadCapsulePopupInfo(m_currentIndex);
            }
            BF_DataManager.Instance.SavePlayerLocalData();
        }
        #endregion

        #region Lure아이템 구매 버튼 이벤트
        /// <summary>아이템 구매 - > 상세 팝업 골드(구매시 상세 팝업창 닫음)</summary>
        public void ButtonPurchaseLureGoldItem()
        {
			BF_Sound.Instance.PlayEffect("FX_UI_Button");
            // Only records the category and currency. The index comes from the earlier item click.
            // The real charge happens later, in CallBackPurchaseCompleted, once the buy popup
            // returns the chosen count.
            m_currentItemType = ITEM_TYPE.Lure;
            m_currentPriceType = ePriceType.Gold;
            PopupItemBuy();
        }
        /// <summary>아이템 구매 - > 상세 팝업 다이아(구매시 상세 팝업창 닫음)</summary>
        public void ButtonPurchaseLureDiaItem()
        {
			BF_Sound.Instance.PlayEffect("FX_UI_Button");
            // Diamond variant. IsCheckBuy_TackleBoxItem compares against priceDiamond × count, and
            // CallBackPurchaseCompleted links a failure to the diamond shop.
            m_currentItemType = ITEM_TYPE.Lure;
            m_currentPriceType = ePriceType.Diamond;
            PopupItemBuy();
        }
        #endregion

        #region Line아이템 구매 버튼 이벤트
        /// <summary>아이템 구매 - > 상세 팝업 골드(구매시 상세 팝업창 닫음)</summary>
        public void ButtonPurchaseLineGoldItem()
        {
			BF_Sound.Instance.PlayEffect("FX_UI_Button");
            // Lines have only a gold buy button, which matches LoadLinePopupInfo showing just
            // Button_buy_Line_Gold.
            m_currentItemType = ITEM_TYPE.Line;
            m_currentPriceType = ePriceType.Gold;
            PopupItemBuy();
        }
        #endregion

        #region Capsule 아이템 구매 버튼 이벤트
        /// <summary>캡슐 아이템 구매 - > 상세 팝업 골드(구매시 상세 팝업창 닫음)</summary>
        public void ButtonPurchaseCapsuleGoldItem()
        {
            BF_Sound.Instance.PlayEffect("FX_UI_Button");
            // Capsule purchases take the gold or diamond capsule branch of
            // IsCheckBuy_TackleBoxItem. The index range decides which capsule kind is added.
            m_currentItemType = ITEM_TYPE.Capsule;
            m_currentPriceType = ePriceType.Gold;
            PopupItemBuy();
        }
        /// <summary>캡슐 아이템 구매 - > 상세 팝업 다이아(구매시 상세 팝업창 닫음)</summary>
        public void ButtonPurchaseCapsuleDiaItem()
        {
            BF_Sound.Instance.PlayEffect("FX_UI_Button");
            m_currentItemType = ITEM_TYPE.Capsule;
            m_currentPriceType = ePriceType.Diamond;
            PopupItemBuy();
        }
        #endregion

        #region 무료루어 및 라인 구입 버튼

        /// <summary>Free루어 구매, 라인 구매</summary>
        // _index 0 : 무료 루어 구매 버튼, 1 : 무료 라인 구매 버튼
        public void ButtonBuyAds(int _index)
        {
			BF_Sound.Instance.PlayEffect("FX_UI_Button");
            // Free lure. The button is disabled at once and the flag set before the coroutine
            // starts, so its do-while keeps running. The end time is now + 1800 s (30 minutes) and
            // is stored in the view model, so OnEnable can resume the countdown after a close.
            if(_index == 0)
            {
                m_isCheckRepuchaseLure = true;
                Buttons["Button_buy_Lure_Free"].interactable = false;
                int limitTime = 1800; //sec
                // Example: right after the press the span is 1800 s, which GetRePuchaseTimeLure
                // formats as 00:30:00 and then counts down every 0.1 s.
                m_rePurchaseTimeLure = BF_Time.GetNowDateTime().AddSeconds(limitTime);
                _playerVm.SetLureRePurchaseTime(m_rePurchaseTimeLure);
                StartCoroutine(RePurchaseLure());
                // Grants 5 of m_currentIndex. The free button only appears when the panel shows
                // the lure at ValueConstant._10000 (and the line at ValueConstant._400), so that
                // item is the one granted.
                _playerVm.AddItemLure(m_currentIndex, 5);
                LoadLurePopupInfo(m_currentIndex);
                // Needs a refresh callback from an earlier item click, which exists because the
                // free button is only reachable from a filled detail panel.
                m_refreshCnt();
                SetReservationAdmob();
                BF_DataManager.Instance.SavePlayerLocalData();
                string returnTitle = BF_Localization.Instance.GetTextCommon("Common_Notify_L");
                string returnDesc = BF_Localization.Instance.GetTextPopup("Popup_Reward_Info");
                List<int> idLst = new List<int>();
                idLst.Add(m_currentIndex);
                List<int> amountLst = new List<int>();
                amountLst.Add(5);
                // The reward popup receives parallel id and amount lists of one entry each,
                // matching the single grant of 5 above.
                BF_PopupManager.Instance.OpenItemReward(ePopupType.Notice1, returnTitle, returnDesc, idLst, amountLst);
                BF_Analytics.Instance.AdbrixRetention("GAINLure");
            }
            // Free line, the same steps with the line cooldown, AddItemLine and the "GAINLine"
            // event.
            if(_index == 1)
            {
                m_isCheckRepuchaseLine = true;
                Buttons["Button_buy_Line_Free"].interactable = false;
                int limitTime = 1800; //sec
                m_rePurchaseTimeLine = BF_Time.GetNowDateTime().AddSeconds(limitTime);
                _playerVm.SetLineRePurchaseTime(m_rePurchaseTimeLine);
                StartCoroutine(RePurchaseLine());

                _playerVm.AddItemLine(m_currentIndex, 5);
                LoadLinePopupInfo(m_currentIndex);
                m_refreshCnt();
                SetReservationAdmob();
                BF_DataManager.Instance.SavePlayerLocalData();
                string returnTitle = BF_Localization.Instance.GetTextCommon("Common_Notify_L");
                string returnDesc = BF_Localization.Instance.GetTextPopup("Popup_Reward_Info");
                List<int> idLst = new List<int>();
                idLst.Add(m_currentIndex);
                List<int> amountLst = new List<int>();
                amountLst.Add(5);
                BF_PopupManager.Instance.OpenItemReward(ePopupType.Notice1, returnTitle, returnDesc, idLst, amountLst);
                BF_Analytics.Instance.AdbrixRetention("GAINLine");
            }

        }

        /// <summary>
        /// Writes the remaining time to the label at least once (do-while), then every 0.1 s while
        /// the flag stays set. GetRePuchaseTimeLure clears the flag when time runs out, so the loop
        /// ends right after showing 00:00:00.
        /// </summary>
        IEnumerator RePurchaseLure()
        {
            do
            {
                Labels["Lure_Admob_time_Text"].text = GetRePuchaseTimeLure();
                // WaitForSeconds uses scaled time, so the label's refresh rate follows
                // Time.timeScale. The displayed value is always computed from BF_Time, so it stays
                // correct either way.
                yield return new WaitForSeconds(0.1f);
            } while (m_isCheckRepuchaseLure);
            yield break;

        }

        /// <summary>
        /// Returns the remaining cooldown as HH:MM:SS. When the end time has passed, it also ends
        /// the countdown and re-enables the free button. This side effect is why LoadLurePopupInfo
        /// calls it to reset the label.
        /// </summary>
        string GetRePuchaseTimeLure()
        {
            TimeSpan spanTime = m_rePurchaseTimeLure - BF_Time.GetNowDateTime();
            // A negative span means the cooldown is over. It is clamped to zero so the label shows
            // 00:00:00 instead of a negative time.
            if (spanTime.TotalMilliseconds < 0.0f)
            {
                spanTime = TimeSpan.Zero;
                m_isCheckRepuchaseLure = false;
                Buttons["Button_buy_Lure_Free"].interactable = true;
            }

            // Uses the Hours, Minutes and Seconds components. With the 1800-second limit, hours
            // stay 0. Example: 125.4 s left gives "00:02:05".
            return string.Format("{0:00}:{1:00}:{2:00}", spanTime.Hours, spanTime.Minutes, spanTime.Seconds); ;
        }

        /// <summary>
        /// Line counterpart of RePurchaseLure, driving Line_Admob_time_Text until
        /// m_isCheckRepuchaseLine is cleared.
        /// </summary>
        IEnumerator RePurchaseLine()
        {
            do
            {
                Labels["Line_Admob_time_Text"].text = GetRePuchaseTimeLine();
                yield return new WaitForSeconds(0.1f);
            } while (m_isCheckRepuchaseLine);
            yield break;
        }

        /// <summary>
        /// Line counterpart of GetRePuchaseTimeLure. An elapsed end time is clamped to 00:00:00,
        /// the flag is cleared and the free line button re-enabled.
        /// </summary>
        string GetRePuchaseTimeLine()
        {
            TimeSpan spanTime = m_rePurchaseTimeLine - BF_Time.GetNowDateTime();
            if (spanTime.TotalMilliseconds < 0.0f)
            {
                spanTime = TimeSpan.Zero;
                m_isCheckRepuchaseLine = false;
                Buttons["Button_buy_Line_Free"].interactable = true;
            }
            return string.Format("{0:00}:{1:00}:{2:00}", spanTime.Hours, spanTime.Minutes, spanTime.Seconds); ;
        }

        #endregion

        #region 낚시대, 릴 업그레이드 버튼
        public void ButtonUpgadeRod()
        {
			BF_Sound.Instance.PlayEffect("FX_UI_Button");
            // Captures the equipped rod. The upgrade buys the next index and always pays gold, so
            // the check's Gold/Rod branch is the one that runs.
            m_currentRodAndReelIndex = _playerVm.GetUseRod();
            m_currentItemType = ITEM_TYPE.Rod;
            m_currentPriceType = ePriceType.Gold;
            PopupItemUpgrade();
        }

        public void ButtonUpgadeReel()
        {
			BF_Sound.Instance.PlayEffect("FX_UI_Button");
            // Same for the reel. The Gold/Reel branch charges the price of GetUseReel() + 1.
            m_currentRodAndReelIndex = _playerVm.GetUseReel();
            m_currentItemType = ITEM_TYPE.Reel;
            m_currentPriceType = ePriceType.Gold;
            PopupItemUpgrade();
        }

        #endregion

        #region 구매 팝업 및 상점 이동 버튼
        void PopupItemBuy()
        {
            string returnTitle = BF_Localization.Instance.GetTextCommon("Common_Title_Purchase_L");
            string returnDesc = BF_Localization.Instance.GetTextPopup("Popup_Item_Purchase_Info");
            // Opens the count-buy popup for m_currentIndex. The popup passes the chosen count to
            // CallBackPurchaseCompleted, where the charge and grant happen.
            BF_PopupManager.Instance.OpenItemBuy(ePopupType.ItemCountBuy, returnTitle, returnDesc, m_currentIndex, null, true, CallBackPurchaseCompleted);
        }

        void PopupItemUpgrade()
        {
            string returnTitle = BF_Localization.Instance.GetTextCommon("Common_Title_Upgrade_L");
            string returnDesc = BF_Localization.Instance.GetTextPopup("Popup_Item_Upgrade_Info");
            // Opens the upgrade popup for the captured rod or reel index. CallBackUpgradeCompleted
            // runs with no count, because an upgrade buys one level.
            BF_PopupManager.Instance.OpenItemUpgrade(ePopupType.ItemUpgrade, returnTitle, returnDesc, m_currentRodAndReelIndex, CallBackUpgradeCompleted);
        }

        //구매시 골드 또는 다이아 부족시 상점 이동 버튼
        public void CallBackPurchaseGoldShop()
        {
            // Replaces the screen with the shop, passing the GOLD goods name as its URI so the
            // shop opens on that tab.
            UiNavigation.PushGameUi(eGameUi.Shop_Ui, Shop_Ui.GOODS.GOLD.ToString());
        }

        //구매시 골드 또는 다이아 부족시 상점 이동 버튼
        public void CallBackPurchaseDiaShop()
        {
            // Same as the gold link but passes DIAMOND, used when a diamond purchase fails for
            // cost.
            UiNavigation.PushGameUi(eGameUi.Shop_Ui, Shop_Ui.GOODS.DIAMOND.ToString());
        }
        #endregion

        #region 구매 팝업 Call Back
        public void CallBackPurchaseCompleted(int _buyCnt)
        {

            // IsCheckBuy_TackleBoxItem both validates and applies the purchase. By the time it
            // returns true, the currency is already subtracted and the items added.
            if (IsCheckBuy_TackleBoxItem(m_currentIndex, _buyCnt))
            {

                string returnTitle = BF_Localization.Instance.GetTextCommon("Common_Title_Purchase_L");
                string returnDesc = BF_Localization.Instance.GetTextPopup("Popup_Item_Purchase_Complete_TackleBox");
                // The completion popup gets the matching equip handler as its action, so the
                // player can use the bought lure, line or capsule straight from the popup.
                switch (m_currentItemType)
                {
                    case ITEM_TYPE.Lure:
                        BF_PopupManager.Instance.OpenItemBuy(ePopupType.ItemCountBuyComplete, returnTitle, returnDesc, m_currentIndex, ButtonUsingLureLineItem);
                        RefreshLureItem();
                        // Logs a per-world purchase event from the lure's ten-thousand band.
                        // Example: 31002 falls in 30000–39999 and logs the world-3 event.
                        if (m_currentIndex >= 10000 && m_currentIndex < 20000)
                        {
                            BF_Analytics.Instance.AdbrixRetention("BUYw1Lure");
                        }
                        else if (m_currentIndex >= 20000 && m_currentIndex < 30000)
                        {
                            BF_Analytics.Instance.AdbrixRetention("BUYw2Lure");
                        }
                        else if (m_currentIndex >= 30000 && m_currentIndex < 40000)
                        {
                            BF_Analytics.Instance.AdbrixRetention("BUYw3Lure");
                        }
                        else if (m_currentIndex >= 40000 && m_currentIndex < 50000)
                        {
                            BF_Analytics.Instance.AdbrixRetention("BUYw4Lure");
                        }
                        break;
                    case ITEM_TYPE.Line:
                        // Lines share ButtonUsingLureLineItem with lures. That handler's line
                        // branch applies because the index is in 400–499.
                        BF_PopupManager.Instance.OpenItemBuy(ePopupType.ItemCountBuyComplete, returnTitle, returnDesc, m_currentIndex, ButtonUsingLureLineItem);
                        RefreshLineItem();
                        if (m_currentIndex >= 400 && m_currentIndex < 500)
                        {
                            BF_Analytics.Instance.AdbrixRetention("BUYline");
                        }
                        break;
                    case ITEM_TYPE.Capsule:
                        BF_PopupManager.Instance.OpenItemBuy(ePopupType.ItemCountBuyComplete, returnTitle, returnDesc, m_currentIndex, ButtonUsingCapsuleItem);
                        RefreshCapsuleItem();
                        // One event name covers all three capsule kinds (500–799).
                        if (m_currentIndex >= 500 && m_currentIndex < 800)
                        {
                            BF_Analytics.Instance.AdbrixRetention("BUYcapsule");
                        }
                        break;
                }
                BF_DataManager.Instance.SavePlayerLocalData();
            }
            else
            {
                // Nothing was charged on this path. The failure reason recorded by the check
                // decides which popup appears.
                string title = null;
                string desc = null;
                switch (m_popupPurchaseType)
                {
                    // Stack-limit failures get a one-button notice with no shop link, since more
                    // currency would not help.
                    case POPUP_PURCHASE_FAIL_TYPE.Amount:
                        title = BF_Localization.Instance.GetTextCommon("Common_Notify_L");
                        desc = BF_Localization.Instance.GetTextPopup("Popup_Item_Purchase_Fail_Amount_Max");
                        BF_PopupManager.Instance.OpenNotice(ePopupType.Notice1, title, desc);
                        break;
                    case POPUP_PURCHASE_FAIL_TYPE.Cost:
                        title = BF_Localization.Instance.GetTextCommon("Common_Notify_L");
                        // Cost failures link to the shop for the currency used. RewardVideo shows
                        // no popup at all.
                        switch (m_currentPriceType)
                        {
                            case ePriceType.Gold:
                                desc = BF_Localization.Instance.GetTextPopup("Popup_Gold_Insufficiency_Info");
                                BF_PopupManager.Instance.OpenNotice(ePopupType.Notice2, title, desc, CallBackPurchaseGoldShop);
                                break;
                            case ePriceType.Diamond:
                                desc = BF_Localization.Instance.GetTextPopup("Popup_Diamond_Insufficiency_Info");
                                BF_PopupManager.Instance.OpenNotice(ePopupType.Notice2, title, desc, CallBackPurchaseDiaShop);
                                break;
                            case ePriceType.RewardVideo:
                                break;
                        }
                        break;
                }

                
            }
           
        }

        public void CallBackUpgradeCompleted()
        {

            // Upgrade check with the default count of 0. The Rod and Reel branches ignore the
            // count and charge the next level's full priceGold.
            if (IsCheckBuy_TackleBoxItem(m_currentRodAndReelIndex))
            {
                string returnTitle = BF_Localization.Instance.GetTextCommon("Common_Title_Upgrade_L");
                string returnDesc = BF_Localization.Instance.GetTextPopup("Popup_Item_Upgrade_Complete");
                switch (m_currentItemType)
                {
                    case ITEM_TYPE.Rod:
                        // GetUseRod() already returns the new level here, because the check called
                        // SetUseRod(index + 1) before returning true. RefreshRodItem then respawns
                        // models for that new level.
                        BF_PopupManager.Instance.OpenItemUpgrade(ePopupType.ItemUpgradeComplete, returnTitle, returnDesc, _playerVm.GetUseRod());
                        RefreshRodItem();
                        BF_Analytics.Instance.AdbrixRetention("BUYrod");
                        break;
                    case ITEM_TYPE.Reel:
                        BF_PopupManager.Instance.OpenItemUpgrade(ePopupType.ItemUpgradeComplete, returnTitle, returnDesc, _playerVm.GetUseReel());
                        RefreshReelItem();
                        BF_Analytics.Instance.AdbrixRetention("BUYreel");
                        break;
                }
                BF_DataManager.Instance.SavePlayerLocalData();
                SetReservationAdmob();
            }
            else
            {
                // Every upgrade failure is shown as a gold shortage with a gold shop link. The
                // upgrade buttons always set the price type to gold, and their branches fail only
                // on cost.
                string title = BF_Localization.Instance.GetTextCommon("Common_Notify_L");
                string desc = BF_Localization.Instance.GetTextPopup("Popup_Gold_Insufficiency_Info");
                BF_PopupManager.Instance.OpenNotice(ePopupType.Notice2, title, desc, CallBackPurchaseGoldShop);
            }
        }
        #endregion

        #region 최초 보유, 효과별 프리팹 공통 구매 및 업그레이드 체크
        bool IsCheckBuy_TackleBoxItem(int _index, int _buyCont = 0)
        {
            // Charges and grants in one step and returns whether it succeeded. On failure it
            // records the reason in m_popupPurchaseType and changes nothing. Indexing the table
            // with an index that has no row throws KeyNotFoundException.
            Dictionary<int, tbl_item> tblItemLst = BF_Table.Instance.GetTblItem();
            // Switches on currency first, then on category. The outer switch's break and the final
            // return false cover currencies other than gold and diamond.
            switch (m_currentPriceType)
            {
                case ePriceType.Gold:
                    switch (m_currentItemType)
                    {
                        case ITEM_TYPE.Lure:
                            // The cost check comes before the stack check, so a player who is both
                            // short of gold and over the limit gets the Cost failure. Example:
                            // priceGold 100 × count 3 needs a balance of at least 300.
                            if (BF_DataManager.Instance.playerData.GetGold() >= tblItemLst[_index].priceGold * _buyCont)
                            {
                                // Stack limit: owned + buyAmount × count must not exceed
                                // stackAmount. Example: 10 owned, buyAmount 5, count 3 gives 25,
                                // which passes for a stackAmount of 30. With 20 owned, 35 > 30 and
                                // the check fails with Amount before anything is charged.
                                if (_playerVm.GetLureAmount(_index) + (tblItemLst[_index].buyAmount * _buyCont) > tblItemLst[_index].stackAmount)
                                {
                                    m_popupPurchaseType = POPUP_PURCHASE_FAIL_TYPE.Amount;
                                    return false;
                                }
                                // Both checks have passed, so the gold is subtracted and the full
                                // buyAmount × count is added to the lure.
                                BF_DataManager.Instance.playerData.SubGold(tblItemLst[_index].priceGold * _buyCont);
                                _playerVm.AddItemLure(_index, tblItemLst[_index].buyAmount * _buyCont);
                               
                                return true;
                            }
                            else
                            {
                                m_popupPurchaseType = POPUP_PURCHASE_FAIL_TYPE.Cost;
                                return false;
                            }

                        case ITEM_TYPE.Line:
                            if (BF_DataManager.Instance.playerData.GetGold() >= tblItemLst[_index].priceGold * _buyCont)
                            {
                                if (_playerVm.GetLineAmount(_index) + (tblItemLst[_index].buyAmount * _buyCont) > tblItemLst[_index].stackAmount)
                                {
                                    m_popupPurchaseType = POPUP_PURCHASE_FAIL_TYPE.Amount;
                                    return false;
                                }
                                BF_DataManager.Instance.playerData.SubGold(tblItemLst[_index].priceGold * _buyCont);
                                _playerVm.AddItemLine(_index, tblItemLst[_index].buyAmount * _buyCont);
                                return true;
                            }
                            else
                            {
                                m_popupPurchaseType = POPUP_PURCHASE_FAIL_TYPE.Cost;
                                return false;
                            }
                        case ITEM_TYPE.Rod:
                            // Rod upgrades charge the next level's price and ignore the count.
                            // Example: equipped rod 103 is charged the priceGold of 104 and then
                            // equipped as 104. There is no stack check, since rods are not
                            // counted.
                            if (BF_DataManager.Instance.playerData.GetGold() >= tblItemLst[_index + 1].priceGold)
                            {
                                BF_DataManager.Instance.playerData.SubGold(tblItemLst[_index + 1].priceGold);
                                // The new rod is equipped in the view model and on BF_Player
                                // straight away, so the upgrade popup and SetRodBox see the new
                                // level.
                                _playerVm.SetUseRod(_index + 1);
                                BF_Player.Instance.ChangeRod(_index + 1);
                                SetReservationAdmob();
                                BF_Analytics.Instance.AdbrixRetention("CHANGEgear");
                                return true;
                            }
                            else
                            {
                                m_popupPurchaseType = POPUP_PURCHASE_FAIL_TYPE.Cost;
                                return false;
                            }

                        case ITEM_TYPE.Reel:
                            if (BF_DataManager.Instance.playerData.GetGold() >= tblItemLst[_index + 1].priceGold)
                            {
                                BF_DataManager.Instance.playerData.SubGold(tblItemLst[_index + 1].priceGold);
                                _playerVm.SetUseReel(_index + 1);
                                BF_Player.Instance.ChangeReel(_index + 1);
                                SetReservationAdmob();
                                BF_Analytics.Instance.AdbrixRetention("CHANGEgear");
                                return true;
                            }
                            else
                            {
                                m_popupPurchaseType = POPUP_PURCHASE_FAIL_TYPE.Cost;
                                return false;
                            }
                        case ITEM_TYPE.Capsule:
                            // The cost check uses priceGold × count. The branch then picks the
                            // capsule kind from the index range: 500–599 attack, 600–699 speed,
                            // 700–799 experience.
                            if (BF_DataManager.Instance.playerData.GetGold() >= tblItemLst[_index].priceGold * _buyCont)
                            {

                                //공격용
                                if (_index >= 500 && _index < 600)
                                {
                                    // A null record means none of this capsule is owned yet, so
                                    // the stack limit is checked only against an existing count.
                                    // Otherwise the test is count + buyAmount × count ≤
                                    // stackAmount, as for lures.
                                    if (_playerVm.GetItemAttackCapsule(_index) != null)
                                    {
                                        if (_playerVm.GetItemAttackCapsule(_index).itemCount + (tblItemLst[_index].buyAmount * _buyCont) > tblItemLst[_index].stackAmount)
                                        {
                                            m_popupPurchaseType = POPUP_PURCHASE_FAIL_TYPE.Amount;
                                            return false;
                                        }
                                    }
                                    _playerVm.AddItemAttackCapsule(_index, tblItemLst[_index].buyAmount * _buyCont);
                                }
                                //속도
                                if (_index >= 600 && _index < 700)
                                {
                                    if (_playerVm.GetItemSpeedCapsule(_index) != null)
                                    {
                                        if (_playerVm.GetItemSpeedCapsule(_index).itemCount + (tblItemLst[_index].buyAmount * _buyCont) > tblItemLst[_index].stackAmount)
                                        {
                                            m_popupPurchaseType = POPUP_PURCHASE_FAIL_TYPE.Amount;
                                            return false;
                                        }
                                    }
                                    _playerVm.AddItemSpeedCapsule(_index, tblItemLst[_index].buyAmount * _buyCont);
                                }
                                //경험치
                                if (_index >= 700 && _index < 800)
                                {
                                    if (_playerVm.GetItemExpCapsule(_index) != null)
                                    {
                                        if (_playerVm.GetItemExpCapsule(_index).itemCount + (tblItemLst[_index].buyAmount * _buyCont) > tblItemLst[_index].stackAmount)
                                        {
                                            m_popupPurchaseType = POPUP_PURCHASE_FAIL_TYPE.Amount;
                                            return false;
                                        }
                                    }
                                    _playerVm.AddItemExpCapsule(_index, tblItemLst[_index].buyAmount * _buyCont);
                                }
                                
                                // Gold is subtracted after the capsules are added. Every Amount
                                // failure returns earlier, so a failed check never charges.
                                BF_DataManager.Instance.playerData.SubGold(tblItemLst[_index].priceGold * _buyCont);
                                return true;
                            }
                            else
                            {
                                m_popupPurchaseType = POPUP_PURCHASE_FAIL_TYPE.Cost;
                                return false;
                            }
                    }
                    break;
                // Diamond purchases use priceDiamond. The Lure and Capsule branches mirror their
                // gold versions, including the stack checks and failure reasons.
                case ePriceType.Diamond:
                    switch (m_currentItemType)
                    {
                        case ITEM_TYPE.Lure:
                            if (BF_DataManager.Instance.playerData.GetDiamond() >= tblItemLst[_index].priceDiamond * _buyCont)
                            {
                                if (_playerVm.GetLureAmount(_index) + (tblItemLst[_index].buyAmount * _buyCont) > tblItemLst[_index].stackAmount)
                                {
                                    m_popupPurchaseType = POPUP_PURCHASE_FAIL_TYPE.Amount;
                                    return false;
                                }
                                BF_DataManager.Instance.playerData.SubDiamond(tblItemLst[_index].priceDiamond * _buyCont);
                                _playerVm.AddItemLure(_index, tblItemLst[_index].buyAmount * _buyCont);
                                return true;
                            }
                            else
                            {
                                m_popupPurchaseType = POPUP_PURCHASE_FAIL_TYPE.Cost;
                                return false;
                            }


                        // The Line, Rod and Reel diamond branches only compare the balance with
                        // the item's single priceDiamond and return the result, without
                        // subtracting or granting.
                        case ITEM_TYPE.Line:
                            if (BF_DataManager.Instance.playerData.GetDiamond() >= tblItemLst[_index].priceDiamond)
                            {
                                return true;
                            }
                            return false;
                        
                        case ITEM_TYPE.Rod:
                            if (BF_DataManager.Instance.playerData.GetDiamond() >= tblItemLst[_index].priceDiamond)
                            {
                                return true;
                            }
                            return false;
                        
                        case ITEM_TYPE.Reel:
                            if (BF_DataManager.Instance.playerData.GetDiamond() >= tblItemLst[_index].priceDiamond)
                            {
                                return true;
                            }
                            return false;
                        case ITEM_TYPE.Capsule:
                            if (BF_DataManager.Instance.playerData.GetDiamond() >= tblItemLst[_index].priceDiamond * _buyCont)
                            {
                                //공격용
                                if (_index >= 500 && _index < 600)
                                {
                                    if (_playerVm.GetItemAttackCapsule(_index) != null)
                                    {
                                        if (_playerVm.GetItemAttackCapsule(_index).itemCount + (tblItemLst[_index].buyAmount * _buyCont) > tblItemLst[_index].stackAmount)
                                        {
                                            m_popupPurchaseType = POPUP_PURCHASE_FAIL_TYPE.Amount;
                                            return false;
                                        }
                                    }
                                    _playerVm.AddItemAttackCapsule(_index, tblItemLst[_index].buyAmount * _buyCont);
                                }
                                //속도
                                if (_index >= 600 && _index < 700)
                                {
                                    if (_playerVm.GetItemSpeedCapsule(_index) != null)
                                    {
                                        if (_playerVm.GetItemSpeedCapsule(_index).itemCount + (tblItemLst[_index].buyAmount * _buyCont) > tblItemLst[_index].stackAmount)
                                        {
                                            m_popupPurchaseType = POPUP_PURCHASE_FAIL_TYPE.Amount;
                                            return false;
                                        }
                                    }
                                    _playerVm.AddItemSpeedCapsule(_index, tblItemLst[_index].buyAmount * _buyCont);
                                }
                                //경험치
                                if (_index >= 700 && _index < 800)
                                {
                                    if (_playerVm.GetItemExpCapsule(_index) != null)
                                    {
                                        if (_playerVm.GetItemExpCapsule(_index).itemCount + (tblItemLst[_index].buyAmount * _buyCont) > tblItemLst[_index].stackAmount)
                                        {
                                            m_popupPurchaseType = POPUP_PURCHASE_FAIL_TYPE.Amount;
                                            return false;
                                        }
                                    }
                                    _playerVm.AddItemExpCapsule(_index, tblItemLst[_index].buyAmount * _buyCont);
                                }
                                BF_DataManager.Instance.playerData.SubDiamond(tblItemLst[_index].priceDiamond * _buyCont);
                                return true;
                            }
                            else
                            {
                                m_popupPurchaseType = POPUP_PURCHASE_FAIL_TYPE.Cost;
                                return false;
                            }
                        
                    }
                    break;
                    
            }

            // Reached for any currency without a case here, such as RewardVideo.
            return false;
        }
        #endregion

        #region 구매시 Refresh
        /// <summary>
        /// Called after a lure purchase. It reloads the panel's counts and buttons, runs the
        /// clicked button's refresh callback so its own count updates, and asks BF_UiManager to
        /// show the base info UI.
        /// </summary>
        public void RefreshLureItem()
        {
            LoadLurePopupInfo(m_currentIndex);
            m_refreshCnt();
            BF_UiManager.Instance.ShowBaseInfoUi(true);
        }

        public void RefreshLineItem()
        {
            LoadLinePopupInfo(m_currentIndex);
            m_refreshCnt();
            BF_UiManager.Instance.ShowBaseInfoUi(true);
        }

        /// <summary>
        /// Upgrades change the equipped rod, so SetRodBox despawns the old pair of models and
        /// builds them again for the new level.
        /// </summary>
        public void RefreshRodItem()
        {
            BF_UiManager.Instance.ShowBaseInfoUi(true);
            SetRodBox();
        }

        public void RefreshReelItem()
        {
            BF_UiManager.Instance.ShowBaseInfoUi(true);
            SetReelBox();
        }

        /// <summary>
        /// Also redraws the worn-capsule slots, because a bought capsule that is already worn
        /// changes the count shown there.
        /// </summary>
        public void RefreshCapsuleItem()
        {
            LoadCapsulePopupInfo(m_currentIndex);
            m_refreshCnt();
            SetCurrentEqipmentCapsule();
            BF_UiManager.Instance.ShowBaseInfoUi(true);
        }
        #endregion

        #region Lure 클릭 이벤트
        public void LureItemClickEvent(int _index, bool _isLock, Action _CallbackSelectItem = null, Action _callsbackRefresh = null)
        {
            // Called by a lure button with its index, its flag and two callbacks. The index and
            // flag are stored and the refresh callback replaced on every click, including a repeat
            // click on the same lure.
            m_currentIndex = _index;
            m_isLock = _isLock;
            if (m_refreshCnt != null)
            {
                m_refreshCnt = null;
            }
            m_refreshCnt = _callsbackRefresh;
            // First selection: the panel is loaded without a callback, so no stored callback is
            // invoked, and the new select callback is simply stored. The lure model is spawned
            // without despawning, since none is shown yet.
            if (m_PrevIndex == 0)
            {
                LoadLurePopupInfo(_index);
                m_prevSelectItem = _CallbackSelectItem;
                SetSpawnLuer(_index);
            }
            else
            {
                // A different lure: LoadLurePopupInfo invokes the previous button's callback and
                // stores the new one. A repeat click on the shown lure skips this, so its panel
                // and model stay as they are.
                if (m_currentIndex != m_PrevIndex)
                {
                    LoadLurePopupInfo(_index, _CallbackSelectItem);
                    // The old model is returned to the pool before SetSpawnLuer replaces the
                    // reference, so the anchor never holds two lures.
                    if (m_luerTrans != null)
                    {
                        m_luerTrans.transform.position = Vector3.zero;
                        BF_PoolManager.Instance.DeSpawnLure(m_luerTrans);
                    }
                    SetSpawnLuer(_index);
                }
            }
        }
        #endregion

        #region Line 클릭 이벤트
        public void LineItemClickEvent(int _index, Action _CallbackSelectItem = null, Action _callbackRefresh = null)
        {
            // Lines have no 3D model, so only the panel and callbacks change. Unlike lures, a
            // repeat click on the shown line takes the first branch: it reloads the panel and
            // stores the new callback without invoking the old one.
            m_currentIndex = _index;
            if (m_refreshCnt != null)
            {
                m_refreshCnt = null;
            }
            m_refreshCnt = _callbackRefresh;
            // The inner test in the else branch is always true here, because the outer condition
            // already handled equal indices.
            if (m_PrevIndex == 0 || m_currentIndex == m_PrevIndex)
            {
                LoadLinePopupInfo(_index);
                m_prevSelectItem = _CallbackSelectItem;
            }
            else
            {
                if (m_currentIndex != m_PrevIndex)
                {
                    LoadLinePopupInfo(_index, _CallbackSelectItem);
                }
            }
        }
        #endregion

        #region Capsule 클릭 이벤트
        /// <summary>
        /// Same flow as the lure handler without a model. A repeat click on the shown capsule only
        /// updates the index and the refresh callback.
        /// </summary>
        public void CapsuleItemClickEvent(int _index, Action _CallbackSelectItem = null, Action _callbackRefresh = null)
        {
            m_currentIndex = _index;
            if (m_refreshCnt != null)
            {
                m_refreshCnt = null;
            }
            m_refreshCnt = _callbackRefresh;
            if (m_PrevIndex == 0)
            {
                LoadCapsulePopupInfo(_index);
                m_prevSelectItem = _CallbackSelectItem;
            }
            else
            {
                if (m_currentIndex != m_PrevIndex)
                {
                    LoadCapsulePopupInfo(_index, _CallbackSelectItem);
                }
            }
        }
        #endregion

        #region Lure관련 함수들

        void SetSpawnLuer(int _index)
        {

            // The anchor's rotation is reset, then the pooled lure is parented and its local
            // position, rotation and scale set. This gives every lure the same pose under the
            // anchor whatever state the pool returned it in.
            m_lure3dModelAnchor.localRotation = Quaternion.Euler(-17.829f, 110, 0);
            Transform luerObj = BF_PoolManager.Instance.SpawnLure(_index);
            luerObj.SetParent(m_lure3dModelAnchor);
            luerObj.localPosition = new Vector3(0, 0.017f, 0.1f);
            luerObj.localRotation = Quaternion.identity;
            luerObj.localScale = Vector3.one;
            // Plays the "Lure_Swim" clip on the first Animation component in the model or its
            // children. A model without one would throw here.
            luerObj.GetComponentInChildren<Animation>().Play("Lure_Swim");
            m_luerTrans = luerObj;
        }

        void LoadLurePopupInfo(int _index, Action _nextSelectItem = null)
        {
            // Fills the panel shared by lures and lines: name, owned count, Use/Used button,
            // action count, buy buttons and detail text. BF_Table.Instance.GetTblItem(_index)
            // supplies the row.
            tbl_item tblItem = BF_Table.Instance.GetTblItem(_index);
            Labels["LureLine_Item_Name_Text"].text = BF_Localization.Instance.GetTextTblItem(string.Format("tbl_item_name_{0}", _index));
            // The owned count from the view model decides whether the Use button can be pressed.
            // Zero or less takes the dimmed, disabled branch below.
            if (_playerVm.GetLureAmount(_index) > 0)
            {
                Labels["LureLine_Possession_Count_Text"].text = "  X  " + _playerVm.GetLureAmount(_index);
                // The equipped lure shows the Used button instead of Use. The panel background
                // keeps the same green at alpha 155/255 in both owned cases.
                if (_index == _playerVm.GetUseLure())
                {

                    RectTransforms["LureLine_Button_Use"].GetComponent<Image>().color = new Color(23f / 255f, 153f / 255f, 34f / 255f, 155f / 255f);
                    RectTransforms["LureLine_Item_Used_Button"].gameObject.SetActive(true);
                    RectTransforms["LureLine_Item_Use_Button"].gameObject.SetActive(false);

                }
                else
                {
                    // Owned but not equipped: the Use label is drawn fully opaque and the button
                    // enabled.
                    RectTransforms["LureLine_Button_Use"].GetComponent<Image>().color = new Color(23f / 255f, 153f / 255f, 34f / 255f, 155f / 255f);
                    Labels["LureLine_Item_Use_Button"].GetComponent<Text>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);
                    RectTransforms["LureLine_Item_Used_Button"].gameObject.SetActive(false);
                    RectTransforms["LureLine_Item_Use_Button"].gameObject.SetActive(true);
                    Buttons["LureLine_Item_Use_Button"].interactable = true;
                    
                }

            }
            else
            {
                // Not owned: the count shows 0, the background drops to alpha 100/255 and the
                // label to 155/255 so the button looks faded, and the button is disabled.
                Labels["LureLine_Possession_Count_Text"].text = "  X  " + 0;
                RectTransforms["LureLine_Button_Use"].GetComponent<Image>().color = new Color(23f / 255f, 153f / 255f, 34f / 255f, 100f / 255f);
                Labels["LureLine_Item_Use_Button"].GetComponent<Text>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 155f / 255f);
                RectTransforms["LureLine_Item_Used_Button"].gameObject.SetActive(false);
                RectTransforms["LureLine_Item_Use_Button"].gameObject.SetActive(true);
                Buttons["LureLine_Item_Use_Button"].interactable = false;
            }

            // Lure_Action is shared with the line panel, which hides it, so it is switched back on
            // here. The label shows "X" followed by the lure's action count.
            RectTransforms["Lure_Action"].gameObject.SetActive(true);
            Labels["Lure_Action_detail_Text"].text = "X" + tblItem.lureActionCount.ToString();

            // Only the lure at ValueConstant._10000 is free. It hides the buy count and all paid
            // buttons and shows the free button and its timer.
            if (tblItem.index == ValueConstant._10000)
            {
                RectTransforms["LureLine_Buy_Count_Bg"].gameObject.SetActive(false);

                RectTransforms["Button_buy_Line_Gold"].gameObject.SetActive(false);
                RectTransforms["Button_buy_Lure_Dia"].gameObject.SetActive(false);
                RectTransforms["Button_buy_Lure_Gold"].gameObject.SetActive(false);

                RectTransforms["Button_buy_Lure_Free"].gameObject.SetActive(true);
                RectTransforms["Lure_Admob"].gameObject.SetActive(true);

                // With no countdown running, GetRePuchaseTimeLure writes 00:00:00 and re-enables
                // the button. During a countdown the coroutine keeps updating the label, so the
                // button only needs to stay disabled here.
                if(!m_isCheckRepuchaseLure)
                {
                    Labels["Lure_Admob_time_Text"].text = GetRePuchaseTimeLure();
                    Buttons["Button_buy_Lure_Free"].interactable = true;
                }
                else
                {
                    Buttons["Button_buy_Lure_Free"].interactable = false;
                }
                
            }

            else
            {
                // Paid lures show how many units one purchase adds, for example "  X  5" for a
                // buyAmount of 5.
                RectTransforms["LureLine_Buy_Count_Bg"].gameObject.SetActive(true);
                Labels["LureLine_Buy_Count_Text"].text = "  X  " + tblItem.buyAmount.ToString();
                RectTransforms["Lure_Admob"].gameObject.SetActive(false);

                // The currency follows the table: a priceDiamond of 0 means the lure is sold for
                // gold, anything else means it is sold for diamonds. Example: priceGold 300 with
                // priceDiamond 0 shows the gold button labeled 300. The line gold button is hidden
                // because the panel is shared.
                if (tblItem.priceDiamond == 0)
                {
                    RectTransforms["Button_buy_Line_Gold"].gameObject.SetActive(false);
                    RectTransforms["Button_buy_Lure_Dia"].gameObject.SetActive(false);
                    RectTransforms["Button_buy_Lure_Gold"].gameObject.SetActive(true);
                    RectTransforms["Button_buy_Lure_Free"].gameObject.SetActive(false);
                    Labels["buy_Lure_Item_Price_Text_Gold"].text = tblItem.priceGold.ToString();
                    // A true flag enables the gold buy button and draws it, its icon and its price
                    // at alpha 255/255. Otherwise all three are drawn at 130/255 and the button is
                    // disabled. The diamond branch below does the same.
                    if (m_isLock == true)
                    {
                        RectTransforms["Button_buy_Lure_Gold"].GetComponent<Button>().interactable = true;
                        RectTransforms["Button_buy_Lure_Gold"].GetComponent<Image>().color = new Color(0, 0, 0, 255f / 255f);
                        RectTransforms["buy_Lure_Gold_icon"].GetComponent<Image>().color = new Color(1, 1, 1, 255f / 255f);
                        RectTransforms["buy_Lure_Item_Price_Text_Gold"].GetComponent<Text>().color = new Color(1, 1, 1, 255f / 255f);
                    }
                    else
                    {
                        RectTransforms["Button_buy_Lure_Gold"].GetComponent<Button>().interactable = false;
                        RectTransforms["Button_buy_Lure_Gold"].GetComponent<Image>().color = new Color(0, 0, 0, 130f / 255f);
                        RectTransforms["buy_Lure_Gold_icon"].GetComponent<Image>().color = new Color(1, 1, 1, 130f / 255f);
                        RectTransforms["buy_Lure_Item_Price_Text_Gold"].GetComponent<Text>().color = new Color(1, 1, 1, 130f / 255f);
                    }
                }

                else
                {
                    RectTransforms["Button_buy_Line_Gold"].gameObject.SetActive(false);
                    RectTransforms["Button_buy_Lure_Gold"].gameObject.SetActive(false);
                    RectTransforms["Button_buy_Lure_Dia"].gameObject.SetActive(true);
                    Labels["Button_buy_Lure_Item_Price_Text_Dia"].text = tblItem.priceDiamond.ToString();

                    if (m_isLock == true)
                    {
                        RectTransforms["Button_buy_Lure_Dia"].GetComponent<Button>().interactable = true;
                        RectTransforms["Button_buy_Lure_Dia"].GetComponent<Image>().color = new Color(0, 0, 0, 255f / 255f);
                        RectTransforms["Button_buy_Lure_Dia_icon"].GetComponent<Image>().color = new Color(1, 1, 1, 255f / 255f);
                        RectTransforms["Button_buy_Lure_Item_Price_Text_Dia"].GetComponent<Text>().color = new Color(1, 1, 1, 255f / 255f);
                    }
                    else
                    {
                        RectTransforms["Button_buy_Lure_Dia"].GetComponent<Button>().interactable = false;
                        RectTransforms["Button_buy_Lure_Dia"].GetComponent<Image>().color = new Color(0, 0, 0, 130f / 255f);
                        RectTransforms["Button_buy_Lure_Dia_icon"].GetComponent<Image>().color = new Color(1, 1, 1, 130f / 255f);
                        RectTransforms["Button_buy_Lure_Item_Price_Text_Dia"].GetComponent<Text>().color = new Color(1, 1, 1, 130f / 255f);
                    }
                }
            }
            // Copies the table's fishFavor values into a new array. Only element 0 is read below,
            // scaled by 0.01: a stored 150 is shown as 1.5.
            int[] fishFavorList = new int[tblItem.fishFavor.Length];
            for (int i = 0; i < tblItem.fishFavor.Length; i++)
            {
                fishFavorList[i] = tblItem.fishFavor[i];
            }

             // Picks the detail strings from the lure's position inside its world band. Offsets
             // ValueConstant._x0000 to _x0002 use the Small strings, _x0003 to _x0005 the Medium
             // strings and _x0006 to _x0008 the Large strings. The ranges do not overlap, so at
             // most one of these independent ifs writes the text.
             if ((ValueConstant._10000 <= _index && ValueConstant._10002 >= _index) || (ValueConstant._20000 <= _index && ValueConstant._20002 >= _index) || (ValueConstant._30000 <= _index && ValueConstant._30002 >= _index) || (ValueConstant._40000 <= _index && ValueConstant._40002 >= _index))
            {
                Labels["LureLine_Item_Detal_Text"].text = string.Format(BF_Localization.Instance.GetTextTblItem("tbl_item_Option_Detail_Lure_Small"), m_currentWorldText) + "\n" +  string.Format(BF_Localization.Instance.GetTextTblItem("tbl_item_Option_Lure_Small"), fishFavorList[0] * 0.01);
            }
            // Medium group for each world, checked the same way as the Small group above.
            if ((ValueConstant._10003 <= _index && ValueConstant._10005 >= _index) || (ValueConstant._20003 <= _index && ValueConstant._20005 >= _index) || (ValueConstant._30003 <= _index && ValueConstant._30005 >= _index) || (ValueConstant._40003 <= _index && ValueConstant._40005 >= _index)) 
            {
                Labels["LureLine_Item_Detal_Text"].text = string.Format(BF_Localization.Instance.GetTextTblItem("tbl_item_Option_Detail_Lure_Medium"), m_currentWorldText) + "\n" +  string.Format(BF_Localization.Instance.GetTextTblItem("tbl_item_Option_Lure_Medium"), fishFavorList[0] * 0.01);;
            }
            if ((ValueConstant._10006 <= _index && ValueConstant._10008 >= _index) || (ValueConstant._20006 <= _index && ValueConstant._20008 >= _index) || (ValueConstant._30006 <= _index && ValueConstant._30008 >= _index) || (ValueConstant._40006 <= _index && ValueConstant._40008 >= _index))
            {
                Labels["LureLine_Item_Detal_Text"].text = string.Format(BF_Localization.Instance.GetTextTblItem("tbl_item_Option_Detail_Lure_Large"), m_currentWorldText) + "\n" + string.Format(BF_Localization.Instance.GetTextTblItem("tbl_item_Option_Lure_Large"), fishFavorList[0] * 0.01);
            }
            // The lure at offset 9 in each world gets the Boss detail string, combined with the
            // Large option string. An index in none of the groups leaves the previous detail text
            // in place.
            if (_index == 10009 || _index == 20009 || _index == 30009 || _index == 40009)
            {
                Labels["LureLine_Item_Detal_Text"].text = string.Format(BF_Localization.Instance.GetTextTblItem("tbl_item_Option_Detail_Lure_Boss"), m_currentWorldText) + "\n" + string.Format(BF_Localization.Instance.GetTextTblItem("tbl_item_Option_Lure_Large"), fishFavorList[0] * 0.01);
            }


            // Records the shown index, which the click handlers compare with the next click.
            m_PrevIndex = _index;
            // Callback handoff: the stored callback (the previously selected button) is invoked,
            // then replaced with the new button's callback. The stored one is called without a
            // null check, and callers pass a callback only when m_PrevIndex is nonzero, after a
            // first selection has stored one.
            if (_nextSelectItem != null)
            {
                m_prevSelectItem();
                m_prevSelectItem = null;
                m_prevSelectItem = _nextSelectItem;
            }
        }
        #endregion

        #region LIne 관련 함수들
        void LoadLinePopupInfo(int _index, Action _nextSelectItem = null)
        {
            // Fills the same shared panel for a line. It also loads a thumbnail texture, which
            // lures do not, because lures show a 3D model.
            tbl_item tblItem = BF_Table.Instance.GetTblItem(_index);
            // Loads the thumbnail from Resources by a path that contains the index. Resources.Load
            // returns null when no asset exists at that path, which leaves the frame without a
            // texture.
            Textures["LureLine_Popup_Item_Frame"].texture = (Texture)Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Line/SYSAFEN_item_Line_thum{0}", _index)) as Texture2D;
            Labels["LureLine_Item_Name_Text"].text = BF_Localization.Instance.GetTextTblItem(string.Format("tbl_item_name_{0}", _index));

            if (_playerVm.GetLineAmount(_index) > 0)
            {
                Labels["LureLine_Possession_Count_Text"].text = "  X  " + _playerVm.GetLineAmount(_index);
                if (_index == _playerVm.GetUseLine())
                {

                    RectTransforms["LureLine_Button_Use"].GetComponent<Image>().color = new Color(23f / 255f, 153f / 255f, 34f / 255f, 155f / 255f);
                    RectTransforms["LureLine_Item_Used_Button"].gameObject.SetActive(true);
                    RectTransforms["LureLine_Item_Use_Button"].gameObject.SetActive(false);
                }
                else
                {
                    RectTransforms["LureLine_Button_Use"].GetComponent<Image>().color = new Color(23f / 255f, 153f / 255f, 34f / 255f, 155f / 255f);
                    Labels["LureLine_Item_Use_Button"].GetComponent<Text>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);
                    RectTransforms["LureLine_Item_Used_Button"].gameObject.SetActive(false);
                    RectTransforms["LureLine_Item_Use_Button"].gameObject.SetActive(true);
                    Buttons["LureLine_Item_Use_Button"].interactable = true;
                    
                }

            }
            else
            {
                Labels["LureLine_Possession_Count_Text"].text = "  X  " + 0;
                RectTransforms["LureLine_Button_Use"].GetComponent<Image>().color = new Color(23f / 255f, 153f / 255f, 34f / 255f, 100f / 255f);
                Labels["LureLine_Item_Use_Button"].GetComponent<Text>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 155f / 255f);
                RectTransforms["LureLine_Item_Used_Button"].gameObject.SetActive(false);
                RectTransforms["LureLine_Item_Use_Button"].gameObject.SetActive(true);
                Buttons["LureLine_Item_Use_Button"].interactable = false;
                
            }

            // The detail shows the line's length bonus. Example: a range of 12.345 in the common
            // unit is converted to BB_GlobalData.curUnitLength, rounded to two decimals by
            // BF_Util, and followed by the unit's name.
            Labels["LureLine_Item_Detal_Text"].text = BF_Localization.Instance.GetTextCommon("Common_Title_Line_Length_M") + " + " + BF_Util.GetSRoundedTotheSecondDecimal(BF_Util.LenghCommonUnitConverter(tblItem.range, BB_GlobalData.curUnitLength))  + BB_GlobalData.curUnitLength.ToString();

            // Only the line at ValueConstant._400 is free. It gets the free button and cooldown
            // label, with the same 00:00:00 reset as the free lure when no countdown runs.
            if (tblItem.index == ValueConstant._400)
            {
                RectTransforms["LureLine_Buy_Count_Bg"].gameObject.SetActive(false);
                RectTransforms["Button_buy_Line_Free"].gameObject.SetActive(true);
                RectTransforms["Line_Admob"].gameObject.SetActive(true);
                RectTransforms["Button_buy_Line_Gold"].gameObject.SetActive(false);

                if(!m_isCheckRepuchaseLine)
                {
                    Labels["Line_Admob_time_Text"].text = GetRePuchaseTimeLine();
                    Buttons["Button_buy_Line_Free"].interactable = true;
                }
                else
                {
                    Buttons["Button_buy_Line_Free"].interactable = false;
                }
            }
            else
            {
                RectTransforms["LureLine_Buy_Count_Bg"].gameObject.SetActive(true);
                Labels["LureLine_Buy_Count_Text"].text = "  X  " + tblItem.buyAmount.ToString();

                // Only a gold buy button exists for lines, shown when priceDiamond is 0. The lure
                // buttons and the free-line widgets are hidden, because the panel is shared.
                if (tblItem.priceDiamond == 0)
                {
                    RectTransforms["Button_buy_Lure_Dia"].gameObject.SetActive(false);
                    RectTransforms["Button_buy_Lure_Gold"].gameObject.SetActive(false);
                    RectTransforms["Button_buy_Line_Free"].gameObject.SetActive(false);
                    RectTransforms["Line_Admob"].gameObject.SetActive(false);

                    RectTransforms["Button_buy_Line_Gold"].gameObject.SetActive(true);
                    Labels["Button_buy_Line_Item_Price_Text_Gold"].text = tblItem.priceGold.ToString();
                }
            }
            // The lure action row does not apply to lines, so it is hidden here and turned back on
            // by LoadLurePopupInfo.
            RectTransforms["Lure_Action"].gameObject.SetActive(false);

            m_PrevIndex = _index;

            // Same callback handoff as for lures: the stored callback is invoked and then replaced
            // by the new one.
            if (_nextSelectItem != null)
            {
                m_prevSelectItem();
                m_prevSelectItem = null;
                m_prevSelectItem = _nextSelectItem;
            }
        }

        #endregion

        #region Capsule 관련 함수들
        void LoadCapsulePopupInfo(int _index, Action _nextSelectItem = null)
        {
            // Fills the capsule panel: thumbnail, name, units per purchase, then the bonus text
            // and Use/Used state for the capsule's kind, then the buy button for its currency.
            tbl_item tblItem = BF_Table.Instance.GetTblItem(_index);
            Textures["Capsule_Popup_Item_Frame"].texture = (Texture)Resources.Load(String.Format("Texture/UI/Item/Thumbnail/Capsule/SYSAFEN_item_capsule_thum{0}", _index)) as Texture2D; ;
            Labels["Capsule_Item_Name_Text"].text = BF_Localization.Instance.GetTextTblItem(string.Format("tbl_item_name_{0}", _index));
            Labels["Capsule_Buy_Count_Text"].text = "  X  " + tblItem.buyAmount.ToString();


            // Attack capsules, index 500–599. Each kind reads its own view-model record and worn
            // index; the three blocks differ only in those calls and the bonus field.
            if (_index >= 500 && _index < 600)
            {
                // The bonus fraction is shown as a percentage: an attackUp of 0.25 becomes "+
                // 25%".
                Labels["Capsule_Item_Detal_Text"].text = BF_Localization.Instance.GetTextCommon("Common_Title_ATK_L") + " + " + tblItem.attackUp*100f + "%";

                // Counts as owned only when a record exists and its count is non-zero. A null
                // record and an empty one both take the disabled branch below.
                if (_playerVm.GetItemAttackCapsule(_index) != null && _playerVm.GetItemAttackCapsule(_index).itemCount != 0)
                {
                    Labels["Capsule_Possession_Count_Text"].text = "  X  " + _playerVm.GetItemAttackCapsule(_index).itemCount.ToString();

                    // The worn attack capsule shows the in-use notice and the Used button. Other
                    // owned capsules get an enabled Use button at full alpha.
                    if (_playerVm.GetWearAttackCapsule() == _index)
                    {
                        RectTransforms["Capsule_Item_Use_Notice"].gameObject.SetActive(true);
                        RectTransforms["Capsule_Item_Used_Button"].gameObject.SetActive(true);
                        RectTransforms["Capsule_Item_Use_Button"].gameObject.SetActive(false);
                        RectTransforms["Capsule_Button_Use"].GetComponent<Image>().color = new Color(23f / 255f, 153f / 255f, 34f / 255f, 155f / 255f);
                    }
                    else
                    {
                        RectTransforms["Capsule_Item_Use_Notice"].gameObject.SetActive(false);
                        RectTransforms["Capsule_Item_Used_Button"].gameObject.SetActive(false);
                        RectTransforms["Capsule_Item_Use_Button"].gameObject.SetActive(true);
                        RectTransforms["Capsule_Button_Use"].GetComponent<Image>().color = new Color(23f / 255f, 153f / 255f, 34f / 255f, 155f / 255f);
                        Labels["Capsule_Item_Use_Button"].GetComponent<Text>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);
                        Labels["Capsule_Item_Use_Button"].GetComponent<Button>().interactable = true;
                    }
                }
                else
                {
                    // Not owned: the count shows 0, the background drops to alpha 100/255 and the
                    // label to 130/255, and the Use button is disabled.
                    RectTransforms["Capsule_Item_Use_Notice"].gameObject.SetActive(false);
                    RectTransforms["Capsule_Item_Used_Button"].gameObject.SetActive(false);
                    RectTransforms["Capsule_Item_Use_Button"].gameObject.SetActive(true);
                    Labels["Capsule_Possession_Count_Text"].text = "  X  " + 0;
                    RectTransforms["Capsule_Button_Use"].GetComponent<Image>().color = new Color(23f / 255f, 153f / 255f, 34f / 255f, 100f / 255f);
                    Labels["Capsule_Item_Use_Button"].GetComponent<Text>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 130f / 255f);
                    Labels["Capsule_Item_Use_Button"].GetComponent<Button>().interactable = false;
                }
            }

            // Speed capsules, index 600–699. The bonus is speedUp × 100, shown as a percentage,
            // with the same owned and worn rules.
            if (_index >= 600 && _index < 700)
            {
                Labels["Capsule_Item_Detal_Text"].text = BF_Localization.Instance.GetTextCommon("Common_Title_AttackSpeed_M") + " + " + tblItem.speedUp * 100f + "%";

                if (_playerVm.GetItemSpeedCapsule(_index) != null && _playerVm.GetItemSpeedCapsule(_index).itemCount != 0)
                {
                    Labels["Capsule_Possession_Count_Text"].text = "  X  " + _playerVm.GetItemSpeedCapsule(_index).itemCount.ToString();

                    if (_playerVm.GetWearSpeedCapsule() == _index)
                    {
                        RectTransforms["Capsule_Item_Use_Notice"].gameObject.SetActive(true);
                        RectTransforms["Capsule_Item_Used_Button"].gameObject.SetActive(true);
                        RectTransforms["Capsule_Item_Use_Button"].gameObject.SetActive(false);
                        RectTransforms["Capsule_Button_Use"].GetComponent<Image>().color = new Color(23f / 255f, 153f / 255f, 34f / 255f, 155f / 255f);
                    }
                    else
                    {
                        RectTransforms["Capsule_Item_Use_Notice"].gameObject.SetActive(false);
                        RectTransforms["Capsule_Item_Used_Button"].gameObject.SetActive(false);
                        RectTransforms["Capsule_Item_Use_Button"].gameObject.SetActive(true);
                        RectTransforms["Capsule_Button_Use"].GetComponent<Image>().color = new Color(23f / 255f, 153f / 255f, 34f / 255f, 155f / 255f);
                        Labels["Capsule_Item_Use_Button"].GetComponent<Text>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);
                        Labels["Capsule_Item_Use_Button"].GetComponent<Button>().interactable = true;
                    }
                }
                else
                {
                    RectTransforms["Capsule_Item_Use_Notice"].gameObject.SetActive(false);
                    RectTransforms["Capsule_Item_Used_Button"].gameObject.SetActive(false);
                    RectTransforms["Capsule_Item_Use_Button"].gameObject.SetActive(true);
                    Labels["Capsule_Possession_Count_Text"].text = "  X  " + 0;
                    RectTransforms["Capsule_Button_Use"].GetComponent<Image>().color = new Color(23f / 255f, 153f / 255f, 34f / 255f, 100f / 255f);
                    Labels["Capsule_Item_Use_Button"].GetComponent<Text>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 130f / 255f);
                    Labels["Capsule_Item_Use_Button"].GetComponent<Button>().interactable = false;
                }
            }


            // Experience capsules, index 700–799. The bonus is expUp × 100, labeled "XP".
            if (_index >= 700 && _index < 800)
            {
                Labels["Capsule_Item_Detal_Text"].text = "XP" + " + " + tblItem.expUp * 100f + "%";

                if (_playerVm.GetItemExpCapsule(_index) != null && _playerVm.GetItemExpCapsule(_index).itemCount != 0)
                {
                    Labels["Capsule_Possession_Count_Text"].text = "  X  " + _playerVm.GetItemExpCapsule(_index).itemCount.ToString();

                    if (_playerVm.GetWearExpCapsule() == _index)
                    {
                        RectTransforms["Capsule_Item_Use_Notice"].gameObject.SetActive(true);
                        RectTransforms["Capsule_Item_Used_Button"].gameObject.SetActive(true);
                        RectTransforms["Capsule_Item_Use_Button"].gameObject.SetActive(false);
                        RectTransforms["Capsule_Button_Use"].GetComponent<Image>().color = new Color(23f / 255f, 153f / 255f, 34f / 255f, 155f / 255f);
                    }
                    else
                    {
                        RectTransforms["Capsule_Item_Use_Notice"].gameObject.SetActive(false);
                        RectTransforms["Capsule_Item_Used_Button"].gameObject.SetActive(false);
                        RectTransforms["Capsule_Item_Use_Button"].gameObject.SetActive(true);
                        RectTransforms["Capsule_Button_Use"].GetComponent<Image>().color = new Color(23f / 255f, 153f / 255f, 34f / 255f, 155f / 255f);
                        Labels["Capsule_Item_Use_Button"].GetComponent<Text>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);
                        Labels["Capsule_Item_Use_Button"].GetComponent<Button>().interactable = true;
                    }
                }
                else
                {
                    RectTransforms["Capsule_Item_Use_Notice"].gameObject.SetActive(false);
                    RectTransforms["Capsule_Item_Used_Button"].gameObject.SetActive(false);
                    RectTransforms["Capsule_Item_Use_Button"].gameObject.SetActive(true);
                    Labels["Capsule_Possession_Count_Text"].text = "  X  " + 0;
                    RectTransforms["Capsule_Button_Use"].GetComponent<Image>().color = new Color(23f / 255f, 153f / 255f, 34f / 255f, 100f / 255f);
                    Labels["Capsule_Item_Use_Button"].GetComponent<Text>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 130f / 255f);
                    Labels["Capsule_Item_Use_Button"].GetComponent<Button>().interactable = false;
                }
            }

            // As with lures, a priceDiamond of 0 means the capsule is sold for gold; otherwise
            // only the diamond button is shown, with the diamond price.
            if (tblItem.priceDiamond == 0)
            {
                RectTransforms["Button_buy_Capsule_Dia"].gameObject.SetActive(false);
                RectTransforms["Button_buy_Capsule_Gold"].gameObject.SetActive(true);
                Labels["buy_Capsule_Item_Price_Text_Gold"].text = tblItem.priceGold.ToString();
            }
            else
            {
                RectTransforms["Button_buy_Capsule_Gold"].gameObject.SetActive(false);
                RectTransforms["Button_buy_Capsule_Dia"].gameObject.SetActive(true);
                Labels["buy_Capsule_Item_Price_Text_Dia"].text = tblItem.priceDiamond.ToString();
            }

            // Same callback handoff as the lure and line panels.
            m_PrevIndex = _index;
            if (_nextSelectItem != null)
            {
                m_prevSelectItem();
                m_prevSelectItem = null;
                m_prevSelectItem = _nextSelectItem;
            }
        }
        #endregion

        /// <summary>
        /// Splits a string on both '[' and ']'. Example: "x[1]y" gives "x", "1", "y". A null
        /// argument throws NullReferenceException.
        /// </summary>
        string[] SetParsingData(string _data)
        {
            string[] str = _data.Split('[', ']');
            return str;

        }

        #region Lure 박스 열고닫기
        /// <summary>
        /// Shows the shared lure/line panel in lure mode and builds the grids. It also registers
        /// CloseLureBox for the back button, which CloseLureBox unregisters, so every open must be
        /// matched by a close.
        /// </summary>
        void OpenLureBox()
        {
            RectTransforms["TackleBox_LureLine"].gameObject.SetActive(true);
            RectTransforms["Lure_List"].gameObject.SetActive(true);
            RectTransforms["Line_List"].gameObject.SetActive(false);
            RectTransforms["Lure_thumbnail"].gameObject.SetActive(true);
            SetLureBox();
            // Records the Lure URI with navigation, so OpenUri("Lure") can reopen this box.
            UiNavigation.SetUriInCurrentGameUi(URI.Lure.ToString());
            UiNavigation.Instance.RegisterBackEvent(CloseLureBox);
        }

        /// <summary>
        /// Hides the lure widgets and buy buttons, returns the lure model to the pool and reopens
        /// the top list. It resets m_PrevIndex so the next lure click is handled as a first
        /// selection.
        /// </summary>
        void CloseLureBox()
        {
            RectTransforms["TackleBox_LureLine"].gameObject.SetActive(false);
            RectTransforms["Lure_List"].gameObject.SetActive(false);
            RectTransforms["LureLine_Title_Prev"].gameObject.SetActive(false);
            RectTransforms["LureLine_Title_Next"].gameObject.SetActive(false);
            RectTransforms["Lure_thumbnail"].gameObject.SetActive(false);
            RectTransforms["Button_buy_Lure_Gold"].gameObject.SetActive(false);
            RectTransforms["Button_buy_Lure_Dia"].gameObject.SetActive(false);
            RectTransforms["Button_buy_Lure_Free"].gameObject.SetActive(false);
            RectTransforms["Lure_Admob"].gameObject.SetActive(false);
            // The model goes back to the pool, but the reference is kept. CloseUi and the next
            // different-lure click test it for null.
            if (m_luerTrans != null)
            {
                m_luerTrans.transform.position = Vector3.zero;
                BF_PoolManager.Instance.DeSpawnLure(m_luerTrans);
            }
            UiNavigation.Instance.UnregisterBackEvent(CloseLureBox);
            OpenTakcleList();
            // With 0 here, the next LureItemClickEvent spawns a model without trying to despawn
            // one.
            m_PrevIndex = 0;
        }

        /// <summary>
        /// Shows the world arrows, then builds the lure grids.
        /// </summary>
        void SetLureBox()
        {
            RectTransforms["LureLine_Title_Prev"].gameObject.SetActive(true);
            RectTransforms["LureLine_Title_Next"].gameObject.SetActive(true);
            SetLureList();

        }

        void SetLureList()
        {
            // Walks every item in the table and keeps the four lure bands, sending each to grid
            // World1 to World4 by its ten-thousand band. An existing button (found by name) is
            // refreshed in place; otherwise a new one is created.
            Dictionary<int, tbl_item> initLureLst = BF_Table.Instance.GetTblItem();
            foreach (var item in initLureLst)
            {
                if (item.Key >= 10000 && item.Key < 20000)
                {
                    int numVal = 1;
                    // Find returns null when no child has that name. On the first open nothing
                    // exists yet, so every lure is created; later opens only refresh.
                    if (RectTransforms[string.Format("Lure_Grid_World{0}", numVal)].Find("Lure_Item" + item.Key) != null)
                    {
                        SetLureItemObj(numVal, item.Value);
                    }
                    else
                    {
                        CreateLureObj(numVal, item.Value);
                    }
                }
                if (item.Key >= 20000 && item.Key < 30000)
                {
                    int numVal = 2;
                    if (RectTransforms[string.Format("Lure_Grid_World{0}", numVal)].Find("Lure_Item" + item.Key) != null)
                    {
                        SetLureItemObj(numVal, item.Value);
                    }
                    else
                    {
                        CreateLureObj(numVal, item.Value);
                    }
                }
                if (item.Key >= 30000 && item.Key < 40000)
                {
                    int numVal = 3;
                    if (RectTransforms[string.Format("Lure_Grid_World{0}", numVal)].Find("Lure_Item" + item.Key) != null)
                    {
                        SetLureItemObj(numVal, item.Value);
                    }
                    else
                    {
                        CreateLureObj(numVal, item.Value);
                    }
                }
                if (item.Key >= 40000 && item.Key < 50000)
                {
                    int numVal = 4;
                    if (RectTransforms[string.Format("Lure_Grid_World{0}", numVal)].Find("Lure_Item" + item.Key) != null)
                    {
                        SetLureItemObj(numVal, item.Value);
                    }
                    else
                    {
                        CreateLureObj(numVal, item.Value);
                    }
                }
            }

            // After the grids are built, the first world's name and title are restored, because
            // the box always reopens on world 1.
            var childrenLureGrid1 = RectTransforms["Lure_Grid_World1"];
            m_currentWorldText = BF_Localization.Instance.GetTextWorldMap(string.Format("WorldMap_Map_{0}", ValueConstant._10000));
            var initPanel = childrenLureGrid1.Find("Lure_Item" + ValueConstant._10000);
            // Selects the lure at ValueConstant._10000 by pressing its button's own select
            // handler, so the panel opens filled. That button must exist in World1, or Find
            // returns null and this call throws.
            initPanel.GetComponent<TackleBox_LureItem>().ButtonLureItemSelect();
            // Padding must come after all lures are placed, because the padding rules depend on
            // each grid's child count.
            SetLureEmptyObj();
            SetLureGrid();
			Labels["LureLine_Title_Text"].text = BF_Localization.Instance.GetTextWorldMap(string.Format("WorldMap_Map_{0}", ValueConstant._10000));
        }

        /// <summary>
        /// Clones a lure button into world grid number _name and names it "Lure_Item" + index.
        /// Every Find elsewhere in this class depends on that name.
        /// </summary>
        void CreateLureObj(int _name, tbl_item _lureInfo)
        {
            GameObject item1 = CreateChild(RectTransforms["Lure_Grid_World" + _name].gameObject, m_lureItem);
            item1.SetActive(true);
            item1.name = string.Format("Lure_Item{0}", _lureInfo.index);

            // Unlock state comes from the player's stage progress for the lure's needLevel. It is
            // passed to Set_info and also decides the lock overlay below.
            bool stageUnlock = BF_DataManager.Instance.playerData.GetStageUnlock(_lureInfo.needLevel);
            item1.GetComponent<TackleBox_LureItem>().Set_info(_lureInfo.index, stageUnlock);
            item1.GetComponent<TackleBox_LureItem>().CallBackPrevItemClose();

            // Marks the equipped lure and stores it as the previous in-use button, so the next
            // equip can switch its marker off.
            if ( _lureInfo.index == _playerVm.GetUseLure())
            {
                item1.GetComponent<TackleBox_LureItem>().On_UseObj();
                m_prevLureUseItem = item1.GetComponent<TackleBox_LureItem>();
            }
            else
            {
                item1.GetComponent<TackleBox_LureItem>().Off_UseObj();
            }

            // Unlocked lures hide the lock overlay, locked ones show it.
            if (stageUnlock == true)
            {
                item1.GetComponent<TackleBox_LureItem>().Off_LockObj();
            }
            else
            {
                item1.GetComponent<TackleBox_LureItem>().On_LockObj();
            }
        }

        /// <summary>
        /// Same setup as CreateLureObj but on the existing button, so the lock and in-use markers
        /// follow the player's current state on every open.
        /// </summary>
        void SetLureItemObj(int _name, tbl_item _lureInfo)
        {
            Transform item1 =  RectTransforms["Lure_Grid_World" + _name].Find("Lure_Item" + _lureInfo.index);

            bool stageUnlock = BF_DataManager.Instance.playerData.GetStageUnlock(_lureInfo.needLevel);
            item1.GetComponent<TackleBox_LureItem>().Set_info(_lureInfo.index, stageUnlock);
            item1.GetComponent<TackleBox_LureItem>().CallBackPrevItemClose();

            if (_lureInfo.index == _playerVm.GetUseLure())
            {
                item1.GetComponent<TackleBox_LureItem>().On_UseObj();
                m_prevLureUseItem = item1.GetComponent<TackleBox_LureItem>();
            }
            else
            {
                item1.GetComponent<TackleBox_LureItem>().Off_UseObj();
            }

            if (stageUnlock == true)
            {
                item1.GetComponent<TackleBox_LureItem>().Off_LockObj();
            }
            else
            {
                item1.GetComponent<TackleBox_LureItem>().On_LockObj();
            }
        }

        /// <summary>
        /// Pads each lure grid with empty placeholders so its last row is filled to three. World 1
        /// adds one placeholder when childCount % 3 is 0 and two when it is 2. Worlds 2 to 4 add
        /// two when it is 1 and one when it is 2. Example: a world-2 grid with 10 children gives 10
        /// % 3 = 1, so two placeholders make 12.
        /// </summary>
        void SetLureEmptyObj()
        {
            int emptyItemCount = 1;
            // i runs 1 to 4, matching the grid names Lure_Grid_World1 to Lure_Grid_World4.
            for (int i = 1; i < 5; i++)
            {
                //월드1일때
                if(i == 1)
                {
                    // World 1 uses different remainders from the other worlds. Placeholders count
                    // as children, so once padded, a grid's remainder no longer matches a padding
                    // rule on later opens.
                    if (RectTransforms[string.Format("Lure_Grid_World{0}", i)].childCount % 3 == 0)
                    {
                        if(RectTransforms[string.Format("Lure_Grid_World{0}", i)].Find("Empty_Item" + emptyItemCount) != null)
                        {
                            var activeEmptyObj = RectTransforms[string.Format("Lure_Grid_World{0}", i)].Find("Empty_Item" + emptyItemCount);
                            activeEmptyObj.gameObject.SetActive(true);

                        }
                        else
                        {
                            GameObject emptyFirst = CreateChild(RectTransforms[string.Format("Lure_Grid_World{0}", i)].gameObject, m_emptyItem);
                            emptyFirst.SetActive(true);
                            emptyFirst.name = string.Format("Empty_Item{0}", emptyItemCount);
                            // The counter is shared by all four worlds and grows only when a
                            // placeholder is created. Names can repeat across grids, which is fine
                            // because Find only searches one grid's direct children.
                            ++emptyItemCount;
                        }
                    }
                    else if(RectTransforms[string.Format("Lure_Grid_World{0}", i)].childCount % 3 == 2)
                    {
                        // Two placeholders fill a row that has two free cells.
                        for (int j = 0; j < 2; j++)
                        {
                            if (RectTransforms[string.Format("Lure_Grid_World{0}", i)].Find("Empty_Item" + emptyItemCount) != null)
                            {
                                var activeEmptyObj = RectTransforms[string.Format("Lure_Grid_World{0}", i)].Find("Empty_Item" + emptyItemCount);
                                activeEmptyObj.gameObject.SetActive(true);

                            }
                            else
                            {
                                GameObject emptyFirst = CreateChild(RectTransforms[string.Format("Lure_Grid_World{0}", i)].gameObject, m_emptyItem);
                                emptyFirst.SetActive(true);
                                emptyFirst.name = string.Format("Empty_Item{0}", emptyItemCount);
                                ++emptyItemCount;
                            }
                        }
                        
                    }


                }
                else
                {
                    // For worlds 2 to 4, a remainder of 1 leaves two empty cells in the last row.
                    if (RectTransforms[string.Format("Lure_Grid_World{0}", i)].childCount % 3 == 1)
                    {
                        for (int j = 0; j < 2; j++)
                        {
                            if (RectTransforms[string.Format("Lure_Grid_World{0}", i)].Find("Empty_Item" + emptyItemCount) != null)
                            {
                                var activeEmptyObj = RectTransforms[string.Format("Lure_Grid_World{0}", i)].Find("Empty_Item" + emptyItemCount);
                                activeEmptyObj.gameObject.SetActive(true);

                            }
                            else
                            {
                                GameObject emptyFirst = CreateChild(RectTransforms[string.Format("Lure_Grid_World{0}", i)].gameObject, m_emptyItem);
                                emptyFirst.SetActive(true);
                                emptyFirst.name = string.Format("Empty_Item{0}", emptyItemCount);
                                ++emptyItemCount;
                            }
                        }

                    }
                    else if (RectTransforms[string.Format("Lure_Grid_World{0}", i)].childCount % 3 == 2)
                    {
                        // A remainder of 2 leaves one empty cell.
                        if (RectTransforms[string.Format("Lure_Grid_World{0}", i)].Find("Empty_Item" + emptyItemCount) != null)
                        {
                            var activeEmptyObj = RectTransforms[string.Format("Lure_Grid_World{0}", i)].Find("Empty_Item" + emptyItemCount);
                            activeEmptyObj.gameObject.SetActive(true);

                        }
                        else
                        {
                            GameObject emptyFirst = CreateChild(RectTransforms[string.Format("Lure_Grid_World{0}", i)].gameObject, m_emptyItem);
                            emptyFirst.SetActive(true);
                            emptyFirst.name = string.Format("Empty_Item{0}", emptyItemCount);
                            ++emptyItemCount;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Puts every world grid back at its starting anchored position and leaves only grid 0
        /// active. The world arrows rely on exactly one grid being active.
        /// </summary>
        void SetLureGrid()
        {
            for (int i = 0; i < m_lureWorldGrid.Length; i++)
            {
                m_lureWorldGrid[i].GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 271.333f, 0);
                // Compares the object references, so index 0 is the one kept visible.
                if (m_lureWorldGrid[i] == m_lureWorldGrid[0])
                {
                    m_lureWorldGrid[i].SetActive(true);
                }
                else
                {
                    m_lureWorldGrid[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// A negative span means no cooldown is pending and the flag is cleared. Otherwise the
        /// countdown is resumed. Example: an end time 10 minutes ahead sets the flag and starts
        /// RePurchaseLure, which begins at 00:10:00.
        /// </summary>
        void SetAdsLureCheck()
        {
            TimeSpan limitTime = m_rePurchaseTimeLure - BF_Time.GetNowDateTime();

            // The restarted coroutine clears the flag itself when the time runs out.
            if (limitTime.TotalMilliseconds < 0.0f)
            {
                m_isCheckRepuchaseLure = false;  
            }
            else
            {
                m_isCheckRepuchaseLure = true;
                StartCoroutine(RePurchaseLure());
                
            }
        }

        /// <summary>
        /// Line counterpart: it resumes RePurchaseLine when the stored line end time is still
        /// ahead.
        /// </summary>
        void SetAdsLineCheck()
        {
            TimeSpan limitTime = m_rePurchaseTimeLine - BF_Time.GetNowDateTime();
            if (limitTime.TotalMilliseconds < 0.0f)
            {
                m_isCheckRepuchaseLine = false;
            }
            else
            {
                m_isCheckRepuchaseLine = true;
                StartCoroutine(RePurchaseLine());
                
            }
        }

        #endregion

        #region Line 박스 열고닫기
        /// <summary>
        /// Shows the shared panel in line mode together with the thumbnail frame that
        /// LoadLinePopupInfo fills. It builds the line grid, records the Line URI and registers
        /// CloseLineBox for the back button.
        /// </summary>
        void OpenLineBox()
        {
            RectTransforms["TackleBox_LureLine"].gameObject.SetActive(true);
            RectTransforms["Lure_List"].gameObject.SetActive(false);
            RectTransforms["Line_List"].gameObject.SetActive(true);
            RectTransforms["Line_thumbnail"].gameObject.SetActive(true);
            RectTransforms["LureLine_Popup_Item_Frame"].gameObject.SetActive(true);
            SetLineList();
            UiNavigation.SetUriInCurrentGameUi(URI.Line.ToString());
            UiNavigation.Instance.RegisterBackEvent(CloseLineBox);
        }

        /// <summary>
        /// Hides the line widgets and free-line timer, unregisters the back event and reopens the
        /// top list. No model exists for lines, so nothing is despawned.
        /// </summary>
        void CloseLineBox()
        {
            RectTransforms["TackleBox_LureLine"].gameObject.SetActive(false);
            RectTransforms["Line_List"].gameObject.SetActive(false);
            RectTransforms["Line_thumbnail"].gameObject.SetActive(false);
            RectTransforms["Button_buy_Line_Gold"].gameObject.SetActive(false);
            RectTransforms["LureLine_Popup_Item_Frame"].gameObject.SetActive(false);
            RectTransforms["Button_buy_Line_Free"].gameObject.SetActive(false);
            RectTransforms["Line_Admob"].gameObject.SetActive(false);
            UiNavigation.Instance.UnregisterBackEvent(CloseLineBox);

            OpenTakcleList();
        }

        /// <summary>
        /// Same reuse-or-create pass as the lures, over the table items in 400–499, all in one
        /// grid. Buttons are named "Line_Item" + index, and the equipped line's button is marked
        /// and stored.
        /// </summary>
        void SetLineList()
        {
            Dictionary<int, tbl_item> initLineLst = BF_Table.Instance.GetTblItem();
            foreach (var item in initLineLst)
            {
                if (item.Key >= 400 && item.Key < 500)
                {
                    // Existing buttons are refreshed so the in-use marker follows the currently
                    // equipped line.
                    if (RectTransforms["Line_Grid"].Find("Line_Item" + item.Key) != null)
                    {
                        var trans = RectTransforms["Line_Grid"].Find("Line_Item" + item.Key);
                        trans.GetComponent<TackleBox_LineItem>().Set_info(item.Key);
                        trans.GetComponent<TackleBox_LineItem>().CallBackPrevItemClose();
                        if (item.Key == _playerVm.GetUseLine())
                        {
                            m_prevLineUseItem = trans.gameObject.GetComponent<TackleBox_LineItem>();
                            trans.GetComponent<TackleBox_LineItem>().On_UseObj();
                        }
                        else
                        {
                            trans.GetComponent<TackleBox_LineItem>().Off_UseObj();
                        }

                    
                    }
                    else
                    {
                        GameObject item1 = CreateChild(RectTransforms["Line_Grid"].gameObject, m_lineItem);

                        item1.SetActive(true);
                        item1.name = string.Format("Line_Item{0}", item.Key);

                        item1.GetComponent<TackleBox_LineItem>().Set_info(item.Key);
                        item1.GetComponent<TackleBox_LineItem>().CallBackPrevItemClose();
                        if (item.Key == _playerVm.GetUseLine())
                        {
                            m_prevLineUseItem = item1.gameObject.GetComponent<TackleBox_LineItem>();
                            item1.GetComponent<TackleBox_LineItem>().On_UseObj();
                        }
                        else
                        {
                            item1.GetComponent<TackleBox_LineItem>().Off_UseObj();
                        }
                        
                    }
                }
            }

            // Opens with the line at ValueConstant._400 selected, through its button's select
            // handler. That line must exist in the grid, or Find returns null and this call
            // throws.
            var initPanel = RectTransforms["Line_Grid"].Find("Line_Item" + ValueConstant._400);
            initPanel.GetComponent<TackleBox_LineItem>().ButtonLineItemSelect();
            SetLineEmptyObj();
			Labels["LureLine_Title_Text"].text = BF_Localization.Instance.GetTextCommon("Common_Ttitle_Line_L");
        }

        /// <summary>
        /// Pads the line grid to full rows of three: one placeholder when childCount % 3 is 0, two
        /// when it is 2, none when it is 1.
        /// </summary>
        void SetLineEmptyObj()
        {
            int emptyItemCount = 1;

            if (RectTransforms["Line_Grid"].childCount % 3 == 0)
            {
                if (RectTransforms["Line_Grid"].Find("Empty_Item" + emptyItemCount) != null)
                {
                    var activeEmptyObj = RectTransforms["Line_Grid"].Find("Empty_Item" + emptyItemCount);
                    activeEmptyObj.gameObject.SetActive(true);

                }
                else
                {
                    GameObject emptyFirst = CreateChild(RectTransforms["Line_Grid"].gameObject, m_emptyItem);
                    emptyFirst.SetActive(true);
                    emptyFirst.name = string.Format("Empty_Item{0}", emptyItemCount);
                    ++emptyItemCount;
                }
            }
            else if (RectTransforms["Line_Grid"].childCount % 3 == 2)
            {
                for (int j = 0; j < 2; j++)
                {
                    if (RectTransforms["Line_Grid"].Find("Empty_Item" + emptyItemCount) != null)
                    {
                        var activeEmptyObj = RectTransforms["Line_Grid"].Find("Empty_Item" + emptyItemCount);
                        activeEmptyObj.gameObject.SetActive(true);

                    }
                    else
                    {
                        GameObject emptyFirst = CreateChild(RectTransforms["Line_Grid"].gameObject, m_emptyItem);
                        emptyFirst.SetActive(true);
                        emptyFirst.name = string.Format("Empty_Item{0}", emptyItemCount);
                        ++emptyItemCount;
                    }
                }

            }
        }

        #endregion

        #region 낚시대, 릴 창 열고 닫기
        /// <summary>
        /// Turns the rod tab on and the reel tab off. Setting isOn raises a toggle's value-changed
        /// event only when the value actually changes, so opening on the tab that is already on
        /// raises nothing.
        /// </summary>
        void OpenRodBox()
        {
            RectTransforms["TackleBox_Rod_Reel"].gameObject.SetActive(true);
            // The rod toggle is set before the reel toggle is cleared, so the rod tab is on before
            // the reel tab's "off" event fires. The tap handlers ignore "off" events.
            m_tapLst[0].GetComponent<Toggle>().isOn = true;
            m_tapLst[1].GetComponent<Toggle>().isOn = false;
            UiNavigation.SetUriInCurrentGameUi(URI.Rod.ToString());
            UiNavigation.Instance.RegisterBackEvent(CloseRodReelBox);
        }

        /// <summary>
        /// Mirror of OpenRodBox with the reel tab on, for the Reel URI.
        /// </summary>
        void OpenReelBox()
        {
            RectTransforms["TackleBox_Rod_Reel"].gameObject.SetActive(true);
            m_tapLst[1].GetComponent<Toggle>().isOn = true;
            m_tapLst[0].GetComponent<Toggle>().isOn = false;
            UiNavigation.SetUriInCurrentGameUi(URI.Reel.ToString());
            UiNavigation.Instance.RegisterBackEvent(CloseRodReelBox);
        }

        /// <summary>
        /// Turns both tabs off, returns every rod and reel model to the pool with its tweens
        /// killed, unregisters the back event and reopens the list. OnEnable calls it too, so it
        /// must work when nothing is open.
        /// </summary>
        void CloseRodReelBox()
        {
            RectTransforms["TackleBox_Rod_Reel"].gameObject.SetActive(false);
            m_tapLst[0].GetComponent<Toggle>().isOn = false;
            m_tapLst[1].GetComponent<Toggle>().isOn = false;

            // The null checks cover calls before Awake has created the lists. Awake runs first in
            // the normal order, so the lists always exist by the first OnEnable.
            if (m_rodTransList != null)
            {
                for (int i = 0; i < m_rodTransList.Count; i++)
                {
                    BF_PoolManager.Instance.DeSpawnObject(m_rodTransList[i]);
                    m_rodTransList[i].transform.DOKill();
                }
                m_rodTransList.Clear();
            }

            if (m_reelTransList != null)
            {
                for (int i = 0; i < m_reelTransList.Count; i++)
                {
                    BF_PoolManager.Instance.DeSpawnObject(m_reelTransList[i]);
                    m_reelTransList[i].transform.DOKill();
                }
                m_reelTransList.Clear();
            }
            UiNavigation.Instance.UnregisterBackEvent(CloseRodReelBox);

            OpenTakcleList();
            
        }

        /// <summary>
        /// Rebuilds the rod view for the equipped rod: the old models are cleared, the equipped rod
        /// is spawned at the top, and the next rod (index + 1) is spawned below with its upgrade
        /// price. When no next rod exists, the slot shows placeholder text and a disabled buy
        /// button.
        /// </summary>
        void SetRodBox()
        {
            Dictionary<int, tbl_item> initRodLst = BF_Table.Instance.GetTblItem();
            // Before each old model goes back to the pool, its material's "_Color" alpha is set to
            // 1, so a model spawned again from the pool starts fully opaque.
            if (m_rodTransList.Count != 0)
            {
                for (int i = 0; i < m_rodTransList.Count; i++)
                {
                    Renderer fill = m_rodTransList[i].GetComponent<Renderer>(); // 내 메테리얼
                    Color cloneColor;
                    // Reading Renderer.material gives this renderer its own material instance, so
                    // the alpha change does not affect other objects that share the original
                    // material.
                    cloneColor = fill.material.GetColor("_Color");
                    cloneColor.a = 1.0f;
                    fill.material.SetColor("_Color", cloneColor);
                    BF_PoolManager.Instance.DeSpawnObject(m_rodTransList[i]);
                    m_rodTransList[i].transform.DOKill();
                }
                m_rodTransList.Clear();
            }


            // Looks up the equipped rod's table row by walking the whole table and stops at the
            // first match. If the equipped index has no row, no model is spawned and the labels
            // keep their old text.
            foreach (var item in initRodLst)
            {
                if (item.Key == _playerVm.GetUseRod())
                {


                    // Both rods share one pooled model and differ only in the texture loaded by
                    // index, which is assigned to that model's own material.
                    Texture rodT = Resources.Load<Texture>(string.Format("Texture/Object/RodReel/SYSAFEN_RodReel_{0}", item.Key));
                    Transform rodObj = BF_PoolManager.Instance.SpawnObject(1409);
                    rodObj.SetParent(m_rod3ModelAnchor);
                    rodObj.gameObject.GetComponent<MeshRenderer>().material.mainTexture = rodT;
                    rodObj.localPosition = new Vector3(0f, 0.12f, -0.063f);
                    rodObj.eulerAngles = new Vector3(-20f, 90f, 0f);
                    rodObj.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    m_rodTransList.Add(rodObj);
                    // The level shown is index − 100 + 1. Example: rod 103 shows "LEVEL 4" and its
                    // next rod, 104, shows "LEVEL 5".
                    Labels["RodEquip_Item_Level_Text"].text = "LEVEL " + (item.Key - 100 + 1).ToString();
                    Labels["RodEquip_Item_Name_Text"].text = BF_Localization.Instance.GetTextTblItem(string.Format("tbl_item_name_{0}", item.Key));
                    Labels["RodEquip_Item_ability_name_Text"].text = BF_Localization.Instance.GetTextCommon("Common_Title_ATK_L");
                    Labels["RodEquip_Item_ability_Text"].text = item.Value.attack.ToString();

                    // A next level exists only if index + 1 is in the table. This is the same row
                    // whose priceGold the Gold/Rod branch of the purchase check charges.
                    if (initRodLst.ContainsKey(item.Key + 1))
                    {
                        Texture rodT2 = Resources.Load<Texture>(string.Format("Texture/Object/RodReel/SYSAFEN_RodReel_{0}", item.Key + 1));
                        Transform rodObj2 = BF_PoolManager.Instance.SpawnObject(1409);
                        rodObj2.SetParent(m_rod3ModelAnchor);
                        rodObj2.gameObject.GetComponent<MeshRenderer>().material.mainTexture = rodT2;
                        rodObj2.localPosition = new Vector3(0f, -0.3f, -0.063f);
                        rodObj2.eulerAngles = new Vector3(-20f, 90f, 0f);
                        rodObj2.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                        m_rodTransList.Add(rodObj2);
                        // The preview rod moves between its spawn height and the target Y every
                        // 0.7 s, back and forth without end. Every despawn path calls DOKill so
                        // the tween does not outlive the model.
                        rodObj2.transform.DOLocalMoveY(-0.31f, 0.7f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
                        Labels["RodEquip_Item_Level_Text_Slot01"].text = "LEVEL " + (item.Key - 100 + 2).ToString();
                        Labels["RodEquip_Item_Name_Text_Slot01"].text = BF_Localization.Instance.GetTextTblItem(string.Format("tbl_item_name_{0}", item.Key + 1));
                        tbl_item nextRodTblItem = initRodLst[item.Key + 1];
                        Labels["RodEquip_Item_ability_name_Text_Slot01"].text = BF_Localization.Instance.GetTextCommon("Common_Title_ATK_L");
                        // Rich-text label showing the current attack in one color followed by "+"
                        // and the gain in another. Example: attack 10 and next attack 14 give "10
                        // +4".
                        Labels["RodEquip_Item_ability_Text_Slot01"].text = string.Format("<color=#{0}>{1}</color>{2}<color=#{3}>{4}</color>", "DA8827FF", item.Value.attack, " +", "E52D13FF", nextRodTblItem.attack - item.Value.attack); ;
                        Labels["RodEquip_Item_Add_ability_Text_Slot01"].text = "+" + (nextRodTblItem.attack - item.Value.attack).ToString();
                        RectTransforms["Rod_Upgrade_Button_Buy_Slot01"].GetComponent<Button>().interactable = true;
                        // The price shown is the next rod's priceGold, the same amount the upgrade
                        // will charge.
                        Labels["RodItem_Buy_price_Text_Slot01"].text = nextRodTblItem.priceGold.ToString();
                    }
                    else
                    {
                        // Last rod in the table: the slot shows placeholder text and the buy
                        // button is disabled, so no upgrade to a missing row can be requested.
                        Labels["RodEquip_Item_Level_Text_Slot01"].text = "LEVEL --";
                        Labels["RodEquip_Item_Name_Text_Slot01"].text = "COMMING SOON";
                        Labels["RodEquip_Item_ability_name_Text_Slot01"].text = BF_Localization.Instance.GetTextCommon("Common_Title_ATK_L");
                        Labels["RodEquip_Item_ability_Text_Slot01"].text = "---";
                        Labels["RodEquip_Item_Add_ability_Text_Slot01"].text = "---";
                        RectTransforms["Rod_Upgrade_Button_Buy_Slot01"].GetComponent<Button>().interactable = false;
                        Labels["RodItem_Buy_price_Text_Slot01"].text = "------";
                    }
                    // Stops after the equipped rod, so only one pair of models is spawned.
                    break;
                }
            }

        }

        /// <summary>
        /// Reel counterpart of SetRodBox, using a different pooled model, its own anchor and
        /// layout, and dexterity instead of attack. It clears the old models without the alpha
        /// reset the rods get.
        /// </summary>
        void SetReelBox()
        {
            Dictionary<int, tbl_item> initRodLst = BF_Table.Instance.GetTblItem();
            if (m_reelTransList.Count != 0)
            {
                for (int i = 0; i < m_reelTransList.Count; i++)
                {
                    BF_PoolManager.Instance.DeSpawnObject(m_reelTransList[i]);
                    m_reelTransList[i].transform.DOKill();
                }
                m_reelTransList.Clear();
            }
            foreach (var item in initRodLst)
            {
                if (item.Key == _playerVm.GetUseReel())
                {
                    // The texture name subtracts 100 from the reel index. Example: reel 203 uses
                    // the texture named for 103, so each reel shares the texture of the matching
                    // rod level.
                    Texture reelT = Resources.Load(string.Format("Texture/Object/RodReel/SYSAFEN_RodReel_{0}", item.Key - 100)) as Texture;
                    Transform reelObj = BF_PoolManager.Instance.SpawnObject(1410);
                    reelObj.SetParent(m_reel3ModelAnchor);
                    reelObj.gameObject.GetComponent<MeshRenderer>().material.mainTexture = reelT;
                    reelObj.localPosition = new Vector3(0.035f, 0.14f, -0.079f);
                    reelObj.eulerAngles = new Vector3(-170f, -50f, -10f);
                    reelObj.localScale = new Vector3(1.4f, 1.4f, 1.4f);
                    m_reelTransList.Add(reelObj);
                    // The level shown is index − 200 + 1. Example: reel 203 shows "LEVEL 4" and
                    // its next reel shows "LEVEL 5".
                    Labels["ReelEquip_Item_Level_Text"].text = "LEVEL " + (item.Key - 200 + 1).ToString();
                    Labels["ReelEquip_Item_Name_Text"].text = BF_Localization.Instance.GetTextTblItem(string.Format("tbl_item_name_{0}", item.Key));
                    Labels["ReelEquip_Item_ability_name_Text"].text = BF_Localization.Instance.GetTextCommon("Common_Title_RollingReelSpeed_M");
                    // Dexterity values are rounded to two decimals by BF_Util for display, here
                    // and in the upgrade slot.
                    Labels["ReelEquip_Item_ability_Text"].text = BF_Util.GetSRoundedTotheSecondDecimal(item.Value.dexterity);

                    if (initRodLst.ContainsKey(item.Key + 1))
                    {
                        Texture reelT2 = Resources.Load(string.Format("Texture/Object/RodReel/SYSAFEN_RodReel_{0}", item.Key + 1 - 100)) as Texture;
                        Transform reelObj2 = BF_PoolManager.Instance.SpawnObject(1410);
                        reelObj2.SetParent(m_reel3ModelAnchor);
                        reelObj2.gameObject.GetComponent<MeshRenderer>().material.mainTexture = reelT2;
                        reelObj2.localPosition = new Vector3(0.03f, -0.27f, -0.079f);
                        reelObj2.eulerAngles = new Vector3(-170f, -50f, -10f);
                        reelObj2.localScale = new Vector3(1.6f, 1.6f, 1.6f);
                        m_reelTransList.Add(reelObj2);
                        // The same endless yoyo as the preview rod, with its own target height. It
                        // is killed whenever the reel models are despawned.
                        reelObj2.transform.DOLocalMoveY(-0.28f, 0.7f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
                        Labels["ReelEquip_Item_Level_Text_Slot01"].text = "LEVEL " + (item.Key - 200 + 2).ToString();
                        Labels["ReelEquip_Item_Name_Text_Slot01"].text = BF_Localization.Instance.GetTextTblItem(string.Format("tbl_item_name_{0}", item.Key + 1));
                        tbl_item nextReelTblItem = initRodLst[item.Key + 1];
                        Labels["ReelEquip_Item_ability_name_Text_Slot01"].text = BF_Localization.Instance.GetTextCommon("Common_Title_RollingReelSpeed_M");
                        // Shows the current dexterity and the gain from the next reel, both
                        // rounded. Example: 1.2 and 1.45 show "1.2 +0.25", using the same colors
                        // as the rod slot.
                        Labels["ReelEquip_Item_ability_Text_Slot01"].text = string.Format("<color=#{0}>{1}</color>{2}<color=#{3}>{4}</color>", "DA8827FF", BF_Util.GetSRoundedTotheSecondDecimal(item.Value.dexterity), " +", "E52D13FF", BF_Util.GetSRoundedTotheSecondDecimal((nextReelTblItem.dexterity - item.Value.dexterity)));
                        Labels["ReelEquip_Item_Add_ability_Text_Slot01"].text = "+" + BF_Util.GetSRoundedTotheSecondDecimal(nextReelTblItem.dexterity - item.Value.dexterity);
                        RectTransforms["Reel_Upgrade_Button_Buy_Slot01"].GetComponent<Button>().interactable = true;
                        Labels["ReelItem_Buy_price_Text_Slot01"].text = nextReelTblItem.priceGold.ToString();
                    }
                    else
                    {
                        Labels["ReelEquip_Item_Level_Text_Slot01"].text = "LEVEL --";
                        Labels["ReelEquip_Item_Name_Text_Slot01"].text = "COMMING SOON";
                        Labels["ReelEquip_Item_ability_name_Text_Slot01"].text = BF_Localization.Instance.GetTextCommon("Common_Title_RollingReelSpeed_M");
                        Labels["ReelEquip_Item_ability_Text_Slot01"].text = "---";
                        Labels["ReelEquip_Item_Add_ability_Text_Slot01"].text = "---";
                        RectTransforms["Reel_Upgrade_Button_Buy_Slot01"].GetComponent<Button>().interactable = false;
                        Labels["ReelItem_Buy_price_Text_Slot01"].text = "------";
                    }
                    break;
                }
            }
        }

        #endregion

        #region Capsule 창 닫기

        /// <summary>
        /// Builds or refreshes the capsule grid, then draws the three worn-capsule slots. It
        /// records the Capsule URI and registers CloseCapsuleBox for the back button.
        /// </summary>
        void OpenCapsuleBox()
        {
            RectTransforms["TackleBox_Capsule"].gameObject.SetActive(true);
            SetCapsuleList();
            SetCurrentEqipmentCapsule();
            UiNavigation.SetUriInCurrentGameUi(URI.Capsule.ToString());
            UiNavigation.Instance.RegisterBackEvent(CloseCapsuleBox);
        }

        /// <summary>
        /// Hides the box and both capsule buy buttons, unregisters the back event and reopens the
        /// top list. Capsules have no models to despawn.
        /// </summary>
        void CloseCapsuleBox()
        {
            RectTransforms["TackleBox_Capsule"].gameObject.SetActive(false);

            RectTransforms["Button_buy_Capsule_Dia"].gameObject.SetActive(false);
            RectTransforms["Button_buy_Capsule_Gold"].gameObject.SetActive(false);
            UiNavigation.Instance.UnregisterBackEvent(CloseCapsuleBox);
            OpenTakcleList();
        }

        /// <summary>
        /// Draws the worn attack, speed and experience slots. Each kind shows its icon, the "X"
        /// image and the owned count only when the worn index has a record and that record is
        /// marked worn; otherwise it shows the "none" icon.
        /// </summary>
        void SetCurrentEqipmentCapsule()
        {
            // A null record covers both "nothing worn" and "worn index not owned". Both fall to
            // the else branch with the none icon.
            if (_playerVm.GetItemAttackCapsule(_playerVm.GetWearAttackCapsule()) != null)
            {
                // The record's worn flag is checked too, so a record that is present but not
                // marked worn still shows as empty.
                if (_playerVm.GetItemAttackCapsule(_playerVm.GetWearAttackCapsule()).isItemWear == true)
                {
                    RectTransforms["ATK_Capsule_Item_icon"].gameObject.SetActive(true);
                    RectTransforms["ATK_Capsule_Item_none_icon"].gameObject.SetActive(false);

                    RectTransforms["ATK_Capsule_Item_counter_Text"].gameObject.SetActive(true);
                    RectTransforms["ATK_Capsule_Item_X_image"].gameObject.SetActive(true);

                    Sprites["ATK_Capsule_Item_icon"].sprite = LORNEREX.ResourcesHelper.LoadThumbnailCapsule(_playerVm.GetWearAttackCapsule());
                    Labels["ATK_Capsule_Item_counter_Text"].text = _playerVm.GetItemAttackCapsule(_playerVm.GetWearAttackCapsule()).itemCount.ToString();
                }
                else
                {
                    RectTransforms["ATK_Capsule_Item_icon"].gameObject.SetActive(false);
                    RectTransforms["ATK_Capsule_Item_none_icon"].gameObject.SetActive(true);

                    RectTransforms["ATK_Capsule_Item_counter_Text"].gameObject.SetActive(false);
                    RectTransforms["ATK_Capsule_Item_X_image"].gameObject.SetActive(false);
                }
            }
            else
            {
                RectTransforms["ATK_Capsule_Item_icon"].gameObject.SetActive(false);
                RectTransforms["ATK_Capsule_Item_none_icon"].gameObject.SetActive(true);

                RectTransforms["ATK_Capsule_Item_counter_Text"].gameObject.SetActive(false);
                RectTransforms["ATK_Capsule_Item_X_image"].gameObject.SetActive(false);
            }

            // Speed slot, the same three-way choice with the speed records and the SPD widgets.
            if (_playerVm.GetItemSpeedCapsule(_playerVm.GetWearSpeedCapsule()) != null)
            {
                if (_playerVm.GetItemSpeedCapsule(_playerVm.GetWearSpeedCapsule()).isItemWear == true)
                {
                    RectTransforms["SPD_Capsule_Item_icon"].gameObject.SetActive(true);
                    RectTransforms["SPD_Capsule_Item_none_icon"].gameObject.SetActive(false);

                    RectTransforms["SPD_Item_counter_Text"].gameObject.SetActive(true);
                    RectTransforms["SPD_Item_X_image"].gameObject.SetActive(true);

                    Sprites["SPD_Capsule_Item_icon"].sprite = LORNEREX.ResourcesHelper.LoadThumbnailCapsule(_playerVm.GetWearSpeedCapsule());
                    Labels["SPD_Item_counter_Text"].text = _playerVm.GetItemSpeedCapsule(_playerVm.GetWearSpeedCapsule()).itemCount.ToString();
                }
                else
                {
                    RectTransforms["SPD_Capsule_Item_icon"].gameObject.SetActive(false);
                    RectTransforms["SPD_Capsule_Item_none_icon"].gameObject.SetActive(true);

                    RectTransforms["SPD_Item_counter_Text"].gameObject.SetActive(false);
                    RectTransforms["SPD_Item_X_image"].gameObject.SetActive(false);
                }
            }
            else
            {
                RectTransforms["SPD_Capsule_Item_icon"].gameObject.SetActive(false);
                RectTransforms["SPD_Capsule_Item_none_icon"].gameObject.SetActive(true);

                RectTransforms["SPD_Item_counter_Text"].gameObject.SetActive(false);
                RectTransforms["SPD_Item_X_image"].gameObject.SetActive(false);
            }

            // Experience slot, using the XP widgets.
            if (_playerVm.GetItemExpCapsule(_playerVm.GetWearExpCapsule()) != null)
            {
                if (_playerVm.GetItemExpCapsule(_playerVm.GetWearExpCapsule()).isItemWear == true)
                {
                    RectTransforms["XP_XP_Item_icon"].gameObject.SetActive(true);
                    RectTransforms["XP_Capsule_Item_none_icon"].gameObject.SetActive(false);

                    RectTransforms["XP_Item_counter_Text"].gameObject.SetActive(true);
                    RectTransforms["XP_Item_X_image"].gameObject.SetActive(true);

                    Sprites["XP_XP_Item_icon"].sprite = LORNEREX.ResourcesHelper.LoadThumbnailCapsule(_playerVm.GetWearExpCapsule());
                    Labels["XP_Item_counter_Text"].text = _playerVm.GetItemExpCapsule(_playerVm.GetWearExpCapsule()).itemCount.ToString();
                }
                else
                {
                    RectTransforms["XP_XP_Item_icon"].gameObject.SetActive(false);
                    RectTransforms["XP_Capsule_Item_none_icon"].gameObject.SetActive(true);

                    RectTransforms["XP_Item_counter_Text"].gameObject.SetActive(false);
                    RectTransforms["XP_Item_X_image"].gameObject.SetActive(false);
                }
            }
            else
            {
                RectTransforms["XP_XP_Item_icon"].gameObject.SetActive(false);
                RectTransforms["XP_Capsule_Item_none_icon"].gameObject.SetActive(true);

                RectTransforms["XP_Item_counter_Text"].gameObject.SetActive(false);
                RectTransforms["XP_Item_X_image"].gameObject.SetActive(false);
            }

        }

        /// <summary>
        /// Walks every table item and keeps the three capsule ranges. Existing buttons (named
        /// "Capsule_Item" + index) are refreshed and their worn marker set; missing ones are
        /// created by CreateCapsuleObj.
        /// </summary>
        void SetCapsuleList()
        {
            Dictionary<int, tbl_item> initLureLst = BF_Table.Instance.GetTblItem();
            foreach (var item in initLureLst)
            {
                // Attack capsules, 500–599. On an existing button, the capsule at
                // ValueConstant._500 is also pressed as the default selection before its marker is
                // updated.
                if (item.Key >= 500 && item.Key < 600)
                {
                    if (RectTransforms["Capsule_Grid"].Find("Capsule_Item" + item.Key) != null)
                    {
                        var trans = RectTransforms["Capsule_Grid"].Find("Capsule_Item" + item.Key);
                        trans.GetComponent<TackleBox_CapsuleItem>().Set_info(item.Key);
                        trans.GetComponent<TackleBox_CapsuleItem>().CallBackPrevItemClose();

                        //default선택
                        if (item.Key == ValueConstant._500)
                        {
                            // Selecting through the button fills the capsule panel the first time
                            // the box opens, and again on each later open.
                            trans.GetComponent<TackleBox_CapsuleItem>().ButtonCapsuleItemSelect();
                        }

                        // The worn attack capsule's button is stored, so the next attack equip can
                        // switch its marker off.
                        if (item.Key == _playerVm.GetWearAttackCapsule())
                        {
                            trans.GetComponent<TackleBox_CapsuleItem>().On_UseObj();
                            m_prevAttackCapsuleUseItem = trans.GetComponent<TackleBox_CapsuleItem>();
                        }
                        else
                        {
                            trans.GetComponent<TackleBox_CapsuleItem>().Off_UseObj();
                        }

                    }
                    else
                    {
                        // No button yet: CreateCapsuleObj creates it, sets its marker from all
                        // three worn indices and stores it if worn.
                        CreateCapsuleObj(item.Key);
                    }
                }
                if (item.Key >= 600 && item.Key < 700)
                {
                    if (RectTransforms["Capsule_Grid"].Find("Capsule_Item" + item.Key) != null)
                    {
                        var trans = RectTransforms["Capsule_Grid"].Find("Capsule_Item" + item.Key);
                        trans.GetComponent<TackleBox_CapsuleItem>().Set_info(item.Key);
                        trans.GetComponent<TackleBox_CapsuleItem>().CallBackPrevItemClose();
                        if (item.Key == _playerVm.GetWearSpeedCapsule())
                        {
                            trans.GetComponent<TackleBox_CapsuleItem>().On_UseObj();
                            m_prevSpeedCapsuleUseItem = trans.GetComponent<TackleBox_CapsuleItem>();
                        }
                        else
                        {
                            trans.GetComponent<TackleBox_CapsuleItem>().Off_UseObj();
                        }
                    }
                    else
                    {
                        CreateCapsuleObj(item.Key);
                    }
                }
                if (item.Key >= 700 && item.Key < 800)
                {
                    if (RectTransforms["Capsule_Grid"].Find("Capsule_Item" + item.Key) != null)
                    {
                        var trans = RectTransforms["Capsule_Grid"].Find("Capsule_Item" + item.Key);
                        trans.GetComponent<TackleBox_CapsuleItem>().Set_info(item.Key);
                        trans.GetComponent<TackleBox_CapsuleItem>().CallBackPrevItemClose();
                        if (item.Key == _playerVm.GetWearExpCapsule())
                        {
                            trans.GetComponent<TackleBox_CapsuleItem>().On_UseObj();
                            m_prevExpCapsuleUseItem = trans.GetComponent<TackleBox_CapsuleItem>();
                        }
                        else
                        {
                            trans.GetComponent<TackleBox_CapsuleItem>().Off_UseObj();
                        }
                    }
                    else
                    {
                        CreateCapsuleObj(item.Key);
                    }
                }
            }
        }

        /// <summary>
        /// Clones a capsule button into the single capsule grid and names it with the index, so
        /// SetCapsuleList and the equip handlers can Find it later.
        /// </summary>
        void CreateCapsuleObj(int _key)
        {
            // All three capsule kinds share one grid. The index range, not the grid, tells them
            // apart.
            GameObject item1 = CreateChild(RectTransforms["Capsule_Grid"].gameObject, m_capsuleItem);
            
            item1.SetActive(true);
            item1.name = string.Format("Capsule_Item{0}", _key);

            item1.GetComponent<TackleBox_CapsuleItem>().Set_info(_key);
            item1.GetComponent<TackleBox_CapsuleItem>().CallBackPrevItemClose();
            //default선택
            if (_key == ValueConstant._500)
            {
                // Default selection for a new grid, the same capsule that SetCapsuleList selects
                // on reuse.
                item1.GetComponent<TackleBox_CapsuleItem>().ButtonCapsuleItemSelect();
            }

            // Compares with the three worn indices in the order attack, speed, experience. Only
            // the first match marks the button and stores it as that kind's in-use button.
            if (_key == _playerVm.GetWearAttackCapsule())
            {
                item1.GetComponent<TackleBox_CapsuleItem>().On_UseObj();
                m_prevAttackCapsuleUseItem = item1.GetComponent<TackleBox_CapsuleItem>();
            }
            else if (_key == _playerVm.GetWearSpeedCapsule())
            {
                item1.GetComponent<TackleBox_CapsuleItem>().On_UseObj();
                m_prevSpeedCapsuleUseItem = item1.GetComponent<TackleBox_CapsuleItem>();
            }
            else if (_key == _playerVm.GetWearExpCapsule())
            {
                item1.GetComponent<TackleBox_CapsuleItem>().On_UseObj();
                m_prevExpCapsuleUseItem = item1.GetComponent<TackleBox_CapsuleItem>();
            }

            else
            {
                item1.GetComponent<TackleBox_CapsuleItem>().Off_UseObj();
            }
        }
        #endregion

        /// <summary>
        /// Called after equips, upgrades and free rewards. It turns on the ad reservation flag in
        /// BF_CombineAds through its SetReservationAdMob method.
        /// </summary>
        void SetReservationAdmob()
        {
            BF_CombineAds.Instance.SetReservationAdMob(true);
        }
    }
}

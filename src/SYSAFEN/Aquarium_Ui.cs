/*
 * Runs the detail screen for one aquarium. On spawn it replaces the main fish shoal and main
 * camera with a pooled aquarium shoal, reads the selected aquarium from the view model and, if
 * that aquarium is open, fills the slot list with owned fish, empty slots and an optional buy-slot
 * entry. Picking a slot shows that fish's details and a pooled 3D model. Selling fish and buying
 * slots go through price popups whose callbacks change gold or diamonds, save local data and
 * rebuild the list. A fixed-step timer hides the menus once the slot list has stayed closed long
 * enough, and OnDespawned undoes the scene swap.
 */
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;
using DG.Tweening;
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace SYSAFEN
{
    public class Aquarium_Ui : IBaseUi
    {
        #region Ui

        public Transform selectFishParent;

        /// <summary>
        /// Pooled 3D model for the selected slot, spawned by SpwanFish3D and handed back to the
        /// pool by DespawnSelectFish.
        /// </summary>
        private Transform selectFishTrans;

        public ScrollRect scrollRect;

        public GameObject m_slotPrefeb;

        public GameObject content;

        public DOTweenAnimation slotAni;

        public GameObject slotInfo;

        public GameObject slotOpenInfo;

        public GameObject slotSelectInfo;

        [SerializeField]
        private Image _fishGradeMarkImg;

        [Serializable]
        private class FishMark
        {
            public Image img;
            public GameObject obj;
        }

        [SerializeField]
        private FishMark _fishType;

        [SerializeField]
        private FishMark _fishSize;
        #endregion

        #region Data
        /// <summary>
        /// Seconds of fixed-step time, summed in flowTime, before FixedUpdate hides the menus.
        /// </summary>
        private int SLOT_CLOSED_TIME = 10;

        /// <summary>
        /// Owned fish first, followed by placeholders that SetList appends: gold 0 for each empty
        /// slot and gold -1 for the buy-slot entry.
        /// </summary>
        private List<FishInfo> listItem;
        /// <summary>
        /// -1 means no slot is selected. UnselectFishSlot and DespawnSelectFish act only when it is
        /// above -1.
        /// </summary>
        [HideInInspector]
        public int selectSlotIndex;

        private AquaInfo aquaInfo;

        public FishInfo selectFish;

        [HideInInspector]
        public eAquariumSlotStatus aquariumSlotStatus;

        private eAquariumSellType aquariumSellType;
        private eAquariumLackCostType lackCostType;

        private MeshRenderer meshAquariumBg;

        /// <summary>
        /// Idle timer for the auto-hide in FixedUpdate. It is reset to 0 whenever the menus are
        /// hidden or the show-menu button is up.
        /// </summary>
        private float flowTime = 0f;
        private bool isShowMenu = false;

        private FishShoalAquariumController _fishShoalController;
        #endregion

        #region ViewModel
    
        private AquariumViewModel _aquariumVm;
        private PlayerViewModel _playerVm;
        #endregion

        private void Awake()
        {
            InitInternalRectTransforms();
            InitInternalButton();
            InitInternalLabel();
            InitInternalSprite();
            InitInternalTexture();
        }
    
        [UsedImplicitly]
        private void OnSpawned()
        {
            // Both view models are looked up again on every spawn, not cached across spawns.
            _playerVm = BF_App.Ioc.GetInstance<PlayerViewModel>();
            _aquariumVm = BF_App.Ioc.GetInstance<AquariumViewModel>();
        
            // The main shoal and main camera stay off while this screen is up, and OnDespawned
            // turns both back on.
            var controller = InGameSceneController.Ioc.GetInstance<FishShoalController>();
            controller.gameObject.SetActive(false);
            BF_Singleton_MonoBehaviour<BF_Camera>.Instance.mainCam.enabled = false;
        
            // This pooled aquarium shoal is fed the fish list in SetList and despawned in
            // OnDespawned.
            _fishShoalController = BF_Singleton<BF_PoolManager>.Instance.Spawn<FishShoalAquariumController>(BF_PoolManager.ePoolMgrCategory.FishShoal, "FishShoalAquarium");

            if (m_slotPrefeb.activeInHierarchy)
            {
                m_slotPrefeb.SetActive(false);
            }

            // Restart the idle timer with the menus shown. The transparency and show-menu buttons
            // only appear after the auto-hide.
            flowTime = 0;
            isShowMenu = true;
            Buttons["Button_Window_Transparency"].gameObject.SetActive(false);
            Buttons["Button_ShowMenu"].gameObject.SetActive(false);

            Sprites["SelectFishBackBlind"].gameObject.SetActive(false);

            content.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            // The index is cleared before closing the list, so the UnselectFishSlot call inside
            // the close path skips the row lookup and the despawn.
            selectSlotIndex = -1;
            SetAquariumSlotListStatus(eAquariumSlotStatus.Close);

            aquaInfo = _aquariumVm.SelectedAquaInfo;
            slotInfo.SetActive(aquaInfo.isOpen);
            // For a closed aquarium the title, count and slot list are not built, and listItem
            // keeps whatever it held before.
            if (!aquaInfo.isOpen)
            {
                return;
            }
            SetSlotTitleInfo();
            SetList();
        }

        private void ClearListChild()
        {
            foreach (Transform trans in content.transform)
            {
                // Keeps the template slot, which lives under content, and destroys every cloned
                // row.
                if (m_slotPrefeb != trans.gameObject)
                {
                    Destroy(trans.gameObject);
                }
            }
        }
    
        [UsedImplicitly]
        private void OnDespawned()
        {
            var controller = InGameSceneController.Ioc.GetInstance<FishShoalController>();
            controller.gameObject.SetActive(true);
            // This has an effect only while a slot is still selected, so a model left shown on
            // exit goes back to the pool.
            DespawnSelectFish();
            BF_Singleton<BF_PoolManager>.Instance.Despawn(BF_PoolManager.ePoolMgrCategory.FishShoal, _fishShoalController.transform);
            BF_Singleton_MonoBehaviour<BF_Camera>.Instance.mainCam.enabled = true;
        }

        /// <summary>
        /// Both state images are hidden first and then only the one matching the new state is
        /// shown. Closing also drops any selection and plays the slide-out animation.
        /// </summary>
        private void SetAquariumSlotListStatus(eAquariumSlotStatus _aquariumSlotStatus)
        {
            aquariumSlotStatus = _aquariumSlotStatus;

            Sprites["slot_opened_img"].gameObject.SetActive(false);
            Sprites["slot_closed_img"].gameObject.SetActive(false);
            if (aquariumSlotStatus == eAquariumSlotStatus.Close)
            {
                slotAni.DORestartById("SlideOut");
                Sprites["slot_closed_img"].gameObject.SetActive(true);
                UnselectFishSlot();
                slotOpenInfo.SetActive(false);
            }
            else if (aquariumSlotStatus == eAquariumSlotStatus.Open)
            {
                slotAni.DORestartById("SlideIn");
                Sprites["slot_opened_img"].gameObject.SetActive(true);
                slotOpenInfo.SetActive(true);
            }
        }

        private void SetSlotTitleInfo()
        {
            // The localization key is built from the aquarium index, so index 3 reads
            // "Aquarium_Name_3".
            Labels["Aqua_title_name_Text"].text = BF_Singleton<BF_Localization>.Instance.GetText("Aquarium_Name_" + aquaInfo.index, eTextCategory.Aquarium);
            SetSlotCount();
        }

        private void SetSlotCount()
        {
            int haveFishCount = _aquariumVm.GetAquariumFishCount(aquaInfo.index);
            int maxSlotCount = aquaInfo.nowSlotCount;
            // For example, 4 fish in an aquarium with 6 open slots shows "4/6".
            Labels["Aqua_fish_count_Text"].text = string.Format("{0}/{1}", haveFishCount, maxSlotCount);
        }

        /// <summary>
        /// Rebuilds every row. Take 3 fish, nowSlotCount 5 and room left to buy: rows slot0 to
        /// slot2 hold the fish, slot3 and slot4 are gold 0 placeholders, and slot5 is the gold -1
        /// buy entry, so 6 rows in all.
        /// </summary>
        private void SetList()
        {
            ClearListChild();

            listItem = _aquariumVm.GetFishListInAquarium(aquaInfo.index);

            // The shoal gets the list while it holds only real fish, before any placeholders are
            // appended.
            _fishShoalController.SetFishSchool(listItem);
        
            int slotCount = 0;
            for (int i = 0; i < listItem.Count; i++)
            {
                SetListObj(listItem[i], slotCount);
                slotCount++;
            }

            // j keeps the fish count taken before the loop starts adding, so the number of
            // placeholders is nowSlotCount minus that count. If the fish count is at or above
            // nowSlotCount, the loop does not run.
            for (int j = listItem.Count, index = 0; index < aquaInfo.nowSlotCount - j; index++)
            {
                FishInfo fishInfo = new FishInfo();
                fishInfo.gold = 0;
                listItem.Add(fishInfo);
                SetListObj(fishInfo, slotCount);
                slotCount++;
            }

            // The buy entry is added only while the view model reports that the aquarium can still
            // gain slots.
            if (!_aquariumVm.IsMaxAquariumSlotCount(aquaInfo))
            {
                FishInfo fishInfo = new FishInfo();
                fishInfo.gold = -1;
                listItem.Add(fishInfo);
                SetListObj(fishInfo, slotCount);
            }
        }

        private void SetListObj(FishInfo _fishInfo, int _slotIndex)
        {
            GameObject obj = CreateChild(content, m_slotPrefeb);
            obj.SetActive(true);
            // UnselectFishSlot finds the selected row again through this "slot" + index name.
            obj.gameObject.name = "slot" + _slotIndex;
            var slot = obj.GetComponent<AquariumSlot>();
            slot.Init(_fishInfo, _slotIndex);
        }
    
        private void FixedUpdate()
        {
            // The timer runs only while the list is closed, the menus are shown and the show-menu
            // button is hidden. While the list is open, flowTime is neither advanced nor reset.
            if (aquariumSlotStatus == eAquariumSlotStatus.Close)
            {
                if (isShowMenu && !Buttons["Button_ShowMenu"].gameObject.activeSelf)
                {
                    flowTime += Time.fixedDeltaTime;

                    // With a 0.02 s fixed step, the limit of 10 is reached after about 500 calls.
                    // The hide then sets isShowMenu to false, so the next call resets flowTime.
                    if (SLOT_CLOSED_TIME <= flowTime)
                    {
                        SetViewBaseMenu(false);
                        Buttons["Button_Window_Transparency"].gameObject.SetActive(true);
                    }
                }
                else
                {
                    flowTime = 0;
                }
            }
        }

        public void UnselectFishSlot()
        {
            // The row's mark is cleared and the model despawned before the index is reset, because
            // DespawnSelectFish does nothing once the index is -1.
            if (-1 < selectSlotIndex)
            {
                foreach (Transform trans in content.transform)
                {
                    if (trans.gameObject.name.Equals("slot" + selectSlotIndex))
                    {
                        trans.gameObject.GetComponent<AquariumSlot>().SetSelectMark(false);
                        break;
                    }
                }
                DespawnSelectFish();
            }
        
            selectSlotIndex = -1;
            slotSelectInfo.SetActive(false);
            slotOpenInfo.SetActive(true);
        }

        public void SelectFromSlot(FishInfo _fishInfo, int _slotIndex)
        {
            // Drops the previous selection first, so its mark is cleared and its model goes back
            // to the pool before a new one spawns.
            if (-1 < selectSlotIndex)
            {
                UnselectFishSlot();
            }

            selectSlotIndex = _slotIndex;
            slotSelectInfo.SetActive(true);

            _fishGradeMarkImg.sprite = Resources.Load<Sprite>(string.Format("Texture/UI/Item/Thumbnail/FishGrade/SYSAFEN_fish_Grade_{0}", _fishInfo.fishGrade));

            // A mark value of 0 or less hides that icon. A positive value picks the sprite by
            // number.
            if (_fishInfo.fishTypeMark > 0)
            {
                _fishType.obj.SetActive(true);
                _fishType.img.sprite = Resources.Load<Sprite>(string.Format("Texture/UI/Item/Thumbnail/FishMark/SYSAFEN_FishMark_index{0}", _fishInfo.fishTypeMark));
            }
            else
            {
                _fishType.obj.SetActive(false);
            }
            if (_fishInfo.fishSizeMark > 0)
            {
                _fishSize.obj.SetActive(true);
                _fishSize.img.sprite = Resources.Load<Sprite>(string.Format("Texture/UI/Item/Thumbnail/FishMark/SYSAFEN_FishMark_index{0}", _fishInfo.fishSizeMark));
            }
            else
            {
                _fishSize.obj.SetActive(false);
            }

            slotOpenInfo.SetActive(false);

            selectFish = _fishInfo;
            var stage = BF_Singleton<BF_Table>.Instance.GetTblStage(selectFish.stageIndex);
            Labels["FishGet_spot_detail_Text"].text = stage.GetName();
            Labels["FishGet_date_detail_Text"].text = selectFish.getTime.ToString("yyyy/MM/dd");
            var lure = BF_Singleton<BF_Table>.Instance.GetTblItem(selectFish.lureIndex);
            Sprites["FishGet_lure_icon"].sprite =
                Resources.Load<Sprite>(string.Format("Texture/UI/Item/Thumbnail/Lure/SYSAFEN_item_lure_thum{0}", selectFish.lureIndex));
            Labels["FishGet_lure_detail_Text"].text = lure.GetName();

            // The full-growth price adds the table's containValue share to the base gold and
            // truncates it. Gold 100 with containValue 0.5 shows 150.
            int gold = selectFish.gold + ((int)(selectFish.gold * BF_Singleton<BF_Table>.Instance.GetTblFishInfo(selectFish.index).containValue));
            Labels["Fish_Growth_Max_price_Text"].text = BF_Util.GetThousandCommaText(gold);

            SetFishInfo(selectFish);
            SpwanFish3D(selectFish.index);
        }

        private void SpwanFish3D(int _index)
        {
            Sprites["SelectFishBackBlind"].gameObject.SetActive(true);
            var fish = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_index);
            Transform trans = BF_Singleton<BF_PoolManager>.Instance.SpawnFish(fish.poolIndex, selectFishParent);
            // The parent is turned -90 degrees on Y each time a model is shown.
            selectFishParent.localRotation = Quaternion.Euler(0, -90, 0);

            trans.localScale = Vector3.one * fish.scaleAquaUI;
            var render = trans.GetComponentInChildren<Renderer>();
            var child = trans.GetComponent<SchoolChild>();
            // Turns off the model's SchoolChild component and plays the swim animation on its
            // FishController.
            child.enabled = false;
            trans.GetComponent<FishController>().PlayAnimation(FishAnim.Swim);

            selectFishTrans = trans;
        }

        private void DespawnSelectFish()
        {
            // The Transform reference is not cleared after despawn, so the index test is what
            // keeps a second call from despawning again.
            if (-1 < selectSlotIndex && selectFishTrans)
            {
                BF_Singleton<BF_PoolManager>.Instance.DespawnFish(selectFishTrans);
                Sprites["SelectFishBackBlind"].gameObject.SetActive(false);
            }
        }

        public void SetFishInfo(FishInfo _fishInfo)
        {
            if (_aquariumVm.IsMaxGrowthFish(_fishInfo))
            {
                Labels["Fish_Growth_time_Text"].text = "MAX";
            }
            else
            {
                // Hours are the whole hours left and Minutes is the TimeSpan component. A fish 26
                // hours from full growth shows "26h 0m".
                TimeSpan elapsedTime = _fishInfo.maxGlowTime - BF_Time.GetNowDateTime();
                Labels["Fish_Growth_time_Text"].text = string.Format("{0}h {1}m", (int)elapsedTime.TotalHours, elapsedTime.Minutes);
            }
            // The price and the gauge both come from the same growth rate, so the bar and the
            // current price move together.
            var gold = GetNowFishGold(_fishInfo);
            Labels["Fish_price_Text"].text = BF_Util.GetThousandCommaText(gold);
            Sprites["Fish_Growth_gauge"].fillAmount = GetFishGrowthRate(_fishInfo);
        }

        /// <summary>
        /// Scales the containValue bonus by growth and truncates. Gold 100, containValue 0.5 and a
        /// rate of 0.4 give 100 + 20 = 120.
        /// </summary>
        private int GetNowFishGold(FishInfo _fishInfo)
        {
            float fishGrowthRate = GetFishGrowthRate(_fishInfo);
            int gold = _fishInfo.gold + ((int)(_fishInfo.gold * (BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_fishInfo.index).containValue * fishGrowthRate)));
            return gold;
        }

        /// <summary>
        /// Divides whole seconds since the catch by whole seconds from the catch to full growth.
        /// For a 10 h span with 4 h gone this gives 0.4. Only the upper end is clamped to 1.
        /// </summary>
        public float GetFishGrowthRate(FishInfo _fishInfo)
        {
            TimeSpan maxFishElapsedTime = (_fishInfo.maxGlowTime - _fishInfo.getTime);
            int maxFishElaspedSec = (int)maxFishElapsedTime.TotalSeconds;

            TimeSpan fishElapsedTime = (BF_Time.GetNowDateTime() - _fishInfo.getTime);
            int fishElaspedSec = (int)fishElapsedTime.TotalSeconds;

            float fishElapsedRate = (float)fishElaspedSec / (float)maxFishElaspedSec;

            if (1 < fishElapsedRate)
            {
                fishElapsedRate = 1;
            }
            return fishElapsedRate;
        }

        /// <summary>
        /// The price row comes from slotBuyCount, the number of slots already bought. Type 2
        /// switches the popup to diamonds, and any other type keeps gold. CallBackCheckAddSlot is
        /// passed in as the popup's callback.
        /// </summary>
        public void AddSlot()
        {
            var aquariumInfo = BF_Singleton<BF_Table>.Instance.GetTblAquarium(aquaInfo.index);
            int type = aquariumInfo.slotCostType[aquaInfo.slotBuyCount];
            int cost = aquariumInfo.slotCost[aquaInfo.slotBuyCount];
            Debug.Log("slotCostType: " + type + " slotCost: " + cost);

            BF_Enum.ePriceType priceType = BF_Enum.ePriceType.Gold;
            if (type == 1)
            {
                // Gold 구매
            }
            else if(type == 2)
            {
                priceType = BF_Enum.ePriceType.Diamond;
                // 다이아몬드 구매
            }
            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNoticePrice(priceType,
                                                                                 cost,
                                                                                 BF_Singleton<BF_Localization>.Instance.GetText("Aquarium_Add_Slot", eTextCategory.Aquarium),
                                                                                 BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Aquarium_Add_Slot"),
                                                                                 CallBackCheckAddSlot);
        }

        private void CallBackCheckAddSlot()
        {
            var aquariumInfo = BF_Singleton<BF_Table>.Instance.GetTblAquarium(aquaInfo.index);
            // The same slotBuyCount entry is read again here. For a type other than 1 or 2,
            // haveCount stays 0 and lackCostType keeps its earlier value, so any positive cost
            // leads to the shortage popup.
            int type = aquariumInfo.slotCostType[aquaInfo.slotBuyCount];
            int cost = aquariumInfo.slotCost[aquaInfo.slotBuyCount];
            int haveCount = 0;
            Debug.Log("costType: " + type + " cost: " + cost);

            if (type == 1)
            {
                lackCostType = eAquariumLackCostType.Gold;
                haveCount = _playerVm.Gold.Value;
                // Gold 구매
            }
            else if (type == 2)
            {
                lackCostType = eAquariumLackCostType.Diamond;
                haveCount = _playerVm.Diamond.Value;
                // 다이아몬드 구매
            }
            if (haveCount < cost)
            {
                PopupLackCost();
            }
            else
            {
                SuccessAddSlot();
            }
        }

        /// <summary>
        /// Takes the payment, adds the slot through the view model, then raises slotBuyCount so the
        /// next purchase reads the next table entry. Saving comes before the list is rebuilt with
        /// the extra empty slot.
        /// </summary>
        private void SuccessAddSlot()
        {
            var aquariumInfo = BF_Singleton<BF_Table>.Instance.GetTblAquarium(aquaInfo.index);
            int type = aquariumInfo.slotCostType[aquaInfo.slotBuyCount];
            int cost = aquariumInfo.slotCost[aquaInfo.slotBuyCount];
            Debug.Log("slotCostType: " + type + " slotCost: " + cost);
            if (type == 1)
            {
                _playerVm.SubGold(cost);
                // Gold 구매
            }
            else if (type == 2)
            {
                _playerVm.SubDiamond(cost);
                // 다이아몬드 구매
            }

            _aquariumVm.AddAquariumSlot(aquaInfo);

            aquaInfo.slotBuyCount++;
            BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();

            SetSlotTitleInfo();
            SetList();
        }

        /// <summary>
        /// lackCostType, set in CallBackCheckAddSlot, picks the shortage message. Confirming opens
        /// the shop through CallBackPurchaseShop.
        /// </summary>
        private void PopupLackCost()
        {
            string noticeStr = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L");
            string contentStr = string.Empty;
            if (lackCostType == eAquariumLackCostType.Gold)
            {
                contentStr = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Gold_Insufficiency_Info");
            }
            else if (lackCostType == eAquariumLackCostType.Diamond)
            {
                contentStr = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Diamond_Insufficiency_Info");
            }

            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice2,
                                                                            noticeStr,
                                                                            contentStr,
                                                                            CallBackPurchaseShop);
        }

        /// <summary>
        /// Opens the shop on the gold or diamond tab to match the missing currency.
        /// </summary>
        private void CallBackPurchaseShop()
        {
            if (lackCostType == eAquariumLackCostType.Gold)
            {
                var ui = UiNavigation.PushGameUi<ShopViewController>(BF_Enum.eGameUi.Shop_Ui,
                                              ShopViewController.GOODS.GOLD.ToString());
                ui.Show();

            }
            else if (lackCostType == eAquariumLackCostType.Diamond)
            {
                var ui = UiNavigation.PushGameUi<ShopViewController>(BF_Enum.eGameUi.Shop_Ui,
                                              ShopViewController.GOODS.DIAMOND.ToString());
                ui.Show();
            }
        }

        private void PopupSellFish(eAquariumSellType _aquariumSellFishType)
        {
            // The sell type is stored for CallBackSellFish, which works out prices again when it
            // runs instead of reusing this total, so growth in between raises what is paid.
            aquariumSellType = _aquariumSellFishType;
            int price = 0;
            int fishCount = 0;
            switch (_aquariumSellFishType)
            {
                case eAquariumSellType.SelectFish:
                    fishCount = 1;
                    price = GetNowFishGold(selectFish);
                    break;
                // Sums the current price of every fish the view model reports as fully grown in
                // this aquarium.
                case eAquariumSellType.AllMaxFish:
                    var maxGrowthFishList = _aquariumVm.GetAquariumMaxGrowthFishList(aquaInfo.index);
                    fishCount = maxGrowthFishList.Count;
                    foreach (FishInfo fishInfo in maxGrowthFishList)
                    {
                        price += GetNowFishGold(fishInfo);
                    }
                    break;
                case eAquariumSellType.AllFish:
                    var currentFishList = _aquariumVm.GetFishListInAquarium(aquaInfo.index);
                    fishCount = currentFishList.Count;
                    foreach (FishInfo fishInfo in currentFishList)
                    {
                        price += GetNowFishGold(fishInfo);
                    }
                    break;
                default:
                    break;
            }

            // With nothing to sell, only a plain notice opens and no sell callback is attached.
            if (fishCount == 0)
            {
                Debug.Log("OnBtn _aquariumSellFishType: " + _aquariumSellFishType + " price: " + price + " fishCount: " + fishCount + " 물고기 없음");
                BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(
                    BF_Enum.ePopupType.Notice1,
                    BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L"),
                    BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Aquarium_Sell_NoFish"));
            }
            else
            {
                Debug.Log("OnBtn _aquariumSellFishType: " + _aquariumSellFishType + " price: " + price + " fishCount: " + fishCount);
                string contentsStr = string.Empty;
                if (_aquariumSellFishType == eAquariumSellType.SelectFish)
                {
                    contentsStr = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Aquarium_Sell_Select");
                }
                else
                {
                    // The bulk message is a format string that receives the fish count, for
                    // example 3 for three fish.
                    contentsStr = string.Format(BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Aquarium_Sell_All"), fishCount);
                }

                BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNoticePrice(
                    BF_Enum.ePriceType.Gold,
                    price,
                    BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Sell_L"),
                    contentsStr,
                    CallBackSellFish);
            }
        }

        private void CallBackSellFish()
        {
            int price = 0;
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Coin");
            // Each fish's price is added before that fish is removed through the view model, and
            // the gold is credited once, after the loop.
            switch (aquariumSellType)
            {
                case eAquariumSellType.SelectFish:
                    price = GetNowFishGold(selectFish);
                    _aquariumVm.RemoveHaveFish(selectFish);
                    break;
                case eAquariumSellType.AllMaxFish:
                    var maxGrowthFishList = _aquariumVm.GetAquariumMaxGrowthFishList(aquaInfo.index);
                    foreach (FishInfo fishInfo in maxGrowthFishList)
                    {
                        price += GetNowFishGold(fishInfo);
                        _aquariumVm.RemoveHaveFish(fishInfo);
                    }
                    break;
                case eAquariumSellType.AllFish:
                    var currentFishList = _aquariumVm.GetFishListInAquarium(aquaInfo.index);
                    foreach (FishInfo fishInfo in currentFishList)
                    {
                        price += GetNowFishGold(fishInfo);
                        _aquariumVm.RemoveHaveFish(fishInfo);
                    }
                    break;
                default:
                    break;
            }
        
            // After the gold is credited, the equipment guide and the red-mark update run. Data is
            // saved before the screen is refreshed.
            _playerVm.AddGold(price);
            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.TryEquipmentGuide();

            _aquariumVm.TryRemoveRedMarkNotificationIcon();

            BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();

            RefreshAllInfo();
            AdSystem.Reserve();

            PlatformService.Adbrix.AdbrixRetention("SELLaquarium");
        }

        public void RefreshAllInfo()
        {
            // Unselecting first returns the shown model to the pool and hides the detail panel
            // before the rows are rebuilt.
            UnselectFishSlot();
            RefreshListInfo();
        }

        public void RefreshListInfo()
        {
            SetSlotTitleInfo();
            SetList();
        }

        public void OnBtnSlotOpenClose()
        {
            // Toggles between open and closed. Any other state is left as it is.
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");

            if (aquariumSlotStatus == eAquariumSlotStatus.Close)
            {
                SetAquariumSlotListStatus(eAquariumSlotStatus.Open);
            }
            else if (aquariumSlotStatus == eAquariumSlotStatus.Open)
            {
                SetAquariumSlotListStatus(eAquariumSlotStatus.Close);
            }
        }

        public void OnBtnSellFish()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
            Debug.Log("OnBtn SellFish");
            PopupSellFish(eAquariumSellType.SelectFish);
        }

        public void OnBtnMoveFish()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
            Debug.Log("OnBtn MoveFish");
            // Hands this screen to the move popup.
            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenAquariumMove(this);
        
        }

        public void OnBtnSellAllMaxFish()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
            Debug.Log("OnBtn SellAllMaxFish");
            PopupSellFish(eAquariumSellType.AllMaxFish);
        }

        public void OnBtnSellAllFish()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
            Debug.Log("OnBtn SellAllFish");
            PopupSellFish(eAquariumSellType.AllFish);
        }

        public void OnBtnWindowTransparency()
        {
            // While the show-menu button is active, FixedUpdate keeps the idle timer at 0.
            Buttons["Button_ShowMenu"].gameObject.SetActive(true);
            Buttons["Button_Window_Transparency"].gameObject.SetActive(false);
        }

        public void OnBtnShowMenu()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
            // Showing the menus again sets isShowMenu, and with the show-menu button hidden the
            // idle timer starts over.
            SetViewBaseMenu(true);
            Buttons["Button_ShowMenu"].gameObject.SetActive(false);
        }

        private void SetViewBaseMenu(bool _isView)
        {
            isShowMenu = _isView;
            // slotInfo is toggled only for an open aquarium, so a closed one keeps it hidden as
            // OnSpawned left it.
            if (aquaInfo.isOpen)
            {
                slotInfo.SetActive(_isView);
            }
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetVisible(_isView);
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetBottomGroupActive(_isView);
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetMenuGroupActive(_isView);
        }
    }
}

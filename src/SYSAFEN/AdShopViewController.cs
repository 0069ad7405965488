/*
 * Builds a reward-ad shop with one row per _adList entry, read from the ad shop table. Each slot's
 * remaining ad views and next recharge time are kept in the inventory view model under the slot
 * index. Show fills every row. For any slot below its maximum, it starts a coroutine that refills
 * views as cooldowns pass and redraws the countdown every tenth of a second. A button press plays
 * a rewarded video through AdSystem; its callback spends one view, schedules a recharge if the
 * slot was full, grants the table's reward and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using BaseFrame;

namespace SYSAFEN
{
    public class AdShopViewController : ViewController
    {
        [SerializeField] AdList[] _adList;

        /// <summary>
        /// Invoked from Hide so the owner can bring its own list back when this shop closes.
        /// </summary>
        public Action TackleBoxListObjActive;

        /// <summary>
        /// Ad shop table keyed from 1, so slot i reads entry i + 1.
        /// </summary>
        Dictionary<int, tbl_adShop> _tblAdshopDic;
        InventoryViewModel _invenVm = null;

        /// <summary>
        /// Slot of the ad being watched, kept because the ad callback receives no slot index.
        /// </summary>
        int _currentRewardIndex = 0;

        protected override void Awake()
        {
            base.Awake();
            _tblAdshopDic = BF_Singleton<BF_Table>.Instance.GetTblAdShop();
        }

        public override void Show()
        {
            base.Show();

            // The inventory view model is fetched on each Show before the rows are filled, since
            // InitAdList and the coroutines read counts and times from it.
            _invenVm = BF_App.Ioc.GetInstance<InventoryViewModel>();
            
            InitAdList();
        }

        public override void Hide()
        {
            base.Hide();
            TackleBoxListObjActive.CallSafe();
        }

        void InitAdList()
        {
            for (int i = 0; i < _adList.Length; i++)
            {
                // Slot i reads table key i + 1, so the table needs keys 1 through _adList.Length
                // or the lookup throws KeyNotFoundException.
                tbl_adShop item = _tblAdshopDic[i + 1];

                _adList[i].image.sprite = ResourcesHelper.LoadRewardThumbnailItem(item.itemType, item.itemIndex);

                // Gold and diamond rows use a shared title, capsule rows the item's localized
                // name; other item types keep whatever title text the row already had.
                switch (item.itemType)
                {
                    case (int)RewardItemType.Gold:
                        _adList[i].titleText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Gold_L") + " X " + item.itemAmounts;
                        break;

                    case (int)RewardItemType.Diamond:
                        _adList[i].titleText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Diamond_L") + " X " + item.itemAmounts;
                        break;

                    case (int)RewardItemType.AttackCapsule:
                        _adList[i].titleText.text = BF_Singleton<BF_Localization>.Instance.GetTextTblItem(string.Format("tbl_item_name_{0}", item.itemIndex)) + " X " + item.itemAmounts;
                        break;

                    case (int)RewardItemType.SpeedCapsule:
                        _adList[i].titleText.text = BF_Singleton<BF_Localization>.Instance.GetTextTblItem(string.Format("tbl_item_name_{0}", item.itemIndex)) + " X " + item.itemAmounts;
                        break;

                    case (int)RewardItemType.ExpCapsule:
                        _adList[i].titleText.text = BF_Singleton<BF_Localization>.Instance.GetTextTblItem(string.Format("tbl_item_name_{0}", item.itemIndex)) + " X " + item.itemAmounts;
                        break;
                }

                _adList[i].itemCntText.text = item.itemAmounts.ToString();

                // A slot with no views left cannot be pressed until a recharge enables the button
                // again.
                if (_invenVm.GetAdRewardCnt(i) <= 0)
                {
                    _adList[i].btn.interactable = false;
                }
                else
                {
                    _adList[i].btn.interactable = true;
                }

                SetAdRewardTimeAndCnt(item, i);
            }
        }

        void SetAdRewardTimeAndCnt(tbl_adShop tblShop, int index)
        {
            // A full slot shows its count and a dashed timer and needs no countdown; otherwise a
            // coroutine recharges and counts down. Each call on a non-full slot starts another
            // coroutine for that slot.
            if (tblShop.adViewMaxCnt <= _invenVm.GetAdRewardCnt(index))
            {
                _adList[index].rewardCntText.text = _invenVm.GetAdRewardCnt(index) + "/" + tblShop.adViewMaxCnt;
                _adList[index].timeText.text = "-- : -- : --";
            }
            else
            {
                IEnumerator _checkAdCor = coSaveRewardTimeCheck(index, tblShop);
                StartCoroutine(_checkAdCor);
            }
        }

        IEnumerator coSaveRewardTimeCheck(int index, tbl_adShop tblShop)
        {
            // Adds recharges that came due while the screen was closed. Example: cooldown 600 s,
            // saved time 1500 s ago, 1 of 5 views. Two full cooldowns fit, so the count becomes 3,
            // 300 s is left over, and the saved time becomes now plus 300 s. A saved time in the
            // future makes sec negative and adds nothing.
            DateTime saveAdTime = _invenVm.GetAdRewardTime(index);
            TimeSpan delta = BF_Time.GetNowDateTime(false) - saveAdTime;
            float sec = (float)delta.TotalSeconds;

            float coolTime = tblShop.adViewCoolTime;

            int chargeCnt = tblShop.adViewMaxCnt - _invenVm.GetAdRewardCnt(index);
            if (sec >= coolTime)
            {
                for (int i = 0; i < chargeCnt && sec >= coolTime; i++)
                {
                    sec -= coolTime;
                    _invenVm.SetAdRewardCnt(index, _invenVm.GetAdRewardCnt(index) + 1);
                }
                _adList[index].btn.interactable = true;

                _invenVm.SetAdRewardTime(index, BF_Time.GetNowDateTime(false).AddSeconds(sec));
            }

            // Redraws every 0.1 s until the slot is full; GetAdRewardTimeText adds a view whenever
            // the countdown runs out, which is what ends this loop.
            while (tblShop.adViewMaxCnt > _invenVm.GetAdRewardCnt(index))
            {
                _adList[index].timeText.text = GetAdRewardTimeText(index, coolTime, tblShop);
                _adList[index].rewardCntText.text = _invenVm.GetAdRewardCnt(index) + "/" + tblShop.adViewMaxCnt;

                yield return new WaitForSeconds(0.1f);
            }

            _adList[index].timeText.text = "-- : -- : --";
            _adList[index].rewardCntText.text = _invenVm.GetAdRewardCnt(index) + "/" + tblShop.adViewMaxCnt;

            _adList[index].btn.interactable = true;
        }

        /// <summary>
        /// The saved time is when the next view is due, so the countdown is that time minus now.
        /// Once it passes, the span is clamped to zero, a view is added if the slot is below its
        /// maximum, and the next one is scheduled a full cooldown from now. Only Hours, Minutes and
        /// Seconds are formatted, so a span of a day or more loses its days.
        /// </summary>
        string GetAdRewardTimeText(int index, float coolTime, tbl_adShop tblShop)
        {
            DateTime remaindTime = _invenVm.GetAdRewardTime(index);
            TimeSpan timeSpan = (remaindTime - BF_Time.GetNowDateTime(false));

            if (timeSpan.TotalMilliseconds < 0)
            {
                timeSpan = TimeSpan.Zero;

                if (_invenVm.GetAdRewardCnt(index) < tblShop.adViewMaxCnt)
                {
                    _invenVm.SetAdRewardCnt(index, _invenVm.GetAdRewardCnt(index) + 1);
                    _adList[index].btn.interactable = true;
                    _invenVm.SetAdRewardTime(index, BF_Time.GetNowDateTime(false).AddSeconds(tblShop.adViewCoolTime));
                }
            }

            return string.Format("{0:00}:{1:00}:{2:00}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
        }

        public void ButtonAdReward(int index)
        {
            // A click with no views left, or with no network connection, plays no ad; without a
            // network the check tells the player.
            if (_invenVm.GetAdRewardCnt(index) <= 0)
            {
                return;
            }

            if (!BF_Util.CheckConnectNetwork(true))
            {
                return;
            }

            // The slot is stored in a field for AdRewardedItem, whose parameters carry no slot.
            _currentRewardIndex = index;
            BF_Singleton_MonoBehaviour<AdSystem>.Instance.ShowRewardVideo(AdRewardedItem);
        }

        public void AdRewardedItem(string t, int temp)
        {
            // Spends one view of the stored slot. A full slot had no countdown running, so the
            // next recharge is scheduled one cooldown from now before the count drops; a slot
            // already recharging keeps its due time.
            tbl_adShop item = _tblAdshopDic[_currentRewardIndex + 1];

            if (item.adViewMaxCnt <= _invenVm.GetAdRewardCnt(_currentRewardIndex))
            {
                _invenVm.SetAdRewardTime(_currentRewardIndex, BF_Time.GetNowDateTime(false).AddSeconds(item.adViewCoolTime));
            }

            _invenVm.SetAdRewardCnt(_currentRewardIndex, _invenVm.GetAdRewardCnt(_currentRewardIndex) - 1);

            // At zero the button is disabled; SetAdRewardTimeAndCnt then starts the countdown
            // display, since the slot is now below its maximum.
            if (_invenVm.GetAdRewardCnt(_currentRewardIndex) <= 0)
            {
                _adList[_currentRewardIndex].btn.interactable = false;
            }

            SetAdRewardTimeAndCnt(item, _currentRewardIndex);

            Texture img = ResourcesHelper.LoadRewardThumbnailTexture(item.itemType, item.itemIndex, 0);

            RewardItemType type;

            // Converts the table's integer item type to RewardItemType and sends the matching
            // retention event; unknown types become None and send no event.
            switch (item.itemType)
            {
                case (int)RewardItemType.Gold:
                    type = RewardItemType.Gold;
                    PlatformService.Adbrix.AdbrixRetention("ADshop1");
                    break;

                case (int)RewardItemType.Diamond:
                    type = RewardItemType.Diamond;
                    PlatformService.Adbrix.AdbrixRetention("ADshop2");
                    break;

                case (int)RewardItemType.AttackCapsule:
                    type = RewardItemType.AttackCapsule;
                    PlatformService.Adbrix.AdbrixRetention("ADshop3");
                    break;

                case (int)RewardItemType.SpeedCapsule:
                    type = RewardItemType.SpeedCapsule;
                    PlatformService.Adbrix.AdbrixRetention("ADshop4");
                    break;

                case (int)RewardItemType.ExpCapsule:
                    type = RewardItemType.ExpCapsule;
                    PlatformService.Adbrix.AdbrixRetention("ADshop5");
                    break;
                default:
                    type = RewardItemType.None;
                    break;
            }

            // A single reward entry built from the table row is both shown in the reward popup and
            // added to the inventory; closing the popup runs the equipment guide.
            List<RewardItemDesc> list = new List<RewardItemDesc>()
            {
                new RewardItemDesc ()   {
                                            Index = item.itemIndex,
                                            Amount = item.itemAmounts,
                                            Texture = ResourcesHelper.LoadRewardThumbnailTexture(type, item.itemIndex, item.itemAmounts),
                                            Type = type
                                        }
            };

            string title = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Reward_M");
            string message = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Reward_Info");

            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenItemReward(
                BF_Enum.ePopupType.ItemReward1, title, message, list, () =>
                {
                    BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.TryEquipmentGuide();
                }, true);

            // The items are added right after the popup opens rather than when it closes, and
            // local data is saved at once.
            _invenVm.AddRewardItems(list, ItemLearningLocation.QuestReward);

            BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
        }

        /// <summary>
        /// Inspector-filled widgets for one ad slot; the array position is the slot index used with
        /// the inventory view model and, plus one, the table key.
        /// </summary>
        [System.Serializable]
        public class AdList
        {
            public Image image;
            public Text titleText;
            public Text timeText;
            public Text itemCntText;
            public Text rewardCntText;
            public Button btn;
        }
    }
}

using System;
using System.Collections.Generic;
using SYSAFEN;
using UnityEngine;

namespace BaseFrame
{
    /// <summary>
    /// Opens the game's popups on the popup layer of the UI canvas: notices, prices, purchases,
    /// rewards and upgrades through the plain Popup_Notice view, and the item slide (Popup_Slide),
    /// aquarium move list (Popup_AquariumMove), level-up (Popup_Levelup), management detail
    /// (Popup_Management) and input blocker (Popup_ScreenDontTouch). Each prefab is loaded from
    /// Resources by its name.
    /// </summary>
    public class BF_PopupManager : BF_Singleton_MonoBehaviour<BF_PopupManager>
    {
        public const string NOTICE_PREFAB = "Popup_Notice";
        public const string SLIDE_PREFAB = "Popup_Slide";
        public const string AQUARIUM_MOVE_PREFAB = "Popup_AquariumMove";
        public const string SCREEN_DONT_TOUCH_PREFAB = "Popup_ScreenDontTouch";
        public const string MANAGEMENT_PREFAB = "Popup_Management";
        public const string LEVEL_UP_PREFAB = "Popup_LevelUp";

        /// <summary>Most a count purchase (ItemCountBuy) offers at once.</summary>
        public const int MAX_BUY_COUNT = 99;

        private readonly List<Popup_Notice> m_notices = new List<Popup_Notice>();
        private Popup_Slide m_slide;
        private Popup_AquariumMove m_aquariumMove;
        private Popup_ScreenDontTouch m_screenDontTouch;
        private Popup_Management m_management;

        /// <summary>Notices open now, oldest first.</summary>
        public IList<Popup_Notice> OpenNotices { get { return m_notices.AsReadOnly(); } }

        /// <summary>The notice on top, or null.</summary>
        public Popup_Notice TopNotice { get { return m_notices.Count > 0 ? m_notices[m_notices.Count - 1] : null; } }

        #region Notices

        /// <summary>A one-button notice (ButtonType0/1, Temp …); its callers pass the message before the title.</summary>
        public WaitForTask Open(BF_Enum.ePopupType type, string message, string title, Action okAction = null)
        {
            return OpenNoticePopup(type, title, message, false, okAction, null, true).Closed;
        }

        /// <summary>Notice1: one OK button. Notice2 (and the other kinds): Yes / No.</summary>
        public WaitForTask OpenNotice(BF_Enum.ePopupType type, string title, string message, Action yesAction = null, Action noAction = null)
        {
            return OpenNoticePopup(type, title, message, IsTwoButtons(type), yesAction, noAction, true).Closed;
        }

        public WaitForTask OpenNotice(BF_Enum.ePopupType type, string title, string message, Action yesAction, bool blind)
        {
            return OpenNoticePopup(type, title, message, IsTwoButtons(type), yesAction, null, blind).Closed;
        }

        /// <summary>Asks to pay price in gold or diamonds; Yes runs yesAction (which spends).</summary>
        public WaitForTask OpenNoticePrice(BF_Enum.ePriceType priceType, int price, string title, string noticeMsg, Action yesAction, bool blind = true)
        {
            var popup = OpenNoticePopup(BF_Enum.ePopupType.Notice2, title, noticeMsg, true, yesAction, null, blind);
            popup.SetDetail(string.Format("{0} {1}", price, PriceName(priceType)));
            return popup.Closed;
        }

        /// <summary>
        /// Purchase (ItemBuy: Yes / No), purchase done (ItemBuyComplete, ItemCountBuyComplete:
        /// OK) or count purchase (ItemCountBuy: Yes hands the chosen count to callback).
        /// </summary>
        public WaitForTask OpenItemBuy(BF_Enum.ePopupType type, string title, string message, int itemIndex, Action yesAction = null, bool blind = true, Action<int> callback = null)
        {
            bool twoButtons = type == BF_Enum.ePopupType.ItemBuy || type == BF_Enum.ePopupType.ItemCountBuy;
            var popup = OpenNoticePopup(type, title, message, twoButtons, yesAction, null, blind);
            popup.SetDetail(BuyItemName(itemIndex));
            if (type == BF_Enum.ePopupType.ItemCountBuy)
                popup.SetCount(MAX_BUY_COUNT, callback);
            else if (callback != null)
                popup.SetCount(1, callback);
            return popup.Closed;
        }

        /// <summary>Upgrade of a rod or reel (ItemUpgrade: Yes / No; ItemUpgradeComplete: OK).</summary>
        public WaitForTask OpenItemUpgrade(BF_Enum.ePopupType type, string title, string message, int itemIndex, Action yesAction = null)
        {
            bool twoButtons = type == BF_Enum.ePopupType.ItemUpgrade;
            var popup = OpenNoticePopup(type, title, message, twoButtons, yesAction, null, true);
            popup.SetDetail(ItemName(itemIndex));
            return popup.Closed;
        }

        /// <summary>Lists the rewards; OK runs okAction (which grants them).</summary>
        public WaitForTask OpenItemReward(BF_Enum.ePopupType type, string title, string message, List<RewardItemDesc> rewards, Action okAction = null, bool blind = true)
        {
            var popup = OpenNoticePopup(type, title, message, false, okAction, null, blind);
            popup.SetDetail(RewardList(rewards));
            return popup.Closed;
        }

        /// <summary>Rewards as item ids and amounts (id -2 exp, -1 diamonds, 0 gold).</summary>
        public WaitForTask OpenItemReward(BF_Enum.ePopupType type, string title, string message, List<int> itemIds, List<int> amounts, Action okAction = null, bool blind = true)
        {
            var rewards = new List<RewardItemDesc>();
            for (int i = 0; i < itemIds.Count; i++)
            {
                int amount = amounts != null && i < amounts.Count ? amounts[i] : 1;
                rewards.Add(new RewardItemDesc(itemIds[i], amount, null, RewardTypeOf(itemIds[i])));
            }
            return OpenItemReward(type, title, message, rewards, okAction, blind);
        }

        /// <summary>Exp / gold earned (e.g. selling a fish); yield on it to wait for OK.</summary>
        public WaitForTask OpenExpReward(BF_Enum.ePopupType type, string title, string message, List<RewardItemDesc> rewards, Action okAction = null)
        {
            return OpenItemReward(type, title, message, rewards, okAction, true);
        }

        /// <summary>Buying an aquarium tank: Yes / No with the tank's name and its price (tbl_aquarium costType 1 gold, 2 diamonds).</summary>
        public WaitForTask OpenAquariumBuy(BF_Enum.ePopupType type, string title, string message, AquaInfo aquaInfo, Action yesAction, bool blind = true)
        {
            var popup = OpenNoticePopup(type, title, message, true, yesAction, null, blind);
            if (aquaInfo != null)
            {
                var tank = BF_Table.Instance.GetTblAquarium(aquaInfo.index);
                popup.SetDetail(string.Format("{0}\n{1} {2}", BF_Localization.Instance.GetText("Aquarium_Name_" + aquaInfo.index, eTextCategory.Aquarium),
                    BF_Util.GetThousandCommaText(tank.cost), PriceName(tank.costType == 1 ? BF_Enum.ePriceType.Gold : BF_Enum.ePriceType.Diamond)));
            }
            return popup.Closed;
        }

        /// <summary>Two buttons that each call back (e.g. check result / open the support page).</summary>
        public WaitForTask OpenTwoLinkBtn(BF_Enum.ePopupType type, string title, string message, Action firstAction, Action secondAction)
        {
            return OpenNoticePopup(type, title, message, true, firstAction, secondAction, true).Closed;
        }

        private static bool IsTwoButtons(BF_Enum.ePopupType type)
        {
            switch (type)
            {
                case BF_Enum.ePopupType.Notice1:
                case BF_Enum.ePopupType.ItemBuyComplete:
                case BF_Enum.ePopupType.ItemCountBuyComplete:
                case BF_Enum.ePopupType.ItemUpgradeComplete:
                case BF_Enum.ePopupType.ItemReward1:
                case BF_Enum.ePopupType.ItemReward2:
                case BF_Enum.ePopupType.ItemReward3:
                case BF_Enum.ePopupType.LevelUp:
                    return false;
                default:
                    return true;
            }
        }

        private Popup_Notice OpenNoticePopup(BF_Enum.ePopupType type, string title, string message, bool twoButtons, Action yes, Action no, bool blind)
        {
            var popup = Spawn<Popup_Notice>(NOTICE_PREFAB);
            m_notices.Add(popup);
            popup.Open(type, title, message, twoButtons, yes, no, blind);
            return popup;
        }

        internal void OnNoticeClosed(Popup_Notice popup)
        {
            m_notices.Remove(popup);
        }

        /// <summary>Closes every notice, without its callbacks, and the input blocker (before the app restarts).</summary>
        public void CloseAll()
        {
            foreach (var notice in m_notices.ToArray())
                notice.Close();
            ClosePopupScreenDontTouch();
        }

        private T Spawn<T>(string prefabName) where T : Component
        {
            GameObject prefab = Resources.Load<GameObject>(prefabName);
            GameObject go = Instantiate(prefab, transform, false);
            go.name = prefab.name;
            go.transform.SetAsLastSibling();
            return go.GetComponent<T>();
        }

        #endregion

        #region Texts

        private static string PriceName(BF_Enum.ePriceType priceType)
        {
            switch (priceType)
            {
                case BF_Enum.ePriceType.Gold: return BF_Localization.Instance.GetTextCommon("Common_Title_Gold_L");
                case BF_Enum.ePriceType.Diamond: return BF_Localization.Instance.GetTextCommon("Common_Title_Diamond_L");
                default: return priceType.ToString();
            }
        }

        private static RewardItemType RewardTypeOf(int itemId)
        {
            if (itemId == -2) return RewardItemType.Exp;
            if (itemId < 0) return RewardItemType.Diamond;
            if (itemId == 0) return RewardItemType.Gold;
            if (itemId < 100) return RewardItemType.Badge;
            if (itemId >= 800 && itemId <= 1700) return RewardItemType.Cap;
            return RewardItemType.Lure;
        }

        /// <summary>Name of an item id: badge 1–99, sponsor piece 800–1700, else the item table.</summary>
        private static string ItemName(int itemIndex)
        {
            if (itemIndex >= 1 && itemIndex < 100)
                return BF_Localization.Instance.GetTextTblBadge(string.Format("tbl_badge_name_{0}", itemIndex));
            if (itemIndex >= 800 && itemIndex <= 1700)
                return BF_Table.Instance.GetTblSponsor(itemIndex).name;
            return BF_Localization.Instance.GetTextTblItem(string.Format("tbl_item_name_{0}", itemIndex));
        }

        /// <summary>
        /// Name of what a purchase buys: the shop passes its tbl_shop key (gold packs 1–6, diamond
        /// packs 101–106), shown as the pack's amount; the other screens pass item or sponsor ids.
        /// </summary>
        private static string BuyItemName(int itemIndex)
        {
            var pack = itemIndex < 400 ? BF_Table.Instance.GetTblShop(itemIndex) : default(tbl_shop);
            if (!pack.hasValue)
                return ItemName(itemIndex);
            if (pack.amountGold > 0)
                return string.Format("{0} {1}", BF_Util.GetThousandCommaText(pack.amountGold + pack.amountGoldBonus), PriceName(BF_Enum.ePriceType.Gold));
            return string.Format("{0} {1}", BF_Util.GetThousandCommaText(pack.amountDiamond + pack.amountDiamondBonus), PriceName(BF_Enum.ePriceType.Diamond));
        }

        private static string RewardName(RewardItemDesc reward)
        {
            switch (reward.Type)
            {
                case RewardItemType.Gold: return BF_Localization.Instance.GetTextCommon("Common_Title_Gold_L");
                case RewardItemType.Diamond: return BF_Localization.Instance.GetTextCommon("Common_Title_Diamond_L");
                case RewardItemType.Exp: return "XP";
                case RewardItemType.AquariumSlot: return BF_Localization.Instance.GetText("Aquarium_Name_" + reward.Index, eTextCategory.Aquarium);
                case RewardItemType.None:
                case RewardItemType.Nothing: return string.Empty;
                default: return ItemName(reward.Index);
            }
        }

        /// <summary>One line per reward: "name xAmount".</summary>
        private static string RewardList(List<RewardItemDesc> rewards)
        {
            if (rewards == null)
                return string.Empty;
            var lines = new List<string>();
            foreach (var reward in rewards)
            {
                if (reward == null || reward.Type == RewardItemType.Nothing)
                    continue;
                lines.Add(string.Format("{0} x{1}", RewardName(reward), reward.Amount));
            }
            return string.Join("\n", lines.ToArray());
        }

        #endregion

        #region Other popups

        private Popup_Slide Slide
        {
            get
            {
                if (m_slide == null)
                    m_slide = Spawn<Popup_Slide>(SLIDE_PREFAB);
                m_slide.transform.SetAsLastSibling();
                return m_slide;
            }
        }

        /// <summary>Slides in the icon, name and effect of an item, sponsor piece, badge or buff.</summary>
        public void OpenSlideItemInfo(int itemIndex)
        {
            Slide.OpenSlideItemInfo(itemIndex);
        }

        public void OpenSlideRewardItemInfo(int itemIndex, RewardItemType rewardType)
        {
            Slide.OpenSlideRewardItemInfo(itemIndex, rewardType);
        }

        /// <summary>Slides in a text notice.</summary>
        public void OpenSlideNotice(string info)
        {
            Slide.OpenSlideNotice(info);
        }

        /// <summary>Lists the tanks a fish of the aquarium screen can move to.</summary>
        public void OpenAquariumMove(Aquarium_Ui aquariumUi)
        {
            if (m_aquariumMove == null)
                m_aquariumMove = Spawn<Popup_AquariumMove>(AQUARIUM_MOVE_PREFAB);
            m_aquariumMove.gameObject.SetActive(true);
            m_aquariumMove.transform.SetAsLastSibling();
            UiNavigation.Instance.RegisterBackEvent(m_aquariumMove.ProcessBackKey);
            m_aquariumMove.Open(aquariumUi);
        }

        /// <summary>Level-up popup (title, level), calling back when it closes.</summary>
        public Popup_Levelup OpenLevelUp(BF_Enum.ePopupType type, string title, int level, Action callback = null)
        {
            var popup = UiNavigation.PushContentPopup<Popup_Levelup>(LEVEL_UP_PREFAB);
            if (popup != null)
                popup.Init(title, level, callback);
            return popup;
        }

        /// <summary>Detail popup of the management screen (my info / sponsors); onClose runs when it closes.</summary>
        public void ManagementOpen(ePopupManagementType type, SponsorInfoCount counts, Action onClose)
        {
            if (m_management == null)
                m_management = Spawn<Popup_Management>(MANAGEMENT_PREFAB);
            m_management.transform.SetAsLastSibling();
            m_management.Open(type, counts, onClose);
        }

        /// <summary>Blocks all input (e.g. while a store purchase runs) until ClosePopupScreenDontTouch.</summary>
        public void OpenPopupScreenDontTouch()
        {
            if (m_screenDontTouch == null)
                m_screenDontTouch = Spawn<Popup_ScreenDontTouch>(SCREEN_DONT_TOUCH_PREFAB);
            m_screenDontTouch.gameObject.SetActive(true);
            m_screenDontTouch.transform.SetAsLastSibling();
            m_screenDontTouch.Open();
        }

        public void ClosePopupScreenDontTouch()
        {
            if (m_screenDontTouch == null || !m_screenDontTouch.gameObject.activeSelf)
                return;
            m_screenDontTouch.Close();
            m_screenDontTouch.gameObject.SetActive(false);
        }

        /// <summary>
        /// Once per save: when new tackle (lure, line or capsule) waits in the tackle box, offers
        /// to go there and equip it.
        /// </summary>
        public void TryEquipmentGuide()
        {
            var playerVm = BF_App.Ioc.GetInstance<PlayerViewModel>();
            if (playerVm.IsEquipmentGuide())
                return;
            var inventoryVm = BF_App.Ioc.GetInstance<InventoryViewModel>();
            bool hasNewTackle = inventoryVm.IsLureRedMarkNotificationIcon()
                || inventoryVm.IsLineRedMarkNotificationIcon()
                || inventoryVm.IsCapsuleRedMarkNotificationIcon();
            if (!hasNewTackle)
                return;

            playerVm.SetEquipmentGuide();
            OpenNotice(BF_Enum.ePopupType.Notice2,
                BF_Localization.Instance.GetTextCommon("Common_Notify_L"),
                BF_Localization.Instance.GetTextPopup("Popup_Guide_Equipment"),
                () => UiNavigation.Instance.ChangeGameUi(BF_Enum.eGameUi.TackleBox_Ui));
        }

        #endregion
    }
}

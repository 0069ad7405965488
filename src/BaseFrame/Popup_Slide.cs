/*
 * Drives a sliding popup that shows either a plain notice text or an item card with an icon, a
 * name and an effect line. Every Open method first hides both panel variants and requests the
 * "SlideIn" tween through CommonInit, then activates one panel and fills its labels. isAniplay
 * turns away item popups while a slide is in progress. CloseSlideAniComplete counts completions:
 * the first schedules "SlideOut" 1.5 seconds later, and the second clears the flag and the
 * counter. The item card's icon path, name source and effect text come either from the numeric
 * range of the index or from an explicit RewardItemType.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using SYSAFEN;


namespace BaseFrame
{
    public class Popup_Slide : IBaseUi
    {
        /// <summary>
        /// Tween component holding both slides, restarted by the ids "SlideIn" and "SlideOut", so
        /// the tween ids set on it must match these strings exactly.
        /// </summary>
        [SerializeField]
        private DOTweenAnimation m_slidePopupAni;

        /// <summary>
        /// Set when SlideIn is restarted and cleared only on the second completion call. While it
        /// is true, OpenSlideAniPlay does nothing and both item popups return without changing
        /// anything.
        /// </summary>
        private bool isAniplay = false;

        /// <summary>
        /// Counts completion calls within one in/out cycle. Only the values 1 and 2 are acted on,
        /// and 2 resets it to 0, so it never goes above 2.
        /// </summary>
        private int aniCnt = 0;

        /// <summary>
        /// Runs the base-class init helpers when the component wakes. The Open methods below then
        /// read RectTransforms, Labels and Textures by fixed string keys such as popup_type1 and
        /// Item_name_Text.
        /// </summary>
        private void Awake()
        {
            InitInternalButton();
            InitInternalLabel();
            InitInternalSprite();
            InitInternalTexture();
            InitInternalRectTransforms();
        }

        /// <summary>
        /// Adds nothing beyond the base cleanup; the slide flag and counter are not touched here.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// Shared first step of every Open method. Both panel variants are hidden so that only the
        /// one the caller enables afterwards is visible, and then the slide-in is requested.
        /// </summary>
        private void CommonInit()
        {
            RectTransforms["popup_type1"].gameObject.SetActive(false);
            RectTransforms["popup_type2"].gameObject.SetActive(false);

            // Runs after the hiding, so a popup reopened mid-slide still switches panels even
            // though the tween is not restarted.
            OpenSlideAniPlay();
        }
        /// <summary>
        /// Restarts SlideIn only when no slide is running. A call during a slide leaves the tween
        /// where it is, which keeps the completion counter in step with one in/out pair.
        /// </summary>
        private void OpenSlideAniPlay()
        {
            if (isAniplay == false)
            {
                isAniplay = true;
                m_slidePopupAni.DORestartById("SlideIn");
            }
        }


        /// <summary>
        /// Holds the popup in place for 1.5 seconds, then plays SlideOut from its beginning.
        /// </summary>
        private IEnumerator coEndPosAniplay()
        {
            yield return new WaitForSeconds(1.5f);
            m_slidePopupAni.DORestartById("SlideOut");
        }


        // 노티스 아이템 쿨타임 slide 종료시 호출
        public void CloseSlideAniComplete()
        {
            // The first call (aniCnt 0 to 1) starts the delayed slide-out. The second call (1 to
            // 2) ends the cycle. Because case 2 resets the counter, the next call counts as a
            // first call again.
            aniCnt += 1;
            switch (aniCnt)
            {
                case 1:
                    StartCoroutine(coEndPosAniplay());
                    break;
                case 2:
                    // Clearing the flag here is what lets OpenSlideAniPlay and the item popups run
                    // again.
                    isAniplay = false;
                    aniCnt = 0;
                    break;
            }
        }

        /// <summary>
        /// Unlike the item popups, this does not check isAniplay. During a slide it still swaps to
        /// the notice panel and sets the text, but the tween is not restarted.
        /// </summary>
        public void OpenSlideNotice(string _info)
        {
            CommonInit();
            RectTransforms["popup_type1"].gameObject.SetActive(true);
            Labels["Slide_popup_norice_Text"].text = _info;
        }

        /// <summary>
        /// Picks the data source by index range. 800 to 1700 uses the sponsor table, 1 to 99 the
        /// badge table, and -10 or below a special buff. Everything else goes to the item table,
        /// including 0, -9 to -1, 100 to 799 and anything above 1700. For example, 1200 takes the
        /// sponsor branch, 50 the badge branch and 300 the item branch.
        /// </summary>
        public void OpenSlideItemInfo(int _itemIndex)
        {
            // Returns before touching any panel, so a request made during a slide is dropped, not
            // queued.
            if (isAniplay == true)
                return;

            CommonInit();
            RectTransforms["popup_type2"].gameObject.SetActive(true);

            // Default icon when no branch assigns one. name and option stay null if no case
            // matches, and those nulls are written to the labels at the end.
            Texture tempTex = new Texture();
            string name = null;
            string option = null;

            if (_itemIndex >= 800 && _itemIndex <= 1700)
            {
                // Sponsor rows choose their thumbnail folder and their stat by row.type. A type
                // outside 8 to 16 keeps the default icon and a null effect line, though the name
                // is still set below.
                tbl_sponsor row = BF_Singleton<BF_Table>.Instance.GetTblSponsor(_itemIndex);
                if (row.type == 8)  // 모자
                {
                    tempTex = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _itemIndex)) as Texture;
                    // Rates are multiplied by 100 before the percent sign is appended, so a
                    // luckyRateUp of 0.05 shows as "+5%".
                    option = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_LuckyFishChance_M") + " +" + (row.luckyRateUp * 100f) + "%";
                }
                else if (row.type == 9) // 선글라스
                {
                    tempTex = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _itemIndex)) as Texture;
                    option = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_SpecialFishChance_M") + " +" + (row.specialRateUp * 100f) + "%";
                }
                else if (row.type == 10) // 상의
                {
                    tempTex = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _itemIndex)) as Texture;
                    // Attack is shown as the raw row value, with no percent sign.
                    option = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Attack_M") + " +" + row.attackIncrease;
                }
                else if (row.type == 11) // 상의 back
                {
                    tempTex = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _itemIndex)) as Texture;
                    // The XP label is a fixed string, not a localized text.
                    option = "XP" + " +" + (row.expUp * 100f) + "%";
                }
                else if (row.type == 12) // 팔
                {
                    tempTex = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _itemIndex)) as Texture;
                    // The length is converted to the unit in BB_GlobalData.curUnitLength and
                    // rounded with RoundToSecond. That same unit string is then appended after the
                    // number.
                    option = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Line_Length_M") + " +" + BF_Util.RoundToSecond(BF_Util.LenghCommonUnitConverter(row.rangeIncrease, BB_GlobalData.curUnitLength)) + BB_GlobalData.curUnitLength;
                }
                else if (row.type == 13) // 하의 front
                {
                    tempTex = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _itemIndex)) as Texture;
                    // Types 13 and 14 show the same localized label and goldIncrease field; only
                    // the thumbnail folder differs.
                    option = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_GoldGain_M") + " +" + (row.goldIncrease);
                }
                else if (row.type == 14) // 하의 back
                {
                    tempTex = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _itemIndex)) as Texture;
                    option = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_GoldGain_M") + " +" + (row.goldIncrease);
                }
                else if (row.type == 15) // 보트
                {
                    tempTex = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_Boat/SYSAFEN_sponsor_boat_thum{0}", _itemIndex)) as Texture;
                    // escapeRateDown is cast to float and scaled by 0.01 instead of 100, so a
                    // stored 500 shows as "+5%".
                    option = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_BlockFishEscape_M") + " +" + ((float)row.escapeRateDown * 0.01f) + "%";
                }
                else if (row.type == 16) // 몰유니폼
                {
                    tempTex = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_uniform/SYSAFEN_sponsor_uniform_thum{0}", _itemIndex)) as Texture;
                    // Uniforms carry no stat line. The empty string clears the label instead of
                    // leaving it null.
                    option = string.Empty;
                }

                // The name is read straight from the sponsor row rather than through localization,
                // and the row is fetched a second time for it.
                name = BF_Singleton<BF_Table>.Instance.GetTblSponsor(_itemIndex).name;
            }
            else if (_itemIndex >= 1 && _itemIndex < 100)//뱃지
            {
                // Badge names are localized by a key built from the index; for example, index 7
                // reads tbl_badge_name_7.
                tbl_badge row = BF_Singleton<BF_Table>.Instance.GetTblBadge(_itemIndex);
                tempTex = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Badge/SYSAFEN_mag_badge{0}_icon", _itemIndex)) as Texture;
                name = BF_Singleton<BF_Localization>.Instance.GetTextTblBadge(string.Format("tbl_badge_name_{0}", _itemIndex));
                // Each non-zero stat overwrites option in the order gold, attack, speed, reel
                // speed, line length. If a badge has several stats, only the last one in that
                // order is shown, and a badge with all zeros leaves option null.
                if (row.goldUp != 0)
                {
                    // goldUp and speedUp are scaled by 100 for the percent display; 0.1 shows as
                    // "10%".
                    option = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_GoldGain_M") + " + " + (row.goldUp * 100).ToString() + "%";
                }
                if (row.attackIncrease != 0)
                {
                    option = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_ATK_L") + " + " + (row.attackIncrease).ToString();
                }
                if (row.speedUp != 0)
                {
                    option = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_AttackSpeed_M") + " + " + (row.speedUp * 100).ToString() + "%";
                }
                if (row.chaDexIncrease != 0)
                {
                    // chaDexIncrease gets a percent sign but no scaling, so a stored 5 shows as
                    // "5%".
                    option = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_RollingReelSpeed_M") + " + " + (row.chaDexIncrease).ToString() + "%";
                }
                if (row.lineLength != 0)
                {
                    option = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Line_Length_M") + " + " + BF_Util.RoundToSecond(BF_Util.LenghCommonUnitConverter(row.lineLength, BB_GlobalData.curUnitLength)) + BB_GlobalData.curUnitLength;
                }
            }

            else if (_itemIndex <= -10) //버프
            {
                // Every index at or below -10 gets the special-buff title, but only -10, -11 and
                // -12 set an icon and an effect. For example, -13 shows the title with the default
                // icon and a null effect line.
                name = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_SpecialBuff_L");
                if (_itemIndex == -10)
                {
                    tempTex = Resources.Load<Texture2D>("Texture/UI/SpecialBuff/SYSAFEN_Ingame_SpecBuff_exp");
                    // The 10% in these buff lines is fixed text, not a value read from a table.
                    option = string.Format("{0} + 10%", "XP");
                }
                else if (_itemIndex == -11)
                {
                    tempTex = Resources.Load<Texture2D>("Texture/UI/SpecialBuff/SYSAFEN_Ingame_SpecBuff_coin");
                    option = string.Format("{0} + 10%", BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_GoldGain_L"));
                }
                else if (_itemIndex == -12)
                {
                    tempTex = Resources.Load<Texture2D>("Texture/UI/SpecialBuff/SYSAFEN_Ingame_SpecBuff_lucky");
                    option = string.Format("{0} + 10%", BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_LuckyFishChance_L"));
                }
            }

            else //아이템
            {
                // Rods and reels (types 1 and 2) only set an icon and leave option null.
                tbl_item row = BF_Singleton<BF_Table>.Instance.GetTblItem(_itemIndex);
                name = BF_Singleton<BF_Localization>.Instance.GetTextTblItem(string.Format("tbl_item_name_{0}", _itemIndex));
                if (row.type == 1) // rod
                {
                    tempTex = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Rod/SYSAFEN_item_rod_thum{0}", _itemIndex)) as Texture;
                }
                else if (row.type == 2) // reel
                {
                    tempTex = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Reel/SYSAFEN_item_reel_thum{0}", _itemIndex)) as Texture;
                }
                else if (row.type == 3) //lure
                {
                    tempTex = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Lure/SYSAFEN_item_lure_thum{0}", _itemIndex)) as Texture;
                    // Only the first fishFavor entry is used. It is scaled by 0.01 and passed into
                    // the localized format string for the lure size, so 150 becomes 1.5. A
                    // sizeType outside 1 to 4 leaves option null.
                    int[] tempFish = row.fishFavor;
                    switch (row.sizeType)
                    {
                        case 1:
                            option = string.Format(BF_Singleton<BF_Localization>.Instance.GetTextTblItem("tbl_item_Option_Lure_Small"), tempFish[0] * 0.01);
                            break;
                        case 2:
                            option = string.Format(BF_Singleton<BF_Localization>.Instance.GetTextTblItem("tbl_item_Option_Lure_Medium"), tempFish[0] * 0.01);
                            break;
                        case 3:
                            option = string.Format(BF_Singleton<BF_Localization>.Instance.GetTextTblItem("tbl_item_Option_Lure_Large"), tempFish[0] * 0.01);
                            break;
                        case 4:
                            option = string.Format(BF_Singleton<BF_Localization>.Instance.GetTextTblItem("tbl_item_Option_Lure_Boss"), tempFish[0] * 0.01);
                            break;
                    }
                }
                else if (row.type == 4) //line
                {
                    tempTex = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Line/SYSAFEN_item_Line_thum{0}", _itemIndex)) as Texture;
                    option = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Line_Length_M") + " +" + BF_Util.RoundToSecond(BF_Util.LenghCommonUnitConverter(row.range, BB_GlobalData.curUnitLength)) + BB_GlobalData.curUnitLength;
                }
                else if (row.type >= 5 && row.type <= 7) //capsule
                {
                    tempTex = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Capsule/SYSAFEN_item_capsule_thum{0}", _itemIndex)) as Texture;
                    switch (row.type)
                    {
                        case 5:
                            option = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_ATK_L") + " + " + (row.attackUp * 100f) + "%";
                            break;
                        case 6:
                            option = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_AttackSpeed_M") + " + " + (row.speedUp * 100f) + "%";
                            break;
                        case 7:
                            option = "XP" + " + " + (row.expUp * 100f) + "%";
                            break;
                    }
                }
            }
            // Every branch meets here. Icon, name and effect line are written together, including
            // any null left by an unmatched case.
            Textures["popup_item_icon"].texture = tempTex;
            Labels["Item_name_Text"].text = name;
            Labels["Item_effect_Text"].text = option;
        }

        /// <summary>
        /// Builds the same card as OpenSlideItemInfo, but the branch is chosen by the reward type
        /// rather than by index range. The index is used only for lookups and resource paths. The
        /// default type None shows the special buffs -10 to -12.
        /// </summary>
        public void OpenSlideRewardItemInfo(int itemIndex, RewardItemType rewardType = RewardItemType.None)
        {
            // Same gate as OpenSlideItemInfo: during a slide the request is dropped.
            if (isAniplay == true)
                return;

            CommonInit();
            RectTransforms["popup_type2"].gameObject.SetActive(true);

            Texture tempTex = new Texture();
            string name = null;
            string option = null;
            switch (rewardType)
            {
                // name is always the buff title here. Indices other than -10 to -12 get no icon
                // and no effect line.
                case RewardItemType.None://UI디자인으로 넣는 스페셜버프, 골드버프, 럭키버프
                    name = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_SpecialBuff_L");
                    if (itemIndex == -10)
                    {
                        tempTex = Resources.Load<Texture2D>("Texture/UI/SpecialBuff/SYSAFEN_Ingame_SpecBuff_exp");
                        option = string.Format("{0} + 10%", "XP");
                    }
                    else if (itemIndex == -11)
                    {
                        tempTex = Resources.Load<Texture2D>("Texture/UI/SpecialBuff/SYSAFEN_Ingame_SpecBuff_coin");
                        option = string.Format("{0} + 10%", BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_GoldGain_L"));
                    }
                    else if (itemIndex == -12)
                    {
                        tempTex = Resources.Load<Texture2D>("Texture/UI/SpecialBuff/SYSAFEN_Ingame_SpecBuff_lucky");
                        option = string.Format("{0} + 10%", BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_LuckyFishChance_L"));
                    }
                    break;
                case RewardItemType.Exp:
                case RewardItemType.Diamond:
                case RewardItemType.Gold:
                    // XP, diamond and gold rewards get only a thumbnail from ResourcesHelper; name
                    // and option stay null.
                    tempTex = ResourcesHelper.LoadRewardThumbnailTexture(rewardType, itemIndex, 0);
                    break;
                case RewardItemType.Rod: // rod
                    tempTex = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Rod/SYSAFEN_item_rod_thum{0}", itemIndex)) as Texture;
                    // Rod and reel rewards show a localized name and no effect line.
                    name = BF_Singleton<BF_Localization>.Instance.GetTextTblItem(string.Format("tbl_item_name_{0}", itemIndex));
                    break;
                case RewardItemType.Reel: // reel
                    tempTex = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Reel/SYSAFEN_item_reel_thum{0}", itemIndex)) as Texture;
                    name = BF_Singleton<BF_Localization>.Instance.GetTextTblItem(string.Format("tbl_item_name_{0}", itemIndex));
                    break;
                case RewardItemType.Lure: //lure
                    {
                        // Each table-backed case declares row inside its own braces, so the same
                        // variable name can be reused across cases.
                        tbl_item row = BF_Singleton<BF_Table>.Instance.GetTblItem(itemIndex);
                        tempTex = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Lure/SYSAFEN_item_lure_thum{0}", itemIndex)) as Texture;
                        name = BF_Singleton<BF_Localization>.Instance.GetTextTblItem(string.Format("tbl_item_name_{0}", itemIndex));
                        int[] tempFish = row.fishFavor;
                        switch (row.sizeType)
                        {
                            case 1:
                                // Same fishFavor[0] times 0.01 scaling as the index-based lure
                                // branch.
                                option = string.Format(BF_Singleton<BF_Localization>.Instance.GetTextTblItem("tbl_item_Option_Lure_Small"), tempFish[0] * 0.01);
                                break;
                            case 2:
                                option = string.Format(BF_Singleton<BF_Localization>.Instance.GetTextTblItem("tbl_item_Option_Lure_Medium"), tempFish[0] * 0.01);
                                break;
                            case 3:
                                option = string.Format(BF_Singleton<BF_Localization>.Instance.GetTextTblItem("tbl_item_Option_Lure_Large"), tempFish[0] * 0.01);
                                break;
                            case 4:
                                option = string.Format(BF_Singleton<BF_Localization>.Instance.GetTextTblItem("tbl_item_Option_Lure_Boss"), tempFish[0] * 0.01);
                                break;
                        }
                        break;
                    }
                case RewardItemType.Line: //line
                    {
                        tbl_item row = BF_Singleton<BF_Table>.Instance.GetTblItem(itemIndex);
                        tempTex = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Line/SYSAFEN_item_Line_thum{0}", itemIndex)) as Texture;
                        // Converted and rounded in the same way as the index-based line branch,
                        // with the current unit string appended.
                        option = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Line_Length_M") + " +" + BF_Util.RoundToSecond(BF_Util.LenghCommonUnitConverter(row.range, BB_GlobalData.curUnitLength)) + BB_GlobalData.curUnitLength;
                        name = BF_Singleton<BF_Localization>.Instance.GetTextTblItem(string.Format("tbl_item_name_{0}", itemIndex));
                        break;
                    }
                case RewardItemType.AttackCapsule: //capsule	att
                    {
                        tbl_item row = BF_Singleton<BF_Table>.Instance.GetTblItem(itemIndex);
                        tempTex = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Capsule/SYSAFEN_item_capsule_thum{0}", itemIndex)) as Texture;
                        // attackUp times 100 with a percent sign, matching capsule type 5 in
                        // OpenSlideItemInfo.
                        option = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_ATK_L") + " + " + (row.attackUp * 100f) + "%";
                        name = BF_Singleton<BF_Localization>.Instance.GetTextTblItem(string.Format("tbl_item_name_{0}", itemIndex));
                        break;
                    }
                case RewardItemType.SpeedCapsule://capsule spd
                    {
                        tbl_item row = BF_Singleton<BF_Table>.Instance.GetTblItem(itemIndex);
                        tempTex = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Capsule/SYSAFEN_item_capsule_thum{0}", itemIndex)) as Texture;
                        option = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_AttackSpeed_M") + " + " + (row.speedUp * 100f) + "%";
                        name = BF_Singleton<BF_Localization>.Instance.GetTextTblItem(string.Format("tbl_item_name_{0}", itemIndex));
                        break;
                    }
                case RewardItemType.ExpCapsule://capsule exp
                    {
                        tbl_item row = BF_Singleton<BF_Table>.Instance.GetTblItem(itemIndex);
                        tempTex = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Capsule/SYSAFEN_item_capsule_thum{0}", itemIndex)) as Texture;
                        name = BF_Singleton<BF_Localization>.Instance.GetTextTblItem(string.Format("tbl_item_name_{0}", itemIndex));
                        option = "XP" + " + " + (row.expUp * 100f) + "%";
                        break;
                    }
                case RewardItemType.Cap: //모자
                    {
                        // The sponsor reward cases mirror the type-by-type sponsor branch of
                        // OpenSlideItemInfo, with the name again read from the table row.
                        tbl_sponsor row = BF_Singleton<BF_Table>.Instance.GetTblSponsor(itemIndex);
                        tempTex = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", itemIndex)) as Texture;
                        option = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_LuckyFishChance_M") + " +" + (row.luckyRateUp * 100f) + "%";
                        name = BF_Singleton<BF_Table>.Instance.GetTblSponsor(itemIndex).name;
                        break;
                    }
                case RewardItemType.Sunglasses: // 선글라스
                    {
                        tbl_sponsor row = BF_Singleton<BF_Table>.Instance.GetTblSponsor(itemIndex);
                        tempTex = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", itemIndex)) as Texture;
                        option = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_SpecialFishChance_M") + " +" + (row.specialRateUp * 100f) + "%";
                        name = BF_Singleton<BF_Table>.Instance.GetTblSponsor(itemIndex).name;
                        break;
                    }
                case RewardItemType.TshirtFront: // 상의
                    {
                        tbl_sponsor row = BF_Singleton<BF_Table>.Instance.GetTblSponsor(itemIndex);
                        tempTex = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", itemIndex)) as Texture;
                        option = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Attack_M") + " +" + row.attackIncrease;
                        name = BF_Singleton<BF_Table>.Instance.GetTblSponsor(itemIndex).name;
                        break;
                    }
                case RewardItemType.TshirtBack: // 상의 back
                    {
                        tbl_sponsor row = BF_Singleton<BF_Table>.Instance.GetTblSponsor(itemIndex);
                        tempTex = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", itemIndex)) as Texture;
                        option = "XP" + " +" + (row.expUp * 100f) + "%";
                        name = BF_Singleton<BF_Table>.Instance.GetTblSponsor(itemIndex).name;
                        break;
                    }
                case RewardItemType.Arm: // 팔
                    {
                        tbl_sponsor row = BF_Singleton<BF_Table>.Instance.GetTblSponsor(itemIndex);
                        tempTex = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", itemIndex)) as Texture;
                        option = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Line_Length_M") + " +" + BF_Util.RoundToSecond(BF_Util.LenghCommonUnitConverter(row.rangeIncrease, BB_GlobalData.curUnitLength)) + BB_GlobalData.curUnitLength;
                        name = BF_Singleton<BF_Table>.Instance.GetTblSponsor(itemIndex).name;
                        break;
                    }
                case RewardItemType.PantsFront: // 하의 front
                    {
                        tbl_sponsor row = BF_Singleton<BF_Table>.Instance.GetTblSponsor(itemIndex);
                        tempTex = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", itemIndex)) as Texture;
                        option = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_GoldGain_M") + " +" + (row.goldIncrease);
                        name = BF_Singleton<BF_Table>.Instance.GetTblSponsor(itemIndex).name;
                        break;
                    }
                case RewardItemType.PantsBack: // 하의 back
                    {
                        tbl_sponsor row = BF_Singleton<BF_Table>.Instance.GetTblSponsor(itemIndex);
                        tempTex = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", itemIndex)) as Texture;
                        option = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_GoldGain_M") + " +" + (row.goldIncrease);
                        name = BF_Singleton<BF_Table>.Instance.GetTblSponsor(itemIndex).name;
                        break;
                    }
                case RewardItemType.Boat: // 보트
                    {
                        tbl_sponsor row = BF_Singleton<BF_Table>.Instance.GetTblSponsor(itemIndex);
                        tempTex = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_Boat/SYSAFEN_sponsor_boat_thum{0}", itemIndex)) as Texture;
                        // Same 0.01 scaling as before: a stored 500 shows as "+5%".
                        option = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_BlockFishEscape_M") + " +" + ((float)row.escapeRateDown * 0.01f) + "%";
                        name = BF_Singleton<BF_Table>.Instance.GetTblSponsor(itemIndex).name;
                        break;
                    }
                case RewardItemType.Uniform: // 몰유니폼
                    {
                        tbl_sponsor row = BF_Singleton<BF_Table>.Instance.GetTblSponsor(itemIndex);
                        tempTex = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_uniform/SYSAFEN_sponsor_uniform_thum{0}", itemIndex)) as Texture;
                        // The empty string clears the effect label for uniforms.
                        option = string.Empty;
                        name = BF_Singleton<BF_Table>.Instance.GetTblSponsor(itemIndex).name;
                        break;
                    }
                case RewardItemType.Badge: // 뱃지
                    {
                        tbl_badge row = BF_Singleton<BF_Table>.Instance.GetTblBadge(itemIndex);
                        name = BF_Singleton<BF_Localization>.Instance.GetTextTblBadge(string.Format("tbl_badge_name_{0}", itemIndex));
                        tempTex = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Badge/SYSAFEN_mag_badge{0}_icon", itemIndex)) as Texture;

                        // Same overwrite order as the index-based badge branch, so the last
                        // non-zero stat wins and all zeros leave option null.
                        if (row.goldUp != 0)
                        {
                            option = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_GoldGain_M") + " + " + (row.goldUp * 100).ToString() + "%";
                        }
                        if (row.attackIncrease != 0)
                        {
                            option = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_ATK_L") + " + " + (row.attackIncrease).ToString();
                        }
                        if (row.speedUp != 0)
                        {
                            option = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_AttackSpeed_M") + " + " + (row.speedUp * 100).ToString() + "%";
                        }
                        if (row.chaDexIncrease != 0)
                        {
                            option = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_RollingReelSpeed_M") + " + " + (row.chaDexIncrease).ToString() + "%";
                        }
                        if (row.lineLength != 0)
                        {
                            option = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Line_Length_M") + " + " + BF_Util.RoundToSecond(BF_Util.LenghCommonUnitConverter(row.lineLength, BB_GlobalData.curUnitLength)) + BB_GlobalData.curUnitLength;
                        }
                        break;
                    }
                case RewardItemType.AquariumSlot:
                    {
                        // The thumbnail comes from ResourcesHelper. The name comes from the
                        // Aquarium text category under a key such as Aquarium_Name_3 for index 3.
                        tempTex = ResourcesHelper.LoadRewardThumbnailTexture(rewardType, itemIndex, 0);
                        name = BF_Singleton<BF_Localization>.Instance.GetText("Aquarium_Name_" + itemIndex.ToString(), eTextCategory.Aquarium);
                        option = string.Empty;
                        break;
                    }
            }

            // A reward type with no case keeps the default icon and writes null to both labels.
            Textures["popup_item_icon"].texture = tempTex;
            Labels["Item_name_Text"].text = name;
            Labels["Item_effect_Text"].text = option;
        }
    }
}

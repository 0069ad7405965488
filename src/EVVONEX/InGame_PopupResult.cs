/*
 * Shows the end-of-round result popup. SetResult switches between the fail and success panels. On
 * success it reads the player's level and exp, grants random gold and exp, and half a second later
 * Update starts moving the exp bar one point per frame. SetResult, AddExp and SetExp share
 * originLevel, originExp and maxExp, so SetResult must fill these before the animation starts. The
 * retry and stop buttons stay hidden until all of getExp has been animated.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EVVONEX
{
    public class InGame_PopupResult : IBaseUi
    {

        public GameObject popupFail;

        public GameObject popupSuccess;

        bool isSuccess = false;

        bool bExpAni = false;

        /// <summary>
        /// Counts the points animated so far; Update stops the animation when this equals getExp.
        /// </summary>
        int aniExp = 0;

        int getExp = 0;

        int originLevel = 0;
        int originExp = 0;
        float maxExp = 0;

        // Init UI
        void Awake()
        {
            InitInternalButton();
            InitInternalLabel();
            InitInternalSprite();
        }

        public void Init()
        {
            gameObject.SetActive(false);
        }

        public void SetResult(bool _isSuccess)
        {
            gameObject.SetActive(true);

            bExpAni = false;

            isSuccess = _isSuccess;

            popupFail.SetActive(!_isSuccess);
            popupSuccess.SetActive(_isSuccess);

            if (_isSuccess)
            {
                SetActiveSuccessButton(false);

                // Level and exp are read before the reward is added below, so the bar moves from
                // the old values toward the new ones.
                originLevel = BF_DataManager.Instance.playerData.GetLevel();
                originExp = BF_DataManager.Instance.playerData.GetExp();
                // The bar counts the exp within the level against what the level needs; above
                // level 1 the stored exp is a running total, so the previous level's total is taken off.
                maxExp = BF_Singleton<BF_Table>.Instance.GetTblUser(originLevel).exp;
                if (originLevel > 1)
                    originExp -= BF_Singleton<BF_Table>.Instance.GetTblUser(originLevel - 1).exp_total;
                aniExp = 0;
                SetLevel();
                SetExp();

                // Gold
                int heroGetGold = Random.Range(1000, 2000);

                // Random.Range with int arguments excludes the upper bound, so the gold is 1000 to
                // 1999.
                BF_DataManager.Instance.playerData.AddGold(heroGetGold);

                Labels["Text_ResultGetGold"].text = string.Format("+{0} Gold", heroGetGold);


                // hero exp
                getExp = Random.Range(20, 40);

                // getExp is 20 to 39 and never 0, so the per-frame counter in Update does reach it
                // and the buttons come back.
                BF_DataManager.Instance.playerData.AddExp(getExp);

                // Update does nothing until StartExpAni sets the flag half a second later.
                Invoke("StartExpAni", 0.5f);
            }

            Labels["Text_ResultTitle"].text = _isSuccess ? "성공" : "실패";


        }

        void StartExpAni()
        {
            bExpAni = true;
        }

        void SetActiveSuccessButton(bool _isActive)
        {
            Buttons["Button_ResultRetry"].gameObject.SetActive(_isActive);
            Buttons["Button_ResultStopGame"].gameObject.SetActive(_isActive);
        }

        void Update()
        {
            if (bExpAni)
            {
                aniExp += 1;

                AddExp(1);

                // For example, with getExp 25 the bar grows over 25 frames, and then the buttons
                // appear.
                if (aniExp == getExp)
                {
                    bExpAni = false;
                    SetActiveSuccessButton(true);
                }
            }
        }

        void AddExp(int _add = 1)
        {
            originExp++;
            // Reaching maxExp raises the level and restarts the count at 0 against the next level's need.
            if (maxExp <= originExp)
            {
                originLevel++;
                SetLevel();
                // Only one point is added per call, so restarting at 0 loses no surplus.
                originExp = 0;
                maxExp = BF_Singleton<BF_Table>.Instance.GetTblUser(originLevel).exp;
            }

            SetExp();
        }

        void SetExp()
        {
            // For example, 30 of 120 gives a fill of 0.25 and the label "25%"; the value is not
            // rounded, so 1 of 3 shows a long decimal.
            float exp = (float)originExp / maxExp;

            Sprites["Result_ExpBar"].fillAmount = exp;

            Labels["Text_ResultExp"].text = string.Format("{0}%", (exp * 100f));
        }

        void SetLevel()
        {
            Labels["Text_ResultLevel"].text = string.Format("Lv.{0}", originLevel);
        }

        public void BtnRetry()
        {
            BF_App.DebugLog("BtnRetry");
            // Hiding the popup resets nothing here; SetResult resets the state on the next show.
            gameObject.SetActive(false);
        }

        public void BtnStopGame()
        {
        }

    }
}

/*
 * Shows one fish slot in the aquarium view and lets it be selected. Init picks one of three looks
 * from the sign of fishInfo.gold: positive shows a fish with name, size, grade mark and growth
 * bar; zero shows an empty slot; negative shows an add-slot button. For a fish, FixedUpdate counts
 * fixed-step time and about once a second re-checks growth, pushing fresh info to m_Ui when this
 * slot is selected, until the fish reaches max growth. Selection state lives in m_Ui, and each
 * slot only toggles its own mark.
 */
namespace SYSAFEN
{
	using UnityEngine;
    using UnityEngine.UI;
    using BaseFrame;
    using DG.Tweening;
    using UniRx;

    public class AquariumSlot : MonoBehaviour
	{
		public Aquarium_Ui m_Ui;
		public GameObject normalFishSlot;
		public GameObject emptyFishSlot;
		public GameObject addFishSlot;
		public Text textFishName;
	    public Text textFishData;
        public GameObject iconMax;
		public GameObject selectMark;
        public Image growthBar;
		/// <summary>
		/// Indexed by fishGrade - 1, so the array needs one entry per grade.
		/// </summary>
		[SerializeField] private GameObject[] _fishGradeMarkImges;

        private FishInfo fishInfo;
		private tbl_fishInfo tblFishInfo;

		private float flowTime = 0f;
		private bool enableGrowth = false;
		private bool isMaxGrowth = false;

		private int slotIndex;

		private AquariumViewModel _aquariumVm;

        public void Init(FishInfo _fishInfo, int _slotIndex)
		{
		    _aquariumVm = BF_App.Ioc.GetInstance<AquariumViewModel>();

		    fishInfo = _fishInfo;
			slotIndex = _slotIndex;
		    tblFishInfo = BF_Table.Instance.GetTblFishInfo(fishInfo.index);

            normalFishSlot.SetActive(false);
            emptyFishSlot.SetActive(false);
            addFishSlot.SetActive(false);			

			// Growth polling runs only for slots that hold a fish, meaning positive gold.
			enableGrowth = fishInfo.gold > 0;
			if (fishInfo.gold > 0)
            	normalFishSlot.SetActive(true);

            if (fishInfo.gold > 0)
            {
	            textFishName.text = tblFishInfo.GetName();
				// Length and weight are converted to the current units and rounded, each followed
				// by its unit string.
				textFishData.text = string.Format("{0}{1} {2}{3}",
					BF_Util.RoundToSecond(BF_Util.LenghFishUnitConverter(fishInfo.length, BB_GlobalData.curUnitLengthFish)),
					BB_GlobalData.curUnitLengthFish,
					BF_Util.RoundToSecond(BF_Util.WeightUnitConverter(fishInfo.weight, BB_GlobalData.curUnitWeight)),
					BB_GlobalData.curUnitWeight);
	            CheckGrowth();
	            // fishGrade is 1-based (FishGradeType.SSS = 1): one mark per grade.
	            _fishGradeMarkImges[fishInfo.fishGrade - 1].SetActive(true);
            }
			else if (fishInfo.gold == 0)
            {
				emptyFishSlot.SetActive(true);
            }
            else
            {
	            addFishSlot.SetActive(true);
            }

			SetSelectMark(m_Ui.selectSlotIndex == slotIndex);
        }

		void CheckGrowth()
        {
			isMaxGrowth = _aquariumVm.IsMaxGrowthFish(fishInfo);
			iconMax.SetActive(isMaxGrowth);
			// The fill amount comes from m_Ui, so the bar's range depends on GetFishGrowthRate.
			growthBar.fillAmount = m_Ui.GetFishGrowthRate(fishInfo);
		}

		public void SetSelectMark(bool _isSelect)
		{
			selectMark.SetActive(_isSelect);
		}

        private void FixedUpdate()
        {
			if (enableGrowth && !isMaxGrowth)
            {
				flowTime += Time.fixedDeltaTime;
				// At a 0.02 fixed step this fires every 50 steps; resetting to 0 drops any
				// overshoot instead of carrying it over.
				if (1f <= flowTime)
                {
					flowTime = 0f;
					CheckGrowth();
					if (m_Ui.selectSlotIndex == slotIndex)
                    {
						m_Ui.SetFishInfo(fishInfo);
					}
                }
			}
        }

		//-------------------------------
		// Event

		public void OnBtnSelect()
		{
			BF_Sound.Instance.PlayEffect("FX_UI_Tap");
			Debug.Log("OnBtn Select m_Ui.selectSlotIndex: " + m_Ui.selectSlotIndex + " slotIndex: " + slotIndex);

			// Selection is ignored while the slot list is closed.
			if (m_Ui.aquariumSlotStatus == eAquariumSlotStatus.Close)
				return;

			// Tapping the selected slot clears the selection; tapping another slot first clears
			// the old selection, then selects this one.
			if (m_Ui.selectSlotIndex == slotIndex)
			{
				m_Ui.UnselectFishSlot();
			}
			else
			{
				m_Ui.UnselectFishSlot();
				m_Ui.SelectFromSlot(fishInfo, slotIndex);
				SetSelectMark(true);
			}
		}

		public void OnBtnAddSlot()
		{
			BF_Sound.Instance.PlayEffect("FX_UI_Tap");
			Debug.Log("OnBtn AddSlot");
			m_Ui.AddSlot();
		}

	}
}

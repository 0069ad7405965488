/*
 * Drives the management screen. Awake resolves the scene controller, boat and player, wires
 * delegates so the main, middle and info sub-controllers call into each other and into this class,
 * and hooks up the five question-mark buttons. OnSpawned shows the screen, fetches the view
 * models, resets player and boat rotation, switches the camera and seeds the total-stats display.
 * OnDespawned puts player and boat back in place. When the middle category reports a change, the
 * displayed total counts one unit at a time toward the new value, and a second report restarts the
 * count instead of running two counts at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using SYSAFEN;

namespace BaseFrame
{
	public class ManagementViewController : ViewController
	{
		[Header("Sub Controller")]
		[SerializeField] private ManagementMainCategoryViewController _mainCategoryVc;
		[SerializeField] private ManagementMiddleCategoryViewController _middleCategoryVc;
		[SerializeField] private ManagementInfoViewController _infoCategoryVc;
		[SerializeField] private BaseInfoPlayerViewController _basePlayerVc;
		[SerializeField] private DOTweenAnimation _userDetailPopupAni;

		[Header("QuestionMark")]
		[SerializeField] private Button _questionMain;
		[SerializeField] private Button _questionMiddle;
		[SerializeField] private Button _questionTotalStatus;
		[SerializeField] private Button _questionBadge;
		[SerializeField] private Button _questionSponItem;

		[Header("Etc")]
		[SerializeField] private GameObject _totalStatsObj;
		[SerializeField] private Text _totalStatsText;
		[SerializeField] private GameObject _playerTouchObj;

		private InventoryViewModel _inventoryVm;
		private PlayerViewModel _playerVm;
		private Transform boatTrans;
		private InGameSceneController _sceneController;
		private BF_Player _playerVc;

		private bool _isUserDetailPopupOn;
		private bool _isMiddleCateAniOn;
		private bool _isMiddleAbilityAniOn;
		private bool _isCorutineActive;
		private int _currentTotalStats;
		IEnumerator coTotalstats;

		#region Unity Message

		protected override void Awake()
		{
			base.Awake();

			// The scene controller must already be registered when Awake runs, and the boat
			// transform is cached here once for both spawn and despawn.
			_sceneController = InGameSceneController.Ioc.GetInstance<InGameSceneController>();
			boatTrans = _sceneController.BoatTran;
			_playerVc = BF_Player.Instance;

			// connect delegate
			_mainCategoryVc.IsActiveMiddleAni = _middleCategoryVc.IsMiddleCategoryAniState;
			_mainCategoryVc.NotifyMiddleCategorySet = _middleCategoryVc.SetMiddleCategory;

			_middleCategoryVc.MainCategoryRedMarkCallback = _mainCategoryVc.SetMainCategoryRedMark;
			// This callback is the only route into the counting animation, so stat changes made
			// elsewhere only show on the next spawn or the next middle-category report.
			_middleCategoryVc.totalStatsCallback = SetTotalStats;

			_infoCategoryVc.mainCategoryObjCallback = _mainCategoryVc.SetMainCategoryObj;
			_infoCategoryVc.middleCategoryObjCallback = _middleCategoryVc.SetMiddleCategoryObj;
			// The info controller toggles these two objects through lambdas and never holds
			// references to them.
			_infoCategoryVc.totalStatsCallback = x => _totalStatsObj.SetActive(x);
			_infoCategoryVc.playerTouchObjCallback = x => _playerTouchObj.SetActive(x);

			_questionMain.onClick.AddListener(ButtonQuestionMark_Main);
			_questionMiddle.onClick.AddListener(ButtonQuestionMark_Middle);
			_questionTotalStatus.onClick.AddListener(ButtonQuestionMark_TotalStatus);
			_questionBadge.onClick.AddListener(ButtonQuestionMark_Badge);
			_questionSponItem.onClick.AddListener(ButtonQuestionMark_SponItem);
		}
		#endregion

		#region override

		void OnSpawned()
		{
			this.Show();

			// The view models are fetched on every spawn and must be set before InitTotalStats,
			// which reads _playerVm.
			_playerVm = BF_App.Ioc.GetInstance<PlayerViewModel>();
			_inventoryVm = BF_App.Ioc.GetInstance<InventoryViewModel>();

			_playerVc.transform.localRotation = Quaternion.identity;

			boatTrans.localRotation = Quaternion.identity;

			BF_Camera.Instance.ChangeAnimation(CameraAnimationState.Management, false);

			// Player Base Stats
			_basePlayerVc.Show();

			// Main Category 오브젝트 set
			_mainCategoryVc.SetMainCategoryObj(true);

			InitTotalStats();
		}
		void OnDespawned()
		{
			_playerVc.transform.localRotation = Quaternion.identity;
			_playerVc.transform.localPosition = Vector3.zero;
			// The boat returns to z = -1 rather than the origin, while the player returns to zero.
			boatTrans.localPosition = new Vector3(0f, 0f, -1f);
			boatTrans.localRotation = Quaternion.identity;
		}

		#endregion

		#region Init UI

		private void InitTotalStats()
		{
			// Seeding the counter with the current total lets the later animation start from it
			// instead of counting up from zero.
			_currentTotalStats = _playerVm.GetTotalStatus();
			_totalStatsObj.SetActive(true);
			_totalStatsText.text = _currentTotalStats.ToString();
		}

		#endregion

		#region Question Mark
		/// <summary>
		/// The content id is the enum name, so Management3 opens the popup with the string
		/// "Management3".
		/// </summary>
		private void OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents mark)
		{
			var popup = UiNavigation.PushContentPopup<QuestuonMark_Ui>("Questionmark_Ui", mark.ToString(), null);
			popup.Show();
		}
		public void ButtonQuestionMark_Main()
		{
			OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents.Management1);
		}

		public void ButtonQuestionMark_Middle()
		{
			OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents.Management2);
		}

		public void ButtonQuestionMark_TotalStatus()
		{
            OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents.Management3);
        }

        public void ButtonQuestionMark_Badge()
		{
			OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents.Management4);
		}

        public void ButtonQuestionMark_SponItem()
        {
            // The sponsor-item button uses Management8, not the next number in sequence.
            OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents.Management8);
        }

        #endregion
        #region 코루틴 착용 시 전투력 처리
        /// <summary>
        /// A stopped coroutine leaves _currentTotalStats at its midway value, so the new run counts
        /// on from there. For example, a count from 100 toward 110 stopped at 104 with a new target
        /// of 102 goes down two steps.
        /// </summary>
        void SetTotalStats()
		{
			_totalStatsObj.SetActive(true);

			// 스탯메니소 변경 시 0.01초 간격으로 1씩 변화하는데 연달아 바꿀경우 코루틴이 동시에 돌아가서 -> 숫자가 튀는 문제가 있어 해당 처리추가
			if (_isCorutineActive)
			{
				StopCoroutine(coTotalstats);
				coTotalstats = ShowTotalStats();
				StartCoroutine(coTotalstats);
			}
			else
			{
				coTotalstats = ShowTotalStats();
				StartCoroutine(coTotalstats);
			}
		}
		IEnumerator ShowTotalStats()
		{
			_isCorutineActive = true;
			// The target is read once, so a later change is only picked up by a new SetTotalStats
			// call.
			int changeTotalstats = _playerVm.GetTotalStatus();
			// If the value already equals the target, neither branch runs and the loop keeps
			// waiting until the next SetTotalStats call stops it.
			while (true)
			{
				if (_currentTotalStats < changeTotalstats)
				{
					// Going from 100 to 103 shows 101, 102 and 103 with a wait after each of the
					// first two, then ends without a final wait.
					_currentTotalStats += 1;
					_totalStatsText.text = _currentTotalStats.ToString();
					if (_currentTotalStats == changeTotalstats)
					{
						_currentTotalStats = changeTotalstats;
						_isCorutineActive = false;
						yield break;
					}
				}
				else if (_currentTotalStats > changeTotalstats)
				{
					_currentTotalStats -= 1;
					_totalStatsText.text = _currentTotalStats.ToString();
					if (_currentTotalStats == changeTotalstats)
					{
						_currentTotalStats = changeTotalstats;
						_isCorutineActive = false;
						yield break;
					}
				}
				// Each wait lasts at least 0.01 seconds and at least one frame, so large changes
				// take visible time.
				yield return new WaitForSeconds(0.01f);
			}
		}
		#endregion
	}
}

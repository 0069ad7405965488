/*
 * Lists every aquarium as a move target, cloning the template m_slotPrefeb under content as
 * AquariumMoveSlot entries. Open removes the previous clones but keeps the template, then rebuilds
 * the entries from the view model's sorted list. Each entry receives the owning Aquarium_Ui, so it
 * can move the selected fish or refresh the screen.
 */
namespace SYSAFEN
{
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;
	using UnityEngine.Events;
	using BaseFrame;

	public class Popup_AquariumMove : IBaseUi
	{
		private Aquarium_Ui m_Ui;
		public GameObject m_slotPrefeb;
		public GameObject content;

		private List<AquaInfo> listItem;

		private void Awake()
		{
			InitInternalRectTransforms();
			InitInternalButton();
			InitInternalLabel();
			InitInternalSprite();
		}

		public void OnEnable()
		{
			// The template sits inside content, so it is hidden to keep it from appearing as an
			// extra entry.
			if (m_slotPrefeb.activeInHierarchy == true)
				m_slotPrefeb.SetActive(false);
		}

		private void OnDisable()
		{
		}

		public void Open(Aquarium_Ui _Ui)
		{
			m_Ui = _Ui;
			foreach (Transform child in content.transform)
			{
				// The template is a child of content too, and it is skipped here so it can still
				// be cloned.
				if (m_slotPrefeb != child.gameObject)
				{
					Destroy(child.gameObject);
				}
			}

			SetList();
		}

		void SetList()
		{
			if (listItem != null)
			{
				listItem.Clear();
			}


			AquariumViewModel _aquariumVm = BF_App.Ioc.GetInstance<AquariumViewModel>();
			listItem = _aquariumVm.GetSortedAquariumList();

			foreach (AquaInfo info in listItem)
			{
				SetListObj(info);
			}
		}

		void SetListObj(AquaInfo _aquaInfo)
		{
			GameObject obj = CreateChild(content, m_slotPrefeb);
			obj.SetActive(true);
			obj.GetComponent<AquariumMoveSlot>().Init(m_Ui, _aquaInfo);
		}

		public void OnBtnClose()
		{
			Debug.Log("OnBtn Close");
			CloseUi();
		}

		/// <summary>
		/// The back key closes the popup the same way as the close button.
		/// </summary>
		public override void ProcessBackKey()
		{
			base.ProcessBackKey();

			CloseUi();
		}
	}
}

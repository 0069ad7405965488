/*
 * Shows one equipment quick slot: the owner sets HandleClick for taps and calls SetInfo to draw
 * the thumbnail, level label and upgrade mark.
 */
using System;
using BaseFrame;
using UnityEngine;
using UnityEngine.UI;

namespace SYSAFEN
{
	public class BaseInfoQuickSlotViewController : ViewController
	{
		[SerializeField] private RawImage _thumbnail;
		[SerializeField] private Button _button;
		[SerializeField] private CanvasGroup _upgradeCanvasGroup;
		[SerializeField] private Text _levelLabel;

		public Action HandleClick;

		protected override void Awake()
		{
			base.Awake();

			_button.onClick.AddListener(() => { HandleClick.CallSafe(); });
		}

		public void SetInfo(Texture thumbnail, int level, bool isUpgradable)
		{
			_thumbnail.texture = thumbnail;
			// The upgrade mark is hidden by alpha, so its object stays active.
			_upgradeCanvasGroup.alpha = isUpgradable ? 1 : 0;
			_levelLabel.text = string.Format("Lv.{0}", level);
		}
	}
}

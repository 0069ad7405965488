/*
 * Keeps the player panel in step with the player and inventory view models. Show subscribes level,
 * experience, nickname and badge to their labels and images and sets the country flag from the
 * device locale, and Hide disposes every subscription registered under this object.
 */
using System;
using BaseFrame;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace SYSAFEN
{
	public class BaseInfoPlayerViewController : ViewController
	{
		[SerializeField] private Text _levelLabel;
		[SerializeField] private Text _nickNameLabel;
		[SerializeField] private Text _expLabel;
		[SerializeField] private Image _expSprite;
		[SerializeField] private RawImage _flagImage;
		[SerializeField] private RawImage _badgeImage;

		private PlayerViewModel _playerVm;
		private InventoryViewModel _inventoryVm;

		public override void Show()
		{
			base.Show();
			_playerVm = BF_App.Ioc.GetInstance<PlayerViewModel>();
			_inventoryVm = BF_App.Ioc.GetInstance<InventoryViewModel>();

			DisposableManager.Add(this,
				_playerVm.Level.Subscribe(level => { _levelLabel.text = string.Format("Lv.{0}", level); }));

			// Only experience changes redraw the bar; the level is read at that moment, not
			// subscribed.
			DisposableManager.Add(this,
				_playerVm.Exp.Subscribe(x => { SubscribeExp(_playerVm.Level.Value, x); }));

			DisposableManager.Add(this, _playerVm.NickName.Subscribe(x => { _nickNameLabel.text = x; }));

			DisposableManager.Add(this, _inventoryVm.BadgeIndex.Subscribe(SubscribeBadge));

			// An empty or missing country code hides the flag instead of loading a texture.
			string countryCode = BF_DeviceLocale.GetCountry();
			if (string.IsNullOrEmpty(countryCode))
			{
				_flagImage.enabled = false;
			}
			else
			{
				_flagImage.enabled = true;
				_flagImage.texture = ResourcesHelper.LoadFlagTexture(countryCode);
			}
		}

		public override void Hide()
		{
			base.Hide();
			DisposableManager.Disposable(this);
		}

		private void SubscribeExp(int level, int exp)
		{
			float exp0To1Sprite;

			// Above level 1 the fill is progress within the level: with a previous exp_total of
			// 100, a level exp of 50 and 125 experience, it is (125 - 100) / 50 = 0.5; level 60 is
			// full.
			if (level > 1)
			{
				if (level == 60)
				{
					exp0To1Sprite = 1;
				}
				else
				{
					var beforeLevel = BF_Table.Instance.GetTblUser(level - 1).exp_total;
					var expTotal = BF_Table.Instance.GetTblUser(level).exp;
					exp0To1Sprite = (float) (exp - beforeLevel) / expTotal;
				}
			}
			else
			{
				exp0To1Sprite = (float) exp / BF_Table.Instance.GetTblUser(level).exp;
			}

			_expSprite.fillAmount = exp0To1Sprite;

			const float offset = 0.005f;

			if (exp0To1Sprite <= 0)
			{
				_expLabel.text = string.Format("{0:0.##}%", exp0To1Sprite * 100);
			}
			else
			{
				// Positive fills drop 0.005 percentage points before two-decimal formatting; level
				// 60 shows MAX.
				_expLabel.text = level == 60 ? "MAX" : string.Format("{0:0.##}%", exp0To1Sprite * 100 - offset);
			}
		}

		private void SubscribeBadge(int badgeIndex)
		{
			// Badge index 0 means no badge and hides the image.
			if (badgeIndex != 0)
			{
				_badgeImage.gameObject.SetActive(true);
				_badgeImage.texture = ResourcesHelper.LoadBadgeTexture(badgeIndex);
			}
			else
			{
				_badgeImage.gameObject.SetActive(false);
			}
		}
	}
}

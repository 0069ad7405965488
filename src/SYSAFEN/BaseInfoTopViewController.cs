/*
 * Shows the player's gold and diamond amounts in the top bar and turns a tap on either into
 * opening the shop on the matching goods tab. After each tap it invokes HandleClickAnyButton,
 * which BaseInfoViewController sets to close the side menu.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;
using UniRx;
using DG.Tweening;
using SYSAFEN;

namespace SYSAFEN
{
    public class BaseInfoTopViewController : ViewController
    {
        [SerializeField] Text _goldLabel;
        [SerializeField] Text _diamondLabel;

        [SerializeField] Button _goldButton;
        [SerializeField] Button _diamondButton;

        PlayerViewModel _playerVm;

        public Action HandleClickAnyButton;

        protected override void Awake()
        {
            base.Awake();

            _goldButton.onClick.AddListener(OnClickGold);
            _diamondButton.onClick.AddListener(OnClickDiamond);
        }

        public override void Show()
        {
            base.Show();

            _playerVm = BF_App.Ioc.GetInstance<PlayerViewModel>();

            // From here on, the labels follow the view model's Gold and Diamond values as text.
            _playerVm.Gold.SubscribeToText(_goldLabel);
            _playerVm.Diamond.SubscribeToText(_diamondLabel);
        }

        public void SetActiveButton(bool isActive)
        {
            // Lets the parent disable both shop shortcuts together.
            _goldButton.interactable = isActive;
            _diamondButton.interactable = isActive;
        }

        #region Handle Click 

        private void OnClickGold()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap", 0f);
            // Pushes the shop screen with the goods enum name, here "GOLD", as its argument, then
            // shows the returned controller.
            ShopViewController shopVc = UiNavigation.PushGameUi<ShopViewController>(BF_Enum.eGameUi.Shop_Ui, Shop_Ui.GOODS.GOLD.ToString(), null);
            shopVc.Show();
            HandleClickAnyButton.CallSafe();
        }

        private void OnClickDiamond()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap", 0f);
            ShopViewController shopVc = UiNavigation.PushGameUi<ShopViewController>(BF_Enum.eGameUi.Shop_Ui, Shop_Ui.GOODS.DIAMOND.ToString(), null);
            shopVc.Show();
            HandleClickAnyButton.CallSafe();
        }

        #endregion
    }
}

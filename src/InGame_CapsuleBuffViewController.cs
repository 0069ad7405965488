/*
 * Shows the attack, speed and experience capsule icons: Show reads each capsule's in-use flag and
 * worn index from the InventoryViewModel in the app container and passes them to SetCapsuleState,
 * which picks the icon sprite and restarts or pauses that icon's tween.
 */
using BaseFrame;
using SYSAFEN;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class InGame_CapsuleBuffViewController : ViewController
{
    [SerializeField]
    private Image _expIcon = null;
    [SerializeField]
    private Image _spdIcon = null;
    [SerializeField]
    private Image _atkIcon = null;

    private DOTweenAnimation _expTween = null;
    private DOTweenAnimation _spdTween = null;
    private DOTweenAnimation _atkTween = null;

    private InventoryViewModel _inventoryVm = null;
    private PlayerViewModel _playerVm = null;

    private void Start()
    {
        // The tweens are cached here, so a Show that runs before Start finds them null and only
        // sets the sprites.
        _atkTween = _atkIcon.GetComponent<DOTweenAnimation>();
        _spdTween = _spdIcon.GetComponent<DOTweenAnimation>();
        _expTween = _expIcon.GetComponent<DOTweenAnimation>();
    }

    public override void Show()
    {
        _inventoryVm = BF_App.Ioc.GetInstance<InventoryViewModel>();

        SetCapsuleState(_inventoryVm.GetUseAttackCapsule(), _inventoryVm.GetWearAttackCapsule(), _atkIcon, _atkTween);
        SetCapsuleState(_inventoryVm.GetUseSpeedCapsule(), _inventoryVm.GetWearSpeedCapsule(), _spdIcon, _spdTween);
        SetCapsuleState(_inventoryVm.GetUseExpCapsule(), _inventoryVm.GetWearExpCapsule(), _expIcon, _expTween);

        base.Show();
    }

    private static void SetCapsuleState(bool isUse, int index, Image icon, DOTweenAnimation tweenAnimation)
    {
        // A capsule that is not in use shows the thumbnail at index 0 instead of the worn one.
        icon.sprite = isUse ? ResourcesHelper.LoadThumbnailCapsule(index) : ResourcesHelper.LoadThumbnailCapsule(0);
        // Scale goes back to one before the tween is restarted or paused, so every Show starts
        // from the unscaled icon.
        icon.transform.localScale = Vector3.one;
        if (tweenAnimation == null)
        {
            return;
        }

        if (isUse == true)
        {
            tweenAnimation.DORestart();
        }
        else
        {
            tweenAnimation.DOPause();
        }
    }
}

/*
 * Level-up reward popup: while it is enabled, both the OK button and the navigation back event run
 * buttonOk, which unregisters the back event, destroys the popup and invokes onClose. buttonReview
 * opens a store page first.
 */
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;
using SYSAFEN;

using DG.Tweening;

public class Popup_LevelupReward : MonoBehaviour
{
    [SerializeField] private Button m_okBtn;
    [SerializeField] private GameObject m_blindBg;
    [SerializeField] private Transform uiRoot;

    public System.Action onClose;

    void OnEnable()
    {
        BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(buttonOk);
        m_okBtn.onClick.AddListener(buttonOk);
        BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.ExtendScreenFullSize(m_blindBg);

        // Moves uiRoot to world point (-400, 24, 0) over 0.8s after a 0.3s delay, restarting from
        // its start on each loop with no end.
        uiRoot.DOMove(new Vector3(-400f, 24f, 0f), 0.8f).SetDelay(0.3f).SetLoops(-1, LoopType.Restart);
    }

    public void buttonOk()
    {
        BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(buttonOk);
        Destroy(gameObject);
        onClose.CallSafe();
    }

    public void buttonReview()
    {
        Application.OpenURL(BF_Util.GetMarketUrl("YOUR_APPSTORE_APP_ID", "YOUR_ANDROID_PACKAGE_NAME"));
        buttonOk();
    }
}

/*
 * Shows a tutorial popup that scales in from 0.8, fills the screen and closes on the back action
 * or the cancel button. Either quest button asks a ReadyViewController, if one exists, to open
 * quests, and then closes the popup.
 */
using UnityEngine;
using SYSAFEN;
using UnityEngine.UI;
using DG.Tweening;
using PathologicalGames;
using BaseFrame;

public class Popup_Tutorial : MonoBehaviour
{
    [SerializeField] private Button questInfoBtn;
    [SerializeField] private Button questIconBtn;

    [SerializeField] private Button cancelBtb;

    [SerializeField] private Transform uiRoot;

    private void Awake()
    {
        UiNavigation.Instance.RegisterBackEvent(DestroyObj);
        BF_UiManager.Instance.ExtendScreenFullSize(gameObject);
        uiRoot.DOScale(0.8f, 0.15f).From().SetEase(Ease.OutQuad);


        questInfoBtn.onClick.AddListener(GoQuestInfo);
        questIconBtn.onClick.AddListener(GoQuestInfo);
        cancelBtb.onClick.AddListener(DestroyObj);
    }

    public void GoQuestInfo()
    {
        // Finds the controller in the scene; when none exists, the popup still closes.
        var readyViewController = FindObjectOfType<ReadyViewController>();

        if (readyViewController != null)
            readyViewController.ButtonQuest();

        DestroyObj();
    }

    public void DestroyObj()
    {
        // Unregisters the back handler before destroying, so the back action no longer calls this
        // destroyed popup, then reports the "TutoQuest" session event.
        UiNavigation.Instance.UnregisterBackEvent(DestroyObj);
        PlatformService.Adbrix.AdbirxNewUserSession("TutoQuest");
        Destroy(gameObject);
    }
}

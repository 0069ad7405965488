/*
 * Runs a slide-in banner that collects notification messages and shows them together. Each push
 * method spawns a message from the pool, keeps it inactive and queues it with its kind, at most
 * one queued entry per kind. Show moves the queued messages under the message container, sizes the
 * background to fit them, and plays a tween that slides the contents down, holds, then slides
 * back. When the tween completes, the shown messages are despawned; if more were pushed meanwhile,
 * Show runs again, otherwise the banner hides and returns itself to the UI pool.
 */
using SYSAFEN;
using DG.Tweening;
using PathologicalGames;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace BaseFrame
{
    public class SlidePopupViewController : ViewController
    {
        /// <summary>
        /// Seconds for each of the two slide moves. At 0.5 the banner is down for 0.5 s, holds 2.5
        /// s, then takes 0.5 s to go back up.
        /// </summary>
        [SerializeField]
        private float _duration = 0.5f;

        [SerializeField]
        private SpawnPool _spawnPool;

        [SerializeField]
        private RectTransform _contents;

        /// <summary>
        /// Parent that receives the shown messages; its height after the layout rebuild sets the
        /// background height.
        /// </summary>
        [SerializeField]
        private RectTransform _messageContents;

        [SerializeField]
        private RectTransform _background;

        [Header("Message Prefabs")]
        [SerializeField]
        private GameObject _licenseMessagePrefab;

        [SerializeField]
        private GameObject _worldRewardBoxMessagePrefab;

        [SerializeField]
        private GameObject _stageQuestMessagePrefab;

        [SerializeField]
        private GameObject _dailyQuestMessagePrefab;

        /// <summary>
        /// Resting Y of _contents, read once in Awake before any tween moves it, and added into the
        /// slide distance.
        /// </summary>
        private float _contentInitY;
        /// <summary>
        /// Messages pushed but not yet shown, tagged with their kind so duplicates can be refused
        /// and RemoveMessage can find them.
        /// </summary>
        private List<Tuple<SlideNotification, Transform>> _pushedMessages;
        /// <summary>
        /// Messages on screen in the current slide; they are despawned when the sequence completes.
        /// </summary>
        private List<Transform> _spawnedList;

        private void Awake()
        {
            _pushedMessages = new List<Tuple<SlideNotification, Transform>>();
            _spawnedList = new List<Transform>();
            _licenseMessagePrefab.SetActive(false);
            _worldRewardBoxMessagePrefab.SetActive(false);
            _stageQuestMessagePrefab.SetActive(false);
            _dailyQuestMessagePrefab.SetActive(false);

            _contentInitY = _contents.anchoredPosition.y;
        }

        public override void Show()
        {
            // With a pool Count of zero there is nothing to show, so the banner returns itself to
            // the UI pool without running the tween.
            if (_spawnPool.Count == 0)
            {
                BF_PoolManager.Instance.DespawnUi(transform);
                return;
            }

            // Must run before the tweens are built, because the slide distance reads the
            // background height that AdjustMessage sets.
            AdjustMessage();
            base.Show();

            var seq = DOTween.Sequence();
            // Relative move down by background height plus resting Y plus 30. For example, with a
            // background of 120 and a resting Y of 50, it moves by -200.
            seq.Append(_contents.DOLocalMoveY(-(_background.sizeDelta.y + _contentInitY + 30), _duration)
                .SetRelative().SetEase(Ease.OutBack));
            // Moves up by the same amount after a 2.5 s hold, so the net offset is zero and
            // _contents ends back at its resting position for the next Show.
            seq.Append(_contents.DOLocalMoveY(_background.sizeDelta.y + _contentInitY + 30, _duration)
                .SetRelative().SetEase(Ease.OutBack).SetDelay(2.5f));

            seq.OnComplete(() =>
            {
                // Only the messages shown in this slide are despawned. Ones pushed during the
                // animation are still in _pushedMessages.
                _spawnedList.ForEach(_spawnPool.Despawn);
                _spawnedList.Clear();

                if (_pushedMessages.Count > 0)
                {
                    // Messages pushed while the banner was showing get their own slide instead of
                    // being dropped.
                    Show();
                    return;
                }

                Hide();
                BF_PoolManager.Instance.DespawnUi(transform);
            });
            seq.Play();
        }

        private void AdjustMessage()
        {
            foreach (var item in _pushedMessages)
            {
                Transform messageTransform = item.Item2;
                messageTransform.SetParent(_messageContents);
                messageTransform.gameObject.SetActive(true);
                // Each message moves to the top of the container, so the latest pushed message
                // ends up first.
                messageTransform.SetAsFirstSibling();
                _spawnedList.Add(messageTransform);
            }
            _pushedMessages.Clear();

            // The layout is rebuilt at once so that _messageContents.sizeDelta already includes
            // the new children when it is read below.
            LayoutRebuilder.ForceRebuildLayoutImmediate(_messageContents);
            Canvas.ForceUpdateCanvases();
            LayoutRebuilder.MarkLayoutForRebuild(_messageContents);

            var backgroudSize = _background.sizeDelta;
            // Background is 30 units taller than the messages. For example, 90 units of content
            // gives a background of 120.
            backgroudSize.y = _messageContents.sizeDelta.y + 30;
            _background.sizeDelta = backgroudSize;
        }

        public static SlidePopupViewController Spawn()
        {
            // One banner gathers the messages until it is shown (and while it shows).
            var spawned = BF_PopupManager.Instance.GetComponentInChildren<SlidePopupViewController>();
            // Returning the existing instance lets pushes made while a banner is showing join its
            // queue, and OnComplete then shows them.
            if (spawned != null)
                return spawned;
            var notificationTransform = BF_PoolManager.Instance.SpawnUi("Popup_Slide_New", BF_PopupManager.Instance.transform);
            return notificationTransform.GetComponent<SlidePopupViewController>();
        }

        private BassTournament.SlidePopupMessageViewController SpawnMessage(GameObject prefab)
        {
            var spawnedTransform = _spawnPool.Spawn(prefab);
            // Kept inactive until AdjustMessage activates it during Show, so queued messages stay
            // hidden.
            spawnedTransform.gameObject.SetActive(false);
            return spawnedTransform.GetComponent<BassTournament.SlidePopupMessageViewController>();
        }

        public void PushLicenseCompleteMessage(int badgeIndex)
        {
            // Only queued messages are checked, so a kind that is on screen can still be queued
            // for the next slide.
            if (_pushedMessages.Any(x => x.Item1 == SlideNotification.LicenseComplete))
                return;

            var spr = ResourcesHelper.LoadBadge(badgeIndex);
            var title = BF_Localization.Instance.GetTextPopup("Popup_Slide_License_Complete_Title");
            var explain = BF_Localization.Instance.GetTextPopup("Popup_Slide_License_Complete_Detail");

            var message = SpawnMessage(_licenseMessagePrefab);
            // The badge sprite is passed here. The other push methods pass null and keep the
            // prefab's icon.
            message.SetDescrption(spr, title, explain);

            _pushedMessages.Add(new Tuple<SlideNotification, Transform>(SlideNotification.LicenseComplete, message.transform));
        }

        public void PushWorldMapRewardMessage()
        {
            if (_pushedMessages.Any(x => x.Item1 == SlideNotification.WorldMapRewardComplete))
                return;

            var title = BF_Localization.Instance.GetTextPopup("Popup_Slide_RewardBox_Complete_Title");
            var explain = BF_Localization.Instance.GetTextPopup("Popup_Slide_RewardBox_Complete_Detail");

            var message = SpawnMessage(_worldRewardBoxMessagePrefab);
            message.SetDescrption(null, title, explain);

            _pushedMessages.Add(new Tuple<SlideNotification, Transform>(SlideNotification.WorldMapRewardComplete, message.transform));
        }

        public void PushStageQuestCompleteMessage()
        {
            if (_pushedMessages.Any(x => x.Item1 == SlideNotification.StageQuestComplete))
                return;

            var title = BF_Localization.Instance.GetTextPopup("Popup_Slide_Quest_Complete_Title");
            var explain = BF_Localization.Instance.GetTextPopup("Popup_Slide_Quest_Complete_Detail");

            var message = SpawnMessage(_stageQuestMessagePrefab);
            message.SetDescrption(null, title, explain);

            _pushedMessages.Add(new Tuple<SlideNotification, Transform>(SlideNotification.StageQuestComplete, message.transform));
        }

        public void PushDailyQuestCompleteMessage()
        {
            if (_pushedMessages.Any(x => x.Item1 == SlideNotification.DailyQuestComplete))
                return;

            var title = BF_Localization.Instance.GetTextPopup("Popup_Slide_Quest_Complete_Title");
            var explain = BF_Localization.Instance.GetTextPopup("Popup_Slide_Quest_Complete_Detail");

            var message = SpawnMessage(_dailyQuestMessagePrefab);
            // Uses the same text keys as the stage quest message; only the prefab differs.
            message.SetDescrption(null, title, explain);

            _pushedMessages.Add(new Tuple<SlideNotification, Transform>(SlideNotification.DailyQuestComplete, message.transform));
        }

        public void RemoveMessage(SlideNotification notification)
        {
            // Only queued messages are affected. Ones already on screen stay until the sequence
            // completes.
            var spawnedMsgs = _pushedMessages.FindAll(x => x.Item1 == notification);
            spawnedMsgs.ForEach(x => _spawnPool.Despawn(x.Item2));

            // Despawning first and then removing by the same kind leaves no queued entry that
            // points to a despawned transform.
            _pushedMessages.RemoveAll(x => x.Item1 == notification);
        }
    }
}

using System;
using System.Collections;
using UnityEngine;

namespace SYSAFEN
{
    /// <summary>
    /// The hit zone of the big chance gauge. While the event runs, the ball falls for DropTime,
    /// stays in the zone for ZoneTime, then falls again, until EndEvent. In the zone it raises
    /// onEnter once, onActive(held) every frame, onBeginActive when a hold starts in the zone,
    /// and onExit when the ball leaves.
    /// </summary>
    public class BigChanceEventTrigger : MonoBehaviour
    {
        [SerializeField] private float _dropTime = 1.0f;
        [SerializeField] private float _zoneTime = 1.5f;

        public event Action onEnter;
        public event Action onBeginActive;
        public event Action<bool> onActive;
        public event Action onExit;

        private Coroutine _routine;
        private bool _wasHeld;

        public bool IsRunning { get { return _routine != null; } }
        public bool IsInZone { get; private set; }

        public void StartEvent()
        {
            EndEvent();
            if (!isActiveAndEnabled)
                return;
            _routine = StartCoroutine(CoRun());
        }

        public void EndEvent()
        {
            if (_routine != null)
            {
                StopCoroutine(_routine);
                _routine = null;
            }
            if (IsInZone)
            {
                IsInZone = false;
                if (onExit != null)
                    onExit();
            }
        }

        private void OnDisable()
        {
            _routine = null;
            IsInZone = false;
        }

        private IEnumerator CoRun()
        {
            while (true)
            {
                yield return new WaitForSeconds(_dropTime);

                IsInZone = true;
                _wasHeld = false;
                if (onEnter != null)
                    onEnter();

                float elapsed = 0f;
                while (elapsed < _zoneTime)
                {
                    bool held = Input.GetMouseButton(0);
                    if (held && !_wasHeld && onBeginActive != null)
                        onBeginActive();
                    _wasHeld = held;

                    if (onActive != null)
                        onActive(held);

                    elapsed += Time.deltaTime;
                    yield return null;
                }

                IsInZone = false;
                if (onExit != null)
                    onExit();
            }
        }
    }
}

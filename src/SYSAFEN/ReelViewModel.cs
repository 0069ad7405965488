using JetBrains.Annotations;

namespace SYSAFEN
{
    /// <summary>
    /// The reel while fighting: the turned angle, and the full turns in a row since the player last let go
    /// (they pay big-chance score and count for the reel quests). Paused outside the fight.
    /// </summary>
    [UsedImplicitly]
    public class ReelViewModel
    {
        public const float FULL_TURN = 360f;

        /// <summary>Angle turned since the last full turn.</summary>
        public float ReelCount { get; private set; }

        /// <summary>Full turns since the last Init (let go of the reel).</summary>
        public int ReelRotateCount { get; private set; }

        public bool Locked { get; private set; }

        public ReelViewModel()
        {
            Locked = true;
        }

        public void Init()
        {
            ReelCount = 0f;
            ReelRotateCount = 0;
        }

        /// <summary>Adds the turned angle; true on the call that completes a full turn (the count goes up).</summary>
        public bool TurnReel(float angle)
        {
            if (Locked || angle <= 0f)
                return false;
            ReelCount += angle;
            if (ReelCount < FULL_TURN)
                return false;
            ReelCount -= FULL_TURN;
            ReelRotateCount++;
            return true;
        }

        public void Pause()
        {
            Locked = true;
        }

        public void Resume()
        {
            Locked = false;
        }
    }
}

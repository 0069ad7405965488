using System.Collections.Generic;
using UnityEngine;
using static BaseFrame.BF_Enum;

namespace BaseFrame
{
    /// <summary>
    /// The fishing line: a LineRenderer from the rod (its guides, or the line start) to the lure. A cut line
    /// (eLineStatusType.Cuting) lets go of the lure and hangs from the rod tip.
    /// </summary>
    public class InGame_LineRender : BF_Singleton_MonoBehaviour<InGame_LineRender>
    {
        [SerializeField] private LineRenderer _line;
        /// <summary>Where the line leaves the rod when no guides are set.</summary>
        [SerializeField] private Transform _lineStart;
        /// <summary>How far a cut line hangs below the rod tip.</summary>
        [SerializeField] private float _slackLength = 2f;

        private readonly List<Transform> m_rodGuides = new List<Transform>();
        private Transform m_lure;
        private Transform m_zone;
        private eLineStatusType m_status = eLineStatusType.Fighting;

        public eLineStatusType Status { get { return m_status; } }
        public bool IsShow { get { return Line.enabled; } }
        public Transform Lure { get { return m_lure; } }

        private LineRenderer Line
        {
            get
            {
                if (_line == null)
                {
                    _line = GetComponent<LineRenderer>();
                    if (_line == null)
                        _line = gameObject.AddComponent<LineRenderer>();
                }
                return _line;
            }
        }

        /// <summary>The lure the line ends at (the lure spawned for the equipped item).</summary>
        public void SetLure(GameObject lure)
        {
            m_lure = lure != null ? lure.transform : null;
            UpdateLine();
        }

        /// <summary>The rod's guides, butt to tip; the line runs through them.</summary>
        public void SetRodPositions(List<Transform> guides)
        {
            m_rodGuides.Clear();
            if (guides != null)
                m_rodGuides.AddRange(guides);
            UpdateLine();
        }

        /// <summary>Where the line ends while there is no lure (the fish shoal's zone).</summary>
        public void SetZonePosition(GameObject zone)
        {
            m_zone = zone != null ? zone.transform : null;
            UpdateLine();
        }

        /// <summary>Fighting: the line runs to the lure again. Cuting: the line is cut and hangs from the tip.</summary>
        public void ResetLine(eLineStatusType status)
        {
            m_status = status;
            UpdateLine();
        }

        public void ShowLine(bool show)
        {
            Line.enabled = show;
            if (show)
                UpdateLine();
        }

        private void LateUpdate()
        {
            if (Line.enabled)
                UpdateLine();
        }

        private void UpdateLine()
        {
            var points = new List<Vector3>();
            foreach (var guide in m_rodGuides)
                if (guide != null)
                    points.Add(guide.position);
            if (points.Count == 0)
                points.Add(_lineStart != null ? _lineStart.position : transform.position);

            var tip = points[points.Count - 1];
            if (m_status == eLineStatusType.Cuting)
                points.Add(tip + Vector3.down * _slackLength);
            else if (m_lure != null)
                points.Add(m_lure.position);
            else if (m_zone != null)
                points.Add(m_zone.position);

            Line.positionCount = points.Count;
            for (int i = 0; i < points.Count; i++)
                Line.SetPosition(i, points[i]);
        }
    }
}

/*
 * Fills one tournament ranking row: the rank number, a flag texture loaded from Resources by flag
 * name, the name, and the formatted record and unit text, plus an optional badge. A null item
 * hides the row instead of clearing its fields.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LORNEREX
{
    public class TournamentRankListItemViewController : MonoBehaviour
    {
        [SerializeField]
        private Text _rank;

        [SerializeField]
        private RawImage _flag;

        [SerializeField]
        private Text _name;

        [SerializeField]
        private Text _record;

        [SerializeField]
        private Text _unit;

        [SerializeField]
        private RawImage _badge;

        public void SetItem(TournamentRankRecordItem item)
        {
            if (item == null)
            {
                gameObject.SetActive(false);
                return;
            }

            // Reactivates on non-null input, so a row hidden by an earlier null call shows again.
            gameObject.SetActive(true);

            _rank.text = item.Rank.ToString();
            _flag.texture = Resources.Load<Texture2D>(string.Format("Texture/UI/Item/Thumbnail/Flag/{0}", item.FlagName));
            _name.text = item.Name;
            _record.text = item.GetRecord();
            _unit.text = item.GetRuleUnit();
        }

        public void SetBadge(int index)
        {
            // A row with no badge image assigned skips the badge without error.
            if (_badge == null)
                return;

            _badge.texture = ResourcesHelper.LoadBadgeTexture(index);
        }
    }
}

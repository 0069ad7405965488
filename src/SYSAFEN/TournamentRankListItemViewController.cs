/*
 * Fills one ranking row from a TournamentRankRecordItem: rank number, flag texture loaded from
 * Resources by FlagName, name, formatted record and unit text. A null item hides the row instead.
 */
using BaseFrame;
using UnityEngine;
using UnityEngine.UI;

namespace SYSAFEN
{
    public class TournamentRankListItemViewController : MonoBehaviour
    {
        [SerializeField]
        private Text _rank;
        [SerializeField] 
        private RawImage _flag;
        [SerializeField]
        private Text _name;
        
        // 기록, 기록단위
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
            
            // Reactivation is needed because a row hidden by an earlier null item may be reused.
            gameObject.SetActive(true);
            _rank.text = item.Rank.ToString();
            _flag.texture = Resources.Load<Texture2D>($"Texture/UI/Item/Thumbnail/Flag/{item.FlagName}");
            _name.text = item.Name;
            _record.text = item.GetRecord();
            _unit.text = item.GetRuleUnit();
        }

        public void SetBadge(int index)
        {
            // The badge image is optional, so prefabs without one ignore this call.
            if(_badge == null) return;
            _badge.texture = ResourcesHelper.LoadBadgeTexture(index);
        }
    }
}

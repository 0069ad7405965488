/*
 * Fills one slide message with a title and an explanation, and replaces the icon only when a
 * sprite is given, so null keeps the prefab's icon.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BassTournament
{
    public class SlidePopupMessageViewController : MonoBehaviour
    {
        [SerializeField]
        private Image _icon;

        [SerializeField]
        private Text _title;

        [SerializeField]
        private Text _explain;

        public void SetDescrption(Sprite icon, string title, string explain)
        {
            if (icon != null)
                _icon.sprite = icon;

            _title.text = title;
            _explain.text = explain;
        }
    }
}

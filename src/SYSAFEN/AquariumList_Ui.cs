/*
 * Builds the aquarium list screen. On spawn it destroys the rows left from an earlier spawn under
 * the content object and hides the template slot. It then takes the sorted aquarium list from the
 * view model in the framework's container and clones one template slot per aquarium, passing each
 * clone its info through Init.
 */
using System.Collections.Generic;
using BaseFrame;
using UnityEngine;
using UnityEngine.UI;

namespace SYSAFEN
{
    public class AquariumList_Ui : IBaseUi
    {
        public GameObject m_slotPrefeb;

        public GameObject content;

        private List<AquaInfo> listItem;

        private void Awake()
        {
            InitInternalRectTransforms();
            InitInternalButton();
            InitInternalLabel();
            InitInternalSprite();
            InitInternalTexture();
        }

        private void OnSpawned()
        {
            #region slot

            foreach (Transform trans in content.transform)
            {
                // The template slot is also a child of content, so it is skipped here; every other
                // child is a row from a previous spawn.
                if (m_slotPrefeb != trans.gameObject)
                {
                    Destroy(trans.gameObject);
                }
            }
            if (m_slotPrefeb.activeInHierarchy)
            {
                m_slotPrefeb.SetActive(false);
            }

        
            SetList();
            #endregion
        }

        private void OnDespawned()
        {
        }

        private void SetList()
        {
            if (null != listItem)
            {
                listItem.Clear();
            }

            var aquariumVm = BF_App.Ioc.GetInstance<AquariumViewModel>();
            listItem = aquariumVm.GetSortedAquariumList();
        
            foreach (AquaInfo aquaInfo in listItem)
            {
                SetListObj(aquaInfo);
            }
        }

        private void SetListObj(AquaInfo _aquaInfo)
        {
            GameObject obj = CreateChild(content, m_slotPrefeb);
            // The template was hidden in OnSpawned, so each clone is switched on before Init.
            obj.SetActive(true);
            var es = obj.GetComponent<AquariumListSlot>();
            es.Init(_aquaInfo);
        }
    }
}

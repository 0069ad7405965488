/*
 * Retextures a boat's hull and sponsor renderers from the boat sponsor chosen in PlayerViewModel.
 * When no sponsor is chosen, it falls back to index 1500.
 */
using UnityEngine;
using GalaSoft.MvvmLight.Ioc;
using EVVONEX;
using static EVVONEX.BF_Enum;

namespace LORNEREX
{
    public class Boat : MonoBehaviour
    {
        [SerializeField] private Renderer _bodyRenderer;
        [SerializeField] private Renderer _sponsorRenderer;

        /// <summary>
        /// 유저의 설정에 따라 보트 스폰서를 변경한다.
        /// </summary>
        public void SetUseSponsorItems()
        {
            var _playerViewModel = SimpleIoc.Default.GetInstance<PlayerViewModel>();
            int sponsorIndex = _playerViewModel.GetUseSponsorItemIndex(eSponsorType.Boat);
            // 없으면 기본
            if (sponsorIndex <= 0)
            {
                ChangeSponsor(1500);
                return;
            }
    
            ChangeSponsor(sponsorIndex);
        }

        /// <summary>
        /// Boat 텍스쳐를 변경합니다.
        /// </summary>
        public void ChangeSponsor(int sponsorIndex)
        {
            // Example: index 12 loads Texture/Boat/SYSAFEN_Sponsor_12_A for the body and
            // SYSAFEN_Sponsor_12_B for the sponsor renderer. A missing file yields null.
            string boatBodyPath = $"Texture/Boat/SYSAFEN_Sponsor_{sponsorIndex}_A";
            string boatSponsorPath = $"Texture/Boat/SYSAFEN_Sponsor_{sponsorIndex}_B";

            Texture boatBody = Resources.Load<Texture>(boatBodyPath);
            Texture boatSponsor = Resources.Load<Texture>(boatSponsorPath);

            ChangeTexture(_bodyRenderer, boatBody);
            ChangeTexture(_sponsorRenderer, boatSponsor);
        }

        /// <summary>
        /// Works like the player version, but after the swap it frees the previous texture with
        /// Resources.UnloadAsset. The same non-null texture is left in place, so it is never
        /// unloaded while it is still shown.
        /// </summary>
        static void ChangeTexture(Renderer renderer, Texture texture)
        {
            var oldTexture = renderer.material.mainTexture;
            
            if (oldTexture != null && oldTexture == texture)
            {
                return;
            }
            
            renderer.material.mainTexture = texture;

            if (oldTexture != null)
            {
                Resources.UnloadAsset(oldTexture);
            }
        }
    }
}

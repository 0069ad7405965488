using UnityEngine;

namespace SYSAFEN
{
/// <summary>
/// Sets the boat's body and sponsor textures, A for the body and B for the sponsor decal.
/// </summary>
public class Boat : MonoBehaviour
{
	[SerializeField]
	private Renderer _bodyRenderer;

	[SerializeField]
	private Renderer _sponsorRenderer;

    public void SetUseSponsorItems()
    {
        var inventoryVM = BaseFrame.BF_App.Ioc.GetInstance<InventoryViewModel>();
        var useItemIndex = inventoryVM.GetUseSponsorItemIndex(BaseFrame.BF_Enum.eSponsorType.Boat);
        // AI 에 보트가 나타나는 상좌에 대한 처리를 불가피하게 Boat 에서 처리해준다.
        if (useItemIndex <= 0)
        {
            // Without an equipped sponsor the boat shows texture set 1500 instead of staying
            // blank.
            ChangeSponsor(1500);
            return;
        }

        ChangeSponsor(useItemIndex);
    }

	public void ChangeSponsor(int sponsorIndex)
	{
		var textureNameA = string.Format("Texture/Boat/SYSAFEN_Sponsor_{0}_A", sponsorIndex);
		var textureNameB = string.Format("Texture/Boat/SYSAFEN_Sponsor_{0}_B", sponsorIndex);
		var textureA = Resources.Load<Texture>(textureNameA);
		var textureB = Resources.Load<Texture>(textureNameB);

		ChangeTexture(_bodyRenderer, textureA);
		ChangeTexture(_sponsorRenderer, textureB);
	}

	private static void ChangeTexture(Renderer renderer, Texture texture)
	{
		var oldTexture = renderer.material.mainTexture;
		if (oldTexture != null && oldTexture == texture) return;

		renderer.material.mainTexture = texture;

		// 텍스쳐를 바꿔줄 때 예전에 사용하던 텍스쳐를 언로드 하도록 한다.
		// 강제로 언로드 해주지 않으면 Material.mainTexture 를 사용할 때 Texture 가 누수된다.
		if (oldTexture != null)
		{
			Resources.UnloadAsset(oldTexture);
		}
	}
}
}

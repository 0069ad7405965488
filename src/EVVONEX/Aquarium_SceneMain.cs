/*
 * Scene entry point that, on Start, pushes the Aquarium_Ui game UI once; the spawn and despawn
 * hooks have no body.
 */
using UnityEngine;
using UnityEngine.UI;
using LORNEREX;
using DG.Tweening;

namespace EVVONEX
{
	public class Aquarium_SceneMain : IBaseSceneMain
	{
		public MeshRenderer meshAquariumBg;

		private void Start()
		{
			Init();
		}

		public override void Init()
		{
			// Init is public and is also run by Start, and this flag stops the UI from being
			// pushed a second time.
			if (isInit)
			{
				return;
			}
			isInit = true;

			Transform obj_aqua = UiNavigation.PushGameUi(BF_Enum.eGameUi.Aquarium_Ui);
		}

		private void Spawn()
		{
		}

		public void Respawn()
		{

		}

		private void OnDestroy()
		{
			AllDespawn();
		}

		public void AllDespawn()
		{
		}
	}
}

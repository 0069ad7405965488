using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SYSAFEN;
using UnityEngine;
using static BaseFrame.BF_Enum;

namespace BaseFrame
{
    /// <summary>
    /// The save being played (PlayerBundleV2), kept as JSON in local data under KEY_USER_DATA and the player's
    /// platform id. A version-1 save (PlayerData) is moved into the current form when it is loaded.
    /// </summary>
    public class BF_DataManager : BF_Singleton<BF_DataManager>
    {
        private const string KEY_UNIT_LENGTH = "KEY_UNIT_LENGTH";
        private const string KEY_UNIT_WEIGHT = "KEY_UNIT_WEIGHT";

        /// <summary>Whose save is loaded: the platform player id, or the device id for a guest.</summary>
        public string platformID = string.Empty;

        public PlayerBundleV2 playerData;

        private string SaveKey(string id)
        {
            return BF_Define.KEY_USER_DATA + "_" + id;
        }

        /// <summary>Loads the save of platformID, or makes a new one when it has none.</summary>
        public void LoadPlayerLocalData()
        {
            playerData = Parse(BF_Save.LoadStringLocalData(SaveKey(platformID)));
        }

        public void SavePlayerLocalData()
        {
            if (playerData == null)
                return;
            BF_Save.SaveStringLocalData(SaveKey(platformID), GetStringPlayerLocalData());
        }

        public string GetStringPlayerLocalData()
        {
            return JsonConvert.SerializeObject(playerData);
        }

        /// <summary>Takes a save string from the cloud as this player's save.</summary>
        public void LoadFromCloud(string data)
        {
            playerData = Parse(data);
            SavePlayerLocalData();
        }

        private static PlayerBundleV2 Parse(string data)
        {
            if (string.IsNullOrEmpty(data))
                return PlayerBundleV2.GenerateNew();

            var json = JObject.Parse(data);
            PlayerBundleV2 bundle;
            if ((int?)json["version"] >= 2)
            {
                bundle = json.ToObject<PlayerBundleV2>();
            }
            else
            {
                bundle = new PlayerBundleV2();
                PlayerBundleV2.Migration(json.ToObject<PlayerData>(), bundle);
            }
            bundle.CleanUp();
            return bundle;
        }

        public bool CheckEqualPlatformID(string id)
        {
            return platformID == id;
        }

        /// <summary>Puts the save's place in the game and the unit settings into BB_GlobalData.</summary>
        public void GlobalDataApply()
        {
            int stage = playerData.PlayStateGroup.lastStageIndex;
            BB_GlobalData.curMapId = stage;
            BB_GlobalData.prevMapid = stage;
            BB_GlobalData.curWorldMapIndex = stage / 10000 * 10000;
            BB_GlobalData.prevWorldMapIndex = BB_GlobalData.curWorldMapIndex;
            BB_GlobalData.curUnitLength = LoadCurrentLengh();
            BB_GlobalData.curUnitLengthFish = BB_GlobalData.curUnitLength == eLengthUnit.yd ? eLengthUnit.yd : eLengthUnit.cm;
            BB_GlobalData.curUnitWeight = LoadCurrentWeight();
        }

        public void SaveCurrentLengh(eLengthUnit unit)
        {
            PlayerPrefs.SetInt(KEY_UNIT_LENGTH, (int)unit);
            BB_GlobalData.curUnitLength = unit;
            BB_GlobalData.curUnitLengthFish = unit == eLengthUnit.yd ? eLengthUnit.yd : eLengthUnit.cm;
        }

        public eLengthUnit LoadCurrentLengh()
        {
            return (eLengthUnit)PlayerPrefs.GetInt(KEY_UNIT_LENGTH, (int)eLengthUnit.cm);
        }

        public void SaveCurrentWeight(eWeightUnit unit)
        {
            PlayerPrefs.SetInt(KEY_UNIT_WEIGHT, (int)unit);
            BB_GlobalData.curUnitWeight = unit;
        }

        public eWeightUnit LoadCurrentWeight()
        {
            return (eWeightUnit)PlayerPrefs.GetInt(KEY_UNIT_WEIGHT, (int)eWeightUnit.kg);
        }

        /// <summary>
        /// After an in-game platform login: a guest's save (kept under the device id) moves to the platform
        /// account when that account has no save of its own. Either way the game no longer starts as a guest.
        /// </summary>
        public void CheckSaveDataFromGuestData()
        {
            string accountId = PlatformService.Game.PlayerId;
            if (string.IsNullOrEmpty(accountId) || platformID != BF_SystemInfomation.USER_ID)
                return;

            if (playerData != null && string.IsNullOrEmpty(BF_Save.LoadStringLocalData(SaveKey(accountId))))
            {
                string guestKey = SaveKey(platformID);
                platformID = accountId;
                SavePlayerLocalData();
                BF_PlayerPrefs.DeleteKey(guestKey);
            }
            BF_App.Instance.SaveGuestLogin(false);
        }
    }
}

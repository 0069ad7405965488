using System.Collections.Generic;
using BaseFrame;
using UnityEngine;

namespace SYSAFEN
{
    /// <summary>
    /// The game's current state shared between screens: the map being played, the one the world map shows, the
    /// unit settings and the in-game moment. BF_DataManager.GlobalDataApply fills it from the save.
    /// </summary>
    public static class BB_GlobalData
    {
        /// <summary>The stage being played (world + 1000·k).</summary>
        public static int curMapId = 11000;
        /// <summary>The stage the stage screen shows.</summary>
        public static int prevMapid = 11000;
        /// <summary>The world page the world map shows (0 = first world).</summary>
        public static int curWorldMapIndex;
        public static int prevWorldMapIndex;

        public static BF_Enum.eLengthUnit curUnitLength = BF_Enum.eLengthUnit.m;
        public static BF_Enum.eLengthUnit curUnitLengthFish = BF_Enum.eLengthUnit.cm;
        public static BF_Enum.eWeightUnit curUnitWeight = BF_Enum.eWeightUnit.kg;

        public static BF_Enum.eTimeType curTime = BF_Enum.eTimeType.Morning;
        public static BF_Enum.eWeatherType curWeather = BF_Enum.eWeatherType.Sun;

        /// <summary>The casting judgement of each lure action of the current cast.</summary>
        public static BF_Enum.eCastingDecision[] curInGameLureAction = new BF_Enum.eCastingDecision[0];

        public static Vector3 moveDirection = Vector3.zero;
        public static float fishUiDistance;
    }
}

/*
 * Maps each tutorial step to an ordered list of localization keys and hands them out as localized
 * strings. The constructor fills the table once. GetDialogTexts looks up a step, translates each
 * key in order through BF_Localization under the Tutorial category, and returns a new array. When
 * the step has no entry, it logs a warning and returns an empty array.
 */
using EVVONEX;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LORNEREX
{
    public class InGame_TutorialViewModel
    {
        /// <summary>
        /// Key order is the order in which lines are shown, and the controller's highlight logic
        /// reads fixed positions, so inserting or removing a key shifts which line triggers each
        /// overlay.
        /// </summary>
        private readonly Dictionary<TutorialStep, string[]> _textkeyDic;

        public InGame_TutorialViewModel()
        {
            _textkeyDic = new Dictionary<TutorialStep, string[]>();
            // Dictionary.Add throws on a duplicate key, so each step can be added only once.
            _textkeyDic.Add(TutorialStep.TensionHight, new[]{"Tutorial_Ingame_Tention_High"});
            _textkeyDic.Add(TutorialStep.TensionLow, new[]{"Tutorial_Ingame_Tention_Low"});
            _textkeyDic.Add(TutorialStep.Ready, new[]{"Tutorial_Ingame_Ready_1", "Tutorial_Ingame_Ready_2", "Tutorial_Ingame_Casting_1", "Tutorial_Ingame_Casting_2", "Tutorial_Ingame_Casting_3"});
            _textkeyDic.Add(TutorialStep.LureAction, new[]{"Tutorial_Ingame_LureAction_1", "Tutorial_Ingame_LureAction_2", "Tutorial_Ingame_LureAction_3"});
            _textkeyDic.Add(TutorialStep.FightingHook, new[]{"Tutorial_Ingame_Fighting_Hook_1", "Tutorial_Ingame_Fighting_Hook_2", "Tutorial_Ingame_Fighting_Hook_3"
            , "Tutorial_Ingame_Fighting_Hook_4", "Tutorial_Ingame_Fighting_Hook_5"});
            _textkeyDic.Add(TutorialStep.FightingDirectionEvent, new[]{"Tutorial_Ingame_Fighting_Direction_Event_1", "Tutorial_Ingame_Fighting_Direction_Event_2", "Tutorial_Ingame_Fighting_Direction_Event_3"});
            _textkeyDic.Add(TutorialStep.FightingBigChance1, new[]{"Tutorial_Ingame_Fighting_BigChance_1", "Tutorial_Ingame_Fighting_BigChance_2"});
            _textkeyDic.Add(TutorialStep.FightingBigChance2, new[]{"Tutorial_Ingame_Fighting_BigChance_3"});
            _textkeyDic.Add(TutorialStep.FightingBigChance3, new[]{"Tutorial_Ingame_Fighting_BigChance_4"});
            _textkeyDic.Add(TutorialStep.Landing, new[]{"Tutorial_Ingame_Landing_1", "Tutorial_Ingame_Landing_2", "Tutorial_Ingame_Landing_3", "Tutorial_Ingame_Landing_4"});
            // MenuInto has 17 keys; the controller reads indexes up to 15, so this step needs at
            // least 16.
            _textkeyDic.Add(TutorialStep.MenuInto, new[]{"Tutorial_Ready_Menu_Intro_1", "Tutorial_Ready_Menu_Intro_2", "Tutorial_Ready_Menu_Intro_3", "Tutorial_Ready_Menu_Management"
            , "Tutorial_Ready_Menu_Sponsorshinp", "Tutorial_Ready_Menu_Archive", "Tutorial_Ready_Menu_Aquarium", "Tutorial_Ready_Menu_Shop", "Tutorial_Ready_Menu_GoFishing"
            , "Tutorial_Ready_Menu_Etc","Tutorial_Ready_ItemSlot_1", "Tutorial_Ready_ItemSlot_2", "Tutorial_Ready_Bottom_Intro", "Tutorial_Ready_Bottom_WorldMap"
            , "Tutorial_Ready_Bottom_TackleBox", "Tutorial_Ending_1", "Tutorial_Ending_2"});
        }

        public string[] GetDialogTexts(TutorialStep step)
        {
            List<string> result = new List<string>();

            // An unknown step gets a warning and an empty array; the controller treats an empty
            // array as nothing to show.
            if (!_textkeyDic.ContainsKey(step))
            {
                Debug.LogWarningFormat("[Tutorial] : {0} 스탭용 텍스트키가 없습니다", step);
                return result.ToArray();
            }
            
            string[] textKeys = _textkeyDic[step];
            // Each key is translated on every call, and the results keep the key order the
            // controller indexes into.
            result.AddRange(textKeys.Select(textKey => BF_Localization.Instance.GetText(textKey, eTextCategory.Tutorial)));

            return result.ToArray();
        }
    }
}

/*
 * Holds an ordered list of localization keys for each tutorial step and turns a step into its
 * localized dialog lines. The constructor fills the table once. GetDialogTexts looks a step up and
 * localizes its keys, in order, through the Tutorial text category.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BaseFrame;

namespace SYSAFEN
{
    public class InGame_TutorialViewModel
    {
        /// <summary>
        /// Each step maps to the keys of its dialog lines in display order. Dictionary.Add throws
        /// on a repeated step, so each step is added only once.
        /// </summary>
        private readonly Dictionary<TutorialStep, string[]> _textkeyDic;

        public InGame_TutorialViewModel()
        {
            _textkeyDic = new Dictionary<TutorialStep, string[]>();

            /// 긴장도 설명
            _textkeyDic.Add(TutorialStep.TensionHight, new string[]
            {
                "Tutorial_Ingame_Tention_High"
            });
            _textkeyDic.Add(TutorialStep.TensionLow, new string[]
            {
                "Tutorial_Ingame_Tention_Low"
            });

            /// 캐스팅
            _textkeyDic.Add(TutorialStep.Ready, new string[]
            {
                "Tutorial_Ingame_Ready_1",
                "Tutorial_Ingame_Ready_2",
                "Tutorial_Ingame_Casting_1",
                "Tutorial_Ingame_Casting_2",
                "Tutorial_Ingame_Casting_3"
            });

            ///  루어 액션
            _textkeyDic.Add(TutorialStep.LureAction, new string[]
            {
                "Tutorial_Ingame_LureAction_1",
                "Tutorial_Ingame_LureAction_2",
                "Tutorial_Ingame_LureAction_3"
            });

            // The tension steps have one line each, while the fighting steps hold several, read in
            // order.
            _textkeyDic.Add(TutorialStep.FightingHook, new string[]
            {
                "Tutorial_Ingame_Fighting_Hook_1",
                "Tutorial_Ingame_Fighting_Hook_2",
                "Tutorial_Ingame_Fighting_Hook_3",
                "Tutorial_Ingame_Fighting_Hook_4",
                "Tutorial_Ingame_Fighting_Hook_5"
            });
		    _textkeyDic.Add(TutorialStep.FightingDirectionEvent, new string[]
            {
                "Tutorial_Ingame_Fighting_Direction_Event_1", //물고기 랜덤 이벤트
				"Tutorial_Ingame_Fighting_Direction_Event_2", //물고기 랜덤 이벤트
				"Tutorial_Ingame_Fighting_Direction_Event_3", //물고기 랜덤 이벤트
			});

            // The last key of this step is also the whole of FightingBigChance2 and
            // FightingBigChance3, so that line shows on all three steps.
            _textkeyDic.Add(TutorialStep.FightingBigChance1, new string[]
            {
                "Tutorial_Ingame_Fighting_BigChance_1",
                "Tutorial_Ingame_Fighting_BigChance_2",
                "Tutorial_Ingame_Fighting_BigChance_3",
                "Tutorial_Ingame_Fighting_BigChance_4"
            });
            _textkeyDic.Add(TutorialStep.FightingBigChance2, new string[]
            {
                "Tutorial_Ingame_Fighting_BigChance_4"
            });
            _textkeyDic.Add(TutorialStep.FightingBigChance3, new string[]
            {
                "Tutorial_Ingame_Fighting_BigChance_4"
            });

            // Landing has four lines. MenuInto below, with seventeen keys, covers the ready-screen
            // menu walkthrough through to the ending lines.
            _textkeyDic.Add(TutorialStep.Landing, new string[]
            {
                "Tutorial_Ingame_Landing_1",
                "Tutorial_Ingame_Landing_2",
                "Tutorial_Ingame_Landing_3",
                "Tutorial_Ingame_Landing_4"
            });


            /// 첫번째 메뉴 진입까지만
            _textkeyDic.Add(TutorialStep.MenuInto, new string[]
            {
                "Tutorial_Ready_Menu_Intro_1",
                "Tutorial_Ready_Menu_Intro_2",
                "Tutorial_Ready_Menu_Intro_3",
                "Tutorial_Ready_Menu_Management",
                "Tutorial_Ready_Menu_Sponsorshinp",
                "Tutorial_Ready_Menu_Archive",
                "Tutorial_Ready_Menu_Aquarium",
                "Tutorial_Ready_Menu_Shop",
                "Tutorial_Ready_Menu_GoFishing",
                "Tutorial_Ready_Menu_Etc",
                "Tutorial_Ready_ItemSlot_1",
                "Tutorial_Ready_ItemSlot_2",
                "Tutorial_Ready_Bottom_Intro",
                "Tutorial_Ready_Bottom_WorldMap",
                "Tutorial_Ready_Bottom_TackleBox",
                "Tutorial_Ending_1",
                "Tutorial_Ending_2"
            });
        }

        /// <summary>
        /// Returns a new array on each call. A step without keys logs a warning and yields an empty
        /// array rather than null.
        /// </summary>
        public string[] GetDialogTexts(TutorialStep step)
        {
            var dialogList = new List<string>();

            if (_textkeyDic.ContainsKey(step) == false)
            {
                Debug.LogWarningFormat("[Tutorial] : {0} 스탭용 텍스트키가 없습니다", step);
                return dialogList.ToArray();
            }

            var textKeys = _textkeyDic[step];
            // Keys keep their table order, so Ready gives five lines, Ready_1 through Casting_3.
            dialogList.AddRange(textKeys.Select(textKey =>
            {
                return BF_Localization.Instance.GetText(textKey, eTextCategory.Tutorial);
            }));

            return dialogList.ToArray();
        }
    }
}

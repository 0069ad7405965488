/*
 * Game-wide constants for the fishing game, layered on BF_Define by inheritance, so the base
 * class's static language lists, settings keys and ad limits can also be reached through
 * BB_Define. The resource strings are texture paths; most hold a {0} composite-format slot that an
 * item number or name fills, while a few are fixed. The integer groups set table index bases,
 * player data caps, stage and map units, and the reward codes. The float groups hold casting, fish
 * movement, tension and event timings; every member is const except PLAYER_ACCOUNT.
 */
using BaseFrame;
using System;

namespace SYSAFEN
{
	/// <summary>
	/// 게임 규격, 텍스트 경로 정의
	/// </summary>
	[System.SerializableAttribute()]
	public class BB_Define : BF_Define
	{
		//리소스 경로
		public const string ITEM_RESOURCE_BADGE_PATH = "Texture/UI/Item/Thumbnail/Badge/SYSAFEN_mag_badge{0}_icon";
		/// <summary>
		/// Rod, reel, lure and line thumbnails share one folder pattern; with string.Format, 3
		/// turns the rod path into ".../Rod/SYSAFEN_item_rod_thum3".
		/// </summary>
		public const string ITEM_RESOURCE_ROD_PATH = "Texture/UI/Item/Thumbnail/Rod/SYSAFEN_item_rod_thum{0}";
		public const string ITEM_RESOURCE_REEL_PATH = "Texture/UI/Item/Thumbnail/Reel/SYSAFEN_item_reel_thum{0}";
		public const string ITEM_RESOURCE_LURE_PATH = "Texture/UI/Item/Thumbnail/Lure/SYSAFEN_item_lure_thum{0}";
		public const string ITEM_RESOURCE_LINE_PATH = "Texture/UI/Item/Thumbnail/Line/SYSAFEN_item_Line_thum{0}";
		public const string ITEM_RESOURCE_CAPSULE_PATH = "Texture/UI/Item/Thumbnail/Capsule/SYSAFEN_item_capsule_thum{0}";
		/// <summary>
		/// Has no slot: it names a single fixed image beside the numbered capsule thumbnails.
		/// </summary>
		public const string ITEM_RESOURCE_NONE_CAPSULE_PATH = "Texture/UI/Item/Thumbnail/Capsule/SYSAFEN_item_capsule_thum_none";
		/// <summary>
		/// Holds the same text as OBJECT_RODREEL_RESOURCE_PATH below; the two are separate
		/// constants, so editing one leaves the other unchanged.
		/// </summary>
		public const string ITEM_RESOURCE_3DRODREEL_PATH = "Texture/Object/RodReel/SYSAFEN_RodReel_{0}";
		public const string ITEM_RESOURCE_SPONSOR_BOAT_PATH = "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_Boat/SYSAFEN_sponsor_boat_thum{0}";
		public const string ITEM_RESOURCE_SPONSOR_PANTS_BACK_PATH = "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}";
		public const string ITEM_RESOURCE_SPONSOR_PANTS_FRONT_PATH = "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}";
		public const string ITEM_RESOURCE_SPONSOR_CAP_PATH = "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}";
		public const string ITEM_RESOURCE_SPONSOR_SUNGLASSES_PATH = "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}";
		public const string ITEM_RESOURCE_SPONSOR_TSHIRS_BACK_PATH = "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}";
		public const string ITEM_RESOURCE_SPONSOR_TSHIRS_FRONT_PATH = "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}";
		public const string ITEM_RESOURCE_SPONSOR_ARM_PATH = "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}";

		/// <summary>
		/// The slot follows "no", so 2 gives "..._gold_no2_icon".
		/// </summary>
		public const string ITEM_RESOURCE_GOLD_PATH = "Texture/UI/Item/Thumbnail/Shop/Gold/SYSAFEN_Shop_gold_no{0}_icon";		
		public const string ITEM_RESOURCE_DIAMOND_PATH = "Texture/UI/Item/Thumbnail/Shop/Dia/SYSAFEN_Shop_dia_no{0}_icon";

		public const string ITEM_RESOURCE_COMMON_GOLD_PATH = "Texture/UI/Common/SYSAFEN_upmenu_gold_img02";
		public const string ITEM_RESOURCE_COMMON_DIAMOND_PATH = "Texture/UI/Common/SYSAFEN_upmenu_dia_img02";
		/// <summary>
		/// The space before "1" is part of the string and has to match the asset name exactly.
		/// </summary>
		public const string ITEM_RESOURCE_COMMON_EXP_PATH = "Texture/UI/Common/SYSAFEN_Ingame_Landing_XP_icon 1";

		/// <summary>
		/// Here the slot is the whole file name inside the Flag folder.
		/// </summary>
		public const string COUNTRY_RESOURCE_PATH = "Texture/UI/Item/Thumbnail/Flag/{0}";

		public const string OBJECT_RODREEL_RESOURCE_PATH = "Texture/Object/RodReel/SYSAFEN_RodReel_{0}";

		public const string SPONSORITEM_PLAYER_PATH = "Texture/Player/SYSAFEN_Sponsor_{0}";
		/// <summary>
		/// The A and B boat textures are built from the same slot value and differ only in suffix.
		/// </summary>
		public const string SPONSORITEM_BOAT_A_PATH = "Texture/Boat/SYSAFEN_Sponsor_{0}_A";
		public const string SPONSORITEM_BOAT_B_PATH = "Texture/Boat/SYSAFEN_Sponsor_{0}_B";

		public const string TOURNAMENT_MARK_PATH = "Texture/UI/Tournament/TournamentMark/TournamentMark{0}";

		//TABLE_ITEM 필드 index
		public const int TABLE_ITEM_ROD_INDEX = 100;
		/// <summary>
		/// Category bases are spaced 100 apart, from rod at 100 up to the exp-up potion at 700.
		/// </summary>
		public const int TABLE_ITEM_REEL_INDEX = 200;
		public const int TABLE_ITEM_LURE_INDEX = 300;
		public const int TABLE_ITEM_LINE_INDEX = 400;
		public const int TABLE_ITEM_POTION_ATTACK_INDEX = 500;
		public const int TABLE_ITEM_POTION_SPEED_INDEX = 600;
		public const int TABLE_ITEM_POTION_EXPUP_INDEX = 700;

		//DB데이터 max
		public const int PLAYER_MAX_GOLD = 100000;
		/// <summary>
		/// Being const, these caps are copied into each use at compile time, so code compiled
		/// against old values keeps them until it is rebuilt.
		/// </summary>
		public const int PLAYER_MAX_DIAMOND = 1000000;
		public const int PLAYER_MAX_LEVEL = 60;
		public const int PLAYER_MAX_EXP = 8806547;
		public const int PLAYER_MAX_ATTACK = 1000;
		public const float PLAYER_MAX_ROLLING_REEL_SPPED = 10.0f;
		public const int PLAYER_MAX_LINE_LENGTH = 10000;
		public const float PLAYER_MAX_ATTACK_SPEED = 10.0f;
        /// <summary>
        /// A nickname length is bounded by 2 at the low end and 8 at the high end.
        /// </summary>
        public const int PLAYER_MIN_NICKNAME = 2;
        public const int PLAYER_MAX_NICKNAME = 8;

		//STAGE_DATA
		public const float STAGE_EXP_BUFF_COOLTIME = 300;
        /// <summary>
        /// All three buff cooltimes use the same 300.
        /// </summary>
        public const float STAGE_COIN_BUFF_COOLTIME = 300;
        public const float STAGE_LUCKY_BUFF_COOLTIME = 300;

		/// <summary>
		/// Equals 3 × STAGE_UNIT.
		/// </summary>
		public const int STAGE_MAX_INDEX = 3000;

		//STAGE_DATA_CHECK
		public const int STAGE_UNIT = 1000;
		/// <summary>
		/// MAP_UNIT is ten stage units, and MAP_MAX_INDEX is 4 × MAP_UNIT = 40000.
		/// </summary>
		public const int MAP_UNIT = 10000;
		public const int MAP_MAX_INDEX = 40000;
		/// <summary>
		/// The five reward thresholds rise: 10, 30, 50, 70, 100.
		/// </summary>
		public const int MAP_REWARD_COUNT1 = 10;
		public const int MAP_REWARD_COUNT2 = 30;
		public const int MAP_REWARD_COUNT3 = 50;
		public const int MAP_REWARD_COUNT4 = 70;
		public const int MAP_REWARD_COUNT5 = 100;

		public const float CASTING_LIMITE_TIME = 10.0f;

		//InGameCastingPowerBar.cs::
		public const float CASTING_PERFACT_GAP = 15.0f;
		/// <summary>
		/// The perfect window (15) is narrower than the good window (60).
		/// </summary>
		public const float CASTING_GOOD_GAP = 60.0f;

		public const int BIGCHANCE_MAX_SCORE = 100;
		public const float FISH_MOVE_LIMITE = 10.0f;
		public const float FISH_MOVE_FRONT_LIMIT = 5.0f;
		/// <summary>
		/// The rear limit (35) is seven times the front limit (5).
		/// </summary>
		public const float FISH_MOVE_REAR_LIMIT = 35.0f;

		//InGame_Data_RodReel.cs::
		public const float REEL_IN_VALUE = 21.0f;
		public const float REEL_OUT_VALUE = 22.0f;

		//InGame_Data_tension.cs::
		public const float TENSION_RANDOM_VALUE_TIME = 3.0f;

		//InGame_Data_Event.cs::
		public const float COMMAND_EVENT_SUC_TIME = 1.0f;
		public const float EVENT_MANAGER_TIME = 2.0f;
		public const float BIGCHANCE_TIME = 2.0f;
		public const float BIGCHANCE_AUTO_PLAY_TIME = 0.5f;

		//InGame_Data_tension.cs::
		public const int TENSION_OUT_MAX_COUNT = 60;
		/// <summary>
		/// The warning band runs from 0.05 to 0.95.
		/// </summary>
		public const float TENSION_WARNING_MIN_VALUE = 0.05f;
		public const float TENSION_WARNING_MAX_VALUE = 0.95f;
		/// <summary>
		/// The limit lines rise 0.75 &lt; 0.85 &lt; 0.96, and the last one lies above the 0.95
		/// warning maximum.
		/// </summary>
		public const float TENSION_LIMITE_LINE_VALUE1 = 0.75f;
		public const float TENSION_LIMITE_LINE_VALUE2 = 0.85f;
		public const float TENSION_LIMITE_LINE_VALUE3 = 0.96f;

		//InGame_Data_CastingBar.cs::
		public const float FISH_MOVE_EVENT_SPEED = 0.5f;
		/// <summary>
		/// The speeds order as event 0.5 &lt; normal 2 &lt; fast 4.
		/// </summary>
		public const float FISH_MOVE_NOMAL_SPEED = 2.0f;
		public const float FISH_MOVE_FAST_SPEED = 4.0f;
		public const float DIRECTION_EVENT_TIME = 3.5f;
		/// <summary>
		/// The landing scales grow S 0.5, M 0.7, L 1.1; only L is above 1.
		/// </summary>
		public const float LANDING_FISH_SCALE_S = 0.5f;
		public const float LANDING_FISH_SCALE_M = 0.7f;
		public const float LANDING_FISH_SCALE_L = 1.1f;

		//보상 리스트에 후처리
		public const int REWARD_GOLD = 0;
        /// <summary>
        /// The reward codes are 0, -1 and -2, all non-positive.
        /// </summary>
        public const int REWARD_DIAMOND = -1;
        public const int REWARD_EXP = -2;

		// AquariumSceneMananger.cs::Update(), Player.cs::UpdatePlayerLevel()시 몬스터 출현시킬 스테이지 레벨 체크 간격
		public const int INTERVAL_NPC_CATCH = 30;


        /// <summary>
        /// Unlike the constants above, this is a mutable static field, so it can be reassigned at
        /// runtime; it starts as eAccountType.L.
        /// </summary>
        public static BF_Enum.eAccountType PLAYER_ACCOUNT = BF_Enum.eAccountType.L;
    }
}

using UnityEngine;
using System;
using BaseFrame;
namespace BaseFrame
{	
	/// <summary>
	/// 게임 규격, 텍스트 경로 정의
	/// </summary>
	[System.SerializableAttribute()]
	public class BF_Define
	{
		// 언어목록
		public static string[] aLanguage =
		{
			"Korean",
			"English",
			"Chinese (Traditional)",
			"Japanese",
			"French (France)",
			"German",
            "Thai",
            "Indonesian",
		};

        /// <summary>
        /// Entry i names the same language as aLanguage[i]; both hold eight entries, so keep them
        /// in the same length and order.
        /// </summary>
        public static string[] aLanguageName =
        {
            "한국어", 
            "English",
            "繁體字",
            "日本語", 
            "français",
            "Deutsch",
            "ภาษาไทย",
            "Bahasa Indonesia",
        };

		// 리더보드 키
		public static string[] aLeaderBoardID = 
		{
			"leaderBoard1", 
			"leaderBoard2",
		};

		// 업적 키
		public static string[] aAcievementID =
		{
			"achievement1",
			"achievement2",
			"achievement3",
			"achievement4",
			"achievement5",
		};

		// 악세사리를 뼈대에 연결하기위해 사용됨
		public static string[] aAccessoriesBoneName = 
		{
			"Bip001 HeadNub",
			"Bip001 Neck",
			"Bip001 Spine1",
			"Bip001 L Hand",
			"Bip001 R Hand",
			"Bip001 L Foot",
			"Bip001 R Foot" 
		};

		// multiplayer 최소 참가 인원
		public static int MIN_MULTI_PLAYER_COUNT = 2;
		/// <summary>
		/// Min and max are both 2, so a match has exactly two players; these fields are static and
		/// writable, not readonly.
		/// </summary>
		public static int MAX_MULTI_PLAYER_COUNT = 2;

		// 캐릭터 이미지 파일 이름
		public static readonly string PLAYER_IMAGE_FILE_NAME = "playerImage.png";

		/// <summary>
		/// Each key string equals its field name, and changing a string changes the key the setting
		/// is saved and read under.
		/// </summary>
		public static readonly string KEY_SETTING_SOUND = "KEY_SETTING_SOUND";
		public static readonly string KEY_SETTING_SOUND_BGM = "KEY_SETTING_SOUND_BGM";
		public static readonly string KEY_SETTING_SOUND_EFFECT = "KEY_SETTING_SOUND_EFFECT";
		public static readonly string KEY_SETTING_VIBRATION = "KEY_SETTING_VIBRATION";
		public static readonly string KEY_SETTING_PUSH = "KEY_SETTING_PUSH";
		public static readonly string KEY_SETTING_LANGUAGE = "KEY_SETTING_LANGUAGE";
		public static readonly string KEY_CHECK_AGREE = "KEY_CHECK_AGREE";
		
		/// <summary>
		/// These keys follow the same rule as the setting keys above.
		/// </summary>
		public static readonly string KEY_CHECK_ACCOUNT = "KEY_CHECK_ACCOUNT";
		public static readonly string KEY_USER_DATA = "KEY_USER_DATA";
		
		// 디폴트 해상도
		public static readonly float DEFAULT_RESOLUTION_WIDTH = 720;
		public static readonly float DEFAULT_RESOLUTION_HEIGHT = 1280;
		
		// 물고기 출현 PUSH 아이디 최대값
		public static readonly int AQUARIUM_MAX_LOCAL_PUSH_ID = 1;
		
		// 빌링 게임 타입
		public static readonly string VELROVO_GAMEID = "YOUR_GAME_ID";

		/// <summary>
		/// Game types are the strings "0" and "1", not numbers, so they must be compared as text.
		/// </summary>
		public static readonly string FREE_GAME = "0";
		public static readonly string CHARGE_GAME = "1";
		
		public static readonly int VELROVO_BILLING_SERVER = 1;

		// 게스트 로그인 방식 저장 키값
		public static readonly string KEY_CHECK_GUEST_LOGIN = "KEY_CHECK_GUEST_LOGIN";

		// 로그인 시도 횟수 저장
		public static readonly string KEY_CHECK_LOGIN_TRY_COUNT = "KEY_CHECK_LOGIN_TRY_COUNT";

		//플랫폼에 게스트 닉네임
		public static readonly string GUEST_NICK_NAME = "GUEST";

		// 리더보드 키
		public static string[] aSYSAFENLeaderBoardID = 
		{
			"World_Ranking"	// 리더보드_본서버	
		};

		//보상 레벨
		public static int[] aAcievementReachLevel =
		{
			10,
			20,
			30,
			40,
			50,
			60
		};

		//보상 레벨 업적
		public static string[] aSYSAFENAcievementID =
		{
			"Reach_Level_10",
			"Reach_Level_20",
			"Reach_Level_30",
			"Reach_Level_40",
			"Reach_Level_50",
			"Reach_Level_60"
		};

		//히든 수족관 슬릇 추가량
		public static readonly int ADD_AQUARIUM_SLOT_COUNT = 2;

		// 플랫폼 최대 로그인 시도 횟수 정의
		public static readonly int MAX_PLATFORM_LOGIN_TRY_COUNT = 3;

		//어드몹 생성 가능 레벨
		public static readonly int ENABLE_ADMOB_PLAYER_LEVEL = 5;

		// 로딩중에 어드몹 최대생성 횟수
		public static readonly int MAX_ADMOB_LANDING_COUNT = 3;

		// From this level on, an interstitial comes after fewer landings (MIN_ADMOB_LANDING_COUNT).
		public static readonly int CHANGE_ADMOB_PLAYER_LEVEL = 15;

		public static readonly int MIN_ADMOB_LANDING_COUNT = 2;
		
		// 광고 닫혀도 일정시간 어드몹 안나오게
		public static readonly float ADMOB_CLOSE_DELAY_TIME = 0;
	}
}

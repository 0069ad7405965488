/*
 * Defines integer code enums and row structs for the game's data tables, with no methods and no
 * shared state. Each enum pins every member to an explicit number, so stored codes keep their
 * meaning even if members are reordered. Every tbl_ struct opens with a hasValue flag, which is
 * false in a default instance, so a zeroed row can be told apart from a filled one. All of them
 * except tbl_fishStatus also carry an index field. Lower_Count holds plain counters and has no
 * such flag.
 */
using System;

namespace BaseFrame
{
	/// <summary>
	/// The tbl_sponsor.gainwayType codes, as SponsorShip_Ui and the Management counts read them
	/// (1 scenario … 6 roulette).
	/// </summary>
	public enum SPONSOR_GETWAY
	{
		/// <summary>
		/// The codes start at 1, so a default SPONSOR_GETWAY is 0 and matches no member. Casting an
		/// out-of-range int such as 0 or 7 does not throw; it yields an unnamed value that none of
		/// these members equals.
		/// </summary>
		SCENARIO					= 1,
		TOURNAMENT					= 2,
		REWARDBOX					= 3,
		CASH						= 4,
		LUCKY						= 5,
		ROULLETE					= 6,
	}

	/// <summary>
	/// None is 0, so an uninitialized field of this type reads as None rather than Gold.
	/// </summary>
	public enum eAquariumLackCostType
	{
		None						= 0,
		Gold						= 1,
		Diamond					= 2,
	}

	public enum eAquariumSellType
	{
		SelectFish					= 0,
		AllMaxFish					= 1,
		AllFish					= 2,
	}

	/// <summary>
	/// Close is 0, so a slot status left at its default reads as closed.
	/// </summary>
	public enum eAquariumSlotStatus
	{
		Close						= 0,
		Open						= 1,
	}

	/// <summary>
	/// Max is 3, which equals the count of the three members before it, and it is still a member
	/// that a cast from 3 produces.
	/// </summary>
	public enum eAquariumSlotType
	{
		Fish						= 0,
		Empty						= 1,
		AddSlot					= 2,
		Max						= 3,
	}

	/// <summary>
	/// UltimateMobile is 0 here and in eLocalPushType, so a zeroed field of either type selects
	/// UltimateMobile.
	/// </summary>
	public enum eBillingSystemType
	{
		UltimateMobile				= 0,
		Velrovo					= 1,
	}

	public enum eLocalPushType
	{
		UltimateMobile				= 0,
		Igaworks					= 1,
	}

	/// <summary>
	/// Title is 0, so a login position left at its default reads as Title.
	/// </summary>
	public enum ePlatformLoginPos
	{
		Title						= 0,
		InGame						= 1,
		BackgroundResume			= 2,
	}

	public enum ePopupManagementType
	{
		Myinfo						= 0,
		Sponsor					= 1,
	}

	public enum ePopupScrollInfoType
	{
		Agree						= 0,
		Item						= 1,
	}

	/// <summary>
	/// Values run without gaps from 0 to 29, so any stored int in that range casts straight to a
	/// member; for example, (eTextCategory)23 is tbl_sponsor. Null is 0 and is what a default value
	/// reads as.
	/// </summary>
	public enum eTextCategory
	{
		Null						= 0,
		Common						= 1,
		Permission					= 2,
		Title						= 3,
		BaseInfo					= 4,
		Lobby						= 5,
		Shop						= 6,
		Setting					= 7,
		Popup						= 8,
		Tip						= 9,
		Sponsor					= 10,
		DailyQuest					= 11,
		Archive					= 12,
		CommonFish					= 13,
		Ingame						= 14,
		WorldMap					= 15,
		CommonPlayer				= 16,
		Stage						= 17,
		tbl_item					= 18,
		tbl_shop					= 19,
		tbl_character				= 20,
		tbl_fishInfo				= 21,
		tbl_talk					= 22,
		tbl_sponsor				= 23,
		tbl_stage					= 24,
		tbl_quest					= 25,
		tbl_tournamentRule			= 26,
		tbl_badge					= 27,
		Aquarium					= 28,
		Tutorial					= 29,
	}

	/// <summary>
	/// Each tbl_ struct is a value type, so assigning one copies its fields. Array fields are
	/// references, though, so a copy and the original share the same arrays.
	/// </summary>
	public struct tbl_ai
	{
		/// <summary>
		/// A default instance has index 0 as well, so this flag, not the index, is what separates a
		/// real row from an empty one.
		/// </summary>
		public bool hasValue;
		public Int32 index;
		public Int32 gender;
		public Int32 age;
		public string name;
		public string country;
	}

	public struct tbl_aquarium
	{
		public bool hasValue;
		public Int32 index;
		public string name;
		public Int32 costType;
		public Int32 cost;
		/// <summary>
		/// slotCostType and slotCost are separate arrays with no shared length field, and both are
		/// null in a default instance.
		/// </summary>
		public Int32[] slotCostType;
		public Int32[] slotCost;
		public Int32 startSlotCount;
		public Int32 maxSlotCount;
		public Int32 growthTime;
	}

	public struct tbl_badge
	{
		public bool hasValue;
		public Int32 index;
		public string name;
		public Int32 attackIncrease;
		public float speedUp;
		public float goldUp;
		public float chaDexIncrease;
		public float lineLength;
	}

	public struct tbl_eventGroup
	{
		public bool hasValue;
		public Int32 index;
		/// <summary>
		/// The four arrays are independent fields: each is null until set, and the struct does not
		/// force their lengths to match.
		/// </summary>
		public Int32[] eventType;
		public float[] value;
		public Int32[] probability;
		public float[] duration;
	}

	public struct tbl_fishInfo
	{
		public bool hasValue;
		public Int32 index;
		public Int32 fishType;
		public string name;
		public Int32 poolIndex;
		public float length;
		public float weight;
		public Int32 statusType;
		public float luckyRate;
		/// <summary>
		/// The three lucky item arrays are separate references, each null in a default instance and
		/// of any length once set.
		/// </summary>
		public Int32[] luckyItemList;
		public float[] luckyItemRateList;
		public Int32[] luckyItemCountList;
		public float specialRate;
		public float containValue;
		public Int32 renewType;
		public Int32 renewAmounts;
		public Int32[] rewardCatchCounts;
		public Int32[] rewardCatchGold;
		public Int32[] continueCost;
		public Int32 retryCost;
		public Int32 worldRecordIndex;
		public float positionX;
		public float positionY;
		public float uiScale;
		public float scaleBookUI;
		public float scaleAqua;
		public float scaleAquaUI;
		public float scaleFailUI;
		public float scaleQuestUI;
		public float scaleFighting;
		public float gradeSSS;
		public float gradeSS;
		public float gradeS;
		public float gradeA;
		public float gradeB;
		public float gradeC;
		public float gradeD;
		public float statusWeight;
		public float expLvValueMin;
		public float expLvValueMax;
		public float expFishLvWeight;
		public float goldLvValueMin;
		public float goldLvValueMax;
		public float goldFishLvWeight;
		public Int32[] recommendLure;
	}

	/// <summary>
	/// This is the one tbl_ struct with no index field; it carries statusType and level instead.
	/// </summary>
	public struct tbl_fishStatus
	{
		public bool hasValue;
		public Int32 statusType;
		public Int32 level;
		public Int32 hp;
		public Int32 strength;
		public float desxterity;
		public Int32 defence;
		public Int32 rewardExp;
		public Int32 rewardGold;
		public Int32 continueCost;
		public Int32 retryCost;
	}

	public struct tbl_item
	{
		public bool hasValue;
		public Int32 index;
		public Int32 type;
		public string name;
		public string iconImageName;
		public Int32 tier;
		public Int32 needLevel;
		public Int32 grade;
		public Int32 stackAmount;
		public Int32 buyAmount;
		public Int32 attack;
		public float attackSpeed;
		public float dexterity;
		public float range;
		public Int32 weight;
		public float hpDecrease;
		public Int32[] fishSizeType;
		public Int32[] fishFavor;
		public Int32 lureActionCount;
		public float[] pinSpeed;
		public float attackUp;
		public float speedUp;
		public float expUp;
		public Int32 priceGold;
		public Int32 priceDiamond;
		public Int32 sizeType;
		public Int32[] fishList1;
		public Int32[] fishList2;
		public Int32[] fishList3;
	}

	public struct tbl_pool
	{
		public bool hasValue;
		public Int32 index;
		public string category;
		public string path;
		public string prefabName;
		public Int32 preloadAmount;
		public bool bLimiInstances;
		public Int32 limitAmount;
		public bool bLimitFIFO;
		public string parentName;
	}

	public struct tbl_quest
	{
		public bool hasValue;
		public Int32 index;
		public Int32 questType;
		public string name;
		public Int32 indexNext;
		public Int32 stageId;
		public Int32 itemId;
		public Int32 itemConditionType;
		public Int32 itemCount;
		public Int32[] fishIdList;
		public Int32[] fishCountsList;
		public Int32 fishCount;
		public float fishWeight;
		public float fishSumWeight;
		public float fishLength;
		public float fishSumLength;
		public Int32 functionType;
		public Int32 functionCounts;
		public Int32 gainGoldCounts;
		public Int32[] rewardItemIdList;
		public Int32[] rewardItemCountsList;
		public Int32 rewardSponsorId;
		public Int32 rewardGold;
		public Int32 rewardDiamond;
		public Int32 rewardExp;
		public Int32 questForm;
	}

	/// <summary>
	/// Lists and rates sit side by side as Int32 and float arrays, for example itemLists with
	/// itemRate and itemCounts. Each array is its own reference and may be null or of any length.
	/// </summary>
	public struct tbl_rewardBox
	{
		public bool hasValue;
		public Int32 index;
		public Int32 grade;
		public float[] categoryRate;
		public Int32[] itemLists;
		public float[] itemRate;
		public Int32[] itemCounts;
		public Int32[] sponsorLists;
		public float[] sponsorRate;
		public Int32[] moneyAmountLists;
		public float[] moneyRate;
		public Int32[] retryPrice;
		public Int32[] retrtType;
	}

	public struct tbl_shop
	{
		public bool hasValue;
		public Int32 index;
		public Int32 type;
		public Int32 priceCash;
		public Int32[] itemList;
		public Int32[] itemCount;
		public Int32 amountGold;
		public Int32 amountGoldBonus;
		public Int32 amountDiamond;
		public Int32 amountDiamondBonus;
	}

	public struct tbl_sponsor
	{
		public bool hasValue;
		public Int32 index;
		public string name;
		public Int32 type;
		/// <summary>
		/// gainwayType is a plain Int32, not SPONSOR_GETWAY, so comparing it with a member needs a
		/// cast; for example, (int)SPONSOR_GETWAY.CASH is 4.
		/// </summary>
		public Int32 gainwayType;
		public Int32 needDiamond;
		public Int32 gainLocationIndex;
		public float luckyRateUp;
		public float specialRateUp;
		public Int32 attackIncrease;
		public float rangeIncrease;
		public float expUp;
		public Int32 goldIncrease;
		public Int32 escapeRateDown;
		public Int32 duraction;
		public Int32 extraBuyType;
		public Int32 extraBuyAmount;
	}

	public struct tbl_stage
	{
		public bool hasValue;
		public Int32 index;
		public Int32 stageType;
		public string name;
		public Int32 grade;
		public Int32 fishLevelMax;
		public Int32 fishLevelMin;
		public Int32[] fishListCommon;
		public Int32[] fishListGeneral;
		public float[] rateList;
		public Int32 unlockLevel;
		public Int32 unlockCost;
		public Int32 questListScenarioFinal;
		public Int32[] questListScenarioFirst;
		public Int32[] questListScenarioSecond;
		public Int32[] questListScenarioThird;
		public Int32[] questListRepeat;
		public Int32[] TournmentRuleList;
		public Int32 poolIndex;
		public float baseTemperature;
		/// <summary>
		/// Positions are stored as float arrays rather than vectors, so the type does not fix how
		/// many elements each one holds.
		/// </summary>
		public float[] stagePosition;
		public float[] licencePosition;
		public float[] boatStartPosition1;
		public float[] boatEndPosition1;
		public float[] boatStartPosition2;
		public float[] boatEndPosition2;
		public Int32 recommendLevel;
		public Int32 archiveRewardAmount;
	}

	public struct tbl_tournamentRule
	{
		public bool hasValue;
		public Int32 index;
		public string name;
		public Int32 ruleType;
		public Int32[] objectFishList;
		public Int32[] tournamentRuleValue;
		public Int32[] objectFishCounts;
		public float objectStandard;
		public Int32 tournamentPlayTime;
		public Int32 tournamentReadyTime;
		/// <summary>
		/// Each rewardListN has a matching rewardCountsN, with N taking 1, 2, 3, 5, 10, 15 and 20.
		/// All fourteen arrays are null in a default instance.
		/// </summary>
		public Int32[] rewardList1;
		public Int32[] rewardCounts1;
		public Int32[] rewardList2;
		public Int32[] rewardCounts2;
		public Int32[] rewardList3;
		public Int32[] rewardCounts3;
		public Int32[] rewardList5;
		public Int32[] rewardCounts5;
		public Int32[] rewardList10;
		public Int32[] rewardCounts10;
		public Int32[] rewardList15;
		public Int32[] rewardCounts15;
		public Int32[] rewardList20;
		public Int32[] rewardCounts20;
		public Int32 formRule;
		public Int32 formName;
	}

	public struct tbl_user
	{
		public bool hasValue;
		public Int32 index;
		public Int32 level;
		public Int32 exp;
		public Int32 exp_total;
		public Int32 strength;
		public float dexterity;
		public Int32 attack;
		/// <summary>
		/// itemLists and itemAmounts are two separate arrays rather than one array of pairs, so
		/// nothing keeps their lengths equal.
		/// </summary>
		public Int32[] itemLists;
		public Int32[] itemAmounts;
	}

	public struct tbl_adShop
	{
		public bool hasValue;
		public Int32 index;
		public Int32 itemType;
		public Int32 itemIndex;
		public Int32 itemAmounts;
		public Int32 adViewMaxCnt;
		public float adViewCoolTime;
	}

	public struct tbl_levelupEvent
	{
		public bool hasValue;
		public Int32 index;
		public Int32 requiredLevel;
		public Int32[] typeGainReward;
	}

	public struct tbl_package
	{
		public bool hasValue;
		public Int32 index;
		public Int32[] itemList;
		public Int32[] itemCount;
		public Int32 amountGold;
		public Int32 amountDiamond;
		public Int32 maxBuyCounts;
	}

	public struct tbl_reward
	{
		public bool hasValue;
		public Int32 index;
		public Int32[] typeList;
		public Int32[] indexList;
		public Int32[] amountsList;
	}

	/// <summary>
	/// With no hasValue flag, default(Lower_Count) is simply every counter at zero.
	/// </summary>
	public struct Lower_Count
	{
		public Int32 World1SponLowerCnt;
		public Int32 World2LowerSponCnt;
		public Int32 World3LowerSponCnt;
		public Int32 World4LowerSponCnt;
		public Int32 RewardBoxLowerCnt;
		public Int32 CashLowerCnt;
		public Int32 RulletteLowerCnt;
		
		/// <summary>
		/// int and Int32 name the same type, so allCnt holds the same range as the other counters.
		/// </summary>
		public int allCnt;
		
		/// <summary>
		/// These seven counters mirror the seven counts above by name, and haveAllLowerCnt pairs
		/// with allCnt.
		/// </summary>
		public Int32 haveWorld1LowerCnt;
		public Int32 haveWorld2LowerCnt;
		public Int32 haveWorld3LowerCnt;
		public Int32 haveWorld4LowerCnt;
		public Int32 haveRewardLowerCnt;
		public Int32 haveCashLowerCnt;
		public Int32 haveRulletLowerCnt;
		public Int32 haveAllLowerCnt;
	}
}

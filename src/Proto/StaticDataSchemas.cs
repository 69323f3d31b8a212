/*
 * Declares delegate signatures for logging and for byte-array encryption and decryption of static
 * data, plus enums for activity types, recharge labels and item types.
 */
namespace StaticData {
	using UnityEngine;

	using StaticData;
	/// <summary>
	/// The params array lets callers pass any number of values after the format string, including
	/// none.
	/// </summary>
	public delegate void WriteLogDelegate(string format, params object[] args);
	/// <summary>
	/// This defination is used to encrypt static data.
	/// </summary>
	public delegate byte[] EncryptStaticDataDelegate(byte[] data);
	/// <summary>
	/// This defination is used to decrypt static data.
	/// </summary>
	public delegate byte[] DecryptStaticDataDelegate(byte[] data);
	/// <summary>
	/// Values run from 1 to 22 with no zero member, so default(ACTIVITY_TYPE) is 0 and matches no
	/// named value.
	/// </summary>
	public enum ACTIVITY_TYPE : byte {
		SevenDayTarget = 1,
		DoubleReward = 2,
		OnlineReward = 3,
		TotalOnlineReward = 4,
		TotalRecharge = 5,
		TotalConsumption = 6,
		ItemExchange = 7,
		RechargeRebate = 8,
		TotalOnlineGift = 9,
		FirstChargeReward = 10,
		SevenDayCrazy = 11,
		GiftCodeExchange = 12,
		Roulette = 13,
		Compensate = 14,
		ShoppingStreet = 15,
		DayRecharge = 16,
		StarDance = 17,
		DiscountBuy = 18,
		DailyActivity = 19,
		SecretZone = 20,
		ScrapeLottery = 21,
		CoupleDate = 22,
	}

	/// <summary>
	/// With no explicit values, Recommend is 0 and Hot is 1.
	/// </summary>
	public enum ERechargeLabel {
		Recommend,
		Hot,
	}
	
	public enum EItemType {
			None = 0,
			Cloth_Hair = 1,
			Cloth_Coat = 2,
			Cloth_Pant = 3,
			Cloth_Shoes = 4,
			Cloth_Suit = 5,
			Cloth_Hand = 6,
			Cloth_Head = 7,
			Surface_Shirt = 8,
			Surface_Sock = 9,
			Accessory_Hat = 10,
			Accessory_Face = 11,
			Accessory_Wing = 12,
			Accessory_LeftCane = 13,
			Accessory_RightCane = 14,
			Accessory_Shoulder = 15,
			Accessory_Wrist = 16,
			Accessory_Hip = 17,
			Accessory_Arm = 18,
			Accessory_Leg = 19,
			Jewelry_Neck = 25,
			Jewelry_Ear = 26,
			Jewelry_LeftFinger = 27,
			Jewelry_RightFinger = 28,
			Fashion_Body = 29,
			Fashion_Leg = 30,
			Fashion_Eye = 31,
			/// <summary>
			/// Dress_End at 39 sits above every clothing, accessory, jewelry and fashion value (1
			/// to 31) and below Pet at 40; 20 to 24 and 32 to 38 are unassigned.
			/// </summary>
			Dress_End = 39,
			Pet = 40,
			Props_Basic = 50,
			Props_Social = 51,
			Props_Gain = 52,
			Props_Gift = 53,
			Props_Box = 54,
			Props_Match = 55,
			Props_VIP = 56,
			Props_DanceGroup = 57,
			Props_Couple = 58,
			Props_Party = 59,
			Props_Scenario = 60,
			/// <summary>
			/// Max is one above the highest named value, Props_Scenario at 60.
			/// </summary>
			Max = 61,
	}
}

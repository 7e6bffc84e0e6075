/*
 * Each test sets PlayerPrefs or save files, loads the Menu scene with Start, then drives it with
 * Do commands ("call Shop X", "click", "wait"). It then checks the shop's display properties,
 * PlayerPrefs keys, the .dat save files and the Printed log. Coin purchases complete at once. Paid
 * items are granted only when both the in-app store and Host.Server report them paid, and the
 * short waits let those answers arrive.
 */
using Midelio;
using UnityEngine;
using Xunit;

public class ShopTests : Play
{
	/// <summary>
	/// Looked up anew on each access rather than kept in a field, so it follows whatever scene the
	/// latest Start loaded.
	/// </summary>
	ShopController Shop { get { return Get<ShopController>("Shop"); } }

	[Fact]
	public void BrowsePlanesAndBuyOneWithCoins()
	{
		// 2000 coins cover the 1500 price of the Falcon, leaving the 500 checked after buying.
		PlayerPrefs.SetInt("Coins", 2000);
		Start("Menu");
		Do("call Shop NextPlane");
		Assert.Equal("FALCON", Shop.Name);
		Assert.Equal("1,500", Shop.Price);
		Assert.Equal(0.5f, Shop.Armor);
		Assert.Equal(0.8f, Shop.Speed);
		Assert.Equal(0.5f, Shop.FireRate);
		Assert.Equal(0.5f, Shop.Damage);
		// The lock shows while the displayed plane is not owned, and it is cleared once the plane
		// is bought.
		Assert.True(Find("Lock").activeSelf);
		Assert.NotNull(Find("Falcon_0_Model(Clone)"));
		UM_GameServiceManager.instance.Connect();
		Do("call Shop BuyCurrent");
		Assert.Equal(1, PlayerPrefs.GetInt("Falcon"));
		Assert.Equal(1, PlayerPrefs.GetInt("LastValidPlane"));
		Assert.Equal("500", Get<InventoryController>("Inventory").Coins);
		Assert.Contains("[analytics] business const_Falcon COINS 1500", Printed);
		Assert.False(Find("Lock").activeSelf);
		Do("call Shop ChangeSkin 1");
		Assert.True(Find("BuyButtonSkin").activeSelf);
		Do("call Shop BuySkin");
		Assert.Equal(1, PlayerPrefs.GetInt("Falcon_1"));
		Assert.Contains("[games] achievement AchievFalcon_1 unlocked", Printed);
		Assert.Equal("Falcon_1", Shop.GetCurrentPlanePrefab().name);
	}

	[Fact]
	public void TooFewCoinsAsksTheStoreWhichAnswersUnpaid()
	{
		Start("Menu");
		// With no coins set, two steps forward reach Eagle, and BuyCurrent hands the purchase to
		// the store, which answers not paid.
		Do("call Shop NextPlane", "call Shop NextPlane", "call Shop BuyCurrent", "wait 0.1");
		Assert.Contains("[purchases] purchase Eagle: not paid", Printed);
		Assert.Equal(0, PlayerPrefs.GetInt("Hawk_1"));
		Do("call Shop ShowMachineGuns", "call Shop NextPlane", "call Shop BuyMachineGun");
		// Index 1 is the Vulcan costing 100 coins, which a zero balance cannot buy, so its ammo
		// stays 0.
		Assert.Equal(0, Shop.Guns[1].Amount);
		Do("call Shop ShowMachineGuns", "call Shop PreviousPlane", "call Shop ChangeSkin 1");
		// An unowned skin with too few coins shows BuyWarning in place of BuyButton.
		Assert.True(Find("BuyWarning").activeSelf);
		Assert.False(Find("BuyButton").activeSelf);
	}

	[Fact]
	public void RandomRewardGivesAnUnownedPlaneOrSkin()
	{
		Start("Menu");
		for (int i = 0; i < 5; i++)
		{
			Do("call Shop GiveRandomReward");
			// After every reward, the item now displayed is already owned, so no buy button or
			// lock is left showing.
			Assert.False(Find("BuyButton").activeSelf || Find("BuyButtonSkin").activeSelf || Find("Lock").activeSelf);
		}
		int owned = 0;
		// Buying a plane also sets its _0 skin, as the paid-plane and restore tests show. So five
		// rewards (Hawk_1, Falcon, Falcon_1, Eagle, Eagle_1) add up to these seven keys.
		foreach (string key in new[] { "Hawk_1", "Falcon", "Falcon_0", "Falcon_1", "Eagle", "Eagle_0", "Eagle_1" }) owned += PlayerPrefs.GetInt(key);
		Assert.Equal(7, owned);
	}

	[Fact]
	public void GunsAndMissilesAreBoughtWithCoinsAndEquipped()
	{
		PlayerPrefs.SetInt("Coins", 1000);
		Start("Menu");
		Do("call Shop ShowMachineGuns");
		Assert.True(Find("MachineGunPanel").activeSelf);
		Assert.False(Find("Hawk_0_Model(Clone)").activeSelf);
		// The first gun needs no buying and is shown as INFINITE.
		Assert.Equal("INFINITE", Shop.ShowingGunBuyButton);
		Do("call Shop NextPlane");
		Assert.Equal("Vulcan | 0", Shop.ShowingGunInfo);
		Assert.Equal("100 BUY\n+500 AMMO", Shop.ShowingGunBuyButton);
		Assert.Equal(0f, Shop.CanEquipGun);
		Assert.Equal("VulcanIcon", Shop.ShowingGunIcon.name);
		Assert.Equal(0.8f, Shop.ShowingGunFireRatePerc);
		Assert.Equal("EQUIP", Shop.GunEquipStatus);
		Do("call Shop BuyMachineGun", "call Shop EquipMachineGun");
		// 1000 - 100 for the Vulcan = 900.
		Assert.Equal("900", Get<InventoryController>("Inventory").Coins);
		Assert.Equal("Vulcan | 500", Shop.GunInfo);
		Assert.Equal("EQUIPPED", Shop.GunEquipStatus);
		// The bought ammo is also written to ug.dat at the same index.
		Assert.Equal(500, Serializer.LoadSerializableObjectFromFile<Gun[]>(Dir + "/ug.dat")[1].Amount);
		Assert.Equal(1, PlayerPrefs.GetInt("currentGun"));

		Do("call Shop ShowMissiles", "call Shop NextPlane", "call Shop NextPlane");
		Assert.Equal("TYPE: GUIDED", Shop.ShowingMissileType);
		Assert.Equal("400 BUY\nx5", Shop.ShowingMissileBuyButton);
		Do("call Shop BuyMissile", "call Shop EquipMissile");
		Assert.Equal("Hunter | 5", Shop.MissileInfo);
		Assert.Equal("EQUIPPED", Shop.MissileEquipStatus);
		// The guided missile costs 400: 900 - 400 = 500.
		Assert.Equal("500", Get<InventoryController>("Inventory").Coins);
	}

	[Fact]
	public void PaidCoinPackIsValidatedByTheServerAndGrantsCoins()
	{
		Start("Menu");
		Do("call Shop ShowCoins", "call Shop NextPlane");
		Assert.Equal("4500 COINS", Shop.ShowingCoinAmount);
		Assert.Equal("$3.99", Shop.ShowingCoinPrice);
		Do("call Shop BuyCurrentCoinPack", "wait 0.1");
		// The store has not marked the pack paid yet, so nothing is credited.
		Assert.Equal("0", Get<InventoryController>("Inventory").Coins);
		UM_InAppPurchaseManager.instance.MarkPaidForTest("coin_pack_2");
		Do("call Shop BuyCurrentCoinPack", "wait 0.1");
		// Store approval alone is not enough; the server must also confirm before coins are
		// granted.
		Assert.Equal("0", Get<InventoryController>("Inventory").Coins);
		Host.Server.MarkPaidForTest("coin_pack_2");
		Do("call Shop BuyCurrentCoinPack", "wait 0.1");
		Assert.Equal("4,500", Get<InventoryController>("Inventory").Coins);
		Assert.Contains("[server] bought coin_pack_2 3.99", Printed);
		// The log is cleared so the next check sees only what the fresh Start prints.
		Out.GetStringBuilder().Clear();
		Start("Menu");
		// After a paid coin pack, starting again must not print the LowerCenter message.
		Assert.DoesNotContain("shown at LowerCenter", Printed);
	}

	[Fact]
	public void PaidPlaneAndSkinAreGrantedByTheirIds()
	{
		Start("Menu");
		UM_InAppPurchaseManager.instance.MarkPaidForTest("Eagle");
		UM_InAppPurchaseManager.instance.MarkPaidForTest("Eagle_1");
		Host.Server.MarkPaidForTest("Eagle");
		Host.Server.MarkPaidForTest("Eagle_1");
		Do("call Shop NextPlane", "call Shop NextPlane", "call Shop BuyCurrent", "wait 0.1");
		Assert.Equal(1, PlayerPrefs.GetInt("Eagle_0"));
		// Eagle is the third plane, index 2.
		Assert.Equal(2, PlayerPrefs.GetInt("LastValidPlane"));
		Assert.Contains("[analytics] business Eagle USD 2", Printed);
		Do("call Shop ChangeSkin 1", "call Shop BuySkin", "wait 0.1");
		Assert.Equal(1, PlayerPrefs.GetInt("Eagle_1"));
		Assert.Equal(1, PlayerPrefs.GetInt("LastValidSkin"));
		Assert.Contains("[analytics] business Eagle_1 USD 1", Printed);
		Assert.Equal("0", Get<InventoryController>("Inventory").Coins);
	}

	[Fact]
	public void RestoreGrantsEachEarlierPurchase()
	{
		Start("Menu");
		// Hawk_1 is paid at the store only, so restore must skip it and must not report it to the
		// server.
		foreach (string id in new[] { "Falcon", "Falcon_1", "Hawk_1" }) UM_InAppPurchaseManager.instance.MarkPaidForTest(id);
		Host.Server.MarkPaidForTest("Falcon");
		Host.Server.MarkPaidForTest("Falcon_1");
		Do("click Restore", "wait 0.2");
		Assert.Equal(1, PlayerPrefs.GetInt("Falcon"));
		Assert.Equal(1, PlayerPrefs.GetInt("Falcon_0"));
		Assert.Equal(1, PlayerPrefs.GetInt("Falcon_1"));
		Assert.Equal(0, PlayerPrefs.GetInt("Hawk_1"));
		Assert.DoesNotContain("[server] bought Hawk_1", Printed);
	}

	[Fact]
	public void CoinsShownPendingCreditedOnceAndSpent()
	{
		PlayerPrefs.SetInt("Coins", 1200);
		PlayerPrefs.SetInt("CoinsPending", 150);
		Start("Menu");
		// Pending coins are added to the 1200 on start, giving 1350. The second Start shows the
		// same total, so they are credited only once.
		Assert.Equal("1,350", Get<InventoryController>("Inventory").Coins);
		Start("Menu");
		Assert.Equal("1,350", Get<InventoryController>("Inventory").Coins);
		Do("call Shop ShowMachineGuns", "call Shop NextPlane", "call Shop BuyMachineGun");
		// The Vulcan costs 100: 1350 - 100 = 1250, so the pending amount was folded into Coins.
		Assert.Equal(1250, PlayerPrefs.GetInt("Coins"));
	}

	[Fact]
	public void MissingSaveFileRewritesBothFromTheShop()
	{
		Start("Menu");
		// One save file is removed and the other is emptied, and the next Start must rebuild both
		// from the shop's lists: three guns and two missiles.
		System.IO.File.Delete(Dir + "/um.dat");
		Serializer.SaveSerializableObjectToFile(new Gun[0], Dir + "/ug.dat");
		Start("Menu");
		Assert.Equal(3, Serializer.LoadSerializableObjectFromFile<Gun[]>(Dir + "/ug.dat").Length);
		Assert.Equal(2, Serializer.LoadSerializableObjectFromFile<Missile[]>(Dir + "/um.dat").Length);
	}
}

using System.Collections.Generic;
using BaseFrame;
using DorteTor;
using DorteTor.Data;
using DorteTor.Service;
using DorteTor.Service.Param;
using Xunit;

// InventoryViewModel and PlayerData through the calls the screens make: the lobby response
// (CertificationViewController.DidOnServerLobby) and drops and costs of a stack item
// (FF_InGame_FishingResult, Popup_ItemReinforce). An equip is in InventoryTests.
// The table rows are put straight into the static row managers, as the table loaders do.
[Collection("StaticGameState")]
public class GameStateTests
{
	const int ROD_A = 910001, ROD_B = 910002, REEL = 920001, MATERIAL = 960001;

	static void SetUpTables()
	{
		tb_CharacterInfo.Manager[1] = new tb_CharacterInfoEx { Index = 1, Level = 1, Exp = 100, TotalExp = 0, Atk = 10 };
		tb_CharacterInfo.Manager[2] = new tb_CharacterInfoEx { Index = 2, Level = 2, Exp = 200, TotalExp = 100, Atk = 12 };
		// UpdatePlayer also hands the grade to the profile model, which reads its grade row.
		tb_UserGradeLevel.Manager[2] = new tb_UserGradeLevel { Index = 2, UsergradeLevel = 1, UsergradeNumber = 1, Exp = 2000, TotalExp = 1000 };
		tb_Item.Manager[ROD_A] = Row(ROD_A, BF_Enum.eItemType.Rod, 0, 50, 5f);
		tb_Item.Manager[ROD_B] = Row(ROD_B, BF_Enum.eItemType.Rod, 0, 80, 9f);
		tb_Item.Manager[REEL] = Row(REEL, BF_Enum.eItemType.Reel, 0, 60, 0f);
		tb_Item.Manager[MATERIAL] = Row(MATERIAL, BF_Enum.eItemType.Material, 999, 0, 0f);

		BF_DataManager.Instance.playerData = new PlayerData();
		BF_DataManager.Instance.itemData = new ItemData();
		GameIoc.InstallViewModel();
	}

	static tb_ItemEx Row(int index, BF_Enum.eItemType type, int stack, int durability, float atk)
	{
		var row = new tb_ItemEx { Index = index, ItemType = (int)type, ItemStack = stack, Durability = durability, Rarity = 1, Ability = new float[33] };
		row.Ability[(int)BF_Enum.eAbilityType.Atk] = atk;
		return row;
	}

	static Item NewItem(int uid, BF_Enum.eItemType type, int index, bool equip, int count = 1)
	{
		return new Item { idx = uid, item_type = (int)type, item_idx = index, is_equip = equip, durability = 30, count = count };
	}

	// What DidOnServerLobby does with the player and the item list of the lobby response.
	static void ReceiveLobby()
	{
		var res = new LobbyService.ResponseContext
		{
			player = new Player { level = 2, exp = 150, grade = 1, grade_exp = 1200, tier = 3, nickname = "tester", bag_size = 60, bag_count = 1, hook = 10 },
			items = new List<Item>
			{
				NewItem(1, BF_Enum.eItemType.Rod, ROD_A, true),
				NewItem(2, BF_Enum.eItemType.Rod, ROD_B, false),
				NewItem(3, BF_Enum.eItemType.Reel, REEL, true),
				NewItem(4, BF_Enum.eItemType.Material, MATERIAL, false, 5),
			},
		};

		GameIoc.ViewModel.GetInstance<PlayerViewModel>().UpdatePlayer(res.player);
		GameIoc.InventoryViewModel.ClearItem();
		GameIoc.InventoryViewModel.UpdateItems(res.items, 0);
	}

	[Fact]
	public void LobbyResponseFillsPlayerDataAndInventory()
	{
		SetUpTables();
		ReceiveLobby();

		var playerData = BF_DataManager.Instance.playerData;
		Assert.Equal(2, playerData.PlayerLevel.Value);
		Assert.Equal(200, playerData.PlayerMaxExp.Value);
		Assert.Equal(50, playerData.GetNowPlayerExp());		// 150 total, level 2 starts at 100
		Assert.Equal("tester", playerData.nickName);
		Assert.Equal(3, playerData.GetPlayerTier());
		Assert.Equal(60, playerData.GetInventorySlotCount());
		Assert.Equal(1, playerData.GetInventorySlotAddTimes());
		Assert.False(playerData.IsMaxInventorySlot());

		var inventory = GameIoc.InventoryViewModel;
		Assert.Equal(4, inventory.GetTotalItemCount());
		Assert.Equal(1, inventory.GetEquipItemByType((int)BF_Enum.eItemType.Rod).itemUId);
		Assert.Equal(50, inventory.GetEquipItemByType((int)BF_Enum.eItemType.Rod).maxDurability);
		Assert.Equal(2, inventory.GetEquipItemList().Count);
		Assert.Null(inventory.GetEquipItemByType((int)BF_Enum.eItemType.Lure));
		Assert.False(inventory.IsExistNewHaveItem());	// the lobby list marks nothing new

		// The Rod tab lists both rods, then the buy-slot cell.
		inventory.ListUp(eInventoryListType.Rod);
		Assert.Equal(3, inventory.GetItemCount());
		Assert.Equal((int)eInventorySlotType.Item, inventory.GetItemByIndex(0).inventorySlotType);
		Assert.Equal((int)eInventorySlotType.AddSlot, inventory.GetItemByIndex(2).inventorySlotType);

		// The player's total ability: level row + equipped items.
		BF_DataManager.Instance.itemData.SetItemSetAbility();
		Assert.Equal(12f + 5f, playerData.GetTotalAbility(BF_Enum.eAbilityType.Atk));
	}

	[Fact]
	public void StackItemCountFollowsDropsAndCosts()
	{
		SetUpTables();
		ReceiveLobby();
		var inventory = GameIoc.InventoryViewModel;
		Assert.Equal(5, inventory.GetStackItemCount(MATERIAL));

		// A fishing drop adds to the one stack cell and marks it new.
		inventory.AddItem(NewItem(4, BF_Enum.eItemType.Material, MATERIAL, false, 3));
		Assert.Equal(8, inventory.GetStackItemCount(MATERIAL));
		Assert.Equal(4, inventory.GetTotalItemCount());
		Assert.True(inventory.IsExistNewHaveStackItem());

		inventory.ListUp(eInventoryListType.Etc);
		Assert.Equal(8, inventory.GetItemByIndex(0).haveCount);
		Assert.Equal((int)eInventorySlotType.StackItem, inventory.GetItemByIndex(0).inventorySlotType);
		inventory.SetHaveStackItemNewMarkOff((int)BF_Enum.eItemType.Material, MATERIAL);
		Assert.False(inventory.IsExistNewHaveStackItem());

		// A reinforce cost takes from the stack; a shortage compares negative.
		inventory.RemoveStackItemCount(MATERIAL, 2);
		Assert.Equal(6, inventory.GetStackItemCount(MATERIAL));
		Assert.True(inventory.CompareStackItemCount(MATERIAL, 7) < 0);

		// The server's own count of the cell replaces the local one; at zero the cell goes.
		inventory.UpdateItem(NewItem(4, BF_Enum.eItemType.Material, MATERIAL, false, 0));
		Assert.Equal(0, inventory.GetStackItemCount(MATERIAL));
		Assert.Equal(3, inventory.GetTotalItemCount());
	}
}

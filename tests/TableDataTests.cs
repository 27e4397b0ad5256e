using System;
using System.IO;
using System.Linq;
using BaseFrame;
using DorteTor.Data;
using UnityEngine;
using Xunit;

[Collection("EngineHost")]
public class TableDataTests
{
	// The Title screen loads every table through TableData.LoadAsync before the login; in Resources
	// mode the files come from Resources/new_table. The test loads a copy of src/Resources with two
	// rows of its own added: a CRLF row and a row one column short.
	[Fact]
	public void LoadAsyncReadsEveryTableAndTheGettersReturnItsRows()
	{
		string root = GameSession.CopyResources();
		try
		{
			LoadAndRead(root);
		}
		finally
		{
			Directory.Delete(root, true);
		}
	}

	static void LoadAndRead(string root)
	{
		string setOption = Path.Combine(root, "new_table", "ItemSetOption.txt");
		string text = File.ReadAllText(setOption);
		File.WriteAllText(setOption, text.TrimEnd('\n') + "\n"
			+ "990\tSet_990\t990\t2\t2\t1\t300\t3\t25\t0\t0\t0\t0\t0\t0\r\n"
			+ "991\tSet_991\t990\t2\t2\t1\t300\t3\t25\t0\t0\t0\t0\t0");

		EngineHost.Init(Path.Combine(root, "persistent"), root);
		GameSession.ClearTables();
		XUpdate.Instance.Settings.eFileAccess = XUpdate.FileAccess.Resources;

		var tableData = new GameObject("TableData").AddComponent<TableData>();
		tableData.LoadAsync();
		Assert.True(EngineHost.RunUntil(() => tableData.IsComplete(), 60f), "not every table reported its load");

		// Every data row of a table is readable through its getter.
		string[] itemLines = File.ReadAllLines(Path.Combine(root, "new_table", "Item.txt")).Skip(1).Where(l => l.Length > 0).ToArray();
		Assert.Equal(itemLines.Length, tableData.GetItemCount());
		foreach (var line in itemLines)
		{
			var cells = line.Split('\t');
			var item = tableData.GetItem(int.Parse(cells[0]));
			Assert.NotNull(item);
			Assert.Equal(cells[1], item.ItemName);
			// tb_ItemEx.Ability: Atk stays a number, CriRate (a percent) becomes a fraction.
			Assert.Equal((float)item.Atk, item.Ability[(int)BF_Enum.eAbilityType.Atk]);
			Assert.Equal(item.CriRate / BF_Define.ABILITY_DIVISION_VALUE, item.Ability[(int)BF_Enum.eAbilityType.CriRate], 5);
		}

		// The CRLF row keeps its width (the '\r' is no extra column) and PostProcess normalised it.
		var sets = tableData.GetTbItemSetOptionList(990);
		var set = Assert.Single(sets);
		Assert.Equal(990, set.Index);
		Assert.Equal(new[] { 1, 3, 0, 0, 0 }, set.OptionAbilityType_Normalized);
		Assert.Equal(300f, set.OptionAbilityValue_Normalized[0]);
		Assert.Equal(25f / BF_Define.ABILITY_DIVISION_VALUE, set.OptionAbilityValue_Normalized[1], 5);

		// The row one column short is rejected by the loader's width check; its neighbours load.
		Assert.Null(tableData.GetItemSetOption(991));
		Assert.Equal(CountRows(root, "ItemSetOption") - 1, tableData.GetItemSetOptionCount());

		// The tables whose loaders were missing are read through the getters their screens call.
		Assert.Equal(CountRows(root, "UserGradeModelMatch"), tableData.GetUserGradeModelMatchCount());
		Assert.Equal(CountRows(root, "TutorialChapter"), tableData.GetTutorialChapterRaw().Count);
		var tier = File.ReadAllLines(Path.Combine(root, "new_table", "Tier.txt"))[1].Split('\t');
		Assert.Equal(int.Parse(tier[5]), tableData.GetTier(int.Parse(tier[0])).StagePenaltyLevel);
	}

	static int CountRows(string root, string table)
	{
		return File.ReadAllLines(Path.Combine(root, "new_table", table + ".txt")).Skip(1).Count(l => l.Length > 0);
	}
}

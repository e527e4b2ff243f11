using Xunit;

public class ModelDataTests
{
	static PlayerData Player(int position, string name)
	{
		// Score is 10 minus position, so a lower position always has the higher score.
		return new PlayerData(name, "fb" + position, 1, position, 10 - position, false);
	}

	[Fact]
	public void ASubrankingPageReplacesRowsItHoldsAlreadyAndAddsTheRestInOrder()
	{
		ModelData model = ModelData.getInstance();
		model.setSubranking(RankingFilter.WEEK, "general", -1, new[] { Player(3, "c"), Player(1, "a"), Player(2, "b") });
		// Position 3 arrives again as "C" and replaces the old row. Positions 4 and 5 are added,
		// and rows stay ordered by position. findPosition(4) is 3, its index in the merged rows.
		model.setSubranking(RankingFilter.WEEK, "general", -1, new[] { Player(5, "e"), Player(3, "C"), Player(4, "d") });
		SubRankingData sub = model.getSubranking(RankingFilter.WEEK, "general");
		Assert.Equal(new[] { "a", "b", "C", "d", "e" }, System.Array.ConvertAll(sub.players, p => p.name));
		Assert.Equal(3, sub.findPosition(4));
		// A null page clears the subranking.
		model.setSubranking(RankingFilter.WEEK, "general", -1, null);
		Assert.Null(model.getSubranking(RankingFilter.WEEK, "general"));
	}

	[Fact]
	public void ThePreviousLevelsMinimumDistanceIsTheFirstLevelsOnTheFirstLevel()
	{
		ModelData model = ModelData.getInstance();
		// Level 4 reports level 3's minimum of 3.00. Level 1 has no previous level and falls back
		// to the first level's 2.00.
		model.Level = 4;
		Assert.Equal(3.00f, model.GetMinDistancePreviousLevel());
		model.Level = 1;
		Assert.Equal(2.00f, model.GetMinDistancePreviousLevel());
	}
}

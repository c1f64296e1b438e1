using UnityEngine;
using Xunit;

public class ProfileTests
{
	[Fact]
	public void FirstRunMakesTheDefaultSaveAndTheNextRunReadsItBack()
	{
		Game.Start();
		MangoHeroPreference prefer = Game.Data.mangoHeroPrefer;
		Assert.True(prefer.isNewUser);
		Assert.Equal(1, prefer.GetAvailableLevels("grassland"));
		Assert.False(prefer.GetLevelIsAvailable("glacier"));
		Assert.Equal(2, prefer.availableHeroSlot);
		Game.Data.mangoCount = 1234;
		prefer.SetAvailableLevels("grassland", 7);
		prefer.StoreLevels();

		Application.LoadLevel(1);
		PlayerLoop.Run(0.1f);
		prefer = Game.Data.mangoHeroPrefer;
		Assert.Equal(1234, prefer.mango);
		Assert.Equal(7, prefer.GetAvailableLevels("grassland"));
		Assert.True(prefer.GetHeroAvailable("fighter"));
		Assert.False(prefer.GetHeroAvailable("rabbi"));
	}
}

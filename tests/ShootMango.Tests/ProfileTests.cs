/*
 * Tests the saved profile. The first test checks that a fresh start writes the default save and
 * that reloading the game scene reads the stored values back. The second test sets values on one
 * MangoHeroPreference, stores them with StoreAll under one culture, and reads them with RefreshAll
 * into a new instance under another culture. A date that survives this shows the stored time does
 * not depend on the culture.
 */
using System;
using System.Globalization;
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
		// The mango count is set on GameData and comes back as the profile's mango after the
		// reload.
		prefer.StoreLevels();

		Application.LoadLevel(1);
		// Reloading scene 1 builds a new GameData, so the profile is fetched again.
		PlayerLoop.Run(0.1f);
		prefer = Game.Data.mangoHeroPrefer;
		Assert.Equal(1234, prefer.mango);
		Assert.Equal(7, prefer.GetAvailableLevels("grassland"));
		Assert.True(prefer.GetHeroAvailable("fighter"));
		Assert.False(prefer.GetHeroAvailable("rabbi"));
	}
	// A new profile's other values, and what StoreAll and RefreshAll carry from one profile to the next
	[Fact]
	public void StoreAllAndRefreshAllCarryEveryPartOfTheProfile()
	{
		Game.Start();
		MangoHeroPreference prefer = Game.Data.mangoHeroPrefer;
		Assert.Equal(0, prefer.mango);
		Assert.Equal(2, prefer.availablePropSlot);
		Assert.False(prefer.GetPropsIsAvailable("bellow"));
		// A new profile's forest gift is about 12 hours away.
		Assert.InRange((prefer.GetNextLevelGiftTime("forest") - DateTime.Now).TotalHours, 11.9, 12);
		prefer.mango = 77;
		prefer.availablePropSlot = 3;
		prefer.SetPropsIsAvailable("snow", true);
		prefer.SetPropsCounts("snow", 4);
		prefer.SetLevelIsAvailable("forest", true);
		// 41 open stages are read back below as three stars.
		prefer.SetAvailableLevels("forest", 41);
		DateTime gift = new DateTime(2030, 1, 2, 3, 4, 5);
		prefer.SetLevelGiftTime("glacier", gift.ToString());
		prefer.SetHeroAvailable("rabbi", true);
		prefer.SetHeroMaxLevel("rabbi", 5);
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");		// the phone's language changes between the runs
		prefer.StoreAll();

		// A new instance reads only what is in PlayerPrefs; isFirstRun is false because a save now
		// exists.
		MangoHeroPreference read = new MangoHeroPreference();
		Assert.False(read.isFirstRun());
		CultureInfo.CurrentCulture = new CultureInfo("en-US");
		read.RefreshAll();
		// The original culture is restored once the read is done.
		CultureInfo.CurrentCulture = culture;
		Assert.Equal(77, read.mango);
		// Untouched values keep their defaults: two hero slots, and no lightning or blackcoat.
		Assert.Equal(2, read.availableHeroSlot);
		Assert.Equal(3, read.availablePropSlot);
		Assert.True(read.GetPropsIsAvailable("snow"));
		Assert.Equal(4, read.GetPropsCounts("snow"));
		Assert.False(read.GetPropsIsAvailable("lighting"));
		Assert.True(read.GetLevelIsAvailable("forest"));
		Assert.Equal(3, read.GetLevelStars("forest"));
		Assert.Equal(gift, read.GetNextLevelGiftTime("glacier"));
		Assert.True(read.GetHeroAvailable("rabbi"));
		Assert.Equal(5, read.GetHeroMaxLevel("rabbi"));
		Assert.False(read.GetHeroAvailable("blackcoat"));
	}
}

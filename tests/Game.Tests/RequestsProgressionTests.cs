/*
 * Drives the game's request, character-progression, gallery, sticker-creation and store-lock
 * classes through play sessions and checks what each keeps after a restart. Start resets the
 * engine host and uses reflection to null the m_Instance field of three plain singletons, so the
 * next Instance access builds a fresh object; Restart does the same while keeping saved data. Most
 * tests follow one order: Start, Initialize the manager under test, act, save, Restart, Initialize
 * again, then assert on what was loaded. The first region covers the main flows, and the second
 * covers limits, defaults and error paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Requests built from the challenges data, a character's progression through its locations, the
/// gallery and the sticker creations on disk, and the store's locks, through the game's own classes
/// on the engine stand-in.
/// </summary>
public class RequestsProgressionTests
{
	#region Helpers
	/// <summary>
	/// The plain singletons the engine does not own (RequestManager, CharacterProgressionManager,
	/// GalleryItemManager) are dropped too, so the next use builds them anew, as a new start of the
	/// game does.
	/// </summary>
	private static void Start(bool keepPersistentData = false)
	{
		EngineHost.Reset(keepPersistentData);
		foreach (Type type in new[] { typeof(RequestManager), typeof(CharacterProgressionManager), typeof(GalleryItemManager) })
		{
			// GetField finds the private static field by name. If a type lacks it, instance is
			// null and the next line throws, so the test fails at once instead of reusing an old
			// singleton.
			FieldInfo instance = type.GetField("m_Instance", BindingFlags.Static | BindingFlags.NonPublic);
			// RequestManager's finalizer clears m_Instance: a dropped one must not clear the next.
			if (instance.GetValue(null) != null)
			{
				GC.SuppressFinalize(instance.GetValue(null));
			}
			// The field is nulled only after the finalizer is suppressed, so nothing clears the
			// slot after the next Instance access fills it.
			instance.SetValue(null, null);
		}
	}

	/// <summary>
	/// Quits and starts the game again on the same device.
	/// </summary>
	private static void Restart()
	{
		Start(true);
	}

	private static Texture2D Picture(Color color, int size = 2)
	{
		Texture2D texture = new Texture2D(size, size, TextureFormat.RGBA32, false);
		// Only pixel (0,0) is set, and the tests compare that pixel alone after a save and load,
		// so the colour shows which picture came back. Apply commits the SetPixel change to the
		// texture.
		texture.SetPixel(0, 0, color);
		texture.Apply();
		return texture;
	}

	private static Achievement AchievementOf(string character, string reward)
	{
		// Achievements are keyed by the character and the reward joined with an underscore; for
		// example, reward Hair4 gives the key "<character>_Hair4".
		return AchievementManager.Instance.GetAchievements(character)[character + "_" + reward];
	}

	private static Dictionary<string, object> PhotoParameters(string photoId, DateTime timeStamp)
	{
		// The timestamp is passed as text. The full-resolution picture is 4 pixels wide, while the
		// default Picture is 2, which lets the gallery test tell the two images apart after a
		// restart.
		return new Dictionary<string, object>
		{
			{ GalleryItemData.PHOTO_ID_PARAM, photoId },
			{ GalleryItemData.PHOTO_TIME_STAMP_PARAM, timeStamp.ToString() },
			{ GalleryItemData.FULL_RESOLUTION_PARAM, Picture(Color.blue, 4) },
		};
	}

	private static MainMenuLockableItem LockedItem(string itemId)
	{
		GameObject item = new GameObject(itemId);
		// The item id is set on ScrollDataItem before MainMenuLockableItem is added, and the tests
		// run EngineHost.RunFrame before reading PackName or IsLocked.
		item.AddComponent<ScrollDataItem>().m_ItemId = itemId;
		return item.AddComponent<MainMenuLockableItem>();
	}
	#endregion

	#region Jobs
	[Fact]
	public void RequestIsGeneratedCompletedAdvancesItsChallengeAndSurvivesRestart()
	{
		Start();
		RequestManager.Instance.Initialize();
		RequestManager.Instance.UpdateLockedItemInfo();

		// The request name is the request type and the activity joined with an underscore, so
		// Generic plus the activity gives Generic_<activity>. At challenge level 0 this request
		// has two items; after one completed level, the next request has three.
		Request request = RequestManager.Instance.GenerateRequest("Generic", "FrankieStein");
		Assert.Equal("Generic_FrankieStein", request.RequestName);
		Assert.Equal("FrankieStein", request.ActivityName);
		Assert.Equal(0, RequestManager.Instance.GetNextChallengeLevel("FrankieStein"));
		Assert.Equal(2, request.RequestItems.Count);

		foreach (RequestItem item in request.RequestItems)
		{
			// Each requested value must match exactly one open item, and the test marks that match
			// before asking the manager to update the request's status.
			RequestItem matched = Assert.Single(RequestManager.Instance.RetrieveAccomplishableItems(request.RequestName, item.RequestValue));
			matched.IsAccomplished = true;
		}
		RequestManager.Instance.UpdateAccomplishmentStatusOfRequest(request.RequestName);
		Assert.True(request.IsCompleted);

		// Completing a level raises the next level from 0 to 1. The request generated at that
		// level is then stored under the same name, as Assert.Same shows.
		RequestManager.Instance.CompleteNextChallengeLevel("FrankieStein");
		Assert.Equal(1, RequestManager.Instance.GetNextChallengeLevel("FrankieStein"));
		Request next = RequestManager.Instance.GenerateRequest("Generic", "FrankieStein");
		Assert.Equal(3, next.RequestItems.Count);
		Assert.Same(next, RequestManager.Instance.GetRequest("Generic_FrankieStein"));
		next.RequestItems[0].IsAccomplished = true;
		// SaveRequests writes the open request, including its one accomplished item, so the
		// restart can compare item values and that item's state.
		RequestManager.Instance.SaveRequests();

		Restart();
		RequestManager.Instance.Initialize();
		Request loaded = RequestManager.Instance.GetRequest("Generic_FrankieStein");
		Assert.Equal("FrankieStein", loaded.ActivityName);
		Assert.False(loaded.IsCompleted);
		// Values are sorted on both sides because the loaded items need not come back in their
		// saved order.
		Assert.Equal(next.RequestItems.Select(i => i.RequestValue).OrderBy(v => v), loaded.RequestItems.Select(i => i.RequestValue).OrderBy(v => v));
		Assert.True(loaded.RequestItems.Single(i => i.RequestValue == next.RequestItems[0].RequestValue).IsAccomplished);
		Assert.Equal(1, RequestManager.Instance.GetNextChallengeLevel("FrankieStein"));
	}

	[Fact]
	public void EarnedRewardsMoveCharacterToNextLocationAndProgressionSurvivesRestart()
	{
		Start();
		CharacterProgressionManager progression = CharacterProgressionManager.Instance;
		progression.Initialize();
		// The third reward earned is the one expected to move the character on, and it is kept to
		// compare with GetRewardAchievement after the restart.
		Achievement last = AchievementOf("Draculaura", "Skirt4");

		progression.OnRewardEarned(GameEnums.eCharacter.DRACULAURA, AchievementOf("Draculaura", "Hair4"));
		progression.OnRewardEarned(GameEnums.eCharacter.DRACULAURA, AchievementOf("Draculaura", "Shirt4"));
		// Two rewards leave the character at the first location. The third moves it to the second
		// location, unlocks only that one and marks the first as completed.
		Assert.Equal(GameEnums.eLocation.MONSTER_HIGH, progression.GetCurrentLocation(GameEnums.eCharacter.DRACULAURA));
		progression.OnRewardEarned(GameEnums.eCharacter.DRACULAURA, last);

		Assert.Equal(GameEnums.eLocation.HAUNTLYWOOD, progression.GetCurrentLocation(GameEnums.eCharacter.DRACULAURA));
		Assert.True(progression.IsLocationUnlocked(GameEnums.eCharacter.DRACULAURA, GameEnums.eLocation.HAUNTLYWOOD));
		Assert.False(progression.IsLocationUnlocked(GameEnums.eCharacter.DRACULAURA, GameEnums.eLocation.BOO_YORK));
		Assert.True(progression.IsLocationCompletedForCharacter(GameEnums.eCharacter.DRACULAURA, GameEnums.eLocation.MONSTER_HIGH));
		Assert.False(progression.AreAllRewardsEarned(GameEnums.eCharacter.DRACULAURA));
		Assert.Equal(0, progression.NumberOfRewardsEarnedForCharacter(GameEnums.eCharacter.FRANKIE_STEIN));

		Restart();
		progression = CharacterProgressionManager.Instance;
		progression.Initialize();
		// After the restart, the count of three and the current location come back from storage,
		// together with a stamp payoff at the first location and a map payoff at the second.
		Assert.Equal(3, progression.NumberOfRewardsEarnedForCharacter(GameEnums.eCharacter.DRACULAURA));
		Assert.Equal(GameEnums.eLocation.HAUNTLYWOOD, progression.GetCurrentLocation(GameEnums.eCharacter.DRACULAURA));
		Assert.True(progression.DoesCharacterHaveStampReward(GameEnums.eCharacter.DRACULAURA));
		Assert.Equal(GameEnums.eLocation.MONSTER_HIGH, progression.StampPayoffLocationForCharacter(GameEnums.eCharacter.DRACULAURA));
		Assert.True(progression.DoesCharacterHaveMapReward(GameEnums.eCharacter.DRACULAURA));
		Assert.Equal(GameEnums.eLocation.HAUNTLYWOOD, progression.MapPayoffLocationForCharacter(GameEnums.eCharacter.DRACULAURA));
		Assert.Equal(last.Name, progression.GetRewardAchievement(GameEnums.eCharacter.DRACULAURA).Name);
	}

	[Fact]
	public void GalleryPhotoIsKeptOnDiskPerCharacterAcrossRestartAndRemoved()
	{
		Start();
		// The photo id begins with the character name, and after the restart the test expects the
		// item's CharacterEnum to be that character's enum name.
		GalleryItemManager.Instance.AddToGallery(Picture(Color.red), PhotoParameters("FrankieStein_MonsterHigh_0", DateTime.UtcNow));
		string galleryPath = Path.Combine(Application.persistentDataPath, "Gallery");
		// The first photo's thumbnail is written as Thumbnail_0.png in the Gallery folder under
		// Application.persistentDataPath.
		Assert.True(File.Exists(Path.Combine(galleryPath, "Thumbnail_0.png")));
		Assert.False(GalleryItemManager.Instance.IsCharacterPhotoPageEmpty(GameEnums.eCharacter.FRANKIE_STEIN));
		Assert.True(GalleryItemManager.Instance.IsCharacterPhotoPageEmpty(GameEnums.eCharacter.DRACULAURA));

		Restart();
		GalleryItemData item = Assert.Single(GalleryItemManager.Instance.GalleryItems);
		Assert.Equal("FrankieStein_MonsterHigh_0", item.PhotoId);
		Assert.Equal("FRANKIE_STEIN", item.CharacterEnum);
		Assert.Equal(Color.red, item.Thumbnail.GetPixel(0, 0));
		Assert.Equal(4, item.FullResolution.width);

		// Removing index 0 drops the only item and every file it had in the folder, leaving the
		// directory empty.
		GalleryItemManager.Instance.RemoveFromGallery(0);
		Assert.Empty(GalleryItemManager.Instance.GalleryItems);
		Assert.Empty(Directory.GetFiles(galleryPath));
	}

	[Fact]
	public void StickerCreationSavedInFirstEmptySlotIsReadBackAndDeleted()
	{
		Start();
		// Clear resets the static creation state that an earlier test may have left, before new
		// textures and XML are set.
		StickerGameCreationData.Clear();
		StickerGameCreationData.BackgroundTexture = Picture(Color.green);
		StickerGameCreationData.CreationThumbnailAsTexture = Picture(Color.magenta);
		StickerGameCreationData.CreationAsXML = "<Creation><Sticker name=\"Bat\"/></Creation>";

		// With no creations on disk the first empty slot is 0; after the save,
		// GetFirstEmptyCreationSlot returns 1.
		Assert.True(StickerGameCreationData.SaveDataInFirstEmptyCreationSlot());
		Assert.Equal(1, CreationPersistencyManager.GetFirstEmptyCreationSlot());

		StickerGameCreationData.Clear();
		// The XML is emptied too, so the load that follows must fill it from disk; the saved
		// thumbnail comes back as CreationAsTexture.
		StickerGameCreationData.CreationAsXML = string.Empty;
		Assert.True(StickerGameCreationData.LoadDataFromLastCreationSlot());
		Assert.Equal("<Creation><Sticker name=\"Bat\"/></Creation>", StickerGameCreationData.CreationAsXML);
		Assert.Equal(Color.magenta, StickerGameCreationData.CreationAsTexture.GetPixel(0, 0));
		Assert.Equal(Color.green, StickerGameCreationData.BackgroundTexture.GetPixel(0, 0));

		// Deleting slot 0 removes the only creation, so loading the last slot fails and slot 0 is
		// the first empty one again.
		CreationPersistencyManager.DeleteCreationToDisk(0);
		Assert.False(StickerGameCreationData.LoadDataFromLastCreationSlot());
		Assert.Equal(0, CreationPersistencyManager.GetFirstEmptyCreationSlot());
	}

	[Fact]
	public void PaidPackStaysLockedUntilPurchasedWhileFreePackIsOpen()
	{
		Start();
		MainMenuLockableItem paid = LockedItem("Draculaura");
		MainMenuLockableItem free = LockedItem("FrankieStein");
		EngineHost.RunFrame();

		// PackName is the item id with "Pack" appended. The test expects the paid item to stay
		// locked while the free one is open.
		Assert.Equal("DraculauraPack", paid.PackName);
		Assert.True(paid.IsLocked);
		Assert.False(free.IsLocked);
		Assert.False(LockableItem.IsItemUnlocked("Draculaura"));

		// The purchase unlocks the item at once, with no further frame, while an item from another
		// pack stays locked.
		InAppStore.Instance.SimulatePurchase("DraculauraPack");

		Assert.False(paid.IsLocked);
		Assert.True(LockableItem.IsItemUnlocked("Draculaura"));
		Assert.False(LockableItem.IsItemUnlocked("ClawdeenWolf"));
	}
	#endregion

	#region Rules and error paths
	[Fact]
	public void ChallengeTiersFollowInOrderTheLastRepeatsAndResetStartsOverForGood()
	{
		Start();
		RequestManager.Instance.Initialize();
		// Five completions push the level to 3, where it stays, while an activity never completed
		// stays at 0.
		for (int i = 0; i < 5; ++i)
		{
			RequestManager.Instance.CompleteNextChallengeLevel("LagoonaBlue");
		}
		Assert.Equal(3, RequestManager.Instance.GetNextChallengeLevel("LagoonaBlue"));
		Assert.Equal(0, RequestManager.Instance.GetNextChallengeLevel("Draculaura"));

		// No save call comes between the reset and the restart, yet the level reads 0 afterwards,
		// so ResetActivities writes its change itself.
		RequestManager.Instance.ResetActivities("LagoonaBlue");
		Restart();
		RequestManager.Instance.Initialize();
		Assert.Equal(0, RequestManager.Instance.GetNextChallengeLevel("LagoonaBlue"));
	}

	[Fact]
	public void ACharacterWithoutAConfiguredRewardOrderGetsTheDefaultOrder()
	{
		Start();
		// Reflection reaches the private m_Values table so the test can remove one character's
		// reward-order key before asking for that character's order.
		Hashtable configuration = (Hashtable)typeof(ConfigurationManager).GetField("m_Values", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ConfigurationManager.Instance);
		configuration.Remove("ClawdeenWolfRewardOrder");

		// Without the key, the list falls back to a default of 15 entries beginning Hair4 and Top4
		// with no character prefix. A character whose order is still configured gets entries that
		// carry its name as a prefix.
		List<string> order = RequestManager.Instance.GetRewardOrderListForCharacter(GameEnums.eCharacter.CLAWDEEN_WOLF);

		Assert.Equal(15, order.Count);
		Assert.Equal(new[] { "Hair4", "Top4" }, order.Take(2));
		Assert.Equal("DraculauraHair4", RequestManager.Instance.GetRewardOrderListForCharacter(GameEnums.eCharacter.DRACULAURA)[0]);
	}

	[Fact]
	public void UnknownActivityGivesNoRequestAndNoLevel()
	{
		Start();
		RequestManager.Instance.Initialize();

		// An activity absent from the challenges data gives a null request, no stored request,
		// level -1 and no matching items.
		Assert.Null(RequestManager.Instance.GenerateRequest("Generic", "Nobody"));
		Assert.Null(RequestManager.Instance.GetRequest("Generic_Nobody"));
		Assert.Equal(-1, RequestManager.Instance.GetNextChallengeLevel("Nobody"));
		Assert.Empty(RequestManager.Instance.RetrieveAccomplishableItems("Generic_Nobody", "FrankieSteinHair1"));
	}

	[Fact]
	public void RequestCompletesOnlyWhenEveryItemIsAccomplishedAndAnItemMatchesOnce()
	{
		Start();
		RequestManager.Instance.Initialize();
		Request request = RequestManager.Instance.GenerateRequest("Generic", "ClawdeenWolf");
		string firstValue = request.RequestItems[0].RequestValue;

		// A marked item drops out of later lookups for the same value, so one item cannot be
		// matched twice, and an unrequested value matches nothing. With other items still open,
		// UpdateAccomplishmentState reports the request as not complete.
		RequestManager.Instance.RetrieveAccomplishableItems(request.RequestName, firstValue)[0].IsAccomplished = true;
		Assert.Empty(RequestManager.Instance.RetrieveAccomplishableItems(request.RequestName, firstValue));
		Assert.Empty(RequestManager.Instance.RetrieveAccomplishableItems(request.RequestName, "NotRequested"));
		Assert.False(RequestManager.Instance.UpdateAccomplishmentState(request));

		// SetRequestItemsUnaccomplished clears the marks, so the first item matches again.
		RequestManager.Instance.SetRequestItemsUnaccomplished(request);
		Assert.Single(RequestManager.Instance.RetrieveAccomplishableItems(request.RequestName, firstValue));
	}

	[Fact]
	public void RewardItemsStayOutOfRequestsUntilEarnedAndRewardsUnlockEarnedOrTemporarily()
	{
		Start();
		RequestManager.Instance.Initialize();
		// UpdateLockedItemInfo runs before InitializeForRequest so the category can leave out
		// rewards not yet earned; here reward item 4 is missing while items 1, 2, 3 and 6 are
		// offered.
		RequestManager.Instance.UpdateLockedItemInfo();
		RequestItemCategory hair = RequestManager.Instance.ItemCategories["SpectraVondergeistHair"];
		hair.InitializeForRequest();
		Assert.Equal(new[] { "SpectraVondergeistHair1", "SpectraVondergeistHair2", "SpectraVondergeistHair3", "SpectraVondergeistHair6" }, hair.UnlockedItems);
		Assert.False(RequestManager.Instance.IsRewardUnlocked("SpectraVondergeistHair4"));
		Assert.False(RequestManager.Instance.IsRewardUnlocked("NoSuchReward"));

		// UnlockAllRewards opens rewards only until Reset. A completed achievement keeps its
		// reward open through Reset, and after UpdateLockedItemInfo the category offers that
		// reward.
		RequestManager.Instance.UnlockAllRewards();
		Assert.True(RequestManager.Instance.IsRewardUnlocked("SpectraVondergeistHair4"));
		RequestManager.Instance.Reset();
		Assert.False(RequestManager.Instance.IsRewardUnlocked("SpectraVondergeistHair4"));

		AchievementOf("SpectraVondergeist", "Hair4").IsCompleted = true;
		RequestManager.Instance.Reset();
		Assert.True(RequestManager.Instance.IsRewardUnlocked("SpectraVondergeistHair4"));
		RequestManager.Instance.UpdateLockedItemInfo();
		hair.InitializeForRequest();
		Assert.Contains("SpectraVondergeistHair4", hair.UnlockedItems);
	}

	[Fact]
	public void ProgressionStopsAtLastLocationAllRewardsAtExactlyTwelveAndCharacterResetIsSaved()
	{
		Start();
		CharacterProgressionManager progression = CharacterProgressionManager.Instance;
		progression.Initialize();
		Achievement reward = AchievementOf("LagoonaBlue", "Hair4");
		// The same reward is earned eleven times without counting as all rewards; the twelfth earn
		// completes the character, while the game as a whole is still not complete.
		for (int i = 0; i < 11; ++i)
		{
			progression.OnRewardEarned(GameEnums.eCharacter.LAGOONA_BLUE, reward);
		}
		Assert.False(progression.AreAllRewardsEarned(GameEnums.eCharacter.LAGOONA_BLUE));
		// The map payoff starts before the twelfth reward, and afterwards the test expects no
		// pending map reward, with the gold map payoff at the last location.
		progression.OnMapPayoffStarted(GameEnums.eCharacter.LAGOONA_BLUE);

		progression.OnRewardEarned(GameEnums.eCharacter.LAGOONA_BLUE, reward);
		Assert.True(progression.AreAllRewardsEarned(GameEnums.eCharacter.LAGOONA_BLUE));
		Assert.False(progression.AreAllRewardsEarned());
		Assert.Equal(GameEnums.eLocation.SCARIS, progression.GetCurrentLocation(GameEnums.eCharacter.LAGOONA_BLUE));
		Assert.False(progression.DoesCharacterHaveMapReward(GameEnums.eCharacter.LAGOONA_BLUE));
		Assert.Equal(GameEnums.eLocation.SCARIS, progression.MapGoldPayoffLocationForCharacter(GameEnums.eCharacter.LAGOONA_BLUE));

		// Reset for one character is written at once: after the restart the count is 0, the
		// character is back at the first location and no reward achievement remains.
		progression.Reset(GameEnums.eCharacter.LAGOONA_BLUE);
		Restart();
		progression = CharacterProgressionManager.Instance;
		progression.Initialize();
		Assert.Equal(0, progression.NumberOfRewardsEarnedForCharacter(GameEnums.eCharacter.LAGOONA_BLUE));
		Assert.Equal(GameEnums.eLocation.MONSTER_HIGH, progression.GetCurrentLocation(GameEnums.eCharacter.LAGOONA_BLUE));
		Assert.Null(progression.GetRewardAchievement(GameEnums.eCharacter.LAGOONA_BLUE));
	}

	[Fact]
	public void FullGalleryReplacesItsOldestPhotoAndKeepsFilesNumberedInOrder()
	{
		Start();
		// One more photo than capacity is added, each a second newer than the last, so the oldest
		// is dropped and the rest shift down. For example, with capacity 3 photos 0 to 3 are
		// added, and indices 0 to 2 hold photos 1 to 3.
		int capacity = GalleryItemManager.Instance.GetNbTotalItems();
		DateTime start = DateTime.UtcNow.AddHours(-1);
		for (int i = 0; i <= capacity; ++i)
		{
			GalleryItemManager.Instance.AddToGallery(Picture(Color.white), PhotoParameters("Draculaura_Scaris_" + i, start.AddSeconds(i)));
		}

		Assert.Equal(capacity, GalleryItemManager.Instance.GalleryItems.Count);
		Assert.Equal("Draculaura_Scaris_1", GalleryItemManager.Instance.GetGalleryItem(0).PhotoId);
		string lastPhotoId = string.Empty;
		GalleryItemManager.Instance.GetLastPhotoTaken(ref lastPhotoId);
		Assert.Equal("Draculaura_Scaris_" + capacity, lastPhotoId);

		// After the restart the same order loads from the renumbered files, with the newest photo
		// at capacity - 1.
		Restart();
		Assert.Equal(capacity, GalleryItemManager.Instance.GalleryItems.Count);
		Assert.Equal("Draculaura_Scaris_" + capacity, GalleryItemManager.Instance.GetGalleryItem(capacity - 1).PhotoId);
	}

	[Fact]
	public void FullCreationSlotsRefuseOrReplaceTheFirstSlot()
	{
		Start();
		StickerGameCreationData.Clear();
		StickerGameCreationData.CreationThumbnailAsTexture = Picture(Color.cyan);
		// Each slot up to m_MaximumCreations gets its own number in the XML, so every later load
		// shows which slot it read.
		for (int slot = 0; slot < CreationPersistencyManager.m_MaximumCreations; ++slot)
		{
			StickerGameCreationData.CreationAsXML = "<Creation id=\"" + slot + "\"/>";
			Assert.True(StickerGameCreationData.SaveDataInFirstEmptyCreationSlot(false));
		}

		StickerGameCreationData.CreationThumbnailAsTexture = null;
		StickerGameCreationData.CreationAsXML = "<Creation id=\"new\"/>";
		// With every slot full, passing false refuses the save and slot 0 keeps its data, while
		// the default call below replaces slot 0.
		Assert.False(StickerGameCreationData.SaveDataInFirstEmptyCreationSlot(false));
		StickerGameCreationData.LoadData(0);
		Assert.Equal("<Creation id=\"0\"/>", StickerGameCreationData.CreationAsXML);

		StickerGameCreationData.CreationAsXML = "<Creation id=\"new\"/>";
		Assert.True(StickerGameCreationData.SaveDataInFirstEmptyCreationSlot());
		StickerGameCreationData.LoadData(0);
		Assert.Equal("<Creation id=\"new\"/>", StickerGameCreationData.CreationAsXML);
		// The replacement was saved with no thumbnail, so slot 0 loads a null texture while slot 1
		// keeps its cyan one.
		Assert.Null(StickerGameCreationData.CreationAsTexture);
		StickerGameCreationData.LoadData(1);
		Assert.Equal(Color.cyan, StickerGameCreationData.CreationAsTexture.GetPixel(0, 0));
	}

	[Fact]
	public void UnlockAllBundleOpensEveryPaidPackAndRestoreRefreshesLocks()
	{
		Start();
		MainMenuLockableItem paid = LockedItem("SpectraVondergeist");
		EngineHost.RunFrame();
		Assert.True(paid.IsLocked);

		// The UnlockAll bundle opens every paid pack, including packs with no item on screen.
		InAppStore.Instance.SimulatePurchase("UnlockAll");
		Assert.False(paid.IsLocked);
		Assert.True(MainMenuLockableItem.IsPackUnlocked("ClawdeenWolfPack"));

		// After the lock is forced back, a restore reported for UnlockAll unlocks the item again.
		paid.SetAsLocked();
		paid.HandleOnRestoreSucceeded("UnlockAll");
		Assert.False(paid.IsLocked);
	}
	#endregion
}

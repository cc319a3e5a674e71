using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using ChartboostSDK;

using CharacterCustomization;

using TelraTia.Extensions;

using PersistentData;

/// <summary>
/// Photo shoot step: stages the payoff sequence, renders a full-size photo and a gallery thumbnail,
/// saves them with progression, then flashes back in and finishes the step.
/// </summary>
public class PhotoTakingStepView : StepView<PhotoTakingStep, PhotoTakingStepComponent>
{
	// Character object
	private GameObject m_CharacterObject;

	// Photo area
	[SerializeField, Header("Photo Camera")]
	private Camera m_PhotoShootCamera;

	[SerializeField]
	private Camera m_ThumbnailCamera;

	protected override void Update()
	{
		// Back key acts as Home only while no Chartboost view is showing, so the key does not also
		// leave the step.
		if(Input.GetKeyUp(KeyCode.Escape) && !Chartboost.isAnyViewVisible())
		{
			HomeButtonOnFire();
		}
	}

	protected override void OnStepViewLoaded(Dictionary<string, object> parameters)
	{
		base.OnStepViewLoaded(parameters);

		// Runs before anything else so the oval shadow is already hidden when the photo cameras
		// render.
		removeCharacterOvalShadow();

		// The character is taken as the parent of the first step component; with no components it
		// stays null and the last-step bookkeeping in OnNextStep is skipped.
		if(m_StepComponents.Count > 0)
		{
			m_CharacterObject = m_StepComponents[0].transform.parent.gameObject;
		}

		// Pull out audience
		BackgroundStepItem background = StepManager.Instance.PersistentObjects["Background"] as BackgroundStepItem;
		background.SwitchToOutsideBackground();

		// The payoff sequence starts only once the flash has faded out, through
		// ContinueLoadingStep.
		PhotoshootPayoffManager.Instance.FadeFlashOut(ContinueLoadingStep);
	}

	private void ContinueLoadingStep()
	{
		// The delegate is set before the sequence starts, so the photos are taken only when the
		// reveal completes.
		PhotoshootPayoffManager.Instance.OnPhotoRevealCompleteDelegate = TakeGalleryPhotos;

		// Trigger payoff sequence
		PhotoshootPayoffManager.Instance.StartPhotoSequence();

		// Play VO
		VOController.Instance.PlayVO(new VOController.sVOInfo("DRESS_UP_UNLOCKED_ITEM_3", false, true), null);
	}

	/// <summary>
	/// Completion telemetry and loop counts are recorded once, on the last step, and only when a
	/// character object was found.
	/// </summary>
	protected override void OnNextStep()
	{
		// Increment loop for rate this app check
		if (StepManager.Instance.IsLastStep() && m_CharacterObject != null)
		{
			IncrementActivityPlayCount();

			string characterName = m_SelectedCharacter.ToString();
			Telemetry.Character_Completed(characterName);

			if(InAppStoreController.Instance.HasUserPurchasedProducts())
			{
				Telemetry.Character_Completed_Paid(characterName);
			}
			else
			{
				Telemetry.Character_Completed_Trial(characterName);
			}

			// Key is the character name and its current location joined by an underscore.
			string characterLocationKey = characterName + "_" + CharacterProgressionManager.Instance.GetCurrentLocation(m_SelectedCharacter.Value).ToString();
			Telemetry.Character_Location_Completed(characterLocationKey);

			if(InAppStoreController.Instance.HasUserPurchasedProducts())
			{
				Telemetry.Character_Location_Completed_Paid(characterLocationKey);
			}
			else
			{
				Telemetry.Character_Location_Completed_Trial(characterLocationKey);
			}

			RateThisAppManager.Instance.GameLoopsCompleted++;
		}
		base.OnNextStep();
	}

	// Increment the played count for the current activity
	protected virtual void IncrementActivityPlayCount()
	{
		// increment loop for rate this app check
		StepManager.Instance.LoopCompleted();

		// Find the current activity and increment the plaed count, which is used for tutorial and hydra
		if(StepManager.Instance.GameFlow != null && StepManager.Instance.GameFlow.Steps != null)
		{
			// Falls back to SHOOT_TO_BLOW when the flow has none of the listed activity steps; the
			// first matching step decides.
			GameEnums.eActivities currActivity = GameEnums.eActivities.SHOOT_TO_BLOW;
			foreach(Step step in StepManager.Instance.GameFlow.Steps)
			{
				if(step is ShootToBlowStep)
				{
					currActivity = GameEnums.eActivities.SHOOT_TO_BLOW;
					break;
				}
				else if(step is SliceToFillStep)
				{
					currActivity = GameEnums.eActivities.SLICE_TO_FILL;
					break;
				}
				else if(step is ScreamToBurstStep)
				{
					currActivity = GameEnums.eActivities.SCREAM_TO_BURST;
					break;
				}
			}
			GenericFunctions.IncrementPlayedCountForActivity(currActivity);
		}
	}

	// This can only be used in Photoshoot payoff
	protected virtual void SaveCharacterCustomizationComponents()
	{
		// Find all components that inherit from CharacterCustomizationComponent
		CharacterCustomizationComponent[] components = m_CharacterObject.GetComponentsInChildren<CharacterCustomizationComponent>();

		// Save off current theme and color for each character
		CharacterData charData = DataManager.Instance.GetPersistentData<CharacterData>(StepActivitiesEnums.EnumToAssetName(StepManager.Instance.GameFlow.Character.ToString()));
		// Each component stores its theme under its ID and its color under the ID plus "_Color",
		// then everything is written to disk at once.
		for(int i = 0; i < components.Length; i++)
		{
			charData.Set(components[i].ID, components[i].CurrentTheme);
			charData.Set(components[i].ID + "_Color", components[i].ColorID);
		}
		DataManager.Instance.SavePersistentData(charData);
		DataManager.Instance.SaveDataToDisk();
	}

	// This can only be used in Photoshoot payoff
	protected virtual void SaveColoringStepComponents()
	{
		RentaNiaColoringStepComponent[] coloringComponents = m_CharacterObject.GetComponentsInChildren<RentaNiaColoringStepComponent>();
		// Takes the first CharacterBuilder, inactive ones included; throws if the character has
		// none.
		CharacterBuilder cb = m_CharacterObject.GetComponentsInChildren<CharacterBuilder>(true)[0];
		for(int i = 0; i < coloringComponents.Length; i++)
		{
			// The texture is refreshed before saving so the latest coloring is stored.
			coloringComponents[i].ColoringCanvas.RefreshTexture();

			cb.SaveTexture(coloringComponents[i].gameObject.name, coloringComponents[i].ColoringCanvas.m_Renderer.material.mainTexture as Texture2D);
		}
	}

	private void removeCharacterOvalShadow()
	{
		ShadowController oval = m_Character.GetComponentInChildren<ShadowController>();
		oval.ShowShadow(false);
	}

	private void TakeGalleryPhotos()
	{
		CharacterProgressionManager.Instance.EvaluateMainMenuPayoff(StepManager.Instance.GameFlow.Character, StepManager.Instance.GameFlow.IsInFreePlayMode);
		// Progression payoff is evaluated before the capture coroutine runs.
		StartCoroutine("TakePhotos");
	}

	private void SaveGalleryPhotos(Texture2D photoFullRes, Texture2D photoThumbnail)
	{
		GameEnums.eCharacter currentCharacter = StepManager.Instance.GameFlow.Character;
		GameEnums.eLocation currentLocation = StepManager.Instance.GameFlow.Location;

		string characterKeyStr = currentCharacter.ToString().EnumToAssetName();
		string locationKeyStr = currentLocation.ToString().EnumToAssetName();

		int locationIndex = -1;

		if(StepManager.Instance.GameFlow.IsInFreePlayMode)
		{
			// Find the oldest location to overwrite
			locationIndex = GalleryItemManager.Instance.GetOldestCharacterPhotoLocationIndex(characterKeyStr + "_" + locationKeyStr);
		}
		else
		{
			// Evaluate the exact location from the number of rewards earned
			int rewardsEarnedCharacter = CharacterProgressionManager.Instance.NumberOfRewardsEarnedForCharacter(currentCharacter);
			// Outside free play, photos rotate through three slots: for example 4 rewards earned
			// gives slot 1, 5 gives slot 2, 6 wraps to slot 0.
			locationIndex = (rewardsEarnedCharacter % CharacterProgressionManager.NUMBER_OF_REWARDS_PER_LOCATION);
		}

		// Photo ID has the form character_location_index, so the same slot is reused for that
		// character and location.
		string photoID = characterKeyStr + "_" + locationKeyStr + "_" + locationIndex;

		// Save out the character and location in a playerpref so we can check for the tutorial while saving
		GalleryItemManager.Instance.SaveLastUsedCharacter(currentCharacter, photoID);

		string currDateTime = System.DateTime.UtcNow.ToString();

		// Save current photo to the gallery
		Dictionary<string, object> infoDict = new Dictionary<string, object>();
		infoDict.Add("FULL_RESOLUTION_PARAM", photoFullRes);
		infoDict.Add("PHOTO_ID", photoID);
		infoDict.Add("PHOTO_TIME_STAMP", currDateTime);

		// Override the photo if it already exists
		GalleryItemData dataItem = GalleryItemManager.Instance.GetMagazineCoverGalleryDataItem(string.Empty);
		// A new gallery entry is made only when no existing item comes back; otherwise its
		// textures and timestamp are replaced.
		if(dataItem == null)
		{
			GalleryItemManager.Instance.AddToGallery(photoThumbnail, infoDict);
		}
		else
		{
			dataItem.OverrideTextures(photoThumbnail, photoFullRes, currDateTime);
		}
	}

	// Save progression NOTE (only after the photoshoot)
	private void SaveProgressionInfo()
	{
		// Save "last taken gallery" character info and save progression for normal gameplay
		if(!StepManager.Instance.GameFlow.IsInFreePlayMode)
		{
			// Progression changes only outside free play; the achievement is marked complete
			// before the reward is recorded and saved.
			StepManager.Instance.GameFlow.CurrentAchievement.IsCompleted = true;
			RequestManager.Instance.CompleteNextChallengeLevel(StepManager.Instance.GameFlow.Character.ToString().EnumToAssetName());
			CharacterProgressionManager.Instance.OnRewardEarned(StepManager.Instance.GameFlow.Character, StepManager.Instance.GameFlow.CurrentAchievement);
			CharacterProgressionManager.Instance.SaveCharacterProgression(StepManager.Instance.GameFlow.Character);

			// Only report the game complete telemetry events if the last character achievement has been earned
			if(CharacterProgressionManager.Instance.AreAllRewardsEarned())
			{
				Telemetry.Game_Complete();

				if(InAppStoreController.Instance.HasUserPurchasedProducts())
				{
					Telemetry.Game_Complete_Paid();
				}
			}
			else if(!InAppStoreController.Instance.HasUserPurchasedProducts() && CharacterProgressionManager.Instance.AreAllRewardsEarned(GameEnums.eCharacter.FRANKIE_STEIN))
			{
				Telemetry.Game_Complete();
				Telemetry.Game_Complete_Trial();
			}
		}
	}

	private void EndPhotoTaking()
	{
		OnStepFinish();
	}

	#region Coroutines
	private IEnumerator TakePhotos()
	{
		// Waits for the end of the frame so the cameras render a fully drawn scene.
		yield return new WaitForEndOfFrame();

		// Full photo width is the screen height times 1.7786459; for example a 768-pixel-high
		// screen gives a 1366 by 768 photo.
		float aspectRatio = 1.7786459f;


		float textureHeight = Screen.height;


		// Fullsized image
		Texture2D photoFullRes = ImageManager.RenderToTexture(
			m_PhotoShootCamera,
			(int)(textureHeight * aspectRatio),
			(int)textureHeight,
			TextureFormat.RGB24,
			RenderTextureFormat.Default);

		// smallerish image
		aspectRatio = 0.876777255f;
		// Thumbnail height is 0.2747396 of the screen height and width 0.876777255 of that height;
		// a 768 screen gives 211 high and 185 wide.
		textureHeight *= 0.2747396f;

		Texture2D photoThumbnail = ImageManager.RenderToTexture(
			m_ThumbnailCamera,
			(int)(textureHeight * aspectRatio),
			(int)textureHeight,
			TextureFormat.RGB24,
			RenderTextureFormat.Default);

		// Save them
		SaveGalleryPhotos(photoFullRes, photoThumbnail);
		// Progression is saved after the gallery, so the slot index above uses the reward count
		// from before this reward.
		SaveProgressionInfo();

		// Gallery payoff shows when every reward for this character is earned or when this is its
		// first reward.
		bool isForGalleryPayoff = CharacterProgressionManager.Instance.AreAllRewardsEarned(StepManager.Instance.GameFlow.Character) || CharacterProgressionManager.Instance.NumberOfRewardsEarnedForCharacter(StepManager.Instance.GameFlow.Character) == 1;
		PhotoshootPayoffManager.Instance.FadeFlashIn(EndPhotoTaking, isForGalleryPayoff);
	}
	#endregion
}

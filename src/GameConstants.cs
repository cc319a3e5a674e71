/*
 * Holds the game's shared configuration values: service identifiers, ad locations, localization
 * prefixes, menu flow action names, save keys, camera setup and lowercase name fragments for item
 * categories. Every member is static, so callers read them straight from the class without an
 * instance. Most are const strings, which C# copies into each caller at compile time. The few
 * static fields are set when the class is first used; they build Chartboost locations from names,
 * a camera position, ordered lists of locations and mentors, and counts read from two enums.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using ChartboostSDK;

public class GameConstants
{
    // store
    public const string DATA_SERVER_CLIENT_APP_NAME = "MonsterHighFrightfulFashion1.2";
    public const string APPSFLYER_APP_ID = "YOUR_APPSFLYER_APP_ID";
    public const string FLURRY_KEY = "YOUR_FLURRY_KEY";
	
	// chartboost
    public static CBLocation CHARTBOOST_LAUNCH = CBLocation.locationFromName("EMPJ_Launch");
    public static CBLocation CHARTBOOST_MAIN_MENU = CBLocation.locationFromName("EMPJ_MainMenu");
    public const string CHARTBOOST_INTRO_VIDEO = "IntroVideo";
	public const string FACEBOOK_PUBLISH_ID = "YOUR_FACEBOOK_APP_ID";
	public const string PARSE_PREFAB_PATH = "Prefabs/Parse/ParseProdInitializerObject";
	public const string MAIN_MENU_MORE_APPS_BUTTON_PREFAB_PATH = "Prefabs/MoreApps/MainMenu_MoreAppsAnchor";
	public const bool CHARTBOOST_SHOW_INTERSTITIALS = true;

    /// <summary>
    /// Unlike the const fields, these statics are not readonly, so any code can reassign them at
    /// runtime and every later reader sees the change.
    /// </summary>
    public static string LOCALIZED_CHAR_NAME_PREFIX = "CHAR_NAME_";
    public static string LOCALIZED_LOCATION_NAME_PREFIX = "LOCATION_";
    /// <summary>
    /// Defaults to false; as a mutable static it can be switched on at runtime.
    /// </summary>
    public static bool AGE_GATE_ENABLED = false;

    // go to store from info
    public const string FLOW_ACTION_GO_TO_STORE = "GO_TO_STORE";
    public const string STORE_PRODUCT_KEY = "Product";
    public const string STORE_TO_MAIN_MENU_PRODUCT_KEY = "MainMenuCharacter";
    public const string INFO_MENU_TO_MAIN_MENU_KEY = "InfoToMainMenu";

	// setting
	public const string UNLOCK_EVERYTHING = "UnlockAll";

	// corral
	public const string STORE_PRODUCTS_XML_URL = "";
	public const string STORE_KEY = "YOUR_STORE_PUBLIC_KEY";
	
	// app store links
	public const string APPSTORE_APP_ID = "com.telratia.MonsterHighFrightfulFashion";
    public const string PRIVACY_POLICY_URL = "http://www.telratia.example/?p=privacy&hide_topbar=yes";

    //string keys
    public const string OKAY_BUTTON_KEY = "CONFIRM_BUTTON_MSG";
    public const string YES_BUTTON_KEY = "CONFIRM_BUTTON_MSG";
    public const string NO_BUTTON_KEY = "CANCEL_BUTTON_MSG";

	// constant math
	public const float CAMERA_INITIAL_SIZE = 384f;
	/// <summary>
	/// Vector3 is a struct, which C# does not allow as const, so static readonly is used; z is
	/// -1000, so the position sits 1000 units along negative z from the origin.
	/// </summary>
	public static readonly Vector3 CAMERA_INITIAL_POSITION = new Vector3(0f, 0f, -1000f);
	public const float FADE_TIME = 0.2f;
	
	// slice to fill
	public const string SLICE_TO_FILL_OBJECT_SPEED_TAG = "SliceToFill_Objects_Speed_";
	public const string BUBBLE_GREEN_NAME = "BubbleGreen";
	public const string BUBBLE_BLUE_NAME = "BubbleBlue";
	public const string BUBBLE_RED_NAME = "BubbleRed";
	public const string BAD_BUBBLE_NAME = "BubbleBad";
	
	// accessory tray
	public const string FACE_STRING_CONTAINS = "face";
	public const string HAIR_STRING_CONTAINS = "hair";
	public const string TOP_STRING_CONTAINS = "shirt";
	public const string BOTTOM_STRING_CONTAINS = "skirt";
	public const string SHOE_STRING_CONTAINS = "shoe";
	public const string ACCESSORY_STRING_CONTAINS = "acc";
	public const string END_REWARD_STRING_CONTAINS = "skullet";
	
	// main menu
	public const string FREE_PLAY_MODE_KEY = "FreePlayMode";
	public const string HOME_BUTTON_ACTION = "GO_TO_MAIN_MENU_HOME";
	public const string LOOP_COMPLETED_MAIN_MENU = "GO_TO_MAIN_MENU_LOOP_COMPLETED";
	public const string LOOP_COMPLETED_GHOULLERY = "GO_TO_GHOULLERY_LOOP_COMPLETED";
	
	// save game
	public const string SAVE_KEY_FTUX_VO_MAIN_MENU = "MainMenu_FTUX";
	public const string SAVE_KEY_FTUX_VO_MAP_MENU = "MainMenuMap_FTUX";
	public const string SAVE_KEY_SLICE_TO_FILL_TUTORIAL_COMPLETED = "SliceToFillTutorialCompleted";
	public const string SAVE_KEY_DRESS_UP_TUTORIAL_COMPLETED = "DressupTutorialCompleted";
	public const string SAVE_KEY_LAST_USED_PHOTO_ID = "LastUsedPhotoId";

    // Global public constants
    public static readonly List<GameEnums.eLocation> LOCATION_ORDER = new List<GameEnums.eLocation> { GameEnums.eLocation.MONSTER_HIGH, 
                                                                                                        GameEnums.eLocation.HAUNTLYWOOD,
                                                                                                        GameEnums.eLocation.BOO_YORK,
                                                                                                        GameEnums.eLocation.SCARIS, };

    /// <summary>
    /// Enum.GetNames counts every declared name, including any that share a value, so this can
    /// differ from the four entries in LOCATION_ORDER if eLocation has more members.
    /// </summary>
    public static readonly int NUMBER_OF_LOCATIONS = Enum.GetNames(typeof(GameEnums.eLocation)).Length;
    public static readonly int NUMBER_OF_CHARACTERS = Enum.GetNames(typeof(GameEnums.eCharacter)).Length;
    /// <summary>
    /// Fixed three-entry list; its order is the order callers get when iterating it.
    /// </summary>
    public static readonly List<GameEnums.eMentor> MENTOR_LIST = new List<GameEnums.eMentor>() { GameEnums.eMentor.MOANATELLA_GHOSTIER,
                                                                                                 GameEnums.eMentor.CLEO_DE_NILE, 
                                                                                                 GameEnums.eMentor.HEADMISTRESS_BLOODGOOD, };
}

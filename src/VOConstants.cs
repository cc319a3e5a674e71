/*
 * Holds a fixed catalogue of string keys, grouped by prefix into main menu, location, activity,
 * three minigames, win and lose payoffs, dress-up and mentor comments. Each key is a public const
 * string. Where a moment has several interchangeable lines, the numbered consts are also gathered
 * in numeric order into a public static readonly string array, most of them named with an _ALL
 * suffix. Nothing here runs except those array initializers, which the runtime executes as part of
 * the type's static initialization before any array is first read. Callers read every member
 * through the class name, with no instance and no Unity lifecycle call involved.
 */
using UnityEngine;

/// <summary>
/// Derives from MonoBehaviour but declares no instance fields, methods or Unity messages, so every
/// value is reached as VOConstants.NAME and attaching the component to a GameObject adds no
/// behaviour of its own.
/// </summary>
public class VOConstants : MonoBehaviour {

	/// <summary>
	/// The identifier is only the C# name, and the string literal is the value callers receive.
	/// Renaming an identifier keeps the key, while editing a literal changes it for every user.
	/// Here the MAINMENU_ prefix exists only in the identifiers, so the value starts at
	/// WELCOME_WORD.
	/// </summary>
	public const string MAINMENU_WELCOME_WORD = "WELCOME_WORD";
	public const string MAINMENU_WELCOME_BACK_WORD = "WELCOME_BACK_WORD";
	public const string MAINMENU_CHARACTER_SELECTION = "CHARACTER_SELECTION";

	/// <summary>
	/// These three keys are listed again in MAINMENU_MAP_FIRST_TIME_SEQUENCE below. As above, their
	/// values drop the MAINMENU_ prefix and begin with MAP_.
	/// </summary>
	public const string MAINMENU_MAP_FIRST_TIME_INTRO = "MAP_FIRST_TIME_INTRO";
	public const string MAINMENU_MAP_FIRST_TIME_LOCKED_LOCATIONS_1 = "MAP_FIRST_TIME_LOCKED_LOCATIONS1";
	public const string MAINMENU_MAP_FIRST_TIME_LOCKED_LOCATIONS_2 = "MAP_FIRST_TIME_LOCKED_LOCATIONS2";
	/// <summary>
	/// C# does not allow const arrays, so the groups are static readonly instead. Readonly fixes
	/// only the reference, so writing an element changes it for every reader in the process.
	/// Element order follows the initializer: index 0 is MAP_FIRST_TIME_INTRO, and indices 1 and 2
	/// are the two locked-locations keys. Because the elements are consts, the initializer does not
	/// depend on the textual order of the static fields.
	/// </summary>
	public readonly static string[] MAINMENU_MAP_FIRST_TIME_SEQUENCE = {MAINMENU_MAP_FIRST_TIME_INTRO, 
																		MAINMENU_MAP_FIRST_TIME_LOCKED_LOCATIONS_1,
																		MAINMENU_MAP_FIRST_TIME_LOCKED_LOCATIONS_2};
	/// <summary>
	/// Declared outside the sequence array above, so code that walks that array never reaches this
	/// key. It has to be named directly.
	/// </summary>
	public const string MAINMENU_MAP_FIRST_TIME_SELECT_LOCATION = "MAP_FIRST_TIME_SELECT_LOCATION";
	/// <summary>
	/// Numbered from 1 in the names but stored from index 0 in MAINMENU_MAP_UNLOCK_ITEM_ALL, so
	/// element 0 is MAP_UNLOCK_ITEM_1.
	/// </summary>
	public const string MAINMENU_MAP_UNLOCK_ITEM_1 = "MAP_UNLOCK_ITEM_1";
	public const string MAINMENU_MAP_UNLOCK_ITEM_2 = "MAP_UNLOCK_ITEM_2";
	public const string MAINMENU_MAP_UNLOCK_ITEM_3 = "MAP_UNLOCK_ITEM_3";
	/// <summary>
	/// Length 3, so an index i in 0..2 selects MAINMENU_MAP_UNLOCK_ITEM_(i+1). For example, i = 2
	/// gives MAP_UNLOCK_ITEM_3. An index of 3 or more, or a negative one, throws
	/// IndexOutOfRangeException.
	/// </summary>
	public readonly static string[] MAINMENU_MAP_UNLOCK_ITEM_ALL = {MAINMENU_MAP_UNLOCK_ITEM_1,
	   																MAINMENU_MAP_UNLOCK_ITEM_2,
																	MAINMENU_MAP_UNLOCK_ITEM_3};
	/// <summary>
	/// One key per location with no array, so a caller picks the field by name. Several values
	/// split words differently from their identifiers: MONSTERHIGH becomes MONSTER_HIGH and BOOYORK
	/// becomes BOO_YORK.
	/// </summary>
	public const string MAINMENU_MAP_NEW_MONSTERHIGH_LOCATION = "MAP_NEW_MONSTER_HIGH_LOCATION";
	public const string MAINMENU_MAP_NEW_HAUNTLYWOOD_LOCATION = "MAP_NEW_HAUNTLYWOOD_LOCATION";
	public const string MAINMENU_MAP_NEW_BOOYORK_LOCATION = "MAP_NEW_BOO_YORK_LOCATION";
	public const string MAINMENU_MAP_NEW_LONDOOM_LOCATION = "MAP_NEW_LONDOOM_LOCATION";
	public const string MAINMENU_MAP_NEW_SCARIS_LOCATION = "MAP_NEW_SCARIS_LOCATION";

	/// <summary>
	/// Three cover keys that also appear, in the same order, in MAINMENU_GHOULLERY_NEW_COVER_ALL.
	/// </summary>
	public const string MAINMENU_GHOULLERY_NEW_COVER_1 = "GHOULLERY_NEW_COVER_1";
	public const string MAINMENU_GHOULLERY_NEW_COVER_2 = "GHOULLERY_NEW_COVER_2";
	public const string MAINMENU_GHOULLERY_NEW_COVER_3 = "GHOULLERY_NEW_COVER_3";
	public readonly static string[] MAINMENU_GHOULLERY_NEW_COVER_ALL = {MAINMENU_GHOULLERY_NEW_COVER_1, 
																   	    MAINMENU_GHOULLERY_NEW_COVER_2,
															   		    MAINMENU_GHOULLERY_NEW_COVER_3};


	/// <summary>
	/// The identifiers read LOCATION_COMPLETED_n, but the values put the words the other way round
	/// as COMPLETED_LOCATION_n. Only the value reaches callers.
	/// </summary>
	public const string LOCATION_COMPLETED_1 = "COMPLETED_LOCATION_1";
	public const string LOCATION_COMPLETED_2 = "COMPLETED_LOCATION_2";
	public const string LOCATION_COMPLETED_3 = "COMPLETED_LOCATION_3";
	/// <summary>
	/// Three entries in numeric order, so index 0 yields COMPLETED_LOCATION_1 and index 2 yields
	/// COMPLETED_LOCATION_3.
	/// </summary>
	public readonly static string[] LOCATION_COMPLETED_ALL = {LOCATION_COMPLETED_1,
		 													  LOCATION_COMPLETED_2,
															  LOCATION_COMPLETED_3};
	/// <summary>
	/// The value is the short form MH_WELCOME_EVENT. This identifier, unlike the other four welcome
	/// identifiers, does not end in _EVENT, although its value does.
	/// </summary>
	public const string LOCATION_MONSTERHIGH_WELCOME = "MH_WELCOME_EVENT"; 
	public const string LOCATION_HAUNTLYWOOD_WELCOME_EVENT = "HAUNTLYWOOD_WELCOME_EVENT";
	public const string LOCATION_BOO_YORK_WELCOME_EVENT = "BOO_YORK_WELCOME_EVENT";
	public const string LOCATION_LONDOOM_WELCOME_EVENT = "LONDOOM_WELCOME_EVENT";
	public const string LOCATION_SCARIS_WELCOME_EVENT = "SCARIS_WELCOME_EVENT";	

	/// <summary>
	/// The INTRO key is declared beside the numbered ones but is not an element of
	/// ACTIVITY_PRE_EXPLANATIONS_ALL. Only the three numbered keys are in the array, so the intro
	/// has to be used by name.
	/// </summary>
	public const string ACTIVITY_PRE_EXPLANATIONS_INTRO = "PRE_MINIGAME_EXPLANATIONS_INTRO";
	public const string ACTIVITY_PRE_EXPLANATIONS_1 = "PRE_MINIGAME_EXPLANATIONS1";
	public const string ACTIVITY_PRE_EXPLANATIONS_2 = "PRE_MINIGAME_EXPLANATIONS2";
	public const string ACTIVITY_PRE_EXPLANATIONS_3 = "PRE_MINIGAME_EXPLANATIONS3";
	/// <summary>
	/// Holds PRE_MINIGAME_EXPLANATIONS1 to 3 at indices 0 to 2. The intro key is not among them.
	/// </summary>
	public readonly static string[] ACTIVITY_PRE_EXPLANATIONS_ALL = {ACTIVITY_PRE_EXPLANATIONS_1,
																	 ACTIVITY_PRE_EXPLANATIONS_2,
																     ACTIVITY_PRE_EXPLANATIONS_3};

	/// <summary>
	/// The values use the MINIGAMES_ prefix instead of the identifiers' ACTIVITY_, with the digit
	/// appended directly after GO.
	/// </summary>
	public const string ACTIVITY_TWO_TO_GO_1 = "MINIGAMES_TWO_TO_GO1";
	public const string ACTIVITY_TWO_TO_GO_2 = "MINIGAMES_TWO_TO_GO2";
	public const string ACTIVITY_TWO_TO_GO_3 = "MINIGAMES_TWO_TO_GO3";
	/// <summary>
	/// Three entries, so index 1 yields MINIGAMES_TWO_TO_GO2.
	/// </summary>
	public readonly static string[] ACTIVITY_TWO_TO_GO_ALL = {ACTIVITY_TWO_TO_GO_1,
		 													  ACTIVITY_TWO_TO_GO_2,
															  ACTIVITY_TWO_TO_GO_3};

	/// <summary>
	/// Same shape as the two-to-go group: three numbered keys, gathered into ACTIVITY_ONE_TO_GO_ALL
	/// in numeric order.
	/// </summary>
	public const string ACTIVITY_ONE_TO_GO_1 = "MINIGAMES_ONE_TO_GO1";
	public const string ACTIVITY_ONE_TO_GO_2 = "MINIGAMES_ONE_TO_GO2";
	public const string ACTIVITY_ONE_TO_GO_3 = "MINIGAMES_ONE_TO_GO3";
	/// <summary>
	/// Index 0 is MINIGAMES_ONE_TO_GO1, and the array length is 3.
	/// </summary>
	public readonly static string[] ACTIVITY_ONE_TO_GO_ALL = {ACTIVITY_ONE_TO_GO_1,
		 													  ACTIVITY_ONE_TO_GO_2,
															  ACTIVITY_ONE_TO_GO_3};

 	/// <summary>
 	/// Three numbered keys, also gathered into ACTIVITY_ALL_ITEMS_REVEALED_ALL below.
 	/// </summary>
 	public const string ACTIVITY_ALL_ITEMS_REVEALED_1 = "MINIGAMES_ALL_ITEMS_REVEALED1";
	public const string ACTIVITY_ALL_ITEMS_REVEALED_2 = "MINIGAMES_ALL_ITEMS_REVEALED2";
	public const string ACTIVITY_ALL_ITEMS_REVEALED_3 = "MINIGAMES_ALL_ITEMS_REVEALED3";
	/// <summary>
	/// Three entries in numeric order. Any index outside 0..2 throws.
	/// </summary>
	public readonly static string[] ACTIVITY_ALL_ITEMS_REVEALED_ALL = {ACTIVITY_ALL_ITEMS_REVEALED_1,
		 															   ACTIVITY_ALL_ITEMS_REVEALED_2,
																       ACTIVITY_ALL_ITEMS_REVEALED_3};

	/// <summary>
	/// A single key with no array, so it always resolves to the same value.
	/// </summary>
	public const string ACTIVITY_DONT_FORGET_ITEMS = "MINIGAMES_DONT_FORGET_ITEMS";

	/// <summary>
	/// A single key. Like the one above, its value carries the MINIGAMES_ prefix.
	/// </summary>
	public const string ACTIVITY_END_NEXT = "MINIGAMES_END_NEXT";


	/// <summary>
	/// The identifiers say SHOOT_TO_BLOW, while the values say SHOOTING_GAME. Intro and aim exist
	/// separately for FRANKIE and ABBEY, but FIRE is one key shared by both.
	/// </summary>
	public const string SHOOT_TO_BLOW_FRANKIE_INTRO = "SHOOTING_GAME_FRANKIE_INTRO"; 
	public const string SHOOT_TO_BLOW_ABBEY_INTRO = "SHOOTING_GAME_ABBEY_INTRO"; 
	public const string SHOOT_TO_BLOW_FRANKIE_AIM = "SHOOTING_GAME_FRANKIE_AIM";
	public const string SHOOT_TO_BLOW_ABBEY_AIM = "SHOOTING_GAME_ABBEY_AIM";
	public const string SHOOT_TO_BLOW_FRANKIE_ABBEY_FIRE = "SHOOTING_GAME_FRANKIE_AND_ABBEY_FIRE";

	/// <summary>
	/// Miss keys shared by both characters, with values ending MISS1 to MISS3.
	/// </summary>
	public const string SHOOT_TO_BLOW_FRANKIE_ABBEY_MISS_1 = "SHOOTING_GAME_FRANKIE_AND_ABBEY_MISS1";
	public const string SHOOT_TO_BLOW_FRANKIE_ABBEY_MISS_2 = "SHOOTING_GAME_FRANKIE_AND_ABBEY_MISS2";
	public const string SHOOT_TO_BLOW_FRANKIE_ABBEY_MISS_3 = "SHOOTING_GAME_FRANKIE_AND_ABBEY_MISS3";
	/// <summary>
	/// Three entries, so index 2 yields SHOOTING_GAME_FRANKIE_AND_ABBEY_MISS3.
	/// </summary>
	public readonly static string[] SHOOT_TO_BLOW_FRANKIE_ABBEY_MISS_ALL = {SHOOT_TO_BLOW_FRANKIE_ABBEY_MISS_1,
																		    SHOOT_TO_BLOW_FRANKIE_ABBEY_MISS_2,
																		    SHOOT_TO_BLOW_FRANKIE_ABBEY_MISS_3};
	/// <summary>
	/// Bullseye keys shared by both characters, with the same numbering as the miss group.
	/// </summary>
	public const string SHOOT_TO_BLOW_FRANKIE_ABBEY_BULLSEYE_1 = "SHOOTING_GAME_FRANKIE_AND_ABBEY_BULLSEYE1";
	public const string SHOOT_TO_BLOW_FRANKIE_ABBEY_BULLSEYE_2 = "SHOOTING_GAME_FRANKIE_AND_ABBEY_BULLSEYE2";
	public const string SHOOT_TO_BLOW_FRANKIE_ABBEY_BULLSEYE_3 = "SHOOTING_GAME_FRANKIE_AND_ABBEY_BULLSEYE3";
	/// <summary>
	/// Three entries in numeric order, parallel in length to the miss array above.
	/// </summary>
	public readonly static string[] SHOOT_TO_BLOW_FRANKIE_ABBEY_BULLSEYE_ALL = {SHOOT_TO_BLOW_FRANKIE_ABBEY_BULLSEYE_1,
																		    SHOOT_TO_BLOW_FRANKIE_ABBEY_BULLSEYE_2,
																		    SHOOT_TO_BLOW_FRANKIE_ABBEY_BULLSEYE_3};
 
	/// <summary>
	/// The values use the SLICING_GAME_ prefix. Spectra's set has FINGER and BAD_BLOP, which
	/// Lagoona's set lacks. The two character sets are therefore not parallel, and code stepping
	/// through both cannot assume a matching key for each step.
	/// </summary>
	public const string SLICE_TO_FILL_SPECTRA_INTRO = "SLICING_GAME_SPECTRA_INTRO";
	public const string SLICE_TO_FILL_SPECTRA_SLICING = "SLICING_GAME_SPECTRA_SLICING";
	public const string SLICE_TO_FILL_SPECTRA_FILL_UP = "SLICING_GAME_SPECTRA_FILL_UP";
	public const string SLICE_TO_FILL_SPECTRA_LINK = "SLICING_GAME_SPECTRA_LINK"; 
    public const string SLICE_TO_FILL_SPECTRA_FINGER = "SLICING_GAME_SPECTRA_FINGER";
	public const string SLICE_TO_FILL_SPECTRA_BAD_BLOP = "SLICING_GAME_SPECTRA_BAD_BLOP"; 
	public const string SLICE_TO_FILL_SPECTRA_BAD_TEST = "SLICING_GAME_SPECTRA_BAD_TEST"; 
		
	/// <summary>
	/// Lagoona has INTRO, SLICING, FILL_UP, LINK and BAD_TEST like Spectra, plus BAD_BUBBLE in
	/// place of Spectra's FINGER and BAD_BLOP.
	/// </summary>
	public const string SLICE_TO_FILL_LAGOONA_INTRO = "SLICING_GAME_LAGOONA_INTRO";
	public const string SLICE_TO_FILL_LAGOONA_SLICING = "SLICING_GAME_LAGOONA_SLICING";
	public const string SLICE_TO_FILL_LAGOONA_FILL_UP = "SLICING_GAME_LAGOONA_FILL_UP";
	public const string SLICE_TO_FILL_LAGOONA_LINK = "SLICING_GAME_LAGOONA_LINK"; 
	public const string SLICE_TO_FILL_LAGOONA_BAD_BUBBLE = "SLICING_GAME_LAGOONA_BAD_BUBBLE"; 
	public const string SLICE_TO_FILL_LAGOONA_BAD_TEST = "SLICING_GAME_LAGOONA_BAD_TEST"; 

	/// <summary>
	/// Reaction keys shared by Spectra and Lagoona. The values of REACTION_2 and REACTION_3 differ
	/// in form from REACTION_1, and only these literal values are what callers receive.
	/// </summary>
	public const string SLICE_TO_FILL_SPECTRA_LAGOONA_BAD_BUBBLE_REACTION_1 = "SLICING_GAME_SPECTRA_AND_LAGOONA_BAD_BUBBLE_REACTION1";
	public const string SLICE_TO_FILL_SPECTRA_LAGOONA_BAD_BUBBLE_REACTION_2 = "SLICING_GAME_SPECTRA_AND_LAGOONA__BAD_BUBBLE_REACTION2"; 
	public const string SLICE_TO_FILL_SPECTRA_LAGOONA_BAD_BUBBLE_REACTION_3 = "SLICING_GAME_SPECTRA_AND_LAGOONA__BAD_BUBBLE_REACTION3"; 
	/// <summary>
	/// Three entries, so index 0 yields the REACTION1 value and index 2 the REACTION3 value.
	/// </summary>
	public readonly static string[] SLICE_TO_FILL_SPECTRA_LAGOONA_BAD_BUBBLE_REACTION_ALL = {SLICE_TO_FILL_SPECTRA_LAGOONA_BAD_BUBBLE_REACTION_1,
																							  SLICE_TO_FILL_SPECTRA_LAGOONA_BAD_BUBBLE_REACTION_2,
																							  SLICE_TO_FILL_SPECTRA_LAGOONA_BAD_BUBBLE_REACTION_3};
	/// <summary>
	/// The good-bubble counterpart of the bad-bubble reactions above, also numbered 1 to 3.
	/// </summary>
	public const string SLICE_TO_FILL_SPECTRA_LAGOONA_GOOD_BUBBLE_REACTION_1 = "SLICING_GAME_SPECTRA_AND_LAGOONA__GOOD_BUBBLE_REACTION1"; 
	public const string SLICE_TO_FILL_SPECTRA_LAGOONA_GOOD_BUBBLE_REACTION_2 = "SLICING_GAME_SPECTRA_AND_LAGOONA__GOOD_BUBBLE_REACTION2"; 
	public const string SLICE_TO_FILL_SPECTRA_LAGOONA_GOOD_BUBBLE_REACTION_3 = "SLICING_GAME_SPECTRA_AND_LAGOONA__GOOD_BUBBLE_REACTION3"; 
	/// <summary>
	/// Three entries in numeric order, matching the bad-bubble array's length.
	/// </summary>
	public readonly static string[] SLICE_TO_FILL_SPECTRA_LAGOONA_GOOD_BUBBLE_REACTION_ALL = {SLICE_TO_FILL_SPECTRA_LAGOONA_GOOD_BUBBLE_REACTION_1,
																							  SLICE_TO_FILL_SPECTRA_LAGOONA_GOOD_BUBBLE_REACTION_2,
																							  SLICE_TO_FILL_SPECTRA_LAGOONA_GOOD_BUBBLE_REACTION_3};

	/// <summary>
	/// The values use the SCREAMING_GAME_ prefix. Clawdeen and Draculaura each get the same four
	/// keys: INTRO, BREATH, TAP and GAUGE.
	/// </summary>
	public const string SCREAM_TO_BURST_CLAWDEEN_INTRO = "SCREAMING_GAME_CLAWDEEN_INTRO";
	public const string SCREAM_TO_BURST_CLAWDEEN_BREATH = "SCREAMING_GAME_CLAWDEEN_BREATH";
	public const string SCREAM_TO_BURST_CLAWDEEN_TAP = "SCREAMING_GAME_CLAWDEEN_TAP";
	public const string SCREAM_TO_BURST_CLAWDEEN_GAUGE = "SCREAMING_GAME_CLAWDEEN_GAUGE"; 
		
	/// <summary>
	/// Parallel to the Clawdeen set above, with the same four suffixes.
	/// </summary>
	public const string SCREAM_TO_BURST_DRACULAURA_INTRO = "SCREAMING_GAME_DRACULAURA_INTRO";
	public const string SCREAM_TO_BURST_DRACULAURA_BREATH = "SCREAMING_GAME_DRACULAURA_BREATH";
	public const string SCREAM_TO_BURST_DRACULAURA_TAP = "SCREAMING_GAME_DRACULAURA_TAP";
	public const string SCREAM_TO_BURST_DRACULAURA_GAUGE = "SCREAMING_GAME_DRACULAURA_GAUGE"; 

	/// <summary>
	/// Six keys rather than the three used by most groups here.
	/// </summary>
	public const string SCREAM_TO_BURST_CLAWDEEN_DRACULAURA_FILL_INSIST_1 = "SCREAMING_GAME_CLAWDEEN_AND_DRACULAURA_FILL_INSIST1";
	public const string SCREAM_TO_BURST_CLAWDEEN_DRACULAURA_FILL_INSIST_2 = "SCREAMING_GAME_CLAWDEEN_AND_DRACULAURA_FILL_INSIST2";
	public const string SCREAM_TO_BURST_CLAWDEEN_DRACULAURA_FILL_INSIST_3 = "SCREAMING_GAME_CLAWDEEN_AND_DRACULAURA_FILL_INSIST3";
	public const string SCREAM_TO_BURST_CLAWDEEN_DRACULAURA_FILL_INSIST_4 = "SCREAMING_GAME_CLAWDEEN_AND_DRACULAURA_FILL_INSIST4";
	public const string SCREAM_TO_BURST_CLAWDEEN_DRACULAURA_FILL_INSIST_5 = "SCREAMING_GAME_CLAWDEEN_AND_DRACULAURA_FILL_INSIST5";
	public const string SCREAM_TO_BURST_CLAWDEEN_DRACULAURA_FILL_INSIST_6 = "SCREAMING_GAME_CLAWDEEN_AND_DRACULAURA_FILL_INSIST6"; 
	/// <summary>
	/// Length 6, so valid indices run 0..5 and index 5 yields ..._FILL_INSIST6. Code choosing from
	/// it should read Length rather than assume three entries.
	/// </summary>
	public readonly static string[] SCREAM_TO_BURST_CLAWDEEN_DRACULAURA_FILL_INSIST_ALL = {SCREAM_TO_BURST_CLAWDEEN_DRACULAURA_FILL_INSIST_1,
																						  SCREAM_TO_BURST_CLAWDEEN_DRACULAURA_FILL_INSIST_2,
																						  SCREAM_TO_BURST_CLAWDEEN_DRACULAURA_FILL_INSIST_3,
																						  SCREAM_TO_BURST_CLAWDEEN_DRACULAURA_FILL_INSIST_4,
																						  SCREAM_TO_BURST_CLAWDEEN_DRACULAURA_FILL_INSIST_5,
																						  SCREAM_TO_BURST_CLAWDEEN_DRACULAURA_FILL_INSIST_6};
	/// <summary>
	/// Clawdeen has one scream-insist key, while Draculaura has three.
	/// </summary>
	public const string SCREAM_TO_BURST_CLAWDEEN_SCREAM_INSIST_1 = "SCREAMING_GAME_CLAWDEEN_SCREAM_INSIST1";
	/// <summary>
	/// A one-element array, so index 0 is the only valid index and choosing from it always yields
	/// SCREAMING_GAME_CLAWDEEN_SCREAM_INSIST1.
	/// </summary>
	public readonly static string[] SCREAM_TO_BURST_CLAWDEEN_SCREAM_INSIST_ALL = {SCREAM_TO_BURST_CLAWDEEN_SCREAM_INSIST_1};

	/// <summary>
	/// Draculaura's scream-insist keys, three where Clawdeen has one.
	/// </summary>
	public const string SCREAM_TO_BURST_DRACULAURA_SCREAM_INSIST_1 = "SCREAMING_GAME_DRACULAURA_SCREAM_INSIST1";
	public const string SCREAM_TO_BURST_DRACULAURA_SCREAM_INSIST_2 = "SCREAMING_GAME_DRACULAURA_SCREAM_INSIST2";
	public const string SCREAM_TO_BURST_DRACULAURA_SCREAM_INSIST_3 = "SCREAMING_GAME_DRACULAURA_SCREAM_INSIST3";
	/// <summary>
	/// Three entries, so index 2 yields SCREAMING_GAME_DRACULAURA_SCREAM_INSIST3.
	/// </summary>
	public readonly static string[] SCREAM_TO_BURST_DRACULAURA_SCREAM_INSIST_ALL = {SCREAM_TO_BURST_DRACULAURA_SCREAM_INSIST_1,
																					SCREAM_TO_BURST_DRACULAURA_SCREAM_INSIST_2,
																					SCREAM_TO_BURST_DRACULAURA_SCREAM_INSIST_3};

	/// <summary>
	/// Too-much-air keys shared by both screaming-game characters.
	/// </summary>
	public const string SCREAM_TO_BURST_CLAWDEEN_DRACULAURA_TOO_MUCH_AIR_1 = "SCREAMING_GAME_CLAWDEEN_AND_DRACULAURA_TOO_MUCH_AIR1";
	public const string SCREAM_TO_BURST_CLAWDEEN_DRACULAURA_TOO_MUCH_AIR_2 = "SCREAMING_GAME_CLAWDEEN_AND_DRACULAURA_TOO_MUCH_AIR2";
	public const string SCREAM_TO_BURST_CLAWDEEN_DRACULAURA_TOO_MUCH_AIR_3 = "SCREAMING_GAME_CLAWDEEN_AND_DRACULAURA_TOO_MUCH_AIR3"; 
	/// <summary>
	/// Three entries in numeric order.
	/// </summary>
	public readonly static string[] SCREAM_TO_BURST_CLAWDEEN_DRACULAURA_TOO_MUCH_AIR_ALL = {SCREAM_TO_BURST_CLAWDEEN_DRACULAURA_TOO_MUCH_AIR_1,
																							SCREAM_TO_BURST_CLAWDEEN_DRACULAURA_TOO_MUCH_AIR_2,
																							SCREAM_TO_BURST_CLAWDEEN_DRACULAURA_TOO_MUCH_AIR_3};
	/// <summary>
	/// Clawdeen's howls. Draculaura has a separate SCREAMS group below rather than a HOWLS one.
	/// </summary>
	public const string SCREAM_TO_BURST_CLAWDEEN_HOWLS_1 = "SCREAMING_GAME_CLAWDEEN_HOWLS1";
	public const string SCREAM_TO_BURST_CLAWDEEN_HOWLS_2 = "SCREAMING_GAME_CLAWDEEN_HOWLS2";
	public const string SCREAM_TO_BURST_CLAWDEEN_HOWLS_3 = "SCREAMING_GAME_CLAWDEEN_HOWLS3"; 
	/// <summary>
	/// Three entries, so index 1 yields SCREAMING_GAME_CLAWDEEN_HOWLS2.
	/// </summary>
	public readonly static string[] SCREAM_TO_BURST_CLAWDEEN_HOWLS_ALL = {SCREAM_TO_BURST_CLAWDEEN_HOWLS_1, 
																		  SCREAM_TO_BURST_CLAWDEEN_HOWLS_2, 
																		  SCREAM_TO_BURST_CLAWDEEN_HOWLS_3}; 
 
	/// <summary>
	/// Draculaura's counterpart to Clawdeen's howls.
	/// </summary>
	public const string SCREAM_TO_BURST_DRACULAURA_SCREAMS_1 = "SCREAMING_GAME_DRACULAURA_SCREAMS1";
	public const string SCREAM_TO_BURST_DRACULAURA_SCREAMS_2 = "SCREAMING_GAME_DRACULAURA_SCREAMS2";
	public const string SCREAM_TO_BURST_DRACULAURA_SCREAMS_3 = "SCREAMING_GAME_DRACULAURA_SCREAMS3"; 
	/// <summary>
	/// Three entries in numeric order.
	/// </summary>
	public readonly static string[] SCREAM_TO_BURST_DRACULAURA_SCREAMS_ALL = {SCREAM_TO_BURST_DRACULAURA_SCREAMS_1, 
																			  SCREAM_TO_BURST_DRACULAURA_SCREAMS_2, 
																			  SCREAM_TO_BURST_DRACULAURA_SCREAMS_3}; 

	/// <summary>
	/// Six characters each get three winning reactions and their own _ALL array. The class holds no
	/// mapping from a character to its array, so a caller selects the field by name.
	/// </summary>
	public const string PAYOFF_WINNING_END_FRANKIE_REACTION_1 = "PAYOFF_WINNING_END_FRANKIE_REACTION1";
	public const string PAYOFF_WINNING_END_FRANKIE_REACTION_2 = "PAYOFF_WINNING_END_FRANKIE_REACTION2";
	public const string PAYOFF_WINNING_END_FRANKIE_REACTION_3 = "PAYOFF_WINNING_END_FRANKIE_REACTION3"; 
	/// <summary>
	/// Index 0 is the REACTION1 value, and the length is 3.
	/// </summary>
	public readonly static string[] PAYOFF_WINNING_END_FRANKIE_REACTION_ALL = {PAYOFF_WINNING_END_FRANKIE_REACTION_1, 
																			   PAYOFF_WINNING_END_FRANKIE_REACTION_2, 
																			   PAYOFF_WINNING_END_FRANKIE_REACTION_3};
	/// <summary>
	/// Same shape as the Frankie group.
	/// </summary>
	public const string PAYOFF_WINNING_END_DRACULAURA_REACTION_1 = "PAYOFF_WINNING_END_DRACULAURA_REACTION1";
	public const string PAYOFF_WINNING_END_DRACULAURA_REACTION_2 = "PAYOFF_WINNING_END_DRACULAURA_REACTION2";
	public const string PAYOFF_WINNING_END_DRACULAURA_REACTION_3 = "PAYOFF_WINNING_END_DRACULAURA_REACTION3"; 
	/// <summary>
	/// Three entries in numeric order.
	/// </summary>
	public readonly static string[] PAYOFF_WINNING_END_DRACULAURA_REACTION_ALL = {PAYOFF_WINNING_END_DRACULAURA_REACTION_1, 
																				   PAYOFF_WINNING_END_DRACULAURA_REACTION_2, 
																				   PAYOFF_WINNING_END_DRACULAURA_REACTION_3};
 
	
	/// <summary>
	/// Same shape as the Frankie group.
	/// </summary>
	public const string PAYOFF_WINNING_END_CLAWDEEN_REACTION_1 = "PAYOFF_WINNING_END_CLAWDEEN_REACTION1";
	public const string PAYOFF_WINNING_END_CLAWDEEN_REACTION_2 = "PAYOFF_WINNING_END_CLAWDEEN_REACTION2";
	public const string PAYOFF_WINNING_END_CLAWDEEN_REACTION_3 = "PAYOFF_WINNING_END_CLAWDEEN_REACTION3"; 
	/// <summary>
	/// Three entries in numeric order.
	/// </summary>
	public readonly static string[] PAYOFF_WINNING_END_CLAWDEEN_REACTION_ALL = {PAYOFF_WINNING_END_CLAWDEEN_REACTION_1, 
																				PAYOFF_WINNING_END_CLAWDEEN_REACTION_2, 
																				PAYOFF_WINNING_END_CLAWDEEN_REACTION_3};
	/// <summary>
	/// Same shape as the Frankie group.
	/// </summary>
	public const string PAYOFF_WINNING_END_LAGOONA_REACTION_1 = "PAYOFF_WINNING_END_LAGOONA_REACTION1";
	public const string PAYOFF_WINNING_END_LAGOONA_REACTION_2 = "PAYOFF_WINNING_END_LAGOONA_REACTION2";
	public const string PAYOFF_WINNING_END_LAGOONA_REACTION_3 = "PAYOFF_WINNING_END_LAGOONA_REACTION3"; 
	/// <summary>
	/// Three entries in numeric order.
	/// </summary>
	public readonly static string[] PAYOFF_WINNING_END_LAGOONA_REACTION_ALL = {PAYOFF_WINNING_END_LAGOONA_REACTION_1, 
																			   PAYOFF_WINNING_END_LAGOONA_REACTION_2, 
																			   PAYOFF_WINNING_END_LAGOONA_REACTION_3};
 
 
	/// <summary>
	/// Same shape as the Frankie group.
	/// </summary>
	public const string PAYOFF_WINNING_END_ABBEY_REACTION_1 = "PAYOFF_WINNING_END_ABBEY_REACTION1";
	public const string PAYOFF_WINNING_END_ABBEY_REACTION_2 = "PAYOFF_WINNING_END_ABBEY_REACTION2";
	public const string PAYOFF_WINNING_END_ABBEY_REACTION_3 = "PAYOFF_WINNING_END_ABBEY_REACTION3"; 
	/// <summary>
	/// Three entries in numeric order.
	/// </summary>
	public readonly static string[] PAYOFF_WINNING_END_ABBEY_REACTION_ALL = {PAYOFF_WINNING_END_ABBEY_REACTION_1, 
																			  PAYOFF_WINNING_END_ABBEY_REACTION_2, 
																			  PAYOFF_WINNING_END_ABBEY_REACTION_3};                                                                                                                                                                                         
	/// <summary>
	/// Same shape as the Frankie group.
	/// </summary>
	public const string PAYOFF_WINNING_END_SPECTRA_REACTION_1 = "PAYOFF_WINNING_END_SPECTRA_REACTION1";
	public const string PAYOFF_WINNING_END_SPECTRA_REACTION_2 = "PAYOFF_WINNING_END_SPECTRA_REACTION2";
	public const string PAYOFF_WINNING_END_SPECTRA_REACTION_3 = "PAYOFF_WINNING_END_SPECTRA_REACTION3"; 
	/// <summary>
	/// Three entries in numeric order.
	/// </summary>
	public readonly static string[] PAYOFF_WINNING_END_SPECTRA_REACTION_ALL = {PAYOFF_WINNING_END_SPECTRA_REACTION_1, 
																			   PAYOFF_WINNING_END_SPECTRA_REACTION_2, 
																			   PAYOFF_WINNING_END_SPECTRA_REACTION_3};

	/// <summary>
	/// Three single ghoullery keys with no array. Each must be used by name, and the first value is
	/// spelled differently from its identifier.
	/// </summary>
	public const string PAYOFF_WINNING_FIRST_TIME_GHOULLERY = "PAYOFF_WIINING_FIRST_TIME_GHOULLERY";
	public const string PAYOFF_WINNING_CHARACTER_COMPLETE_GHOULLERY = "PAYOFF_WINNING_CHARACTER_COMPLETE_GHOULLERY";
	public const string PAYOFF_WINNING_ALL_CHARACTERS_COMPLETE_GHOULLERY = "PAYOFF_WINNING_ALL_CHARACTERS_COMPLETE_GHOULLERY";
	

	/// <summary>
	/// The losing-reaction values begin with PAYOFF_LOOSING_END_, which is spelled differently from
	/// the identifiers. Lookups receive the values' spelling. The group covers the same six
	/// characters as the winning reactions.
	/// </summary>
	public const string PAYOFF_LOSING_END_FRANKIE_REACTION_1 = "PAYOFF_LOOSING_END_FRANKIE_REACTION1";
	public const string PAYOFF_LOSING_END_FRANKIE_REACTION_2 = "PAYOFF_LOOSING_END_FRANKIE_REACTION2";
	public const string PAYOFF_LOSING_END_FRANKIE_REACTION_3 = "PAYOFF_LOOSING_END_FRANKIE_REACTION3"; 
	/// <summary>
	/// Three entries in numeric order.
	/// </summary>
	public readonly static string[] PAYOFF_LOSING_END_FRANKIE_REACTION_ALL = {PAYOFF_LOSING_END_FRANKIE_REACTION_1, 
																			  PAYOFF_LOSING_END_FRANKIE_REACTION_2, 
																			  PAYOFF_LOSING_END_FRANKIE_REACTION_3};
	/// <summary>
	/// Same shape as the Frankie losing group.
	/// </summary>
	public const string PAYOFF_LOSING_END_DRACULAURA_REACTION_1 = "PAYOFF_LOOSING_END_DRACULAURA_REACTION1";
	public const string PAYOFF_LOSING_END_DRACULAURA_REACTION_2 = "PAYOFF_LOOSING_END_DRACULAURA_REACTION2";
	public const string PAYOFF_LOSING_END_DRACULAURA_REACTION_3 = "PAYOFF_LOOSING_END_DRACULAURA_REACTION3"; 
	/// <summary>
	/// Three entries in numeric order.
	/// </summary>
	public readonly static string[] PAYOFF_LOSING_END_DRACULAURA_REACTION_ALL = {PAYOFF_LOSING_END_DRACULAURA_REACTION_1, 
																				 PAYOFF_LOSING_END_DRACULAURA_REACTION_2, 
																				 PAYOFF_LOSING_END_DRACULAURA_REACTION_3};
 
 
	/// <summary>
	/// Same shape as the Frankie losing group.
	/// </summary>
	public const string PAYOFF_LOSING_END_CLAWDEEN_REACTION_1 = "PAYOFF_LOOSING_END_CLAWDEEN_REACTION1";
	public const string PAYOFF_LOSING_END_CLAWDEEN_REACTION_2 = "PAYOFF_LOOSING_END_CLAWDEEN_REACTION2";
	public const string PAYOFF_LOSING_END_CLAWDEEN_REACTION_3 = "PAYOFF_LOOSING_END_CLAWDEEN_REACTION3"; 
	/// <summary>
	/// Three entries in numeric order.
	/// </summary>
	public readonly static string[] PAYOFF_LOSING_END_CLAWDEEN_REACTION_ALL = {PAYOFF_LOSING_END_CLAWDEEN_REACTION_1, 
																			   PAYOFF_LOSING_END_CLAWDEEN_REACTION_2, 
																			   PAYOFF_LOSING_END_CLAWDEEN_REACTION_3};
	/// <summary>
	/// Same shape as the Frankie losing group.
	/// </summary>
	public const string PAYOFF_LOSING_END_LAGOONA_REACTION_1 = "PAYOFF_LOOSING_END_LAGOONA_REACTION1";
	public const string PAYOFF_LOSING_END_LAGOONA_REACTION_2 = "PAYOFF_LOOSING_END_LAGOONA_REACTION2";
	public const string PAYOFF_LOSING_END_LAGOONA_REACTION_3 = "PAYOFF_LOOSING_END_LAGOONA_REACTION3"; 
	/// <summary>
	/// Three entries in numeric order.
	/// </summary>
	public readonly static string[] PAYOFF_LOSING_END_LAGOONA_REACTION_ALL = {PAYOFF_LOSING_END_LAGOONA_REACTION_1, 
																			  PAYOFF_LOSING_END_LAGOONA_REACTION_2, 
																			  PAYOFF_LOSING_END_LAGOONA_REACTION_3};
 
 
	/// <summary>
	/// Same shape as the Frankie losing group.
	/// </summary>
	public const string PAYOFF_LOSING_END_ABBEY_REACTION_1 = "PAYOFF_LOOSING_END_ABBEY_REACTION1";
	public const string PAYOFF_LOSING_END_ABBEY_REACTION_2 = "PAYOFF_LOOSING_END_ABBEY_REACTION2";
	public const string PAYOFF_LOSING_END_ABBEY_REACTION_3 = "PAYOFF_LOOSING_END_ABBEY_REACTION3"; 
	/// <summary>
	/// Three entries in numeric order.
	/// </summary>
	public readonly static string[] PAYOFF_LOSING_END_ABBEY_REACTION_ALL = {PAYOFF_LOSING_END_ABBEY_REACTION_1, 
																			PAYOFF_LOSING_END_ABBEY_REACTION_2, 
																			PAYOFF_LOSING_END_ABBEY_REACTION_3};

 
	/// <summary>
	/// Same shape as the Frankie losing group.
	/// </summary>
	public const string PAYOFF_LOSING_END_SPECTRA_REACTION_1 = "PAYOFF_LOOSING_END_SPECTRA_REACTION1";
	public const string PAYOFF_LOSING_END_SPECTRA_REACTION_2 = "PAYOFF_LOOSING_END_SPECTRA_REACTION2";
	public const string PAYOFF_LOSING_END_SPECTRA_REACTION_3 = "PAYOFF_LOOSING_END_SPECTRA_REACTION3"; 
	/// <summary>
	/// Three entries in numeric order.
	/// </summary>
	public readonly static string[] PAYOFF_LOSING_END_SPECTRA_REACTION_ALL = {PAYOFF_LOSING_END_SPECTRA_REACTION_1, 
																		      PAYOFF_LOSING_END_SPECTRA_REACTION_2, 
																			  PAYOFF_LOSING_END_SPECTRA_REACTION_3};
 
	/// <summary>
	/// Encouragement keys carry no character name, unlike the per-character reactions above.
	/// </summary>
	public const string PAYOFF_LOSING_END_ENCOURAGEMENT_1 = "PAYOFF_LOOSING_END_ENCOURAGEMENT1";
	public const string PAYOFF_LOSING_END_ENCOURAGEMENT_2 = "PAYOFF_LOOSING_END_ENCOURAGEMENT2";
	public const string PAYOFF_LOSING_END_ENCOURAGEMENT_3 = "PAYOFF_LOOSING_END_ENCOURAGEMENT3"; 
	/// <summary>
	/// Three entries, so index 2 yields PAYOFF_LOOSING_END_ENCOURAGEMENT3.
	/// </summary>
	public readonly static string[] PAYOFF_LOSING_END_ENCOURAGEMENT_ALL = {PAYOFF_LOSING_END_ENCOURAGEMENT_1, 
																			   PAYOFF_LOSING_END_ENCOURAGEMENT_2, 
																			   PAYOFF_LOSING_END_ENCOURAGEMENT_3};
	/// <summary>
	/// Gift-unveiled keys, also with no character name.
	/// </summary>
	public const string PAYOFF_LOSING_END_GIFT_UNVEILED_1 = "PAYOFF_LOOSING_END_GIFT_UNVEILED1";
	public const string PAYOFF_LOSING_END_GIFT_UNVEILED_2 = "PAYOFF_LOOSING_END_GIFT_UNVEILED2";
	public const string PAYOFF_LOSING_END_GIFT_UNVEILED_3 = "PAYOFF_LOOSING_END_GIFT_UNVEILED3"; 
	/// <summary>
	/// Three entries in numeric order.
	/// </summary>
	public readonly static string[] PAYOFF_LOSING_END_GIFT_UNVEILED_ALL = {PAYOFF_LOSING_END_GIFT_UNVEILED_1, 
																		   PAYOFF_LOSING_END_GIFT_UNVEILED_2, 
																		   PAYOFF_LOSING_END_GIFT_UNVEILED_3};

	/// <summary>
	/// Introduction, next and end are single keys with no array.
	/// </summary>
	public const string DRESS_UP_INTRODUCTION = "DRESS_UP_INTRODUCTION";
	public const string DRESS_UP_NEXT = "DRESS_UP_NEXT";
	public const string DRESS_UP_END = "DRESS_UP_END";

	/// <summary>
	/// Face keys. The two PAINT keys that name a character exist only for Draculaura and Frankie.
	/// </summary>
	public const string DRESS_UP_FACE_PICK_MASK = "DRESS_UP_FACE_PICK_MASK";
	public const string DRESS_UP_FACE_USE_BRUSH = "DRESS_UP_FACE_USE_BRUSH";
	public const string DRESS_UP_FACE_PICK_COLOUR = "DRESS_UP_FACE_PICK_COLOUR";
	public const string DRESS_UP_FACE_WHEEL = "DRESS_UP_FACE_WHEEL";
	public const string DRESS_UP_FACE_PAINT_EYES = "DRESS_UP_FACE_PAINT_EYES";
	public const string DRESS_UP_FACE_PAINT_LIPS = "DRESS_UP_FACE_PAINT_LIPS";
	public const string DRESS_UP_FACE_PAINT_DRACULAURA_HEART = "DRESS_UP_FACE_PAINT_DRACULAURA_HEART";
	public const string DRESS_UP_FACE_PAINT_FRANKIE_SCAR = "DRESS_UP_FACE_PAINT_FRANKIE_SCAR";

	/// <summary>
	/// The hair section has two single keys.
	/// </summary>
	public const string DRESS_UP_HAIR_HAIRDO = "DRESS_UP_HAIR_HAIRDO";
	public const string DRESS_UP_HAIR_COLOUR = "DRESS_UP_HAIR_COLOUR";

	/// <summary>
	/// Top has both INTRO and SELECT, while bottom, shoes and accessory below have only SELECT.
	/// </summary>
	public const string DRESS_UP_TOP_INTRO = "DRESS_UP_TOP_INTRO";
	public const string DRESS_UP_TOP_SELECT = "DRESS_UP_TOP_SELECT";

	public const string DRESS_UP_BOTTOM_SELECT = "DRESS_UP_BOTTOM_SELECT";

	public const string DRESS_UP_SHOES_SELECT = "DRESS_UP_SHOES_SELECT";

	public const string DRESS_UP_ACCESSORY_SELECT = "DRESS_UP_ACCESSORY_SELECT";

	/// <summary>
	/// LOCKED_ITEM is a single key, while the unlocked keys are numbered and gathered into
	/// DRESS_UP_UNLOCKED_ITEM_ALL.
	/// </summary>
	public const string DRESS_UP_LOCKED_ITEM = "DRESS_UP_LOCKED_ITEM";
	public const string DRESS_UP_UNLOCKED_ITEM_1 = "DRESS_UP_UNLOCKED_ITEM_1";
	public const string DRESS_UP_UNLOCKED_ITEM_2 = "DRESS_UP_UNLOCKED_ITEM_2";
	public const string DRESS_UP_UNLOCKED_ITEM_3 = "DRESS_UP_UNLOCKED_ITEM_3";
	/// <summary>
	/// Three entries, so index 0 yields DRESS_UP_UNLOCKED_ITEM_1.
	/// </summary>
	public readonly static string[] DRESS_UP_UNLOCKED_ITEM_ALL = {DRESS_UP_UNLOCKED_ITEM_1, 
																    DRESS_UP_UNLOCKED_ITEM_2, 
																    DRESS_UP_UNLOCKED_ITEM_3};

	/// <summary>
	/// Hint values append the digit directly, as in HINT1, unlike the unlocked-item values, which
	/// use _1.
	/// </summary>
	public const string DRESS_UP_MENTOR_HINT_1 = "DRESS_UP_MENTOR_HINT1";
	public const string DRESS_UP_MENTOR_HINT_2 = "DRESS_UP_MENTOR_HINT2";
	public const string DRESS_UP_MENTOR_HINT_3 = "DRESS_UP_MENTOR_HINT3";
	/// <summary>
	/// Three entries in numeric order.
	/// </summary>
	public readonly static string[] DRESS_UP_MENTOR_HINT_ALL = {DRESS_UP_MENTOR_HINT_1, 
																DRESS_UP_MENTOR_HINT_2, 
																DRESS_UP_MENTOR_HINT_3};

	/// <summary>
	/// Three mentors each have a filled and an unfilled group of three. In the values the word
	/// after the mentor name is spelled RESQUET, and that literal spelling is what callers receive.
	/// </summary>
	public const string MENTOR_COMMENTS_CLEO_REQUEST_FILLED_1 = "MENTOR_COMMENTS_CLEO_RESQUET_FILLED1";
	public const string MENTOR_COMMENTS_CLEO_REQUEST_FILLED_2 = "MENTOR_COMMENTS_CLEO_RESQUET_FILLED2";
	public const string MENTOR_COMMENTS_CLEO_REQUEST_FILLED_3 = "MENTOR_COMMENTS_CLEO_RESQUET_FILLED3";
	/// <summary>
	/// Three entries in numeric order.
	/// </summary>
	public readonly static string[] MENTOR_COMMENTS_CLEO_REQUEST_FILLED_ALL = {MENTOR_COMMENTS_CLEO_REQUEST_FILLED_1, 
																			   MENTOR_COMMENTS_CLEO_REQUEST_FILLED_2, 
																			   MENTOR_COMMENTS_CLEO_REQUEST_FILLED_3};

	/// <summary>
	/// The unfilled counterpart of the filled group above.
	/// </summary>
	public const string MENTOR_COMMENTS_CLEO_REQUEST_UNFILLED_1 = "MENTOR_COMMENTS_CLEO_RESQUET_UNFILLED1";
	public const string MENTOR_COMMENTS_CLEO_REQUEST_UNFILLED_2 = "MENTOR_COMMENTS_CLEO_RESQUET_UNFILLED2";
	public const string MENTOR_COMMENTS_CLEO_REQUEST_UNFILLED_3 = "MENTOR_COMMENTS_CLEO_RESQUET_UNFILLED3";  
	/// <summary>
	/// Three entries in numeric order.
	/// </summary>
	public readonly static string[] MENTOR_COMMENTS_CLEO_REQUEST_UNFILLED_ALL = {MENTOR_COMMENTS_CLEO_REQUEST_UNFILLED_1, 
																				 MENTOR_COMMENTS_CLEO_REQUEST_UNFILLED_2, 
																			   	 MENTOR_COMMENTS_CLEO_REQUEST_UNFILLED_3};

	/// <summary>
	/// Same shape as the first mentor's filled group.
	/// </summary>
	public const string MENTOR_COMMENTS_HEADMISTRESS_BLOODGOOD_REQUEST_FILLED_1 = "MENTOR_COMMENTS_HEADMISTRESS_BLOODGOOD_RESQUET_FILLED1";
	public const string MENTOR_COMMENTS_HEADMISTRESS_BLOODGOOD_REQUEST_FILLED_2 = "MENTOR_COMMENTS_HEADMISTRESS_BLOODGOOD_RESQUET_FILLED2";
	public const string MENTOR_COMMENTS_HEADMISTRESS_BLOODGOOD_REQUEST_FILLED_3 = "MENTOR_COMMENTS_HEADMISTRESS_BLOODGOOD_RESQUET_FILLED3";
	/// <summary>
	/// Three entries in numeric order.
	/// </summary>
	public readonly static string[] MENTOR_COMMENTS_HEADMISTRESS_BLOODGOOD_REQUEST_FILLED_ALL = {MENTOR_COMMENTS_HEADMISTRESS_BLOODGOOD_REQUEST_FILLED_1,
																								  MENTOR_COMMENTS_HEADMISTRESS_BLOODGOOD_REQUEST_FILLED_2,
																							      MENTOR_COMMENTS_HEADMISTRESS_BLOODGOOD_REQUEST_FILLED_3};

	/// <summary>
	/// Same shape as the first mentor's unfilled group.
	/// </summary>
	public const string MENTOR_COMMENTS_HEADMISTRESS_BLOODGOOD_REQUEST_UNFILLED_1 = "MENTOR_COMMENTS_HEADMISTRESS_BLOODGOOD_RESQUET_UNFILLED1";
	public const string MENTOR_COMMENTS_HEADMISTRESS_BLOODGOOD_REQUEST_UNFILLED_2 = "MENTOR_COMMENTS_HEADMISTRESS_BLOODGOOD_RESQUET_UNFILLED2";
	public const string MENTOR_COMMENTS_HEADMISTRESS_BLOODGOOD_REQUEST_UNFILLED_3 = "MENTOR_COMMENTS_HEADMISTRESS_BLOODGOOD_RESQUET_UNFILLED3"; 
	/// <summary>
	/// Three entries in numeric order.
	/// </summary>
	public readonly static string[] MENTOR_COMMENTS_HEADMISTRESS_BLOODGOOD_REQUEST_UNFILLED_ALL = {MENTOR_COMMENTS_HEADMISTRESS_BLOODGOOD_REQUEST_UNFILLED_1,
																									MENTOR_COMMENTS_HEADMISTRESS_BLOODGOOD_REQUEST_UNFILLED_2,
																									MENTOR_COMMENTS_HEADMISTRESS_BLOODGOOD_REQUEST_UNFILLED_3};

	/// <summary>
	/// Same shape as the first mentor's filled group.
	/// </summary>
	public const string MENTOR_COMMENTS_MONATELLA_GHOSTIER_REQUEST_FILLED_1 = "MENTOR_COMMENTS_MONATELLA_GHOSTIER_RESQUET_FILLED1";
	public const string MENTOR_COMMENTS_MONATELLA_GHOSTIER_REQUEST_FILLED_2 = "MENTOR_COMMENTS_MONATELLA_GHOSTIER_RESQUET_FILLED2";
	public const string MENTOR_COMMENTS_MONATELLA_GHOSTIER_REQUEST_FILLED_3 = "MENTOR_COMMENTS_MONATELLA_GHOSTIER_RESQUET_FILLED3";
	/// <summary>
	/// Three entries in numeric order.
	/// </summary>
	public readonly static string[] MENTOR_COMMENTS_MONATELLA_GHOSTIER_REQUEST_FILLED_ALL = 		{MENTOR_COMMENTS_MONATELLA_GHOSTIER_REQUEST_FILLED_1,
																									 MENTOR_COMMENTS_MONATELLA_GHOSTIER_REQUEST_FILLED_2,
																									 MENTOR_COMMENTS_MONATELLA_GHOSTIER_REQUEST_FILLED_3};

	/// <summary>
	/// Same shape as the first mentor's unfilled group.
	/// </summary>
	public const string MENTOR_COMMENTS_MONATELLA_GHOSTIER_REQUEST_UNFILLED_1 = "MENTOR_COMMENTS_MONATELLA_GHOSTIER_RESQUET_UNFILLED1";
	public const string MENTOR_COMMENTS_MONATELLA_GHOSTIER_REQUEST_UNFILLED_2 = "MENTOR_COMMENTS_MONATELLA_GHOSTIER_RESQUET_UNFILLED2";
	public const string MENTOR_COMMENTS_MONATELLA_GHOSTIER_REQUEST_UNFILLED_3 = "MENTOR_COMMENTS_MONATELLA_GHOSTIER_RESQUET_UNFILLED3"; 
	/// <summary>
	/// Three entries, so index 2 yields the UNFILLED3 value.
	/// </summary>
	public readonly static string[] MENTOR_COMMENTS_MONATELLA_GHOSTIER_REQUEST_UNFILLED_ALL = 	{MENTOR_COMMENTS_MONATELLA_GHOSTIER_REQUEST_UNFILLED_1,
																								 MENTOR_COMMENTS_MONATELLA_GHOSTIER_REQUEST_UNFILLED_2,
																								 MENTOR_COMMENTS_MONATELLA_GHOSTIER_REQUEST_UNFILLED_3};
	
}

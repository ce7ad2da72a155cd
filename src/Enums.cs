/*
 * The game's shared enums: the tutorial's steps in the order it shows them, the map character's
 * messages, the kinds of file that AssetsController downloads and the world's levels.
 */
namespace Enums
{
	public enum TutorialPhases
	{
		HIDDEN_OBJECTS,
		HINT,
		ZOOM_IN,
		PAN,
		ZOOM_OUT,
		DEFAULT
	}
	public enum CharacterMenuPhases
	{
		SHOW_1,
		SHOW_2,
		SHOW_3,
		SHOW_4,
		SHOW_5
	}
	public enum TypeOfFilesForDownload
	{
		CROSSPROMO_AB,
		ADS_JSON,
		SCENE,
		CROSS_PROMO_FILE
	}
	public enum WorldLevels
	{
	}
}

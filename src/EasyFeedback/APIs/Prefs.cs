/*
 * Board preferences. Every value-type field is nullable, so it can stay unset as null instead of
 * reading as false or as the enum's first member.
 */
using System;

namespace EasyFeedback.APIs
{
	[Serializable]
	public struct Prefs
	{
		public PermissionLevel? permissionLevel;

		public AccessibilityLevel? voting;

		public AccessibilityLevel? comments;

		public Invitations? invitations;

		public bool? selfJoin;

		public bool? cardCovers;

		public CardAgeMode? cardAging;

		public bool? calendarFeedEnabled;

		public string background;

		public object backgroundImage;

		public object backgroundImageScaled;

		public bool? backgroundTile;

		public string backgroundBrightness;

		public string backgroundColor;

		public bool? canBePublic;

		public bool? canBeOrg;

		public bool? canBePrivate;

		public bool? canInvite;
	}
}

/*
 * Board preference values; the @ prefix lets private and public be used as member names.
 */
namespace EasyFeedback.APIs
{
	public enum PermissionLevel { org, @private, @public }
	public enum AccessibilityLevel { disabled, members, observers, org , @public }
	public enum Invitations { admins, members }
	public enum CardAgeMode { regular, pirate }
}

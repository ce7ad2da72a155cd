/*
 * Wraps a single boolean subscription value.
 */
namespace EasyFeedback.APIs
{
	[System.Serializable]
	public struct Subscribed
	{
		public bool _value;
	}
}

/*
 * A serializable record for a list on a board, plus a wrapper for an array of lists.
 */
using System;

namespace EasyFeedback.APIs
{
	[Serializable]
	public struct List
	{
		public string id;
		public string name;
		public bool closed;
		public string idBoard;
		public float pos;
		public bool subscribed;
	}

	[Serializable]
	public struct ListCollection
	{
		public List[] lists;
	}
}

/*
 * Serializable label records and their array wrapper, plus a struct holding one label name for
 * each of eight colours.
 */
using System;

namespace EasyFeedback.APIs
{
	[Serializable]
	public struct Label
	{
		public string id;
		public string idBoard;
		public string name;
		public string color;
		public int uses;
	}

	[Serializable]
	public struct LabelCollection
	{
		public Label[] labels;
	}

	[Serializable]
	public struct LabelNames
	{
		public string green;
		public string yellow;
		public string orange;
		public string red;
		public string purple;
		public string blue;
		public string sky;
		public string lime;
	}
}

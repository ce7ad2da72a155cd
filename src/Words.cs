/*
 * A serializable holder for a list of strings named xml.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

[System.Serializable]
public class Words {

	public List<string> xml;
}

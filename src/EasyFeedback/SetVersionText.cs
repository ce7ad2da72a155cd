/*
 * Writes Prefix + VersionNumber + Suffix, with no separators, into the Text component on this
 * object once at Start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EasyFeedback
{
    public class SetVersionText : MonoBehaviour {

        public string Prefix;
        public string Suffix;
        public string VersionNumber;

        void Start()
        {
            Text text = GetComponent<Text>();
            text.text = Prefix + VersionNumber + Suffix;
        }
    }
}

// Stand-in for Lean Touch and Lean Localization: the fingers now on the screen, and the phrases of
// the game's data file Resources/Localization.txt (one "Name = Text" a line).
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Touch
{
    public class LeanFinger { }

    public static class LeanTouch
    {
        public static List<LeanFinger> Fingers = new List<LeanFinger>();
    }
}

namespace Lean
{
    public class LeanTranslation
    {
        public string Text;
    }

    public class LeanLocalization : MonoBehaviour
    {
        private static readonly Dictionary<string, LeanTranslation> translations = new Dictionary<string, LeanTranslation>();

        private void Awake()
        {
            TextAsset data = Resources.Load<TextAsset>("Localization");
            foreach (string line in data.text.Split('\n'))
            {
                int split = line.IndexOf(" = ");
                if (split > 0)
                {
                    translations[line.Substring(0, split).Trim()] = new LeanTranslation { Text = line.Substring(split + 3).TrimEnd('\r') };
                }
            }
        }

        public static LeanTranslation GetTranslation(string name)
        {
            return translations.TryGetValue(name, out LeanTranslation translation) ? translation : null;
        }
    }
}

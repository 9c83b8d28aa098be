// Stand-in for the Crosstales bad-word filter: a small word list, matched case-insensitively.
using System;
using System.Linq;
using Crosstales.BWF.Model;

namespace Crosstales.BWF.Data { }

namespace Crosstales.BWF.Model
{
    public enum ManagerMask
    {
        BadWord,
    }
}

namespace Crosstales.BWF
{
    public static class BWFManager
    {
        static readonly string[] badWords = { "fuck", "shit", "bitch", "cunt", "asshole", "bastard", "死ね", "ばか", "バカ" };

        public static bool Contains(string text, ManagerMask mask, string[] sources)
        {
            // Ignores mask and sources, which the library uses to choose lists.
            return badWords.Any(w => text.IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0);
        }
    }
}

/*
 * Holds a fixed, ordered list that pairs each States value with its international dialling prefix
 * for display. A list of pairs is used instead of a dictionary, so the order is kept and two
 * countries can share a prefix, as Russia and Kazahstan do with +7. As a result, a prefix alone
 * cannot tell those two countries apart.
 */
using System.Collections.Generic;

namespace Ralnevio.Models.UIModels
{
    /// <summary>
    /// Static holder only; readonly fixes the field's reference, but the List it points to can
    /// still be changed through IList.
    /// </summary>
    public static class Dictionaries
    {
        /// <summary>
        /// International dialling prefix of each country, in the order they are offered; None has
        /// no prefix. The codes match those the per-country phone utils look for.
        /// </summary>
        public static readonly IList<KeyValuePair<States, string>> PhonePrefixes = new List<KeyValuePair<States, string>>
        {
            new KeyValuePair<States, string>(States.None, ""),
            new KeyValuePair<States, string>(States.Russia, "+7"),
            new KeyValuePair<States, string>(States.Kazahstan, "+7"),
            new KeyValuePair<States, string>(States.Ukraine, "+380"),
            new KeyValuePair<States, string>(States.Belarus, "+375"),
            new KeyValuePair<States, string>(States.Kyrigzstan, "+996"),
            new KeyValuePair<States, string>(States.Armenia, "+374"),
            new KeyValuePair<States, string>(States.Azerbaijan, "+994"),
            new KeyValuePair<States, string>(States.Turkmenistan, "+993"),
            new KeyValuePair<States, string>(States.Uzbekistan, "+998"),
            new KeyValuePair<States, string>(States.Tadjikistan, "+992"),
            new KeyValuePair<States, string>(States.Moldova, "+373"),
            new KeyValuePair<States, string>(States.Georgia, "+995"),
            new KeyValuePair<States, string>(States.Latvia, "+371"),
            new KeyValuePair<States, string>(States.Lithuania, "+370"),
            new KeyValuePair<States, string>(States.Estonia, "+372")
        };
    }
}

/*
 * Reads JSON text into nested dictionaries and lists without a JSON library. ParseJson strips the
 * outer braces and cuts key/value pairs at top-level commas by counting brackets. It sends array
 * values to ParseJsonArray and object values back to itself; ParseJsonArray splits its elements
 * the same way and parses each one as an object. Scalar values, numbers and booleans included,
 * come back as strings with one pair of outer quotes removed by RemoveQuotes.
 */
using System;
using System.Collections.Generic;

namespace Ralnevio.Utils
{
    public class JsonUtils
    {
        /// <summary>
        /// Example: '{"a":1,"b":{"c":"x"}}' loses its braces, then yields key a with the string "1"
        /// and key b with a nested dictionary holding c = "x". Input that fails the checks below,
        /// null included, gives an empty dictionary.
        /// </summary>
        public static Dictionary<string, object> ParseJson(string jsonString)
        {
            var res = new Dictionary<string, object>();

            if (!string.IsNullOrEmpty(jsonString)
                &&
                jsonString.Trim().StartsWith("{") && jsonString.Trim().EndsWith("}")
                && jsonString.Length > 3
                && jsonString.Contains(":"))
            {
                jsonString = RemoveQuotes(jsonString);
                var i = 0;
                while (i < jsonString.Length)
                {
                    // IndexOf returns -1 when no colon is left, which ends the loop; a colon at
                    // position 0, meaning an empty first key, ends it too.
                    var index = jsonString.IndexOf(':', i);
                    if (index > 0)
                    {

                        // The key runs from the current position to the colon, trimmed and
                        // stripped of one pair of outer quotes.
                        var key = RemoveQuotes(jsonString.Substring(i, index - i));
                        i = index + 1;

                        var value = "";
                        // brCount tracks nesting depth, so commas inside nested objects or arrays
                        // stay part of this value.
                        var brCount = 0;
                        while (i < jsonString.Length)
                        {
                            if ("{[".Contains(jsonString[i].ToString()))
                            {
                                brCount++;
                            }
                            if ("]}".Contains(jsonString[i].ToString()))
                            {
                                brCount--;
                            }

                            // A comma at depth zero ends the value and is skipped, leaving i at
                            // the start of the next key.
                            if (jsonString[i] == ',' && brCount == 0)
                            {
                                i++;
                                break;
                            }

                            value += jsonString[i].ToString();
                            i++;
                        }

                        object val = value;

                        if (value.StartsWith("[") && value.EndsWith("]"))
                        {
                            val = ParseJsonArray(value);
                        }
                        else
                        {
                            if (value.StartsWith("{") && value.EndsWith("}"))
                            {
                                val = ParseJson(value);
                            }
                            else
                            {
                                val = RemoveQuotes(value);
                            }
                        }

                        // A repeated key stops parsing and returns only the pairs read before it.
                        if (!res.ContainsKey(key))
                        {
                            res.Add(key, val);
                        }
                        else
                            return res;
                    }
                    else break;
                }
            }

            return res;
        }


        /// <summary>
        /// Example: '[{"a":1},{"a":2}]' is split into '{"a":1}' and '{"a":2}' and returns two
        /// dictionaries. An element that is not an object, such as a bare number, becomes an empty
        /// dictionary because ParseJson's checks reject it.
        /// </summary>
        public static List<Dictionary<string, object>> ParseJsonArray(string jsonArrayString)
        {
            var res = new List<Dictionary<string, object>>();
            if (!string.IsNullOrEmpty(jsonArrayString)
                && jsonArrayString.Trim().StartsWith("[")
                && jsonArrayString.Trim().EndsWith("]")
                && jsonArrayString.Length > 3
                )
            {

                jsonArrayString = RemoveQuotes(jsonArrayString);

                var jsonObjectList = new List<string>();

                var jsonObjectString = "";
                int brackets = 0;
                for (int i = 0; i < jsonArrayString.Length; i++)
                {
                    if ("{[".Contains(jsonArrayString[i].ToString()))
                    {
                        brackets++;
                    }
                    if ("]}".Contains(jsonArrayString[i].ToString()))
                    {
                        brackets--;
                        // If closing brackets outnumber opening ones, the whole array is abandoned
                        // with an exception rather than returned partly parsed.
                        if (brackets < 0)
                        {
                            throw new Exception("invalid json string");
                        }
                    }

                    // Top-level commas separate elements and are not copied into them.
                    if (jsonArrayString[i] == ',' && brackets == 0)
                    {
                        jsonObjectList.Add(jsonObjectString);
                        jsonObjectString = "";
                    }
                    else
                    {
                        jsonObjectString += jsonArrayString[i].ToString();
                    }
                }
                // The text after the last comma is the final element, so every array that passes
                // the checks yields at least one entry.
                jsonObjectList.Add(jsonObjectString);


                foreach (var jo in jsonObjectList)
                {
                    var jd = ParseJson(jo);
                    res.Add(jd);
                }
            }
            return res;
        }

        /// <summary>
        /// Trims, then removes one surrounding pair of braces, brackets or double quotes; null or
        /// empty input is returned as is. Example: '  "abc"  ' becomes abc, while '"a"b' is only
        /// trimmed.
        /// </summary>
        public static string RemoveQuotes(string stringWithQuotes)
        {
            if (string.IsNullOrEmpty(stringWithQuotes))
                return stringWithQuotes;

            stringWithQuotes = stringWithQuotes.Trim();
            if ((stringWithQuotes.StartsWith("{") && stringWithQuotes.EndsWith("}"))
                || (stringWithQuotes.StartsWith("[") && stringWithQuotes.EndsWith("]"))
                || (stringWithQuotes.StartsWith("\"") && stringWithQuotes.EndsWith("\"")))
                stringWithQuotes = stringWithQuotes.Substring(1, stringWithQuotes.Length - 2);
            return stringWithQuotes;
        }
    }
}

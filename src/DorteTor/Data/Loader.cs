/*
 * Private helpers that turn table cell text into values: one value through a caller-given parser,
 * lists split on '|', and dates where None means no date.
 */
using System;
using System.Linq;
using UnityEngine;

namespace DorteTor.Data
{
    public class Loader
    {
        /// <summary>일반에 해당하는 Data파싱</summary>
        private T ParsingDefault<T>(string value, Func<string, T> parser)
        {
            return parser(value);
        }

        /// <summary>배열에 해당하는 Data파싱</summary>
        private T[] ParsingDefaultList<T>(string value, Func<string, T> parser)
        {
            // Each piece between '|' goes through the parser, so "3|5|7" with int.Parse gives {3,
            // 5, 7}.
            return value.Split('|').Select(parser).ToArray();
        }

        private string[] ParsingStringList(string value)
        {
            return value.Split('|').ToArray();
        }

        private DateTime? ParsingDateTime(string value)
        {
            // None maps to null, and any other text goes to DateTime.Parse, which throws on text
            // it cannot read.
            if (value == "None")
                return null;

            return DateTime.Parse(value);
        }
    }
}

/*
 * Pretty-prints a JSON string in a single character scan without parsing it. Outside string
 * literals, brackets open or close an indent level, commas start a new line, and colons get a
 * trailing space. The quoted flag tracks whether the scan is inside a string, so structural
 * characters there are copied unchanged. LEMConstants holds the prefix of a missing-key error
 * message.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;

namespace LocalizationEditor
{
    public class LEMConstants
    {
        public const string ErrorKeyNotFound = "Could not find localized string for key: ";
    }
    public static class JsonHelper
    {
        private const string INDENT_STRING = "    ";
        public static string FormatJson(string str)
        {
            // indent is the current nesting depth; each level writes four spaces.
            var indent = 0;
            var quoted = false;
            var sb = new StringBuilder();
            for (var i = 0; i < str.Length; i++)
            {
                var ch = str[i];
                switch (ch)
                {
                    case '{':
                    case '[':
                        sb.Append(ch); if (!quoted)
                    {
                        sb.AppendLine();
                        // The pre-increment puts content after an opening bracket one level
                        // deeper, so at depth 0 it writes one indent.
                        Enumerable.Range(0, ++indent).ForEach(item => sb.Append(INDENT_STRING));
                    }
                        break;
                    case '}':
                    case ']':
                        if (!quoted)
                        {
                            sb.AppendLine();
                            // The pre-decrement returns the closing bracket to its opener's depth.
                            // An empty {} becomes "{", a newline, one indent, a newline, then "}"
                            // at the original depth.
                            Enumerable.Range(0, --indent).ForEach(item => sb.Append(INDENT_STRING));
                        }
                        sb.Append(ch);
                        break;
                    case '"':
                        sb.Append(ch);
                        bool escaped = false;
                        var index = i;
                        // Counts the backslashes directly before the quote. An odd count means the
                        // quote is escaped and does not toggle quoted, so one backslash keeps the
                        // string open while two end it.
                        while (index > 0 && str[--index] == '\\')
                            escaped = !escaped;
                        if (!escaped)
                            quoted = !quoted;
                        break;
                    case ',':
                        sb.Append(ch); if (!quoted)
                    {
                        sb.AppendLine();
                        Enumerable.Range(0, indent).ForEach(item => sb.Append(INDENT_STRING));
                    }
                        break;
                    case ':':
                        sb.Append(ch); if (!quoted)
                        sb.Append(" ");
                        break;
                    // Existing whitespace is copied as is, so input that is already indented gains
                    // extra spacing.
                    default: sb.Append(ch); break;
                }
            }
            return sb.ToString();
        }
    }
}

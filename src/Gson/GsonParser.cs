/*
 * A loose, character-level reader for JSON-like text, where Decode yields a string, a Dictionary
 * keyed by position, an object[] or null. Each character is classified on its own as whitespace, a
 * brace, a bracket or part of a string. The parser peeks one character ahead through a
 * StringReader and consumes it only in ReadNextToken. The kind of the first non-whitespace
 * character, kept in _firstToken, decides how strings end throughout the document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using UnityEngine;

namespace Vellatix.Gson
{
	public class GsonParser
	{
        public static object Decode(string text)
        {
            return Parser.Parse(text);
        }

        sealed class Parser : IDisposable
        {
            enum TOKEN
            {
                NONE,
                CURLY_OPEN,
                CURLY_CLOSE,
                SQUARED_OPEN,
                SQUARED_CLOSE,
                STRING,
                END,
                WHITE_SPACE
            }

            const string WHITE_SPACE = " \t\n\r";
            const string WORD_BREAK = " \t\n\r{}[],:\"";

            StringReader _text;
            TOKEN _currentToken;
            char _currentChar;
            TOKEN _firstToken;

            Parser(string jsonString)
            {
                _text = new StringReader(jsonString);
            }

            public void Dispose()
            {
                _text.Dispose();
                _text = null;
            }

            public static object Parse(string jsonString)
            {
                using (var instance = new Parser(jsonString))
                {
                    // UpdateCurrentToken only peeks, so the first character is still unread when
                    // whitespace eating starts; empty or whitespace-only text returns null.
                    instance.UpdateCurrentToken();
                    instance.EatWhitespace();
                    if (instance._currentToken == TOKEN.END)
                        return null;
                    instance._firstToken = instance._currentToken;
                    // Only one value is parsed; text after a closed top-level object or array is
                    // ignored.
                    return instance.ParseValue();
                }
                
            }

            object ParseValue()
            {
                return ParseByToken(_currentToken);
            }

            object ParseByToken(TOKEN token)
            {
                switch (token)
                {
                    case TOKEN.STRING:
                        return ParseString();
                    case TOKEN.CURLY_OPEN:
                        return ParseObject();
                    case TOKEN.SQUARED_OPEN:
                        return ParseArray();
                    // An unexpected token, such as a stray closing bracket, is logged, gives null
                    // and forces END, so the enclosing container stops there. That container's
                    // closing ReadNextToken then consumes the stray character, and parsing resumes
                    // in the outer container.
                    default:
                        Debug.LogError("Unexpected start token: " + _currentToken);
                        _currentToken = TOKEN.END;
                        return null;
                }
            }

            Dictionary<string, object> ParseObject()
            {
                Dictionary<string, object> table = new Dictionary<string, object>();

                ReadNextToken();
                int cnt = 0;
                bool done = false;
                while (!done)
                {
                    switch (_currentToken)
                    {
                        case TOKEN.NONE:
                            return null;
                        case TOKEN.CURLY_CLOSE:
                        // Running out of input also closes the object, so unclosed text still
                        // returns what was read.
                        case TOKEN.END:
                            done = true;
                            ReadNextToken();
                            break;
                        default:
                            // There is no key/value syntax: every value is stored under its
                            // position. So "{a b}" becomes {"0": "a", "1": "b"}, and colons and
                            // quotes end up inside strings.
                            table.Add(cnt.ToString(), ParseByToken(_currentToken));
                            cnt++;
                            break;
                    }
                }

                return table;
            }

            object[] ParseArray()
            {
                List<object> array = new List<object>();
                ReadNextToken();

                bool done = false;
                while (!done)
                {
                    switch (_currentToken)
                    {
                        case TOKEN.SQUARED_CLOSE:
                        case TOKEN.END:
                            done = true;
                            ReadNextToken();
                            break;
                        case TOKEN.NONE:
                            return null;
                        default:
                            // Commas are ordinary string characters, not separators: "[a,b]" gives
                            // one element "a,b", while "[a b]" gives two.
                            array.Add(ParseByToken(_currentToken));
                            break;
                    }

                }

                return array.ToArray();
            }

            string ParseString()
            {
                StringBuilder s = new StringBuilder();
                
                bool done = false;
                while (!done)
                {
                    // When the document itself starts with a string character, only END stops the
                    // string, so "hi {x}" decodes to the whole text. Inside a document led by a
                    // brace or bracket, whitespace, braces and brackets end the string.
                    if (
                        _currentToken == TOKEN.END ||
                        (_currentToken != TOKEN.STRING && _firstToken != TOKEN.STRING)
                        )
                        done = true;

                    if (!done)
                    {
                        s.Append(_currentChar);
                        ReadNextToken(false);
                    }
                }

                // Whitespace after the string is skipped so the caller's loop sees the next real
                // token.
                EatWhitespace();
                return s.ToString();
            }

            void EatWhitespace()
            {                
                while (HaveWhitespace(_currentToken))
                {
                    ReadNextToken(false);
                }
            }

            static bool HaveWhitespace(TOKEN token)
            {
                return token == TOKEN.NONE || token == TOKEN.WHITE_SPACE;
            }

            void ReadNextToken(bool eatWhitespace = true)
            {
                // Consumes the character held in _currentChar, then peeks the next one; at END,
                // Read returns -1 and the token stays END.
                _text.Read();
                UpdateCurrentToken();
                if (eatWhitespace)
                    EatWhitespace();
            }

            void UpdateCurrentToken()
            {
                if (_text.Peek() == -1)
                {
                    _currentToken = TOKEN.END;
                    return;
                }
                _currentChar = Convert.ToChar(_text.Peek());
                _currentToken = GetToken(_currentChar);
            }

            static TOKEN GetToken(char c)
            {
                if (WHITE_SPACE.Contains(c))
                    return TOKEN.WHITE_SPACE;
                switch (c)
                {
                    case '{':
                        return TOKEN.CURLY_OPEN;
                    case '}':
                        return TOKEN.CURLY_CLOSE;
                    case '[':
                        return TOKEN.SQUARED_OPEN;
                    case ']':
                        return TOKEN.SQUARED_CLOSE;
                    default:
                        return TOKEN.STRING;
                }
            }
        }
    }
}

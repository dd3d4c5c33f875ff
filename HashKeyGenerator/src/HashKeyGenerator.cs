/*
 * Turns a query string into a hex SHA-256 key and parses the same string into name/value pairs on
 * demand. Setting Query stores the raw text and computes Key at once; Properties re-parses the
 * stored text on every read. Util supplies the byte conversion for hashing and the query parsing.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace HashKeyGenerator {
    public class KeyGenerator {
        public string Key { get; set; }
        /// <summary>
        /// Each read builds a new collection from the stored text, so edits to a returned
        /// collection are not kept; when no query is stored, an empty collection is returned.
        /// </summary>
        public NameValueCollection Properties {  
            get {
                if (Value == null) {
                    return new NameValueCollection();
                }
                return Util.ParseQueryString(Value);
            }
        }
        private string Value { get; set; }
        /// <summary>
        /// Write-only; assigning null clears both the stored text and Key.
        /// </summary>
        public string Query {
            set {
                Value = value;
                Key = value == null ? null : GetKey(Util.GetBytes(value));
            }
        }
        /// <summary>
        /// Each of the 32 hash bytes becomes two lowercase hex digits, giving a 64-character key.
        /// </summary>
        private string GetKey(byte[] data) {
            var myAlgorithm = new SHA256Managed();
            var hash = myAlgorithm.ComputeHash(data);
            var builder = new StringBuilder();
            foreach (var item in hash) {
                builder.Append(item.ToString("x2"));
            }
            return builder.ToString();
        }
    }
    internal class Util {
        public static byte[] GetBytes(string key) {
            var bytes = Encoding.UTF8.GetBytes(key);
            // Sorting discards byte order, so for example "ab" and "ba" hash to the same key.
            Array.Sort(bytes);
            return bytes;
        }
        public static NameValueCollection ParseQueryString(string s) {
            return ParseQueryString(s, Encoding.UTF8);
        }
        public static NameValueCollection ParseQueryString(string s, Encoding encoding) {
            if (s == null) {
                throw new ArgumentNullException("s");
            } else if (encoding == null) {
                throw new ArgumentNullException("encoding");
            } else {
                if (s.Length > 0 && s[0] == '?') {
                    s = s.Substring(1);
                }
                var collection = new NameValueCollection();
                var index = 0;
                var length = s.Length;
                while (index < length) {
                    var start = index;
                    var equalsIndex = -1;
                    // Scans up to the next '&', recording only the first '='; "a=b=c" yields name
                    // "a" with value "b=c".
                    while (index < length) {
                        var c = s[index];
                        if (c == '=') {
                            if (equalsIndex < 0) {
                                equalsIndex = index;
                            }
                        } else if (c == '&') {
                            break;
                        }
                        index++;
                    }
                    string value = null;
                    string name;
                    // A segment without '=' gets its whole text as the name and a null value.
                    if (equalsIndex < 0) {
                        name = s.Substring(start, index - start);
                    } else {
                        name = s.Substring(start, equalsIndex - start);
                        value = s.Substring(equalsIndex + 1, index - equalsIndex - 1);
                    }
                    // The name and the value are URL-decoded with the given encoding.
                    collection.Add(UrlDecode(name, encoding), UrlDecode(value, encoding));
                    // A trailing '&' adds an entry with a null name and an empty value, so "a=1&"
                    // yields a:"1" plus null:"".
                    if (index == length - 1 && s[index] == '&') {
                        collection.Add(null, "");
                    }
                    index++;
                }
                return collection;
            }
        }
        /// <summary>
        /// Null passes through unchanged; otherwise percent-escapes and '+' are decoded at the byte
        /// level before converting back with the same encoding.
        /// </summary>
        private static string UrlDecode(string s, Encoding encoding) {
            if (s == null) {
                return null;
            }
            var bytes = encoding.GetBytes(s);
            return encoding.GetString(WebUtility.UrlDecodeToBytes(bytes, 0, bytes.Length));
        }
    }
}

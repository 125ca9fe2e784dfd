// Part of the casino server stand-in (stubs/GameServer), a plain replacement for the casino's servers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace GameServer
{
    /// <summary>
    /// JSON reading and writing for the wire: request bodies in, reply objects out.
    /// </summary>
    public static class Wire
    {
        static readonly JsonSerializerOptions WriteOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        static readonly JsonNodeOptions NodeOptions = new JsonNodeOptions { PropertyNameCaseInsensitive = true };
        static readonly JsonDocumentOptions DocumentOptions = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
        static readonly Regex ActionPattern = new Regex("\"action\"\\s*:\\s*\"((?:[^\"\\\\]|\\\\.)*)\"", RegexOptions.IgnoreCase);
        static readonly Regex ItemPattern = new Regex("\"Key\"\\s*:\\s*\"((?:[^\"\\\\]|\\\\.)*)\"\\s*,\\s*\"Value\"\\s*:\\s*(\"(?:[^\"\\\\]|\\\\.)*\"|[^,}\\s]*)", RegexOptions.IgnoreCase);

        /// <summary>Sets IsSuccess false and Message "Header|Content|Code" (a '|' inside a part becomes '/').</summary>
        public static JsonObject Fail(JsonObject reply, string header, string content, string code)
        {
            reply["IsSuccess"] = false;
            reply["Message"] = Part(header) + "|" + Part(content) + "|" + Part(code);
            return reply;
        }

        static string Part(string text) { return (text ?? "").Replace('|', '/'); }

        public static JsonArray Ints(IEnumerable<int> values)
        {
            JsonArray array = new JsonArray();
            foreach (int value in values)
                array.Add(value);
            return array;
        }

        public static JsonArray Numbers(IEnumerable<decimal> values)
        {
            JsonArray array = new JsonArray();
            foreach (decimal value in values)
                array.Add(value);
            return array;
        }

        public static JsonArray Strings(IEnumerable<string> values)
        {
            JsonArray array = new JsonArray();
            foreach (string value in values)
                array.Add(value);
            return array;
        }

        /// <summary>Rows (or reels) of ints as an array of arrays.</summary>
        public static JsonArray Grid(int[][] grid)
        {
            JsonArray array = new JsonArray();
            foreach (int[] line in grid)
                array.Add(Ints(line));
            return array;
        }

        public static string Write(JsonNode node) { return node.ToJsonString(WriteOptions); }

        /// <summary>Parses JSON text; property names are matched case-insensitively. Null when it does not parse.</summary>
        public static JsonNode Parse(string text)
        {
            try { return JsonNode.Parse(text, NodeOptions, DocumentOptions); }
            catch (Exception) { return null; }
        }

        /// <summary>A node's text: strings as they are, numbers and booleans as written, null as null.</summary>
        public static string Text(JsonNode node)
        {
            if (node == null)
                return null;
            JsonValue value = node as JsonValue;
            string text;
            if (value != null && value.TryGetValue(out text))
                return text;
            return node.ToJsonString();
        }

        public static decimal ParseDecimal(string text, decimal fallback)
        {
            decimal result;
            if (string.IsNullOrEmpty(text))
                return fallback;
            text = text.Trim();
            if (decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
                return result;
            if (text.IndexOf('.') < 0 && decimal.TryParse(text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out result))
                return result;
            return fallback;
        }

        /// <summary>
        /// Reads {"action":..,"Items":[{"Key":..,"Value":..}]} ("Action" too). When the body is not valid JSON the
        /// action and items are picked out of the text; json is then null. False when nothing could be read.
        /// </summary>
        public static bool ReadRequest(string body, out string action, out List<KeyValuePair<string, string>> items, out JsonObject json)
        {
            items = new List<KeyValuePair<string, string>>();
            json = Parse(body ?? "") as JsonObject;
            if (json != null)
            {
                action = Text(json["action"]);
                JsonArray array = json["Items"] as JsonArray;
                if (array != null)
                {
                    foreach (JsonNode item in array)
                    {
                        JsonObject pair = item as JsonObject;
                        if (pair != null)
                            items.Add(new KeyValuePair<string, string>(Text(pair["Key"]), Text(pair["Value"])));
                    }
                }
                return true;
            }

            Match match = ActionPattern.Match(body ?? "");
            action = match.Success ? Unescape(match.Groups[1].Value) : null;
            foreach (Match item in ItemPattern.Matches(body ?? ""))
            {
                string value = item.Groups[2].Value;
                value = value.StartsWith("\"") ? Unescape(value.Substring(1, value.Length - 2)) : (value == "null" ? null : value);
                items.Add(new KeyValuePair<string, string>(Unescape(item.Groups[1].Value), value));
            }
            return match.Success;
        }

        static string Unescape(string text)
        {
            try { return Regex.Unescape(text); }
            catch (ArgumentException) { return text; }
        }
    }
}

/*
 * Pins the behaviour of the Utility.SimpleJSON parser and writers that callers lean on. It covers
 * which text parses and which throws. A missing key or out-of-range index reads as zero, false or
 * null and compares equal to null, and it inserts itself once assigned or read as an array or
 * object. Numbers and bools convert the same whatever the thread culture. Every writer emits text
 * that a standard parser accepts and that parses back to the same compact form.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Utility.SimpleJSON;
using Xunit;

namespace Casino.Tests
{
    /// <summary>
    /// The rules of the Utility.SimpleJSON core that the lobby and the games rely on.
    /// </summary>
    public class SimpleJsonTests
    {
        /// <summary>
        /// The using block disposes the JsonDocument at once; malformed text makes Parse throw
        /// JsonException, which fails the calling test.
        /// </summary>
        private static void AssertStandardJson(string text)
        {
            // System.Text.Json stands for "a standard parser": it must accept what the writers give.
            using (System.Text.Json.JsonDocument.Parse(text)) { }
        }

        [Fact]
        public void Parse_ReadsNestedObjectsArraysStringsNumbersAndLiterals()
        {
            JSONNode root = JSON.Parse(
                " \r\n{ \"IsSuccess\" : true,\n\t\"Balance\": -1234.50, \"Count\": 3, \"Big\": 1.5e3,"
                + " \"Message\": \"a\\\"b\\\\c\\/d\\b\\f\\n\\r\\t\\u00e9\\u20AC\","
                + " \"Nothing\": null, \"Off\": false,"
                + " \"GameResult\": { \"Display\": [[1, 2], [3, 4]], \"Empty\": [], \"Obj\": {} } }\n");

            Assert.True(root["IsSuccess"].AsBool);
            Assert.False(root["Off"].AsBool);
            // Value keeps the number's text as written, trailing zero included, while AsDouble
            // converts it: "-1234.50" reads as -1234.5.
            Assert.Equal("-1234.50", root["Balance"].Value);
            Assert.Equal(-1234.5, root["Balance"].AsDouble);
            Assert.Equal(3, root["Count"].AsInt);
            // The exponent form converts too: 1.5e3 gives 1500.
            Assert.Equal(1500.0, root["Big"].AsDouble);
            Assert.Equal("a\"b\\c/d\b\f\n\r\t\u00e9\u20ac", root["Message"].Value);
            // A JSON null compares equal to C# null through the node's == operator, yet it is
            // still a node, so reading Value on it gives null without throwing.
            Assert.True(root["Nothing"] == null);
            Assert.Null(root["Nothing"].Value);
            Assert.Equal(2, root["GameResult"]["Display"].Count);
            Assert.Equal(4, root["GameResult"]["Display"][1][1].AsInt);
            Assert.Equal(0, root["GameResult"]["Empty"].AsArray.Count);
            Assert.NotNull(root["GameResult"]["Obj"].AsObject);

            // The root need not be an object: a bare array or string is a valid top-level value.
            Assert.IsType<JSONArray>(JSON.Parse("[true]"));
            Assert.Equal("x", JSON.Parse("\"x\"").Value);
        }

        [Fact]
        public void Parse_ThrowsOnMalformedText()
        {
            // ServiceCallResult.CheckMessageSuccess catches this and reports failure.
            string[] bad = { "", "   ", "{", "{\"a\":}", "{\"a\" 1}", "[1,]", "{\"a\":1,}", "\"open",
                "{\"a\":tru}", "01", "{\"a\":\"\\x\"}", "{} x", "<html>" };
            // The list covers empty and blank input, unclosed brackets and strings, a missing
            // value or colon, trailing commas, a misspelled literal, a leading zero, an unknown
            // escape, trailing text and HTML; any exception type passes.
            foreach (string text in bad)
                Assert.ThrowsAny<Exception>(() => JSON.Parse(text));
        }

        [Fact]
        public void MissingKey_ReadsAsDefaultsAndEqualsNull_ReadAsAnArrayOrObjectItIsCreatedEmpty()
        {
            JSONNode root = JSON.Parse("{\"a\":1}");
            // Indexing a missing key returns a placeholder node rather than null; the placeholder
            // stays out of the parent until it is assigned or read as an array or object.
            JSONNode missing = root["Configuration"];

            Assert.True(missing == null);
            Assert.False(missing != null);
            Assert.Null(missing.Value);
            Assert.Null((string)missing);
            Assert.Equal(0, missing.AsInt);
            Assert.Equal(0.0, missing.AsDouble);
            Assert.Equal(0f, missing.AsFloat);
            Assert.Equal(0m, missing.AsDecimal);
            Assert.False(missing.AsBool);
            Assert.Equal(0, missing.Count);
            // Indexing through a placeholder, by position and then by key, keeps giving
            // placeholders, so deep reads of absent paths do not throw.
            Assert.True(missing["CoinSizes"][0]["Id"] == null);
            Assert.Equal("null", missing.ToString());
            // Plain reads leave the parent untouched: it still has one key and prints as before.
            Assert.Equal(1, root.Count);
            Assert.Equal("{\"a\":1}", root.ToString());
            // Read as an array or object, a missing node is created empty (callers loop over optional lists)
            Assert.Equal(0, missing.AsArray.Count);
            Assert.Equal(0, root["Reply"].AsObject.Count);
            // Each placeholder was attached in the order it was converted, and Configuration
            // became an array because it was read with AsArray.
            Assert.Equal("{\"a\":1, \"Configuration\":[], \"Reply\":{}}", root.ToString());
        }

        [Fact]
        public void MissingKey_InsertsItselfWhenAssigned()
        {
            JSONNode root = new JSONClass();

            // Setting Value, indexing by key, or calling Add on a placeholder attaches it under
            // its key; Add makes it an array.
            root["a"].Value = "x";
            root["b"]["c"] = "y";
            root["d"].Add("first");
            root["d"].Add("second");
            // A placeholder held in a variable attaches on its first assignment, and the second
            // assignment lands in the same object.
            JSONNode e = root["e"];
            e["f"] = "1";
            e["g"] = "2";

            Assert.Equal("x", root["a"].Value);
            Assert.Equal("y", root["b"]["c"].Value);
            Assert.Equal(2, root["d"].AsArray.Count);
            Assert.Equal("second", root["d"][1].Value);
            Assert.Equal(2, root["e"].Count);
            Assert.False(e == null);
            // Printing and reparsing shows that keys keep insertion order and that every added
            // value is a string.
            JSONNode back = JSON.Parse(root.ToString());
            Assert.Equal("{\"a\":\"x\", \"b\":{\"c\":\"y\"}, \"d\":[\"first\", \"second\"], \"e\":{\"f\":\"1\", \"g\":\"2\"}}",
                back.ToString());
        }

        [Fact]
        public void ArrayIndexOutOfRange_ReadsAsDefaults()
        {
            // 022 reads a fixed number of payline entries, 004 reads PayOuts[0..999]["Id"].
            JSONArray array = JSON.Parse("[1.5, {\"Id\":\"7\"}]").AsArray;

            // Out-of-range indices, a negative one included, act like a missing key: they read as
            // defaults, equal null, and stay null when indexed further.
            Assert.Equal(0.0, array[57].AsDouble);
            Assert.Equal(0, array[-1].AsInt);
            Assert.False(array[2].AsBool);
            Assert.Null(array[2].Value);
            Assert.True(array[2] == null);
            Assert.True(array[5]["Id"] == null);
            Assert.False(array[1]["Id"] == null);
            Assert.Equal(2, array.Count);

            // Assigning past the end appends rather than filling gaps, so index 9 lands at
            // position 2 and Count grows from 2 to 3.
            array[9] = "appended";
            Assert.Equal(3, array.Count);
            Assert.Equal("appended", array[2].Value);
        }

        [Fact]
        public void Value_IsNullOnlyForMissingOrJsonNull()
        {
            // 010, 012 and 021 test "Configuration".Value != null to see whether the object came.
            JSONNode root = JSON.Parse("{\"Configuration\":{\"CoinSizes\":[1]}, \"List\":[], \"Text\":\"\", \"Nil\":null}");

            // Value on an object or array is non-null, so a null check tells a present object from
            // an absent one; an empty string stays empty.
            Assert.NotNull(root["Configuration"].Value);
            Assert.NotNull(root["List"].Value);
            Assert.Equal("", root["Text"].Value);
            Assert.Null(root["Nil"].Value);
            Assert.Null(root["Absent"].Value);
        }

        [Fact]
        public void AsConversions_ReadNumbersAndBoolsFromTextInvariantly()
        {
            CultureInfo before = Thread.CurrentThread.CurrentCulture;
            try
            {
                // de-DE uses a comma as its decimal separator, so a culture-dependent parse of
                // "12.25" would not give 12.25; these asserts show the conversions ignore the
                // culture.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                JSONNode root = JSON.Parse(
                    "{\"d\":12.25, \"s\":\"0.5\", \"i\":\"42\", \"whole\":3.0, \"neg\":-7, \"e\":2E2,"
                    + " \"t\":true, \"ts\":\"True\", \"f\":\"false\", \"one\":1, \"word\":\"yes\"}");

                Assert.Equal(12.25, root["d"].AsDouble);
                Assert.Equal(12.25f, root["d"].AsFloat);
                Assert.Equal(12.25m, root["d"].AsDecimal);
                Assert.Equal(0.5, root["s"].AsDouble);
                // AsInt reads digits inside a string and a whole number written with a point, so
                // "3.0" gives 3; text that is no number, such as "yes", gives 0.
                Assert.Equal(42, root["i"].AsInt);
                Assert.Equal(3, root["whole"].AsInt);
                Assert.Equal(-7, root["neg"].AsInt);
                Assert.Equal(200.0, root["e"].AsDouble);
                Assert.Equal(0, root["word"].AsInt);

                // AsBool takes true in any letter case, from a literal or a string; the number 1
                // and the word yes both read as false.
                Assert.True(root["t"].AsBool);
                Assert.True(root["ts"].AsBool);
                Assert.False(root["f"].AsBool);
                Assert.False(root["one"].AsBool);
                Assert.False(root["word"].AsBool);
                // 013/015/017 compare the text of a bool with "true".
                Assert.Equal("true", (string)root["t"]);
            }
            finally
            {
                // Restoring the culture in finally keeps a failed assert from leaving de-DE on the
                // thread for the tests that run after this one.
                Thread.CurrentThread.CurrentCulture = before;
            }
        }

        [Fact]
        public void StringConversions_GiveTheRawTextAndMakeStringNodes()
        {
            JSONNode root = JSON.Parse("{\"Playertoken\":\"ab\\\"c\", \"Balance\":10.5}");

            // The implicit conversion to string gives the unescaped raw text, and for a number its
            // digits as written, which float.Parse then reads with the invariant culture.
            string token = root["Playertoken"];
            Assert.Equal("ab\"c", token);
            Assert.Equal("10.5", (string)root["Balance"]);
            Assert.Equal(10.5f, float.Parse(root["Balance"], CultureInfo.InvariantCulture));
            // Casting a null node reference to string gives null instead of throwing.
            Assert.Null((string)(JSONNode)null);
            // Comparing a node with a string compares the node's text.
            Assert.True(root["Playertoken"] == "ab\"c");
            Assert.True(root["Playertoken"] != "other");

            // A string converts implicitly into a quoted JSONData node; a null string gives a node
            // that equals null and prints as null.
            JSONNode made = "text";
            Assert.IsType<JSONData>(made);
            Assert.Equal("\"text\"", made.ToString());
            JSONNode fromNull = (string)null;
            Assert.True(fromNull == null);
            Assert.Equal("null", fromNull.ToString());
        }

        [Fact]
        public void ValueNodeToString_IsItsJsonForm()
        {
            // ServiceCallResult passes node["Message"].ToString() on; a missing Message must not throw.
            JSONNode root = JSON.Parse("{\"Message\":\"Oops|Try \\\"again\\\"|E7\", \"N\":5, \"B\":false}");

            // ToString on a string node keeps its quotes and escapes, so callers that want the
            // bare text must read Value; numbers and bools print bare, and a missing key prints
            // null.
            Assert.Equal("\"Oops|Try \\\"again\\\"|E7\"", root["Message"].ToString());
            Assert.Equal("5", root["N"].ToString());
            Assert.Equal("false", root["B"].ToString());
            Assert.Equal("null", root["Missing"].ToString());
        }

        [Fact]
        public void Writers_ProduceStandardJsonThatParsesBack()
        {
            // Escapes, including a control character, a negative-exponent number and nested
            // containers, then a CR/LF string and an appended array, give the writers both parsed
            // and built nodes.
            string source = "{\"s\":\"q\\\"\\\\/\\n\\t\\u0001\\u00e9\", \"n\":-0.5e-3, \"t\":true, \"z\":null,"
                + " \"a\":[1, [2, {}], [], {\"k\":\"v\"}], \"o\":{\"p\":{\"q\":[]}}}";
            JSONNode root = JSON.Parse(source);
            root["added"] = "x\r\ny";
            root.Add("list", new JSONArray());
            root["list"].Add("1");

            string compact = root.ToString();
            // ToJSON(0) indents from level zero and ToString("") writes with an empty prefix; all
            // three forms must parse back to the same compact text.
            string indented = root.ToJSON(0);
            string prefixed = root.ToString("");

            foreach (string text in new[] { compact, indented, prefixed })
            {
                AssertStandardJson(text);
                JSONNode back = JSON.Parse(text);
                Assert.Equal(compact, back.ToString());
            }
            Assert.Equal("q\"\\/\n\t\u0001\u00e9", JSON.Parse(compact)["s"].Value);
            // Numbers keep their source spelling through the writers: "-0.5e-3" is not normalised.
            Assert.Equal("-0.5e-3", JSON.Parse(indented)["n"].Value);
            // The indented form opens with a bracket and a space, puts each member on its own line
            // indented two spaces, and closes at that same indent.
            Assert.Equal("{ \n  \"k\": \"v\"\n  }", JSON.Parse("{\"k\":\"v\"}").ToJSON(0));
            Assert.Equal("[ \n  1, \n  \"x\"\n  ]", JSON.Parse("[1,\"x\"]").ToJSON(0));
        }

        [Fact]
        public void GamePostDataShape_RoundTrips()
        {
            // Built the way GamePostData.ToJson and StatTracker build the request body.
            List<KeyValuePair<string, string>> items = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("playertoken", "t\"1"),
                new KeyValuePair<string, string>("gameid", "12"),
                new KeyValuePair<string, string>("empty", null),
            };
            // Builds the {action, Items:[{Key,Value}...]} request shape, with one pair whose value
            // is null to show how a null is written.
            JSONNode post = new JSONClass();
            JSONArray itemArray = new JSONArray();
            post.Add("action", "spin");
            foreach (KeyValuePair<string, string> item in items)
            {
                JSONNode itemNode = new JSONClass();
                itemNode.Add("Key", item.Key);
                itemNode.Add("Value", item.Value);
                itemArray.Add(itemNode);
            }
            post.Add("Items", itemArray);

            foreach (string text in new[] { post.ToJSON(0), post.ToString() })
            {
                AssertStandardJson(text);
                JSONNode back = JSON.Parse(text);
                Assert.Equal("spin", back["action"].Value);
                Assert.Equal(3, back["Items"].Count);
                Assert.Equal("playertoken", back["Items"][0]["Key"].Value);
                Assert.Equal("t\"1", back["Items"][0]["Value"].Value);
                Assert.Equal("12", back["Items"][1]["Value"].Value);
                // The null value is written as JSON null, so the third item's Value reads back
                // equal to null rather than as an empty string.
                Assert.True(back["Items"][2]["Value"] == null);

                int count = 0;
                // Enumerating the parsed array gives its items in the order they were built.
                foreach (JSONNode item in back["Items"].AsArray)
                {
                    Assert.Equal(items[count].Key, (string)item["Key"]);
                    count++;
                }
                Assert.Equal(3, count);
            }
        }
    }
}

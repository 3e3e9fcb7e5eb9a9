/*
 * Calls the project's extension and helper classes directly, with no scene, and pins their results
 * on small inputs. The constructor resets the engine and fixes the culture, so object lifetimes
 * and number formats do not leak between tests or depend on the machine. Parent builds throwaway
 * hierarchies for the transform helpers. The expected strings and numbers record edge behaviour:
 * inclusive and clamped ranges, null and destroyed entries, defaults on empty input, and rounding.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SimpleJSON;
using TeenPatti;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The helper classes as their callers use them, and the rules they rest on.
public class HelperTests
{
    public HelperTests()
    {
        Engine.Reset();
        // Formatted numbers like "1.5 K" and "2,500" would use other separators under a
        // non-invariant culture.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    }

    /// <summary>
    /// Builds a parent with children named Child0 to Child(n−1), in that order.
    /// </summary>
    static Transform Parent(int children)
    {
        Transform parent = new GameObject("Parent").transform;
        for (int i = 0; i < children; i++)
        {
            new GameObject("Child" + i).transform.SetParent(parent);
        }
        return parent;
    }

    [Fact]
    public void ExtensionsOnValuesAndCollections()
    {
        Dictionary<string, string> dict = new Dictionary<string, string> { { "a", "1" } };
        // SetOrAdd overwrites an existing key, so "a" becomes 2, and it adds a missing one.
        dict.SetOrAdd("a", "2");
        dict.SetOrAdd("b", "3");
        List<int> list = new List<int> { 1, 2, 3 };

        Assert.True(new[] { 4, 5 }.Contains(5));
        Assert.Equal(new[] { 'b', 'c' }, "abcd".ToCharArray().SubArray(1, 2));
        Assert.Equal(new[] { "y" }, new[] { "x", "y" }.SubArray(1));
        Assert.Equal("2,3", dict["a"] + "," + dict["b"]);
        // GetDump puts a newline before every item, including the first.
        Assert.Equal("\n1\n2\n3", list.GetDump());
        Assert.Equal("[1, 2, 3]", list.GetDumpFormatted(", ", "[", "]"));
        Assert.Equal(1, list.GetFirst());
        Assert.Equal(3, list.GetLast());
        // On an empty list, GetFirst gives the default value instead of throwing.
        Assert.Equal(0, new List<int>().GetFirst());
        // The same helpers also work on a lazy Where query, not only on a list.
        IEnumerable<int> query = list.Where(i => i > 1);
        Assert.Equal(2, query.GetFirst());
        Assert.Equal(3, query.GetLast());
        Assert.Equal("\n2\n3", query.GetDump());
        Assert.Equal("2, 3", query.GetDumpFormatted(", "));
        Assert.Equal("1.5 K", Extensions.ToFormattedString(1500, true, true));
        Assert.True(5.IsInBetween(5, 10));
        Assert.False(11.IsInBetween(5, 10));
        // Keeps 3 characters and adds 2 dots.
        Assert.Equal("abc..", "abcdef".Truncate(3, 2));
    }

    [Fact]
    public void ExtensionsOnUnityTypes()
    {
        Color half = new Color(1, 0.5f, 0, 1);
        // The green of 0.5 × 255 = 127.5 comes out as 80, which is 128 in hex.
        Assert.Equal("#FF8000", half.ToHex());
        // transparent(0.25) sets alpha to 1 − 0.25.
        Assert.Equal(0.75f, half.transparent(0.25f).a);
        // dark(0.25) scales red, green and blue by 0.75 (1 becomes 0.75, 0.5 becomes 0.375) and
        // keeps alpha.
        Assert.Equal(new Color(0.75f, 0.375f, 0, 1), half.dark(0.25f));

        Transform parent = Parent(2);
        // The copy is placed under the same parent, so the parent's child count goes from 2 to 3.
        Transform copy = parent.GetChild(0).Duplicate();
        Assert.Same(parent, copy.parent);
        Assert.Equal(3, parent.childCount);
        parent.ClearChild();
        // The child count is checked only after a step.
        Engine.Step(0.1f);
        Assert.Equal(0, parent.childCount);
    }

    [Theory]
    [InlineData(1, 3, new[] { 1, 2, 3 })]
    [InlineData(2, 999999, new[] { 2, 3, 4 })]
    [InlineData(5, 9, new int[0])]
    [InlineData(3, 1, new int[0])]
    public void SubArraysAreInclusiveAndClampedToTheArray(int start, int end, int[] expected)
    {
        int[] items = { 0, 1, 2, 3, 4 };
        // The end index is inclusive and is clamped to the last index, so (2, 999999) gives 2..4.
        // A start past the end or past the array gives an empty result, and both SubArray forms
        // agree.
        Assert.Equal(expected, items.SubArray(start, end));
        Assert.Equal(expected, ArrayExt<int>.SubArray(items, start, end));
    }

    [Theory]
    [InlineData(10f, 3f, 4f, 6f)]
    [InlineData(5f, 3f, 4f, 3f)]
    [InlineData(3f, 10f, 4f, 7f)]
    [InlineData(8f, 10f, 4f, 10f)]
    public void ShiftToStepsTowardTheTargetWithoutPassingIt(float value, float to, float shift, float expected)
    {
        // The value moves by shift toward the target and stops there: 10 toward 3 by 4 gives 6,
        // while 5 toward 3 by 4 stops at 3, not 1.
        Assert.Equal(expected, value.ShiftTo(to, shift));
    }

    [Fact]
    public void NumberStringAndCollectionExtensions()
    {
        Assert.True(5f.IsInBetween(5f, 10f));
        Assert.False(4.9f.IsInBetween(5f, 10f));
        // An entry that is not a number, like "x", becomes 0.
        Assert.Equal(new[] { 1, 0, 3 }, "1,x,3".SplitToIntArray(','));
        Assert.True("a".IsNotEmpty());
        Assert.False(((string)null).IsNotEmpty());
        Assert.Equal("a,b", new List<string> { "a", "b" }.GetDump(','));

        string seen = "";
        new[] { "a", null, "b" }.ForEach(s => seen += s);
        Assert.Equal("ab", seen);
    }

    [Fact]
    public void TextAndGameObjectCollectionsAreSetTogether()
    {
        Text a = new GameObject("A").AddComponent<Text>();
        Text b = new GameObject("B").AddComponent<Text>();
        Text gone = new GameObject("Gone").AddComponent<Text>();
        UnityEngine.Object.DestroyImmediate(gone.gameObject);

        // A null entry and a destroyed Text are passed over, and only the live ones get the text.
        new[] { a, null, gone, b }.SetCollectionText("hi");
        Assert.Equal("hihi", a.text + b.text);
        Text[] texts = { a, b };
        UnityExt.SetTextArray(ref texts, "yo");
        Assert.Equal("yoyo", a.text + b.text);

        new[] { a.gameObject, null, b.gameObject }.SetCollectionActive(false);
        Assert.False(a.gameObject.activeSelf || b.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(new[] { 2 })]
    [InlineData(new[] { 0, 2, 2 })]
    [InlineData(new int[0])]
    public void ActivateExclusiveChildLeavesOnlyTheGivenChildrenActive(int[] indexes)
    {
        Transform parent = Parent(4);
        if (indexes.Length == 1)
        {
            parent.ActivateExclusiveChild(indexes[0]);
        }
        else
        {
            parent.ActivateExclusiveChild(indexes);
        }
        for (int i = 0; i < 4; i++)
        {
            // With 4 children, only the listed indexes stay active. A repeated index does no harm,
            // and an empty list deactivates all of them.
            Assert.Equal(Array.IndexOf(indexes, i) >= 0, parent.GetChild(i).gameObject.activeSelf);
        }
    }

    [Fact]
    public void VectorExtensionsWorkOnTheGroundPlane()
    {
        // Y is ignored, and the angle is measured on the ground plane from +z toward +x: (1, 0)
        // gives 90 and (0, −1) gives 180.
        Assert.Equal(90f, new Vector3(1, 7, 0).AngleXZ(), 3);
        Assert.Equal(180f, new Vector3(0, 0, -1).AngleXZ(), 3);
        // Y is ignored, so the distance is sqrt(3² + 4²) = 5.
        Assert.Equal(5f, new Vector3(0, 5, 0).DistanceXZ(new Vector3(3, 0, 4)), 3);
        Assert.Equal(new Vector3(1, 0, 3), new Vector3(1, 2, 3).ZeroY());
    }

    [Fact]
    public void LerpDoubleKeepsDoublePrecisionAndExtrapolates()
    {
        // 2000000000001 needs about 13 significant digits, more than a float holds. The factor
        // above 1 is not clamped: 0 to 10 at 1.5 gives 15.
        Assert.Equal(2000000000001d, NumberExt.LerpDouble(1000000000000d, 3000000000002d, 0.5f));
        Assert.Equal(15d, NumberExt.LerpDouble(0, 10, 1.5f));
    }

    [Theory]
    [InlineData(999.9, true, true, "999")]
    [InlineData(1000, true, true, "1 K")]
    [InlineData(1260000, true, true, "1.3 M")]
    [InlineData(123456789, true, false, "123,456,789")]
    [InlineData(5000000000, true, true, "5 B")]
    [InlineData(1500, false, true, "1.5 K")]
    public void FormattedStringFloorsGroupsAndShortens(double number, bool commas, bool k, string expected)
    {
        // 999.9 drops its fraction to 999, 1,260,000 shows one decimal as 1.3 M, and with
        // shortening off the number is grouped with commas.
        Assert.Equal(expected, FormattedString.FromDouble(number, commas, k));
    }

    [Fact]
    public void SentenceCaseAndSha256()
    {
        // Each sentence starts upper case and the rest is lowered, with a new sentence after ". "
        // and "? ".
        Assert.Equal("Hello. World? Yes", FormattedString.ToSentenceCase("HELLO. world? yES"));
        Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", Crypton.ComputeSha256Hash("abc"));
    }

    [Fact]
    public void SimpleJsonIndentedFormReadsBackToTheSameTree()
    {
        JSONNode node = JSON.Parse("{\"a\":[1,\"t\\n\"],\"b\":{\"c\":null}}");
        string indented = node.ToString("");

        // The indented form uses three spaces per level, with ", " ending each element line.
        Assert.Equal("{ \n   \"a\" : [ \n      1, \n      \"t\\n\"\n   ], \n   \"b\" : { \n      \"c\" : null\n   }\n}", indented);
        // Reading the indented text back gives the same tree, and the "\n" escape survives.
        Assert.Equal("{\"a\":[ 1, \"t\\n\" ], \"b\":{\"c\":null}}", JSON.Parse(indented).ToString());
    }

    [Fact]
    public void HandDescribesItsRankAndCards()
    {
        Hand hand = new Hand(47);
        hand.cards = new byte[] { 0, 13, 5 };
        // Cards 0 to 12 are spades and 13 up are hearts, with rank index 0 as A: 0 is Spade A, 13
        // is Heart A and 5 is Spade 6.
        Assert.Equal("[47 : Pair of A]\nSpade A,Heart A,Spade 6", hand.ToString());
    }
}

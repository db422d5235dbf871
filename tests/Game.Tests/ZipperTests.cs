/*
 * Checks Zipper's compression of strings and bytes and its round trip through a file.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ZipperTests : GameTest
{
    [Fact]
    public void ZipStringRoundTripGivesTheJsonTextBack()
    {
        var json = "[{\"Title\":\"خبر\",\"Id\":1}]";
        var zipped = Zipper<object>.ZipString(json);
        // The first four bytes hold the UTF-8 byte length, low byte first; the non-ASCII title
        // makes that count differ from the character count.
        Assert.Equal(new byte[] { (byte)System.Text.Encoding.UTF8.GetByteCount(json), 0, 0, 0 }, System.Convert.FromBase64String(zipped)[..4]);
        Assert.Equal(json, Zipper<object>.UnzipString(zipped));
        Assert.Equal(json, Zipper<object>.UnzipString(Zipper<object>.ZipBytes(System.Text.Encoding.UTF8.GetBytes(json))));
    }

    [Fact]
    public void SavedObjectLoadsBackAndAMissingFileGivesDefault()
    {
        var file = Path.Combine(Application.persistentDataPath, "news.zip");
        // A file that does not exist gives null, the default for a list.
        Assert.Null(Zipper<List<int>>.LoadDataFromFile(file));
        Zipper<List<int>>.SaveObject(file, new List<int> { 3, 1, 2 });
        Assert.Equal(new List<int> { 3, 1, 2 }, Zipper<List<int>>.LoadDataFromFile(file, true));
    }
}

// Stands in for the Unity Farsi text fixer (System.Collections.Fa): returns the text unchanged, as nothing here renders glyphs.
namespace System.Collections
{
    public static class Fa
    {
        public static string faConvert(string text) { return text; }
    }
}

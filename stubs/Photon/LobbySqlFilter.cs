// Stand-in for the Photon master server's SQL lobby matchmaking: evaluates a JoinRandomRoom "where" filter over a room's lobby properties (C0..C9).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ExitGames.Client.Photon;

/// <summary>
/// Parses the filter forms SQL lobbies take: =, ==, !=, &lt;&gt;, &lt;, &gt;, &lt;=, &gt;=, [NOT] IN (..), AND, OR,
/// NOT, parentheses, 'quoted' strings ('' escapes a quote), numbers and column names. Evaluation
/// follows SQL's three-valued logic: a missing column is NULL and a row matches only when the
/// filter is true. A number and a numeric string compare as numbers.
/// </summary>
internal sealed class LobbySqlFilter
{
    enum Kind { Name, Number, Text, Symbol, End }

    struct Token
    {
        public Kind Kind;
        public string Text;
        public object Value;
    }

    readonly List<Token> tokens = new List<Token>();
    int pos;
    readonly Func<Hashtable, bool?> predicate;

    LobbySqlFilter(string sql)
    {
        Tokenize(sql);
        predicate = ParseOr();
        if (Peek.Kind != Kind.End) throw Error("unexpected '" + Peek.Text + "'");
    }

    /// <summary>Parses a filter; a syntax error throws FormatException.</summary>
    public static Func<Hashtable, bool> Parse(string sql)
    {
        var filter = new LobbySqlFilter(sql);
        return row => filter.predicate(row) == true;
    }

    static FormatException Error(string message) { return new FormatException("SQL filter: " + message); }

    void Tokenize(string s)
    {
        int i = 0;
        while (i < s.Length)
        {
            char c = s[i];
            if (char.IsWhiteSpace(c)) { i++; continue; }
            int start = i;
            if (char.IsLetter(c) || c == '_')
            {
                while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_')) i++;
                Add(Kind.Name, s.Substring(start, i - start), null);
            }
            else if (char.IsDigit(c) || (c == '.' && i + 1 < s.Length && char.IsDigit(s[i + 1])))
            {
                while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                double number;
                // Exponent forms that SQLite reads as numbers are not read here: '1e5' splits into
                // the number 1 and the name e5, and the filter fails with "unexpected 'e5'".
                if (!double.TryParse(s.Substring(start, i - start), NumberStyles.Float, CultureInfo.InvariantCulture, out number)) throw Error("bad number at " + start);
                Add(Kind.Number, s.Substring(start, i - start), number);
            }
            else if (c == '\'')
            {
                var text = new System.Text.StringBuilder();
                i++;
                while (true)
                {
                    if (i >= s.Length) throw Error("unterminated string at " + start);
                    if (s[i] == '\'')
                    {
                        if (i + 1 < s.Length && s[i + 1] == '\'') { text.Append('\''); i += 2; continue; }
                        i++;
                        break;
                    }
                    text.Append(s[i++]);
                }
                Add(Kind.Text, s.Substring(start, i - start), text.ToString());
            }
            else
            {
                // A double-quoted column name such as "C0", valid in SQLite, ends in the
                // unexpected-character error here.
                string two = i + 1 < s.Length ? s.Substring(i, 2) : null;
                if (two == "!=" || two == "<>" || two == "<=" || two == ">=" || two == "==") { Add(Kind.Symbol, two, null); i += 2; }
                else if ("=<>(),-".IndexOf(c) >= 0) { Add(Kind.Symbol, c.ToString(), null); i++; }
                else throw Error("unexpected character '" + c + "' at " + i);
            }
        }
        Add(Kind.End, "end of filter", null);
    }

    void Add(Kind kind, string text, object value) { tokens.Add(new Token { Kind = kind, Text = text, Value = value }); }
    Token Peek { get { return tokens[pos]; } }
    bool Keyword(string word) { if (Peek.Kind == Kind.Name && string.Equals(Peek.Text, word, StringComparison.OrdinalIgnoreCase)) { pos++; return true; } return false; }
    bool Symbol(string symbol) { if (Peek.Kind == Kind.Symbol && Peek.Text == symbol) { pos++; return true; } return false; }
    void Expect(string symbol) { if (!Symbol(symbol)) throw Error("'" + symbol + "' expected before '" + Peek.Text + "'"); }

    Func<Hashtable, bool?> ParseOr()
    {
        var left = ParseAnd();
        while (Keyword("OR"))
        {
            var a = left;
            var b = ParseAnd();
            left = row => { bool? x = a(row), y = b(row); return x == true || y == true ? true : x == null || y == null ? (bool?)null : false; };
        }
        return left;
    }

    Func<Hashtable, bool?> ParseAnd()
    {
        var left = ParseNot();
        while (Keyword("AND"))
        {
            var a = left;
            var b = ParseNot();
            left = row => { bool? x = a(row), y = b(row); return x == false || y == false ? false : x == null || y == null ? (bool?)null : true; };
        }
        return left;
    }

    Func<Hashtable, bool?> ParseNot()
    {
        if (Keyword("NOT"))
        {
            var inner = ParseNot();
            return row => !inner(row);
        }
        return ParsePredicate();
    }

    Func<Hashtable, bool?> ParsePredicate()
    {
        if (Symbol("("))
        {
            var inner = ParseOr();
            Expect(")");
            return inner;
        }
        var left = ParseOperand();
        bool negate = Keyword("NOT");
        if (Keyword("IN"))
        {
            Expect("(");
            var items = new List<Func<Hashtable, object>> { ParseOperand() };
            while (Symbol(",")) items.Add(ParseOperand());
            Expect(")");
            return row =>
            {
                var value = left(row);
                bool? found = false;
                foreach (var item in items)
                {
                    int? c = Compare(value, item(row));
                    if (c == 0) { found = true; break; }
                    if (c == null) found = null;
                }
                return negate ? !found : found;
            };
        }
        if (negate) throw Error("IN expected after NOT");
        var op = Peek;
        if (op.Kind != Kind.Symbol || !new[] { "=", "==", "!=", "<>", "<", ">", "<=", ">=" }.Contains(op.Text)) throw Error("comparison expected before '" + op.Text + "'");
        pos++;
        var right = ParseOperand();
        return row =>
        {
            int? c = Compare(left(row), right(row));
            if (c == null) return null;
            switch (op.Text)
            {
                case "=": case "==": return c == 0;
                case "!=": case "<>": return c != 0;
                case "<": return c < 0;
                case ">": return c > 0;
                case "<=": return c <= 0;
                default: return c >= 0;
            }
        };
    }

    Func<Hashtable, object> ParseOperand()
    {
        var token = Peek;
        pos++;
        switch (token.Kind)
        {
            case Kind.Number:
            case Kind.Text:
                return row => token.Value;
            case Kind.Name:
                return row => Column(row, token.Text);
            case Kind.Symbol:
                // A minus is taken only directly before a number literal; SQLite also allows it
                // before a column or a parenthesized expression, which throws here.
                if (token.Text == "-" && Peek.Kind == Kind.Number)
                {
                    double negative = -(double)Peek.Value;
                    pos++;
                    return row => negative;
                }
                break;
        }
        throw Error("value or column expected before '" + token.Text + "'");
    }

    static object Column(Hashtable row, string name)
    {
        object value = row[name];
        if (value == null)
        {
            var key = row.Keys.OfType<string>().FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
            if (key != null) value = row[key];
        }
        if (value == null || value is string) return value;
        if (value is bool) return (bool)value ? 1.0 : 0.0;
        if (value is IConvertible) return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        return value.ToString();
    }

    /// <summary>Orders two values (numbers before text, as SQLite does); null when either is NULL.</summary>
    internal static int? Compare(object a, object b)
    {
        if (a == null || b == null) return null;
        a = Number(a);
        b = Number(b);
        if (a is double && b is double) return ((double)a).CompareTo((double)b);
        if (a is double) return -1;
        if (b is double) return 1;
        return Math.Sign(string.CompareOrdinal(a.ToString(), b.ToString()));
    }

    static object Number(object value)
    {
        double number;
        if (value is string && double.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) return number;
        if (value is bool) return (bool)value ? 1.0 : 0.0;
        if (value is IConvertible && !(value is string) && !(value is char)) return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        return value;
    }
}

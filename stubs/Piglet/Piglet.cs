// Stand-in for the Piglet parser library (not served by NuGet): the grammar API CombiParser uses, run by an Earley parser.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Piglet.Lexer;
using Piglet.Lexer.Configuration;
using Piglet.Parser.Configuration;

namespace Piglet.Lexer
{
    public class LexerException : Exception
    {
        public LexerException(string message, string lineContents) : base(message) { LineContents = lineContents; }

        public string LineContents { get; }
    }
}

namespace Piglet.Lexer.Configuration
{
    public class LexerSettings
    {
        /// <summary>
        /// Nothing in this stub reads EscapeLiterals, and Literal always passes string parts
        /// through Regex.Escape. In Piglet, setting EscapeLiterals to false makes literal strings
        /// act as regular expressions.
        /// </summary>
        public bool EscapeLiterals { get; set; }
        public string[] Ignore { get; set; } = new string[0];
    }
}

namespace Piglet.Parser.Configuration
{
    public interface ISymbol<T> { }

    public interface ITerminal<T> : ISymbol<T> { }

    public interface INonTerminal<T> : ISymbol<T>
    {
        IProduction<T> AddProduction(params object[] parts);
    }

    public interface IProduction<T>
    {
        void SetReduceFunction(Func<T[], T> reduce);
    }

    public interface IParserConfigurator<T>
    {
        LexerSettings LexerSettings { get; }
        ITerminal<T> CreateTerminal(string regex, Func<string, T> onParse);
        INonTerminal<T> CreateNonTerminal();
        Parser.IParser<T> CreateParser();
    }
}

namespace Piglet.Parser
{
    public class ParseException : Exception
    {
        public ParseException(string message) : base(message) { }
    }

    public interface IParser<T>
    {
        T Parse(string input);
    }

    public static class ParserFactory
    {
        public static IParserConfigurator<T> Configure<T>() { return new Grammar<T>(); }
    }

    // Terminals match longest first (ties: the later defined); the first non-terminal created is the start symbol.
    class Grammar<T> : IParserConfigurator<T>, IParser<T>
    {
        class Terminal : ITerminal<T>
        {
            public Regex Re;
            public Func<string, T> OnParse;
        }

        class NonTerminal : INonTerminal<T>
        {
            public Grammar<T> G;

            public IProduction<T> AddProduction(params object[] parts)
            {
                var p = new Production { Lhs = this, Rhs = parts.Select(o => o as ISymbol<T> ?? G.Literal((string)o)).ToArray() };
                G._prods.Add(p);
                return p;
            }
        }

        class Production : IProduction<T>
        {
            public NonTerminal Lhs;
            public ISymbol<T>[] Rhs;
            public Func<T[], T> Reduce = s => default(T);

            public void SetReduceFunction(Func<T[], T> reduce) { Reduce = reduce; }
        }

        readonly List<Terminal> _terms = new List<Terminal>();
        readonly List<NonTerminal> _nonTerms = new List<NonTerminal>();
        readonly List<Production> _prods = new List<Production>();
        readonly Dictionary<string, Terminal> _literals = new Dictionary<string, Terminal>();

        public LexerSettings LexerSettings { get; } = new LexerSettings();

        public ITerminal<T> CreateTerminal(string regex, Func<string, T> onParse)
        {
            var t = new Terminal { Re = new Regex("^(?:" + regex + ")$"), OnParse = onParse };
            _terms.Add(t);
            return t;
        }

        Terminal Literal(string s)
        {
            if (!_literals.TryGetValue(s, out Terminal t))
                _literals[s] = t = (Terminal)CreateTerminal(Regex.Escape(s), x => default(T));
            return t;
        }

        public INonTerminal<T> CreateNonTerminal()
        {
            var n = new NonTerminal { G = this };
            _nonTerms.Add(n);
            return n;
        }

        /// <summary>
        /// No tables are built and no grammar check is made here. Piglet builds an LALR(1) parser
        /// and throws on shift/reduce or reduce/reduce conflicts. This Earley parser accepts
        /// ambiguous grammars and, in build, reduces by the first complete item it meets in the
        /// chart.
        /// </summary>
        public IParser<T> CreateParser() { return this; }

        static int Longest(IList<Regex> res, string s, int pos, out int which)
        {
            which = -1;
            for (int len = s.Length - pos; len > 0; --len)
                for (int i = res.Count - 1; i >= 0; --i)
                    if (res[i].IsMatch(s.Substring(pos, len))) { which = i; return len; }
            return 0;
        }

        List<Tuple<Terminal, string>> Lex(string input)
        {
            var tokens = new List<Tuple<Terminal, string>>();
            var ignore = LexerSettings.Ignore.Select(r => new Regex("^(?:" + r + ")$")).ToList();
            var terms = _terms.Select(t => t.Re).ToList();
            for (int pos = 0; pos < input.Length;)
            {
                int len = Longest(ignore, input, pos, out _);
                if (len > 0) { pos += len; continue; }
                len = Longest(terms, input, pos, out int which);
                if (len == 0)
                    throw new LexerException("Unexpected character '" + input[pos] + "' at position " + pos + ".", input);
                tokens.Add(Tuple.Create(_terms[which], input.Substring(pos, len)));
                pos += len;
            }
            return tokens;
        }

        public T Parse(string input)
        {
            var tokens = Lex(input);
            int n = tokens.Count;
            var nullable = new HashSet<NonTerminal>();
            for (bool changed = true; changed;)
            {
                changed = false;
                foreach (var p in _prods)
                    if (p.Rhs.All(s => s is NonTerminal nt && nullable.Contains(nt)))
                        changed = nullable.Add(p.Lhs) || changed;
            }

            // chart[k] holds the items (production, dot, origin) that end before token k
            var chart = new List<(int p, int dot, int org)>[n + 1];
            var seen = new HashSet<(int k, int p, int dot, int org)>();
            void add(int k, int p, int dot, int org) { if (seen.Add((k, p, dot, org))) chart[k].Add((p, dot, org)); }
            bool complete(int k, int p, int dot) => dot == _prods[p].Rhs.Length;
            for (int k = 0; k <= n; ++k)
                chart[k] = new List<(int, int, int)>();
            for (int p = 0; p < _prods.Count; ++p)
                if (_prods[p].Lhs == _nonTerms[0]) add(0, p, 0, 0);
            for (int k = 0; k <= n; ++k)
                for (int x = 0; x < chart[k].Count; ++x)
                {
                    var (p, dot, org) = chart[k][x];
                    ISymbol<T>[] rhs = _prods[p].Rhs;
                    if (complete(k, p, dot))
                    {
                        foreach (var (q, d, o) in chart[org].ToList())
                            if (d < _prods[q].Rhs.Length && _prods[q].Rhs[d] == _prods[p].Lhs) add(k, q, d + 1, o);
                    }
                    else if (rhs[dot] is NonTerminal nt)
                    {
                        for (int q = 0; q < _prods.Count; ++q)
                            if (_prods[q].Lhs == nt) add(k, q, 0, k);
                        if (nullable.Contains(nt)) add(k, p, dot + 1, org);
                    }
                    else if (k < n && tokens[k].Item1 == rhs[dot])
                        add(k + 1, p, dot + 1, org);
                }

            bool derives(NonTerminal a, int i, int j) => chart[j].Any(c => c.org == i && _prods[c.p].Lhs == a && complete(j, c.p, c.dot));
            if (!derives(_nonTerms[0], 0, n))
            {
                int bad = Enumerable.Range(1, n).FirstOrDefault(k => chart[k].Count == 0);
                // The message names only the token after the last non-empty chart column, or the
                // end of input. It carries none of the further details of Piglet's own
                // ParseException.
                throw new ParseException(bad > 0 ? "Unexpected '" + tokens[bad - 1].Item2 + "'." : "Unexpected end of input.");
            }

            // the values of rhs[0..m) of production p spanning tokens i..end
            bool split(int p, int m, int i, int end, T[] vals)
            {
                if (m == 0) return end == i;
                if (_prods[p].Rhs[m - 1] is Terminal t)
                {
                    if (end <= i || tokens[end - 1].Item1 != t || !seen.Contains((end - 1, p, m - 1, i))) return false;
                    vals[m - 1] = t.OnParse(tokens[end - 1].Item2);
                    return split(p, m - 1, i, end - 1, vals);
                }
                var nt = (NonTerminal)_prods[p].Rhs[m - 1];
                for (int st = end; st >= i; --st)
                    if (seen.Contains((st, p, m - 1, i)) && derives(nt, st, end) && split(p, m - 1, i, st, vals))
                    {
                        vals[m - 1] = build(nt, st, end);
                        return true;
                    }
                return false;
            }

            T build(NonTerminal a, int i, int j)
            {
                foreach (var (p, dot, org) in chart[j])
                    if (org == i && _prods[p].Lhs == a && complete(j, p, dot))
                    {
                        var vals = new T[dot];
                        if (split(p, dot, i, j, vals)) return _prods[p].Reduce(vals);
                    }
                throw new ParseException("No derivation found.");
            }

            return build(_nonTerms[0], 0, n);
        }
    }
}

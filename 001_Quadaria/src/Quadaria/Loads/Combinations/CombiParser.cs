using System;
using System.Collections.Generic;
using System.Linq;
using Piglet.Lexer;
using Piglet.Parser;
using Piglet.Lexer.Configuration;
using Piglet.Parser.Configuration;
using System.Globalization;

namespace Quadaria.Loads.Combinations {
  // Load_case_combination := empty
  //    | Comb_name '=' Comb_expr
  //    | empty
  // Comb_expr := Comb_term
  //     | Comb_expr '+' Comb_term
  //     | Comb_expr '-' Comb_term
  //     | Comb_expr '|' Comb_term
  // Comb_term := Factored_load
  //    | Comb_term '&' Factored_load
  // Factored_load := Comb_name
  //    | Load_case_fact '*' Comb_name
  //    | Load_case_fact Comb_name
  //    '(' Comb_expr ')'
  // Load_case_fact := Load_case_or_comb_fact
  //    | '(' Lower_case_fact '|' Upper_case_fact ')'
  // Load_case_or_comb_fact := LoadCaseName
  //    | CombName
  //    | Fact
  // LoadCaseName := ID
  // CombName := ID

  public class CombiParser {
    readonly IParser<object> parser_;

    /// <summary>
    /// Constructor for class CombiParser.
    /// Define a Bison grammar and create a parser from it.
    /// </summary>
    public CombiParser() {
      IParserConfigurator<object> configurator = ParserFactory.Configure<object>();
      // Helper function for extracting a double value from a real-number terminal.
      double GetVal(string t) {
        return double.Parse(t, NumberStyles.Number, CultureInfo.InvariantCulture);
      }

      // Create terminals
      ITerminal<object> realConstant = 
        configurator.CreateTerminal(@"-?(\d+(\.\d+)?|\.\d+)", t => GetVal(t));
      ITerminal<object> label = 
        configurator.CreateTerminal(@"[a-zA-Z_][a-zA-Z0-9_]*?", t => t);
      ITerminal<object> singleQuotedLabel =
        configurator.CreateTerminal(@"'\d+'", t => t.Trim('\''));
      ITerminal<object> doubleQuotedLabel =
        configurator.CreateTerminal(@"""\d+""", t => t.Trim('"'));

      // Create non-terminals
      INonTerminal<object> load_case_combination = configurator.CreateNonTerminal();
      INonTerminal<object> combi_expr = configurator.CreateNonTerminal();
      INonTerminal<object> combi_term = configurator.CreateNonTerminal();
      INonTerminal<object> factored_load = configurator.CreateNonTerminal();
      INonTerminal<object> factored_combi = configurator.CreateNonTerminal();
      INonTerminal<object> name = configurator.CreateNonTerminal();
      INonTerminal<object> factor = configurator.CreateNonTerminal();

      // Load_case_combination := empty 
      //                          | Comb_name '=' Comb_expr
      //                          | empty
      load_case_combination.AddProduction()
        .SetReduceFunction(s => null);
      // Returning a tuple marks a definition line, while the empty production returns null, which
      // Parse skips.
      load_case_combination.AddProduction(name, "=", combi_expr)
        .SetReduceFunction(s => new Tuple<string, CombinationExpression>((string) s[0], (CombinationExpression) s[2]));
      // Comb_expr := Comb_term
      //              | Comb_expr '+' Comb_term
      //              | Comb_expr '-' Comb_term
      //              | Comb_expr '|' Comb_term
      combi_expr.AddProduction(combi_expr, "|", combi_term)
        .SetReduceFunction(s => ((CombinationExpression) s[0]).Or((CombinationExpression) s[2]));
      combi_expr.AddProduction(combi_term)
        .SetReduceFunction(s => s[0]);
      combi_term.AddProduction(combi_term, "+", factored_load)
        .SetReduceFunction(s =>
          ((CombinationExpression) s[0]).And(
            (CombinationExpression) s[2]));
      // Subtraction is a conjunction with the negated right operand, so both factors of a pair
      // flip sign.
      combi_term.AddProduction(combi_term, "-", factored_load)
        .SetReduceFunction(s =>
          ((CombinationExpression) s[0]).And(((CombinationExpression) s[2]).Neg()));
      combi_term.AddProduction(factored_load)
        .SetReduceFunction(s => s[0]);
      // Comb_term := Factored_load
      //              | Comb_term '&' Factored_load
      factored_load.AddProduction(factored_load, "&", factored_combi)
        .SetReduceFunction(s => ((CombinationExpression) s[0]).AndLF((CombinationExpression) s[2]));
      factored_load.AddProduction(factored_combi)
        .SetReduceFunction(s => s[0]);
      // Factored_load := Comb_name
      //                  | Load_case_fact '*' Comb_name
      //                  | Load_case_fact Comb_name
      //                  | '(' Comb_expr ')'
      factored_combi.AddProduction(name)
        .SetReduceFunction(s => new FactoredCombi((string)s[0]));
      factored_combi.AddProduction(factor, "*", name)
        .SetReduceFunction(s => new FactoredCombi((string) s[2], (LCSuperPositionFactor) s[0]));
      // The '*' is optional, so "1.5G" and "1.5*G" parse to the same factor.
      factored_combi.AddProduction(factor, name)
        .SetReduceFunction(s => new FactoredCombi((string) s[1], (LCSuperPositionFactor) s[0]));
      factored_combi.AddProduction("(", combi_expr, ")")
        .SetReduceFunction(s => s[1]);
      //    Load_case_fact := Load_case_or_comb_fact
      //    | '(' Lower_case_fact '|' Upper_case_fact ')'
      //    Load_case_or_comb_fact := Fact
      factor.AddProduction(realConstant)
        .SetReduceFunction(s => new LCSuperPositionFactor((double) s[0]));
      factor.AddProduction("(", realConstant, ")")
        .SetReduceFunction(s => new LCSuperPositionFactor((double) s[1]));
      // The first constant becomes Upper and the second Lower, even though the grammar comment
      // above names the lower factor first.
      factor.AddProduction("(", realConstant, "|", realConstant, ")")
        .SetReduceFunction(s => new LCSuperPositionFactor((double) s[1], (double) s[3]));
      //    LoadCaseName := ID | "Quoted_by_'\d+'" | 'Quoted_by_"\d+"'
      name.AddProduction(label)
        .SetReduceFunction(s => s[0]);
      name.AddProduction(singleQuotedLabel)
        .SetReduceFunction(s => s[0]);
      name.AddProduction(doubleQuotedLabel)
        .SetReduceFunction(s => s[0]);
      
      // Allow escaped/ quoted literals
      configurator.LexerSettings.EscapeLiterals = true;
      // Igore whitespaces & comments
      configurator.LexerSettings.Ignore = new[] { "\\s+", "#.*"};

      parser_ = configurator.CreateParser();
    }

    /// <summary>
    /// The full results combination name is name.statistic where statistic is one of {min, max, or all}.
    /// The front part of the statistic is the name of this result combination.
    /// </summary>
    public static string ResultCombinationName(string res_combi_name) {
      // Split always returns at least one element, so a name without '.' comes back whole.
      string[] nms = res_combi_name.Split('.');
      if (nms.Length == 0)
        throw new Exception(res_combi_name + 
                            " is not a valid result-combination name. There is"+
                            " no '.'extension for specifying the property to minimize or maximize.");
      return nms[0];
    }

    /// <summary>
    /// Parse a text stream.
    /// </summary>
    public List<CombinationSentence> Parse(IEnumerable<string> lines) {
      List<CombinationSentence> sentences = new List<CombinationSentence>();
      // The counter starts at 0, so reported line numbers are zero-based. Blank and comment-only
      // lines still advance it.
      int lineNumber = 0;
      foreach (string line in lines) {
        try {
          // Each line is parsed on its own, so a definition cannot span lines.
          var r=(Tuple<string, CombinationExpression>) parser_.Parse(line);
          if (r != null)
            sentences.Add(new CombinationSentence(lineNumber, r.Item1, r.Item2));
        }
        catch (Piglet.Lexer.LexerException le) {
          // Every parse failure is rethrown as a plain Exception that carries the line number.
          throw new Exception("Error in line " + lineNumber + ":" + le.LineContents 
                              + "\n" + le.Message);
        }
        catch (Piglet.Parser.ParseException pe) {
          throw new Exception("Error in line " + lineNumber + ": " + pe.Message);
        }
        catch (Exception e) {
          throw new Exception("Error in line " + lineNumber + ":" + e.Message);
        }
        ++lineNumber;
      }
      return sentences;
    }
  }
}

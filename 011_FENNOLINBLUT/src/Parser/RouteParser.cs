/*
 * Converts in two directions between token expressions and a route string of the form "if A=1 AND
 * B=2". The first constructor joins expressions with their operators into that string. The second
 * constructor splits such a string at AND/OR and produces RouteRule entries, each pairing a value
 * from the given collection with a regex pattern built from the expression's right-hand side and
 * the operator that follows the expression. RouteRule is an immutable holder for those three
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.Specialized;


namespace FENNOLIN.BL.UT.Parser
{
    public class RouteParser
    {
        private readonly string _RouteByString;
        private readonly List<string> _Operators;
        private readonly List<string> _RouteTokenExprs;
        /// <summary>
        /// Only set by ParseRouteByString, so it stays null for a parser built from expressions and
        /// operators.
        /// </summary>
        private List<RouteRule> _RouteRules;

        public string RouteByString { get { return _RouteByString; } }

        public List<RouteRule> RouteRules { get { return _RouteRules; } }

        public RouteParser(List<string> routeTokenExprs, List<string> operators)
        {
            _RouteTokenExprs = routeTokenExprs;
            _Operators = operators;
            _RouteByString = BuildRouteByString();
        }

        public RouteParser(string routeByStr, NameValueCollection tokenValues)
        {
            _RouteByString = routeByStr;
            ParseRouteByString(tokenValues);
        }

        private string BuildRouteByString()
        {
            StringBuilder routeByStr = new StringBuilder();

            for (int i = 0; i < _RouteTokenExprs.Count; i++)
            {
                routeByStr.Append(_RouteTokenExprs[i].Trim());
                // Operators are indexed alongside expressions, so the list needs at least as many
                // entries. An empty operator adds nothing, as in ["A=1","B=2"] with ["AND",""],
                // which gives "A=1 AND B=2".
                if (!string.IsNullOrEmpty(_Operators[i].Trim()))
                    routeByStr.Append(" " + _Operators[i].Trim() + " ");
            }

            // The "if " prefix is added only when something was built, so empty input yields an
            // empty string.
            if (!string.IsNullOrEmpty(routeByStr.ToString().Trim())) routeByStr.Insert(0, "if ");

            return routeByStr.ToString();
        }

        private void ParseRouteByString(NameValueCollection tokenValues)
        {
            _RouteRules = new List<RouteRule>();

            string exprStr = _RouteByString.Trim();
            // Only uppercase, space-padded AND/OR split. "if A=1 AND B=2" gives "if A=1" and
            // "B=2", and the first part keeps its "if " prefix.
            string[] tokenExprs = exprStr.Split(new string[] { " AND ", " OR " }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string expr in tokenExprs)
            {
                for (int i = 0; i < tokenValues.Count;i++ )
                {
                    // A key matches by substring anywhere in the expression. The break at the end
                    // of this block means the first matching key in collection order wins.
                    if (expr.Trim().Contains(tokenValues.GetKey(i).Trim()))
                    {
                        string tokenValue = tokenValues.Get(i).Trim();

                        // Takes the text after the first "=". Without "=", IndexOf returns -1 and
                        // the whole expression is kept.
                        string tokenStr = expr.Substring(expr.IndexOf("=") + 1).Trim();

                        if (!expr.Contains("="))// for numeric
                        {
                            if (expr.Contains(">")) tokenStr = expr.Substring(expr.IndexOf(">") - 1).Trim();
                            else if (expr.Contains("<")) tokenStr = expr.Substring(expr.IndexOf("<") - 1).Trim();
                        }

                        //replace special char
                        if (tokenStr.Contains("\\")) tokenStr = tokenStr.Insert(tokenStr.IndexOf("\\"), "\\").Replace(@"\\\", @"\\").Trim();
                        // Each step escapes every occurrence, and the second Replace collapses
                        // the doubling when that character was already escaped.
                        if (tokenStr.Contains("+")) tokenStr = tokenStr.Replace("+", @"\+").Replace(@"\\+", @"\+").Trim();
                        if (tokenStr.Contains("[")) tokenStr = tokenStr.Replace("[", @"\[").Replace(@"\\[", @"\[").Trim();
                        if (tokenStr.Contains("(")) tokenStr = tokenStr.Replace("(", @"\(").Replace(@"\\(", @"\(").Trim();
                        if (tokenStr.Contains(")")) tokenStr = tokenStr.Replace(")", @"\)").Replace(@"\\)", @"\)").Trim();
                        if (tokenStr.Contains("^")) tokenStr = tokenStr.Replace("^", @"\^").Replace(@"\\^", @"\^").Trim();
                        if (tokenStr.Contains("$")) tokenStr = tokenStr.Replace("$", @"\$").Replace(@"\\$", @"\$").Trim();
                        if (tokenStr.Contains(".")) tokenStr = tokenStr.Replace(".", @"\.").Replace(@"\\.", @"\.").Trim();
                        if (tokenStr.Contains("|")) tokenStr = tokenStr.Replace("|", @"\|").Replace(@"\\|", @"\|").Trim();
                        if (tokenStr.Contains("?")) tokenStr = tokenStr.Replace("?", @"\?").Replace(@"\\?", @"\?").Trim();

                        //for wildcard
                        if (tokenStr.Contains("*"))
                        {
                            // A lone "*" becomes "^*". Otherwise, leading and trailing stars
                            // decide the anchors, and inner stars become \w*. For example, "*ab*"
                            // gives "\w*ab\w*", "*ab" gives "\w*ab$", "ab*" gives "^ab\w*" and
                            // "a*b" gives "^a\w*b$".
                            if (tokenStr.Equals("*")) tokenStr = "^*";
                            else
                            {
                                if (tokenStr.StartsWith("*") && tokenStr.EndsWith("*"))
                                {
                                    tokenStr = string.Format(@"\w*{0}\w*", tokenStr.TrimStart(new char[] { '*' }).TrimEnd(new char[] { '*' }).Replace("*", @"\w*").Trim());
                                }
                                else if (tokenStr.StartsWith("*"))
                                {
                                    tokenStr = string.Format(@"\w*{0}$", tokenStr.TrimStart(new char[] { '*' }).Replace("*", @"\w*").Trim());
                                }
                                else if (tokenStr.EndsWith("*"))
                                {
                                    tokenStr = string.Format(@"^{0}\w*", tokenStr.TrimEnd(new char[] { '*' }).Replace("*", @"\w*").Trim());
                                }
                                else
                                {
                                    tokenStr = string.Format(@"^{0}$", tokenStr.Replace("*", @"\w*").Trim());
                                }
                            }
                        }
                        else
                        {
                            // With no wildcard the pattern matches the whole value exactly. After
                            // escaping, "a.b" becomes "^a\.b$".
                            tokenStr = string.Format(@"^{0}$", tokenStr);
                        }
                        //operator
                        string routeOpr = string.Empty;
                        // The operator is found by searching the full string for this expression
                        // followed by " AND" or " OR". In "if A=1 AND B=2", "if A=1" gets AND, and
                        // the last expression gets an empty operator.
                        if (exprStr.Contains(string.Format("{0} AND", expr)))
                        {
                            routeOpr = "AND";
                        }
                        else if (exprStr.Contains(string.Format("{0} OR", expr)))
                        {
                            routeOpr = "OR";
                        }

                        if (tokenValue.Contains("|"))
                        {
                            // Each pipe-separated value becomes its own rule with the same
                            // pattern, joined by OR. Only the last value carries the expression's
                            // operator, so "X|Y" under AND gives X with OR and Y with AND.
                            String[] tempArray = tokenValue.Split(new Char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                            foreach (string tempValue in tempArray)
                            {
                                string tempOpr = "OR";
                                // The comparison is by text, so an earlier copy of the last value,
                                // as in "Y|X|Y", also receives routeOpr.
                                if (tempValue.Trim() == tempArray[tempArray.Length - 1].Trim())
                                    tempOpr = routeOpr;

                                _RouteRules.Add(new RouteRule(tempValue.Trim(), tokenStr, tempOpr));
                            }


                        }
                        else
                        {
                            _RouteRules.Add(new RouteRule(tokenValue, tokenStr, routeOpr));
                        }

                        // Stops at the first matching key, so each expression yields rules for at
                        // most one key. An expression with no matching key yields no rule.
                        break;
                    }                        
                }
            }
        }
    }

    /// <summary>
    /// Holds one value, the regex pattern to test against, and the operator linking it to the next
    /// rule. All three are fixed at construction.
    /// </summary>
    public class RouteRule
    {
        private readonly string _TokenValue;
        private readonly string _TokenPattern;
        private readonly string _TokenOperator;

        public string TokenValue { get { return _TokenValue; } }

        public string TokenPattern { get { return _TokenPattern; } }

        public string TokenOperator { get { return _TokenOperator; } }

        public RouteRule(string tokenValue, string tokenPattern, string tokenOperator)
        {
            _TokenValue = tokenValue;
            _TokenPattern = tokenPattern;
            _TokenOperator = tokenOperator;
        }
    }
}

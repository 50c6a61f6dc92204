/*
 * Turns the two chosen conditions and the operator into two strings: RouteByString, a token
 * expression such as "$$USER.USERID$$ = 42", and RouteByStringExpr, a readable form such as "[User
 * ID] = 'bob'". Handle builds each condition the same way. It adds the second condition and the
 * operator only when a second token was chosen. It calls FormatCondString to get the bracketed
 * label for each token. The handler takes no dependencies and keeps no state between calls.
 */
namespace FENNOLIN.SL.Admin.GlobalSettings
{
    using System;
    using System.Threading.Tasks;

    using FENNOLIN.BP.IF.Retr;
    using FENNOLIN.DL.XML;
    using FENNOLIN.Entity.Fax;
    using FENNOLIN.SL.Context;
    using FENNOLIN.SL.Extension;

    using MediatR;

    /// <summary>
    /// OutboundRoutingCondition
    /// </summary>
    public class OutboundRoutingCondition
    {
        #region Command

        #region Model

        /// <summary>
        /// OutboundRoutingCondition.ResponseModel
        /// </summary>
        public class ResponseModel : IRequest
        {
            /// <summary>
            /// Gets or sets RouteByStringExpr
            /// </summary>
            public string RouteByStringExpr { get; set; }

            /// <summary>
            /// Gets or sets RouteByString
            /// </summary>
            public string RouteByString { get; set; }
        }
        /// <summary>
        /// OutboundRoutingCondition.Model
        /// </summary>
        public class Model : IRequest<ResponseModel>
        {
            /// <summary>
            /// Gets or sets DdlCondition1Text
            /// </summary>
            public string DdlCondition1Text { get; set; }

            /// <summary>
            /// Gets or sets DdlCondition1Value
            /// </summary>
            public string DdlCondition1Value { get; set; }

            /// <summary>
            /// Gets or sets Condition1Text
            /// </summary>
            public string Condition1Text { get; set; }

            /// <summary>
            /// Gets or sets Condition1Value
            /// </summary>
            public string Condition1Value { get; set; }

            /// <summary>
            /// Gets or sets DdlCondition2Text
            /// </summary>
            public string DdlCondition2Text { get; set; }

            /// <summary>
            /// Gets or sets DdlCondition2Value
            /// </summary>
            public string DdlCondition2Value { get; set; }

            /// <summary>
            /// Gets or sets Condition2Text
            /// </summary>
            public string Condition2Text { get; set; }

            /// <summary>
            /// Gets or sets Condition2Value
            /// </summary>
            public string Condition2Value { get; set; }

            /// <summary>
            /// Gets or sets Operator
            /// </summary>
            public string Operator { get; set; }
        }

        #endregion Model

        #endregion Command
        #region Data

        #region Query handler

        /// <summary>
        /// OutboundRouting.Condition.QueryHandler
        /// </summary>
        public sealed class QueryHandler : IRequestHandler<Model, ResponseModel>
        {
            #region Constructor

            /// <summary>
            /// Initializes a new instance of the <see cref="QueryHandler"/> class.
            /// </summary>
            public QueryHandler()
            {
            }

            #endregion Constructor

            #region Methods

            /// <summary>
            /// Handle
            /// </summary>
            /// <param name="model">Sending data</param>
            /// <param name="cancellationToken">Cancellation Token</param>
            /// <returns>Condition strings</returns>
            public async Task<ResponseModel> Handle(
        Model model, System.Threading.CancellationToken cancellationToken)
            {
                string condString = "";
                string condStringExpr = "";

                // condDdl and condDdl2 receive the dropdown display text in every branch and are
                // read only as non-blank checks when the second condition is joined.
                string condDdl;
                string condDdl2;
                string condString2;

                string returnCondString;
                string returnCondStringExpr;

                // DdlCondition1Value and DdlCondition2Value must not be null, because Equals and
                // StartsWith are called on them directly.
                string condDdlText = model.DdlCondition1Text;
                string condDdlValue = model.DdlCondition1Value;
                string condValue = model.Condition1Value;
                string condText = model.Condition1Text;

                // first condition
                if (condDdlValue.Equals("$$USER.DOMAIN_ID$$"))
                {
                    condDdl = condDdlText;
                    // For the two user tokens the value is joined with " = ", so
                    // "$$USER.DOMAIN_ID$$" and "7" give "$$USER.DOMAIN_ID$$ = 7". Here condText
                    // stays the supplied Condition1Text for the readable form.
                    condString = condDdlValue + " = " + condValue;
                }
                else if (condDdlValue.Equals("$$USER.USERID$$"))
                {
                    condDdl = condDdlText;
                    condString = condDdlValue + " = " + condValue;
                }
                else
                {
                    condDdl = condDdlText;
                    // Outside the two user tokens, the readable form quotes the raw value instead
                    // of Condition1Text.
                    condText = condValue;
                    // Page-count tokens already end in their comparison, so no "= " is inserted:
                    // "$$MESSAGE.XSACT_PAGE_COUNT$$ >" and "5" give "$$MESSAGE.XSACT_PAGE_COUNT$$
                    // > 5", while "$$MESSAGE.XSACT.XMIT.ROUTE_DIGITS$$" and "555" give
                    // "$$MESSAGE.XSACT.XMIT.ROUTE_DIGITS$$ = 555".
                    condString = string.Format("{0} {1}{2}",
                        condDdlValue,
                        condDdlValue.StartsWith("$$MESSAGE.XSACT_PAGE_COUNT$$") ? string.Empty : "= ",
                        condValue);
                }

                // second condition
                string condDdl2Text = model.DdlCondition2Text;
                string condDdl2Value = model.DdlCondition2Value;
                string condValue2 = model.Condition2Value;
                string condText2 = model.Condition2Text;

                // "0" marks that no second condition was chosen. It is cleared so the join check
                // and FormatCondString both treat it as empty. With an empty token the else branch
                // still builds condString2 as " = " plus the value, but that string is never
                // appended.
                if (condDdl2Value.Equals("0"))
                {
                    condDdl2Value = "";
                }

                if (condDdl2Value.Equals("$$USER.DOMAIN_ID$$"))
                {
                    condDdl2 = condDdl2Text;
                    condString2 = condDdl2Value + " = " + condValue2;
                }
                else if (condDdl2Value.Equals("$$USER.USERID$$"))
                {
                    condDdl2 = condDdl2Text;
                    condString2 = condDdl2Value + " = " + condValue2;
                }
                else
                {
                    condDdl2 = condDdl2Text;
                    // As with the first condition, the readable form of the second uses
                    // Condition2Value outside the user tokens.
                    condText2 = condValue2;
                    condString2 = string.Format("{0} {1}{2}",
                        condDdl2Value,
                        condDdl2Value.StartsWith("$$MESSAGE.XSACT_PAGE_COUNT$$") ? string.Empty : "= ",
                        condValue2);
                }

                string oper = model.Operator;

                // condDdl2 is the display text of the second choice; the operator and second
                // condition are added only when it has text and a second token was chosen.
                if (!string.IsNullOrWhiteSpace(condDdl2) && !string.IsNullOrWhiteSpace(condDdl2Value))
                {
                    // With operator "AND" the result reads like "$$USER.USERID$$ = 42 AND
                    // $$MESSAGE.XSACT_PAGE_COUNT$$ > 5".
                    condString += string.Format(" {0} ", oper);
                    condString += condString2;
                }

                returnCondString = condString;

                // A prefix is empty for any token FormatCondString does not list, so an unlisted
                // first token leaves only the quoted text, such as "'555'".
                returnCondStringExpr = this.FormatCondString(condDdlValue, condDdlText);
                var returnCondStringExpr2 = this.FormatCondString(condDdl2Value, condDdl2Text);

                // The readable form adds the operator only when the second token has a known
                // prefix and both display texts are non-blank. This check differs from the one
                // above, so a second token missing from FormatCondString still appears in
                // RouteByString but not here.
                if (!string.IsNullOrWhiteSpace(returnCondStringExpr2) &&
                    !string.IsNullOrWhiteSpace(condDdl) &&
                    !string.IsNullOrWhiteSpace(condDdl2))
                {
                    // For example, "[User ID] = " with "bob", "AND", "[Page Count] > " and "5"
                    // gives "[User ID] = 'bob' AND [Page Count] > '5'".
                    condStringExpr = string.Format("{0}'{1}' {2} {3}'{4}'",
                        returnCondStringExpr,
                        condText,
                        oper,
                        returnCondStringExpr2,
                        condText2);
                }
                else
                {
                    condStringExpr = string.Format("{0}'{1}'",
                        returnCondStringExpr,
                        condText);
                }

                ResponseModel record = new ResponseModel
                {
                    RouteByStringExpr = condStringExpr,
                    RouteByString = returnCondString
                };
                return record;
            }

            /// <summary>
            /// Format condition string
            /// </summary>
            /// <param name="condVal">Condition Value</param>
            /// <param name="condText">Condition Text</param>
            /// <returns>Condition String</returns>
            private string FormatCondString(string condVal, string condText)
            {
                // Returns the bracketed label and comparison that come before the quoted text, or
                // an empty string when the token is null or not listed, since the switch has no
                // default.
                string tmpStr = "";

                switch (condVal)
                {
                    // These three tokens take their label from the dropdown text, so "User ID"
                    // gives "[User ID] = ".
                    case "$$USER.DOMAIN_ID$$":
                    case "$$MESSAGE.XSACT.XMIT.ROUTE_DIGITS$$":
                    case "$$USER.USERID$$":
                        tmpStr = string.Format("[{0}] = ", condText);
                        break;
                    // Page-count values carry their own operator, so each variant must match
                    // exactly, including the single space before the sign.
                    case "$$MESSAGE.XSACT_PAGE_COUNT$$ =":
                        tmpStr = "[Page Count] = ";
                        break;
                    case "$$MESSAGE.XSACT_PAGE_COUNT$$ >":
                        tmpStr = "[Page Count] > ";
                        break;
                    case "$$MESSAGE.XSACT_PAGE_COUNT$$ <":
                        tmpStr = "[Page Count] < ";
                        break;
                }

                return tmpStr;
            }
            #endregion Methods
        }

        #endregion Query handler

        #endregion Data
    }
}

/*
 * Validates a split request before the handler runs. The request needs more than one page and
 * non-empty split text. Every comma-separated entry of that text must parse as a number or a
 * number-number range, each range must be ascending, and each must lie between 1 and Pages. The
 * split errors are reported under the property name splitInput.
 */
using WelsaRix.Web.Localization.User.MessageResx;
using FluentValidation;
using System.Threading.Tasks;

namespace FENNOLIN.SL.User.Messages.Split
{
    public class SplitRequestModelValidator : AbstractValidator<SplitRequestModel>
    {
        public SplitRequestModelValidator()
        {
            RuleFor(_ => _.Pages)
                .GreaterThan(1)
                    .WithLocalizedMessage(
                typeof(MessageResource),
                "SplitLessInputMsg")
                    .OverridePropertyName("splitInput");

            RuleFor(_ => _.Split)
                .NotEmpty()
                .NotNull().OverridePropertyName("splitInput");

            // Format check only: each entry must parse, and null or empty text fails because its
            // single empty entry cannot be parsed.
            RuleFor(_ => _.Split)
                .MustAsync(
                async (x, cancellation) =>
                {
                    return await MustBeValidInput(x);
                })
                .WithLocalizedMessage(
                typeof(MessageResource),
                "SplitValidInputMsg")
                    .OverridePropertyName("splitInput");

            // Rejects descending ranges such as 5-2; single pages pass because end equals start.
            RuleFor(_ => _.Split)
                .MustAsync(
                async (x, cancellation) =>
                {
                    return await MustBeOrdered(x);
                })
                .WithLocalizedMessage(
                typeof(MessageResource),
                "SplitAscInputMsg")
                    .OverridePropertyName("splitInput");

            // The lambda receives the whole model, which selects the MustBeValidInput overload
            // that checks bounds against Pages.
            RuleFor(_ => _.Split)
                .MustAsync(
                async (model, x, cancellation) =>
                {
                    return await MustBeValidInput(model);
                })
                .WithLocalizedMessage(
                typeof(MessageResource),
                "SplitGreaterInputMsg")
                    .OverridePropertyName("splitInput");

            // NotNull cannot fail on a long; NotEmpty rejects the default 0.
            RuleFor(_ => _.MessageId).NotNull().NotEmpty();
        }

        /// <summary>
        /// Fails on the first entry starting below 1 or ending past Pages. For example, "1-3,5"
        /// with Pages 4 fails on 5 and "0-2" fails on its start. An unparsable entry also fails
        /// here, so the format error is reported by this rule too.
        /// </summary>
        private async Task<bool> MustBeValidInput(SplitRequestModel model)
        {
            foreach (var split in (model.Split ?? string.Empty).TrimEnd(new[] { ',', ' ' }).Split(','))
            {
                var rangeSplit = split.Split('-');

                try
                {
                    var start = int.Parse(rangeSplit[0]);
                    var end = rangeSplit.Length > 1 ? int.Parse(rangeSplit[1]) : start;

                    if (start < 1)
                    {
                        return false;
                    }

                    if (end > model.Pages)
                    {
                        return false;
                    }
                }
                catch
                {
                    // Parsing failures, including an empty entry or a missing number after the
                    // dash as in "3-", count as invalid instead of throwing.
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Only compares each entry's own bounds; the entries may come in any order, so "4-5,1-2"
        /// passes.
        /// </summary>
        private async Task<bool> MustBeOrdered(string split)
        {
            foreach (var s in (split ?? string.Empty).TrimEnd(new[] { ',', ' ' }).Split(','))
            {
                var rangeSplit = s.Split('-');

                try
                {
                    var start = int.Parse(rangeSplit[0]);
                    var end = rangeSplit.Length > 1 ? int.Parse(rangeSplit[1]) : start;

                    if (start > end)
                    {
                        return false;
                    }
                }
                catch
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks that the text before and after the first dash parses; a third part, as in
        /// "1-2-3", is not examined.
        /// </summary>
        private async Task<bool> MustBeValidInput(string split)
        {
            foreach (var s in (split ?? string.Empty).TrimEnd(new[] { ',', ' ' }).Split(','))
            {
                var rangeSplit = s.Split('-');

                try
                {
                    var start = int.Parse(rangeSplit[0]);

                    if (rangeSplit.Length > 1)
                    {
                        var end = int.Parse(rangeSplit[1]);
                    }
                }
                catch
                {
                    return false;
                }
            }

            return true;
        }
    }
}

using ImageMagick;
using System;
using System.Globalization;
using BitMiracle.LibTiff.Classic;

namespace FENNOLIN.DocumentFactory
{
    /// <summary>
    /// Pure pixel logic for the TIFF-skip blank page remover. No image-library
    /// types appear here, so the algorithm can be tested with byte arrays alone.
    /// </summary>
    public static class BilevelPixelCounter
    {
        /// <summary>
        /// Blank when black pixels / total pixels is BELOW this.
        /// </summary>
        public const double BlankBlackFraction = 0.0000347;

        /// <summary>
        /// Built once per type load and then only read, so concurrent callers share it.
        /// </summary>
        private static readonly byte[] BitsSetPerByte = BuildPopCountTable();

        /// <summary>
        /// Builds the 256-entry popcount table used by <see cref="CountBlackInScanline"/>.
        /// </summary>
        /// <returns>Table where index i holds the number of set bits in i.</returns>
        private static byte[] BuildPopCountTable()
        {
            var table = new byte[256];
            for (int i = 0; i < 256; i++)
            {
                int bits = 0;
                // Shifts right until no bits remain, adding the low bit each step; i < 256 bounds
                // the loop to eight passes.
                for (int v = i; v != 0; v >>= 1)
                {
                    bits += v & 1;
                }

                // The cast cannot overflow because a byte has at most 8 set bits.
                table[i] = (byte)bits;
            }

            return table;
        }

        /// <summary>
        /// In PhotometricInterpretation 0 (WhiteIsZero) a set bit is ink, i.e.
        /// black. In 1 (BlackIsZero) it is background.
        /// </summary>
        /// <param name="photometricIsMinIsWhite">True when the photometric tag is WhiteIsZero.</param>
        /// <returns>True when a set bit counts as black ink.</returns>
        public static bool SetBitIsBlack(bool photometricIsMinIsWhite)
        {
            // The mapping is the identity because the flag already means WhiteIsZero, where a set
            // bit is ink; under BlackIsZero the set bits are background and the caller counts the
            // clear ones.
            return photometricIsMinIsWhite;
        }

        /// <summary>
        /// Counts the black pixels in one packed scanline. Bits are most-
        /// significant-first within each byte, and when the width is not a
        /// multiple of eight the final byte carries padding in the free
        /// low-order positions. Those tail bits are masked out, otherwise widths
        /// that are not a multiple of 8 over-count.
        /// </summary>
        /// <param name="scanline">Packed 1-bpp row, most significant bit first.</param>
        /// <param name="offset">Start of the row within the buffer.</param>
        /// <param name="width">Pixel count of the row.</param>
        /// <param name="setBitIsBlack">True when a set bit must count as black ink.</param>
        /// <returns>Number of black pixels in the row.</returns>
        public static int CountBlackInScanline(byte[] scanline, int offset, int width, bool setBitIsBlack)
        {
            if (scanline == null)
            {
                throw new ArgumentNullException("scanline");
            }

            if (width < 0)
            {
                throw new ArgumentOutOfRangeException("width");
            }

            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException("offset");
            }

            // Example: width 1700 gives whole 212 and tail 4, so the row occupies 213 bytes and
            // only the top four bits of the last byte are pixels.
            int whole = width / 8;
            int tail = width - whole * 8;

            // The bounds check covers the partial tail byte too, so the masked read after the loop
            // never runs past the buffer.
            if (offset + whole + (tail > 0 ? 1 : 0) > scanline.Length)
            {
                throw new ArgumentException(
                    "Scanline buffer is shorter than the declared width.",
                    "scanline");
            }

            int set = 0;
            int end = offset + whole;
            for (int i = offset; i < end; i++)
            {
                set += BitsSetPerByte[scanline[i]];
            }

            if (tail > 0)
            {
                // 0xFF shifted left by the padding count keeps the high-order
                // pixel bits and clears the low-order padding bits.
                int mask = (0xFF << (8 - tail)) & 0xFF;
                set += BitsSetPerByte[scanline[end] & mask];
            }

            // When a clear bit is ink, black is the pixel count minus set bits; the tail mask
            // keeps padding out of set, so the subtraction cannot include padding pixels.
            return setBitIsBlack ? set : width - set;
        }

        /// <summary>
        /// Counts black pixels across a whole packed 1-bpp bitmap. <paramref name="stride"/> is the byte distance between
        /// consecutive row starts and may be larger than the minimum that <paramref name="width"/> needs.
        /// </summary>
        /// <param name="buffer">Packed 1-bpp bitmap.</param>
        /// <param name="offset">Start of the first row within the buffer.</param>
        /// <param name="stride">Byte distance between consecutive row starts.</param>
        /// <param name="width">Pixel count per row.</param>
        /// <param name="height">Row count.</param>
        /// <param name="setBitIsBlack">True when a set bit must count as black ink.</param>
        /// <param name="stopAfter">Return as soon as the running total exceeds this value.</param>
        /// <returns>Black pixel count, or the running total at the row where <paramref name="stopAfter"/> was exceeded.</returns>
        public static long CountBlackPixels(
            byte[] buffer,
            int offset,
            int stride,
            int width,
            int height,
            bool setBitIsBlack,
            long stopAfter)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }

            // Width 0 makes the minimum 0, so any non-negative stride passes; height 0 skips the
            // loop and returns 0.
            if (stride < (width + 7) / 8)
            {
                throw new ArgumentException(
                    "Stride is smaller than a packed row of the declared width.",
                    "stride");
            }

            long black = 0;
            for (int y = 0; y < height; y++)
            {
                // Each row start is offset + y * stride in int arithmetic; the per-row call
                // validates that row's bytes against the buffer.
                black += CountBlackInScanline(buffer, offset + y * stride, width, setBitIsBlack);
                // The check runs once per row, so the returned total can overshoot stopAfter by up
                // to one row's count.
                if (black > stopAfter)
                {
                    return black;
                }
            }

            return black;
        }

        /// <summary>
        /// Smallest black pixel count that counts as ink. At or above this value a page is not blank.
        /// At least 1 is returned, so a page with zero dimensions cannot yield a zero threshold.
        /// </summary>
        /// <param name="pageWidth">Page width in pixels.</param>
        /// <param name="pageHeight">Page height in pixels.</param>
        /// <param name="blackFraction">Black share below which a page counts as blank.</param>
        /// <returns>Minimum black pixel count that marks a page as non-blank.</returns>
        public static long BlackPixelThreshold(long pageWidth, long pageHeight, double blackFraction)
        {
            // A fraction outside 0..1 is rejected rather than clamped; NaN passes this check,
            // because every comparison with NaN is false.
            if (blackFraction < 0.0 || blackFraction > 1.0)
            {
                throw new ArgumentOutOfRangeException("blackFraction");
            }

            // Example: 1728 x 2200 pixels at 0.0000347 gives 131.9, rounded up to 132 black
            // pixels. Ceiling makes any fractional product demand the next whole pixel.
            long threshold = (long)Math.Ceiling((double)pageWidth * (double)pageHeight * blackFraction);
            // Zero or negative dimensions, or a zero fraction, give a product of 0; clamping to 1
            // keeps "count < threshold" meaningful, so only a page with no black pixel at all is
            // blank.
            return threshold < 1 ? 1 : threshold;
        }

        /// <summary>
        /// True when the bitmap holds fewer black pixels than the threshold that
        /// <see cref="BlackPixelThreshold"/> picks for its dimensions and
        /// <paramref name="blackFraction"/>. Counting stops once the threshold is exceeded.
        /// </summary>
        /// <param name="buffer">Packed 1-bpp bitmap.</param>
        /// <param name="offset">Start of the first row within the buffer.</param>
        /// <param name="stride">Byte distance between consecutive row starts.</param>
        /// <param name="width">Pixel count per row.</param>
        /// <param name="height">Row count.</param>
        /// <param name="setBitIsBlack">True when a set bit must count as black ink.</param>
        /// <param name="blackFraction">Black share below which a page counts as blank.</param>
        public static bool IsBlank(
            byte[] buffer,
            int offset,
            int stride,
            int width,
            int height,
            bool setBitIsBlack,
            double blackFraction)
        {
            long threshold = BlackPixelThreshold(width, height, blackFraction);
            // Passing the threshold as stopAfter is enough: counting stops once the total exceeds
            // it, and any value that large is already not below the threshold, so the early return
            // cannot flip the answer.
            return CountBlackPixels(buffer, offset, stride, width, height, setBitIsBlack, threshold) < threshold;
        }
    }

    /// <summary>
    /// Builds the report values written for each blank-page outcome.
    /// </summary>
    public static class BlankPageReporter
    {
        /// <summary>
        /// Maximum length of the errorInfo text.
        /// </summary>
        public const int ErrorInfoMaxLength = 255;

        /// <summary>
        /// Names an outcome.
        /// </summary>
        /// <param name="outcome">What the blank-page run did to the document.</param>
        /// <param name="originalPageCount">Page count before removal.</param>
        /// <param name="resultPageCount">Page count after removal.</param>
        /// <param name="jobID">Job identifier named on the log line; empty or null is spelled out rather than shown blank.</param>
        /// <param name="route">Which entry pathway answered.</param>
        /// <returns>
        /// The values isWarning, the log text and errorInfo. errorInfo is null for the cover-page route and
        /// truncated to <see cref="ErrorInfoMaxLength"/> otherwise.
        /// </returns>
        public static (bool IsWarning, string LogText, string ErrorInfoText) Describe(
            BlankPageOutcome outcome,
            int originalPageCount,
            int resultPageCount,
            string jobID,
            BlankPageRoute route)
        {
            string context = Context(jobID, route);

            bool isWarning;
            string logText;
            string errorInfoText;

            switch (outcome)
            {
                case BlankPageOutcome.PagesRemoved:
                    isWarning = false;
                    // Removed count is original minus result; the remover is relied on to report
                    // consistent counts, since nothing here checks that result <= original.
                    logText = string.Format(
                        CultureInfo.InvariantCulture,
                        "{0}: removed {1} blank page(s) of {2}; {3} retained.",
                        context,
                        originalPageCount - resultPageCount,
                        originalPageCount,
                        resultPageCount);
                    errorInfoText = null;
                    break;

                case BlankPageOutcome.NothingRemoved:
                    isWarning = false;
                    logText = string.Format(
                        CultureInfo.InvariantCulture,
                        "{0}: no blank page found in {1} page(s).",
                        context,
                        originalPageCount);
                    errorInfoText = null;
                    break;

                // Warning because the pass wanted to empty the document and one page was kept
                // anyway.
                case BlankPageOutcome.AllBlankRetainedFirst:
                    isWarning = true;
                    logText = string.Format(
                        CultureInfo.InvariantCulture,
                        "{0}: all {1} page(s) tested blank; retained the first page so the document is not empty.",
                        context,
                        originalPageCount);
                    errorInfoText = errorInfo(
                        "Blank-page removal: every page tested blank, so the first page was retained and the document is not empty.",
                        route);
                    break;

                case BlankPageOutcome.SkippedTiled:
                    isWarning = true;
                    logText = string.Format(
                        CultureInfo.InvariantCulture,
                        "{0}: SKIPPED, the document uses a tiled layout this path does not support; all {1} page(s) retained.",
                        context,
                        originalPageCount);
                    errorInfoText = errorInfo(
                        "Blank-page removal was skipped: the document uses a tiled layout this path does not support. No page was removed.",
                        route);
                    break;

                case BlankPageOutcome.SkippedUnsupportedCompression:
                    isWarning = true;
                    logText = string.Format(
                        CultureInfo.InvariantCulture,
                        "{0}: SKIPPED, not a supported 1bpp fax page — compression outside CCITT G3/G4, or more than one bit per pixel; all {1} page(s) retained.",
                        context,
                        originalPageCount);
                    errorInfoText = errorInfo(
                        "Blank-page removal was skipped: the document is not a supported 1bpp fax page. Either the compression is outside CCITT G3/G4, or a page carries more than one bit per pixel. No page was removed.",
                        route);
                    break;

                // A new outcome added without a case fails here instead of being reported with
                // empty values; inside BlankPageStep.Run that throw is caught and reported as a
                // failure.
                default:
                    throw new ArgumentOutOfRangeException(
                        "outcome",
                        outcome,
                        "BlankPageReporter.Describe has no case for this outcome. Add one; do not let an outcome reach a consumer undescribed.");
            }

            return (isWarning, logText, errorInfoText);
        }

        /// <summary>
        /// Names a run that failed outright because the removal threw.
        /// </summary>
        /// <param name="ex">The exception that forced the fail-closed branch; only its type is named.</param>
        /// <param name="jobID">Job identifier named on the log line; empty or null is spelled out rather than shown blank.</param>
        /// <param name="route">Which entry pathway answered.</param>
        /// <returns>The values shaped exactly like <see cref="Describe" />: isWarning, the log text and errorInfo.</returns>
        public static (bool IsWarning, string LogText, string ErrorInfoText) DescribeFailure(
            Exception ex,
            string jobID,
            BlankPageRoute route)
        {
            if (ex == null)
            {
                throw new ArgumentNullException("ex");
            }

            string context = Context(jobID, route);

            // Only the exception type name goes into the text; the message is never included.
            string logText = string.Format(
                CultureInfo.InvariantCulture,
                "{0}: FAILED, {1}. The page count falls back to the pre-removal value and the document is unchanged. The exception message is withheld by policy — diagnose from the type.",
                context,
                ex.GetType().Name);

            string errorInfoText = errorInfo(
                string.Format(
                    CultureInfo.InvariantCulture,
                    "Blank-page removal failed ({0}). The document was left unchanged and the page count falls back to the pre-removal value.",
                    ex.GetType().Name),
                route);

            // A failure is always a warning, whatever the route.
            return (true, logText, errorInfoText);
        }

        /// <summary>
        /// Returns the errorInfo text capped to <see cref="ErrorInfoMaxLength"/>, or null on the cover-page route.
        /// </summary>
        /// <param name="errorInfo">The errorInfo text.</param>
        /// <param name="route">Which entry pathway answered.</param>
        private static string errorInfo(string errorInfo, BlankPageRoute route)
        {
            // On the cover-page route no errorInfo is written for any outcome, even a warning or a
            // failure.
            if (route == BlankPageRoute.CoverPage)
            {
                return null;
            }

            // Truncation is plain Substring, so a capped text can end mid-word.
            return Truncate(errorInfo, ErrorInfoMaxLength);
        }

        private static string Context(string jobID, BlankPageRoute route)
        {
            return string.Format(
                CultureInfo.InvariantCulture,
                "[blank-page] job {0} route {1}",
                string.IsNullOrEmpty(jobID) ? "(none)" : jobID,
                route);
        }

        private static string Truncate(string text, int max)
        {
            if (text == null)
            {
                return null;
            }

            return text.Length <= max ? text : text.Substring(0, max);
        }
    }

    /// <summary>
    /// What one removal call achieved: the page counts and the outcome.
    /// </summary>
    public sealed class BlankPageResult
    {
        /// <summary>
        /// Page count before removal.
        /// </summary>
        public int OriginalPageCount { get; set; }

        /// <summary>
        /// Surviving page count.
        /// </summary>
        public int PageCount { get; set; }

        /// <summary>
        /// What the run did to the document.
        /// </summary>
        public BlankPageOutcome Outcome { get; set; }

        /// <summary>
        /// Creates an empty result.
        /// </summary>
        public BlankPageResult()
        {
        }
    }

    /// <summary>
    /// Blank-page removal via the TIFF-skip path.
    /// </summary>
    public sealed class TiffSkipRemover : IBlankPageRemover
    {
        /// <summary>
        /// Removes blank pages via the TIFF-skip path (<see cref="FENNOLIN.DocumentFactory.TiffSkip.AnalyzeAndRemoveBlankPages" />).
        /// </summary>
        /// <param name="input">Path to the TIFF document to process.</param>
        /// <param name="output">Path the processed document is written to.</param>
        /// <returns>Outcome and page counts from the underlying removal call.</returns>
        public BlankPageResult Remove(string input, string output)
        {
            return FENNOLIN.DocumentFactory.TiffSkip.AnalyzeAndRemoveBlankPages(input, output);
        }
    }

    /// <summary>
    /// The values written back after a removal runs.
    /// </summary>
    public sealed class BlankPageStepResult
    {
        /// <summary>
        /// Surviving page count, success or fail-closed.
        /// </summary>
        public int PageCount { get; set; }

        /// <summary>
        /// True when the run is to be reported as a warning.
        /// </summary>
        public bool IsWarning { get; set; }

        /// <summary>
        /// Log text describing the run.
        /// </summary>
        public string LogText { get; set; }

        /// <summary>
        /// Value for errorInfo, capped at 255 characters; null where none is written.
        /// </summary>
        public string ErrorInfoText { get; set; }

        /// <summary>
        /// Creates an empty result.
        /// </summary>
        public BlankPageStepResult()
        {
        }
    }

    /// <summary>
    /// Runs an injected remover and describes the result.
    /// </summary>
    public static class BlankPageStep
    {
        /// <summary>
        /// Runs one blank-page pass and describes it.
        /// </summary>
        /// <param name="remover">Removal implementation to run.</param>
        /// <param name="path">Document path to remove in place.</param>
        /// <param name="jobID">Job identifier carried into the log line.</param>
        /// <param name="route">Which entry pathway answered.</param>
        /// <param name="preRemovalPageCount">Pre-removal count the fail-closed path falls back to.</param>
        /// <returns>The count the caller should carry on with, and the values to report.</returns>
        public static BlankPageStepResult Run(
            IBlankPageRemover remover,
            string path,
            string jobID,
            BlankPageRoute route,
            int preRemovalPageCount)
        {
            if (remover == null)
            {
                throw new ArgumentNullException("remover");
            }

            try
            {
                // The same path is passed as input and output, so the remover rewrites the
                // document in place.
                BlankPageResult outcome = remover.Remove(path, path);
                if (outcome == null)
                {
                    // A null result is treated as a failure rather than a normal report.
                    throw new InvalidOperationException(
                        "IBlankPageRemover.Remove returned null. The contract is a result on every non-exception path; a null here would otherwise be reported as a successful removal of an unknown number of pages.");
                }

                // Describe is inside the try, so its throw for an unknown outcome also drops to
                // the fail-closed branch.
                var description = BlankPageReporter.Describe(
                    outcome.Outcome, outcome.OriginalPageCount, outcome.PageCount, jobID, route);

                return new BlankPageStepResult
                {
                    PageCount = outcome.PageCount,
                    IsWarning = description.IsWarning,
                    LogText = description.LogText,
                    ErrorInfoText = description.ErrorInfoText,
                };
            }
            catch (Exception ex)
            {
                var failure = BlankPageReporter.DescribeFailure(ex, jobID, route);

                return new BlankPageStepResult
                {
                    // On failure the count falls back to the pre-removal value.
                    PageCount = preRemovalPageCount,
                    IsWarning = failure.IsWarning,
                    LogText = failure.LogText,
                    ErrorInfoText = failure.ErrorInfoText,
                };
            }
        }
    }
}

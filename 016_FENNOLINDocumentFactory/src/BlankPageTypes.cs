/*
 * Declares option enums for TIFF encoding, bit depth, paper size and output resolution, enums for
 * a blank-page pass's outcome and route, and the IBlankPageRemover contract.
 */
using FENNOLIN.DocumentFactory;


namespace FENNOLIN.DocumentFactory
{
    public enum TIFEncodingModes {
        Auto = 0,
        None = 1,
        CCITT3 = 2,
        CCITT4 = 3,
        RLE = 4,
        LZW = 5
    }

    /// <summary>
    /// Each member's value equals its bit depth, so casting to int gives bits per pixel: TrueColor
    /// gives 24.
    /// </summary>
    public enum TIFBitsPerPixels {
        BlackWhite = 1,
        RGB16 = 4,
        RGB256 = 8,
        TrueColor = 24
    }
    /// <summary>
    /// Numbering starts at 1 and skips 3, so these values are not a dense index.
    /// </summary>
    public enum PageTypes {
        Letter = 1,
        LetterSmall = 2,
        Ledger = 4,
        Legal = 5,
        Statement = 6,
        Executive = 7,
        A3    = 8,
        A4 = 9,
        A4Small = 10,
        A5    = 11,
        B4    = 12,
        B5 = 13
    }

    public enum OutputResolutions {
        Default = 0,
        Normal = 1,
        Fine = 2,
        Coarse = 3,
        Dpi200 = 4,
        Dpi300 = 5,
        Dpi600 = 6
    }

    public enum BlankPageOutcome {
        PagesRemoved = 0,
        NothingRemoved = 1,
        AllBlankRetainedFirst = 2,
        SkippedTiled = 3,
        SkippedUnsupportedCompression = 4
    }

    public enum BlankPageRoute {
        UploadDocument = 0,
        RecipientDocument = 1,
        CoverPage = 2
    }

    public interface IBlankPageRemover
    {
        BlankPageResult Remove(string input, string output);
    }
}

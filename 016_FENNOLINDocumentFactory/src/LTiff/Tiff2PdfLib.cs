/*
 * Declares flag enums for tiff2pdf-style conversion: output compression, sample rewrites, colour
 * space and transcode mode. Each enum is marked as flags, so members can be OR-ed into one value.
 */
using System;
using BitMiracle.LibTiff.Classic;
using FENNOLIN.DocumentFactory.LTiff;

namespace FENNOLIN.DocumentFactory.LTiff
{
    [System.Flags]
    internal enum t2p_compress_t
    {
        /// <summary>
        /// Zero is the empty set, so a value with no flag set reads as NONE.
        /// </summary>
        T2P_COMPRESS_NONE = 0x00,
        T2P_COMPRESS_G4 = 0x01,
        T2P_COMPRESS_JPEG = 0x02,
        T2P_COMPRESS_ZIP = 0x04,
    }
    [System.Flags]
    internal enum t2p_sample_t
    {
        T2P_SAMPLE_NOTHING = 0x00,
        T2P_SAMPLE_ABGR_TO_RGB = 0x0001,
        T2P_SAMPLE_RGBA_TO_RGB = 0x0002,
        T2P_SAMPLE_RGBAA_TO_RGB = 0x0004,
        T2P_SAMPLE_YCBCR_TO_RGB = 0x0008,
        T2P_SAMPLE_YCBCR_TO_LAB = 0x0010,
        T2P_SAMPLE_REALIZE_PALETTE = 0x0020,
        T2P_SAMPLE_SIGNED_TO_UNSIGNED = 0x0040,
        T2P_SAMPLE_LAB_SIGNED_TO_UNSIGNED = 0x0040,
        T2P_SAMPLE_PLANAR_SEPARATE_TO_CONTIG = 0x0100,
    }
    [System.Flags]
    internal enum t2p_cs_t
    {
        T2P_CS_UNKNOWN = 0x00,
        T2P_CS_BILEVEL = 0x01,
        T2P_CS_GRAY = 0x02,
        T2P_CS_RGB = 0x04,
        T2P_CS_CMYK = 0x08,
        T2P_CS_LAB = 0x10,
        /// <summary>
        /// 0x1000 lies above every other colour-space bit, so it can be combined with a base space
        /// such as GRAY without overlap.
        /// </summary>
        T2P_CS_PALETTE = 0x1000,
        T2P_CS_CALGRAY = 0x20,
        T2P_CS_CALRGB = 0x40,
        T2P_CS_ICCBASED = 0x80,
    }

    [System.Flags]
    internal enum t2p_transcode_t
    {
        T2P_TRANSCODE_UNKNOWN = 0x00,
        /// <summary>
        /// RAW and ENCODE are distinct bits, so both can be tested in one value.
        /// </summary>
        T2P_TRANSCODE_RAW = 0x01,
        T2P_TRANSCODE_ENCODE = 0x02
    }
}

/*
 * Reads a TIFF through LibTiff.Net and turns each bilevel page compressed as CCITT G4 or 1-D G3
 * into a CcittFrame. The frame holds the raw, still-encoded strips plus the decode parameters that
 * CcittPdfEmitter reads. Probe(byte[]) wraps the bytes in a read-only MemoryStream, and
 * Probe(Stream) rewinds, opens and restores the caller's position. ReadAllDirectories visits every
 * directory, and ProbeCurrentDirectory rejects anything it cannot map to /CCITTFaxDecode. Rejected
 * directories stay in the list as null, with a reason passed to onSkip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BitMiracle.LibTiff.Classic;
using Photo = BitMiracle.LibTiff.Classic.Photometric;
namespace FENNOLIN.DocumentFactory.Ccitt
{
    /// <summary>
    /// Data keeps the on-disk encoding; Rows is how many image rows this strip covers, clamped for
    /// the final strip.
    /// </summary>
    internal sealed class CcittStrip
    {
        public byte[] Data;
        public int Rows;
    }
    /// <summary>
    /// K is -1 for G4 and 0 for 1-D G3; Strips, in file order, cover exactly Height rows.
    /// </summary>
    internal sealed class CcittFrame
    {
        public int Width;
        public int Height;
        public double XResolution;
        public double YResolution;
        public int K;
        public bool BlackIs1;
        public bool EncodedByteAlign;
        public readonly List<CcittStrip> Strips = new List<CcittStrip>();
    }
    internal static class CcittTiffProbe
    {
        /// <summary>
        /// Bit masks within the T4Options (GROUP3OPTIONS) field.
        /// </summary>
        private const int GROUP3OPT_2DENCODING = 0x1;
        private const int GROUP3OPT_UNCOMPRESSED = 0x2;
        private const int GROUP3OPT_FILLBITS = 0x4;
        /// <summary>
        /// Only the fill-bits bit is accepted: options 0x4 pass, while 0x6 leaves unvalidated bits
        /// 0x2 and is rejected.
        /// </summary>
        private const int GROUP3OPT_VALIDATED = (4);

        /// <summary>Probes every IFD. The returned list is index-aligned with the file's
        /// directories; a null entry is an IFD the native path cannot take, and the reason
        /// for each is reported through <paramref name="onSkip"/>.</summary>
        public static IList<CcittFrame> Probe(byte[] tiffBytes, Action<int, string> onSkip)
        {
            // Null or empty input returns null, unlike a list whose entries are null.
            if (tiffBytes == null || tiffBytes.Length == 0) return null;
            using (MemoryStream ms = new MemoryStream(tiffBytes, false))
                return Probe(ms, onSkip);
        }

        public static IList<CcittFrame> Probe(Stream tiffStream, Action<int, string> onSkip)
        {
            // The probe repositions the stream, so a non-seekable stream gets null.
            if (tiffStream == null || !tiffStream.CanSeek) return null;
            long restore = tiffStream.Position;
            try
            {
                // Reading starts at offset 0 whatever the caller's position; the finally block
                // puts that position back even when LibTiff throws.
                tiffStream.Position = 0;
                // SeekableTiffStream forwards LibTiff's reads and seeks to tiffStream, which is
                // passed as client data.
                using (Tiff tif = Tiff.ClientOpen("gartevio-ccitt-probe", "r", tiffStream, new SeekableTiffStream()))
                {
                    // A null handle means LibTiff could not open the data as a TIFF.
                    if (tif == null) return null;
                    return ReadAllDirectories(tif, onSkip);
                }
            }
            finally
            {
                tiffStream.Position = restore;
            }
        }

        /// <summary>
        /// One entry per directory, so entry i always describes directory i, including when
        /// SetDirectory fails.
        /// </summary>
        private static IList<CcittFrame> ReadAllDirectories(Tiff tif, Action<int, string> onSkip)
        {
            List<CcittFrame> frames = new List<CcittFrame>();
            short count = tif.NumberOfDirectories();
            for (short dir = 0; dir < count; dir++)
            {
                if (!tif.SetDirectory(dir))
                {
                    frames.Add(null);
                    Skip(onSkip, dir, "SetDirectory failed");
                    continue;
                }

                string reason;
                CcittFrame frame = ProbeCurrentDirectory(tif, out reason);
                frames.Add(frame);
                if (frame == null) Skip(onSkip, dir, reason);
            }
            return frames;
        }
        /// <summary>
        /// onSkip is optional; without it reasons are dropped.
        /// </summary>
        private static void Skip(Action<int, string> onSkip, int index, string reason)
        {
            if (onSkip != null) onSkip(index, reason);
        }
        /// <summary>Returns null and sets <paramref name="reason"/> for anything the native
        /// path cannot reproduce.</summary>
        private static CcittFrame ProbeCurrentDirectory(Tiff tif, out string reason)
        {
            reason = null;

            // Missing tags fall back to 1, so a TIFF without these tags counts as bilevel.
            int bitsPerSample = GetInt(tif, TiffTag.BITSPERSAMPLE, 1);
            int samplesPerPixel = GetInt(tif, TiffTag.SAMPLESPERPIXEL, 1);
            if (bitsPerSample != 1 || samplesPerPixel != 1)
            {
                reason = string.Format("not bilevel (BitsPerSample={0}, SamplesPerPixel={1})",
                    bitsPerSample, samplesPerPixel);
                return null;
            }

            // /CCITTFaxDecode reads bits most-significant first, so LSB2MSB strips are rejected
            // rather than bit-reversed.
            int fillOrder = GetInt(tif, TiffTag.FILLORDER, (int)FillOrder.MSB2LSB);
            if (fillOrder != (int)FillOrder.MSB2LSB)
            {
                reason = string.Format("FillOrder={0}, PDF needs MSB2LSB", fillOrder);
                return null;
            }

            // BlackIs1 is later set from this value: MINISBLACK becomes true, and MINISWHITE or a
            // missing tag becomes false.
            int photometric = GetInt(tif, TiffTag.PHOTOMETRIC, (int)Photo.MINISWHITE);
            if (photometric != (int)Photo.MINISWHITE && photometric != (int)Photo.MINISBLACK)
            {
                reason = string.Format("Photometric={0} is neither MINISWHITE nor MINISBLACK", photometric);
                return null;
            }

            // A missing Compression tag yields 0 and ends in the not-CCITT branch.
            int compression = GetInt(tif, TiffTag.COMPRESSION, 0);
            int options = GetInt(tif, TiffTag.GROUP3OPTIONS, 0);
            int k;
            bool encodedByteAlign;
            // G4 maps to K=-1; any nonzero T6Options value is rejected.
            if (compression == (int)Compression.CCITT_T6)
            {
                int t6 = GetInt(tif, TiffTag.GROUP4OPTIONS, 0);
                if (t6 != 0)
                {
                    reason = string.Format(
                        "T6Options 0x{0:X} (uncompressed-mode extension) has no /CCITTFaxDecode equivalent", t6);
                    return null;
                }
                k = -1;
                encodedByteAlign = false;
            }
            else if (compression == (int)Compression.CCITTFAX3)
            {
                // The 2-D check comes first, so options 0x5 report the 2-D reason, not the
                // unvalidated-bits one.
                if ((options & GROUP3OPT_2DENCODING) != 0)
                {
                    reason = "G3 2-D encoding (T4Options 2D bit) - K>0 mapping not yet validated";
                    return null;
                }
                int unvalidated = options & ~GROUP3OPT_VALIDATED;
                if (unvalidated != 0)
                {
                    reason = string.Format("T4Options 0x{0:X} carries unvalidated bits 0x{1:X} (uncompressed mode is 0x{2:X})",
                        options, unvalidated, GROUP3OPT_UNCOMPRESSED);
                    return null;
                }
                // K=0 is pure 1-D; fill bits map to /EncodedByteAlign.
                k = 0;
                encodedByteAlign = (options & GROUP3OPT_FILLBITS) != 0;
            }
            else
            {
                reason = string.Format("Compression={0} is not CCITT G3/G4", compression);
                return null;
            }

            int width = GetInt(tif, TiffTag.IMAGEWIDTH, 0);
            int height = GetInt(tif, TiffTag.IMAGELENGTH, 0);
            if (width <= 0 || height <= 0)
            {
                reason = string.Format("bad dimensions {0}x{1}", width, height);
                return null;
            }

            // Missing or nonpositive densities default to 204 by 196 per inch. Centimetres are
            // converted to inches: 80 per cm becomes 203.2 dpi. Any other unit is rejected.
            int unit = GetInt(tif, TiffTag.RESOLUTIONUNIT, (int)ResUnit.INCH);
            double xRes = GetDouble(tif, TiffTag.XRESOLUTION, 204.0);
            double yRes = GetDouble(tif, TiffTag.YRESOLUTION, 196.0);
            if (unit == (int)ResUnit.CENTIMETER)
            {
                xRes *= 2.54;
                yRes *= 2.54;
            }
            else if (unit != (int)ResUnit.INCH)
            {
                reason = string.Format("ResolutionUnit={0} carries no physical density", unit);
                return null;
            }
            CcittFrame frame = new CcittFrame
            {
                Width = width,
                Height = height,
                K = k,
                EncodedByteAlign = encodedByteAlign,
                BlackIs1 = (photometric == (int)Photo.MINISBLACK),
                XResolution = xRes,
                YResolution = yRes
            };

            // A missing or nonpositive RowsPerStrip makes the whole image one strip.
            int rowsPerStrip = GetInt(tif, TiffTag.ROWSPERSTRIP, height);
            if (rowsPerStrip <= 0) rowsPerStrip = height;

            int stripCount = tif.NumberOfStrips();
            int rowsLeft = height;
            // The loop stops once every row is covered, so extra strips are ignored. With height
            // 2200 and 256 rows per strip, eight strips take 2048 rows and the ninth takes 152.
            for (int strip = 0; strip < stripCount && rowsLeft > 0; strip++)
            {
                long rawSize = tif.RawStripSize(strip);
                // The size must fit an int to size the byte array and the ReadRawStrip count.
                if (rawSize <= 0 || rawSize > int.MaxValue)
                {
                    reason = string.Format("strip {0} has unusable raw size {1}", strip, rawSize);
                    return null;
                }

                // ReadRawStrip returns the strip still carrying the on-disk encoding,
                // which is what /CCITTFaxDecode wants.
                byte[] data = new byte[rawSize];
                int read = tif.ReadRawStrip(strip, data, 0, (int)rawSize);
                if (read != rawSize)
                {
                    reason = string.Format("strip {0} short read ({1} of {2})", strip, read, rawSize);
                    return null;
                }

                // The final strip is allowed to declare more rows than remain.
                int rows = Math.Min(rowsPerStrip, rowsLeft);
                rowsLeft -= rows;
                frame.Strips.Add(new CcittStrip { Data = data, Rows = rows });
            }

            // Two 256-row strips for a 600-row image cover only 512 rows and are rejected here.
            if (rowsLeft != 0 || frame.Strips.Count == 0)
            {
                reason = string.Format("strips cover {0} of {1} rows", height - rowsLeft, height);
                return null;
            }

            return frame;
        }

        /// <summary>
        /// Uses the first value the tag returns, or the fallback when the tag is absent.
        /// </summary>
        private static int GetInt(Tiff tif, TiffTag tag, int fallback)
        {
            FieldValue[] v = tif.GetField(tag);
            return (v == null || v.Length == 0) ? fallback : v[0].ToInt();
        }

        private static double GetDouble(Tiff tif, TiffTag tag, double fallback)
        {
            FieldValue[] v = tif.GetField(tag);
            if (v == null || v.Length == 0) return fallback;
            double value = v[0].ToDouble();
            // A zero or negative density is as unusable as a missing one.
            return (value > 0) ? value : fallback;
        }

        /// <summary>Read-only stream hooks for <see cref="CcittTiffProbe"/>.</summary>
        private sealed class SeekableTiffStream : TiffStream
        {
            /// <summary>
            /// Read, Seek and Size all act on the stream handed to ClientOpen as client data.
            /// </summary>
            public override int Read(object clientData, byte[] buffer, int offset, int count)
            {
                return ((Stream)clientData).Read(buffer, offset, count);
            }

            public override void Write(object clientData, byte[] buffer, int offset, int count)
            {
                // Write throws, so the probe never changes the caller's stream.
                throw new NotSupportedException("CcittTiffProbe opens TIFFs read-only.");
            }

            public override long Seek(object clientData, long offset, SeekOrigin origin)
            {
                return ((Stream)clientData).Seek(offset, origin);
            }

            public override long Size(object clientData)
            {
                return ((Stream)clientData).Length;
            }

            /// <summary>
            /// Close does nothing, so disposing the Tiff leaves the caller's stream open for Probe
            /// to restore its position.
            /// </summary>
            public override void Close(object clientData)
            {
            }
        }
    }
}

/*
 * Serves stored message or transaction images to the signed-in user through two MediatR queries.
 * One returns a page rendered as JPEG and the other returns the image's frame count. Both choose
 * the source the same way: IsXsact "1" loads the transaction image by XsactId, and any other
 * number loads the message image by MessageId. Helpers keeps a per-session dictionary of document
 * byte arrays in the HTTP session, where Add and Delete call Get first so the dictionary and key
 * exist. It also offers a width-scaled JPEG thumbnail of one frame.
 */
namespace FENNOLIN.SL.User.Messages
{
    using System;
    using System.IO;
    using System.Threading;
    using System.Threading.Tasks;
    using MediatR;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Collections.Generic;
    using System.Web;
    using static RetrieveImage.Helpers;
    using FENNOLIN.SL.Context;
    using FENNOLIN.BP.IF.Retr;
    using FENNOLIN.SL.Extension;
    using FENNOLIN.Img.Util;

    public class RetrieveImage
    {
        public RetrieveImage() { }

        /// <summary>
        /// When nothing is stored for the request, ImageStream is an empty array rather than null.
        /// </summary>
        public class ViewModel : IRequest
        {
            public byte[] ImageStream { get; set; }
        }

        public class ViewModelFrameCount : IRequest
        {
            public int Count { get; set; }
        }

        public class Query : IRequest<ViewModel>
        {
            public string MessageId { get; set; }

            public string XsactId { get; set; }

            public string PageNumber { get; set; }

            public string Width { get; set; }

            public string Format { get; set; }

            public string IsXsact { get; set; }
        }

        public class QueryFrameCount : IRequest<ViewModelFrameCount>
        {
            public string MessageId { get; set; }

            public string XsactId { get; set; }

            public string IsXsact { get; set; }
        }

        public sealed class QueryHandler : IRequestHandler<Query, ViewModel>
        {
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;

            public QueryHandler(IAuthUserContext authUserContext,
                IObjRetrieval objRetrieval)
            {
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;
            }

            public async Task<ViewModel> Handle(Query request, CancellationToken cancellationToken)
            {
                try
                {
                    ViewModel viewModel = new ViewModel();

                    // Convert.ToInt64/ToInt32 turn a null string into 0, so a missing Width
                    // selects the native-width path. int.Parse on IsXsact throws for null or
                    // non-numeric input.
                    long messageId = Convert.ToInt64(request.MessageId);
                    int currPageNum = Convert.ToInt32(request.PageNumber);
                    int width = Convert.ToInt32(request.Width);

                    string lsFormat = request.Format;
                    long loFXUserID = Convert.ToInt64(_authUserContext["FxUserID"]);
                    int isXsact = int.Parse(request.IsXsact);

                    Rectangle lrRect = new Rectangle();

                    byte[] imgStream = (isXsact == 1) ? _objRetrieval.GetXsactImage(Convert.ToInt64(request.XsactId)) : _objRetrieval.GetMsgImage(messageId);

                    if (imgStream != null)
                    {
                        // A positive Width is used as the target width; for example, "800" renders
                        // 800 pixels wide. Otherwise the image is decoded just to read its own
                        // width, so the page renders at its native width.
                        if (width > 0)
                        {
                            lrRect.Width = width;
                            viewModel.ImageStream = RetrieveImageHelper.GetImageStream(imgStream, lrRect, currPageNum);
                        }
                        else
                        {
                            // Decodes the whole byte array only to read its width and disposes it
                            // right after.
                            Image img = (Bitmap)new System.Drawing.ImageConverter().ConvertFrom(imgStream);
                            lrRect.Width = img.Width;
                            viewModel.ImageStream = RetrieveImageHelper.GetImageStream(imgStream, lrRect, currPageNum);
                            img.Dispose();
                        }
                    }
                    else
                    {
                        byte[] b = new byte[] { };
                        viewModel.ImageStream = b;
                    }
                    // All the work above is synchronous, so the result is wrapped in a completed
                    // task.
                    return await Task.FromResult(viewModel);

                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        public sealed class QueryFrameCountHandler : IRequestHandler<QueryFrameCount, ViewModelFrameCount>
        {
            private readonly IObjRetrieval _objRetrieval;

            public QueryFrameCountHandler(IObjRetrieval objRetrieval)
            {
                _objRetrieval = objRetrieval;
            }

            public async Task<ViewModelFrameCount> Handle(QueryFrameCount request, CancellationToken cancellationToken)
            {
                try
                {
                    ViewModelFrameCount viewModel = new ViewModelFrameCount();

                    long messageId = Convert.ToInt64(request.MessageId);

                    int isXsact = int.Parse(request.IsXsact);

                    int frameCount = 0;

                    byte[] imgStream = (isXsact == 1) ? _objRetrieval.GetXsactImage(Convert.ToInt64(request.XsactId)) : _objRetrieval.GetMsgImage(messageId);

                    if (imgStream != null)
                    {
                        // Stays 0 when there is no stored image.
                        frameCount = ImgConvert.GetFrameCount(imgStream);
                    }
                    viewModel.Count = frameCount;
                    return await Task.FromResult(viewModel);

                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        public static class Helpers
        {
            /// <summary>
            /// Session key under which the document dictionary is stored.
            /// </summary>
            public const string XDocBinarySession = "XDocBinarySession";

            /// <summary>
            /// Returns the bytes stored for docUid, or null. When the key is absent it adds the key
            /// with a null value, and when the session has no dictionary it creates one; either way
            /// it writes the dictionary back to the session. It needs a current HttpContext with
            /// session state.
            /// </summary>
            public static byte[] GetXDocBinarySession(string docUid)
            {
                byte[] bytes = null;

                Dictionary<string, byte[]> docList = HttpContext.Current.Session[XDocBinarySession] as Dictionary<string, byte[]>;
                if (docList == null)
                {
                    docList = new Dictionary<string, byte[]>();
                }

                if (docList.ContainsKey(docUid))
                {
                    bytes = docList[docUid];
                }
                else
                {
                    docList.Add(docUid, bytes);
                }

                HttpContext.Current.Session[XDocBinarySession] = docList;
                return bytes;
            }

            public static void AddXDocBinarySession(string docUid, byte[] fileBytes)
            {
                // Called first so the session is sure to hold a dictionary, which makes the cast
                // below non-null; the indexer then overwrites the value.
                GetXDocBinarySession(docUid);

                Dictionary<string, byte[]> docList = HttpContext.Current.Session[XDocBinarySession] as Dictionary<string, byte[]>;
                docList[docUid] = fileBytes;

                HttpContext.Current.Session[XDocBinarySession] = docList;
            }

            public static void DeleteXDocBinarySession(string docUid)
            {
                // Ensures the dictionary exists before ContainsKey; the removal is done on the
                // dictionary just read from the session.
                GetXDocBinarySession(docUid);

                Dictionary<string, byte[]> docList = HttpContext.Current.Session[XDocBinarySession] as Dictionary<string, byte[]>;
                if (docList.ContainsKey(docUid))
                {
                    docList.Remove(docUid);
                }
            }

            /// <summary>
            /// Abort callback that GetThumbnailImage requires; returning false never aborts.
            /// </summary>
            public static bool ThumbnailCallback()
            {
                return false;
            }

            /// <summary>
            /// Selects the zero-based page frame, copies it into a Bitmap, and scales it to width
            /// while keeping the aspect ratio. It returns JPEG bytes and disposes the caller's
            /// image too, so the caller must not use the image afterwards.
            /// </summary>
            public static byte[] GetThumbnailImage(Image image, int page, int width)
            {
                byte[] byteArray = null;

                image.SelectActiveFrame(FrameDimension.Page, page);

                Bitmap bmp = new Bitmap(image);

                float hresolution = 96f;
                float vresolution = 96f;

                // Both sides are multiplied by 96, which cancels out in the ratio. For a 1700×2200
                // frame and width 850, factor = 850 / 163200 and height = 211200 × factor = 1100.
                Size bitmapSize = new Size((int)(bmp.Width * hresolution), (int)(bmp.Height * vresolution));
                var peekOriginalWidth = bitmapSize.Width;
                var peekOriginalHeight = bitmapSize.Height;

                double factor = (double)width / (double)peekOriginalWidth;

                var peekingWidth = width;
                var peekingHeight = (int)(peekOriginalHeight * factor);

                Image.GetThumbnailImageAbort myCallback = new Image.GetThumbnailImageAbort(ThumbnailCallback);
                Image img = bmp.GetThumbnailImage(peekingWidth, peekingHeight, myCallback, IntPtr.Zero);

                using (MemoryStream myStream = new MemoryStream())
                {
                    img.Save(myStream, ImageFormat.Jpeg);
                    byteArray = myStream.ToArray();
                }

                image.Dispose();
                bmp.Dispose();
                img.Dispose();

                return byteArray;
            }

        }
    }
}

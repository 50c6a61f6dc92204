/*
 * Renders a page of a message image as JPEG for a caller identified only by a public MID, with no
 * signed-in user. The handler resolves the MID to a message id and loads the message details to
 * find the owning user. It builds an ObjRetrieval for that user and fetches the image, then
 * applies the same width rule as RetrieveImage. RetrieveImageHelper is the renderer both handlers
 * share.
 */
namespace FENNOLIN.SL.User.Messages
{
    using System;
    using System.IO;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Web;
    using MediatR;
    using System.Drawing;
    using System.Drawing.Imaging;
    using FENNOLIN.BP.Retr;
    using FENNOLIN.Img.Util;
    using FENNOLIN.Entity.Msg;
    using FENNOLIN.SL.Extension;
    using FENNOLIN.BL.IF.Data;

    public class RetrievePublicImage
    {
        public RetrievePublicImage() { }

        public class ViewModel : IRequest
        {
            public byte[] ImageStream { get; set; }
        }

        public class Query : IRequest<ViewModel>
        {
            public string MID { get; set; }

            /// <summary>
            /// One-based page number here, unlike the zero-based PageNumber in RetrieveImage.
            /// </summary>
            public int PageNumber { get; set; }

            public int Width { get; set; }

        }

        public sealed class QueryHandler : IRequestHandler<Query, ViewModel>
        {
            private readonly IMsgRetrieval _msgRetrieval;

            public QueryHandler(IMsgRetrieval msgRetrieval)
            {
                _msgRetrieval = msgRetrieval;
            }

            public async Task<ViewModel> Handle(Query request, CancellationToken cancellationToken)
            {
                try
                {
                    ViewModel viewModel = new ViewModel();
                    string messageIdString = _msgRetrieval.GetMessageIdByMid(request.MID);
                    // An unknown MID stops the request with an exception before any image is
                    // loaded.
                    if (string.IsNullOrEmpty(messageIdString))
                    {
                        throw new Exception("Invalid Message UID!");
                    }
                    long messageId = long.Parse(messageIdString);
                    MsgDetails msgDetails = _msgRetrieval.GetMessageInfoByID(messageId);

                    // Converts to a zero-based frame: 0 and 1 both give frame 0, and 3 gives frame
                    // 2.
                    int currPageNum = request.PageNumber == 0 ? 0 : request.PageNumber - 1;
                    int width = request.Width;

                    Rectangle lrRect = new Rectangle();

                    // Created here with the message owner's user id instead of being injected, so
                    // the image is read in that owner's context.
                    ObjRetrieval objRetrieval = new ObjRetrieval(msgDetails.UserID);

                    byte[] imgStream = objRetrieval.GetMsgImage(messageId);

                    if (imgStream != null)
                    {
                        if (width > 0)
                        {
                            lrRect.Width = width;
                            viewModel.ImageStream = RetrieveImageHelper.GetImageStream(imgStream, lrRect, currPageNum);
                        }
                        else
                        {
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
                    return await Task.FromResult(viewModel);

                }
                catch (Exception)
                {
                    throw;
                }
            }
        }
    }

    public static class RetrieveImageHelper
    {
        /// <summary>
        /// Builds a grayscale-scaled bitmap of the given frame at the given rectangle with
        /// ImgConvert and encodes it as JPEG bytes. The bitmap is disposed before the bytes are
        /// returned.
        /// </summary>
        public static byte[] GetImageStream(byte[] imgBinary, Rectangle rect, int page)
        {
            byte[] bytes = null;
            Bitmap img = ImgConvert.CreateBitmapFromFile(imgBinary, page, rect, ImgConvert.ImageScale.kScaleToGray);

            using (MemoryStream myStream = new MemoryStream())
            {
                img.Save(myStream, ImageFormat.Jpeg);
                myStream.Position = 0;
                bytes = myStream.ToArray();
            }
            img.Dispose();
            return bytes;
        }
    }

}

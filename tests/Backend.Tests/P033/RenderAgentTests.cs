using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using BitMiracle.LibTiff.Classic;
using FENNOLIN.DocumentFactory;
using FENNOLIN.Entity.Job;
using FENNOLIN.RenderAgent;
using FENNOLIN.Secure;
using PdfSharp.Pdf;
using Xunit;
using TestTiffs = Backend.Tests.P016.TestTiffs;

namespace Backend.Tests.P033
{
    /// <summary>The render agent's jobs: a document in, fax TIFF pages out.</summary>
    public class RenderAgentTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "p033-" + Guid.NewGuid().ToString("N")) + "/";
        private readonly global::RenderAgent.RenderAgent agent = new global::RenderAgent.RenderAgent();

        public RenderAgentTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { agent.Dispose(); Directory.Delete(dir, true); }

        private object Call(string method, params object[] args)
        {
            try { return typeof(global::RenderAgent.RenderAgent).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(agent, args); }
            catch (TargetInvocationException ex) { throw ex.InnerException; }
        }

        private T Field<T>(string name)
        {
            return (T)typeof(global::RenderAgent.RenderAgent).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(agent);
        }

        private static byte[] MakePdf(int pages, double width, double height)
        {
            using (PdfDocument pdf = new PdfDocument())
            {
                for (int i = 0; i < pages; i++)
                    pdf.AddPage().MediaBox = new PdfRectangle(new PdfSharp.Drawing.XRect(0, 0, width, height));
                MemoryStream ms = new MemoryStream();
                pdf.Save(ms);
                return ms.ToArray();
            }
        }

        [Fact]
        public void TextDocument_RendersFaxPages_AndDetectsLetter()
        {
            File.WriteAllLines(dir + "memo.txt", Enumerable.Range(1, 120).Select(i => "Line " + i + " of the fax memo."));

            int pages = agent.RenderDoc(string.Empty, dir + "memo.txt", dir + "memo.tif", "J1", BlankPageRoute.UploadDocument, out BlankPageStepResult blank);

            Assert.Equal(3, pages);
            Assert.Null(blank);
            var tif = TestTiffs.Read(File.ReadAllBytes(dir + "memo.tif"));
            Assert.All(tif, p => Assert.Equal((1700, 2200, (int)Compression.CCITT_T6, true), p));
            Assert.Equal(RenderPaperSize.LETTER, Field<RenderPaperSize>("paperSize"));
        }

        /// <summary>The PDF's pages are drawn blank here, so skipping blank pages keeps only the first.</summary>
        [Theory]
        [InlineData(false, 2)]
        [InlineData(true, 1)]
        public void PdfDocument_RendersA4Pages_SkippingBlankOnesWhenAsked(bool skipBlank, int expected)
        {
            File.WriteAllBytes(dir + "report.pdf", MakePdf(2, 595, 842));
            typeof(global::RenderAgent.RenderAgent).GetField("_skipBlank", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(agent, skipBlank);

            int pages = agent.RenderDoc(string.Empty, dir + "report.pdf", dir + "report.tif", "J2", BlankPageRoute.RecipientDocument, out BlankPageStepResult blank);

            Assert.Equal(expected, pages);
            Assert.Equal(skipBlank, blank != null);
            var tif = TestTiffs.Read(File.ReadAllBytes(dir + "report.tif"));
            Assert.Equal(expected, tif.Length);
            Assert.All(tif, p => Assert.Equal(1728, p.Width));
            Assert.Equal(RenderPaperSize.A4, Field<RenderPaperSize>("paperSize"));
        }

        [Fact]
        public void CoverPage_GetsPageCount_AndIsRenderedAgain()
        {
            // The recipient's cover page sits in the job's storage as <recipient ID><merge file name>.
            string cover = dir + "\\42_cover.txt";
            File.WriteAllText(cover, "To: Accounts\nPages: $$PC$$");
            var file = new RenderInputFile { InputPath = dir, MergeFileName = "_cover", MergeFileExt = ".txt", OutputPath = dir + "42_cover.tif" };

            var stream = (MemoryStream)Call("ParseCoverPage", "$$PC$$", "42", file, 5, dir + "tmp/", 0, "J3");

            Assert.Equal("To: Accounts\nPages: 5", File.ReadAllText(cover));
            Assert.Single(TestTiffs.Read(stream.ToArray()));
            Assert.Equal(stream.ToArray(), File.ReadAllBytes(dir + "42_cover.tif"));
        }

        [Fact]
        public void JobFile_IsReadFromItsEncryptedStoragePath()
        {
            var job = new RenderJob { OutputFile = "out||||||0", SID = "3", InputFiles = new System.Collections.Generic.List<FENNOLIN.Entity.Job.RenderDoc> { new FENNOLIN.Entity.Job.RenderDoc("in.pdf", 1, "", "") } };
            using (var fs = File.Create(dir + "job.xml")) new XmlSerializer(typeof(RenderJob)).Serialize(fs, job);

            RenderJob read = agent.GetJobWithRetry(InfoSecure.GARTEVIOEncrypt(dir + "job.xml||||||0", "77"), 77);

            Assert.Equal("3", read.SID);
            Assert.Equal("in.pdf", read.InputFiles.Single().Path);
        }

        /// <summary>Only a network fault that may clear is retried; anything else fails the job at once.</summary>
        [Theory]
        [InlineData(53, null, true)]
        [InlineData(1219, "Multiple connections", true)]
        [InlineData(1219, "Source=REGISTRY denied", false)]
        [InlineData(5, null, false)]
        public void JobLoad_RetriesOnlyTransientNetworkFaults(int code, string message, bool retried)
        {
            agent.GetJobRetryDelays = new[] { TimeSpan.Zero };
            var fault = new Exception("read failed", message == null ? new System.ComponentModel.Win32Exception(code) : new System.ComponentModel.Win32Exception(code, message));
            var transient = (bool)typeof(global::RenderAgent.RenderAgent).GetMethod("IsTransientNetworkFault", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { fault });

            Assert.Equal(retried, transient);
            Assert.Equal("Xml path is empty!", Assert.Throws<Exception>(() => agent.GetJobWithRetry(string.Empty, 1)).Message);
        }
    }
}

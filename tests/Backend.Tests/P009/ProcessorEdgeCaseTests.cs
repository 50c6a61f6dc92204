/*
 * Drives each gateway processor through a fresh GatewayRun per case and checks two results: how
 * many jobs were sent and which folder each input file and attachment ended in. Every case writes
 * its files into the run's inbox or temporary directory first, then passes the run's Config to the
 * processor. The shared collection keeps these cases from running in parallel with others in it.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using FileGatewayAgent.Processors;
using Xunit;

namespace Backend.Tests.P009
{
    /// <summary>Inputs with empty values, missing files, refused users or failed sends: the jobs each processor sends and the folder it files each file in.</summary>
    [Collection("GARTEVIO session")]
    public class ProcessorEdgeCaseTests
    {
        /// <summary>
        /// The first row keeps empty notes and senderCompany values and still expects one job filed
        /// in complete. The second names an attachment that was never written, so it expects no job
        /// and the control file in exception.
        /// </summary>
        [Theory]
        [InlineData("userName:alice\nrecipientAddress:5551234\nnotes:\nsenderCompany:\n", 1, "complete")]
        [InlineData("userName:alice\nrecipientAddress:5551234\nfilename:missing.pdf\n", 0, "exception")]
        public void GWControlFile_EmptyValuesAndMissingAttachments(string lines, int jobs, string folder)
        {
            using (var run = new GatewayRun("pdf"))
            {
                FXControlFile.GWControlFile(run.Write(Path.Combine(run.Config.TemporaryDirectory, "f1.ctl"), lines), run.Config);

                Assert.Equal(jobs, run.Jobs.Count);
                Assert.Equal(folder, run.FolderOf("f1.ctl"));
            }
        }

        [Fact]
        public void GWControlFile_FilesTheAttachmentWithAFailedFileAndKeepsNoCoverToItsFile()
        {
            using (var run = new GatewayRun("pdf"))
            {
                run.Write(run.Config.InboxDirectory + "\\doc.pdf", "%PDF-1.4");
                FXControlFile.GWControlFile(run.Write(Path.Combine(run.Config.TemporaryDirectory, "f2.ctl"),
                    "userName:alice\nrecipientAddress:5551234\nfilename:doc.pdf\npriority:high\n"), run.Config);
                // This send is expected to fail, and the attachment doc.pdf named by the control
                // file is expected to follow it into exception.
                Assert.Equal("exception", run.FolderOf("f2.ctl"));
                Assert.Equal("exception", run.FolderOf("doc.pdf"));

                FXControlFile.GWControlFile(run.Write(Path.Combine(run.Config.TemporaryDirectory, "f3.ctl"), "userName:alice\nrecipientAddress:5551234\nnocover:0\n"), run.Config);
                FXControlFile.GWControlFile(run.Write(Path.Combine(run.Config.TemporaryDirectory, "f4.ctl"), "userName:alice\nrecipientAddress:5551234\n"), run.Config);
                // Only f3 and f4 add jobs, in call order. nocover:0 yields UseDefaultCP true,
                // while f4 has no nocover line and yields false, so f3's setting does not carry
                // over to the next file.
                Assert.Equal(new[] { true, false }, run.Jobs.Select(j => j.UseDefaultCP));
            }
        }

        /// <summary>
        /// The rows differ only in whether the D code shares the O code's line or starts the next
        /// one, and both expect the same single job.
        /// </summary>
        [Theory]
        [InlineData("\\033[Oalice\\033]\\033[D5551234\\033]\nDear Carol,\n")]
        [InlineData("\\033[Oalice\\033]\n\\033[D5551234\\033]\nDear Carol,\n")]
        public async Task GWEmbeddedCodes_ReadsInvoiceStyleCodes(string content)
        {
            using (var run = new GatewayRun("txt"))
            {
                await FXEmbeddedCodes.GWEmbeddedCodes(run.Write(Path.Combine(run.Config.InboxDirectory, "inv.txt"), content), run.Config);

                var job = run.Jobs.Single();
                // The job carries the user id "10" rather than the name alice taken from the file.
                Assert.Equal("10", job.UserId);
                Assert.Equal(new[] { "5551234" }, job.RecpAddress);
                Assert.Equal("complete", run.FolderOf("inv.txt"));
            }
        }

        /// <summary>
        /// Without binary input, an Error send status files the input in exception. With binary
        /// input and a %!PS marker the content never contains, a Success send still gives one job
        /// filed in complete.
        /// </summary>
        [Theory]
        [InlineData(false, "Error", "exception")]
        [InlineData(true, "Success", "complete")]
        public async Task GWEmbeddedCodes_FilesByTheSendStatusAndSkipsAMissingBinaryMarker(bool binary, string status, string folder)
        {
            using (var run = new GatewayRun("txt"))
            {
                run.SendStatus = status;
                run.Config.IsInputFileBinary = binary;
                run.Config.BinaryDataStartIndex = binary ? "%!PS" : string.Empty;
                await FXEmbeddedCodes.GWEmbeddedCodes(run.Write(Path.Combine(run.Config.InboxDirectory, "em3.txt"), "^[Oalice^]^[D5551234^]\nbody\n"), run.Config);

                Assert.Single(run.Jobs);
                Assert.Equal(folder, run.FolderOf("em3.txt"));
            }
        }

        [Fact]
        public async Task GWHPDS_FilesTheScanOfAFailedTicketAndForgetsTheLastScannerName()
        {
            using (var run = new GatewayRun("pdf"))
            {
                run.Write(Path.Combine(run.Config.InboxDirectory, "SCAN.PDF"), "%PDF-1.4");
                // The ticket has no DIAL line and is expected to fail. The scan, written as
                // SCAN.PDF while the ticket names scan.pdf, is expected to be filed in exception
                // with it.
                await FXHpds.GWHPDS(run.Write(Path.Combine(run.Config.InboxDirectory, "t1.hpf"), "##USERNAME alice\n##FILENAME scan.pdf\n"), run.Config);
                Assert.Equal("exception", run.FolderOf("t1.hpf"));
                Assert.Equal("exception", run.FolderOf("SCAN.PDF"));

                run.Write(Path.Combine(run.Config.InboxDirectory, "SCAN2.PDF"), "%PDF-1.4");
                run.Write(Path.Combine(run.Config.InboxDirectory, "SCAN3.PDF"), "%PDF-1.4");
                // t2 pairs SCANNERNAME alice with USERNAME guest and sends the only job.
                await FXHpds.GWHPDS(run.Write(Path.Combine(run.Config.InboxDirectory, "t2.hpf"), "##SCANNERNAME alice\n##USERNAME guest\n##DIAL 5551234\n##FILENAME scan2.pdf\n"), run.Config);
                await FXHpds.GWHPDS(run.Write(Path.Combine(run.Config.InboxDirectory, "t3.hpf"), "##USERNAME guest\n##DIAL 5551234\n##FILENAME scan3.pdf\n"), run.Config);
                Assert.Single(run.Jobs);
                Assert.Equal("complete", run.FolderOf("t2.hpf"));
                // t3 has no SCANNERNAME, so guest alone is refused: the scanner name from t2 is
                // not reused.
                Assert.Equal("unauthorized", run.FolderOf("t3.hpf"));
            }
        }

        [Theory]
        [InlineData("bob", "Success", 0, "unauthorized")]
        [InlineData("alice", "Error", 1, "exception")]
        public async Task GWOracle_FilesAFailedLoginOrSendOutsideComplete(string user, string status, int jobs, string folder)
        {
            using (var run = new GatewayRun("pdf"))
            {
                // bob gets user id 0. The bob row expects a refused login and no job, while the
                // alice row sends one job whose Error status fails it.
                run.Users["bob"] = 0;
                run.SendStatus = status;
                run.Write(Path.Combine(run.Config.InboxDirectory, "DOC.PDF"), "%PDF-1.4");
                await FXOracle.GWOracle(run.Write(Path.Combine(run.Config.InboxDirectory, "ora.tok"),
                    "{{BEGIN}}{{USERID " + user + "}}{{FAX 5551234}}{{ATTACH doc.pdf}}{{END}}"), run.Config);

                Assert.Equal(jobs, run.Jobs.Count);
                Assert.Equal(folder, run.FolderOf("ora.tok"));
                // In both rows the token file and its attachment DOC.PDF are expected to share a
                // folder.
                Assert.Equal(folder, run.FolderOf("DOC.PDF"));
            }
        }

        [Fact]
        public async Task GWSAP_FilesTheSpoolImageWithTheJob()
        {
            using (var run = new GatewayRun("txt"))
            {
                // The spool file lives under Root, outside the inbox, and its full path goes into
                // FILELIST with the ASCII type.
                var spool = run.Write(Path.Combine(run.Root, "spool1"), "page text");
                await FXSAP.GWSAP(run.Write(Path.Combine(run.Config.InboxDirectory, "sap1.txt"),
                    "FUNCTION:FAX\nUSERINFO:alice\nADDRESS:5551234\nFILELIST:" + spool + ",ASCII\n"), run.Config);

                Assert.Single(run.Jobs);
                // The spool image is expected in complete under spool1.TXT, an extension the
                // written file lacked.
                Assert.Equal("complete", run.FolderOf("spool1.TXT"));
            }
        }
    }
}

/*
 * Sends a printer definition to a test print, and serves one printer's record with an encrypted
 * password. The test handler maps the posted string fields onto a Printer: it converts the
 * numbers, turns null margins, network fields and banner text into empty strings, and decrypts the
 * network password when the form marks it encrypted. The password query runs the
 * PrinterSettingGrid query and picks the row whose PrinterID matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.SL.Extension;
using MediatR;

namespace FENNOLIN.SL.Admin.GlobalSettings.PrinterSettingTestPrint
{
    /// <summary>
    /// The printer form as posted (PrinterSetting.Record's fields), sent to IAdminManager.TestPrinting.
    /// </summary>
    public class Model : PrinterSetting.Record, IRequest
    {
    }

    public sealed class CommandHandler : IRequestHandler<Model>
    {
        private readonly IAdminManager _adminManager;

        public CommandHandler(IAdminManager adminManager)
        {
            _adminManager = adminManager;
        }

        public async Task Handle(Model model, CancellationToken cancellationToken)
        {
            // A password flagged as encrypted is trimmed and decrypted; otherwise it is passed as
            // typed.
            _adminManager.TestPrinting(new Printer
            {
                PrinterID = model.PrinterID.ConvertToInt(),
                DomainID = model.DomainID.ConvertToLong(),
                Label = model.PrinterLabel.ConvertToString(),
                ServerName = model.ServerName.ConvertToString(),
                Name = model.PrinterName.ConvertToString(),
                PageSize = model.PageSize.ConvertToString(),
                FontName = model.FontName.ConvertToString(),
                FontSize = model.FontSize.ConvertToInt(),
                FontWeight = model.FontWeight.ConvertToInt(),
                HorizontalMargin = model.HorizontalMargin ?? "",
                VerticalMargin = model.VerticalMargin ?? "",
                NetworkDomain = model.NetDomainName ?? "",
                NetworkUserName = model.NetUserName ?? "",
                NetworkUserPwdX = model.IsEncrypted ? model.NetUserPwdX.ConvertToString().Trim().DecryptPassword() : model.NetUserPwdX.ConvertToString(),
                AllowBannerPage = model.AllowBannerPage,
                BannerPageValue = model.BannerPageValue ?? "",
            });
        }
    }
}

namespace FENNOLIN.SL.Admin.GlobalSettings.PrinterSettingPassword
{
    /// <summary>
    /// One printer of the grid, by id, its network password encrypted as the grid sends it (IsEncrypted set).
    /// </summary>
    public class Query : IRequest<PrinterSettingGrid.Record>
    {
        public string PrinterID { get; set; }
    }

    public sealed class QueryHandler : IRequestHandler<Query, PrinterSettingGrid.Record>
    {
        private readonly IGridRetrieval _gridRetrieval;

        public QueryHandler(IGridRetrieval gridRetrieval)
        {
            _gridRetrieval = gridRetrieval;
        }

        public async Task<PrinterSettingGrid.Record> Handle(Query request, CancellationToken cancellationToken)
        {
            // Builds the grid from a default query, so only the records that query returns are
            // searched. The match is exact string equality, so an id with extra spaces or leading
            // zeros finds nothing.
            var grid = await new PrinterSettingGrid.QueryHandler(_gridRetrieval).Handle(new PrinterSettingGrid.Query(), cancellationToken);
            var record = grid.Records.FirstOrDefault(r => r.PrinterID == request.PrinterID);
            // When no row matches, null is returned.
            if (record != null)
            {
                // Tells the test print handler to decrypt NetUserPwdX if this record is posted
                // back.
                record.IsEncrypted = true;
            }
            return record;
        }
    }
}

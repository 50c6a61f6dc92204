/*
 * Per-page record: source directory, page number, tile count and tile grid geometry, including
 * edge-tile sizes.
 */
using FENNOLIN.DocumentFactory.LTiff;
namespace FENNOLIN.DocumentFactory.LTiff
{
    internal class T2P_PAGE
    {
        public short page_directory;
        public int page_number;
        public int page_tilecount;
        public int page_extra;
        public int tiles_tilewidth;
        public int tiles_tilelength;
        public int tiles_tilecountx;
        public int tiles_tilecounty;
        public int tiles_edgetilewidth;
        public int tiles_edgetilelength;
        /// <summary>
        /// Has no initializer, so it stays null until assigned.
        /// </summary>
        public T2P_TILE[] tiles_tiles;
    }
}

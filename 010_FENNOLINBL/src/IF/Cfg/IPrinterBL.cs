/*
 * Declares create, update and delete of printers, which are keyed by an int ID.
 */
using FENNOLIN.Entity.Cfg;

namespace FENNOLIN.BL.IF.Cfg {
    public interface IPrinterBL {
		void Create(Printer obj);
		void Update(Printer obj);
		void Delete(int printerID);
	}
}

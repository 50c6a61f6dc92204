/*
 * Declares the write side of black lists in three parts: entries, subscriptions and publications.
 * Subscriptions offer no update call here.
 */
using FENNOLIN.Entity.Cfg;

namespace FENNOLIN.BL.IF.Cfg {
    public interface IBlackListBL {
        long CreateEntry(BlackListEntry obj);
        void UpdateEntry(BlackListEntry obj);
        void DeleteEntry(long bleID);

        long CreateBLSubs(BlackListSub obj);
        void DeleteBLSubs(long blsID);

        long CreateBLPub(BlackListPub obj);
        void UpdateBLPub(BlackListPub obj);
        void DeleteBLPub(long blpID);
    }
}

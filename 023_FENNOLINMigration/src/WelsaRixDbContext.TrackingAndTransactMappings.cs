/*
 * Configures Entity Framework Code First mappings for four messaging entities: tracking
 * configuration, tracking dictionaries, their values and message transactions. Each private method
 * takes the shared DbModelBuilder, binds one entity to a fixed table, renames the listed
 * properties to columns that mostly carry an x prefix, and returns the same builder so the calls
 * can be chained. The methods touch different entities and depend on nothing but that builder, so
 * they can run in any order. Fluent settings only take effect while the model is being built, so
 * these methods must be called on the builder before the context's model is finalised.
 */
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Identity;
using FENNOLIN.Entity.Msg;
using Microsoft.AspNet.Identity.EntityFramework;
using System;
using System.Data.Entity;

namespace FENNOLIN.Migration
{
    public partial class WelsaRixDbContext : IdentityDbContext<UserIdentity, Role, string, UserLogin, UserRole, UserClaim>
    {

        /// <summary>
        /// Maps TrackCfg without an explicit HasKey, so EF's naming convention picks the key: a
        /// property called Id or the class name plus Id, case-insensitive, which here is
        /// TrackCfgID.
        /// </summary>
        private DbModelBuilder SeedTrackCfg(DbModelBuilder modelBuilder)
        {

            try
            {
                // No schema is given, so the table lands in the context's default schema.
                modelBuilder.Entity<TrackCfg>().ToTable("fxtb_Msg_Track_Cfg");
                #region "TrackCfg"
                modelBuilder.Entity<TrackCfg>().Property(x => x.CrDate).HasColumnName("xCrDate");
                modelBuilder.Entity<TrackCfg>().Property(x => x.CustomFormat).HasColumnName("xCustomFormat");
                modelBuilder.Entity<TrackCfg>().Property(x => x.DataFormat).HasColumnName("xDataFormat");
                modelBuilder.Entity<TrackCfg>().Property(x => x.DisplayLabel).HasColumnName("xDisplayLabel");
                modelBuilder.Entity<TrackCfg>().Property(x => x.DomainID).HasColumnName("xDomainID");
                modelBuilder.Entity<TrackCfg>().Property(x => x.EditDate).HasColumnName("xEditDate");
                modelBuilder.Entity<TrackCfg>().Property(x => x.IsActive).HasColumnName("xIsActive");
                modelBuilder.Entity<TrackCfg>().Property(x => x.IsRequired).HasColumnName("xIsRequired");
                modelBuilder.Entity<TrackCfg>().Property(x => x.MaxLenSet).HasColumnName("xMaxLenSet");
                modelBuilder.Entity<TrackCfg>().Property(x => x.MinLenSet).HasColumnName("xMinLenSet");
                modelBuilder.Entity<TrackCfg>().Property(x => x.SetDictID).HasColumnName("xSetDictID");
                modelBuilder.Entity<TrackCfg>().Property(x => x.TrackCfgID).HasColumnName("xTrackCfgID");
                // Seq is one of the properties whose column differs by more than the prefix: Seq
                // becomes xTrackSeq.
                modelBuilder.Entity<TrackCfg>().Property(x => x.Seq).HasColumnName("xTrackSeq");
                modelBuilder.Entity<TrackCfg>().Property(x => x.ValueMaxLen).HasColumnName("xValueMaxLen");
                modelBuilder.Entity<TrackCfg>().Property(x => x.ValueMinLen).HasColumnName("xValueMinLen");

                return modelBuilder;
                #endregion

            }
            catch (Exception)
            {
                // A bare throw rethrows with the original stack trace, so a mapping exception
                // reaches the caller unchanged.
                throw;
            }
        }

        private DbModelBuilder SeedTrackDict(DbModelBuilder modelBuilder)
        {
            try
            {
                // HasKey is required here, because DictionaryID does not match the convention name
                // TrackDictId. Without it, EF model validation would fail for an entity with no
                // key.
                modelBuilder.Entity<TrackDict>().ToTable("fxtb_Msg_Track_Dictionaries").HasKey(x => x.DictionaryID);

                #region "TrackDict"

                modelBuilder.Entity<TrackDict>().Property(x => x.CrDate).HasColumnName("xCrDate");
                modelBuilder.Entity<TrackDict>().Property(x => x.DictionaryID).HasColumnName("xDictID");
                modelBuilder.Entity<TrackDict>().Property(x => x.Name).HasColumnName("xDictName");
                modelBuilder.Entity<TrackDict>().Property(x => x.DomainID).HasColumnName("xDomainID");
                modelBuilder.Entity<TrackDict>().Property(x => x.IsActive).HasColumnName("xIsActive");
                modelBuilder.Entity<TrackDict>().Property(x => x.UserID).HasColumnName("xUserID");
                modelBuilder.Entity<TrackDict>().Property(x => x.VisibilityID).HasColumnName("xVisibilityID");

                // Ignore collection 
                modelBuilder.Entity<TrackDict>().Ignore(x => x.TrackDictValue);
                // The TrackDictValue collection is ignored just above, so EF builds no
                // relationship from a dictionary to its values. Any link between them exists only
                // through matching DictID column values, which must be queried explicitly.
                return modelBuilder;

                #endregion

            }
            catch (Exception)
            {

                throw;
            }
        }

        private DbModelBuilder SeedTrackDictValue(DbModelBuilder modelBuilder)
        {
            try

            {

                // As with TrackDict, the key DictValueID does not follow the TrackDictValueId
                // convention, so it is declared explicitly.
                modelBuilder.Entity<TrackDictValue>().ToTable("fxtb_Msg_Track_Dict_Values").HasKey(x => x.DictValueID);
                #region "TrackDict"
                // DictID uses the same column name, xDictID, as the dictionary table's key, but no
                // foreign key constraint is configured in this mapping.
                modelBuilder.Entity<TrackDictValue>().Property(x => x.DictID).HasColumnName("xDictID");
                modelBuilder.Entity<TrackDictValue>().Property(x => x.DictValueID).HasColumnName("xDictValueID");
                modelBuilder.Entity<TrackDictValue>().Property(x => x.EntryAutoNumber).HasColumnName("xEntryAutoNumber");
                modelBuilder.Entity<TrackDictValue>().Property(x => x.EntryName).HasColumnName("xEntryName");
                modelBuilder.Entity<TrackDictValue>().Property(x => x.EntryTypeID).HasColumnName("xEntryTypeID");
                modelBuilder.Entity<TrackDictValue>().Property(x => x.EntryValue).HasColumnName("xEntryValue");
                modelBuilder.Entity<TrackDictValue>().Property(x => x.IncrementBy).HasColumnName("xIncrementBy");
                return modelBuilder;

                #endregion

            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Transact's key is found by convention through TransactID. That property is renamed below
        /// to xMsgTransactID, so the key column is xMsgTransactID rather than a name with just the
        /// prefix added.
        /// </summary>
        private DbModelBuilder SeedTransact(DbModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<Transact>().ToTable("fxtb_Messages_Transacts");

                #region "Transaction"
                modelBuilder.Entity<Transact>().Property(x => x.AddressTypeID).HasColumnName("xAddressTypeID");
                modelBuilder.Entity<Transact>().Property(x => x.AddrFormatType).HasColumnName("xAddrFormatType");
                modelBuilder.Entity<Transact>().Property(x => x.CrDate).HasColumnName("xCrDate");
                modelBuilder.Entity<Transact>().Property(x => x.DocumentID).HasColumnName("xDocumentID");
               
                modelBuilder.Entity<Transact>().Property(x => x.FaxCleansedAddr).HasColumnName("xFaxCleansedAddr");
                modelBuilder.Entity<Transact>().Property(x => x.FaxDialString).HasColumnName("xFaxDialString");
                modelBuilder.Entity<Transact>().Property(x => x.IncludeRawDoc).HasColumnName("xIncludeRawDoc");
               
                modelBuilder.Entity<Transact>().Property(x => x.IsNotifyTransaction).HasColumnName("xIsNotifyTransaction");
                // xIsPrinted and xIsSave already carry the prefix in their property names, so
                // their column names equal the property names.
                modelBuilder.Entity<Transact>().Property(x => x.xIsPrinted).HasColumnName("xIsPrinted");
               
                modelBuilder.Entity<Transact>().Property(x => x.xIsSave).HasColumnName("xIsSave");
                modelBuilder.Entity<Transact>().Property(x => x.LocalCSID).HasColumnName("xLocalCSID");
                modelBuilder.Entity<Transact>().Property(x => x.MessageID).HasColumnName("xMessageID");
                // From here, several columns add Msg after the prefix: CanonicalAddr becomes
                // xMsgCanonicalAddr. A schema change must keep these exact names, not just x plus
                // the property name.
                modelBuilder.Entity<Transact>().Property(x => x.CanonicalAddr).HasColumnName("xMsgCanonicalAddr");
                modelBuilder.Entity<Transact>().Property(x => x.CompleteDate).HasColumnName("xMsgCompleteDate");
                modelBuilder.Entity<Transact>().Property(x => x.DisplayAddr).HasColumnName("xMsgDisplayAddr");
                modelBuilder.Entity<Transact>().Property(x => x.TransactID).HasColumnName("xMsgTransactID");
                modelBuilder.Entity<Transact>().Property(x => x.Seq).HasColumnName("xMsgTransactSeq");
                modelBuilder.Entity<Transact>().Property(x => x.NotifyByUserID).HasColumnName("xNotifyByUserID");
                modelBuilder.Entity<Transact>().Property(x => x.NotifyDomainID).HasColumnName("xNotifyDomainID");
                modelBuilder.Entity<Transact>().Property(x => x.NotifyID).HasColumnName("xNotifyID");
                modelBuilder.Entity<Transact>().Property(x => x.NotifyUserID).HasColumnName("xNotifyUserID");
                // ParentTransactID maps to xParentMsgTransactID as a plain column; no
                // self-referencing relationship to another Transact is configured here.
                modelBuilder.Entity<Transact>().Property(x => x.ParentTransactID).HasColumnName("xParentMsgTransactID");
                modelBuilder.Entity<Transact>().Property(x => x.ProcessSignID).HasColumnName("xProcessSignID");
                modelBuilder.Entity<Transact>().Property(x => x.RecpCompName).HasColumnName("xRecpCompName");
                modelBuilder.Entity<Transact>().Property(x => x.RecpName).HasColumnName("xRecpName");
                modelBuilder.Entity<Transact>().Property(x => x.TemplateID).HasColumnName("xTemplateID");
                modelBuilder.Entity<Transact>().Property(x => x.TransactAsTypeID).HasColumnName("xTransactAsTypeID");
                // Status is renamed to xTransactStatus, another column whose name does not follow
                // the simple prefix pattern.
                modelBuilder.Entity<Transact>().Property(x => x.Status).HasColumnName("xTransactStatus");

                #endregion
                // Properties of Transact not listed above keep EF's default column names, which
                // are the property names themselves.
                return modelBuilder;
            }

            catch (Exception)
            {

                throw;
            }
        }
    }
}

/*
 * Configures how six entity types are stored, using Entity Framework 6 fluent mapping on a
 * DbModelBuilder: each private method binds one entity to a named table, gives each listed
 * property a column whose name adds an "x" prefix, and excludes some properties from storage. Each
 * method changes the builder it receives and then returns that same builder, so a caller can chain
 * the calls in any order. The methods share no state beyond that builder, and each configures a
 * different entity type. Every method wraps its mapping in a try block whose catch rethrows the
 * original exception, stack trace intact.
 */
using System;
using System.Data.Entity;
using FENNOLIN.Entity.Identity;
using FENNOLIN.Entity.Msg;
using Microsoft.AspNet.Identity.EntityFramework;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Cfg;

namespace FENNOLIN.Migration
{
    public partial class WelsaRixDbContext: IdentityDbContext<UserIdentity, Role, string, UserLogin, UserRole, UserClaim>
    {


        /// <summary>
        /// Maps BlackListPub to fxtb_BlackList_Publications; apart from the table name it only
        /// renames columns, and it sets no key, length or relationship.
        /// </summary>
        private DbModelBuilder SeedBlackListPub(DbModelBuilder modelBuilder)
        {
            try
            {
                // Each call to modelBuilder.Entity<BlackListPub>() returns the same configuration
                // for that type, so the table name set here and the column names set below all
                // apply to one entity.
                modelBuilder.Entity<BlackListPub>().ToTable("fxtb_BlackList_Publications");
                modelBuilder.Entity<BlackListPub>().Property(x => x.BLpID).HasColumnName("xBLpID");
                modelBuilder.Entity<BlackListPub>().Property(x => x.CrDate).HasColumnName("xCrDate");
                modelBuilder.Entity<BlackListPub>().Property(x => x.CreatorID).HasColumnName("xCreatorID");
                modelBuilder.Entity<BlackListPub>().Property(x => x.Desc).HasColumnName("xDesc");
                modelBuilder.Entity<BlackListPub>().Property(x => x.IsActive).HasColumnName("xIsActive");
                modelBuilder.Entity<BlackListPub>().Property(x => x.LastChgDate).HasColumnName("xLastChgDate");
                modelBuilder.Entity<BlackListPub>().Property(x => x.MsgTypeID).HasColumnName("xMsgTypeID");
                modelBuilder.Entity<BlackListPub>().Property(x => x.Name).HasColumnName("xName");
                return modelBuilder;
            }
            catch (Exception)
            {
                // A bare throw keeps the original stack trace, so a mapping error reaches the
                // caller as if there were no try block.
                throw;
            }
        }

        /// <summary>
        /// Maps BlackListSub to fxtb_BlackList_Subscriptions, using the same pattern of one table
        /// name plus one column rename per listed property.
        /// </summary>
        private DbModelBuilder SeedBlackListSub(DbModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<BlackListSub>().ToTable("fxtb_BlackList_Subscriptions");
                // The publication id is stored here under xBLpID, the same column name used in the
                // publications table; no relationship between the two entities is declared in this
                // method.
                modelBuilder.Entity<BlackListSub>().Property(x => x.BLpID).HasColumnName("xBLpID");
                modelBuilder.Entity<BlackListSub>().Property(x => x.BLsID).HasColumnName("xBLsID");
                modelBuilder.Entity<BlackListSub>().Property(x => x.CrDate).HasColumnName("xCrDate");
                modelBuilder.Entity<BlackListSub>().Property(x => x.IsActive).HasColumnName("xIsActive");
                modelBuilder.Entity<BlackListSub>().Property(x => x.LastChgDate).HasColumnName("xLastChgDate");
                modelBuilder.Entity<BlackListSub>().Property(x => x.SubscriberID).HasColumnName("xSubscriberID");
                modelBuilder.Entity<BlackListSub>().Property(x => x.SubscriberTermID).HasColumnName("xSubscriberTermID");
                // Only the listed properties get explicit names; any other mapped property of
                // BlackListSub keeps the column name that convention derives from its property
                // name.
                modelBuilder.Entity<BlackListSub>().Property(x => x.SubscriberTypeID).HasColumnName("xSubscriberTypeID");

                return modelBuilder;
            }
            catch (Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// Maps Component to fxtb_Messages_Template_Compts.
        /// </summary>
        private DbModelBuilder SeedComponent(DbModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<Component>().ToTable("fxtb_Messages_Template_Compts");
                modelBuilder.Entity<Component>().Property(x => x.AddressTypeID).HasColumnName("xAddressTypeID");
                modelBuilder.Entity<Component>().Property(x => x.ComptSeq).HasColumnName("xComptSeq");
                modelBuilder.Entity<Component>().Property(x => x.Data).HasColumnName("xData");
                modelBuilder.Entity<Component>().Property(x => x.FileExtension).HasColumnName("xFileExtension");
                modelBuilder.Entity<Component>().Property(x => x.RecUID).HasColumnName("xRecUID");
                modelBuilder.Entity<Component>().Property(x => x.TemplateID).HasColumnName("xTemplateID");
                // This is the one rename in this method where the column name is not simply "x"
                // plus the property name: TransactID is stored in xMsgTransactID. Queries or raw
                // SQL against the table must use the column name.
                modelBuilder.Entity<Component>().Property(x => x.TransactID).HasColumnName("xMsgTransactID");
                modelBuilder.Entity<Component>().Property(x => x.UsageRef).HasColumnName("xUsageRef");
                return modelBuilder;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Maps Contact to fxtb_Contacts, renaming nineteen properties and excluding one from the
        /// model.
        /// </summary>
        private DbModelBuilder SeedContact(DbModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<Contact>().ToTable("fxtb_Contacts");
                modelBuilder.Entity<Contact>().Property(x => x.AddrBookID).HasColumnName("xAddrBookID");
                modelBuilder.Entity<Contact>().Property(x => x.CompName).HasColumnName("xCompName");
                modelBuilder.Entity<Contact>().Property(x => x.ContactID).HasColumnName("xContactID");
                modelBuilder.Entity<Contact>().Property(x => x.ContactTypeID).HasColumnName("xContactTypeID");
                modelBuilder.Entity<Contact>().Property(x => x.CrDate).HasColumnName("xCrDate");
                modelBuilder.Entity<Contact>().Property(x => x.Desc).HasColumnName("xDesc");
                modelBuilder.Entity<Contact>().Property(x => x.DisplayName).HasColumnName("xDisplayName");
                modelBuilder.Entity<Contact>().Property(x => x.DomainID).HasColumnName("xDomainID");
                modelBuilder.Entity<Contact>().Property(x => x.FirstName).HasColumnName("xFirstName");
                modelBuilder.Entity<Contact>().Property(x => x.IsContactGrpViewOnly).HasColumnName("xIsContactGrpViewOnly");
                modelBuilder.Entity<Contact>().Property(x => x.IsRRFOn).HasColumnName("xIsRRFOn");
                modelBuilder.Entity<Contact>().Property(x => x.IsRRSOn).HasColumnName("xIsRRSOn");
                modelBuilder.Entity<Contact>().Property(x => x.IsSelfContact).HasColumnName("xIsSelfContact");
                modelBuilder.Entity<Contact>().Property(x => x.LastName).HasColumnName("xLastName");
                modelBuilder.Entity<Contact>().Property(x => x.MiddleName).HasColumnName("xMiddleName");
                modelBuilder.Entity<Contact>().Property(x => x.PreferAddressTypeID).HasColumnName("xPreferAddressTypeID");
                modelBuilder.Entity<Contact>().Property(x => x.SyncObjectID).HasColumnName("xSyncObjectID");
                modelBuilder.Entity<Contact>().Property(x => x.UserID).HasColumnName("xUserID");
                modelBuilder.Entity<Contact>().Property(x => x.VisibilityID).HasColumnName("xVisibilityID");
                
                // Ignore removes AddressList from the model, so Entity Framework creates no column
                // or relationship for it. Its contents are not loaded or saved with the contact
                // and must be filled and persisted another way, for example through ContactAddress
                // rows that share xContactID.
                modelBuilder.Entity<Contact>().Ignore(x => x.AddressList);

                return modelBuilder;
                
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Maps ContactAddress to fxtb_Contact_Addresses. It renames ten properties and excludes
        /// five that exist only in memory.
        /// </summary>
        private DbModelBuilder SeedContactAddress(DbModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<ContactAddress>().ToTable("fxtb_Contact_Addresses");
                modelBuilder.Entity<ContactAddress>().Property(x => x.AddressID).HasColumnName("xAddressID");
                modelBuilder.Entity<ContactAddress>().Property(x => x.AddressTypeID).HasColumnName("xAddressTypeID");
                modelBuilder.Entity<ContactAddress>().Property(x => x.CanonicalAddress).HasColumnName("xCanonicalAddress");
                modelBuilder.Entity<ContactAddress>().Property(x => x.ContactID).HasColumnName("xContactID");
                modelBuilder.Entity<ContactAddress>().Property(x => x.CrDate).HasColumnName("xCrDate");
                modelBuilder.Entity<ContactAddress>().Property(x => x.DisplayAddress).HasColumnName("xDisplayAddress");
                modelBuilder.Entity<ContactAddress>().Property(x => x.IsPrimary).HasColumnName("xIsPrimary");
                modelBuilder.Entity<ContactAddress>().Property(x => x.IsSync).HasColumnName("xIsSync");
                // The short property names NOR and NOS map to the descriptive columns
                // xUseInInboundNotify and xUseInOutboundNotify.
                modelBuilder.Entity<ContactAddress>().Property(x => x.NOR).HasColumnName("xUseInInboundNotify");
                modelBuilder.Entity<ContactAddress>().Property(x => x.NOS).HasColumnName("xUseInOutboundNotify");

                // The five ignored properties get no columns. Any values set on them are dropped
                // on save, and they come back as type defaults when an address is read from the
                // database.
                modelBuilder.Entity<ContactAddress>().Ignore(x => x.IsRemoved);
                modelBuilder.Entity<ContactAddress>().Ignore(x => x.Sequence);
                modelBuilder.Entity<ContactAddress>().Ignore(x => x.GroupListID);
                modelBuilder.Entity<ContactAddress>().Ignore(x => x.GroupContactID);
                modelBuilder.Entity<ContactAddress>().Ignore(x => x.CompanyName);

                return modelBuilder;

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Maps DelgAssign to fxtb_Delg_Assign. Note that the method name uses DelAssign while the
        /// entity type is named DelgAssign.
        /// </summary>
        private DbModelBuilder SeedDelAssign(DbModelBuilder modelBuilder)
        {
            try
            {
                modelBuilder.Entity<DelgAssign>().ToTable("fxtb_Delg_Assign");
                modelBuilder.Entity<DelgAssign>().Property(x => x.AssignID).HasColumnName("xAssignID");
                modelBuilder.Entity<DelgAssign>().Property(x => x.CrDate).HasColumnName("xCrDate");
                modelBuilder.Entity<DelgAssign>().Property(x => x.Delegatee).HasColumnName("xDelegatee");
                modelBuilder.Entity<DelgAssign>().Property(x => x.Delegator).HasColumnName("xDelegator");
                modelBuilder.Entity<DelgAssign>().Property(x => x.ProfileID).HasColumnName("xProfileID");

                // DelegatorUserName and DomainName are ignored, so they are never stored in
                // fxtb_Delg_Assign. Whatever the Delegator and ProfileID columns refer to is
                // persisted only as those stored values, and the two ignored properties must be
                // filled in separately after loading.
                modelBuilder.Entity<DelgAssign>().Ignore(x => x.DelegatorUserName);
                modelBuilder.Entity<DelgAssign>().Ignore(x => x.DomainName);

                // The builder is returned unchanged apart from the DelgAssign configuration added
                // above, so it can be passed straight to the next mapping method.
                return modelBuilder;
            }
            catch (Exception)
            {
                throw;
            }
        }



    }
}

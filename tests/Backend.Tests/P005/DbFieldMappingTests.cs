using System;
using System.Data;
using System.Linq;
using Dapper;
using FENNOLIN.DL.DC;
using FENNOLIN.Entity.Dir;
using Xunit;

namespace Backend.Tests.P005
{
    // A row read from the database becomes a Dir.User through 014's Dapper type map, which
    // matches each column to the DbField on the entity's properties (as the hosts register it).
    public class DbFieldMappingTests
    {
        static DbFieldMappingTests()
        {
            SqlMapper.SetTypeMap(typeof(User), new WelsaRixDbTypeMapper<User>());
        }

        private static User Map(DataTable table)
        {
            using (var reader = table.CreateDataReader())
                return reader.Parse<User>().Single();
        }

        [Fact]
        public void Row_fills_the_user_through_its_DbField_columns()
        {
            var table = new DataTable();
            table.Columns.Add("xUserID", typeof(long));
            table.Columns.Add("xDomainID", typeof(long));
            table.Columns.Add("xUserName", typeof(string));
            table.Columns.Add("xRoleID", typeof(int));
            table.Columns.Add("xIsUserActive", typeof(int));
            table.Columns.Add("xCrDate", typeof(DateTime));
            table.Columns.Add("xLastLoginDate", typeof(DateTime));
            table.Columns.Add("UserPwdX", typeof(string));
            table.Columns.Add("xUID", typeof(string));
            table.Rows.Add(4201L, 17L, "jdoe", 2, 0, new DateTime(2020, 5, 1), DBNull.Value, "secret", "7f3c");

            User user = Map(table);

            Assert.Equal(4201L, user.UserID);
            Assert.Equal(17L, user.DomainID);
            Assert.Equal("jdoe", user.UserName);
            Assert.Equal(2, user.RoleID);
            Assert.Equal(0, user.IsUserActive);
            Assert.Equal(new DateTime(2020, 5, 1), user.CrDate);
            Assert.Null(user.LastLoginDate);
            Assert.Equal("secret", user.PasswordX);
            Assert.Equal("7f3c", user.UID);
            // Columns the row lacks keep the entity's own defaults.
            Assert.Equal(1, user.UserTypeID);
            Assert.Equal(string.Empty, user.Description);
        }

        // The DbField name is matched ignoring case; a column naming no DbField falls back to
        // the property of that name; any other column is left out.
        [Theory]
        [InlineData("xUserName", "jdoe")]
        [InlineData("XUSERNAME", "jdoe")]
        [InlineData("UserName", "jdoe")]
        [InlineData("xUserNameOld", "")]
        public void Column_name_decides_which_property_is_filled(string column, string expected)
        {
            var table = new DataTable();
            table.Columns.Add(column, typeof(string));
            table.Rows.Add("jdoe");

            Assert.Equal(expected, Map(table).UserName);
        }

        [Fact]
        public void Property_without_DbField_is_filled_only_by_its_own_name()
        {
            var table = new DataTable();
            table.Columns.Add("LastSyncDate", typeof(DateTime));
            table.Columns.Add("xLastSyncDate", typeof(DateTime));
            table.Rows.Add(new DateTime(2021, 1, 2), new DateTime(1999, 9, 9));

            Assert.Equal(new DateTime(2021, 1, 2), Map(table).LastSyncDate);
        }
    }
}

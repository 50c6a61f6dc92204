/*
 * Gives the partial SqlHelper_VW class a public parameterless constructor whose body is empty.
 */
namespace FENNOLIN.Migration.Helper
{
    public partial class SqlHelper_VW
    {
        public SqlHelper_VW()
        {

        }
    }
}

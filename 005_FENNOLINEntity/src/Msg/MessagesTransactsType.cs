/*
 * Lookup row for a transaction type: an int key with a name and a description, stored as nvarchar
 * of at most 50 and 100 characters.
 */
using FENNOLIN.DL.DC;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace FENNOLIN.Entity.Msg
{
    public class MessagesTransactsType
    {
        [Key]
        [DbField("xTransactAsTypeID")]
        public int TransactAsTypeID { get; set; }
        [DbField("xTransactAsTypeName")]
        [MaxLength(50)]
        [Column(TypeName = "nvarchar")]
        public string TransactAsTypeName { get; set; }
        [DbField("xTransactAsTypeDesc")]
        [MaxLength(100)]
        [Column(TypeName = "nvarchar")]
        public string TransactAsTypeDesc { get; set; }
    }
}

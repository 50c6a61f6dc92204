/*
 * A generic reply envelope. A new instance starts with Status "Success", default Data (null for
 * reference types) and an empty Message until these are set.
 */
namespace FENNOLIN.Entity.Api
{
    public class ResponseModel<T>
    {
        public string Status { get; set; }
        public T Data { get; set; }
        public string Message { get; set; }

        public ResponseModel()
        {
            this.Status  = "Success";
            this.Data    = default; 
            this.Message = "";
        }
    }
}

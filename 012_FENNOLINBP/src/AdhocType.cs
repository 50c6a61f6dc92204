/*
 * Ad hoc notice kinds covering passwords and approval outcomes, numbered 0 to 4.
 */
namespace FENNOLIN.BP {

    public enum AdhocType {
        PASSWORD,
        APPROVALREQUEST,
        APPROVEDMESSAGE,
        DISAPPROVEDMESSAGE,
        RESETPASSWORD
    }
}

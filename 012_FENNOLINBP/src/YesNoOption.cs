/*
 * A three-state flag where No is 0, Yes 1 and None 2, so the default value is No.
 */
namespace FENNOLIN.BP {

    public enum YesNoOption {
        Yes = 1,
        No = 0,
        None = 2
    }
}

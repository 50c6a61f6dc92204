/*
 * Font choices numbered from 0, so a default-initialized field reads as Arial.
 */
namespace FENNOLIN.Entity.Api
{
    public enum FontName
    {
        Arial = 0,
        Courier = 1,
        CourierNew = 2,
        Tahoma = 3,
        TimesNewRoman = 4,
        Verdana = 5
    }
}

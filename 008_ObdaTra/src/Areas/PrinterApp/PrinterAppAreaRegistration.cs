/*
 * Names the PrinterApp MVC area and registers no conventional routes, leaving routing to the
 * controllers' route attributes.
 */
using System.Web.Mvc;

namespace ObdaTra.Areas.PrinterApp
{
    public class PrinterAppAreaRegistration : AreaRegistration 
    {
        public override string AreaName => "PrinterApp";

        public override void RegisterArea(AreaRegistrationContext context) 
        {
        } 
    }
}

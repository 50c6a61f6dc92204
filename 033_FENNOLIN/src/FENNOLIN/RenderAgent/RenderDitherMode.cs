/*
 * Lists render dither modes; Default is zero, and the rest count up from one.
 */
using System.ServiceProcess;

namespace FENNOLIN.RenderAgent
{
	public enum RenderDitherMode
	{
		Default   = 0,	
		Monochrome,
		ImageMaker,
		Windows,
		Whiteness,
		Blackness,
        ErrorDiffusion
    };
}

// Stands in for Aspose.Slides, a paid presentation renderer that is not used here: only the
// members that FENNOLIN.DocumentFactory calls. Presentation rendering is not rebuilt: opening a
// presentation throws NotSupportedException, so a .ppt/.pptx render fails and is reported.
using System;
using System.IO;

namespace Aspose.Slides
{
    public class License
    {
        public void SetLicense(Stream stream) { }
    }

    public class Presentation
    {
        private const string NotRebuilt = "The Aspose.Slides stand-in reads no presentation.";
        public Presentation(string file) { throw new NotSupportedException(NotRebuilt); }
        public Presentation(Stream stream) { throw new NotSupportedException(NotRebuilt); }
        public void Save(Stream stream, Export.SaveFormat format, Export.TiffOptions options) { }
    }
}

namespace Aspose.Slides.Export
{
    public enum SaveFormat { Tiff }

    public class TiffOptions { }
}

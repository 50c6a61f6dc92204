/*
 * Holds a rendering ID, a source ID and a HasRender flag as plain mutable properties. Both IDs
 * default to empty strings and the flag to false.
 */
namespace FENNOLIN.RenderAgent
{
    internal class WFRender
    {
        public string   RenderingID  { get { return _renderingID; } set { _renderingID = value; } }
        public string   SourceID     { get { return _sourceID;    } set { _sourceID = value; } }
        public bool     HasRender     { get { return _hasRender;    } set { _hasRender = value; } }
        private string  _renderingID = string.Empty;
        private string  _sourceID = string.Empty;
        private bool    _hasRender = false;
    }
}

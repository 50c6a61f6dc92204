/*
 * Holds a rectangle as two corners with a nine-float matrix, and a tile that owns one such box.
 */
using FENNOLIN.DocumentFactory.LTiff;
namespace FENNOLIN.DocumentFactory.LTiff
{
    internal class T2P_BOX
    {
        public float x1;
        public float y1;
        public float x2;
        public float y2;
        public float[] mat = new float[9];
    }

    internal class T2P_TILE
    {
        public T2P_BOX tile_box = new T2P_BOX();
    }
}

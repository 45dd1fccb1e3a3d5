/*
 * Holds a colour as four bytes, red, green, blue and alpha, each ranging from 0 to 255.
 */
namespace zalsaRel.Core.AppFlow.Model
{
    public class ColorModel
    {
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public byte A { get; set; }

        public ColorModel() { }

        public ColorModel(byte r, byte g, byte b, byte a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public ColorModel(byte r, byte g, byte b)
        {
            R = r;
            G = g;
            B = b;
            // Colours built from RGB alone get alpha 255, so they are fully opaque.
            A = 255;
        }
    }
}

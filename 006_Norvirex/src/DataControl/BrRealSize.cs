/*
 * Holds a width and a height that cannot change after construction; BrSerioDocSize keeps one for
 * millimetres and one for inches.
 */
namespace Norvirex.DataControl
{
    public class BrRealSize
    {
        private double width;
        private double height;
        public BrRealSize(double w, double h)
        {
            width = w;
            height = h;
        }
        public double getWidth()
        {
            return width;
        }
        public double getHeight()
        {
            return height;
        }
    }
}

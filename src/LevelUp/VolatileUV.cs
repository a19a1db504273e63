/*
 * A mutable value type holding a U and V coordinate pair, copied on assignment like any struct.
 */
namespace Talnelia.Revit.LevelUp
{
    public struct VolatileUV
    {
        public double U;
        public double V;

        public VolatileUV(double u, double v)
        {
            U = u;
            V = v;
        }
    }
}

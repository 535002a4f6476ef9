/*
 * Triangulation enums for point orientation, the sweep algorithm and the constraint mode of the
 * input.
 */
namespace Polygon2DTriangulation
{
    public enum Orientation
    {
        CW,
        CCW,
        Collinear
    }

    public enum TriangulationAlgorithm
    {
        DTSweep
    }

    public enum TriangulationMode
    {
        Unconstrained,
        Constrained,
        Polygon
    }
}

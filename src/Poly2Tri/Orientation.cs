/*
 * Three winding outcomes: clockwise, counter-clockwise, or collinear.
 */
namespace Poly2Tri {
    public enum Orientation { CW, CCW, Collinear };
}

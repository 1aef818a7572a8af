namespace Poly2Tri {
    /// <summary>
    /// Algorithms available for performing a triangulation.
    /// </summary>
    public enum TriangulationAlgorithm {
        /// <summary>
        /// Sweep-line Delaunay triangulation is the only option.
        /// </summary>
        DTSweep,
    }
}

namespace Flux
{
    /// <summary>
    /// Set of constants that define the resulting overlap type between two ranges
    /// </summary>
    public enum FrameRangeOverlap
    {
        /// <summary>
        /// The frame ranges do not intersect and this will yeild negative results
        /// </summary>
        MissOnLeft = -2,
        /// <summary>
        /// The frame ranges do not intersect and this will yeild negative results
        /// </summary>
        MissOnRight = -1,
        /// <summary>
        /// Moving Range is contained within ReferenceFrameRange
        /// </summary>
        IsContained = 0,
        /// <summary>
        /// Moving Range is larger overall then the ReferenceFrameRange
        /// </summary>
        ContainsFull = 1,
        /// <summary>
        /// Moving Range starts outside of ReferenceFrameRange but ends within
        /// </summary>
        ContainsStart = 2,
        /// <summary>
        /// Moving Range starts within ReferenceFrameRange but ends outside
        /// </summary>
        ContainsEnd = 3,
    }
}

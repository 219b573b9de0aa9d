namespace MarinePlotter
{
    /// <summary>
    /// Class Scale range
    /// </summary>
    public class ClassScaleRange
    {
        /// <summary>
        /// The minimum scale value
        /// </summary>
        public short min = -1;
        /// <summary>
        /// The maximum scale value
        /// </summary>
        public short max = -1;

        /// <summary>
        /// Initializes a new instance of the <see cref="ClassScaleRange"/> class.
        /// </summary>
        /// <param name="min">The minimum.</param>
        /// <param name="max">The maximum.</param>
        public ClassScaleRange(short min, short max)
        {
            // Callers that use the parameterless constructor keep -1 for both values.
            this.min = min;
            this.max = max;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ClassScaleRange"/> class.
        /// </summary>
        public ClassScaleRange()
        {
        }
    }
}

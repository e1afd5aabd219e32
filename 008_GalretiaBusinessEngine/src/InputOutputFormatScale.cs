using AMS.Profile;
using System;
using Galretia.ErrorHandling;



namespace Galretia.BusinessEngine
{
    /// <summary>
    /// Size and Format class containing the Scale and AutoScale properties 
    /// </summary>
    /// <remarks>
    ///     Autoscale scales the input to the largest size that will still fit with respect to the 
    ///     paper size of the printer and the maximum print area within the page (non-printable region)
    /// </remarks>
    public class InputOutputFormatScale : InputOutputFormatBase
    {
        /// <summary>
        /// Stored as a percentage, so 100 means original size and 50 means half size.
        /// </summary>
        private double scale;

        /// <summary>
        /// Gets and sets the boolean value indicating if scaling should be done automatically.
        /// </summary>
        public bool AutoScale
        {
            // When true, the fitted size is meant to be used instead of Scale, which is kept
            // unchanged.
            get { return this.autoScale; }
            internal set { this.autoScale = value; }
        }
        private bool autoScale;

        /// <summary>
        /// Gets and sets the scaling in percentage.
        /// </summary>
        public double Scale
        {
            get { return this.scale; }
            // Only code in this assembly can change the scale; other callers get a read-only view.
            internal set { this.scale = value; }
        }

        /// <summary>
        /// Constructs the scaling object with the supplied parameters.
        /// </summary>
        /// <param name="name">Descriptive name</param>
        /// <param name="scale">Percentage to scale the input</param>
        /// <param name="autoScale">Boolean to indicate if auto scaling should be applied.</param>
        public InputOutputFormatScale(string name, double scale, bool autoScale) : base(name)
        {
            // The value is stored as given; it is not range checked here, so zero or negative
            // values pass through.
            this.scale = scale;
            this.autoScale = autoScale;
        }

        /// <summary>
        /// Internal copy constructor.
        /// </summary>
        /// <param name="copy"></param>
        internal InputOutputFormatScale(InputOutputFormatScale copy) :base(copy)
        { 
            this.scale = copy.scale;
            this.autoScale= copy.autoScale;
        }
    }

}

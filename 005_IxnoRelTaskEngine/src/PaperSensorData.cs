/*
 * Holds minimum and maximum left and right sensor readings; IsEmpty is true when all four fall
 * below 0.000001, negatives included.
 */
namespace IxnoRel.TaskEngine
{
    public struct PaperSensorData
    {
        public double MinimumLeft { get; set; }
        public double MaximumLeft { get; set; }
        public double MinimumRight { get; set; }
        public double MaximumRight { get; set; }

        public bool IsEmpty => MinimumLeft < 0.000001 && MaximumLeft < 0.000001 && MinimumRight < 0.000001 && MaximumRight < 0.000001;
    }
}

/*
 * Selects how GamePage plots samples: single pixels or bars.
 */
namespace QuakeDetector.Model
{
    public enum ChartMode
    {
        Filled = 1,
        Points = 2
    }
}

/*
 * Names the three alert sounds, ranked Info lowest, Alarm highest.
 */
namespace QuakeDetector.Model
{
    public enum SoundType
    {
        Info,
        Warning,
        Alarm
    }
}

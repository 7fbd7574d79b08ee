/*
 * Names the game's sound effects (SoundId) and music tracks (MusicId), valued from 0 in declared
 * order.
 */
namespace AudioEnums
{
    public enum SoundId
    {
        TapOnButton,
        TapOnCraft,
        Shop,
        Scence,
        MergeCompleted,
        Congratulation,
        Mew_Happy_Long,
        Fish,
    }

    public enum MusicId
    {
        Background,
        Background_SpeedUp,
    }
}

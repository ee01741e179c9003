/// <summary>
/// Clip numbers. PlaySoundEffect_NNN is NNN (effect clips are numbered upward from 1); numbers from
/// PlayMiuse_001 up are background music. Only the numbers the code names are listed.
/// </summary>
public enum AudioNumber
{
    PlaySoundEffect_001 = 1,
    PlaySoundEffect_002 = 2,
    PlaySoundEffect_003 = 3,
    PlaySoundEffect_005 = 5,
    PlaySoundEffect_006 = 6,
    PlaySoundEffect_007 = 7,
    PlaySoundEffect_011 = 11,
    PlaySoundEffect_023 = 23,
    PlaySoundEffect_024 = 24,
    PlaySoundEffect_025 = 25,
    PlaySoundEffect_026 = 26,
    PlaySoundEffect_027 = 27,
    PlaySoundEffect_028 = 28,
    PlaySoundEffect_029 = 29,
    PlaySoundEffect_030 = 30,
    PlaySoundEffect_031 = 31,
    PlaySoundEffect_032 = 32,
    PlaySoundEffect_033 = 33,
    PlaySoundEffect_034 = 34,
    PlaySoundEffect_035 = 35,
    PlaySoundEffect_036 = 36,
    PlaySoundEffect_037 = 37,
    PlaySoundEffect_038 = 38,
    PlaySoundEffect_040 = 40,
    PlaySoundEffect_041 = 41,
    PlaySoundEffect_044 = 44,
    PlaySoundEffect_047 = 47,
    PlaySoundEffect_048 = 48,
    PlaySoundEffect_049 = 49,
    PlaySoundEffect_050 = 50,
    PlaySoundEffect_051 = 51,
    PlaySoundEffect_052 = 52,
    PlayMiuse_001 = 1000,
    PlayMiuse_002 = 1001
}
